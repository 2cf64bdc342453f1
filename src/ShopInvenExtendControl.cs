/*
 * Runs the shop's inventory-extend page. ShowInvenExtend activates it and opens the extend popup
 * 0.4 seconds later, and StartSceneInAni slides it in and registers the page name. Every exit goes
 * through StartSceneOutAni, either directly or 0.4 seconds after ClickBack. StartSceneOutAni
 * closes open popups, plays the out clip, lets ChangePage show the destination named by mMenuName,
 * and schedules NextPage. NextPage parks and deactivates the object and hands control back to the
 * stored previous page, unless m_bGoBuyCrystal or m_bGoInven redirected the exit.
 */
using UnityEngine;

public class ShopInvenExtendControl : MonoBehaviour 
{
	static public ShopInvenExtendControl s_instance = null;
	/// <summary>
	/// Finds the component with FindObjectOfType on first use and caches it; if none exists it
	/// logs, returns null and retries on the next access.
	/// </summary>
	static public ShopInvenExtendControl instance
	{
		get 
		{
			if ( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(ShopInvenExtendControl)) as ShopInvenExtendControl;	
				if ( null == s_instance )
				{
					Debug.Log( "Fail to get ShopInvenExtendControl Manager Instance" );
				}
			}	
			return s_instance;
		}
	}
	
	public Vector3 TitleBarPos = new Vector3(0,395,0);
	public Vector3 TitleLabelPos = new Vector3(-240,395,0);
	
	private GameObject mPrePageObjPointer;
	
	public float WaitUIPosX = 1800;
	private float fCurrentSlidetPosX = 750;
	
	public float SlideAniSpeed = 10;
	
	private bool m_bOutPage = false;
		
	public Page_CommonMenuBtnList Page_CommonBtnList;
	public MenuInvenExtendPop InvenExtendPop;
	public MenuCrystalBuyPop CrystalBuyPop;
	
	public bool m_bShow = false;
	/// <summary>
	/// Public exit redirects read by StartSceneOutAni and NextPage; ResetTitleUI clears both after
	/// each exit.
	/// </summary>
	public bool m_bGoBuyCrystal = false;
	public bool m_bGoInven = false;
	
	private bool m_bMainNenuBTN = false;
	/// <summary>
	/// Set by ClickBack, which has already closed the popups, so StartSceneOutAni does not close
	/// them a second time; ShowInvenExtend clears it again.
	/// </summary>
	private bool m_bClickBack = false;
	
	/// <summary>
	/// Destination key read by ChangePage; a null or unknown value makes ChangePage do nothing.
	/// </summary>
	private string mMenuName;
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bShow)
		{
		}
	}
	
	public void ShowInvenExtend()
	{
		m_bShow = true;
		m_bClickBack = false;
		gameObject.SetActiveRecursively(true);
		// Zero x and y scale hides both popups until their own code opens them.
		InvenExtendPop.MainAni.transform.localScale = new Vector3(0, 0, 1);
		CrystalBuyPop.MainAni.transform.localScale = new Vector3(0, 0, 1);
		Invoke("InvenExtendStart", 0.4f);
	}
	
	void InvenExtendStart()
	{
		InvenExtendPop.transform.localPosition = new Vector3(0, InvenExtendPop.transform.localPosition.y, InvenExtendPop.transform.localPosition.z);
		InvenExtendPop.SetInvenExtend();
	}
	
	void ResetTitleUI()
	{
		m_bGoInven = false;
		m_bGoBuyCrystal = false;
		
		m_bShow = false;
	}
	
	public void ShowCrystalPop()
	{
		CrystalBuyPop.transform.localPosition = new Vector3(0, CrystalBuyPop.transform.localPosition.y, CrystalBuyPop.transform.localPosition.z);
		CrystalBuyPop.ShowPop();
	}
	
	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}
	
	public void ChangePage()
	{
		if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{
			if(UIManager.instance.m_bCurrentSpecialMission == true)
				SpecialMissionListPanelControl.instance.ShowMission();
			else
				MissionListPanelControl.instance.ShowMission();
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if(mMenuName == "gomainpage_pvp")
		{
			Page_PvP.instance.ShowTitle();
		}
		else if(mMenuName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if(mMenuName == "gomainpage_gacha")
		{
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if(mMenuName == "gomainpage_etc")
		{
			Page_ETC.instance.ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_mail")
		{
			Page_MailBox.instance.ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_friend")
		{
			Page_FriendList.instance.SetMenu("title");
		}
		else if(mMenuName == "BuyCrystal")
		{
			ShopCrystalBuyControl.instance.ShowShopList();
		}
		else if(mMenuName == "herobox")
		{
			// Before the inventory list is shown, SendMessage tells the main button bar to mark
			// the hero button as active.
			PageManager.instance.mMainBtn.SendMessage("BtnActive_All", "gomainpage_hero");
			
			Page_CommonMenuBtnList.instance.ShowListInAni(true, "inventory");	
		}
	}
	
	public void ClickBack()
	{
		SoundManager.instance.PlaySound( "ButtonBack", false );
		
		// The crystal popup is left open when the exit is heading to the crystal shop.
		if(CrystalBuyPop.m_bShow == true && m_bGoBuyCrystal == false)	
		{
			CrystalBuyPop.BackCrystal();
		}
	
		if(InvenExtendPop.m_bShow == true && m_bGoInven == false)	
		{
			InvenExtendPop.BackInvenExtend();
		}
	
		// Back always targets the shop menu, but StartSceneOutAni still replaces it with
		// BuyCrystal or herobox when a redirect flag is set.
		SetMenu("gomainpage_shop");
		
		m_bClickBack = true;
		m_bMainNenuBTN = false;	
		
		Invoke("StartSceneOutAni", 0.4f);
	}
	
	public void NextPage() 
	{		
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
				
		// With a redirect flag set, ChangePage has already shown another page, so the previous
		// page is not brought back; otherwise it gets this object as its back pointer and plays
		// its in animation.
		if(mPrePageObjPointer != null && m_bGoBuyCrystal == false && m_bGoInven == false)	
		{
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);	
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
		
		// Clears the flags only after the check above has read them.
		ResetTitleUI();
		
		gameObject.SetActiveRecursively(false);
	}
	
	public void SetPrePageObjPointer(GameObject prepage) 
	{
		mPrePageObjPointer = prepage;		
	}
	
	public void StartSceneInAni()
	{
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		gameObject.animation.Play("ShopInvenExtendlIn");
		m_bOutPage = false;
		
		// Set Page Name
		PageManager.instance.SetNowPageName( "InventoryExtend" );
	}
	
	public void StartSceneOutAni()
	{
		m_bOutPage = true;
		
		// ChangePage below runs at once, so the destination appears while this out clip plays;
		// NextPage finishes the exit 0.4 seconds later.
		gameObject.animation.Play("ShopInvenExtendlOut");
		Invoke("NextPage", 0.4f);
		
		if(m_bClickBack == false)
		{
			if(CrystalBuyPop.m_bShow == true)
				CrystalBuyPop.BackCrystal();
			
			if(InvenExtendPop.m_bShow == true)
				InvenExtendPop.BackInvenExtend();
		}
		
		m_bMainNenuBTN = true;
		
		// The crystal redirect wins over the inventory redirect; with neither set, the destination
		// chosen earlier by SetMenu or ClickBack is used.
		if(m_bGoBuyCrystal == true)
		{
			SetMenu("BuyCrystal");
			ChangePage();
		}
		else if(m_bGoInven == true)
		{
			InventoryManager.instance.Refresh_HeroListBox();
			
			SetMenu("herobox");
			ChangePage();
		}
		else
		{
			ChangePage();	
		}
	}
}

/*
 * Runs the shop's mana-recovery page. ShowManaRecu activates it and hides its three popups by zero
 * scale. 0.4 seconds later it opens the full-mana popup when current mana is at or above the
 * maximum (30 of 30), or the recovery popup otherwise (29 of 30). Every exit goes through
 * StartSceneOutAni, directly or 0.4 seconds after ClickBack, which closes open popups, plays the
 * out clip and has ChangePage show the destination in mMenuName. NextPage then parks and
 * deactivates the object and returns to the previous page, unless m_bGoBuyCrystal redirected the
 * exit.
 */
using UnityEngine;

public class ShopManaRecuControl : MonoBehaviour 
{
		
	static public ShopManaRecuControl s_instance = null;
	/// <summary>
	/// Lazily finds and caches the component via FindObjectOfType; logs and returns null if none
	/// exists, retrying on the next access.
	/// </summary>
	static public ShopManaRecuControl instance
	{
		get 
		{
			if ( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(ShopManaRecuControl)) as ShopManaRecuControl;	
				if ( null == s_instance )
				{
					Debug.Log( "Fail to get ShopManaRecuControl Manager Instance" );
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
	public bool m_bShow = false;

	public MenuManaRecuPop ManaRecuPop;
	public MenuCrystalBuyPop CrystalBuyPop;
	public FullManaPop FullManaCon;
	
	/// <summary>
	/// Public redirect to the crystal shop: StartSceneOutAni then swaps the destination to
	/// BuyCrystal, and NextPage skips returning to the previous page. ResetTitleUI clears it.
	/// </summary>
	public bool m_bGoBuyCrystal = false;

	public Page_CommonMenuBtnList Page_CommonBtnList;
		
	private bool m_bMainNenuBTN = false;
	/// <summary>
	/// True when ClickBack has already closed the popups, so StartSceneOutAni skips closing them;
	/// ShowManaRecu resets it.
	/// </summary>
	private bool m_bClickBack = false;
	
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
	
	public void ShowManaRecu()
	{
		m_bShow = true;
		m_bClickBack = false;
		gameObject.SetActiveRecursively(true);
		ManaRecuPop.MainAni.transform.localScale = new Vector3(0, 0, 1);
		CrystalBuyPop.MainAni.transform.localScale = new Vector3(0, 0, 1);
		FullManaCon.MainAni.transform.localScale = new Vector3(0, 0, 1);
		
		if(CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana)
			Invoke("FullManaStart", 0.4f);
		else
			Invoke("ManaRecuStart", 0.4f);
	}
	
	void FullManaStart()
	{
		FullManaCon.ShowPop();
	}

	void ManaRecuStart()
	{
		// Centres the popup at x 0, keeping its y and z.
		ManaRecuPop.transform.localPosition = new Vector3(0, ManaRecuPop.transform.localPosition.y, ManaRecuPop.transform.localPosition.z);
		ManaRecuPop.SetManaRecu();
	}
	
	void ResetTitleUI()
	{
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
	
	/// <summary>
	/// Compares mMenuName against fixed keys; only the first match runs, and a null or unmatched
	/// key does nothing.
	/// </summary>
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
	}
	
	public void ClickBack()
	{
		SoundManager.instance.PlaySound( "ButtonBack", false );
		
		// The crystal popup stays open if the exit is heading to the crystal shop; the mana and
		// full-mana popups are closed regardless.
		if(CrystalBuyPop.m_bShow == true && m_bGoBuyCrystal == false)	
		{
			CrystalBuyPop.BackCrystal();
		}
	
		if(ManaRecuPop.m_bShow == true)	
		{
			ManaRecuPop.BackManaRecu();	
		}
			
		if(FullManaCon.m_bShow == true)	
		{
			FullManaCon.HidePop();	
		}
			
		m_bClickBack = true;
		m_bMainNenuBTN = false;	
		// Selects the shop menu as the destination, unless m_bGoBuyCrystal later swaps it for
		// BuyCrystal.
		SetMenu("gomainpage_shop");
		
		Invoke("StartSceneOutAni", 0.4f);
	}
	
	public void NextPage() 
	{		
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
				
		// With the crystal redirect set, ChangePage has already shown the crystal shop, so the
		// previous page neither gets this object as its back pointer nor plays its in animation.
		if(mPrePageObjPointer != null && m_bGoBuyCrystal == false)	
		{
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);	
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
		
		// Runs after the check so the flag is read before it is cleared.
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
		gameObject.animation.Play("ShopManaRecuIn");
		m_bOutPage = false;
		
		// Set Page Name
		PageManager.instance.SetNowPageName( "HealMana" );
	}
	
	public void StartSceneOutAni()
	{
		m_bOutPage = true;
		
		gameObject.animation.Play("ShopManaRecuOut");
		// NextPage runs 0.4 seconds later, after the out clip, while ChangePage below shows the
		// destination at once.
		Invoke("NextPage", 0.4f);
		
		if(m_bClickBack == false)
		{
			if(CrystalBuyPop.m_bShow == true)
				CrystalBuyPop.BackCrystal();
			
			if(ManaRecuPop.m_bShow == true)
				ManaRecuPop.BackManaRecu();
			
			if(FullManaCon.m_bShow == true)
				FullManaCon.HidePop();
		}
		
		m_bMainNenuBTN = true;
		
		if(m_bGoBuyCrystal == true)
		{
			SetMenu("BuyCrystal");
			ChangePage();
		}
		else
		{
			ChangePage();	
		}
	}
}

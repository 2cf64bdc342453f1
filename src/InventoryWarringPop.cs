/*
 * Shows the current hero count against the maximum hero inventory and offers several ways forward.
 * BTN_HeroBuy, BTN_HeroSell and BTN_Levelup each record a WSTATUS in wState, play the disappear
 * clip and call EndHidePop 0.4 s later. EndHidePop then reads wState to choose the next screen.
 * GoInven, GoBuyCrystal and ShowCrystalPop act at once without the delay. The instance property
 * finds the scene object on first use and caches it in s_instance.
 */
using UnityEngine;

public class InventoryWarringPop : MonoBehaviour {

	public enum WSTATUS
	{
		HeroBuy = 0,
		HeroSell,
		Levelup,
		CancelCrystal,
		CancelInven,
		GoInven,
		GoCrystal,
	}	

	public UILabel Text_Contents;
	public UILabel Text_ContentsBG;

	public GameObject Page_CommonBtnList;
	public GameObject InvenWarring;

	public MenuCrystalBuyPop CrystralBuyPop;
	public MenuInvenExtendPop InvenExtendPop;
	
	public	GameObject	 MainAni;

	/// <summary>
	/// Read only by EndHidePop; CancelCrystal, CancelInven, GoInven and GoCrystal match none of its
	/// branches, so they lead to no action.
	/// </summary>
	public WSTATUS wState;
	
	//화면 밖 UI 좌표
	public float		WaitUIPosX = 900;	

	public static InventoryWarringPop s_instance = null;
	
	/// <summary>
	/// The first access searches the scene with FindObjectOfType. If no object is found it logs a
	/// message and returns null, and the search repeats on the next access.
	/// </summary>
	public static InventoryWarringPop instance
	{ 
		get
		{ 
			if (null == s_instance) 
			{			
				s_instance = FindObjectOfType(typeof(InventoryWarringPop)) as InventoryWarringPop;
				
				if (null == s_instance) 
				{
					Debug.Log("Fail to get InventoryWarringPop Manager Instance");
				}
			}		
			return s_instance;
		}
	}	

	void Start () {	


	}	
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetInventoryWarring()
	{
		transform.position = new Vector3(0, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");

		// Example with 30 heroes held and a max of 30: " ([FD0000]30[FFFFFF]/30)", where the
		// bracketed codes switch the label color around the held count.
		string with = " ([FD0000]" + InventoryManager.instance.mHoldHeroListCount_Now.ToString() + "[FFFFFF]/" + CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString() + ")";

		Text_Contents.text = CMData.instance.GetText(92030) + with 
			+ " \n" + CMData.instance.GetText(92031);

		// The BG copy gets the same count as " (30/30)" but without the color codes.
		string with2 = " (" + InventoryManager.instance.mHoldHeroListCount_Now.ToString() + "/" + CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString() + ")";

		Text_ContentsBG.text = CMData.instance.GetText(92030) + with2 
			+ " \n" + CMData.instance.GetText(92031);
	}

	public void BTN_HeroBuy()
	{
		wState = WSTATUS.HeroBuy;

		SoundManager.instance.PlaySound("ClickNormal");

		// EndHidePop is called by its string name; renaming it would stop all three buttons from
		// leading anywhere.
		Invoke("EndHidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}

	/// <summary>
	/// Moves this popup off-screen at once, refreshes the hero list box, then opens the "inventory"
	/// list on the hero page.
	/// </summary>
	public void GoInven()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		InventoryManager.instance.Refresh_HeroListBox();
		PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
		Page_CommonMenuBtnList.instance.ShowListInAni(true, "inventory");
	}

	/// <summary>
	/// Moves off-screen at once and opens the "BuyCrystal" list on the shop page.
	/// </summary>
	public void GoBuyCrystal()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		PageManager.instance.mMainBtn.BtnActive_All("gomainpage_shop");
		Page_CommonMenuBtnList.instance.ShowListInAni(true, "BuyCrystal");
	}

	public void BTN_HeroSell()
	{
		wState = WSTATUS.HeroSell;

		SoundManager.instance.PlaySound("ClickNormal");

		Invoke("EndHidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}

	public void BTN_Levelup()
	{
		wState = WSTATUS.Levelup;

		SoundManager.instance.PlaySound("ClickNormal");
		
		Invoke("EndHidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}

	/// <summary>
	/// Unlike EndHidePop's crystal path, this leaves the warning popup where it is.
	/// </summary>
	public void ShowCrystalPop()
	{
		CrystralBuyPop.transform.position = new Vector3(0, CrystralBuyPop.transform.position.y, CrystralBuyPop.transform.position.z);
		CrystralBuyPop.ShowPop();
	}

	/// <summary>
	/// For HeroBuy, a crystal balance above 0 opens the inventory extend popup, and 0 or less opens
	/// the crystal purchase popup; the warning stays in place in both cases. Sell and Levelup move
	/// it off-screen and open the hero page list with "sell" or "levelup".
	/// </summary>
	private void EndHidePop()
	{
		if(wState == WSTATUS.HeroBuy)
		{
			if(CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
			{
				InvenExtendPop.transform.position = new Vector3(0, InvenExtendPop.transform.position.y, InvenExtendPop.transform.position.z);
				InvenExtendPop.SetInvenExtend();
			}
			else
			{				
				CrystralBuyPop.transform.position = new Vector3(0, CrystralBuyPop.transform.position.y, CrystralBuyPop.transform.position.z);
				CrystralBuyPop.ShowPop();
			}
		}
		else if(wState == WSTATUS.HeroSell)
		{
			transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
			PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
			Page_CommonMenuBtnList.instance.ShowListInAni(true, "sell");
		}
		else if(wState == WSTATUS.Levelup)
		{
			transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
			PageManager.instance.mMainBtn.BtnActive_All("gomainpage_hero");
			Page_CommonMenuBtnList.instance.ShowListInAni(true, "levelup");
		}
	}
}

/*
 * Runs a hero-list page that slides in and out and serves several menus, chosen by a mode string.
 * The modes cover picking one hero for a party slot or as a base hero, picking up to five level-up
 * fuel heroes, picking up to six heroes to lock, unlock or sell, and opening hero details from the
 * inventory. SetHeroBoxInfo stores the mode and configures mHeroList. The list's callback,
 * CallReceive_SelectHeroInfo, either sends the pick through SendMessage to the target given by
 * SetFunctionInfo or toggles it in mSelectHeroList. A sale runs from ClickBtn_Sell through a
 * confirm popup, CallServer_MiddleLogin, CallServer_SellHeroList and Receive_SellHeroList, and can
 * retry through a re-login or CallServer_ReSell. Leaving the page ends in SceneOutAniEnd, which
 * calls ChangePage to show the page that matches mMenuName.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Page_HeroListBox : MonoBehaviour {
	private static Page_HeroListBox s_instance = null;
	
	/// <summary>
	/// On first access this finds the first Page_HeroListBox in the scene and caches it. If none
	/// exists it logs and returns null, and it searches the scene again on each later access until
	/// one is found.
	/// </summary>
	public static Page_HeroListBox instance { get { if( null == s_instance ) { s_instance = FindObjectOfType( typeof( Page_HeroListBox ) ) as Page_HeroListBox; if (null == s_instance) { Debug.Log("Fail to get ServerManager Manager Instance"); } } return s_instance; } }

	public Page_HeroList mHeroList;
	public Obj_Popup mObj_ErrorPopup;
	public Obj_Popup mObj_WarningPopup_Ok;

	public GameObject mTrans_Menu;
	public MultiLanguageLabel mlb_SelectNum;
	public MultiLanguageLabel mlb_SellMoney;
	
	public GameObject mTrans_MenuFuel;
	public MultiLanguageLabel mlb_FuelSelectNum;
	
	public GameObject mTrans_Title;
	public MultiLanguageLabel mlb_Title;
	
	/// <summary>
	/// True while a slide tween runs. StartSceneInAni and StartSceneOutAni set it, and SeanInAniEnd
	/// and SceneOutAniEnd clear it; ChangePage does nothing while it is true.
	/// </summary>
	public bool mIsAni = false;
	private bool mIsMoving = false;
	private int mMovingTargetXPos = 0;
	
	/// <summary>
	/// Heroes picked in the multi-select modes, stored as HeroClass objects.
	/// CallReceive_SelectHeroInfo toggles entries, and the list is cleared on each page entry, on
	/// setup and after a lock, unlock or sale.
	/// </summary>
	private ArrayList mSelectHeroList;
	/// <summary>
	/// Boxed long serials (m_nMyHeroSQ) of the heroes sent for sale. ClickBtn_Sell fills it, and
	/// the server call and both receive handlers read it, so it must stay unchanged until the
	/// server answers.
	/// </summary>
	private ArrayList mSelectHeroMSQlist_servercall;
	
	private bool misServerCall = false;
	/// <summary>
	/// Receiver GameObject and method name used with SendMessage when a selection is finished.
	/// </summary>
	private GameObject mFunctionTarget;
	private string mFunctionName;
	private object mFunctionParam;
	private GameObject mPrePageObjPointer;
	/// <summary>
	/// Mode string. It picks the list setup, the selection behaviour and the menu panel that
	/// slides, and it decides which page ChangePage shows after the page exits. ClickBack can
	/// overwrite it.
	/// </summary>
	private string mMenuName;
	
	public Obj_Popup_SellComfirm mObj_SellcomfirmPopup;
	
	void Awake()
	{
		// The lists are created in Awake, so they exist before other pages call SetHeroBoxInfo or
		// StartSceneInAni.
		mSelectHeroList = new ArrayList();
		mSelectHeroMSQlist_servercall = new ArrayList();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Changes only the mode and leaves the list as it is. ClickBack uses it to redirect where
	/// ChangePage goes after the exit animation.
	/// </summary>
	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}
	
	public void ChangePage()
	{
		// Runs from SceneOutAniEnd after mIsAni has been cleared; a call made while a tween is
		// still running is ignored.
		if(mIsAni == true)
			return;
		
		// Each branch brings back the page this box was opened from. The two party modes return to
		// the party page, and both base-hero select and level-up fuel return to Page_Levelup.
		if(mMenuName == "partyleader" || mMenuName == "partymember")
		{
			Page_PartyInfo.instance.StartSceneInAni();
		}
		else if(mMenuName == "baseheroselect")
		{
			Page_Levelup.instance.StartSceneInAni();
		}
		else if(mMenuName == "baseheroselect_evolve")
		{
			Page_Evolve.instance.StartSceneInAni();
		}
		else if(mMenuName == "herobox" || mMenuName == "inventory")
		{
			// herobox and inventory have no page to return to, so the box simply stays parked off
			// screen. Modes with no branch, such as selectfuel_enchant, also show no page here.
			return;
		}
		else if(mMenuName == "selectfuel_levelup")
		{
			Page_Levelup.instance.StartSceneInAni();
		}
		else if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{			
			// The play tab returns to the special or the normal mission list, depending on the
			// flag held by UIManager.
			if(UIManager.instance.m_bCurrentSpecialMission)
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
	}
	
	/// <summary>
	/// Sets the title, clears the selection, stores the mode and configures mHeroList for that
	/// mode; the numeric arguments are only passed on to the list. Call it before StartSceneInAni,
	/// which reads mMenuName to choose the menu panel.
	/// </summary>
	public void SetHeroBoxInfo(int titletxtid, string menu, long baseheroMSQ)
	{ 
		mlb_Title.SetText_String(CMData.instance.GetText(titletxtid));
		mSelectHeroList.Clear();

		mMenuName = menu;
		
		if(menu == "partyleader")
		{
			mHeroList.ShowHeroList("single", 1,  true, false, true, 92020, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(1, baseheroMSQ);
		}
		else if(menu == "partymember")
		{
			mHeroList.ShowHeroList("single", 1,  true, true, true, 92020, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(1, baseheroMSQ);
		}
		else if(menu == "baseheroselect")
		{
			mHeroList.ShowHeroList("single", 1,  true, false, true, 92021, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(100, baseheroMSQ);
		}
		else if(menu == "baseheroselect_evolve")
		{
			mHeroList.ShowHeroList("single", 1,  true, false, true, 92026, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(110, baseheroMSQ);
		}
		else if(menu == "selectfuel_levelup")
		{
			// Always shows 0/5 here, because the selection was cleared a few lines above.
			mlb_FuelSelectNum.SetText_String(mSelectHeroList.Count + "/5");
			mHeroList.ShowHeroList("multi", 5, false, false, true, 92022, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(2, baseheroMSQ);
		}
		else if(menu == "selectfuel_enchant")
		{
			mHeroList.ShowHeroList("single", 1, true, false, true, 92021, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(3, baseheroMSQ);
		}
		else if(menu == "herobox")
		{
			// Allows up to six picks, which matches maxNum 6 in CallReceive_SelectHeroInfo and the
			// /6 counter.
			mHeroList.ShowHeroList("multi", 6, true, false,  false, 0, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(0, baseheroMSQ);
		}
		else if(menu == "inventory")
		{
			// Single select; in this mode a tap opens the hero's detail page instead of selecting.
			mHeroList.ShowHeroList("single", 1, true, false,  false, 0, gameObject, "CallReceive_SelectHeroInfo");
			mHeroList.SetSelectableMode(0, baseheroMSQ);
		}
	}
	
	public void SetFunctionInfo(GameObject ftarget, string fname, object fparam = null)
	{
		mFunctionTarget = ftarget; 
		mFunctionName = fname; 
		mFunctionParam = fparam; 
	}
	
	/// <summary>
	/// mHeroList calls this by the method name given to ShowHeroList. Single-pick modes send the
	/// hero to mFunctionTarget and slide out. Multi modes toggle the hero and update the counters,
	/// and the inventory mode opens the detail page.
	/// </summary>
	private void CallReceive_SelectHeroInfo(HeroClass hero)
	{
		int maxNum = 0;
		int fuelMoney = 0;
		
		if(mMenuName == "partyleader" || mMenuName == "partymember" || mMenuName == "baseheroselect" || mMenuName == "baseheroselect_evolve" || mMenuName == "selectfuel_enchant")
		{
			Debug.Log("hero list box single select");
			Debug.Log("obj : " + mFunctionTarget.name + ", fname : " + mFunctionName);
			if(mFunctionTarget != null)
			{
				// Sends the chosen hero first and then slides out. ChangePage then shows the
				// caller page that belongs to the mode.
				mFunctionTarget.SendMessage(mFunctionName, hero);
				mPrePageObjPointer = mFunctionTarget;
				StartSceneOutAni();
				return;
			}
		}
		else if(mMenuName == "selectfuel_levelup")
		{
			maxNum = 5;
		}
		else if(mMenuName == "herobox")
		{
			maxNum = 6;
		}
		else if(mMenuName == "inventory")
		{
			//新Hero情報を消す(it)
			if(hero.m_bNewHero)
				mHeroList.DeleteNewTxt_inHeroThumbnail(hero);
			
			PageManager.instance.ShowPage_HeroInfo(hero, gameObject, string.Empty);
			return;
		}
		
		// Works as a toggle. A hero whose m_nMyHeroSQ is already in the list is removed; otherwise
		// it is added only while the count is below maxNum. In herobox with six picked, tapping a
		// seventh adds nothing, and tapping one of the six leaves five. A mode that leaves maxNum
		// at 0 never adds anything.
		bool add = true;
		for(int i = 0; i < mSelectHeroList.Count; ++i)
		{
			if(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ == hero.m_nMyHeroSQ)
			{
				mSelectHeroList.RemoveAt(i);
				add = false;
				break;
			}
		}
		
		if(add == true && mSelectHeroList.Count < maxNum)
		{
			mSelectHeroList.Add(hero);
			Debug.Log("hero sq : " + hero.m_nMyHeroSQ);
		}
		
		if(mMenuName == "selectfuel_levelup")
		{
			mlb_FuelSelectNum.SetText_String(mSelectHeroList.Count + "/5");
		}
		else if(mMenuName == "herobox")
		{
			//1/6
			mlb_SelectNum.SetText_String(CMData.instance.GetText(90045) + " : " + mSelectHeroList.Count + "/6");
			
			//キャラのSell 計算
			for(int i = 0; i < mSelectHeroList.Count; ++i)
			{
				// The sale estimate is the sum of m_nSellCost × m_nLV over picked heroes whose
				// m_bBongIn is false. Example: costs 100 at LV 3 and 50 at LV 10 give 300 + 500 =
				// 800; a hero with m_bBongIn true adds 0.
				if( ((HeroClass)mSelectHeroList[i]).m_bBongIn == false )
					fuelMoney += ((HeroClass)mSelectHeroList[i]).m_nSellCost * ((HeroClass)mSelectHeroList[i]).m_nLV;
			}
			
			//Total Sell Money
			mlb_SellMoney.SetText_String(CMData.instance.GetText(90046) + " : " + CMFunction.UsrNumericCheck(fuelMoney.ToString()));
		}
	}
	
	/// <summary>
	/// Passes the serials of the picked heroes to InventoryManager.UpdateHeroStatus with true. It
	/// then clears the selection and the counter and tells the list to apply the state. With
	/// nothing picked it only plays the warning sound.
	/// </summary>
	private void ClickBtn_SetProtect()
	{
		if(mSelectHeroList.Count > 0)
		{
			SoundManager.instance.PlaySound("ClickNormal", false);
			
			ArrayList subMsqList = new ArrayList();
			for(int i = 0; i < mSelectHeroList.Count; ++i)
			{
				subMsqList.Add(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ);
			}
			
			InventoryManager.instance.UpdateHeroStatus(subMsqList, true);
			Debug.Log("-2-");
			mSelectHeroList.Clear();
			mlb_SelectNum.SetText_String(CMData.instance.GetText(90045) + " : " + mSelectHeroList.Count + "/6");
			mHeroList.SelectHero_Protect(true);
			
		}
		else
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
		}
	}
	
	/// <summary>
	/// Same flow as ClickBtn_SetProtect but passes false to UpdateHeroStatus and to
	/// SelectHero_Protect.
	/// </summary>
	private void ClickBtn_UnsetProtect()
	{
		if(mSelectHeroList.Count > 0)
		{
			SoundManager.instance.PlaySound("ClickNormal", false);
			
			ArrayList subMsqList = new ArrayList();
			
			for(int i = 0; i < mSelectHeroList.Count; ++i)
			{
				subMsqList.Add(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ);
			}
			
			InventoryManager.instance.UpdateHeroStatus(subMsqList, false);
			Debug.Log("-3-");
			mSelectHeroList.Clear();
			mlb_SelectNum.SetText_String(CMData.instance.GetText(90045) + " : " + mSelectHeroList.Count + "/6");
			mHeroList.SelectHero_Protect(false);
		}
		else
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
		}
	}
	
	/// <summary>
	/// Builds the sale set from the selection and skips any hero whose m_bBongIn is true or whose
	/// serial matches one of the five GetDeckHeroMSQ results. Example: with three picked and one of
	/// them in deck 2, the popup lists two. If every hero is filtered out, only a warning popup
	/// appears and nothing is sent.
	/// </summary>
	private void ClickBtn_Sell()
	{
		Debug.Log("Sell Hero !!");
		
		if(mSelectHeroList.Count > 0)
		{
			SoundManager.instance.PlaySound("ClickNormal", false);
			
			long team1 = CMData.instance.GetDeckHeroMSQ(1);
			long team2 = CMData.instance.GetDeckHeroMSQ(2);
			long team3 = CMData.instance.GetDeckHeroMSQ(3);
			long team4 = CMData.instance.GetDeckHeroMSQ(4);
			long team5 = CMData.instance.GetDeckHeroMSQ(5);
			ArrayList subMsqList = new ArrayList();
			
			// Cleared so that serials from an earlier attempt are not sent again.
			mSelectHeroMSQlist_servercall.Clear();
			
			Debug.Log("click sell : " + mSelectHeroList.Count);
			
			for(int i = 0; i < mSelectHeroList.Count; ++i)
			{
				//パーティーにいるキャラは売却リストから除外する。
				if((((HeroClass)mSelectHeroList[i]).m_bBongIn == false) && 
					(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ != team1) &&
					(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ != team2) &&
					(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ != team3) &&
					(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ != team4) &&
					(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ != team5))
				{
					subMsqList.Add(((HeroClass)mSelectHeroList[i]));
					mSelectHeroMSQlist_servercall.Add(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ);
				}
			}
			
			if(subMsqList.Count > 0)
			{
				// Confirming in the popup calls CallServer_MiddleLogin by name; cancelling calls
				// ClickClosePopup.
				mObj_SellcomfirmPopup.ShowSellPopup(subMsqList, gameObject, "CallServer_MiddleLogin", "ClickClosePopup");
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92213), gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
		}
	}
	
	/// <summary>
	/// Empty; popups that name it as their close callback cause no further action on this page.
	/// </summary>
	private void ClickClosePopup()
	{
		
	}
	
	/// <summary>
	/// Sends the live mSelectHeroList instance to the target, not a copy. This page clears that
	/// list on its next setup or entry, so a receiver that keeps the heroes should copy them first.
	/// </summary>
	private void ClickBtn_SelectOk()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			Debug.Log("count : " + mSelectHeroList.Count.ToString());
			mFunctionTarget.SendMessage(mFunctionName, mSelectHeroList);
		}
		StartSceneOutAni();
	}
	
	private void ClickBack()
	{
		// Leaving is blocked while a sale request is pending.
		if(misServerCall == true)
			return;
		
		SoundManager.instance.PlaySound("ButtonBack", false);
			
		// Fuel and party modes keep their mode, so ChangePage returns to the page that opened the
		// box. Every other mode switches to gomainpage_hero, which shows the hero menu.
		if(mMenuName == "selectfuel_levelup")
		{
		}
		else if(mMenuName == "partyleader"  || mMenuName == "partymember")
		{
		}
		else
		{
			SetMenu("gomainpage_hero");
		}
		
		StartSceneOutAni();
	}
	
	private void ClickErrorOk()
	{
	}
	
	/// <summary>
	/// The sale starts with a middle login; Receive_MiddleLogin then sends the actual sale request.
	/// </summary>
	private void CallServer_MiddleLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_MiddleLogin(gameObject, "Receive_MiddleLogin");
	}
	
	private void Receive_MiddleLogin()
	{
		Page_StandBy.instance.Hide();
		CallServer_SellHeroList();
	}
	
	/// <summary>
	/// misServerCall is set here and cleared in Receive_SellHeroList, or at once when no request
	/// is sent, so a second call before the server answers returns at once. ClickBack also checks
	/// this flag, so the page cannot be left while a sale is pending.
	/// </summary>
	private void CallServer_SellHeroList()
	{
		if(misServerCall == true)
			return;
		misServerCall = true;
		
		Page_StandBy.instance.Show();
		
		// Unpacks up to six serials into fixed slots, and missing slots stay 0. Any non-positive
		// serial present sets dataerrorcheck. Example: [12, 0] gives hero_sq1 = 12 and hero_sq2 =
		// 0 with the flag set, and the rest stay 0.
		bool dataerrorcheck = false;
		
		long hero_sq1 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 0)
		{
			hero_sq1 = (long)mSelectHeroMSQlist_servercall[0];
			if(hero_sq1 <= 0) dataerrorcheck = true;
		}
		
		long hero_sq2 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 1)
		{
			hero_sq2 = (long)mSelectHeroMSQlist_servercall[1];
			if(hero_sq2 <= 0) dataerrorcheck = true;
		}
		
		long hero_sq3 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 2)
		{
			hero_sq3 = (long)mSelectHeroMSQlist_servercall[2];
			if(hero_sq3 <= 0) dataerrorcheck = true;
		}
		
		long hero_sq4 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 3)
		{
			hero_sq4 = (long)mSelectHeroMSQlist_servercall[3];
			if(hero_sq4 <= 0) dataerrorcheck = true;
		}
		
		long hero_sq5 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 4)
		{
			hero_sq5 = (long)mSelectHeroMSQlist_servercall[4];
			if(hero_sq5 <= 0) dataerrorcheck = true;
		}
		
		long hero_sq6 = 0;
		if(mSelectHeroMSQlist_servercall.Count > 5)
		{
			hero_sq6 = (long)mSelectHeroMSQlist_servercall[5];
			if(hero_sq6 <= 0) dataerrorcheck = true;
		}
		
		// On bad data no request is sent. Local selections are cleared and the busy flag and
		// standby overlay are reset, so the user can try again.
		if(mSelectHeroMSQlist_servercall.Count > 0 && dataerrorcheck == true)
		{
			ArrayList deleteList = new ArrayList();
			deleteList.Add((int)0);
			InventoryManager.instance.InHeroDelete(deleteList);
			Debug.Log("-4-");
			mSelectHeroList.Clear();
			mSelectHeroMSQlist_servercall.Clear();
			mHeroList.ResetSelectHeroList();
			misServerCall = false;
			Page_StandBy.instance.Hide();
		}
		else
		{
			GameManager.instance.WriteLog("*** Server Call -> HeroSell ***");
			GameManager.instance.WriteLog("mSelectHeroMSQlist_servercall.Count : " + mSelectHeroMSQlist_servercall.Count);
			GameManager.instance.WriteLog("Fuel_1 : " + hero_sq1);
			GameManager.instance.WriteLog("Fuel_2 : " + hero_sq2);
			GameManager.instance.WriteLog("Fuel_3 : " + hero_sq3);
			GameManager.instance.WriteLog("Fuel_4 : " + hero_sq4);
			GameManager.instance.WriteLog("Fuel_5 : " + hero_sq5);
			GameManager.instance.WriteLog("Fuel_6 : " + hero_sq6);
			GameManager.instance.WriteLog("*** Server Call -> HeroSell -- end -- ***");
			// The server takes exactly six serial slots; its answer comes back to
			// Receive_SellHeroList by name.
			ServerManager.instance.SCall_HeroSell(hero_sq1, hero_sq2, hero_sq3,hero_sq4, hero_sq5, hero_sq6,
														gameObject, "Receive_SellHeroList");
		}
	}
	
	private void Receive_SellHeroList(string result)
	{
		// The busy flag and overlay are reset first, so every retry path below can call
		// CallServer_SellHeroList again.
		misServerCall = false;
		
		Page_StandBy.instance.Hide();
		
		GameManager.instance.WriteLog("*** Server Receive -> HeroSell ***");
		GameManager.instance.WriteLog("result : " + result);
		GameManager.instance.WriteLog("*** Server Receive -> HeroSell -- end -- ***");
		
		if(result != string.Empty)
		{
			JsonData jd = JsonMapper.ToObject(result);
			// "1" means success. Gold is taken from rmem_data.mem_gold, and the sold heroes are
			// removed from the inventory.
			if(jd["result"].ToString() == "1")
			{
				SoundManager.instance.PlaySound("Chr_sell");				
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jd["rmem_data"]["mem_gold"].ToString().Trim()));
				
				//ここでヒーロー削除
				long hero_sq1 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 0)
				{
					hero_sq1 = (long)mSelectHeroMSQlist_servercall[0];
				}
				
				long hero_sq2 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 1)
				{
					hero_sq2 = (long)mSelectHeroMSQlist_servercall[1];
				}
				
				long hero_sq3 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 2)
				{
					hero_sq3 = (long)mSelectHeroMSQlist_servercall[2];
				}
				
				long hero_sq4 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 3)
				{
					hero_sq4 = (long)mSelectHeroMSQlist_servercall[3];
				}
				
				long hero_sq5 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 4)
				{
					hero_sq5 = (long)mSelectHeroMSQlist_servercall[4];
				}
				
				long hero_sq6 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 5)
				{
					hero_sq6 = (long)mSelectHeroMSQlist_servercall[5];
				}
				// Only positive serials go to InHeroDelete, which drops the zero slots left when
				// fewer than six heroes were sold. Example: [12, 15] gives deleteList [12, 15].
				ArrayList deleteList = new ArrayList();
				if(hero_sq1 > 0)
					deleteList.Add(hero_sq1);
				if(hero_sq2 > 0)
					deleteList.Add(hero_sq2);
				if(hero_sq3 > 0)
					deleteList.Add(hero_sq3);
				if(hero_sq4 > 0)
					deleteList.Add(hero_sq4);
				if(hero_sq5 > 0)
					deleteList.Add(hero_sq5);
				if(hero_sq6 > 0)
					deleteList.Add(hero_sq6);
				
				InventoryManager.instance.InHeroDelete(deleteList);
				// Refreshes the main button info after the inventory change.
				PageManager.instance.Refresh_MainBtnInfo();
				Debug.Log("-5-");
				mSelectHeroList.Clear();
				mSelectHeroMSQlist_servercall.Clear();
				mHeroList.ResetSelectHeroList();
				
				// The labels are set straight to zero instead of recomputed, because the selection
				// was just cleared.
				mlb_SelectNum.SetText_String(CMData.instance.GetText(90045)  + " : 0/6");
				mlb_SellMoney.SetText_String(CMData.instance.GetText(90046) + " : 0");
				
				mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92217), gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty);
			}
			else if(jd["result"].ToString() == "0")
			{
				// "0" leads to a lite re-login followed by an error popup that offers a retry.
				CallServer_ReLogin();
			}
			else if(jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty)
			{
				// "-11" or an empty result shows the server's err text, and OK resends the same
				// sale.
				mObj_WarningPopup_Ok.ShowPopup(jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_SellHeroList", string.Empty, string.Empty);
			}
			else if(jd["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jd["msg"].ToString().Trim());
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup(jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			// An empty response offers OK, which asks the server through CallServer_ReSell instead
			// of selling again.
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReSell", string.Empty, string.Empty);
		}
	}
	
	private void CallServer_ReLogin()
	{
		// After the lite login, Receive_ReLogin shows an error popup. Its button calls
		// CallServer_SellHeroList again with the serials still held in
		// mSelectHeroMSQlist_servercall.
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
	}
	
	private void Receive_ReLogin()
	{
		Page_StandBy.instance.Hide();
		
		mObj_ErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_SellHeroList", "ClickClosePopup");
	}
	
	private void CallServer_ReSell()
	{
		Page_StandBy.instance.Show();
		
		Debug.Log("CallServer_ReSell -> Mode : 'R'");
		// Recall request with mode "R" and 0; the answer comes back to Receive_ReSell.
		ServerManager.instance.SReCallProcess("R", 0, gameObject, "Receive_ReSell");
	}
	
	private void Receive_ReSell(string result)
	{
		Page_StandBy.instance.Hide();
		
		Debug.Log("Receive_ReEvolve -> result : " + result);
		
		if(result != string.Empty)
		{
			JsonData jd = JsonMapper.ToObject(result);
			
			// On "1" it deletes the same positive serials as Receive_SellHeroList and updates gold
			// from mem_data.mem_gold.
			if(jd["result"].ToString() == "1")
			{
				long hero_sq1 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 0)
				{
					hero_sq1 = (long)mSelectHeroMSQlist_servercall[0];
				}
				
				long hero_sq2 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 1)
				{
					hero_sq2 = (long)mSelectHeroMSQlist_servercall[1];
				}
				
				long hero_sq3 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 2)
				{
					hero_sq3 = (long)mSelectHeroMSQlist_servercall[2];
				}
				
				long hero_sq4 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 3)
				{
					hero_sq4 = (long)mSelectHeroMSQlist_servercall[3];
				}
				
				long hero_sq5 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 4)
				{
					hero_sq5 = (long)mSelectHeroMSQlist_servercall[4];
				}
				
				long hero_sq6 = 0;
				if(mSelectHeroMSQlist_servercall.Count > 5)
				{
					hero_sq6 = (long)mSelectHeroMSQlist_servercall[5];
				}
				ArrayList deleteList = new ArrayList();
				if(hero_sq1 > 0)
					deleteList.Add(hero_sq1);
				if(hero_sq2 > 0)
					deleteList.Add(hero_sq2);
				if(hero_sq3 > 0)
					deleteList.Add(hero_sq3);
				if(hero_sq4 > 0)
					deleteList.Add(hero_sq4);
				if(hero_sq5 > 0)
					deleteList.Add(hero_sq5);
				if(hero_sq6 > 0)
					deleteList.Add(hero_sq6);
				
				InventoryManager.instance.InHeroDelete(deleteList);
				
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jd["mem_data"]["mem_gold"].ToString().Trim()));
			}
			else if(jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty)
			{
				// "-11", an empty result or an empty response offer a retry that calls
				// CallServer_ReSell again.
				mObj_WarningPopup_Ok.ShowPopup(jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_ReSell", string.Empty, string.Empty);
			}
			else if(jd["result"].ToString() == "-msg")
			{
				ServerCheckPop.instance.ShowPop(jd["err"].ToString().Trim());
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup(jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReSell", string.Empty, string.Empty);
		}
	}
	
	/// <summary>
	/// Clears both selection lists and parks the title off to the left (-750), both menus off to
	/// the right (1000) and the whole page at x 3000. It stays off screen until StartSceneInAni
	/// moves it to 0.
	/// </summary>
	private void PageInit()
	{
		mSelectHeroList.Clear();
		mSelectHeroMSQlist_servercall.Clear();
		
		mTrans_Title.transform.localPosition = new Vector3(-750, mTrans_Title.transform.localPosition.y, 0);
		mTrans_Menu.transform.localPosition = new Vector3(1000, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z);
		mTrans_MenuFuel.transform.localPosition = new Vector3(1000, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z);
		gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
	}
	
	/// <summary>
	/// Order: reset positions, set mIsAni, register the page name with PageManager, start the
	/// list's own animation, place the page at 0, then slide the title in over 0.2 s. When the
	/// title arrives, SeanInAniEnd clears mIsAni.
	/// </summary>
	public void StartSceneInAni()
	{
		PageInit();
		
		mIsAni = true;
		PageManager.instance.SetNowPageName("herobox");
		
		mSelectHeroList.Clear();
		mHeroList.SendMessage("StartSceneInAni");
		
		gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);
		iTween.MoveTo(mTrans_Title, iTween.Hash("islocal", true, "position", new Vector3(0, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject));
		
		// Only level-up fuel slides in the fuel panel, and only herobox slides in the sell and
		// lock panel; other modes show neither.
		if(mMenuName == "partyleader" || mMenuName == "partymember")
		{
		}
		else if(mMenuName == "baseheroselect" || mMenuName == "selectfuel_enchant")
		{
		}
		else if(mMenuName == "selectfuel_levelup")
		{
			iTween.MoveTo(mTrans_MenuFuel, iTween.Hash("islocal", true, "position", new Vector3(0, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		}
		else if(mMenuName == "herobox")
		{
			iTween.MoveTo(mTrans_Menu, iTween.Hash("islocal", true, "position", new Vector3(0, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		}
	}
	
	private void SeanInAniEnd()
	{
		mIsAni = false;
	}
	
	/// <summary>
	/// Resets the list's selection and slides everything out. Panels go to 750, and PageInit moves
	/// them back to 1000 on the next entry. The title tween ends in SceneOutAniEnd.
	/// </summary>
	public void StartSceneOutAni()
	{
		mIsAni = true;
		mHeroList.ResetSelectHeroList();
		mHeroList.SendMessage("StartSceneOutAni");
		
		iTween.MoveTo(mTrans_Title, iTween.Hash("islocal", true, "position", new Vector3(-750, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject));
		
		if(mMenuName == "partyleader" || mMenuName == "partymember")
		{
		}
		else if(mMenuName == "baseheroselect" || mMenuName == "selectfuel_enchant")
		{
		}
		else if(mMenuName == "selectfuel_levelup")
		{
			iTween.MoveTo(mTrans_MenuFuel, iTween.Hash("islocal", true, "position", new Vector3(750, mTrans_MenuFuel.transform.localPosition.y, mTrans_MenuFuel.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		}
		else if(mMenuName == "herobox")
		{
			iTween.MoveTo(mTrans_Menu, iTween.Hash("islocal", true, "position", new Vector3(750, mTrans_Menu.transform.localPosition.y, mTrans_Menu.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none));
		}
	}
	
	private void SceneOutAniEnd()
	{
		// mIsAni is cleared before ChangePage, because ChangePage returns without acting while it
		// is true.
		mIsAni = false;
		
		gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
		
		ChangePage();
	}
}

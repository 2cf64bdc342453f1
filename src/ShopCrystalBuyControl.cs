/*
 * Runs a crystal shop screen in two parts: a list of goods fetched from the server, and a purchase
 * flow. ShowShopList requests the list. RecvShopList turns each goods entry into a pooled button
 * stacked in one column and slides the column in. A buy click leads to SetItemSetting, which gets
 * a charge access key from the server and hands payment to the SDK listener chosen by
 * CMDefineData.IapState. The SDK reports to RecvCheckServerResult, which polls the server until
 * the charge state is final, then updates crystals and the local payment record. Server replies
 * come back by callback name as strings, with an empty string treated as failure, and the Update
 * timers raise retry popups when replies are late.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class ShopCrystalBuyControl : MonoBehaviour 
{
	/// <summary>
	/// Cached singleton. The instance getter searches the scene with FindObjectOfType only while
	/// the cache is null; if no instance exists it logs, returns null, and searches again on the
	/// next access.
	/// </summary>
	static public ShopCrystalBuyControl s_instance = null;
	static public ShopCrystalBuyControl instance {
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType(typeof(ShopCrystalBuyControl)) as ShopCrystalBuyControl;
				if (s_instance == null)
					Debug.Log("Fail to get ShopCrystalBuyControl Manager Instance");
			}
			
			return s_instance;
		}
	}
	
	void Awake() {
	}

	void Start()
	{
	}
	
	/// <summary>
	/// Prefab cloned once per shop item; every pooled button is an instance of it.
	/// </summary>
	public ShopBtnControl ItemBtnLayer;
	public int MaxButtonDummy = 15;
	/// <summary>
	/// Pool of instantiated buttons. After RecvShopList, entry i shows AllShopList[i]. Buttons not
	/// in use are parked at DummyPos, 1000 units up, out of view.
	/// </summary>
	private List<ShopBtnControl> DummyBTNList = new List<ShopBtnControl>();
	private Vector3 DummyPos = new Vector3(0, 1000.0f, 0);
	/// <summary>
	/// Buttons of the centered page and its two neighbours during swipe paging. The slide code
	/// reads element 0 of these lists, so they must be non-empty while a slide runs.
	/// </summary>
	private List<ShopBtnControl> CurrentList = new List<ShopBtnControl>();
	private List<ShopBtnControl> PreList = new List<ShopBtnControl>();
	private List<ShopBtnControl> NextList = new List<ShopBtnControl>();
	/// <summary>
	/// X positions captured at mouse-down. Drag offsets are applied to these fixed origins, so
	/// moves do not pile up from frame to frame.
	/// </summary>
	private List<float> fCurrentStartPosX = new List<float>();
	private List<float> fPreStartPosX = new List<float>();
	private List<float> fNextStartPosX = new List<float>();
	/// <summary>
	/// Minimum horizontal mouse travel, in screen pixels, that a release needs to commit a page
	/// change; shorter drags snap back.
	/// </summary>
	public float SlideRange = 200.0f;
	/// <summary>
	/// Horizontal gap between page columns. The next page rests at +PagePosX and the previous page
	/// at -PagePosX from the centered column.
	/// </summary>
	public float PagePosX = 750.0f;
	 
	/// <summary>
	/// Buttons per page, used by SetPageList and by the fCurrentPosX fill in InitItemList.
	/// </summary>
	public int PageBTNCount = 5;
	public float ButtonHeight = 130.0f;
	
	/// <summary>
	/// Paired with m_bMouseDownLock so each press and each release is handled once: a press sets
	/// the down lock and clears the up lock, and a release does the reverse.
	/// </summary>
	private bool m_bMouseUpLock = true;
	
	public Vector3 TitleBarPos = new Vector3(0, 395.0f, 0);
	public Vector3 TitleLabelPos = new Vector3(-240.0f, 395.0f, 0);
	public Vector3 ArrowSlidePos = new Vector3(0, -440.0f, 0);
	
	/// <summary>
	/// Position of the top button. Each later button sits ButtonHeight lower; with the defaults 260
	/// and 130 the rows land at y 260, 130, 0, -130, -260.
	/// </summary>
	public Vector3 MissionButtonPos = new Vector3(0, 260.0f, 100.0f);
	 
	private bool m_bShow;
	
	private float m_fMouseDownPosX;
	
	/// <summary>
	/// Page numbers are 1-based. InitItemList sets the maximum to 0, and OnGUI paging only runs
	/// while it is 2 or more.
	/// </summary>
	private int m_nPageNB;
	private int m_nPrePageNB;
	private int m_nNextPageNB;
	private int m_nMaxPageNB;
	private bool m_bDrag;
	private bool m_bMouseDownLock = false;
	/// <summary>
	/// True while SetMissionListChangePage rebuilds the page lists, so OnGUI drag handling skips
	/// that window.
	/// </summary>
	private bool m_bListCreate = false;
	
	/// <summary>
	/// Next free index into DummyBTNList while SetPageList fills the three page lists one after
	/// another.
	/// </summary>
	private int m_nDummyCount;

	private List<ShopClass> AllShopList = new List<ShopClass>();
	
	public float SlideAniSpeed = 10.0f;
	
	/// <summary>
	/// Flags for the swipe snap animations. m_bSlideLock blocks dragging until a snap finishes.
	/// </summary>
	private bool m_bSlideAni;
	private bool m_bRightSlide;
	private bool m_bLeftSlide;
	private bool m_bLeftFailSlide;
	private bool m_bRightFailSlide;
	private bool m_bSlideLock;
	
	/// <summary>
	/// Resting x per row of the centered page, filled by InitItemList with MissionButtonPos.x, so
	/// every row shares one x. It has 9 slots, so PageBTNCount must be 9 or less.
	/// </summary>
	private float[] fCurrentPosX = new float[9];

	//Deactive
	public float WaitUIPosX = 1800.0f;
	
	public UILabel CurrentPageText;
	
	public UILabel PrePageText;
	
	public UILabel NextPageText;
	
	/// <summary>
	/// GameObject of the page to return to. NextPage messages it, and it is set through
	/// SetPrePageObjPointer.
	/// </summary>
	private GameObject mPrePageObjPointer;
	
	/// <summary>
	/// These two flags drive Update's ease of CurrentList toward fCurrentSlidetPosX, for the
	/// slide-in and slide-out of the screen.
	/// </summary>
	private bool m_bInPage = false;
	private bool m_bOutPage = false;
	private List<float> fCurrentSlidetPosX = new List<float>();
	
	//==================================================================
	//Shop Ani
	//==================================================================
	public Obj_Popup mObj_ServerCallErrorPopup;
	public Obj_Popup mObj_ServerCallOKPopup;
	public MenuItemBuyPop BuyItemPop;
	private bool m_bMainNenuBTN = false;

	/// <summary>
	/// Holds the clicked button name, which is the item's chg_sq, and is later overwritten with the
	/// chg_sq the charge reply returns.
	/// </summary>
	private string m_sSelectItem = string.Empty;
	private string m_sSelectItemCD = string.Empty;
	/// <summary>
	/// Access key from the charge reply. Result queries send its Md5Sum rather than the raw key.
	/// </summary>
	private string m_sAccessKey = string.Empty;
	
	public GameObject DragPanel;
	/// <summary>
	/// Result code handed to the result request; the later comment lists the codes C, F and X.
	/// </summary>
	private string m_sResultCD = string.Empty;
	private double m_dPrice = 0;
	private string m_sItemName = string.Empty;
	/// <summary>
	/// True from SetItemSetting until a charge or result reply succeeds. The retry and re-login
	/// handlers use it to choose between asking for a new charge and asking for the result.
	/// </summary>
	private bool m_bGetAccessKey = false;
	public ItemResultPop ItemResultCon;
	/// <summary>
	/// Public flag. While the screen is shown and this is true, Update counts m_fResultDelayTime
	/// and gives up after m_fResultDelayTimeLimit seconds.
	/// </summary>
	public bool m_bEnterMenu = false;
	private float m_fResultDelayTime;
	private float m_fResultDelayTimeLimit = 30.0f;
	/// <summary>
	/// Elapsed time and limit for the request timeout that StartTimeOut arms and StopTimeOut
	/// clears.
	/// </summary>
	private float m_fStartTimeOutTime;
	private float m_fTimeOutTimeLimit = 30.0f;
	private bool m_bStartTimeOutCheck;
	/// <summary>
	/// Set when a result request got no data, so the next retry calls the _RE variant of the result
	/// request.
	/// </summary>
	private bool m_bNodata;
	
	private string mMenuName;
	
	/// <summary>
	/// Marks a shop list request in flight, so RetryPopupCall wires the popup to the list retry
	/// instead of the charge retry.
	/// </summary>
	private bool m_bGetShoList = false;
	
	/// <summary>
	/// Arms the delay between result polls. When m_fWaitResultTime reaches m_fWaitResultTimeLimit,
	/// Update sends the next poll.
	/// </summary>
	private bool m_bCheckServerResult = false;
	
	private float m_fWaitResultTime;
	private float m_fWaitResultTimeLimit = 10.0f;
	
	/// <summary>
	/// Counts status polls sent by RecvCheckServerResult; at 5 pending replies the user is asked
	/// whether to keep waiting.
	/// </summary>
	private int m_nCheckCount;
	
	/// <summary>
	/// Runs three independent timers and the slide-in and slide-out easing. The easing and the
	/// result delay only advance while m_bShow is true.
	/// </summary>
	void Update() 
	{
		if( m_bStartTimeOutCheck )
		{
			m_fStartTimeOutTime += Time.deltaTime;
			
			// StopTimeOut runs before the popup, so the timeout fires only once per armed request.
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				
				RetryPopupCall();
			}
		}
		
		if( m_bCheckServerResult )
		{
			m_fWaitResultTime += Time.deltaTime;
			if( m_fWaitResultTime >= m_fWaitResultTimeLimit )
			{
				// The flag is cleared first so the timer stays idle until CallServer_CHResultData
				// arms it again. The empty string is neither F nor C, so RecvCheckServerResult
				// sends another status query.
				m_bCheckServerResult = false;
				RecvCheckServerResult(string.Empty);
			}
		}
		
		if( m_bShow )
		{
			if( UIManager.instance.bShowPopUp == false && Input.GetKeyDown(KeyCode.Escape) )
			{
				
			}
			
			//ItemResultCon
			
			if( m_bEnterMenu )
			{
				m_fResultDelayTime += Time.deltaTime;
				
				// After m_fResultDelayTimeLimit seconds with no result, the screen hides the
				// standby display, clears the wait state, reports outcome X for the selected item
				// through RecvGoogleData, and shows the error popup.
				if( m_fResultDelayTime >= m_fResultDelayTimeLimit )
				{
					Page_StandBy.instance.Hide();
					
					UIManager.instance.m_bEnterShop = false;
					m_fResultDelayTime = 0.0f;
					m_bEnterMenu = false;
											
					//TStore Error Back To Get 
					RecvGoogleData(m_sSelectItem, m_sAccessKey, "X");
											
					ShopResultErrorPop.instance.ShowPop(false);
				}
			}
			
			//Shop Ani
			if( m_bInPage )
			{
				// Lerp with factor deltaTime * SlideAniSpeed moves each button a fixed share of
				// its remaining distance per frame, about 0.17 at 60 fps with speed 10. It eases
				// in but never lands exactly, hence the threshold snap below.
				for( int i = 0; i < CurrentList.Count; i++ )
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				if( CurrentList.Count > 0 )
				{
					// The slide-in moves left, since StartSceneInAni pushed the buttons 750 units
					// right. It counts as done once the first button is within 2 units of its
					// target, and then every row snaps to its exact x.
					if( CurrentList[0].transform.position.x <= fCurrentSlidetPosX[0] + 2.0f )
					{
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						m_bInPage = false;
					}
				}
			}
			
			if( m_bOutPage )
			{
				for( int i = 0; i < CurrentList.Count; i++ )
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				if( CurrentList.Count > 0 )
				{
					// The slide-out moves right, toward targets 750 units right, so the finish
					// test is mirrored with >=.
					if( CurrentList[0].transform.position.x >= fCurrentSlidetPosX[0] - 2.0f )
					{
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						m_bOutPage = false;
					}
				}
			}
		}
	}
	
	public void SetMenu(string menu)
	{
		// Stores the destination that ChangePage reads; SetMenu on its own does not switch pages.
		mMenuName = menu;
	}
	
	public void ChangePage()
	{
		// Dispatches on the name stored by SetMenu. A name that matches no branch, or null, does
		// nothing. The play branch picks the special mission list when UIManager's flag is set.
		if( mMenuName == "gomainpage_home" ) 
		{ 
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if( mMenuName == "gomainpage_play" ) 
		{
			if( UIManager.instance.m_bCurrentSpecialMission )
			{
				SpecialMissionListPanelControl.instance.ShowMission();
			}
			else
			{
				MissionListPanelControl.instance.ShowMission();
			}
		}
		else if( mMenuName == "gomainpage_hero" ) 
		{ 
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if( mMenuName == "gomainpage_shop" ) 
		{ 
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if( mMenuName == "gomainpage_gacha" ) 
		{ 
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if( mMenuName == "gomainpage_etc" )
		{
			Page_ETC.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_mail" )
		{
			Page_MailBox.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_friend" )
		{
			Page_FriendList.instance.SetMenu("title");
		}
		else if( mMenuName == "gomainpage_pvp" )
		{
			Page_PvP.instance.ShowTitle();
		}
	}
	
	//==================================================================
	//Shop base
	//==================================================================
	public void CreateDummyList(int nCount)
	{
		// Pre-instantiates nCount buttons parked at DummyPos and named by index. It appends to the
		// pool without clearing it first.
		for( int i = 0; i < nCount; i++ )
		{
			ShopBtnControl obj = Instantiate(ItemBtnLayer, DummyPos, this.transform.rotation) as ShopBtnControl;
			
			// Parenting to DragPanel makes the buttons move with the drag panel.
			obj.transform.parent = DragPanel.transform;
			
			obj.name = i.ToString();
		
			DummyBTNList.Add(obj);
		}
	}
	
	/// <summary>
	/// Resets selection, slide and drag state, and paging to page 1 of 0, and hides the list. It
	/// empties AllShopList and the page lists; pooled buttons are not destroyed. It then refills
	/// fCurrentPosX and closes the result popup.
	/// </summary>
	public void InitItemList()
	{
		m_sSelectItem = string.Empty;
		m_sAccessKey = string.Empty;
		
		//Slide Anmiation
		m_bInPage = false;
		m_bOutPage = false;
		
		m_bMouseUpLock = true;
		
		m_bRightSlide = false;
		
		m_bLeftSlide = false;
		
		m_bSlideLock = false;
		
		m_bDrag = false;
		
		m_bMouseDownLock = false;
		
		m_nMaxPageNB = 0;
		
		m_nNextPageNB = 0;
		
		m_nPrePageNB = 0;
		
		m_nPageNB = 1;
		
		m_bShow = false;
		
		m_bListCreate = false;
		
		if( AllShopList.Count > 0 )
		{
			AllShopList.RemoveRange( 0, AllShopList.Count- 1 );
		}
		
		AllShopList.Clear();
		
		// Only the list references go; the buttons stay in DummyBTNList and in the scene.
		ClearList();
		
		Vector3 pos = MissionButtonPos;
		float PosX = pos.x;
		float PosY = pos.y;
		// Fills one resting x per row for PageBTNCount rows, all equal to MissionButtonPos.x.
		for( int i = 0; i < PageBTNCount; i++) 
		{
			fCurrentPosX[i] = PosX;
			
			PosY -= ButtonHeight;
		}
		
		ItemResultCon.HidePop();
	}
	
	/// <summary>
	/// Empties the three page lists after a RemoveRange pass; the buttons themselves remain pooled
	/// and placed.
	/// </summary>
	private void ClearList()
	{
		if( CurrentList.Count > 0 )
		{
			CurrentList.RemoveRange( 0, CurrentList.Count- 1 );
		}
		
		CurrentList.Clear();

		if( PreList.Count > 0 )
		{
			PreList.RemoveRange( 0, PreList.Count- 1 );
		}
		
		PreList.Clear();

		if( NextList.Count > 0 )
		{
			NextList.RemoveRange( 0, NextList.Count- 1 );
		}
		
		NextList.Clear();
	}
	
	public void ClickBack()
	{
		// Points the destination at the shop menu and starts the slide-out, which calls ChangePage
		// itself.
		SoundManager.instance.PlaySound("ButtonBack", false);
		
		//Substitute
		SetMenu("gomainpage_shop");
		
		StartSceneOutAni();
		
		m_bMainNenuBTN = false;
	}
	
	public void NextPage()
	{
		// Parks this UI at WaitUIPosX, moves the pooled buttons off-screen, and tells the previous
		// page, by SendMessage, to point back here and play its in-animation. This object is
		// deactivated last.
		this.transform.position = new Vector3(WaitUIPosX, this.transform.position.y, this.transform.position.z);
		
		ResetTitleUI();
		
		if( mPrePageObjPointer != null )
		{
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
		this.gameObject.SetActiveRecursively(false);
	}
	
	public void ResetTitleUI()
	{
		// Moves every pooled button to DummyPos; their page-list membership is left as it is.
		for( int i = 0; i < DummyBTNList.Count; i++ )
		{
			DummyBTNList[i].transform.position = DummyPos;
		}
	}
	
	public void ShowShopList()
	{
		// Activates the whole hierarchy before requesting the list, so the screen and its buttons
		// are live when the reply arrives.
		this.gameObject.SetActiveRecursively(true);
		
		Call_ShopList();
	}
	
	private void Call_ShopList()
	{
		// Marks a list request, arms a 30 s timeout, and shows the standby display. ServerManager
		// delivers the reply to RecvShopList by name.
		m_bGetShoList = true;
		
		StartTimeOut(30.0f);
		
		Page_StandBy.instance.Show();
		
		ServerManager.instance.SCall_ChargeList("N", this.gameObject, "RecvShopList");
	}
	
	public void RecvShopList(string result)
	{
		// The timeout stops on any reply, including an empty one.
		StopTimeOut();
	
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			// Result "1" rebuilds the screen. Result "0" triggers a lite login and then a new
			// request through Receive_ResultCallShoplist. Any other value, or an empty reply,
			// shows the retry and cancel popup.
			if(jsonData["result"].ToString() == "1")
			{
				this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
				
				InitItemList();
				
				// Old buttons are destroyed so the new pool holds exactly one button per
				// goods_data entry. The layout loop below indexes this pool by AllShopList
				// position, so it relies on ShopManager returning no more items than were just
				// added.
				for( int i = 0; i < DummyBTNList.Count; i++ )
				{
					Destroy(DummyBTNList[i].gameObject);
				}
				DummyBTNList.Clear();
				
				AllShopList.Clear();
				
				ShopManager.instance.ClearShopList();
				
				for( int i = 0; i < jsonData["goods_data"].Count; i++ )
				{
					ShopBtnControl obj = Instantiate(ItemBtnLayer, DummyPos, Quaternion.identity) as ShopBtnControl;
			
					obj.transform.parent = DragPanel.transform;
					
					obj.name = i.ToString();
		
					DummyBTNList.Add(obj);
					
					ShopClass shopdata = new ShopClass();
					
					shopdata.m_sCHG_SQ = jsonData["goods_data"][i]["chg_sq"].ToString().Trim();
					shopdata.m_sChg_id = jsonData["goods_data"][i]["chg_id"].ToString().Trim();
					// int.Parse throws on non-numeric text, so chg_nm_sq and crystal_cnt must be
					// integer strings.
					shopdata.m_nCHG_NM_SQ = int.Parse( jsonData["goods_data"][i]["chg_nm_sq"].ToString().Trim() );
					shopdata.m_sPrice = jsonData["goods_data"][i]["chg_price"].ToString().Trim();
					shopdata.m_sCHG_NM_TXT = jsonData["goods_data"][i]["txt_str"].ToString().Trim();
					
					shopdata.m_sShopGoodsImgName = jsonData["goods_data"][i]["chg_img_1"].ToString().Trim();
					shopdata.m_sShopBonusImgName = jsonData["goods_data"][i]["chg_img_2"].ToString().Trim();
					
					shopdata.m_nCrystalCount = int.Parse(jsonData["goods_data"][i]["crystal_cnt"].ToString().Trim());
					
					// Each parsed item goes into ShopManager, which had just been cleared; the
					// layout below reads the items back from there.
					ShopManager.instance.AddShopItem(shopdata);
					
					Debug.Log("gool imgname : " + shopdata.m_sShopGoodsImgName + ", bouns imgname : " + shopdata.m_sShopBonusImgName);
				}
				
				Vector3 pos = MissionButtonPos;
				float PosX = pos.x;
				float PosY = pos.y;
				
				AllShopList.AddRange(ShopManager.instance.GetShopList());
				
				// Every item goes into one column in CurrentList, stepped down by ButtonHeight
				// regardless of PageBTNCount. With more than 5 items UIDragPanelContents is
				// enabled so the column can scroll; with 5 or fewer it is fixed.
				for( int i = 0; i < AllShopList.Count; i++ )
				{
					DummyBTNList[i].transform.position = new Vector3(PosX, PosY, pos.z);
				
					DummyBTNList[i].SetShopItem(AllShopList[i]);
					
					if( AllShopList.Count <= 5 )
					{
						UIDragPanelContents contents = DummyBTNList[i].GetComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
						contents.enabled = false;
					}else{
						UIDragPanelContents contents = DummyBTNList[i].GetComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
						contents.enabled = true;
					}
					
					CurrentList.Add(DummyBTNList[i]);
					
					// The button and its BuyBtn are renamed to the item's chg_sq, and BuyBtn
					// routes clicks to ClickBuyItem here. ClickBuyItem finds the item by matching
					// that name.
					DummyBTNList[i].name = AllShopList[i].m_sCHG_SQ;
					DummyBTNList[i].BuyBtn.name = AllShopList[i].m_sCHG_SQ;
					DummyBTNList[i].BuyBtn.target = this.gameObject;
					DummyBTNList[i].BuyBtn.functionName = "ClickBuyItem";
					PosY -= ButtonHeight;
				}
			
				Page_StandBy.instance.Hide();
			
				// Enables Update's easing; OnGUI paging also needs m_nMaxPageNB of 2 or more.
				m_bShow = true;
				
				m_bGetShoList = false;
				
				//ani
				StartSceneInAni();
			}
			else if(jsonData["result"].ToString() == "0")//invalid access key
			{
				// Re-login; its callback Receive_ResultCallShoplist repeats the list request.
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultCallShoplist");
			}
			else 
			{
				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject,string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup");
		}
	}
	
	public void Receive_ResultCallShoplist()//only LiteLogin
	{
		Call_ShopList();
	}
	
	public void ClickRetry_ShopListPopup()
	{
		Call_ShopList();
	}
	
	public void ClickCancel_ShopListPopup()
	{
		// Cancelling the failed load returns to the shop menu.
		SetMenu("gomainpage_shop");
		ChangePage();
	}
	
	private void SetShopListUI()
	{
		InitItemList();
		m_bShow = true;
		
		Vector3 pos = MissionButtonPos;
		float PosX = pos.x;
		float PosY = pos.y;
		
		AllShopList.AddRange(ShopManager.instance.GetShopList());
		
		for( int i = 0; i < AllShopList.Count; i++ )
		{
			DummyBTNList[i].transform.position = new Vector3(PosX, PosY, pos.z);
		
			DummyBTNList[i].SetShopItem(AllShopList[i]);
			
			if( AllShopList.Count <= 5 )
			{
				UIDragPanelContents contents = DummyBTNList[i].GetComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
				contents.enabled = false;
			}else{
				UIDragPanelContents contents = DummyBTNList[i].GetComponent(typeof(UIDragPanelContents)) as UIDragPanelContents;
				contents.enabled = true;
			}
			
			CurrentList.Add(DummyBTNList[i]);
			
			DummyBTNList[i].name = AllShopList[i].m_sCHG_SQ;
			DummyBTNList[i].BuyBtn.name = AllShopList[i].m_sCHG_SQ;
			DummyBTNList[i].BuyBtn.target = this.gameObject;
			DummyBTNList[i].BuyBtn.functionName = "ClickBuyItem";
			PosY -= ButtonHeight;
		}
	}
	
	public void ClickBuyItem( GameObject obj )
	{
		// While a payment is pending, clicking only shows the result popup in state R and nothing
		// else runs.
		if( GameManager.instance.m_bPaymentWait )
		{
			//Show Wait Result
			ItemResultCon.ShowPop(0, "R");
			return;
		}
		
		// obj is the BuyBtn, named by chg_sq in RecvShopList.
		m_sSelectItem = obj.name;
		
		// Copies code, name and price from the first pooled button with the same name. If no
		// button matches, the values from the previous purchase stay.
		for( int i = 0; i < DummyBTNList.Count; i++ )
		{
			if( DummyBTNList[i].name == obj.name )
			{
				m_sSelectItemCD = DummyBTNList[i].m_sItemCD;
				m_sItemName = DummyBTNList[i].m_sItemName;
				m_dPrice = DummyBTNList[i].m_dPrice;
				break;
			}
		}
		
		// For member type G under IAP_STATE.CHA91, an account change login runs first, and
		// recvChangeMemberType then opens the buy popup. Every other case opens the popup
		// directly.
		if( CMData.instance.mPlayerInfo.m_sMemType == "G" )
		{
			GameManager.instance.WriteLog(CMData.instance.mPlayerInfo.m_sOrderType);
			if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
			{
				API91COMEventListener.instance.ChangeAccountLogin(this.gameObject, "recvChangeMemberType");
			}
			else
			{
				BuyItemPop.ShowPop(obj.name);
			}
		}
		else
		{
			BuyItemPop.ShowPop(obj.name);
		}
	}
	
	public void recvChangeMemberType()
	{
		// Uses the stored m_sSelectItem, since the clicked GameObject is not kept.
		BuyItemPop.ShowPop(m_sSelectItem);
	}
	
	private void SetPageList(int nPageIndex, List<ShopBtnControl> list, int nIndex)
	{
		// Fills list with the buttons for page nPageIndex, taken from the pool starting at
		// m_nDummyCount, which advances. nIndex picks the column: 0 is centered, 1 is shifted
		// right by PagePosX, 2 is shifted left.
		int nStartIdx = 0;
		int nEndIdx = 0;
		
		Vector3 pos = MissionButtonPos;
		
		if( nPageIndex == 1 )
		{
			//중앙
			float PosX2 = 0.0f;
			if( nIndex == 1 )
			{
				PosX2 = PagePosX;
			}
			else if( nIndex == 2 )
			{
				PosX2 = -PagePosX;
			}
			
			float PosX = pos.x + PosX2;
			float PosY = pos.y;
			
			// This test means Count >= PageBTNCount. With 5 per page, 7 items give page 1 five
			// rows, and 3 items give it three.
			if( AllShopList.Count > PageBTNCount - 1 )
			{
				nEndIdx = PageBTNCount;
			}
			else
			{
				nEndIdx = AllShopList.Count;
			}
			
			for( int i = nStartIdx; i < nEndIdx; i++ )
			{
				DummyBTNList[m_nDummyCount].transform.position = new Vector3(PosX, PosY, pos.z);
				
				DummyBTNList[m_nDummyCount].SetShopItem(AllShopList[i]);
				
				list.Add(DummyBTNList[m_nDummyCount]);
				
				DummyBTNList[m_nDummyCount].name = AllShopList[i].m_sCHG_SQ;
				
				m_nDummyCount++;
				PosY -= ButtonHeight;
			}
		}
		else
		{
			//pre ,next subject 
			nStartIdx = nPageIndex * PageBTNCount - PageBTNCount;
			
			int nEndCount = 0;
			if( nPageIndex != m_nMaxPageNB )
			{
				nEndCount = PageBTNCount;
			}
			else
			{
				// The last page takes the remainder. With 12 items and 5 per page, (12-5)%5 = 2,
				// so items 10 and 11; with 10 items the remainder 0 becomes a full page of 5.
				nEndCount = (AllShopList.Count - PageBTNCount) % PageBTNCount;
				
				if( nEndCount == 0 )
				{
					nEndCount = PageBTNCount;
				}
			}
			
			//중앙
			float PosX2 = 0.0f;
			if( nIndex == 1 )
			{
				PosX2 = PagePosX;
			}
			else if( nIndex == 2 )
			{
				PosX2 = -PagePosX;
			}
			
			float PosX = pos.x + PosX2;
			float PosY = pos.y;
			
			for( int i = nStartIdx; i < nEndCount + nStartIdx; i++ )
			{
				DummyBTNList[m_nDummyCount].transform.position = new Vector3(PosX, PosY, pos.z);
				
				DummyBTNList[m_nDummyCount].SetShopItem(AllShopList[i]);
				
				list.Add(DummyBTNList[m_nDummyCount]);
				
				DummyBTNList[m_nDummyCount].name = AllShopList[i].m_sCHG_SQ;
				
				m_nDummyCount++;
				PosY -= ButtonHeight;
			}
		}
	}
	
	private void SetMissionListChangePage()
	{
		// Runs after a committed slide. It unlocks input, works out the neighbour pages with
		// wrap-around, updates the labels, rebuilds all three lists from the pool, and records
		// their start x.
		m_bSlideLock = false;
		
		m_bMouseDownLock = false;
		
		m_bMouseUpLock = true;
		
		m_bDrag = false;
		
		m_bListCreate = true;
		
		// Wrap-around example with 3 pages: page 1 gets previous 3 and next 2; page 3 gets
		// previous 2 and next 1. With fewer than 2 pages the neighbours keep their old values.
		if( m_nMaxPageNB >= 2 )
		{	
			if( m_nPageNB == 1 )
			{
				m_nPrePageNB = m_nMaxPageNB;
				m_nNextPageNB = m_nPageNB + 1;
			}
			else if( m_nPageNB == m_nMaxPageNB )
			{
				m_nPrePageNB = m_nPageNB - 1;
				m_nNextPageNB = 1;
			}
			else
			{
				m_nPrePageNB = m_nPageNB - 1;
				m_nNextPageNB = m_nPageNB + 1;
			}
		}
		
		CurrentPageText.text = m_nPageNB.ToString();
		PrePageText.text = m_nPrePageNB.ToString();
		NextPageText.text = m_nNextPageNB.ToString();
		
		// Lists are cleared and the pool index reset, so buttons are reassigned from the front.
		// The pool must hold at least as many buttons as the three pages' rows combined.
		ClearList();
		
		m_nDummyCount = 0;
		
		// Order matters only for pool use: the current page takes the first buttons, then the next
		// page, then the previous page.
		SetPageList(m_nPageNB, CurrentList, 0);
		SetPageList(m_nNextPageNB, NextList, 1);
		SetPageList(m_nPrePageNB, PreList, 2);
		
		// Start positions are recaptured from the new layout so the next drag begins from the
		// rebuilt columns.
		fCurrentStartPosX.Clear();
		fPreStartPosX.Clear();
		fNextStartPosX.Clear();
		
		for( int i = 0; i < CurrentList.Count; i++ )
		{
			fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
		}
		
		for( int i = 0; i < PreList.Count; i++ )
		{
			fPreStartPosX.Add(PreList[i].transform.position.x);
		}
		
		for( int i = 0; i < NextList.Count; i++ )
		{
			fNextStartPosX.Add(NextList[i].transform.position.x);
		}
		
		m_bListCreate = false;
	}
	
	//슬라이드 계산
	void OnGUI()
	{
		// OnGUI can run several times per frame, once per GUI event, while Input button states
		// hold for the whole frame. The lock flags keep a press or release from being handled more
		// than once.
		if( m_bShow )
		{
			if( m_nMaxPageNB >= 2 )
			{	
				if( Input.GetMouseButtonDown(0) && m_bMouseDownLock == false )
				{
					m_bMouseUpLock = false;
					m_bMouseDownLock = true;
					m_fMouseDownPosX = Input.mousePosition.x;
					
					
					m_bDrag = false;
					
					fCurrentStartPosX.Clear();
					fPreStartPosX.Clear();
					fNextStartPosX.Clear();
					
					for( int i = 0; i < CurrentList.Count; i++ )
					{
						fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
					}
					
					for( int i = 0; i < PreList.Count; i++ )
					{
						fPreStartPosX.Add(PreList[i].transform.position.x);
					}
					
					for( int i = 0; i < NextList.Count; i++ )
					{
						fNextStartPosX.Add(NextList[i].transform.position.x);
					}
				}
				
				// Dragging moves all three lists by twice the mouse travel from their recorded
				// start x. A press at x 400 dragged to 300 puts each button 200 units left of its
				// start.
				if( Event.current.type == EventType.MouseDrag && m_bListCreate == false && m_bMouseDownLock == true && m_bSlideLock == false )
				{
					if( m_fMouseDownPosX > Input.mousePosition.x )
					{
						m_bDrag = true;
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x) * 2.0f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						for( int i = 0; i < PreList.Count; i++ )
						{
							PreList[i].transform.position = new Vector3(fPreStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x) * 2.0f, PreList[i].transform.position.y, PreList[i].transform.position.z);
						}
						
						for( int i = 0; i < NextList.Count; i++ )
						{
							NextList[i].transform.position = new Vector3(fNextStartPosX[i] - (m_fMouseDownPosX - Input.mousePosition.x) * 2.0f, NextList[i].transform.position.y, NextList[i].transform.position.z);
						}
					}
					
					if( m_fMouseDownPosX < Input.mousePosition.x )
					{
						m_bDrag = true;
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX) * 2.0f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						for( int i = 0; i < PreList.Count; i++ )
						{
							PreList[i].transform.position = new Vector3(fPreStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX) * 2.0f, PreList[i].transform.position.y, PreList[i].transform.position.z);
						}
						
						for( int i = 0; i < NextList.Count; i++ )
						{
							NextList[i].transform.position = new Vector3(fNextStartPosX[i] + (Input.mousePosition.x - m_fMouseDownPosX) * 2.0f, NextList[i].transform.position.y, NextList[i].transform.position.z);
						}
					}
				}
				
				// On release, travel beyond SlideRange commits a page change in that direction,
				// and shorter travel snaps back. With SlideRange 200, 250 px left starts a left
				// slide and 150 px left a left fail. A release at the exact press x sets neither.
				if( Input.GetMouseButtonUp(0) && m_bMouseUpLock == false )
				{
					m_bMouseDownLock = false;
					m_bMouseUpLock = true;
	
					if( m_fMouseDownPosX > Input.mousePosition.x )
					{
						if( m_fMouseDownPosX - Input.mousePosition.x > SlideRange )
						{
							m_bSlideLock = true;
							
							m_bLeftSlide = true;
						}
						else
						{
							m_bLeftFailSlide = true;
							
							m_bSlideLock = true;
						}
					}
					
					if( m_fMouseDownPosX < Input.mousePosition.x )
					{
						if( Input.mousePosition.x - m_fMouseDownPosX > SlideRange )
						{
							m_bRightSlide = true;
							
							m_bSlideLock = true;
						}else
						{
							m_bRightFailSlide = true;
							
							m_bSlideLock = true;
						}
					}
				}
				
				// The previous page eases into the center column while the current page eases to
				// +PagePosX. The ±2 thresholds are absolute world x, so they assume the centered
				// column rests at x 0, as the default MissionButtonPos.x gives.
				if( m_bRightSlide )
				{
					for( int i = 0; i < PreList.Count; i++ )
					{
						PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime * SlideAniSpeed), 
											PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					
					for( int i = 0; i < CurrentList.Count; i++ )
					{
						CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i] + PagePosX, Time.deltaTime * SlideAniSpeed), 
											CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					if( PreList[0].transform.position.x >= -2.0f )
					{
						for( int i = 0; i < PreList.Count; i++ )
						{
							PreList[i].transform.position = new Vector3(fCurrentPosX[i], PreList[i].transform.position.y, PreList[i].transform.position.z);
						}
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						m_bRightSlide = false;
						
						// Moving back from page 1 wraps to the last page; otherwise the page
						// number drops by one. The rebuild then recomputes the neighbours and
						// unlocks input.
						if( m_nPageNB == 1 )
						{
							m_nPageNB = m_nMaxPageNB;
						}
						else 
						{
							m_nPageNB--;
						}
						
						SetMissionListChangePage();
					}
				}
				
				// Snaps back after a short right drag. All three columns return to their resting
				// x. The current page was dragged right, so it is done once its x falls to 2 or
				// below, and then dragging unlocks.
				if( m_bRightFailSlide )
				{
					for( int i = 0; i < PreList.Count; i++ )
					{
						PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime * SlideAniSpeed), 
											PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					
					for( int i = 0; i < CurrentList.Count; i++ )
					{
						CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime * SlideAniSpeed), 
											CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					for( int i = 0; i < NextList.Count; i++ )
					{
						NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i] + PagePosX , Time.deltaTime * SlideAniSpeed), 
											NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
					
					if( CurrentList[0].transform.position.x <= 2.0f )
					{
						m_bSlideLock = false;
						m_bRightFailSlide = false;
						
						m_bDrag = false;
						
						for( int i = 0; i < PreList.Count; i++ )
						{
							PreList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX , PreList[i].transform.position.y, PreList[i].transform.position.z);
						}
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						for( int i = 0; i < NextList.Count; i++ )
						{
							NextList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX , NextList[i].transform.position.y, NextList[i].transform.position.z);
						}
					}
				}
				
				// Mirrors the right slide: the next page eases to center and the current page to
				// -PagePosX. It finishes when the next page's first row reaches x 2 or less.
				if( m_bLeftSlide )
				{
					for( int i = 0; i < NextList.Count; i++ )
					{
						NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime * SlideAniSpeed), 
											NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
					
					for( int i = 0; i < CurrentList.Count; i++ )
					{
						CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime * SlideAniSpeed), 
											CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					if( NextList[0].transform.position.x <= 2.0f )
					{
						for( int i = 0; i < NextList.Count; i++ )
						{
							NextList[i].transform.position = new Vector3(fCurrentPosX[i], NextList[i].transform.position.y, NextList[i].transform.position.z);
						}
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						m_bLeftSlide = false;
						
						// Moving forward from the last page wraps to page 1.
						if( m_nMaxPageNB == m_nPageNB )
						{
							m_nPageNB = 1;
						}
						else
						{
							m_nPageNB ++;
						}
						
						SetMissionListChangePage();
					}
				}
				
				// Snaps back after a short left drag. The current page was dragged left, so it is
				// done once its x rises to -2 or above.
				if( m_bLeftFailSlide )
				{
					for( int i = 0; i < PreList.Count; i++ )
					{
						PreList[i].transform.position = new Vector3(Mathf.Lerp(PreList[i].transform.position.x, fCurrentPosX[i] - PagePosX, Time.deltaTime * SlideAniSpeed), 
											PreList[i].transform.position.y, PreList[i].transform.position.z);
					}
					
					for( int i = 0; i < CurrentList.Count; i++ )
					{
						CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentPosX[i], Time.deltaTime * SlideAniSpeed), 
											CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
					}
					
					for( int i = 0; i < NextList.Count; i++ )
					{
						NextList[i].transform.position = new Vector3(Mathf.Lerp(NextList[i].transform.position.x, fCurrentPosX[i] + PagePosX, Time.deltaTime * SlideAniSpeed), 
											NextList[i].transform.position.y, NextList[i].transform.position.z);
					}
					
					if( CurrentList[0].transform.position.x >= -2.0f )
					{
						m_bSlideLock = false;
						m_bLeftFailSlide = false;
						
						m_bDrag = false;
						
						for( int i = 0; i < PreList.Count; i++ )
						{
							PreList[i].transform.position = new Vector3(fCurrentPosX[i] - PagePosX , PreList[i].transform.position.y, PreList[i].transform.position.z);
						}
						
						for( int i = 0; i < CurrentList.Count; i++ )
						{
							CurrentList[i].transform.position = new Vector3(fCurrentPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
						}
						
						for( int i = 0; i < NextList.Count; i++ )
						{
							NextList[i].transform.position = new Vector3(fCurrentPosX[i] + PagePosX , NextList[i].transform.position.y, NextList[i].transform.position.z);
						}
					}
				}
			}
		}
	}
	
	private void SlideFail()
	{
		for( int i = 0; i < CurrentList.Count; i++ )
		{
			CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
		}
		
		for( int i = 0; i < PreList.Count; i++ )
		{
			PreList[i].transform.position = new Vector3(fPreStartPosX[i], PreList[i].transform.position.y, PreList[i].transform.position.z);
		}
		
		for( int i = 0; i < NextList.Count; i++ )
		{
			NextList[i].transform.position = new Vector3(fNextStartPosX[i], NextList[i].transform.position.y, NextList[i].transform.position.z);
		}
	}
	
	//==================================================================
	//Deactive
	//==================================================================
	public void SetPrePageObjPointer(GameObject prepage)
	{
		// Called by another page through SendMessage, naming where NextPage should send control.
		mPrePageObjPointer = prepage;
	}
	//==================================================================
	//Shop Ani
	//==================================================================
	
	private void StartSceneInAni()
	{
		// The buy popup is activated and hidden so it starts closed. Each button's resting x is
		// recorded, then the button is pushed 750 units right so Update's m_bInPage easing brings
		// it back.
		BuyItemPop.gameObject.SetActiveRecursively(true);
		BuyItemPop.HidePop();
		
		fCurrentSlidetPosX.Clear();
		for( int i = 0; i < CurrentList.Count; i++ )
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x);
			
			CurrentList[i].transform.position = new Vector3(CurrentList[i].transform.position.x + 750.0f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
		}
		
		// Plays the in-clip on this object's legacy Animation component and registers the page
		// name with PageManager.
		this.gameObject.animation.Play("ShopBuyCrystalIn");
		
		m_bInPage = true;
		
		PageManager.instance.SetNowPageName("BuyCrystal");
	}
	
	public void StartSceneOutAni()
	{
		// Targets are 750 units right of the current positions. ChangePage runs at once, so the
		// destination appears while this screen slides out.
		fCurrentSlidetPosX.Clear();
		for( int i = 0; i < CurrentList.Count; i++ )
		{
			fCurrentSlidetPosX.Add(CurrentList[i].transform.position.x + 750.0f);
		}
		
		m_bMainNenuBTN = true;
		
		m_bOutPage = true;
		
		this.gameObject.animation.Play("ShopBuyCrystalOut");
		
		if( BuyItemPop.m_bShow )
		{
			BuyItemPop.HidePop();
		}
		
		ChangePage();
	}
	
	public void RecvGoogleData(string sItemID, string sAccessKey, string sResult)
	{
		// Ends the result-delay wait and stores item, key and outcome for retries. The request
		// itself sends only the MD5 of the access key.
		m_bEnterMenu = false;
		m_fResultDelayTime = 0.0f;
		
		UIManager.instance.m_bEnterShop = false;
		
		m_sSelectItem = sItemID;
		m_sAccessKey = sAccessKey;
		m_sResultCD = sResult;
		
		// C , F , X
		CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
	}
	
	public void RecvTstoreData(string sResult)
	{
		// Same as RecvGoogleData, but keeps the item and key stored earlier.
		m_bEnterMenu = false;
		m_fResultDelayTime = 0.0f;
		
		UIManager.instance.m_bEnterShop = false;
		
		m_sResultCD = sResult;
		
		// C , F , X
		CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
	}
	
	public void RecvChargeResultData( string sState )
	{
		// F or C ends the wait and hides the standby display. Any other state asks the server
		// again using the stored access key.
		if( sState == "F" || sState == "C" )
		{
			m_bEnterMenu = false;
			m_fResultDelayTime = 0.0f;
			
			UIManager.instance.m_bEnterShop = false;
			
			Page_StandBy.instance.Hide();
		}
		else
		{
			m_bEnterMenu = false;
			m_fResultDelayTime = 0.0f;
			
			UIManager.instance.m_bEnterShop = false;
			
			CallServer_RequestChargeResultData( string.Empty, m_sAccessKey, string.Empty );
		}
	}
	
	//chg_sq , access_key
	public void SetItemSetting()
	{
		// Marks the shop as entered and sets m_bGetAccessKey, so any retry before a successful
		// reply asks for a new charge, then requests the charge.
		UIManager.instance.m_bEnterShop = true;
		m_bGetAccessKey = true;
		CallServer_RequestChargeData();
	}
	
	private void StartTimeOut( float fTimeLimit )
	{
		// Arming again resets the elapsed time, so only the latest request's timeout counts.
		m_fTimeOutTimeLimit = fTimeLimit;
		
		m_fStartTimeOutTime = 0.0f;
		
		m_bStartTimeOutCheck = true;
	}
	
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		
		m_bStartTimeOutCheck = false;
	}
	
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		
		// The popup's retry and cancel callbacks depend on which request timed out. On the charge
		// path m_bNodata is also set, so the retry uses the _RE result request.
		if( m_bGetShoList )
		{
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup"); 
		}
		else
		{
			m_bNodata = true; 
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	private void CallServer_RequestChargeResultData(string sItemID, string sAccessKey, string sResult)
	{
		// Arms a 30 s timeout and clears m_bNodata. It sends the MD5 of the access key, and the
		// reply goes to Receive_RequestChargeResultData.
		StartTimeOut(30.0f);
		
		m_bNodata = false;
		
		
		string strInput = GameManager.instance.Md5Sum(sAccessKey);
		ServerManager.instance.SCall_RequestResultChargeItem_n(strInput, this.gameObject, "Receive_RequestChargeResultData");
		
	}
	
	private void CallServer_RequestChargeResultData_RE(string sItemID, string sAccessKey, string sResult)
	{
		// Differs from the plain request only in the ServerManager call; both replies share one
		// handler.
		StartTimeOut(30.0f);
		
		m_bNodata = false;
		
		string strInput = GameManager.instance.Md5Sum(sAccessKey);
		ServerManager.instance.SCall_RequestResultChargeItemRE_n(strInput, this.gameObject, "Receive_RequestChargeResultData");
		
	}
	
	private void Receive_RequestChargeResultData(string result)
	{
		// The timeout stops and the result-delay wait ends on any reply, before it is parsed.
		StopTimeOut();
		
		m_bEnterMenu = false;
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			// Result "1" records the final charge state. "0" re-logs in and retries through
			// Receive_ResultLiteLogin. An empty result field sets m_bNodata and offers a retry.
			// Other codes show the server message or a retry popup.
			if(jsonData["result"].ToString() == "1")
			{
				Page_StandBy.instance.Hide();
				
				m_bGetAccessKey = false;
				
				int nCrystal = CMFunction.GetJsonStringToInt(jsonData["crystal_value"].ToString().Trim());
				int nWant = CMFunction.GetJsonStringToInt(jsonData["add_crystal_value"].ToString().Trim());
				
				// crystal_value is the new total, and only a positive value replaces the stored
				// count; 0 leaves the player's crystals as they were.
				if( nCrystal > 0 )
				{
					CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
					PlayerPanelControl.instance.SetPlayerInfo();
				}
				
				string sState = jsonData["chg_state"].ToString().Trim();
				
				GameManager.instance.m_bPaymentWait = false;
				
				//無論是成功還是失敗 結果處理后都要變成 X
				if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
				{
					// The local payment record is keyed by the access key or by the SDK's order
					// number, depending on the IapState branch.
					dbAccess.instance.UpdatePaymentInfo( m_sAccessKey, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
				{
					dbAccess.instance.UpdatePaymentInfo( DownJoyEventListener.instance.m_sOrderNumber, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC )
				{
					dbAccess.instance.UpdatePaymentInfo( UCGameSdk.instance.m_sOrderNumber, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU )
				{
					dbAccess.instance.UpdatePaymentInfo( m_sAccessKey, sState );
				}
				
				// State X is recorded but not shown; other states show the popup with the added
				// crystal amount.
				if( sState != "X" )
				{
					ItemResultCon.ShowPop(nWant, sState);
				}
			}
			else if(jsonData["result"].ToString() == "0")//invalid access key
			{
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else if( jsonData["result"].ToString() == string.Empty )
			{
				m_bNodata = true;
				
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				
				int nValue = CMFunction.GetJsonStringToInt(jsonData["result"].ToString().Trim());
				// Codes from -12 to 20 show the server's own msg text in the OK popup, so -5 shows
				// a message. A code outside that range, such as 25, shows the generic retry popup.
				if( nValue >= -12 && nValue <= 20 )
				{
					mObj_ServerCallOKPopup.ShowPopup(jsonData["msg"].ToString().Trim(), this.gameObject, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
				}
				else
				{
					mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
				}
			}
		}
		else
		{
			m_bNodata = true;
			
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	private void CallServer_RequestChargeData()
	{
		// Clears m_bNodata, arms a 30 s timeout, and shows standby. It requests a charge for
		// m_sSelectItem, with the reply going to Receive_RequestChargeData.
		m_bNodata = false;
		
		StartTimeOut(30.0f);
		
		Page_StandBy.instance.Show();
		
		ServerManager.instance.SCall_RequestChargeItem_n(m_sSelectItem, this.gameObject, "Receive_RequestChargeData");
	}
	
	private void Receive_RequestChargeData(string result)
	{
		StopTimeOut();
		
		GameManager.instance.WriteLog("Receive_RequestChargeData");
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			// On success, the server's chg_sq and access_key replace the stored values, then the
			// SDK chosen by IapState starts payment. Each SDK branch reports back to
			// RecvCheckServerResult.
			if(jsonData["result"].ToString() == "1")
			{
				m_bGetAccessKey = false;
				
				m_sSelectItem = jsonData["charge_data"]["chg_sq"].ToString().Trim();
				m_sAccessKey = jsonData["charge_data"]["access_key"].ToString().Trim();
				
				if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
				{
					API91COMEventListener.instance.RequestPayment( m_sAccessKey, m_sSelectItemCD, m_sItemName, 
																	m_dPrice, m_dPrice, 1, this.gameObject, "RecvCheckServerResult");
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
				{
					DownJoyEventListener.instance.Payment( m_sAccessKey, m_sItemName, m_dPrice, 
						this.gameObject, "RecvCheckServerResult");
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC )
				{
					UCGameSdk.instance.Payment( m_sAccessKey, m_sItemName, m_dPrice, 
						this.gameObject, "RecvCheckServerResult");
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU )
				{
					// The (int) cast drops any fraction, so a price of 6.99 becomes 6.
					int nPrice = (int)m_dPrice;
					
					BaiduEventListener.instance.RequestPayment( m_sAccessKey, m_sItemName, nPrice, 
						this.gameObject, "RecvCheckServerResult");
				}
			}
			else if(jsonData["result"].ToString() == "0")//invalid access key
			{
				// Re-login; Receive_ResultLiteLogin then repeats the charge request, because
				// m_bGetAccessKey is still true.
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	private void Receive_ResultLiteLogin()
	{
		// Repeats whichever step failed. That is the charge request while m_bGetAccessKey is true,
		// otherwise the result request, using the _RE variant when the last attempt returned no
		// data.
		if( m_bGetAccessKey == true )
		{
			CallServer_RequestChargeData();
		}
		else
		{
			if( m_bNodata == false )
			{
				CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
			}
			else
			{
				CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
			}
		}
	}
	
	private void ClickRetry_FromPopup()
	{
		// Same choice as after re-login, made when the user presses retry on the error popup.
		if( m_bGetAccessKey == true )
		{
			CallServer_RequestChargeData();
		}
		else
		{
			if( m_bNodata == false )
			{
				CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
			}
			else
			{
				CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
			}
		}
	}
	
	private void ClickCancel_FromPopup()
	{
	}
	
	public void RecvCheckServerResult(string sState)
	{
		// Called by the SDKs and by Update's poll timer. F or C is final and shows the result with
		// 0 crystals. Any other value, including the timer's empty string, counts a poll and asks
		// the server for the status.
		if( sState == "F" || sState == "C" )
		{
			Page_StandBy.instance.Hide();
			ItemResultCon.ShowPop(0, sState);
		}
		else
		{
			Page_StandBy.instance.Show();
			
			m_nCheckCount++;
			
			string md5 = GameManager.instance.Md5Sum(m_sAccessKey);
			if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
			{
				ServerManager.instance.SCall_RequestResult_CH91_n(md5, this.gameObject, "Receive_RequestCHResultData");
			}
			else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
			{
				// Two IapState branches also send the SDK's order number; all branches send the
				// MD5 of the access key.
				string orderNum = DownJoyEventListener.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_DCN_n(orderNum, md5, this.gameObject, "Receive_RequestCHResultData");
			}
			else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC )
			{
				string orderNum = UCGameSdk.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_UC_n(orderNum, md5, this.gameObject, "Receive_RequestCHResultData");
			}
			else if( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU )
			{
				ServerManager.instance.SCall_RequestResult_BAIDU_n(md5, this.gameObject, "Receive_RequestCHResultData");
			}
		}
	}
	
	public void CallServer_CHResultData()
	{
		// Shows standby and starts the 10 s wait. When it expires, Update calls
		// RecvCheckServerResult with an empty string, which sends the next poll.
		Page_StandBy.instance.Show();
		
		m_bCheckServerResult = true;
		m_fWaitResultTime = 0.0f;
	}
	
	private void Receive_RequestCHResultData(string result)
	{
		GameManager.instance.WriteLog("Receive_RequestCHResultData Menu : " + result);
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			if(jsonData["result"].ToString() == "1")
			{
				string sState = jsonData["chg_state"].ToString().Trim();
			
				// State R means still pending. The 5th pending reply asks the user, and earlier
				// ones schedule another poll after the 10 s wait. The return skips the final-state
				// handling below.
				if( sState == "R" )
				{
					if( m_nCheckCount >= 5 )
					{
						Page_StandBy.instance.Hide();
						mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92294), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
					}
					else
					{
						CallServer_CHResultData();
					}
					
					return;
				}
				
				// A final state stops polling and clears the payment wait before the state is
				// recorded and crystals are updated.
				m_bCheckServerResult = false;
				m_fWaitResultTime = 0.0f;
				
				Page_StandBy.instance.Hide();
				
				m_bGetAccessKey = false;
				
				GameManager.instance.m_bPaymentWait = false;
				
				//無論是成功還是失敗 結果處理后都要變成 X
				if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
				{
					dbAccess.instance.UpdatePaymentInfo( m_sAccessKey, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
				{
					dbAccess.instance.UpdatePaymentInfo( DownJoyEventListener.instance.m_sOrderNumber, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC )
				{
					dbAccess.instance.UpdatePaymentInfo( UCGameSdk.instance.m_sOrderNumber, sState );
				}
				else if( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU )
				{
					dbAccess.instance.UpdatePaymentInfo( m_sAccessKey, sState );
				}
				
				int nCrystal = CMFunction.GetJsonStringToInt(jsonData["crystal_value"].ToString().Trim());
				int nWant = CMFunction.GetJsonStringToInt(jsonData["add_crystal_value"].ToString().Trim());
				
				if( nCrystal > 0 )
				{
					CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
					PlayerPanelControl.instance.SetPlayerInfo();
				}
				
				// X is recorded but not shown; other final states show the popup with the crystals
				// added.
				if( sState != "X" )
				{
					ItemResultCon.ShowPop(nWant, sState);
				}
			}
			else if(jsonData["result"].ToString() == "0")//invalid access key
			{
				// After re-login the callback is ClickRetry_CheckResultPopup, which schedules the
				// next poll.
				ServerManager.instance.CallServer_LiteLogin(this.gameObject, "ClickRetry_CheckResultPopup");
			}
			else if( jsonData["result"].ToString() == string.Empty )
			{
				Page_StandBy.instance.Hide();
				
				//Retry Popup
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				
				//Retry Popup
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			
			//Retry Popup
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
		}
	}
	
	private void ClickRetry_CheckResultPopup()
	{
		// Resetting at 5 gives the user another five polls; below 5 the count carries on.
		if( m_nCheckCount >= 5 )
		{
			m_nCheckCount = 0;
		}
		
		// Polling restarts after the usual 10 s wait rather than at once.
		CallServer_CHResultData();
	}
	
	private void ClickCancel_CheckResultPopup()
	{
		// Cancel only resets the count. The timer stays idle and standby was already hidden, so no
		// further poll is sent.
		m_nCheckCount = 0;
	}
}

/*
 * Runs the "etc" section of the menu UI. It has a title list of buttons and sub-pages for an
 * attendance stamp board, a paged hero gallery, an options popup, paged help images, and two input
 * forms (event code and recommendation) that send a request to the server. Navigation works in two
 * steps: a click stores a menu key in mMenuName and slides the current title and list offscreen
 * through SeaneInOutAni, then the slide-out callback destroys them and ChangePage builds the
 * requested page, which slides in. Pages that need an atlas finish building in a load-complete
 * callback before they slide in. Handlers are wired by method-name strings (iTween oncomplete,
 * button, popup and server callbacks), so renaming a handler means updating every string that
 * names it. mIsAni marks a running transition, and misServerCall blocks a second form request
 * until its reply arrives.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class Page_ETC : MonoBehaviour 
{
	/// <summary>
	/// Menu key that SeaneInOutAni stores and ChangePage reads once the slide-out ends. ChangePage
	/// resets it to string.Empty, and an empty key means "just animate, do not navigate".
	/// </summary>
	private string mMenuName = null;
	
	/// <summary>
	/// Set when an event-code or recommend request is sent and cleared first thing in its reply
	/// handler. While it is set, another call to either request method returns without sending
	/// anything.
	/// </summary>
	private bool misServerCall = false;
	
	/// <summary>
	/// Name of the request method that the retry button calls after a re-login.
	/// </summary>
	private string mReLoginRetry = "CallServer_Recommend";
	
    private GameObject mObjListParent = null; //리스트 목록
	/// <summary>
	/// Menu button objects added by ShowMenu_Title. The list is cleared only in SeanOutAniEnd, and
	/// only when a list root existed to destroy.
	/// </summary>
	private ArrayList mObjList = null; //리스트 오브젝트
	
	//Dogam Page
	private int mDogamPageNum = 1;
	/// <summary>
	/// Container holding the thumbnails of the gallery page now on screen. Every page turn replaces
	/// it with a freshly built container.
	/// </summary>
	private GameObject mObj_DogamParent = null;
	private MultiLanguageLabel mlb_DogamPageNum = null;
	/// <summary>
	/// The outgoing gallery container while it slides away. The page-turn animation callback
	/// destroys it.
	/// </summary>
	private GameObject mObj_DogamParent_Delete = null;

	//Help Page
	private int mHelpPageNum = 1;
	/// <summary>
	/// Help image sprite, created in LoadComplete_Help. The help arrows change its sprite name in
	/// place.
	/// </summary>
	private UISprite mimg_Help = null;
	private MultiLanguageLabel mlb_HelpPageNum = null;
	//CommonTitle
	private GameObject mObj_PageTitle = null;
	
	//Code Event
	private UIInput mObj_InputBox = null;
	private GameObject mlb_Warnning = null;

	public Obj_NoticePopup mNoticePopup = null;
	private int mNoticeIndex = 0;
	
	/// <summary>
	/// Options popup shown by ShowMenu_Option. Every slide-out hides it, so leaving the options
	/// page also closes it.
	/// </summary>
	public Obj_OptionPopup mOptionPopup = null;
	/// <summary>
	/// Popup with retry and cancel buttons. It is shown for empty server replies and after a
	/// re-login, and its retry target is a method name on this object.
	/// </summary>
	public Obj_Popup mObj_ErrorPopup_retrycancel = null;
	public Obj_Popup mObj_WarningPopup_ok = null;
	public Obj_Popup mObj_ConfirmPopup_yesno = null;
	
	/// <summary>
	/// True from the moment a page starts building until its slide animation ends. The gallery
	/// arrows ignore clicks while it is set, so page turns cannot overlap.
	/// </summary>
	public bool mIsAni = false;
	
	private static Page_ETC s_instance = null;
	/// <summary>
	/// Lazily found singleton: the first access searches the scene and caches the result. If no
	/// Page_ETC exists it logs and returns null, and the next access searches again.
	/// </summary>
	public static Page_ETC instance
	{
		get 
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(Page_ETC)) as Page_ETC;
				if (s_instance == null)
					Debug.Log("Fail to get ServerManager Manager Instance");
			}
			
			return s_instance;
		}
	}	
	// Use this for initialization
	void Awake () 
	{
		// Created in Awake so that ShowMenu_Title can add buttons whenever it is first called.
		mObjList = new ArrayList();
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	/// <summary>
	/// Builds the page named by mMenuName: either a page of this section, or another page's title
	/// for the gomainpage_ keys. Keys that match nothing do nothing.
	/// </summary>
	public void ChangePage()
    {
        if (mMenuName == "title") 
			ShowMenu_Title();
		else if (mMenuName == "notice")
			ShowMenu_Notice();
		else if (mMenuName == "dogam")
		{
			// The standby overlay stays up while the gallery is built; ShowMenu_Dogam hides it
			// once the thumbnails exist.
			Page_StandBy.instance.Show();
			ShowMenu_Dogam();
		}
		else if (mMenuName == "option")
			ShowMenu_Option();
		else if (mMenuName == "code")
			ShowMenu_CodeEvent();
		else if (mMenuName == "recommend")
			ShowMenu_Recommend();
		else if (mMenuName == "help")
			ShowMenu_Help();
		else if(mMenuName == "gomainpage_home")
			Page_Home.instance.ShowMenu_HomeTitle();
		else if(mMenuName == "gomainpage_play")
		{
			// The play key opens the special mission list or the normal mission list, depending on
			// UIManager's current-special-mission flag.
			if( UIManager.instance.m_bCurrentSpecialMission == true )
				SpecialMissionListPanelControl.instance.ShowMission();
			else
				MissionListPanelControl.instance.ShowMission();
		}
		else if(mMenuName == "gomainpage_hero")
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		else if(mMenuName == "gomainpage_pvp")
			Page_PvP.instance.ShowTitle();
		else if(mMenuName == "gomainpage_shop")
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		else if(mMenuName == "gomainpage_gacha")
			Page_Gacha.instance.ShowMenu_GachaTitle();
		else if(mMenuName == "gomainpage_etc")
			ShowMenu_Title();
		else if(mMenuName == "gomainpage_mail")
			Page_MailBox.instance.ShowMenu_Title();
		else if(mMenuName == "gomainpage_friend")
			Page_FriendList.instance.SetMenu("title");
		
		// Clearing the key keeps a later slide-out that has no key from rebuilding the same page.
		mMenuName = string.Empty; 
    }
	
	/// <summary>
	/// Local position of menu button slot count: x is 0 and y = 315 - count*145. For example slot 0
	/// is at y 315, and slot 7, the eighth and last button, is at 315 - 1015 = -700.
	/// </summary>
	private Vector3 GetPos(int count)
	{
		int height = 145;
		Vector3 vStart = new Vector3(0, 315, 0);
		return new Vector3(vStart.x, vStart.y-(count*height), 0);
	}
	
	/// <summary>
	/// Slides the title and list root in or out and remembers pagename for ChangePage. Pages are
	/// built with the title at x -750 and the list at x 750, so sliding in moves both to x 0, and
	/// sliding out sends the title to -750 and the list to +750.
	/// </summary>
	public void SeaneInOutAni(bool isIn, string pagename)
	{
		// 0 for slide-in and 750 for slide-out. The title uses the negated value, so the two
		// pieces move in opposite directions.
		float targetDistance = 0;
		if (!isIn)
			targetDistance = 750;
		
		mIsAni = true;
		mMenuName = pagename;
		
		// With no title on screen there is nothing to animate, so the stored key is acted on at
		// once, without waiting for a callback.
		if(mObj_PageTitle == null)
		{
			if(mMenuName != string.Empty)
				ChangePage();
			
			return;
		}
		
		// The list root can be null, for example on the options page, which builds only a title.
		if (mObjListParent != null)
			iTween.MoveTo(mObjListParent, iTween.Hash("islocal", true, "position", new Vector3((targetDistance), mObjListParent.transform.localPosition.y, mObjListParent.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
		
		if (isIn)
		{
			// Only the title tween carries the oncomplete callback. The list tween uses the same
			// 0.2 s linear timing, so both finish together.
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3((targetDistance*-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject));
		}
		else
		{
			mOptionPopup.HideOptionPopup();
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3((targetDistance*-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanOutAniEnd", "oncompletetarget", gameObject));
		}
	}
	
	private void SeanInAniEnd()
	{
		mIsAni = false;
	}
	
	/// <summary>
	/// Slide-out end: destroys the title and list root and unloads the UI_Attendance atlas whatever
	/// page was shown, then builds the stored page if a key was given.
	/// </summary>
	private void SeanOutAniEnd()
	{
		mIsAni = false;
		Destroy(mObj_PageTitle);
        mObj_PageTitle = null;
		
		if (mObjListParent != null)
		{
			Destroy(mObjListParent);
        	mObjListParent = null;

			mObjList.Clear();
		}
		
		//Atlas Destory
		GameManager.instance.DestoryAtlas("UI_Attendance");
		
		if(mMenuName != string.Empty)
			ChangePage();
	}
	
	/// <summary>
	/// Builds the top menu: a title with no back target, a list root offscreen to the right, and
	/// eight Obj_CommonMenuBtn buttons stacked with GetPos, then slides them in. Each button gets a
	/// text id, a sprite name, this object as target and the name of its click handler.
	/// </summary>
	public void ShowMenu_Title()
	{
		mIsAni = true;
		
		// Leftovers are destroyed first because the fields below are overwritten right away.
		if (mObj_PageTitle != null)
			Destroy(mObj_PageTitle);

		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, -1);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        // Sub-pages pass true with this object and "GoTitle" here; the top menu passes false with
        // no target.
        scriptTitle.SetTitle(false, CMData.instance.GetText(55), null, string.Empty,null);
		
		//상위리스트
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, 0);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		// NGUI clip range as center (0, -30) and size 750 by 830.
		scriptClip.clipRange = new Vector4(0, -30, 750, 830);
		
		//도감
		int nObjListIndex = 0;
		GameObject obj_Dogam= (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_Dogam.transform.parent = mObjListParent.transform;
		Vector3 vPos = GetPos(0);
		
		Obj_CommonBtn scrpit_Dogam = obj_Dogam.GetComponent<Obj_CommonBtn>();
		scrpit_Dogam.gameObject.transform.localPosition = new Vector3(0, vPos.y, vPos.z);
		scrpit_Dogam.SettingBtnInfo(CMData.instance.GetText(114), false, string.Empty, true, "sub_etc01", gameObject, "Click_Dogam", null);
		mObjList.Add(obj_Dogam);
		nObjListIndex++;
		
		GameObject obj_Option = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_Option.transform.parent = mObjListParent.transform;
		Vector3 vPos2 = GetPos(nObjListIndex);
		Obj_CommonBtn scrpit_Option = obj_Option.GetComponent<Obj_CommonBtn>();
		scrpit_Option.gameObject.transform.localPosition = new Vector3(0, vPos2.y, vPos2.z);
		scrpit_Option.SettingBtnInfo(CMData.instance.GetText(116), false, string.Empty, true, "sub_etc02", gameObject, "Click_Option", null);
		mObjList.Add(obj_Option);
		nObjListIndex++;

		//도움말
		GameObject obj_Help = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_Help.transform.parent = mObjListParent.transform;
		Vector3 vPosHelp = GetPos(nObjListIndex);
		Obj_CommonBtn scrptHelp= obj_Help.GetComponent<Obj_CommonBtn>();
		scrptHelp.gameObject.transform.localPosition = new Vector3(0, vPosHelp.y, vPosHelp.z);
		scrptHelp.SettingBtnInfo(CMData.instance.GetText(90075), false, string.Empty, true, "sub_etc08", gameObject, "Click_Help", null);
		mObjList.Add(obj_Help);
		nObjListIndex++;
		
		GameObject obj_attendancecheck = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_attendancecheck.transform.parent = mObjListParent.transform;
		Vector3 vPosAttendance = GetPos(nObjListIndex);
		Obj_CommonBtn scrptAttendance= obj_attendancecheck.GetComponent<Obj_CommonBtn>();
		scrptAttendance.gameObject.transform.localPosition = new Vector3(0, vPosAttendance.y, vPosAttendance.z);
		scrptAttendance.SettingBtnInfo(CMData.instance.GetText(92275), false, string.Empty, true, "sub_etc07", gameObject, "Click_AttendanceCheck", null);
		mObjList.Add(obj_attendancecheck);
		
		// Sprite name for the next two buttons, picked by the current IapState.
		string btnname = string.Empty;
		
		nObjListIndex++;
		
		GameObject obj_QandA = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_QandA.transform.parent = mObjListParent.transform;
		Vector3 vPos4 = GetPos(nObjListIndex);
		Obj_CommonBtn scrpit_QandA = obj_QandA.GetComponent<Obj_CommonBtn>();
		scrpit_QandA.gameObject.transform.localPosition = new Vector3(0, vPos4.y, vPos4.z);
		// CHA91 gets sub_etc10. DCN and every other state get sub_etc03, since the last two
		// branches are the same.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			btnname = "sub_etc10";
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
			btnname = "sub_etc03";
		else
			btnname = "sub_etc03";
		
		// Only BAIDU uses text 100437 for this label; every other state uses text 117.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
			scrpit_QandA.SettingBtnInfo(CMData.instance.GetText(100437), false, string.Empty, true, btnname, gameObject, "Click_QandA", null);
		else
			scrpit_QandA.SettingBtnInfo(CMData.instance.GetText(117), false, string.Empty, true, btnname, gameObject, "Click_QandA", null);
		
		mObjList.Add(obj_QandA);
		nObjListIndex++;
		
		
		GameObject obj_ChangeMember = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_ChangeMember.transform.parent = mObjListParent.transform;
		Vector3 vPos5 = GetPos(nObjListIndex);
		Obj_CommonBtn scrpit_ChagneMember = obj_ChangeMember.GetComponent<Obj_CommonBtn>();
		scrpit_ChagneMember.gameObject.transform.localPosition = new Vector3(0, vPos5.y, vPos5.z);
		
		// CHA91 gets sub_etc10, UC gets sub_etc_uc, and DCN and all other states get sub_etc09.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			btnname = "sub_etc10";
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
			btnname = "sub_etc09";
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
			btnname = "sub_etc_uc";
		else
			btnname = "sub_etc09";
		scrpit_ChagneMember.SettingBtnInfo(CMData.instance.GetText(92293), false, string.Empty, true, btnname, gameObject, "Click_ChangeMemberShip", null);
		mObjList.Add(obj_ChangeMember);
		nObjListIndex++;
		
	
		//코드 이벤트
		GameObject obj_Event = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_Event.transform.parent = mObjListParent.transform;
		Vector3 vPos2_3 = GetPos(nObjListIndex);
		Obj_CommonBtn scrpit_Event = obj_Event.GetComponent<Obj_CommonBtn>();
		scrpit_Event.gameObject.transform.localPosition = new Vector3(0, vPos2_3.y, vPos2_3.z);
		scrpit_Event.SettingBtnInfo(CMData.instance.GetText(122), false, string.Empty, true, "sub_etc05", gameObject, "Click_CodeEvent", null);
		mObjList.Add(obj_Event);
		nObjListIndex++;
		
		
		GameObject obj_Recommend = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		obj_Recommend.transform.parent = mObjListParent.transform;
		Vector3 vPos2_4 = GetPos(nObjListIndex);
		Obj_CommonBtn scrpit_Recommend= obj_Recommend.GetComponent<Obj_CommonBtn>();
		scrpit_Recommend.gameObject.transform.localPosition = new Vector3(0, vPos2_4.y, vPos2_4.z);
		scrpit_Recommend.SettingBtnInfo(CMData.instance.GetText(90097), false, string.Empty, true, "sub_etc06", gameObject, "Click_Recommend", null);
		mObjList.Add(obj_Recommend);
		
		// The key is empty, so the slide-in ends without any further navigation.
		SeaneInOutAni(true, string.Empty);
	}
	
	/// <summary>
	/// Back handler used by sub-page titles, cancel buttons, popups and the options popup. It
	/// slides the current page out and then rebuilds the top menu.
	/// </summary>
	private void GoTitle()
	{
		if (mMenuName == "notice")
		{
		}
		
		SeaneInOutAni(false, "title");
	}
	
	/// <summary>
	/// The attendance button uses the "notice" key, which ChangePage routes to ShowMenu_Notice.
	/// </summary>
	private void Click_AttendanceCheck()
	{
		SeaneInOutAni(false, "notice");
	}
	
	void Click_Dogam()
	{
		SeaneInOutAni(false, "dogam");
	}
	
	private void Click_Option()
	{
		SeaneInOutAni(false, "option");
	}
	
	private void Click_Help()
	{
		SeaneInOutAni(false, "help");
	}
	
	/// <summary>
	/// Opens an external forum page in the browser for CHA91, DCN, UC and BAIDU. Any other IapState
	/// does nothing.
	/// </summary>
	private void Click_QandA()
	{
		string url = string.Empty;
		
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			url = "http://ibbs.91.com/forum-1094-1.html";
			Application.OpenURL(url);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{
			url = "http://bbs.d.cn/topic_list_all_9171.html";
			Application.OpenURL(url);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{
			url = "http://bbs.9game.cn/forum-861-1.html"; 
			Application.OpenURL(url);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{
			url = "http://bbs.g.duoku.com";
			Application.OpenURL(url);
		}
		else
			url = string.Empty;
	}
	
	void Click_GoCafe()
	{
	}
	
	/// <summary>
	/// Opens the account screen of the platform SDK that matches IapState; an unmatched state does
	/// nothing.
	/// </summary>
	public void Click_ChangeMemberShip()
	{
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			// For CHA91 with login state "G", it shows standby and requests an account-change
			// login, passing this object and this method's own name as the callback. Any other
			// CHA91 state enters the platform screen directly.
			if(API91COMEventListener.instance.m_sLoginState == "G")
			{
				Page_StandBy.instance.Show();
				API91COMEventListener.instance.ChangeAccountLogin(gameObject, "Click_ChangeMemberShip");
			}
			else
			{
				API91COMEventListener.instance.LDNdEnterPlatform();
			}
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{
			DownJoyEventListener.instance.OpenMemberCenter();
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{
			UCGameSdk.instance.enterUserCenter();
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{
			BaiduEventListener.instance.EnterPlatform();
		}
	}
	
	private void Click_CodeEvent()
	{
		SeaneInOutAni(false, "code");
	}
	
	private void Click_Recommend()
	{
		SeaneInOutAni(false, "recommend");
	}

	
	//-----------------------------------------------------------------------------
	//Show AttendanceCheck Page

	private void ShowMenu_Notice()
	{
		mIsAni = true;
		
		if (mObj_PageTitle != null)
			Destroy(mObj_PageTitle);

		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 0);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(92275), gameObject, "GoTitle",null);
		
		//상위리스트
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, 0);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		// NGUI clip range as center (0, 0) and size 750 by 1280.
		scriptClip.clipRange = new Vector4(0, 0, 750, 1280);
		
		DownLoadAssetBudle.instance.LoadAtlas("UI_Attendance", gameObject, "LoadComplete_AttendanceCheckImg"); //출석체크
	}
	
	/// <summary>
	/// Adds the background and then one stamp for each of CMData's mAppear_cnt, in a grid of 5
	/// columns. If the atlas is null, the page slides in with an empty list.
	/// </summary>
	private void LoadComplete_AttendanceCheckImg()
	{
		UIAtlas atlas = GameManager.instance.LoadAtlas("UI_Attendance");
		if (atlas != null)
		{
			GameObject obj_Bg = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
			obj_Bg.gameObject.transform.parent = mObjListParent.transform;
			obj_Bg.gameObject.transform.localPosition = new Vector3(0, -19, 0);
			UISprite scrptBg = obj_Bg.GetComponent<UISprite>();
			scrptBg.atlas = atlas;
			scrptBg.spriteName = "bg_attendance";
			scrptBg.MakePixelPerfect();
			scrptBg.pivot = UIWidget.Pivot.Center;
			
			for (int i = 0; i < CMData.instance.mAppear_cnt; i++)
			{
				// Column and row of stamp i. For example i = 7 gives column 2 and row 1.
				int x = i % 5;
				int y = i / 5;
				
				GameObject obj_stemp = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
				obj_stemp.gameObject.transform.parent = mObjListParent.transform;
				// x = -262 + col*120 and y = 276 - row*120, so i = 7 lands at (-22, 156). z -1
				// puts the stamps in front of the background at z 0.
				obj_stemp.gameObject.transform.localPosition = new Vector3((-262 + (x * 120)), (276 - (y * 120)), -1);
				UISprite scrptStemp = obj_stemp.GetComponent<UISprite>();
				scrptStemp.atlas = atlas;
				scrptStemp.spriteName = "icon_attendance";
				scrptStemp.MakePixelPerfect();
				scrptStemp.pivot = UIWidget.Pivot.Center;
			}
		}
		SeaneInOutAni(true, string.Empty);
	}

	/// <summary>
	/// Gallery page: resets to page 1, disables dragging on the list root, and lays out page 1 from
	/// InventoryManager with GetPos_Dogam. It then adds previous and next arrows and the page
	/// label. Only the returned entries are placed here; the page-turn handlers also fill the empty
	/// slots.
	/// </summary>
	private void ShowMenu_Dogam()
	{
		if (mObj_PageTitle != null)
			Destroy(mObj_PageTitle);
			
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		mIsAni = true;
		mDogamPageNum = 1;
		
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 120);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(114), gameObject, "GoTitle",null);
		
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, 120);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		scriptClip.clipRange = new Vector4(0, -30, 900, 1280);
		UIDraggablePanel scriptDrag = mObjListParent.GetComponent<UIDraggablePanel>();
		scriptDrag.enabled = false;
		
		mObj_DogamParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
		mObj_DogamParent.transform.parent = mObjListParent.transform;
		mObj_DogamParent.transform.localPosition = new Vector3(0, 0, 0);
		
		ArrayList tmpList = InventoryManager.instance.DBLoad_GalleryList(mDogamPageNum);
		Debug.Log("DogamList Count : " + tmpList.Count);
		for(int i=0; i < tmpList.Count;i++)
		{
			GameObject tmpObj_Thumnail = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject)));
			tmpObj_Thumnail.gameObject.transform.parent = mObj_DogamParent.transform;
			tmpObj_Thumnail.gameObject.transform.localPosition = GetPos_Dogam(i);
			Obj_CharThumbnail tmpScript_Thumbnail = tmpObj_Thumnail.GetComponent<Obj_CharThumbnail>();
			tmpScript_Thumbnail.SettingHeroInfo((HeroClass)tmpList[i], true);
			// Only entries whose m_UnkownStep is above 0 become selectable.
			if(((HeroClass)tmpList[i]).m_UnkownStep > 0)
				tmpScript_Thumbnail.SetSelectable(true);
			// Clicking a thumbnail sends it to ClickThumbnail on this object.
			tmpScript_Thumbnail.SetSendMessageFunction(gameObject, "ClickThumbnail");
			tmpScript_Thumbnail.SetOptionContentsDisable();
		}
		
		Controller_Button objPrePageBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		objPrePageBtn.transform.parent = mObjListParent.transform;
		objPrePageBtn.transform.localPosition = new Vector3(-130, -400, 0);
		objPrePageBtn.SetButtonFunction(gameObject, "Click_PrePage");
		objPrePageBtn.SetButtonInfo(string.Empty, 63, 73, false, "arrow_on", "arrow_on", "arrow_on", true);
		
		Controller_Button objNextPageBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		objNextPageBtn.transform.parent = mObjListParent.transform;
		objNextPageBtn.transform.localPosition = new Vector3(130, -400, 0);
		// A 180 degree turn around Y mirrors the same arrow sprite the previous button uses.
		objNextPageBtn.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		objNextPageBtn.SetButtonFunction(gameObject, "Click_NextPage");
		objNextPageBtn.SetButtonInfo(string.Empty, 63, 73, false, "arrow_on", "arrow_on", "arrow_on", true);
		
        mlb_DogamPageNum = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mlb_DogamPageNum.transform.parent = mObjListParent.transform;
		mlb_DogamPageNum.transform.localPosition = new Vector3(0, -400, -1);
		mlb_DogamPageNum.SetLabelPivot(UIWidget.Pivot.Center);
		mlb_DogamPageNum.SetFontSize(45);
		// The total of 27 pages is fixed, both in this label and in the clamps of the page-turn
		// handlers.
		mlb_DogamPageNum.SetText_String(mDogamPageNum.ToString()+"/27");
		
		Page_StandBy.instance.Hide();
		
		SeaneInOutAni(true, string.Empty);
	}
	
	/// <summary>
	/// Slot position in a 5-column grid: x = -285 + col*140 and y = 320 - row*150. For example slot
	/// 24 is column 4, row 4, which gives (275, -280), the last of 25 slots on a page.
	/// </summary>
	private Vector3 GetPos_Dogam(int count)
	{
		int x = count % 5;
		int y = count / 5;
		int width = 140;
		int height = 150;
		
		Vector3 vStart = new Vector3(-285, 320, 0);
		return new Vector3(vStart.x + (x * width), vStart.y-(y*height), 0);
	}
	/// <summary>
	/// Receives the clicked thumbnail's GameObject and opens the hero info page with the HeroClass
	/// the thumbnail holds.
	/// </summary>
	private void ClickThumbnail(GameObject tobj)
	{
		Obj_CharThumbnail tScript= tobj.GetComponent<Obj_CharThumbnail>();
		
		HeroClass tHeroInfo = tScript.GetHeroInfo();
		
		PageManager.instance.ShowPage_HeroInfo(tHeroInfo, null, string.Empty);
	}
	
	/// <summary>
	/// Next page: the click sound plays even when the click is ignored because a transition is
	/// running. Past page 27 it clamps and returns without building anything; otherwise it builds
	/// the new container offscreen at x 750 and slides it in while the old one leaves.
	/// </summary>
	private void Click_NextPage()
	{
        SoundManager.instance.PlaySound("ClickNormal");
        if (mIsAni)
            return;
        mDogamPageNum++;

        if (mDogamPageNum > 27)
        {
            mDogamPageNum = 27;
            mlb_DogamPageNum.SetText_String(mDogamPageNum.ToString() + "/27");
            return;
        }

        mlb_DogamPageNum.SetText_String(mDogamPageNum.ToString() + "/27");
        // The outgoing container is kept until DogamNextPage_AniEnd destroys it.
        mObj_DogamParent_Delete = mObj_DogamParent;

        mObj_DogamParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
        mObj_DogamParent.transform.parent = mObjListParent.transform;
        mObj_DogamParent.transform.localPosition = new Vector3(750, 0, 0);

        ArrayList tmpList = InventoryManager.instance.DBLoad_GalleryList(mDogamPageNum);
        int tmpSearchNum = 0;
        for (int i = 0; i < tmpList.Count; i++)
        {
            tmpSearchNum = ((HeroClass)tmpList[i]).m_nSeachNum;
			
            GameObject tmpObj_Thumnail = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject)));
            tmpObj_Thumnail.gameObject.transform.parent = mObj_DogamParent.transform;
            tmpObj_Thumnail.gameObject.transform.localPosition = GetPos_Dogam(i);
            Obj_CharThumbnail tmpScript_Thumbnail = tmpObj_Thumnail.GetComponent<Obj_CharThumbnail>();
            tmpScript_Thumbnail.SettingHeroInfo((HeroClass)tmpList[i], true);
            if (((HeroClass)tmpList[i]).m_UnkownStep > 0)
                tmpScript_Thumbnail.SetSelectable(true);
            tmpScript_Thumbnail.SetSendMessageFunction(gameObject, "ClickThumbnail");
            tmpScript_Thumbnail.SetOptionContentsDisable();
        }

        // Slots the DB did not fill, up to 25, get placeholder heroes with m_UnkownStep 0. These
        // are never made selectable.
        if (tmpList.Count < 25)
        {
			Debug.Log("Fail Data insert ===========");
            int tmpListRemain = 25 - tmpList.Count;
            for (int i = tmpList.Count; i < 25; i++)
            {
                HeroClass tmpHero = new HeroClass();
                tmpHero.m_UnkownStep = 0;
                // The placeholder number is (page - 1) * 25 + slot + 1. On page 27 the numbers
                // start at 651, so slot 15 gets 666 and slot 16 reaches 667 and ends the loop.
                tmpHero.m_nSeachNum = ((mDogamPageNum - 1) * 25) + i + 1;
                if(tmpHero.m_nSeachNum > 666)
                	break;
                GameObject tmpObj_Thumnail = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject)));
                tmpObj_Thumnail.gameObject.transform.parent = mObj_DogamParent.transform;
                tmpObj_Thumnail.gameObject.transform.localPosition = GetPos_Dogam(i);
                Obj_CharThumbnail tmpScript_Thumbnail = tmpObj_Thumnail.GetComponent<Obj_CharThumbnail>();
                tmpScript_Thumbnail.SettingHeroInfo(tmpHero, true);
                tmpScript_Thumbnail.SetSendMessageFunction(gameObject, "ClickThumbnail");
                tmpScript_Thumbnail.SetOptionContentsDisable();
            }
        }
		
        // Set just before the tweens, so further arrow clicks wait until the old container's
        // callback clears it.
        mIsAni = true;
        // Old container goes to x -750 and the new one moves from 750 to 0. Only this tween has
        // the callback, and both last 0.2 s.
        iTween.MoveTo(mObj_DogamParent_Delete, iTween.Hash("islocal", true, "position", new Vector3((-750), mObj_DogamParent_Delete.transform.localPosition.y, mObj_DogamParent_Delete.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "DogamNextPage_AniEnd", "oncompletetarget", gameObject));
        iTween.MoveTo(mObj_DogamParent, iTween.Hash("islocal", true, "position", new Vector3((0), mObj_DogamParent.transform.localPosition.y, mObj_DogamParent.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
	}
	
	private void DogamNextPage_AniEnd()
	{
		Destroy(mObj_DogamParent_Delete);
		mIsAni = false;
	}
	
	/// <summary>
	/// Previous page: mirrors Click_NextPage. It clamps at 1, builds the new container at x -750,
	/// and slides the old one out to +750.
	/// </summary>
	private void Click_PrePage()
	{
		SoundManager.instance.PlaySound("ClickNormal");
		if (mIsAni)
			return;
		
		mDogamPageNum--;
		
		if (mDogamPageNum < 1)
		{
			mDogamPageNum = 1;
			mlb_DogamPageNum.SetText_String(mDogamPageNum.ToString()+"/27");
			return;
		}
		
		mlb_DogamPageNum.SetText_String(mDogamPageNum.ToString()+"/27");
		mObj_DogamParent_Delete = mObj_DogamParent;
		
		mObj_DogamParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
		mObj_DogamParent.transform.parent = mObjListParent.transform;
		mObj_DogamParent.transform.localPosition = new Vector3(-750, 0, 0);
		
		ArrayList tmpList = InventoryManager.instance.DBLoad_GalleryList(mDogamPageNum);
		int tmpSearchNum = 0;
		for(int i=0; i < tmpList.Count;i++)
		{
			tmpSearchNum = ((HeroClass)tmpList[i]).m_nSeachNum;
			GameObject tmpObj_Thumnail = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject)));
			tmpObj_Thumnail.gameObject.transform.parent = mObj_DogamParent.transform;
			tmpObj_Thumnail.gameObject.transform.localPosition = GetPos_Dogam(i);
			Obj_CharThumbnail tmpScript_Thumbnail = tmpObj_Thumnail.GetComponent<Obj_CharThumbnail>();
			tmpScript_Thumbnail.SettingHeroInfo((HeroClass)tmpList[i], true);
			if(((HeroClass)tmpList[i]).m_UnkownStep > 0)
				tmpScript_Thumbnail.SetSelectable(true);
			tmpScript_Thumbnail.SetSendMessageFunction(gameObject, "ClickThumbnail");
			tmpScript_Thumbnail.SetOptionContentsDisable();
		}
		
		if(tmpList.Count < 25)
		{
			int tmpListRemain = 25 - tmpList.Count;
			for(int i = tmpList.Count; i < 25; i++)
			{
				HeroClass tmpHero = new HeroClass();
				tmpHero.m_UnkownStep = 0;
				// This handler reaches page 26 at most, so the largest number given is 25*25 + 24
				// + 1 = 650, which is why no upper bound is checked.
				tmpHero.m_nSeachNum = ((mDogamPageNum-1)*25) + i + 1;
				GameObject tmpObj_Thumnail = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(GameObject)));
				tmpObj_Thumnail.gameObject.transform.parent = mObj_DogamParent.transform;
				tmpObj_Thumnail.gameObject.transform.localPosition = GetPos_Dogam(i);
				Obj_CharThumbnail tmpScript_Thumbnail = tmpObj_Thumnail.GetComponent<Obj_CharThumbnail>();
				tmpScript_Thumbnail.SettingHeroInfo(tmpHero, true);
				tmpScript_Thumbnail.SetSendMessageFunction(gameObject, "ClickThumbnail");
				tmpScript_Thumbnail.SetOptionContentsDisable();
			}
		}		
		
		mIsAni = true;
		iTween.MoveTo(mObj_DogamParent_Delete, iTween.Hash("islocal", true, "position", new Vector3((750), mObj_DogamParent_Delete.transform.localPosition.y, mObj_DogamParent_Delete.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "DogamPrePage_AniEnd", "oncompletetarget", gameObject));
		iTween.MoveTo(mObj_DogamParent, iTween.Hash("islocal", true, "position", new Vector3((0), mObj_DogamParent.transform.localPosition.y, mObj_DogamParent.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
	}
	
	private void DogamPrePage_AniEnd()
	{
		Destroy(mObj_DogamParent_Delete);
		mIsAni = false;
	}


	/// <summary>
	/// Options page: builds only a title. The options themselves live in mOptionPopup, which is
	/// activated and shown after the slide-in starts, with both of its callbacks routed to
	/// Click_OptionPopupClose.
	/// </summary>
	private void ShowMenu_Option()
	{
		mIsAni = true;
        if (mObj_PageTitle != null)
            Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 0);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(116), gameObject, "GoTitle",null);

		SeaneInOutAni(true, string.Empty);
		
		mOptionPopup.gameObject.SetActiveRecursively(true);
		mOptionPopup.ShowOptionPopup(gameObject, "Click_OptionPopupClose", "Click_OptionPopupClose");
	}
	
	/// <summary>
	/// Closing the options popup returns to the top menu. The slide-out there hides the popup
	/// again.
	/// </summary>
	void Click_OptionPopupClose()
	{
		GoTitle();
	}
	//--------------------------------------------------------------
	//
	// Help
	//
	private void ShowMenu_Help()
	{
		mIsAni = true;
		mHelpPageNum = 1;
        if (mObj_PageTitle != null)
            Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 0);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(90075), gameObject, "GoTitle",null);
		
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, -250);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		scriptClip.clipRange = new Vector4(0, -30, 900, 1280);
		UIDraggablePanel scriptDrag = mObjListParent.GetComponent<UIDraggablePanel>();
		scriptDrag.enabled = false;
		
		Controller_Button objPrePageBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		objPrePageBtn.transform.parent = mObjListParent.transform;
		objPrePageBtn.transform.localPosition = new Vector3(-130, -415, -5);
		objPrePageBtn.SetButtonFunction(gameObject, "Click_HelpPrePage");
		objPrePageBtn.SetButtonInfo(string.Empty, 63, 73, false, "arrow_on", "arrow_on", "arrow_on", true);
		
		Controller_Button objNextPageBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		objNextPageBtn.transform.parent = mObjListParent.transform;
		objNextPageBtn.transform.localPosition = new Vector3(130, -415, -5);
		objNextPageBtn.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		objNextPageBtn.SetButtonFunction(gameObject, "Click_HelpNextPage");
		objNextPageBtn.SetButtonInfo(string.Empty, 63, 73, false, "arrow_on", "arrow_on", "arrow_on", true);
		
        mlb_HelpPageNum = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        mlb_HelpPageNum.transform.parent = mObjListParent.transform;
		mlb_HelpPageNum.transform.localPosition = new Vector3(0, -415, -1);
		mlb_HelpPageNum.SetLabelPivot(UIWidget.Pivot.Center);
		mlb_HelpPageNum.SetFontSize(45);
		mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString()+"/3");
		
		Debug.Log("UI_Help load start");
		DownLoadAssetBudle.instance.ResourceLoadAtlas("UI_Help", gameObject, "LoadComplete_Help");
	}
	
	/// <summary>
	/// Creates the help sprite for the current page. If the atlas is null, the page slides in
	/// without an image.
	/// </summary>
	private void LoadComplete_Help()
	{
		UIAtlas atlas = GameManager.instance.LoadAtlas("UI_Help");
		Debug.Log("UI_Help load complete");
		if (atlas != null)
		{
			mimg_Help = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
			mimg_Help.transform.parent = mObjListParent.transform;
			mimg_Help.transform.localPosition = new Vector3(40, -55, 0);
			// The scale of 775 by 906 sets the sprite's drawn size.
			mimg_Help.transform.localScale = new Vector3(775,906 , 0);
			mimg_Help.atlas = atlas;
			// The sprite name is "tuto_0" followed by the page number, for example page 2 gives
			// "tuto_02".
			mimg_Help.spriteName = "tuto_0" + mHelpPageNum;
			mimg_Help.pivot = UIWidget.Pivot.Center;
		}
		SeaneInOutAni(true, string.Empty);
	}
	
	/// <summary>
	/// Previous help page, clamped at 1. Changing the page only swaps the sprite name, with no
	/// animation, so mIsAni is not consulted.
	/// </summary>
	private void Click_HelpPrePage()
	{
		SoundManager.instance.PlaySound("ClickNormal");
		
		mHelpPageNum--;
		
		if (mHelpPageNum < 1)
		{
			mHelpPageNum = 1;
			mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString()+"/3");
			return;
		}
		mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString()+"/3");
		
		mimg_Help.spriteName = "tuto_0" + mHelpPageNum;
	}
	
	/// <summary>
	/// Next help page, clamped at 3, working the same way as the previous-page handler.
	/// </summary>
	private void Click_HelpNextPage()
	{
		SoundManager.instance.PlaySound("ClickNormal");
		
		mHelpPageNum++;
		
		if (mHelpPageNum > 3)
		{
			mHelpPageNum = 3;
			mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString()+"/3");
			return;
		}
		mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString()+"/3");

		mimg_Help.spriteName = "tuto_0" + mHelpPageNum;
	}
	
	
	//--------------------------------------------------------------
	//
	// Code Event

	private void ShowMenu_CodeEvent()
	{
		mIsAni = true;
		
        if (mObj_PageTitle != null)
            Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 0);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(122), gameObject, "GoTitle",null);
		
		//상위리스트
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, 0);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		scriptClip.clipRange = new Vector4(0, 0, 750, 1280);
		
		GameObject obj_Frame = (GameObject)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(GameObject)));
		obj_Frame.transform.parent = mObjListParent.transform;
		obj_Frame.transform.localPosition = new Vector3(0, 237, 5);
		obj_Frame.transform.localScale = new Vector3(720, 500, 1);
		UISlicedSprite scrptFrame= obj_Frame.GetComponent<UISlicedSprite>();
		scrptFrame.spriteName = "popup_bg";
		scrptFrame.pivot = UIWidget.Pivot.Top;
		
		MultiLanguageLabel tlb_Info = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        tlb_Info.transform.parent = mObjListParent.transform;
        tlb_Info.transform.localPosition = new Vector3(0, 123, -1);
		tlb_Info.SetFontSize(40);
        tlb_Info.SetText_String(CMData.instance.GetText(92079));
		
		
		mObj_InputBox = (UIInput)Instantiate(Resources.Load("UI_OBJ/InputBox", typeof(UIInput)));
		mObj_InputBox.transform.parent = mObjListParent.transform;
        mObj_InputBox.transform.localPosition = new Vector3(-299, -3, -1);
		
		
        Controller_Button tCtrl_EventConfirm = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        tCtrl_EventConfirm.transform.parent = mObjListParent.transform;
        tCtrl_EventConfirm.transform.localPosition = new Vector3(193, -3, -1);
        tCtrl_EventConfirm.SetLabelFontSize(40);
        tCtrl_EventConfirm.SetButtonFunction(gameObject, "Click_CheckEventCode");
        tCtrl_EventConfirm.SetButtonInfo(CMData.instance.GetText(91001), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on", true);
		
		
        Controller_Button tCtrl_Cancel = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        tCtrl_Cancel.transform.parent = mObjListParent.transform;
        tCtrl_Cancel.transform.localPosition = new Vector3(0, -165, -1);
        tCtrl_Cancel.SetLabelFontSize(40);
        tCtrl_Cancel.SetButtonFunction(gameObject, "GoTitle");
		tCtrl_Cancel.SetButtonInfo(CMData.instance.GetText(91005), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on", true);
		
        SeaneInOutAni(true, string.Empty);
	}
	
	private void Click_CheckEventCode()
	{
		// An empty input sends nothing.
		if (mObj_InputBox.text != string.Empty)
		{
			CallServer_CheckEventCode();
		}
	}
	
	/// <summary>
	/// Sends the typed code unless a request is already pending. It shows standby and records its
	/// own name for the re-login retry before sending.
	/// </summary>
	private void CallServer_CheckEventCode()
	{
		if(misServerCall)
			return;
		
		misServerCall = true;
		
		Page_StandBy.instance.Show();
		mReLoginRetry = "CallServer_CheckEventCode";
		ServerManager.instance.SCall_CodeEvent(mObj_InputBox.text, gameObject, "Receive_CheckEventCode");
	}
	
	/// <summary>
	/// Handles the event-code reply. It clears the pending flag and standby first, so even an error
	/// reply allows a new request.
	/// </summary>
	void Receive_CheckEventCode(string result)
	{
		misServerCall = false;
		Page_StandBy.instance.Hide();
		Debug.Log("Receive_CheckEventCode -> " + result);
		
		// An empty string means no usable reply. The retry button then calls
		// CallServer_CheckEventCode again with the current input.
		if (result != string.Empty)
		{
			// Each branch reads its keys straight from the parsed reply (result, then rmem_data,
			// hero_data and mail_msg, or err, or msg), so the reply must carry the keys its branch
			// reads.
			JsonData j_data = JsonMapper.ToObject(result);
			
			// Success: the member gold, crystal and honor values are updated from rmem_data,
			// heroes are added when hero_data is non-empty, and mail_msg is shown in a popup whose
			// button returns to the top menu.
			if (j_data["result"].ToString() == "1")
			{
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(j_data["rmem_data"]["mem_gold"].ToString()));
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(j_data["rmem_data"]["mem_crystal"].ToString()));
				CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(j_data["rmem_data"]["honor_point"].ToString()));
			
				if(j_data["hero_data"].Count > 0)
				{
					// InsertHero is given the whole reply string, not just the hero_data node.
					InventoryManager.instance.InsertHero(result);
				}
				
				string tmpString = j_data["mail_msg"].ToString();
				mObj_WarningPopup_ok.ShowPopup(tmpString, gameObject, string.Empty, string.Empty, "GoTitle", string.Empty, string.Empty);
				
			}
			else if (j_data["result"].ToString() == "0")
			{
				// Result "0" goes through a re-login, after which Receive_ReLogin offers a retry
				// of the request named by mReLoginRetry.
				CallServer_ReLogin();
			}
			else if(j_data["result"].ToString() == "-11" || j_data["result"].ToString() == string.Empty)
			{
				// Result "-11" or an empty result clears the input and shows the server's err
				// text.
				mObj_InputBox.text = string.Empty;
				mObj_WarningPopup_ok.ShowPopup(j_data["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
			else if( j_data["result"].ToString() == "-201" )
			{
				// Result "-201" shows the server's msg text in ServerCheckPop instead of a local
				// popup.
				ServerCheckPop.instance.ShowPop(j_data["msg"].ToString().Trim());
			}
			else
			{
				mObj_WarningPopup_ok.ShowPopup(j_data["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_CheckEventCode", "Click_ClosePopup");
		}
	}
	
	/// <summary>
	/// Starts a lite login with standby shown; the result comes back to Receive_ReLogin.
	/// </summary>
	private void CallServer_ReLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
	}
	
	private void Receive_ReLogin()
	{
		Page_StandBy.instance.Hide();
		// The retry button calls the method named by mReLoginRetry, so that field must always hold
		// the name of a method on this object.
		mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, mReLoginRetry, "Click_ClosePopup");
	}
	
	//--------------------------------------------------------------
	//
	// Recommend

	private void ShowMenu_Recommend()
	{
		mIsAni = true;
		
        if (mObj_PageTitle != null)
            Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
        mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
        mObj_PageTitle.transform.parent = gameObject.transform;
        mObj_PageTitle.transform.localPosition = new Vector3(-750, 440, 0);
        Obj_PageTitle scriptTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
        scriptTitle.SetTitle(true, CMData.instance.GetText(90097), gameObject, "GoTitle",null);
		 
		//상위리스트
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(750, 0, 0);
		
		UIPanel scriptClip = mObjListParent.GetComponent<UIPanel>();
		scriptClip.clipRange = new Vector4(0, 0, 750, 1280);
		
		GameObject obj_Frame = (GameObject)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(GameObject)));
		obj_Frame.transform.parent = mObjListParent.transform;
		obj_Frame.transform.localPosition = new Vector3(0, 205, 5);
		obj_Frame.transform.localScale = new Vector3(720, 520, 1);
		UISlicedSprite scrptFrame= obj_Frame.GetComponent<UISlicedSprite>();
		scrptFrame.spriteName = "popup_bg";
		scrptFrame.pivot = UIWidget.Pivot.Top;
		
		MultiLanguageLabel tlb_Info = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        tlb_Info.transform.parent = mObjListParent.transform;
        tlb_Info.transform.localPosition = new Vector3(0, 80, -1);
		tlb_Info.SetFontSize(40);
		tlb_Info.SetWidth(600);
		// Two text entries joined by a space, wrapped by the 600 width set on the label.
		string tmpString = CMData.instance.GetText(92139) + " " + CMData.instance.GetText(92140);
        tlb_Info.SetText_String(tmpString);
		
		
		mObj_InputBox = (UIInput)Instantiate(Resources.Load("UI_OBJ/InputBox", typeof(UIInput)));
		mObj_InputBox.transform.parent = mObjListParent.transform;
        mObj_InputBox.transform.localPosition = new Vector3(-292, -85, -1);
		
		
        Controller_Button tCtrl_EventConfirm = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        tCtrl_EventConfirm.transform.parent = mObjListParent.transform;
        tCtrl_EventConfirm.transform.localPosition = new Vector3(190, -87, -1);
        tCtrl_EventConfirm.SetButtonFunction(gameObject, "Click_RecommendCheck");
        tCtrl_EventConfirm.SetLabelFontSize(40);
		tCtrl_EventConfirm.SetButtonInfo(CMData.instance.GetText(91001), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on", true);
		
		
        Controller_Button tCtrl_Cancel = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        tCtrl_Cancel.transform.parent = mObjListParent.transform;
        tCtrl_Cancel.transform.localPosition = new Vector3(0, -210, -1);
        tCtrl_Cancel.SetLabelFontSize(40);
        tCtrl_Cancel.SetButtonFunction(gameObject, "GoTitle");
		tCtrl_Cancel.SetButtonInfo(CMData.instance.GetText(91005), 224, 90, false, "popup_btn_on", "popup_btn_over", "popup_btn_on", true);
		
        SeaneInOutAni(true, string.Empty);
	}
	
	private void Click_RecommendCheck()
	{
		// An empty input sends nothing, just as on the event-code page.
		if (mObj_InputBox.text != string.Empty)
		{
			CallServer_Recommend();
		}
	}
	
	/// <summary>
	/// Sends the typed input as the recommend ID unless a request is already pending, after
	/// recording its own name for the re-login retry.
	/// </summary>
	private void CallServer_Recommend()
	{
		if(misServerCall)
			return;
		
		misServerCall = true;
		
		Page_StandBy.instance.Show();
		string mCodeNum = mObj_InputBox.text;
		Debug.Log("recommend ID : " + mCodeNum);
		mReLoginRetry = "CallServer_Recommend";
		ServerManager.instance.SCall_Recommend(mCodeNum, gameObject, "Receive_Recommend");
	}
	
	/// <summary>
	/// Handles the recommend reply. It uses the same result codes as Receive_CheckEventCode, but
	/// with its own success branch.
	/// </summary>
	void Receive_Recommend(string result)
	{
		misServerCall = false;
		Page_StandBy.instance.Hide();
		Debug.Log("Receive_CheckEventCode -> " + result);
		
		if (result != string.Empty)
		{
			JsonData j_data = JsonMapper.ToObject(result);
			
			// Success marks the player as recommended and shows text 92075 with a button back to
			// the top menu. It also stores t_mail_cnt as the new gift mail count and refreshes the
			// main buttons to reflect it.
			if (j_data["result"].ToString() == "1")
			{
				CMData.instance.mPlayerInfo.m_isRecomm = true;
				mObj_WarningPopup_ok.ShowPopup(CMData.instance.GetText(92075), gameObject, string.Empty, string.Empty, "GoTitle", string.Empty, string.Empty);
				
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(j_data["t_mail_cnt"].ToString().Trim());
				PageManager.instance.Refresh_MainBtnInfo();
			}
			else if (j_data["result"].ToString() == "0")
			{
				CallServer_ReLogin();
			}
			else if(j_data["result"].ToString() == "-11" || j_data["result"].ToString() == string.Empty)
			{
				mObj_InputBox.text = string.Empty;
				mObj_WarningPopup_ok.ShowPopup(j_data["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
			else if( j_data["result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop(j_data["msg"].ToString().Trim());
			}
			else
			{
				mObj_WarningPopup_ok.ShowPopup(j_data["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
            // The retry runs CallServer_Recommend again, which re-reads the current input box.
            mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_Recommend", "Click_ClosePopup");
		}
	}
}

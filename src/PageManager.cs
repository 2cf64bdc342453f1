/*
 * Central controller for the main menu pages: it moves shared UI pieces on or off screen, chains
 * the start-up popups and switches pages. The start-up chain runs the help pages, then each
 * pending notice in turn, then the attendance overlay. Closing that overlay sends the user to the
 * home page, and each step reaches the next through message callbacks. Click_MainBtn asks the
 * current page to leave with the requested destination. It then stores the new page name and locks
 * the bottom buttons for 0.3 s. Other code reaches it through the lazily found static instance.
 */
using UnityEngine;
using System.Collections;

/**
*Class PageManager : 타이틀, 인게임을 포함하는 모든 페이지는 이곳에서 관리 된다.
*/

public class PageManager : MonoBehaviour
{
	// 페이지에서 사용하는 모든 페이지 오브젝트가 이곳에 추가 되어야 한다.
	public GameObject mNowPagePointer;
	
	/// <summary>
	/// 각 페이지에 접근 해야 하는 일이 있을 경우 아래 변수를 가져다가 원하는 함수를 실행 하면 된다.
	/// </summary>
	public Page_Login mPageLogin;
	public Page_HeroList mHeroListPage;
	public Page_HeroListBox mHeroListBox;
	public Page_HeroInfo mHeroInfo1;
	public Obj_FadeInOut mFadeInOut;
	public Obj_OptionPopup mOptionPopup;
	
	public MissionListPanelControl mMission;
	public SpecialMissionListPanelControl mSPMission;
	
	public ResultPanelControl mResult;
	
	public GameObject mPlayerInfo;
	
	public Page_MainBtn mMainBtn;
	
	public GameObject mMainBG;
	
	public Obj_NoticePopup mObj_NoticePopup;
	
	public GameObject mObj_GachaNoticePopup;
	
	/// <summary>
	/// Set to "mission" in Start and otherwise only printed in StartSceneInAni's log.
	/// </summary>
	private string mChangePageName;
	
	/// <summary>
	/// Key of the page now shown, such as "gomainpage_home"; Click_MainBtn uses it to pick which
	/// page gets the destination, and SetNowPageName replaces it after each switch.
	/// </summary>
	public string mNowPageName;
	
	/// <summary>
	/// Root of whichever full-screen overlay is open, the help pages or the attendance reward; both
	/// build it from the same prefab and destroy it when they close.
	/// </summary>
	GameObject mObjListParent;
	private int mHelpPageNum = 0; // 처음 화면에 뜨는 가이드 페이지 넘버
	UISprite mimg_Help;
	MultiLanguageLabel mlb_HelpPageNum;
	
	private static PageManager s_instance = null;
	/// <summary>
	/// Finds the scene's PageManager on first use and caches it; if none exists it logs and returns
	/// null, and it searches again on the next access.
	/// </summary>
	public static PageManager instance {
		get {
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(PageManager)) as PageManager;
				if (null == s_instance) {
					Debug.Log("Fail to get PageManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	void Awake()
	{
	}
	
	/// <summary>
	/// Shows or hides by moving the background and the bottom buttons out of view rather than
	/// deactivating them.
	/// </summary>
	public void SetActiveMainBtn(bool ac)
	{
		if(ac)
		{
			mMainBG.transform.localPosition   = new Vector3(0f, 0f, 1000f);
			mMainBtn.gameObject.transform.localPosition  = new Vector3(0f, 0f, 0f);
		}
		else
		{
			mMainBG.transform.localPosition   = new Vector3(1000f, 0f, 1000f);
			mMainBtn.gameObject.transform.localPosition  = new Vector3(750f,-1000f, 0f);
		}
	}
	
	
	public void SetActivePlayerInfo(bool ac)
	{
		// Only y changes: 3000 takes the panel off screen and 24.82983 brings it back, keeping x
		// and z.
		if(ac)
		{
			mPlayerInfo.transform.localPosition = new Vector3(mPlayerInfo.transform.localPosition.x, 24.82983f, mPlayerInfo.transform.localPosition.z);
		}
		else
		{
			mPlayerInfo.transform.localPosition = new Vector3(mPlayerInfo.transform.localPosition.x, 3000f, mPlayerInfo.transform.localPosition.z);			
		}
	}
	
	
	public void ShowMiniNotice()
	{
		mMainBtn.ShowMiniNotice();
	}
	
	public void SetBottomBtn_Active(bool isactive)
	{
		mMainBtn.SetMainBtnActive(isactive);
	}

	public void PageInit_SettingHeroList(ArrayList herolist)
	{
		Debug.Log("Inven hero list setting");
		mHeroListPage.SetHeroList(herolist);
	}
	
	public void DeleteAllHeroThumbnail()
	{
		mHeroListPage.DeleteAllHeroThumbnail();
	}
	
	public void PageInit_SettingPartyInfo()
	{
	}
	
	// 초기화
	void Start ()
	{
		mChangePageName = "mission";
	}
	
	void Update ()
	{
	}
	
	public void PageInit()
	{
	}
	
	//이곳부터는 Part_CommonMenu의 페이지 체인지 내역의 연속선 페이지 체인지와 애니메이션 출력부분
	//공지사항에 관한 내용
	private void ViewNoticePopup()
	{
		Debug.Log("notice index : " + CMData.instance.mNoticeList_index + ", count : " + CMData.instance.mNoticeList.Count );
		// Notices are shown one at a time in list order; once the index is past the last one, the
		// chain moves on to the attendance overlay.
		if(CMData.instance.mNoticeList_index >= CMData.instance.mNoticeList.Count)
		{
			ViewAttendancePopup();
		}
		else
		{
			// The popup is given this object and SceneOutNoticePopup as its callback, which
			// advances the index and comes back here.
			mObj_NoticePopup.ShowMailReadPopup( (string)CMData.instance.mNoticeList[CMData.instance.mNoticeList_index] , gameObject, "SceneOutNoticePopup" , null);
		}
	}
	//뽑기 특별 공지사항
	private void ViewGachaNoticePopup()
	{
		mObj_GachaNoticePopup.SetActiveRecursively(true);
	}
	private void HideGachaNoticePopup()
	{
		// Hides the gacha notice, goes on with the regular notice chain, then destroys the gacha
		// popup object.
		mObj_GachaNoticePopup.SetActiveRecursively(false);
		ViewNoticePopup();
		Destroy(mObj_GachaNoticePopup);
	}

	private void SceneOutNoticePopup()
	{
		CMData.instance.mNoticeList_index++;
		ViewNoticePopup();
	}
	
	// 출석체크 보상 관련
	private void ViewAttendancePopup()
	{
		// The overlay sits at z = -250 in front of the page; dragging is turned off so the clipped
		// panel holds still.
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = this.gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(0, 0, -250);
		UIPanel panel = mObjListParent.GetComponent<UIPanel>();
		panel.clipRange = new Vector4(0, -30, 900, 1280);
		mObjListParent.GetComponent<UIDraggablePanel>().enabled = false;
		
		GameObject mSheild = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_Gacha/pSheild", typeof(GameObject)));
		mSheild.transform.parent = mObjListParent.transform;
		mSheild.transform.localPosition = new Vector3(0,0,0);
		
		// The full-screen shield catches the tap that closes the overlay.
		UIButtonMessage mbtnMsg = mSheild.GetComponent<UIButtonMessage>();
		mbtnMsg.target = this.gameObject;
		mbtnMsg.functionName = "ClickAttendancePopup";
		
		// The images come from an atlas loaded through DownLoadAssetBudle;
		// LoadComplete_AttendanceCheckImg is the callback once it is ready.
		DownLoadAssetBudle.instance.LoadAtlas("UI_Attendance", this.gameObject, "LoadComplete_AttendanceCheckImg");
	}
	
	void LoadComplete_AttendanceCheckImg()
	{
		// Builds the background and one icon for each count in mAppear_cnt, inside a parent that
		// starts 900 to the right and slides to the origin in 0.2 s. If the atlas is not found,
		// nothing is built, but the shield still closes the overlay.
		UIAtlas atlas = GameManager.instance.LoadAtlas("UI_Attendance");
		if(atlas != null)
		{		
			GameObject mSpriteParent = new GameObject();
			mSpriteParent.transform.parent = mObjListParent.transform;
			mSpriteParent.transform.localPosition = new Vector3(900, 0, 0);
			
			GameObject mSprite_Bg = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
			mSprite_Bg.transform.parent = mSpriteParent.transform;
			mSprite_Bg.transform.localPosition = new Vector3(0,20,0);
			UISprite temp = mSprite_Bg.GetComponent<UISprite>();	
			temp.atlas = atlas;
			temp.spriteName = "bg_attendance";
			temp.MakePixelPerfect();
			temp.pivot = UIWidget.Pivot.Center;
			
			for(int i = 0; i < CMData.instance.mAppear_cnt; i++)
			{
				// Icons fill rows of five, 120 units apart, starting at (-262, 315) and going
				// down; for i = 7, mx = 2 and my = 1 give (-22, 195).
				int mx = (i % 5);
				int my = (i / 5);
				GameObject mSprite = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_UISprite", typeof(GameObject)));
				mSprite.transform.parent = mSpriteParent.transform;
				mSprite.transform.localPosition = new Vector3(-262 + (mx * 120),315 - (my * 120), -1);
				UISprite temp2 = mSprite.GetComponent<UISprite>();	
				temp2.atlas = atlas;
				temp2.spriteName = "icon_attendance";
				temp2.MakePixelPerfect();
				temp2.pivot = UIWidget.Pivot.Center;
			}
			
			iTween.MoveTo(mSpriteParent, 
							iTween.Hash("islocal", true,
										"position", new Vector3(0, 0, 0),
										"time", 0.2f,
										"easetype", iTween.EaseType.linear,
										"looptype", iTween.LoopType.none));
			
		}
	}
	
	void ClickAttendancePopup()
	{
		// Slides the whole overlay back out to x = 900, keeping y and z, and tears it down only
		// when that finishes.
		iTween.MoveTo(mObjListParent, 
						iTween.Hash("islocal", true,
									"position", new Vector3(900, mObjListParent.transform.localPosition.y, mObjListParent.transform.localPosition.z),
									"time", 0.2f,
									"easetype", iTween.EaseType.linear,
									"looptype", iTween.LoopType.none,
									"oncomplete", "AttendancePopup_SceneOutEndAni",
									"oncompletetarget", this.gameObject));
	}
	
	void AttendancePopup_SceneOutEndAni()
	{
		// Frees the attendance atlas, removes the overlay, refreshes player and tab info, then
		// switches to home.
		GameManager.instance.DestoryAtlas("UI_Attendance");
		Destroy(mObjListParent);
		Refresh_MainBtnInfo();
		
		// An empty page name is replaced with home so Click_MainBtn has a page to send out; any
		// other current page is sent out toward home.
		if(mNowPageName == string.Empty)
		{
			mNowPageName = "gomainpage_home";
		}
		Click_MainBtn("gomainpage_home");
	}
	
	public void Refresh_MainBtnInfo()
	{
		PlayerPanelControl.instance.SetPlayerInfo();
		mMainBtn.Refresh_TabInfo();
	}
	
	/// <summary>
	/// 캐릭터 정보창을 나타낸다.
	/// </summary>
	/// <param name='hero'>
	/// 캐릭터 정보. 
	/// </param>
	/// <param name='TargetOBJ'>
	/// Target O.
	/// </param>
	public void ShowPage_HeroInfo(HeroClass hero, GameObject TargetOBJ, string fname)
	{
		// Fills the info page only when it is not at x = 0; Click_MainBtn moves it to x = 3000 on
		// every press.
		if(hero != null)
		{
			if(mHeroInfo1.gameObject.transform.localPosition.x != 0)
			{
				mHeroInfo1.SettingHero(hero,TargetOBJ,fname);		
			}
		}
	}
	
	/// <summary>
	/// 레벨 업 시 인게임 출력 결과
	/// </summary>
	public void ShowPage_Result()
	{		
		// Brings the background back as SetActiveMainBtn(true) does, but leaves the bottom buttons
		// where they are.
		mMainBG.transform.localPosition   = new Vector3(0f, 0f, 1000f);
		
		SetActivePlayerInfo(true);
		
		Debug.Log("-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=-=");
		Debug.Log("showpage_result()");
		mResult.SetResultPanel();
	}
	
	public void HidePage_Result()
	{
		// Restores only the bottom buttons' position.
		mMainBtn.gameObject.transform.localPosition  = new Vector3(0, 0, 0);
	}
	
	public void ShowMissionMenu()
	{
		
		// Order matters: first-time help comes before notices, and pending notices come before the
		// mission list. Each returns early, and those chains end at the attendance overlay and the
		// home page instead.
		if(CMData.instance.misFistHelpView == true)
		{
			Show_Help();
			return;
		}
		
		if(CMData.instance.mNoticeList_index < CMData.instance.mNoticeList.Count)
		{
			ViewNoticePopup();
			return;
		}
		
		if(UIManager.instance.m_bCurrentSpecialMission == true)
		{
			mSPMission.ShowMission();
		}
		else
		{
			mMission.ShowMission();
		}
		// Sent by message so the play tab shows as selected.
		mMainBtn.SendMessage("BtnActive_All", "gomainpage_play");
	}
	
	public void ShowPVPTab()
	{
		// Clears the click lock and names PvP as the current page first, so Click_MainBtn goes
		// through and the PvP page itself is sent out with the PvP destination.
		mBtnClickabel = true;
		mNowPageName = "gomainpage_pvp";
		mMainBtn.SendMessage("BtnActive_All", "gomainpage_pvp");
		Click_MainBtn("gomainpage_pvp");
	}
	
	public void SetNowPageObjectPointer(GameObject gObj)
	{
		Debug.Log("Save Page name : " + gObj.name);
		mNowPagePointer = gObj;
	}
	
	void StartSceneInAni()
	{
		Debug.Log("Page manager -> StartSceneInAni -> page : " + mChangePageName);
		
		// Plays one of four voice lines at random, since Random.Range(0, 4) gives 0 to 3, then
		// opens the next notice; with no notices pending it does nothing.
		if(CMData.instance.mNoticeList_index < CMData.instance.mNoticeList.Count)
		{
			int rndvoice = Random.Range(0, 4);
			if(rndvoice == 0)
			{
				VoiceManager.instance.PlaySound("voice021");
			}
			else if(rndvoice == 1)
			{
				VoiceManager.instance.PlaySound("voice022");
			}
			else if(rndvoice == 2)
			{
				VoiceManager.instance.PlaySound("voice023");
			}
			else
			{
				VoiceManager.instance.PlaySound("voice024");
			}
			ViewNoticePopup();			
			return;
		}
	}

	//현재 페이지 네임을 변경하는 함수
	public void SetNowPageName(string name)
	{
		// Every page change locks the bottom buttons, and Invoke unlocks them 0.3 s later through
		// BottomBtnClickable.
		mNowPageName = name;
		mBtnClickabel = false;
		Invoke("BottomBtnClickable", 0.3f);
	}
	private void BottomBtnClickable()
	{
		mBtnClickabel = true;
	}
	/// <summary>
	/// While false, Click_MainBtn only re-selects the current tab and drops the press.
	/// </summary>
	private bool mBtnClickabel = true; // 하단 버튼 클릭 가능
	
	private void Show_Help()
	{
		// Starts at page 1 and clears the first-view flag, so ShowMissionMenu skips the help next
		// time.
		mHelpPageNum = 1;
		CMData.instance.misFistHelpView = false;

		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = this.gameObject.transform;
		// Built 750 to the right and slid to x = 0 in 0.2 s regardless of time scale.
		mObjListParent.transform.localPosition = new Vector3(750, 0, -250);
		UIPanel panel = mObjListParent.GetComponent<UIPanel>();
		panel.clipRange = new Vector4(0, -30, 900, 1280);
		mObjListParent.GetComponent<UIDraggablePanel>().enabled = false;

		GameObject sheild = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/pSheild", typeof(GameObject)));
		sheild.transform.parent = mObjListParent.transform;
		sheild.transform.localPosition = new Vector3(0,0,0);
		UIButtonMessage mbtnMsg = sheild.GetComponent<UIButtonMessage>();
		mbtnMsg.target = this.gameObject;
		mbtnMsg.functionName = "Click_HelpNextPage";

		UISprite objNextArrow;
		// The arrow sprite is mirrored by a 180 degree turn about y.
		objNextArrow = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
		objNextArrow.transform.parent = mObjListParent.transform;
		objNextArrow.transform.localPosition = new Vector3(130,-372,-5);
		objNextArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));	// 화살표 180도 회전
		objNextArrow.spriteName = "arrow_on";

		mlb_HelpPageNum = (MultiLanguageLabel) Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		mlb_HelpPageNum.transform.parent = mObjListParent.transform;
		mlb_HelpPageNum.transform.localPosition = new Vector3(0,-345,-1);
		mlb_HelpPageNum.SetLabelPivot(UIWidget.Pivot.Center);
		mlb_HelpPageNum.SetFontSize(45);
		mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString());

		iTween.MoveTo(mObjListParent, 
					iTween.Hash("islocal", true,
								"position", new Vector3(0, mObjListParent.transform.localPosition.y, mObjListParent.transform.localPosition.z),
								"ignoretimescale", true,
								"time", 0.2f,
								"easetype", iTween.EaseType.linear,
								"looptype", iTween.LoopType.none));

		// The page image is added in LoadComplete_Help once the atlas is ready.
		DownLoadAssetBudle.instance.ResourceLoadAtlas("UI_Help", this.gameObject, "LoadComplete_Help");
	}
	
	private void LoadComplete_Help()
	{
		UIAtlas atlas = GameManager.instance.LoadAtlas("UI_Help");
		Debug.Log("UI_Help load complete");
		if(atlas != null)
		{		
			mimg_Help = (UISprite) Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
			mimg_Help.transform.parent = mObjListParent.transform;
			mimg_Help.transform.localPosition = new Vector3(40, 16,0);
			mimg_Help.atlas = atlas;
			// Sprite names follow the page number: page 1 uses "tuto_01".
			mimg_Help.spriteName = "tuto_0" + mHelpPageNum;
			mimg_Help.pivot = UIWidget.Pivot.Center;
			mimg_Help.MakePixelPerfect();
		}
	}
	
	void Click_HelpNextPage()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);

		mHelpPageNum++;

		// Pages run from 1 to 3; a tap on page 3 closes the overlay and starts the notice chain,
		// which goes on to the attendance overlay.
		if(mHelpPageNum > 3)
		{
			mHelpPageNum = 3;
			Destroy(mObjListParent);
			ViewNoticePopup();
		}
		else
		{
			mlb_HelpPageNum.SetText_String(mHelpPageNum.ToString());
			mimg_Help.spriteName = "tuto_0" + mHelpPageNum;
		}
	}
	
	public void Click_MainBtn(string nextpageparam)
	{
		// The hero info page is pushed off screen on every press, even one that is then refused.
		mHeroInfo1.gameObject.transform.localPosition = new Vector3(3000,0, mHeroInfo1.gameObject.transform.localPosition.z);
		// While notices are pending, every press shows the next notice with one of two voice lines
		// instead, and the page does not change.
		if(CMData.instance.mNoticeList_index < CMData.instance.mNoticeList.Count)
		{
			int rndvoice = Random.Range(0, 2);
			if(rndvoice == 0)
			{
				VoiceManager.instance.PlaySound("voice023");
			}
			else
			{
				VoiceManager.instance.PlaySound("voice024");
			}
			ViewNoticePopup();
			return;
		}
		// During the 0.3 s lock the tabs are reset to the current page and the press is dropped.
		if(mBtnClickabel)
		{
			mMainBtn.BtnActive_All(nextpageparam);
		}
		else
		{
			mMainBtn.BtnActive_All(mNowPageName);
			return;
		}
		
		// The option popup opens over the current page with no page switch or name change; a press
		// while it is already active does nothing.
		if(nextpageparam == "gomainpage_optionpopup")
		{
			if(mOptionPopup.gameObject.active == false)
			{
				mOptionPopup.gameObject.SetActiveRecursively(true);
				mOptionPopup.ShowOptionPopup(this.gameObject, string.Empty, string.Empty);
			}
			return;
		}
		
		Debug.Log("NowPage: " + mNowPageName);
		Debug.Log("NextPage: " + nextpageparam);
		// Every page first gets its leave call with an empty destination. Then only the page named
		// by mNowPageName gets a call carrying nextpageparam, either through SeaneInOutAni or
		// through SetMenu followed by StartSceneOutAni.
		Page_CommonMenuBtnList.instance.ShowListInAni(false, string.Empty);
		Page_Home.instance.SeaneInOutAni(false, string.Empty);
		Page_Gacha.instance.SeaneInOutAni(false, string.Empty);
		Page_PvP.instance.SeaneInOutAni(false, string.Empty);
		MissionListPanelControl.instance.StartSceneOutAni(string.Empty);
		SpecialMissionListPanelControl.instance.StartSceneOutAni(string.Empty);
		Page_ETC.instance.SeaneInOutAni(false, string.Empty);
		Page_MailBox.instance.SeaneInOutAni(false, string.Empty);
		
		if(mNowPageName == "gomainpage_home")
		{
			Page_Home.instance.SeaneInOutAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_play")
		{
			if(UIManager.instance.m_bCurrentSpecialMission == true)
			{
				SpecialMissionListPanelControl.instance.StartSceneOutAni(nextpageparam);
			}
			else
			{
				MissionListPanelControl.instance.StartSceneOutAni(nextpageparam);
			}
		}
		else if(mNowPageName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowListInAni(false, nextpageparam);
		}
		else if(mNowPageName == "party")
		{
			Page_PartyInfo.instance.SetMenu(nextpageparam);
			Page_PartyInfo.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "herobox")
		{
			Page_HeroListBox.instance.SetMenu(nextpageparam);
			Page_HeroListBox.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "levelup")
		{
			Page_Levelup.instance.SetMenu(nextpageparam);
			Page_Levelup.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "evolve")
		{
			Page_Evolve.instance.SetMenu(nextpageparam);
			Page_Evolve.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "gomainpage_pvp")
		{
			Page_PvP.instance.SeaneInOutAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.ShowListInAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_gacha")
		{
			Page_Gacha.instance.SeaneInOutAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_etc")
		{
			Page_ETC.instance.SeaneInOutAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_mail")
		{
			Page_MailBox.instance.SeaneInOutAni(false, nextpageparam);
		}
		else if(mNowPageName == "gomainpage_friend")
		{
			// The friend list only receives the destination; no leave call is made for it here.
			Page_FriendList.instance.SetMenu(nextpageparam);
		}
		else if(mNowPageName == "BuyCrystal")
		{
			ShopCrystalBuyControl.instance.SetMenu(nextpageparam);
			ShopCrystalBuyControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "HealMana")
		{
			ShopManaRecuControl.instance.SetMenu(nextpageparam);
			ShopManaRecuControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "InventoryExtend")
		{
			ShopInvenExtendControl.instance.SetMenu(nextpageparam);
			ShopInvenExtendControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "QuestPanel")
		{
			QuestPanelContol.instance.SetMenu(nextpageparam);
			QuestPanelContol.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "MercenaryPanel")
		{
			MercenaryPanelControl.instance.SetMenu(nextpageparam);
			MercenaryPanelControl.instance.StartSceneOutAni();
		}
		else if(mNowPageName == "PartyBossPanel")
		{
			PartyBossPanelControl.instance.SetMenu(nextpageparam);
			PartyBossPanelControl.instance.StartSceneOutAni();		
		}
		// The requested page becomes current even when mNowPageName matched none of the branches.
		SetNowPageName(nextpageparam);
	}
}

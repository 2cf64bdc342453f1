/*
 * Drives the pre-battle screen for a quest: it shows the current party, their leader skills and
 * the quest boss, and it sends the two server requests around it. ShowPartyBoss opens the panel,
 * sets m_bStartBossCheck and asks for boss data. Receive_BossData fills the boss labels, starts
 * the boss atlas download and lays the panel out again. ClickEnterBattle does a middle login and
 * then CallServer_BattleData, and Receive_BattleData writes party, stage, enemy and result data
 * into the shared managers before loading the game UI. A shared timeout in Update and the retry
 * and re-login handlers use m_bStartBossCheck to choose which request to send again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PartyBossPanelControl : MonoBehaviour
{    
	/// <summary>
	/// Cached scene instance. The instance property fills it lazily. It is public, so other code
	/// can also assign it directly.
	/// </summary>
	public static PartyBossPanelControl s_instance = null;
	
	/// <summary>
	/// Looks up the scene object on first access, or again once the cached object is destroyed,
	/// because Unity's overloaded == treats a destroyed object as null. If no PartyBossPanelControl
	/// exists, it logs and returns null, so callers must cope with a null result.
	/// </summary>
	public static PartyBossPanelControl instance
	{
		get
		{
			if( s_instance == null )
			{
				s_instance = FindObjectOfType( typeof( PartyBossPanelControl ) ) as PartyBossPanelControl;
				
				if( s_instance == null )
				{
					Debug.Log("Fail to get PartyBossPanelControl Manager Instance"); 
				}
			}
			return s_instance;
		}
	}
	
	/// <summary>
	/// The two page roots. Update slides their world x between 0 and 750. InitPartyBoss and
	/// ResetPartyBossPanel set their resting places through localPosition instead.
	/// </summary>
	public GameObject Bossinfo,Partyinfo;
	public Vector3 ArrowSlidePos = new Vector3(0f,-390,0);
	
	bool m_bMouseDownLock = false;
	float m_fMouseDownPosX = 0f;
	bool m_bMouseUpLock = true;
	/// <summary>
	/// Gates all per-frame thumbnail input and page sliding in Update. SetPartyBossPanel sets it
	/// true after InitPartyBoss clears it, and ResetPartyBossPanel clears it when the panel is
	/// parked.
	/// </summary>
	bool m_bShow = false;
	
	bool m_bDrag = false;
	
	float m_fBossinfoPosX = 0f;
	float m_fPartyinfoPosX = 0f;
	
	public float SlideRange = 200f;
	
	/// <summary>
	/// Chooses which page the out-slide in Update moves: Bossinfo when true, Partyinfo when false.
	/// InitPartyBoss resets it to false.
	/// </summary>
	bool m_bShowBoss = false;
	
	bool m_bSlideAni = false,m_bRightSlide= false,m_bLeftSlide = false,m_bFailSlide = false,m_bSlideLock = false;
	
	/// <summary>
	/// Each label here has a BG twin in the next group. Every text assignment below copies the main
	/// label's text into its twin right after, so the two must always be updated together.
	/// </summary>
	public UILabel Boss_Att_text, Boss_Att_value,Boss_InfoText;
	public UILabel Boss_Damage_text, Boss_Damage_value;
	public UILabel Boss_health_text, Boss_health_value;
	public UILabel Leader_Contents,Leader_Skill,Leader_Tag;
	public UILabel Merc_Contents,Merc_Skill,Merc_Tag;
	public UILabel PartyTitleText;
	
	public UILabel Boss_Att_textBG, Boss_Att_valueBG,Boss_InfoTextBG;
	public UILabel Boss_Damage_textBG, Boss_Damage_valueBG;
	public UILabel Boss_health_textBG, Boss_health_valueBG;
	public UILabel Leader_ContentsBG,Leader_SkillBG,Leader_TagBG;
	public UILabel Merc_ContentsBG,Merc_SkillBG,Merc_TagBG;
	public UILabel PartyTitleTextBG;
	
	/// <summary>
	/// Page to return to when leaving through a main-menu button. SetPrePageObjPointer stores it,
	/// and NextPage sends it SetPrePageObjPointer and StartSceneInAni messages.
	/// </summary>
	GameObject mPrePageObjPointer = null;
	
	public MercenaryPanelControl MercenaryControl;
	
	/// <summary>
	/// Local x where InitPartyBoss and ResetPartyBossPanel park Bossinfo.
	/// </summary>
	public float PagePosX = 750f;
	
	public UILabel MainTitle;
	public UILabel MainTitleBG;
	
	/// <summary>
	/// Kept parallel to PartyManager's party list: thumbnail i shows party slot i, and clicking it
	/// opens that slot's hero info. SetPartyBossPanel indexes this array by the party list's count,
	/// so it needs at least that many entries.
	/// </summary>
	public HeroThumbnailControl[] HeroThumnailList;
	float m_fClickTime = 0f;
	bool m_bClick = false;
	
	/// <summary>
	/// Set while the hero info page is open, so Update stops polling thumbnails. BackHeroInfo,
	/// whose name is handed to ShowPage_HeroInfo together with this gameObject, clears it.
	/// </summary>
	bool m_bShowHeroInfo = false;
	
	/// <summary>
	/// Party index of the thumbnail last clicked. It is used to pick the hero shown on the info
	/// page.
	/// </summary>
	int m_nSelectMercIndex = -1;
	
	public GameObject LeftArrow,RightArrow,PageSpr;
	
	/// <summary>
	/// When true, NextPage fades into the game instead of leaving the panel. InitPartyBoss and
	/// ClickBack reset it to false.
	/// </summary>
	bool m_bNextPage = false;
	
	/// <summary>
	/// Lerp factor per second for the page slides. Each frame covers Time.deltaTime*SlideAniSpeed
	/// of the remaining gap, so at 60 fps and 10 that is 1/6 of the distance per frame.
	/// </summary>
	public float SlideAniSpeed = 10f;
	float m_fClickTimeLimit = 0.2f;
	
	/// <summary>
	/// In- and out-slide flags that Update advances each frame. Each one clears itself once its
	/// page snaps into its final x.
	/// </summary>
	bool m_bInPage = false;
	bool m_bOutPage = false;
	
	public Obj_FadeInOut mObj_FadeInOut;
	
	string mPageInOutAniMode;
	
	/// <summary>
	/// True when the panel was left through StartSceneOutAni and false after ClickBack. NextPage
	/// uses it to choose between showing the mercenary list and handing control back to
	/// mPrePageObjPointer.
	/// </summary>
	bool m_bMainNenuBTN = false;
	
	public UISprite BossImg;
	
	public MenuCrystalBuyPop CrystalBuyPop;
	public MenuManaRecuPop ManaRecuPop;
	
	/// <summary>
	/// Public switch. When it is set, NextPage goes to the shop menu instead of any other exit.
	/// InitPartyBoss clears it.
	/// </summary>
	public bool m_bGoBuyCrystal = false;
	public Page_CommonMenuBtnList Page_CommonBtnList;
	
	public Obj_Popup mObj_ServerCallErrorPopup;
	public Obj_Popup mObj_ServerCallEnterPopup;
	
	/// <summary>
	/// Mana from the last battle response. Receive_BattleData resets it to 0 first, fills it from
	/// mem_data.curr_mana on success, and writes it to player info only after SetMana has run.
	/// </summary>
	private int m_nCurrentMana = 0;
	
	public UILabel BossNoText;
	public UILabel BossNoTextBG;
	
	/// <summary>
	/// Chooses the request that a retry or re-login sends again: the boss request while true, the
	/// battle request while false. ShowPartyBoss sets it, and ClickEnterBattle clears it.
	/// </summary>
	bool m_bStartBossCheck = false;
	
	public Transform GameUITarget;
		
	/// <summary>
	/// m_bEnterBTNClick blocks a second battle entry while a request is in flight.
	/// m_bStartTimeOutCheck turns on the countdown in Update.
	/// </summary>
	bool m_bEnterBTNClick,m_bStartTimeOutCheck = false;
	float m_fStartTimeOutTime = 0f;
	/// <summary>
	/// Default limit in seconds. StartTimeOut overwrites it with 30 for the boss request and 60 for
	/// the battle request.
	/// </summary>
	float m_fTimeOutTimeLimit = 30f;
	
	/// <summary>
	/// Boss atlas and sprite names. They are set before the atlas download starts, because the
	/// RecvLoadBossData callback reads them once the download finishes.
	/// </summary>
	string m_sBossAtlasName = string.Empty;
	string m_sBossSprID = string.Empty;
	
	/// <summary>
	/// Index of the next enemy whose atlas the LoadResource and RecvLoadData chain handles.
	/// </summary>
	int m_nLoadResourceCount = 0;
	
	/// <summary>
	/// Atlas names already requested in the LoadResource chain, so several enemies sharing one
	/// atlas cause only one download.
	/// </summary>
	List<string> LoadResourceDummyList = new List<string>();
	
	/// <summary>
	/// Raw JSON of the last successful battle response, handed to GameManager.LoadGameUI.
	/// </summary>
	string m_strBattleData = string.Empty;
	
	/// <summary>
	/// Off-screen x where the panel and its two popups are parked while they are not in use.
	/// </summary>
	public float WaitUIPosX = 900f;
	
	void Start()
	{
	}
	
	void Update()
	{
		if(!UIManager.instance.bShowPopUp)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{	
			}
		}
		
		// Counts elapsed seconds while a request is pending. At the limit it stops the timer
		// before showing the retry popup, so the popup opens only once. For example, the 30-second
		// boss limit is hit after about 1800 frames at 60 fps.
		if(m_bStartTimeOutCheck)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
		
		if(m_bShow == true)
		{
			// Polls thumbnails only while the button is held and no hero info page is open. A
			// thumbnail whose ClickThumbnail flag is set opens the info page for the party member
			// at the same index. m_bShowHeroInfo is set first, so later frames skip the poll.
			if(!m_bClick && Input.GetMouseButton(0) && !m_bShowHeroInfo)
			{
				for(int i=0; i<HeroThumnailList.Length;i++)
				{
					// Each thumbnail object is expected to carry a ClickThumbnail component,
					// fetched here by type name.
					ClickThumbnail mClickThumbnail = HeroThumnailList[i].GetComponent("ClickThumbnail") as ClickThumbnail;
					if(mClickThumbnail.m_bClick == true)
					{
						m_nSelectMercIndex = i;
						m_bShowHeroInfo = true;
						m_bClick = false;
						m_fClickTime = 0f;
						
						List<HeroClass> tempHeroPartyList = PartyManager.instance.GetPartyList();
						
						PageManager.instance.ShowPage_HeroInfo(tempHeroPartyList[m_nSelectMercIndex],gameObject,"BackHeroInfo");
					}
				}		
			}
			
			// Any mouse release clears the click state, so a held press cannot carry over to the
			// next touch.
			if(Input.GetMouseButtonUp(0))
			{
					m_bClick = false;
					m_fClickTime = 0.0f;
			}
			
			
			// Slides Partyinfo toward x 0. Lerp only approaches its target, so the page snaps to 0
			// once it is within 2 units. For example, from 750 at 60 fps the gap shrinks by 5/6
			// each frame and drops below 2 after about 33 frames.
			if(m_bInPage)
			{	
				Partyinfo.transform.position = new Vector3(Mathf.Lerp(Partyinfo.transform.position.x,0,Time.deltaTime*SlideAniSpeed),Partyinfo.transform.position.y,Partyinfo.transform.position.z);
				if(Partyinfo.transform.position.x <= 2)
				{
					Partyinfo.transform.position = new Vector3(0,Partyinfo.transform.position.y,Partyinfo.transform.position.z);
					m_bInPage = false;
				}	
			}
			
			// Slides the page chosen by m_bShowBoss out toward x 750. It snaps to 750 once past
			// 748, and then the slide ends.
			if(m_bOutPage)
			{
				if(!m_bShowBoss)
				{
					Partyinfo.transform.position = new Vector3(Mathf.Lerp(Partyinfo.transform.position.x,750,Time.deltaTime*SlideAniSpeed),Partyinfo.transform.position.y,Partyinfo.transform.position.z);
					
					if(Partyinfo.transform.position.x >= 748)
					{
						Partyinfo.transform.position = new Vector3(750,Partyinfo.transform.position.y,Partyinfo.transform.position.z);
						m_bOutPage = false;
					}
				}
				else
				{
					Bossinfo.transform.position = new Vector3(Mathf.Lerp(Bossinfo.transform.position.x,750,Time.deltaTime*SlideAniSpeed),Bossinfo.transform.position.y,Bossinfo.transform.position.z);
					
					if(Bossinfo.transform.position.x >= 748)
					{
						Bossinfo.transform.position = new Vector3(750,Bossinfo.transform.position.y,Bossinfo.transform.position.z);
						m_bOutPage = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Return callback from the hero info page. It lets thumbnail clicks be polled again.
	/// </summary>
	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}
		
	/// <summary>
	/// Entry point when the screen opens. It clears the double-click guard and hides both popups.
	/// It also sets m_bStartBossCheck, so a re-login or retry routes to the boss request until
	/// ClickEnterBattle clears the flag.
	/// </summary>
	public void ShowPartyBoss()
	{
		gameObject.SetActiveRecursively(true);
		
		m_bEnterBTNClick = false;
		
		CrystalBuyPop.m_bShow = false;
		ManaRecuPop.m_bShow = false;
		
		m_bStartBossCheck = true;
		
		// ShowPartyBossStart runs now, so the panel appears at once, and runs again when the boss
		// response arrives with result 1 or -11. Layout, the in-animation and the title are
		// therefore applied a second time after boss data.
		ShowPartyBossStart();
		CallServer_BossData();
	}
	
	/// <summary>
	/// Registers this page with PageManager, moves the panel to x 0 and rebuilds the party view. It
	/// then plays the in-animation, parks Partyinfo at x 750 and sets m_bInPage, so Update slides
	/// the page in from there. Both popups are moved off screen to WaitUIPosX.
	/// </summary>
	private void ShowPartyBossStart()
	{
		PageManager.instance.SetNowPageName("PartyBossPanel");
		
		transform.position = new Vector3(0,transform.position.y,transform.position.z);
				
		SetPartyBossPanel();
		
		gameObject.animation.Play("PartyBossIn");		
		// SetPartyBossPanel has just put Partyinfo at local x 0. This overrides that with world x
		// 750, the starting point of the slide-in.
		Partyinfo.transform.position = new Vector3(750f,Partyinfo.transform.position.y,Partyinfo.transform.position.z);
		
		CrystalBuyPop.transform.position = new Vector3(WaitUIPosX,CrystalBuyPop.transform.position.y,CrystalBuyPop.transform.position.z);
		ManaRecuPop.transform.position = new Vector3(WaitUIPosX,ManaRecuPop.transform.position.y,ManaRecuPop.transform.position.z);
		
		m_bInPage = true;
				
		// The selected mission and quest numbers must resolve to entries, because their name keys
		// are read directly. The title is the mission name and quest name joined by " - ".
		MissionClass mSelMissionClass = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);
		QuestClass mSelQuestClass = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);
		
		PartyTitleText.text = CMData.instance.GetText(mSelMissionClass.m_nNameSQ)+ " - " + CMData.instance.GetText(mSelQuestClass.m_nNameSQ);
		PartyTitleTextBG.text = PartyTitleText.text;
		
		PageManager.instance.SetNowPageObjectPointer(gameObject);
	}
		
	/// <summary>
	/// Returns every navigation and slide flag to its default and puts the two pages at their
	/// resting positions: Bossinfo at PagePosX and Partyinfo at local x 0. It clears m_bShow, which
	/// SetPartyBossPanel then sets again.
	/// </summary>
	private void InitPartyBoss()
	{
		m_bGoBuyCrystal = false;
		
		m_bNextPage = false;
		
		m_bSlideLock = false;
		m_bFailSlide = false;
		m_bLeftSlide = false;
		m_bRightSlide = false; 
		m_bSlideAni = false;
		
		m_bShowBoss = false;
		
		m_bDrag = false;
		
		m_bMouseDownLock = false;
		m_bMouseUpLock = true;
		m_bShow = false;
		
		m_fBossinfoPosX = 0f;
		m_fPartyinfoPosX = 0f;
		
		Bossinfo.transform.localPosition = new Vector3(PagePosX,Bossinfo.transform.localPosition.y,Bossinfo.transform.localPosition.z);
		Partyinfo.transform.localPosition = new Vector3(0f,Partyinfo.transform.localPosition.y,Partyinfo.transform.localPosition.z);
	}
	
	
	/// <summary>
	/// Stores the menu key that ChangePage acts on. It must be called before StartSceneOutAni,
	/// which calls ChangePage right away.
	/// </summary>
	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}
	
	
	string mMenuName;
	
	/// <summary>
	/// Maps the stored menu key to the matching page's show call. A key that matches none of the
	/// branches does nothing.
	/// </summary>
	public void ChangePage()
	{
		if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{
			// The play menu returns to the special mission list or the normal one, depending on
			// UIManager's current-mission flag.
			if(UIManager.instance.m_bCurrentSpecialMission == true)
			{
				SpecialMissionListPanelControl.instance.ShowMission();
			}
			else
			{
				MissionListPanelControl.instance.ShowMission();
			}
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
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
		else if(mMenuName == "gomainpage_pvp")
		{
			Page_PvP.instance.ShowTitle();
		}
	}
	
	
	/// <summary>
	/// Back button: plays the out-animation and starts the out-slide. It marks the exit as not
	/// coming from the main menu, so NextPage later shows the mercenary list. It clears
	/// m_bNextPage, so no battle fade runs.
	/// </summary>
	public void ClickBack()
	{
		SoundManager.instance.PlaySound("ButtonBack",false);
		
		m_bMainNenuBTN = false;
		
		gameObject.animation.Play("PartyBossOut");
		m_bOutPage = true;
		
		m_bNextPage = false;
	}
	
	/// <summary>
	/// Brings the crystal popup from its parked x to x 0 before showing it.
	/// </summary>
	public void ShowBuyCrystalPop()
	{
		CrystalBuyPop.transform.position = new Vector3(0,CrystalBuyPop.transform.position.y,CrystalBuyPop.transform.position.z);	
		CrystalBuyPop.ShowPop();
	}
	
	/// <summary>
	/// Starts battle entry. The guard returns early while an entry is already in progress.
	/// </summary>
	public void ClickEnterBattle()
	{
		if(m_bEnterBTNClick)
		{
			return;
		}
		
		// Bottom buttons stay disabled until a response path turns them back on: -14, cancel, or
		// the game load.
		PageManager.instance.SetBottomBtn_Active(false);
		
		// Forces a blocking garbage collection before the battle data and assets are loaded.
		System.GC.Collect();
			
		m_bEnterBTNClick = true;
		// From here on, retries and re-logins repeat the battle request instead of the boss
		// request.
		m_bStartBossCheck = false;
		
		SoundManager.instance.PlaySound("ClickNormal",false);
		
		QuestClass mSelQuestClass = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);
			
		Page_StandBy.instance.Show();
		// Runs a middle login first. The server manager then calls CallServer_BattleData on this
		// gameObject by name.
		ServerManager.instance.CallServer_MiddleLogin(gameObject,"CallServer_BattleData");
	}
			
	/// <summary>
	/// Decides where control goes once the panel has left. The shop jump comes first. Next,
	/// m_bNextPage fades into the game through FadeAniEnd. Otherwise the panel is parked, and
	/// either the mercenary list or the stored previous page takes over.
	/// </summary>
	public void NextPage()
	{
		if(m_bGoBuyCrystal == true)
		{
			transform.position = new Vector3(WaitUIPosX,transform.position.y,transform.position.z);
			ResetPartyBossPanel();
			PageManager.instance.mMainBtn.BtnActive_All("gomainpage_shop");
			PageManager.instance.Click_MainBtn("gomainpage_shop");
			return;
		}
		
		if(m_bNextPage == true)
		{
			// The fade calls FadeAniEnd on this object by name when it ends.
			mObj_FadeInOut.StartFadeIn(gameObject,"FadeAniEnd");
		}
		else
		{
			transform.position = new Vector3(WaitUIPosX,transform.position.y,transform.position.z);
			ResetPartyBossPanel();
			
			if(m_bMainNenuBTN == false)
			{
				MercenaryControl.ShowMercenaryListUI();
			}
			else
			{
				// Without a stored previous page, a main-menu exit just parks the panel.
				// ChangePage has already switched pages by then.
				if(mPrePageObjPointer != null)
				{
					mPrePageObjPointer.SendMessage("SetPrePageObjPointer",gameObject);
					mPrePageObjPointer.SendMessage("StartSceneInAni");
				}
			}
		}
	}
	
	/// <summary>
	/// Fade callback: parks and resets the panel, then starts the game.
	/// </summary>
	void FadeAniEnd()
	{
		transform.position = new Vector3(WaitUIPosX,transform.position.y,transform.position.z);
		ResetPartyBossPanel();
		UIManager.instance.GameStart();
	}
	
	/// <summary>
	/// Rebuilds the party view. Every thumbnail is hidden first. Deck positions 1 to 5 are copied
	/// into party slots 0 to 4, and thumbnails are shown only for slots that hold a hero.
	/// Leader-skill labels are filled for slot 0, the leader, and slot 5, the mercenary. The party
	/// list must have at least six entries.
	/// </summary>
	public void SetPartyBossPanel()
	{
		InitPartyBoss();
		
		m_bShow = true;
		
		MainTitle.text = CMData.instance.GetText(50);
		MainTitleBG.text = MainTitle.text;
		
		PageSpr.gameObject.SetActiveRecursively(false);
		
		for(int i=0; i<HeroThumnailList.Length;i++)
		{
			HeroThumnailList[i].gameObject.SetActiveRecursively(false);
		}
	
		List<HeroClass> tempHeroPartyList = PartyManager.instance.GetPartyList();
		
		// Deck position n feeds party slot n-1. If the inventory has no hero for that deck entry,
		// the slot keeps whatever it held before.
		HeroClass tempSelectHero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(1));
		
		if(tempSelectHero != null)
		{
			tempHeroPartyList[0].SetHero(tempSelectHero);
		}
		
		tempSelectHero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(2));
		
		if(tempSelectHero != null)
		{
			tempHeroPartyList[1].SetHero(tempSelectHero);
		}
		
		tempSelectHero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(3));
		
		if(tempSelectHero != null)
		{
			tempHeroPartyList[2].SetHero(tempSelectHero);
		}
		
		tempSelectHero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(4));
		
		if(tempSelectHero != null)
		{
			tempHeroPartyList[3].SetHero(tempSelectHero);
		}
		
		tempSelectHero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(5));
		
		if(tempSelectHero != null)
		{
			tempHeroPartyList[4].SetHero(tempSelectHero);
		}

		// A nonzero m_nMyHeroSQ marks a filled slot. Battle responses set empty slots to 0, so
		// their thumbnails stay hidden.
		for(int i=0; i<tempHeroPartyList.Count;i++)
		{
			if (tempHeroPartyList[i].m_nMyHeroSQ != 0)
			{
				HeroThumnailList[i].gameObject.SetActiveRecursively(true);
				HeroThumnailList[i].SetThumnail(tempHeroPartyList[i]); 
			}   
		}
		
		// A leader skill index of 0 means no skill. Both labels then show the text with key 90061.
		if(tempHeroPartyList[0].m_nLeaderSkillIndex == 0)
		{
			Leader_Contents.text = CMData.instance.GetText(90061);
			Leader_ContentsBG.text = Leader_Contents.text;
			
			Leader_Skill.text = CMData.instance.GetText(90061);
			Leader_SkillBG.text = Leader_Skill.text;
		}
		else
		{
			SkillClass tempLeaderSkill = SkillManager.instance.GetLeaderSkill(tempHeroPartyList[0].m_nLeaderSkillIndex);
			
			Leader_Contents.text = SkillManager.instance.GetLeaderSkillContents(tempHeroPartyList[0],tempLeaderSkill);
			Leader_ContentsBG.text = Leader_Contents.text;
			
			// The skill label is text 90015, then " : ", then the skill's own name text.
			Leader_Skill.text =   CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(tempLeaderSkill.m_nSkillNameSQ); 
			Leader_SkillBG.text = Leader_Skill.text;
		}
		
		// Slot 5 drives the mercenary labels. The same slot's member code is sent with the battle
		// request.
		if(tempHeroPartyList[5].m_nLeaderSkillIndex == 0)
		{
			Merc_Contents.text = CMData.instance.GetText(90061);
			Merc_ContentsBG.text = Merc_Contents.text;
			
			Merc_Skill.text = CMData.instance.GetText(90061);
			Merc_SkillBG.text = Merc_Skill.text; 
		}
		else
		{
			SkillClass tempLeaderSkill = SkillManager.instance.GetLeaderSkill(tempHeroPartyList[5].m_nLeaderSkillIndex);
			
			Merc_Contents.text =  SkillManager.instance.GetLeaderSkillContents(tempHeroPartyList[5],tempLeaderSkill);
			Merc_ContentsBG.text = Merc_Contents.text;
				 
			Merc_Skill.text =  CMData.instance.GetText(90015) + " : " +  CMData.instance.GetText(tempLeaderSkill.m_nSkillNameSQ); 
			
			Merc_SkillBG.text = Merc_Skill.text ; 
		}
	}
	
	/// <summary>
	/// Stops both slides and clears m_bShow, so Update ignores the panel. It then puts the two
	/// pages back at their resting positions. Every exit path calls it after parking the panel.
	/// </summary>
	public void ResetPartyBossPanel()
	{
		m_bOutPage = false;
		m_bInPage = false;
	
		m_bShow = false;
		
		Bossinfo.transform.localPosition = new Vector3(PagePosX,Bossinfo.transform.localPosition.y,Bossinfo.transform.localPosition.z);
		Partyinfo.transform.localPosition = new Vector3(0f,Partyinfo.transform.localPosition.y,Partyinfo.transform.localPosition.z);
	}
	
	/// <summary>
	/// Steps through the enemy list one atlas at a time. A name already requested goes straight to
	/// RecvLoadData, and a new name is added and downloaded with RecvLoadData as the callback. Once
	/// the index reaches the enemy count, the game UI loads, and an empty list loads it at once.
	/// For example, with atlases A, B, A: A downloads, B downloads, the second A is reused, then
	/// LoadGameUI runs.
	/// </summary>
	void LoadResource()
	{
		List<HeroClass> tempEnemyList = EnemyManager.instance.GetEnemyList();
		
		if(m_nLoadResourceCount >= tempEnemyList.Count)
		{
			GameManager.instance.LoadGameUI(m_strBattleData);
		}
		else
		{		
			if(LoadResourceDummyList.Contains(tempEnemyList[m_nLoadResourceCount].m_sAtlasName))
			{
				RecvLoadData();
			}
			else
			{
				LoadResourceDummyList.Add(tempEnemyList[m_nLoadResourceCount].m_sAtlasName);
				DownLoadAssetBudle.instance.ResourceLoadAtlas(tempEnemyList[m_nLoadResourceCount].m_sAtlasName,this.gameObject,"RecvLoadData");
			}
		}
	}
		
	/// <summary>
	/// Loads the current enemy's atlas into GameManager, advances the index and re-enters
	/// LoadResource. The chain ends only when every enemy is handled. It needs the index to be
	/// below the enemy count.
	/// </summary>
	public void RecvLoadData()
	{
		List<HeroClass> tempEnemyList = EnemyManager.instance.GetEnemyList();
		
		GameManager.instance.LoadAtlas(tempEnemyList[m_nLoadResourceCount].m_sAtlasName); 
		m_nLoadResourceCount++;
		
		LoadResource();
	}
	
	/// <summary>
	/// Download callback for the boss image. It applies the atlas and sprite stored by
	/// Receive_BossData and resizes the sprite to its pixel size.
	/// </summary>
	public void RecvLoadBossData()
	{
		BossImg.atlas = GameManager.instance.LoadAtlas(m_sBossAtlasName); 
		BossImg.spriteName = m_sBossSprID;
		BossImg.MakePixelPerfect();
	}
	
	/// <summary>
	/// Starts a 30-second timeout and the standby screen. It clears the boss atlas and sprite
	/// names, so a failed lookup cannot show the previous boss.
	/// </summary>
	private void CallServer_BossData()
	{
		StartTimeOut(30f);
		Page_StandBy.instance.Show();
		
		int nMissionSQ = UIManager.instance.m_nSelectMissionNum;
		int nQuestSQ = UIManager.instance.m_nSelectQuestNum;
		
		m_sBossAtlasName = string.Empty;
		m_sBossSprID = string.Empty;
		
		ServerManager.instance.SCall_BossData(nMissionSQ,nQuestSQ,this.gameObject,"Receive_BossData");
	}
	
	/// <summary>
	/// The timer stops first, so a late timeout cannot open a popup after the reply. Result 1 shows
	/// boss data. Result -11 shows the no-boss text with placeholder values. Result 0 logs in again
	/// and then repeats the boss request, because m_bStartBossCheck is still set. Any other result,
	/// or an empty reply, opens the retry popup.
	/// </summary>
	private void Receive_BossData(string result)
	{
		StopTimeOut();
		if(result != string.Empty)
		{
			JsonData jsonResultData = JsonMapper.ToObject(result);
			if( jsonResultData["result"].ToString() == "1" )
			{
				BossNoText.gameObject.SetActiveRecursively(false);
				BossNoTextBG.gameObject.SetActiveRecursively(false);
				// The boss hero id comes from boss_data.hro_sq. If the local hero lookup fails,
				// the boss labels and image keep their earlier content, but the page is still
				// shown.
				int nBossHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["boss_data"]["hro_sq"].ToString().Trim());
				
				HeroClass bossheroClass = InventoryManager.instance.DBLoad_VirtualHero_One(nBossHeroSQ);
				
				if(bossheroClass != null)
				{
					m_sBossAtlasName = jsonResultData["boss_data"]["atlas_nm"].ToString().Trim();
					// The sprite name is the hero's id, and the atlas name comes from the
					// response.
					m_sBossSprID = bossheroClass.m_sHeroID;
					
					DownLoadAssetBudle.instance.ResourceLoadAtlas(m_sBossAtlasName,this.gameObject,"RecvLoadBossData");
					
					// The attribute code is turned into a text key by GetIntNameText and then into
					// display text.
					Boss_Att_value.text = CMData.instance.GetText(GameManager.instance.GetIntNameText(jsonResultData["boss_data"]["attr_cd_no"].ToString().Trim()));
					Boss_Damage_value.text = jsonResultData["boss_data"]["curr_atk"].ToString().Trim();
					Boss_health_value.text = jsonResultData["boss_data"]["curr_hp"].ToString().Trim();
					
					Boss_Att_valueBG.text = Boss_Att_value.text;
					Boss_Damage_valueBG.text = Boss_Damage_value.text;
					Boss_health_valueBG.text = Boss_health_value.text;
				}
												
				Page_StandBy.instance.Hide();	
				ShowPartyBossStart();
			}
			else if( jsonResultData["result"].ToString() == "-11" )
			{
				Page_StandBy.instance.Hide();
				ShowPartyBossStart();
				
				BossNoText.gameObject.SetActiveRecursively(true);
				BossNoTextBG.gameObject.SetActiveRecursively(true);
				BossImg.gameObject.SetActiveRecursively(false);
				
				Boss_Att_value.text = CMData.instance.GetText(90061);
				Boss_Damage_value.text = CMData.instance.GetText(90061);
				Boss_health_value.text = CMData.instance.GetText(90061);
				
				Boss_Att_valueBG.text = Boss_Att_value.text;
				Boss_Damage_valueBG.text = Boss_Damage_value.text;
				Boss_health_valueBG.text = Boss_health_value.text;
			}
			else if( jsonResultData["result"].ToString() == "0" )
			{
				// The standby screen stays up here. Receive_ResultLiteLogin shows it again and
				// resends the request.
				ServerManager.instance.CallServer_LiteLogin(gameObject,"Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();	
				
				// Of the popup's callback names, the last two are the retry and cancel handlers on
				// this object.
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();	
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
		}
	}
			
	
	/// <summary>
	/// Arms the timer checked in Update, with the given limit in seconds.
	/// </summary>
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = true;
	}
	
	/// <summary>
	/// Disarms the timer. Every response handler calls this before anything else.
	/// </summary>
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Timeout path: hides standby and offers the same retry and cancel choice as a failed reply.
	/// </summary>
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();	
		
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
	}
		
	/// <summary>
	/// Sends the battle request with a 60-second timeout and turns PvP mode off. A mission of type
	/// "S" uses the special-battle call, and every other type uses SCall_BattleData2. Both send the
	/// mercenary slot's member code and report to Receive_BattleData.
	/// </summary>
	public void CallServer_BattleData()
	{
		StartTimeOut(60f);
		Page_StandBy.instance.Show();
		
		int nMissionSQ = UIManager.instance.m_nSelectMissionNum;
		int nQuestSQ = UIManager.instance.m_nSelectQuestNum;
		
		List<HeroClass> tempHeroPartyList = PartyManager.instance.GetPartyList();
		
		GameManager.instance.m_bPVPMode = false;
		
		MissionClass myMission = MissionQuestManager.instance.GetMission(nMissionSQ);
		
		if(myMission.m_sType == "S")
		{
			ServerManager.instance.SCall_SpecialBattleData(nMissionSQ,nQuestSQ,tempHeroPartyList[5].m_sMemCD,this.gameObject,"Receive_BattleData");
		}
		else
		{
			ServerManager.instance.SCall_BattleData2(nMissionSQ,nQuestSQ,tempHeroPartyList[5].m_sMemCD,this.gameObject,"Receive_BattleData");
		}
	}

	
	/// <summary>
	/// Handles a PvP reply. On result 1 it fills the player's five party slots from my_deck_info
	/// and the opponent summary from en_info, updates gold and loads the game UI. Results 0, -12
	/// and others are handled like the battle reply.
	/// </summary>
	void Receive_PVPData(string result)
	{
		StopTimeOut();
		
		Debug.Log(result);
		
		if(result != string.Empty)
		{
			JsonData jsonResultData = JsonMapper.ToObject(result);
			
			if( jsonResultData["result"].ToString() == "1" )
			{
				List<HeroClass> tempHeroPartyList = PartyManager.instance.GetPartyList();
				
				// For each slot, the slot's hero id comes from my_info. The deck array is searched
				// for the first entry with the same mhro_sq, and its stats and skills are copied.
				// If the leader id is 0, slot 0 keeps its old values.
				int mLeaderSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["slot_ld_mhro_sq"].ToString().Trim());
				
			
				if(mLeaderSQ != 0)
				{	
					for(int i = 0 ; i < jsonResultData["my_deck_info"].Count; i++)
					{
						if(mLeaderSQ == CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim()))
						{
							// mhro_sq is stored as a long, although the match above compares it as
							// an int.
							tempHeroPartyList[0].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim());
							tempHeroPartyList[0].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["hro_sq"].ToString().Trim());
							
							tempHeroPartyList[0].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["curr_skl_lv"].ToString().Trim());
							
							tempHeroPartyList[0].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_hp"].ToString().Trim());
							tempHeroPartyList[0].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_atk"].ToString().Trim());
							tempHeroPartyList[0].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_heal"].ToString().Trim());
							
							tempHeroPartyList[0].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_sq"].ToString().Trim());
							tempHeroPartyList[0].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_sq"].ToString().Trim());
							
							
							if(tempHeroPartyList[0].m_nSkillIndex > 0)
							{
								// Server values for turn, type, calculation option, effect value
								// and duration are written onto the skill object that SkillManager
								// returns. Only a positive index that resolves is updated.
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[0].m_nSkillIndex);
								
								if(normalSkill != null)
								{
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());
								}
							}
							
							// Only the leader slot copies leader-skill data. Slots 1 to 4 below
							// copy only the normal skill.
							if(tempHeroPartyList[0].m_nLeaderSkillIndex > 0)
							{
								SkillClass leaderSkill = SkillManager.instance.GetLeaderSkill(tempHeroPartyList[0].m_nLeaderSkillIndex);
								
								if(leaderSkill != null)
								{
									leaderSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_turn"].ToString().Trim());
									leaderSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["ldr_skl_type"].ToString().Trim();
									leaderSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_cal_op"].ToString().Trim());
									leaderSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_efct_val"].ToString().Trim());
									leaderSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_dot_turn"].ToString().Trim());
								}
							}
							
							break;
						}
					}
				}
				
				int mA1_SQ = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["slot_mhro_2_sq"].ToString().Trim());
				
				if(mA1_SQ != 0)
				{
					for(int i = 0 ; i < jsonResultData["my_deck_info"].Count; i++)
					{
						if(mA1_SQ == CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim()))
						{
							tempHeroPartyList[1].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim());
							tempHeroPartyList[1].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["hro_sq"].ToString().Trim());
							
							tempHeroPartyList[1].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["curr_skl_lv"].ToString().Trim());
							
							tempHeroPartyList[1].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_hp"].ToString().Trim());
							tempHeroPartyList[1].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_atk"].ToString().Trim());
							tempHeroPartyList[1].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_heal"].ToString().Trim());
							
							tempHeroPartyList[1].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_sq"].ToString().Trim());
							tempHeroPartyList[1].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_sq"].ToString().Trim());
							
							
							if(tempHeroPartyList[1].m_nSkillIndex > 0)
							{
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[1].m_nSkillIndex);
								
								if(normalSkill != null)
								{
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());
								}
							}
							
							break;
						}
					}
				}
				else
				{
					// A zero slot id marks the party slot as empty, so SetPartyBossPanel hides its
					// thumbnail.
					tempHeroPartyList[1].m_nMyHeroSQ = 0;
				}
				
				
				
				int mA2_SQ = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["slot_mhro_3_sq"].ToString().Trim());
				
				if(mA2_SQ != 0)
				{
					for(int i = 0 ; i < jsonResultData["my_deck_info"].Count; i++)
					{
						if(mA2_SQ == CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim()))
						{
							tempHeroPartyList[2].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim());
							tempHeroPartyList[2].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["hro_sq"].ToString().Trim());
							
							tempHeroPartyList[2].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["curr_skl_lv"].ToString().Trim());
							
							tempHeroPartyList[2].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_hp"].ToString().Trim());
							tempHeroPartyList[2].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_atk"].ToString().Trim());
							tempHeroPartyList[2].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_heal"].ToString().Trim());
							
							tempHeroPartyList[2].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_sq"].ToString().Trim());
							tempHeroPartyList[2].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_sq"].ToString().Trim());
							
							
							if(tempHeroPartyList[2].m_nSkillIndex > 0)
							{
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[2].m_nSkillIndex);
								
								if(normalSkill != null)
								{
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());
								}
							}
							
							break;
						}
					}
				}
				else
				{
					tempHeroPartyList[2].m_nMyHeroSQ = 0;
				}
				
				int mA3_SQ = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["slot_mhro_4_sq"].ToString().Trim());
				
				if(mA3_SQ != 0)
				{
					for(int i = 0 ; i < jsonResultData["my_deck_info"].Count; i++)
					{
						if(mA3_SQ == CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim()))
						{
							tempHeroPartyList[3].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim());
							tempHeroPartyList[3].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["hro_sq"].ToString().Trim());
							
							tempHeroPartyList[3].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["curr_skl_lv"].ToString().Trim());
							
							tempHeroPartyList[3].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_hp"].ToString().Trim());
							tempHeroPartyList[3].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_atk"].ToString().Trim());
							tempHeroPartyList[3].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_heal"].ToString().Trim());
							
							tempHeroPartyList[3].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_sq"].ToString().Trim());
							tempHeroPartyList[3].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_sq"].ToString().Trim());
							
							
							if(tempHeroPartyList[3].m_nSkillIndex > 0)
							{
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[3].m_nSkillIndex);
								
								if(normalSkill != null)
								{
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());
								}
							}
							
							break;
						}
					}
				}
				else
				{
					tempHeroPartyList[3].m_nMyHeroSQ = 0;
				}
				
				int mA4_SQ = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["slot_mhro_5_sq"].ToString().Trim());
				
				if(mA4_SQ != 0)
				{
					for(int i = 0 ; i < jsonResultData["my_deck_info"].Count; i++)
					{
						if(mA4_SQ == CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim()))
						{
							tempHeroPartyList[4].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["my_deck_info"][i]["mhro_sq"].ToString().Trim());
							tempHeroPartyList[4].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["hro_sq"].ToString().Trim());
							
							tempHeroPartyList[4].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["curr_skl_lv"].ToString().Trim());
							
							tempHeroPartyList[4].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_hp"].ToString().Trim());
							tempHeroPartyList[4].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_atk"].ToString().Trim());
							tempHeroPartyList[4].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["t_heal"].ToString().Trim());
							
							tempHeroPartyList[4].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_sq"].ToString().Trim());
							tempHeroPartyList[4].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["ldr_skl_sq"].ToString().Trim());
							
							
							if(tempHeroPartyList[4].m_nSkillIndex > 0)
							{
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[4].m_nSkillIndex);
								
								if(normalSkill != null)
								{
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = jsonResultData["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());
								}
							}
							
							break;
						}
					}
				}
				else
				{
					tempHeroPartyList[4].m_nMyHeroSQ = 0;
				}
				
				//enemy
				ResultDataManager.instance.ResultCode = jsonResultData["bt_sq"].ToString().Trim();
				
				
				// Fills the opponent summary. Each of the five enemy slot ids must resolve through
				// DBLoad_VirtualHero_One, because its attribute and hero id are read directly for
				// the deck thumbnails.
				cPVPEnemyPlayer tempEnemyHeroClass = PVPEnemyManager.instance.GetPVPEnemy();
					
				tempEnemyHeroClass.m_sNickName = jsonResultData["en_info"]["mem_nnm"].ToString().Trim();
				tempEnemyHeroClass.m_nLevel = CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["mem_exp_sq"].ToString().Trim());
				tempEnemyHeroClass.m_nMainCharNB = CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["char_sq"].ToString().Trim());
				tempEnemyHeroClass.m_nAttack = CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["avr_atk"].ToString().Trim());
				tempEnemyHeroClass.m_nTotalHealth = CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["avr_hp"].ToString().Trim());
				
				HeroClass newHeroClass1 = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["slot_ld_mhro_sq"].ToString().Trim()));
				
				tempEnemyHeroClass.m_sAtt1 = newHeroClass1.m_sAtt;
				tempEnemyHeroClass.m_sDeck1Thum = newHeroClass1.m_sHeroID;
				
				HeroClass newHeroClass2 = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["slot_mhro_2_sq"].ToString().Trim()));
				
				tempEnemyHeroClass.m_sAtt2 = newHeroClass2.m_sAtt;
				tempEnemyHeroClass.m_sDeck2Thum = newHeroClass2.m_sHeroID;
				
				HeroClass newHeroClass3 = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["slot_mhro_3_sq"].ToString().Trim()));
				
				tempEnemyHeroClass.m_sAtt3 = newHeroClass3.m_sAtt;
				tempEnemyHeroClass.m_sDeck3Thum = newHeroClass3.m_sHeroID;
				
				
				HeroClass newHeroClass4 = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["slot_mhro_4_sq"].ToString().Trim()));
				
				tempEnemyHeroClass.m_sAtt4 = newHeroClass4.m_sAtt;
				tempEnemyHeroClass.m_sDeck4Thum = newHeroClass4.m_sHeroID;
				
				
				HeroClass newHeroClass5 = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsonResultData["en_info"]["slot_mhro_5_sq"].ToString().Trim()));
				
				tempEnemyHeroClass.m_sAtt5 = newHeroClass5.m_sAtt;
				tempEnemyHeroClass.m_sDeck5Thum = newHeroClass5.m_sHeroID;
				
				// Gold from my_info is written to player info, and the player panel is refreshed
				// right after.
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(jsonResultData["my_info"]["mem_gold"].ToString().Trim());
				
				PlayerPanelControl.instance.SetPlayerInfo();
				
				GameManager.instance.LoadGameUI(m_strBattleData);
			}
			else if( jsonResultData["result"].ToString() == "0" )
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject,"Receive_ResultLiteLogin");
			}
			else if(jsonResultData["result"].ToString() == "-12")
			{
				Page_StandBy.instance.Hide();
				
				// Result -12 shows the server's own err text with only a cancel callback, so no
				// retry is offered.
				mObj_ServerCallEnterPopup.ShowPopup(jsonResultData["err"].ToString().Trim(),gameObject,"","","ClickCancel_FromPopup","","");
			}
			else 
			{
				Page_StandBy.instance.Hide();	
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();	
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
		}
		
	}
	
	
	/// <summary>
	/// Handles the battle reply. The timer stops, the enter guard is released and the mana cache is
	/// cleared before the result is read. Result 1 fills all battle state and loads the game UI.
	/// Result -14 opens the mana popup. Result 0 logs in again, -12 shows the server message, and
	/// anything else offers a retry.
	/// </summary>
	private void Receive_BattleData(string result)
	{
		StopTimeOut();
		
		m_bEnterBTNClick = false;
		m_nCurrentMana = 0;
		
		if(result != string.Empty)
		{
			JsonData jsonResultData = JsonMapper.ToObject(result);
			
			if( jsonResultData["result"].ToString() == "1" )
			{
				// Hero thumbnails are cleared before the party slots are overwritten below.
				PageManager.instance.DeleteAllHeroThumbnail();
				
				// The full reply is kept, because LoadGameUI receives it unparsed.
				m_strBattleData = result;
				
				dbAccess db = dbAccess.instance;
				
				m_nCurrentMana = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["curr_mana"].ToString().Trim());
				
				
				
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["mem_crystal"].ToString().Trim());
				
				List<HeroClass> tempHeroPartyList = PartyManager.instance.GetPartyList();
			
				
				// Tutorial battle: when the option is "Y" and this is mission 1, quest 1, the
				// party comes from fixed values and not from the reply. Main character 1, 2 or 3
				// chooses slots 0 to 2. For any other value, those slots keep their current data.
				// Slots 3 to 5 are the same for every case.
				if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
				{
					if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
					{
						tempHeroPartyList[0].m_nMyHeroSQ = 1;
						tempHeroPartyList[0].m_nHeroSQ = 1;
						tempHeroPartyList[0].m_sHeroID = "F021_01_T3";
						tempHeroPartyList[0].m_nHeroNameSQ = 100000;
						tempHeroPartyList[0].m_sAtt = "F";
						tempHeroPartyList[0].m_nClassLV = 2;
						tempHeroPartyList[0].m_nSkillIndex = 1;
						tempHeroPartyList[0].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[0].m_nSkillLV = 1;
						tempHeroPartyList[0].m_nHP = 65;
						tempHeroPartyList[0].m_nATK = 42;
						tempHeroPartyList[0].m_nRecup = 11;
						tempHeroPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[1].m_nMyHeroSQ = 2;
						tempHeroPartyList[1].m_nHeroSQ = 53;
						tempHeroPartyList[1].m_sHeroID = "W001_01_T4";
						tempHeroPartyList[1].m_nHeroNameSQ = 100052;
						tempHeroPartyList[1].m_sAtt = "W";
						tempHeroPartyList[1].m_nClassLV = 1;
						tempHeroPartyList[1].m_nSkillIndex = 0;
						tempHeroPartyList[1].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[1].m_nSkillLV = 0;
						tempHeroPartyList[1].m_nHP = 71;
						tempHeroPartyList[1].m_nATK = 36;
						tempHeroPartyList[1].m_nRecup = 11;
						tempHeroPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[2].m_nMyHeroSQ = 3;
						tempHeroPartyList[2].m_nHeroSQ = 55;
						tempHeroPartyList[2].m_sHeroID = "T001_01_T4";
						tempHeroPartyList[2].m_nHeroNameSQ = 100054;
						tempHeroPartyList[2].m_sAtt = "T";
						tempHeroPartyList[2].m_nClassLV = 1;
						tempHeroPartyList[2].m_nSkillIndex = 0;
						tempHeroPartyList[2].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[2].m_nSkillLV = 0;
						tempHeroPartyList[2].m_nHP = 71;
						tempHeroPartyList[2].m_nATK = 36;
						tempHeroPartyList[2].m_nRecup = 11;
						tempHeroPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
					{
						tempHeroPartyList[0].m_nMyHeroSQ = 1;
						tempHeroPartyList[0].m_nHeroSQ = 11;
						tempHeroPartyList[0].m_sHeroID = "W023_01_T3";
						tempHeroPartyList[0].m_nHeroNameSQ = 100010;
						tempHeroPartyList[0].m_sAtt = "W";
						tempHeroPartyList[0].m_nClassLV = 2;
						tempHeroPartyList[0].m_nSkillIndex = 2;
						tempHeroPartyList[0].m_nLeaderSkillIndex = 69;
						tempHeroPartyList[0].m_nSkillLV = 1;
						tempHeroPartyList[0].m_nHP = 62;
						tempHeroPartyList[0].m_nATK = 42;
						tempHeroPartyList[0].m_nRecup = 11;
						tempHeroPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[1].m_nMyHeroSQ = 2;
						tempHeroPartyList[1].m_nHeroSQ = 51;
						tempHeroPartyList[1].m_sHeroID = "F001_01_T4";
						tempHeroPartyList[1].m_nHeroNameSQ = 100050;
						tempHeroPartyList[1].m_sAtt = "F";
						tempHeroPartyList[1].m_nClassLV = 1;
						tempHeroPartyList[1].m_nSkillIndex = 0;
						tempHeroPartyList[1].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[1].m_nSkillLV = 0;
						tempHeroPartyList[1].m_nHP = 39;
						tempHeroPartyList[1].m_nATK = 42;
						tempHeroPartyList[1].m_nRecup = 9;
						tempHeroPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[2].m_nMyHeroSQ = 3;
						tempHeroPartyList[2].m_nHeroSQ = 55;
						tempHeroPartyList[2].m_sHeroID = "T001_01_T4";
						tempHeroPartyList[2].m_nHeroNameSQ = 100054;
						tempHeroPartyList[2].m_sAtt = "T";
						tempHeroPartyList[2].m_nClassLV = 1;
						tempHeroPartyList[2].m_nSkillIndex = 0;
						tempHeroPartyList[2].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[2].m_nSkillLV = 0;
						tempHeroPartyList[2].m_nHP = 71;
						tempHeroPartyList[2].m_nATK = 36;
						tempHeroPartyList[2].m_nRecup = 11;
						tempHeroPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
					{
						tempHeroPartyList[0].m_nMyHeroSQ = 1;
						tempHeroPartyList[0].m_nHeroSQ = 178;
						tempHeroPartyList[0].m_sHeroID = "T045_01_T4";
						tempHeroPartyList[0].m_nHeroNameSQ = 100177;
						tempHeroPartyList[0].m_sAtt = "T";
						tempHeroPartyList[0].m_nClassLV = 2;
						tempHeroPartyList[0].m_nSkillIndex = 3;
						tempHeroPartyList[0].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[0].m_nSkillLV = 1;
						tempHeroPartyList[0].m_nHP = 62;
						tempHeroPartyList[0].m_nATK = 42;
						tempHeroPartyList[0].m_nRecup = 11;
						tempHeroPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[1].m_nMyHeroSQ = 2;
						tempHeroPartyList[1].m_nHeroSQ = 51;
						tempHeroPartyList[1].m_sHeroID = "F001_01_T4";
						tempHeroPartyList[1].m_nHeroNameSQ = 100050;
						tempHeroPartyList[1].m_sAtt = "F";
						tempHeroPartyList[1].m_nClassLV = 1;
						tempHeroPartyList[1].m_nSkillIndex = 0;
						tempHeroPartyList[1].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[1].m_nSkillLV = 0;
						tempHeroPartyList[1].m_nHP = 39;
						tempHeroPartyList[1].m_nATK = 42;
						tempHeroPartyList[1].m_nRecup = 9;
						tempHeroPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						tempHeroPartyList[2].m_nMyHeroSQ = 3;
						tempHeroPartyList[2].m_nHeroSQ = 53;
						tempHeroPartyList[2].m_sHeroID = "W001_01_T4";
						tempHeroPartyList[2].m_nHeroNameSQ = 100052;
						tempHeroPartyList[2].m_sAtt = "W";
						tempHeroPartyList[2].m_nClassLV = 1;
						tempHeroPartyList[2].m_nSkillIndex = 0;
						tempHeroPartyList[2].m_nLeaderSkillIndex = 0;
						tempHeroPartyList[2].m_nSkillLV = 0;
						tempHeroPartyList[2].m_nHP = 71;
						tempHeroPartyList[2].m_nATK = 36;
						tempHeroPartyList[2].m_nRecup = 11;
						tempHeroPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					
					tempHeroPartyList[3].m_nMyHeroSQ = 4;
					tempHeroPartyList[3].m_nHeroSQ = 57;
					tempHeroPartyList[3].m_sHeroID = "L001_01_T4";
					tempHeroPartyList[3].m_nHeroNameSQ = 100056;
					tempHeroPartyList[3].m_sAtt = "L";
					tempHeroPartyList[3].m_nClassLV = 1;
					tempHeroPartyList[3].m_nSkillIndex = 0;
					tempHeroPartyList[3].m_nLeaderSkillIndex = 0;
					tempHeroPartyList[3].m_nSkillLV = 0;
					tempHeroPartyList[3].m_nHP = 93;
					tempHeroPartyList[3].m_nATK = 93;
					tempHeroPartyList[3].m_nRecup = 10;
					tempHeroPartyList[3].m_sThumbnailAtlas = "ThumbnailAtlas";
						
					tempHeroPartyList[4].m_nMyHeroSQ = 4;
					tempHeroPartyList[4].m_nHeroSQ = 59;
					tempHeroPartyList[4].m_sHeroID = "D001_01_T4";
					tempHeroPartyList[4].m_nHeroNameSQ = 100058;
					tempHeroPartyList[4].m_sAtt = "D";
					tempHeroPartyList[4].m_nClassLV = 1;
					tempHeroPartyList[4].m_nSkillIndex = 0;
					tempHeroPartyList[4].m_nLeaderSkillIndex = 0;
					tempHeroPartyList[4].m_nSkillLV = 0;
					tempHeroPartyList[4].m_nHP = 41;
					tempHeroPartyList[4].m_nATK = 43;
					tempHeroPartyList[4].m_nRecup = 8;
					tempHeroPartyList[4].m_sThumbnailAtlas = "ThumbnailAtlas";
					
					tempHeroPartyList[5].m_nMyHeroSQ = 5;
					tempHeroPartyList[5].m_nHeroSQ = 1;
					tempHeroPartyList[5].m_sHeroID = "F021_01_T3";
					tempHeroPartyList[5].m_nHeroNameSQ = 100000;
					tempHeroPartyList[5].m_sAtt = "F";
					tempHeroPartyList[5].m_nClassLV = 2;
					tempHeroPartyList[5].m_nSkillIndex = 1;
					tempHeroPartyList[5].m_nLeaderSkillIndex = 0;
					tempHeroPartyList[5].m_nSkillLV = 1;
					tempHeroPartyList[5].m_nHP = 65;
					tempHeroPartyList[5].m_nATK = 42;
					tempHeroPartyList[5].m_nRecup = 11;
					// The preset mercenary carries the player's own user code as its member code.
					tempHeroPartyList[5].m_sMemCD = CMData.instance.mPlayerInfo.m_sUserCode;
					tempHeroPartyList[5].m_sThumbnailAtlas = "ThumbnailAtlas";
				}
				else
				{
					// Normal battle: each party slot is matched by its mem_data slot id against
					// fighter_data, the same way as in the PvP reply. Slot 0 also copies
					// leader-skill data, and a zero id empties slots 1 to 4.
					int mLeaderSQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());
				
					if(mLeaderSQ != 0)
					{	
						for(int i = 0 ; i < jsonResultData["fighter_data"].Count; i++)
						{
							if(mLeaderSQ == CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								tempHeroPartyList[0].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim());
								tempHeroPartyList[0].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								tempHeroPartyList[0].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								tempHeroPartyList[0].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_hp"].ToString().Trim());
								tempHeroPartyList[0].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_atk"].ToString().Trim());
								tempHeroPartyList[0].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_heal"].ToString().Trim());
								
								tempHeroPartyList[0].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								tempHeroPartyList[0].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
					
								if(tempHeroPartyList[0].m_nSkillIndex > 0)
								{
									SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[0].m_nSkillIndex);
									
									if(normalSkill != null)
									{
										normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										normalSkill.m_sSkillType = jsonResultData["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								if(tempHeroPartyList[0].m_nLeaderSkillIndex > 0)
								{
									SkillClass leaderSkill = SkillManager.instance.GetLeaderSkill(tempHeroPartyList[0].m_nLeaderSkillIndex);
									
									if(leaderSkill != null)
									{
										leaderSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_turn"].ToString().Trim());
										leaderSkill.m_sSkillType = jsonResultData["fighter_data"][i]["ldr_skl_type"].ToString().Trim();
										leaderSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_cal_op"].ToString().Trim());
										leaderSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_efct_val"].ToString().Trim());
										leaderSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					
					int mA1_SQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
					
					if(mA1_SQ != 0)
					{
						for(int i = 0 ; i < jsonResultData["fighter_data"].Count; i++)
						{
							if(mA1_SQ == CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								tempHeroPartyList[1].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim());
								tempHeroPartyList[1].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								tempHeroPartyList[1].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								tempHeroPartyList[1].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_hp"].ToString().Trim());
								tempHeroPartyList[1].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_atk"].ToString().Trim());
								tempHeroPartyList[1].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_heal"].ToString().Trim());
								
								tempHeroPartyList[1].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								tempHeroPartyList[1].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								
								if(tempHeroPartyList[1].m_nSkillIndex > 0)
								{
									SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[1].m_nSkillIndex);
									
									if(normalSkill != null)
									{
										normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										normalSkill.m_sSkillType = jsonResultData["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						tempHeroPartyList[1].m_nMyHeroSQ = 0;
					}
					
					
					
					int mA2_SQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
					
					if(mA2_SQ != 0)
					{
						for(int i = 0 ; i < jsonResultData["fighter_data"].Count; i++)
						{
							if(mA2_SQ == CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								tempHeroPartyList[2].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim());
								tempHeroPartyList[2].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								tempHeroPartyList[2].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								tempHeroPartyList[2].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_hp"].ToString().Trim());
								tempHeroPartyList[2].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_atk"].ToString().Trim());
								tempHeroPartyList[2].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_heal"].ToString().Trim());
								
								tempHeroPartyList[2].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								tempHeroPartyList[2].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								
								if(tempHeroPartyList[2].m_nSkillIndex > 0)
								{
									SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[2].m_nSkillIndex);
									
									if(normalSkill != null)
									{
										normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										normalSkill.m_sSkillType = jsonResultData["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						tempHeroPartyList[2].m_nMyHeroSQ = 0;
					}
					
					int mA3_SQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
					
					if(mA3_SQ != 0)
					{
						for(int i = 0 ; i < jsonResultData["fighter_data"].Count; i++)
						{
							if(mA3_SQ == CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								tempHeroPartyList[3].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim());
								tempHeroPartyList[3].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								tempHeroPartyList[3].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								tempHeroPartyList[3].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_hp"].ToString().Trim());
								tempHeroPartyList[3].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_atk"].ToString().Trim());
								tempHeroPartyList[3].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_heal"].ToString().Trim());
								
								tempHeroPartyList[3].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								tempHeroPartyList[3].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								
								if(tempHeroPartyList[3].m_nSkillIndex > 0)
								{
									SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[3].m_nSkillIndex);
									
									if(normalSkill != null)
									{
										normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										normalSkill.m_sSkillType = jsonResultData["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						tempHeroPartyList[3].m_nMyHeroSQ = 0;
					}
					
					int mA4_SQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
					
					if(mA4_SQ != 0)
					{
						for(int i = 0 ; i < jsonResultData["fighter_data"].Count; i++)
						{
							if(mA4_SQ == CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								tempHeroPartyList[4].m_nMyHeroSQ = CMFunction.GetJsonStringToLong(jsonResultData["fighter_data"][i]["mhro_sq"].ToString().Trim());
								tempHeroPartyList[4].m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["hro_sq"].ToString().Trim());
								
								tempHeroPartyList[4].m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["curr_skl_lv"].ToString().Trim());
								
								tempHeroPartyList[4].m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_hp"].ToString().Trim());
								tempHeroPartyList[4].m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_atk"].ToString().Trim());
								tempHeroPartyList[4].m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["t_heal"].ToString().Trim());
								
								tempHeroPartyList[4].m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_sq"].ToString().Trim());
								tempHeroPartyList[4].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["ldr_skl_sq"].ToString().Trim());
								
								
								if(tempHeroPartyList[4].m_nSkillIndex > 0)
								{
									SkillClass normalSkill = SkillManager.instance.GetNormalSkill(tempHeroPartyList[4].m_nSkillIndex);
									
									if(normalSkill != null)
									{
										normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										normalSkill.m_sSkillType = jsonResultData["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(jsonResultData["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						tempHeroPartyList[4].m_nMyHeroSQ = 0;
					}
				}
				
				// bt_uuid becomes the result code that ResultDataManager holds for this battle.
				ResultDataManager.instance.ResultCode = jsonResultData["bt_uuid"].ToString().Trim();
				
				int mSelQuest = UIManager.instance.m_nSelectQuestNum;
				
				// The selected quest object is updated in place from qst_data. Its m_nUseMana is
				// read again further down for the mana display.
				QuestClass tempQuestClass = MissionQuestManager.instance.GetQuest(mSelQuest);
				
				tempQuestClass.m_sType = jsonResultData["qst_data"]["qst_attr"].ToString().Trim();
				tempQuestClass.m_sRule = jsonResultData["qst_data"]["qst_rule_op"].ToString().Trim();
				tempQuestClass.m_nUseMana = CMFunction.GetJsonStringToInt(jsonResultData["qst_data"]["enter_mana"].ToString().Trim());
				tempQuestClass.m_nStageCount = CMFunction.GetJsonStringToInt(jsonResultData["qst_data"]["stg_cnt"].ToString().Trim());
				
				ResultDataManager.instance.m_nMercRewrdPoint = CMFunction.GetJsonStringToInt(jsonResultData["qst_data"]["hs_rewrd_point"].ToString().Trim());
				
				// The stage list is cleared and rebuilt in reply order, one StageClass per
				// stg_data entry.
				MissionQuestManager.instance.ClearStageList();
				
				for(int i = 0 ; i < jsonResultData["stg_data"].Count; i++)
				{
					StageClass tempStageClass = new StageClass();
					
					tempStageClass.m_nStageNB = CMFunction.GetJsonStringToInt(jsonResultData["stg_data"][i]["stg_no"].ToString().Trim());
					tempStageClass.m_sBoss = jsonResultData["stg_data"][i]["boss_yn"].ToString().Trim();
					tempStageClass.m_nAppearEnemy = CMFunction.GetJsonStringToInt(jsonResultData["stg_data"][i]["appr_hro_cnt"].ToString().Trim());
					tempStageClass.m_nDropGold = CMFunction.GetJsonStringToInt(jsonResultData["stg_data"][i]["drop_gold"].ToString().Trim());
					tempStageClass.m_nKillGold = CMFunction.GetJsonStringToInt(jsonResultData["stg_data"][i]["hro_kill_gold"].ToString().Trim());
					tempStageClass.m_sStageBG = jsonResultData["stg_data"][i]["stg_bg"].ToString().Trim();
										
					MissionQuestManager.instance.AddStage(tempStageClass);
				}
				
				// Each hero_data entry is parsed into a temporary HeroClass and copied onto the
				// local virtual hero with the same id. Entries with no local hero are skipped, so
				// the enemy list can be shorter than hero_data.
				EnemyManager.instance.ClearEnemyList();
				
				for(int i = 0 ; i < jsonResultData["hero_data"].Count; i++)
				{
					HeroClass newHeroClass = new HeroClass();
					
					newHeroClass.m_nStageNo = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["stg_no"].ToString().Trim());
					newHeroClass.m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["hro_sq"].ToString().Trim());
					newHeroClass.m_nLV = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["curr_lv"].ToString().Trim());
					newHeroClass.m_sDropYN = jsonResultData["hero_data"][i]["drop_state"].ToString().Trim();
					newHeroClass.m_nDropGold = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["drop_gold"].ToString().Trim());
					newHeroClass.m_sHeroID = jsonResultData["hero_data"][i]["hro_id"].ToString().Trim();
					newHeroClass.m_nHeroNameSQ = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["hro_nm_sq"].ToString().Trim());
					newHeroClass.m_sAtt = jsonResultData["hero_data"][i]["attr_cd_no"].ToString().Trim();
					newHeroClass.m_nClassLV = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["cls_lv_no"].ToString().Trim());
					newHeroClass.m_sTribeType = jsonResultData["hero_data"][i]["tribe_type_no"].ToString().Trim();
					newHeroClass.m_sTendencyType = jsonResultData["hero_data"][i]["cls_type_no"].ToString().Trim();
					newHeroClass.m_sSex = jsonResultData["hero_data"][i]["hro_sex"].ToString().Trim();
					newHeroClass.m_nEnemyATKTurn = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["atk_turn"].ToString().Trim());
					newHeroClass.m_sEnemySizeType = jsonResultData["hero_data"][i]["enmy_pos"].ToString().Trim();
					newHeroClass.m_sAtlasName = jsonResultData["hero_data"][i]["atlas_nm"].ToString().Trim();
					
					newHeroClass.m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["curr_hp"].ToString().Trim());
					newHeroClass.m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["curr_atk"].ToString().Trim());
					newHeroClass.m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["curr_heal"].ToString().Trim());
					newHeroClass.m_nDEF = CMFunction.GetJsonStringToInt(jsonResultData["hero_data"][i]["curr_def"].ToString().Trim());
					
					HeroClass virtualHeroClass = InventoryManager.instance.DBLoad_VirtualHero_One(newHeroClass.m_nHeroSQ);

					if(virtualHeroClass != null)
					{
						virtualHeroClass.m_nStageNo = newHeroClass.m_nStageNo;
						virtualHeroClass.m_nHeroSQ = newHeroClass.m_nHeroSQ;
						virtualHeroClass.m_sDropYN = newHeroClass.m_sDropYN;
						virtualHeroClass.m_nDropGold = newHeroClass.m_nDropGold;
						virtualHeroClass.m_nLV = newHeroClass.m_nLV;
						virtualHeroClass.m_sHeroID = newHeroClass.m_sHeroID;
						virtualHeroClass.m_nHeroNameSQ = newHeroClass.m_nHeroNameSQ;
						virtualHeroClass.m_sAtt = newHeroClass.m_sAtt;
						virtualHeroClass.m_nClassLV = newHeroClass.m_nClassLV;
						virtualHeroClass.m_sTribeType = newHeroClass.m_sTribeType;
						virtualHeroClass.m_sTendencyType = newHeroClass.m_sTendencyType;
						virtualHeroClass.m_sSex = newHeroClass.m_sSex;
						virtualHeroClass.m_nEnemyATKTurn = newHeroClass.m_nEnemyATKTurn;
						virtualHeroClass.m_sEnemySizeType = newHeroClass.m_sEnemySizeType;
						virtualHeroClass.m_sAtlasName = newHeroClass.m_sAtlasName;
						
						virtualHeroClass.m_nHP = newHeroClass.m_nHP;
						virtualHeroClass.m_nATK = newHeroClass.m_nATK;
						virtualHeroClass.m_nRecup = newHeroClass.m_nRecup;
						virtualHeroClass.m_nDEF = newHeroClass.m_nDEF;
						
						// In the tutorial battle, enemies are weakened with integer division: HP
						// is divided by 3 and ATK and DEF by 2. For example, HP 100 becomes 33 and
						// ATK 45 becomes 22.
						if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
						{
							virtualHeroClass.m_nHP = newHeroClass.m_nHP / 3;
							virtualHeroClass.m_nATK = newHeroClass.m_nATK / 2;
							virtualHeroClass.m_nDEF = newHeroClass.m_nDEF / 2;
						}
						
		
						EnemyManager.instance.AddEnemyList(virtualHeroClass);
					}
					else
					{
						//////////////////////////////////////////////////////////리소스가 완료되지 않은 캐릭터 ㅠㅠ
					}
				}
				
				// Both result records are reset before filling, so values from an earlier battle
				// do not survive.
				ResultDataManager.instance.m_BattleData.Init();
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount = CMFunction.GetJsonStringToInt(jsonResultData["battle_data"]["clr_qst_cnt"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_sMissionClear = jsonResultData["battle_data"]["mission_clear"].ToString().Trim();
				
				ResultDataManager.instance.m_BattleData.m_nBT_Gold = CMFunction.GetJsonStringToInt(jsonResultData["battle_data"]["bt_gold"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal = CMFunction.GetJsonStringToInt(jsonResultData["battle_data"]["bt_crystal"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Exp = CMFunction.GetJsonStringToInt(jsonResultData["battle_data"]["bt_exp"].ToString().Trim());
				
				ResultDataManager.instance.m_ResultData.Init();
				
				ResultDataManager.instance.m_ResultData.m_nFinalLV = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_exp_sq"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalExp = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_exp"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["curr_max_exp"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["max_mana"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalQuestRank = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_curr_rank"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_curr_mis"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_curr_qst"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["max_fnd_cnt"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalGold = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_gold"].ToString().Trim());;
				ResultDataManager.instance.m_ResultData.m_nFinalCrystal = CMFunction.GetJsonStringToInt(jsonResultData["mem_result_data"]["mem_crystal"].ToString().Trim());;
				
				// Drop heroes are rebuilt the same way as enemies: each thero_result_data entry is
				// copied onto its virtual hero and flagged as new. Entries that do not resolve are
				// skipped.
				ResultDataManager.instance.ClearDropHero();
				
				for(int i = 0 ; i < jsonResultData["thero_result_data"].Count; i++)
				{
					HeroClass newHeroClass = new HeroClass();
					
					newHeroClass.m_nTMP_SQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["thro_sq"].ToString().Trim());
					newHeroClass.m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["hro_sq"].ToString().Trim());
					newHeroClass.m_sHeroID = jsonResultData["thero_result_data"][i]["hro_id"].ToString().Trim();
					newHeroClass.m_sHeroName = jsonResultData["thero_result_data"][i]["hro_nm"].ToString().Trim();
					
					newHeroClass.m_sLvUpTypeNo = jsonResultData["thero_result_data"][i]["lv_up_type_no"].ToString().Trim();
					newHeroClass.m_nLV = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_lv"].ToString().Trim());
					newHeroClass.m_nMaxLV = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["max_lv"].ToString().Trim());
					newHeroClass.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_exp"].ToString().Trim());
					newHeroClass.m_nMaxExp = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["max_exp"].ToString().Trim());
					newHeroClass.m_nSkillLV = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_skl_lv"].ToString().Trim());
					newHeroClass.m_nCost = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_cost"].ToString().Trim());
					
					newHeroClass.m_nMaxSocket = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_cnt"].ToString().Trim());
					newHeroClass.m_nSocket1_HeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim());
					newHeroClass.m_nSocket2_HeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim());
					newHeroClass.m_nSocket3_HeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim());
					newHeroClass.m_nSocket4_HeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim());
					newHeroClass.m_nSocket5_HeroSQ = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim());
					
					newHeroClass.m_nSellCost = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["sell_money"].ToString().Trim());
					
					newHeroClass.m_nHP = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_hp"].ToString().Trim());
					newHeroClass.m_nATK = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_atk"].ToString().Trim());
					newHeroClass.m_nRecup = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["curr_heal"].ToString().Trim());
					
					newHeroClass.m_nAddHP = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["ad_hp"].ToString().Trim());
					newHeroClass.m_nAddATK = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["ad_atk"].ToString().Trim());
					newHeroClass.m_nAddRecup = CMFunction.GetJsonStringToInt(jsonResultData["thero_result_data"][i]["ad_heal"].ToString().Trim());
					
					HeroClass virtualHeroClass = InventoryManager.instance.DBLoad_VirtualHero_One(newHeroClass.m_nHeroSQ);
					
					if(virtualHeroClass != null)
					{
						virtualHeroClass.m_nTMP_SQ = newHeroClass.m_nTMP_SQ;
						virtualHeroClass.m_nHeroSQ = newHeroClass.m_nHeroSQ;
						virtualHeroClass.m_sHeroID = newHeroClass.m_sHeroID;
						virtualHeroClass.m_sHeroName = newHeroClass.m_sHeroName;
						
						virtualHeroClass.m_sLvUpTypeNo = newHeroClass.m_sLvUpTypeNo;
						virtualHeroClass.m_nLV = newHeroClass.m_nLV;
						virtualHeroClass.m_nMaxLV = newHeroClass.m_nMaxLV;
						virtualHeroClass.m_nCurrentExp = newHeroClass.m_nCurrentExp;
						virtualHeroClass.m_nMaxExp = newHeroClass.m_nMaxExp;
						virtualHeroClass.m_nSkillLV = newHeroClass.m_nSkillLV;
						virtualHeroClass.m_nCost = newHeroClass.m_nCost;
						
						virtualHeroClass.m_nMaxSocket = newHeroClass.m_nMaxSocket;
						virtualHeroClass.m_nSocket1_HeroSQ = newHeroClass.m_nSocket1_HeroSQ;
						virtualHeroClass.m_nSocket2_HeroSQ = newHeroClass.m_nSocket2_HeroSQ;
						virtualHeroClass.m_nSocket3_HeroSQ = newHeroClass.m_nSocket3_HeroSQ;
						virtualHeroClass.m_nSocket4_HeroSQ = newHeroClass.m_nSocket4_HeroSQ;
						virtualHeroClass.m_nSocket5_HeroSQ = newHeroClass.m_nSocket5_HeroSQ;
						
						virtualHeroClass.m_nSellCost = newHeroClass.m_nSellCost;
						
						virtualHeroClass.m_nHP = newHeroClass.m_nHP;
						virtualHeroClass.m_nATK = newHeroClass.m_nATK;
						virtualHeroClass.m_nRecup = newHeroClass.m_nRecup;
						
						virtualHeroClass.m_nAddHP = newHeroClass.m_nAddHP;
						virtualHeroClass.m_nAddATK = newHeroClass.m_nAddATK;
						virtualHeroClass.m_nAddRecup = newHeroClass.m_nAddRecup;
						
						virtualHeroClass.m_bNewHero = true;
						ResultDataManager.instance.AddDropHero(virtualHeroClass);
					}
					else
					{
						//////////////////////////////////////////////////////////리소스가 완료되지 않은 캐릭터 ㅠㅠ
					}
				}
				
				
				QuestClass tempQuestData = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);
								
				// Saves the updated quest record to the local database.
				db.BattleDataUpdate(tempQuestData);

				// The mana change time is kept in three places: ResultDataManager, the local
				// database and the player info.
				ResultDataManager.instance.m_sManaChangeDTTM = jsonResultData["mem_data"]["mana_chan_dttm"].ToString().Trim();
				
				db.UpdateUseManaChangeDTTM(ResultDataManager.instance.m_sManaChangeDTTM);
				CMData.instance.mPlayerInfo.m_ManaChangeTime = ResultDataManager.instance.m_sManaChangeDTTM;
				
				UIManager.instance.StartTimeControl();
				
				// The mana shown as spent is the event mission's enter mana when that is positive.
				// Otherwise it is the quest's enter_mana from qst_data.
				EventMissionClass tempEventMissionClass = MissionQuestManager.instance.GetEventMission(UIManager.instance.m_nSelectMissionNum);
				
				if(tempEventMissionClass != null)
				{
					if(tempEventMissionClass.m_nEnterMana > 0)
					{
						PlayerPanelControl.instance.SetMana(tempEventMissionClass.m_nEnterMana);
					}
					else
					{
						PlayerPanelControl.instance.SetMana(tempQuestData.m_nUseMana);
					}
				}
				else
				{
					PlayerPanelControl.instance.SetMana(tempQuestData.m_nUseMana);
				}
				
				// The server's current mana overwrites player info only after SetMana, and it is
				// then saved with UpdateMember_intValue.
				CMData.instance.mPlayerInfo.m_nCurrentMana = m_nCurrentMana;
				
				CMData.instance.UpdateMember_intValue("CURR_MANA",m_nCurrentMana);
				
				// Loaded atlases are released before the game UI loads from the stored reply.
				GameManager.instance.DeleteAllAtlas();
				GameManager.instance.LoadGameUI(m_strBattleData);	
			}
			else if( jsonResultData["result"].ToString() == "-14" )
			{
				// Result -14: bottom buttons are enabled again, and the mana popup is moved from
				// its parked x to the screen and filled.
				PageManager.instance.SetBottomBtn_Active(true);
				Page_StandBy.instance.Hide();
				ManaRecuPop.transform.position = new Vector3(0,ManaRecuPop.transform.position.y,ManaRecuPop.transform.position.z);
				
				ManaRecuPop.SetManaRecu();
			}
			else if( jsonResultData["result"].ToString() == "0" )
			{
				// The guard was released at the top. Setting it again keeps the enter button
				// blocked while the re-login and resend run.
				m_bEnterBTNClick = true;
				ServerManager.instance.CallServer_LiteLogin(gameObject,"Receive_ResultLiteLogin");
			}
			else if(jsonResultData["result"].ToString() == "-12")
			{
				Page_StandBy.instance.Hide();
				
				mObj_ServerCallEnterPopup.ShowPopup(jsonResultData["err"].ToString().Trim(),gameObject,"","","ClickCancel_FromPopup","","");
			}
			else 
			{
				Page_StandBy.instance.Hide();	
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();	
			
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),gameObject,"","","","ClickRetry_FromPopup","ClickCancel_FromPopup");
		}
	}
	

	/// <summary>
	/// Re-login callback. It shows standby again and resends the boss request or the battle
	/// request, depending on m_bStartBossCheck.
	/// </summary>
	private void Receive_ResultLiteLogin()
	{
		Page_StandBy.instance.Show();
		
		if(m_bStartBossCheck)
		{
			CallServer_BossData();
		}
		else
		{
			CallServer_BattleData();
		}
	}
			
	/// <summary>
	/// Retry button handler. It follows the same routing as the re-login callback.
	/// </summary>
	void ClickRetry_FromPopup()
	{
		Page_StandBy.instance.Show();
		if(m_bStartBossCheck)
		{
			CallServer_BossData();
		}
		else
		{
			CallServer_BattleData();
		}
	}
	
	/// <summary>
	/// Cancel only turns the bottom buttons back on. The panel and its data stay as they are.
	/// </summary>
	void ClickCancel_FromPopup()
	{
		PageManager.instance.SetBottomBtn_Active(true);
	}
	
	/// <summary>
	/// Stores the page that NextPage returns to after a main-menu exit.
	/// </summary>
	public void SetPrePageObjPointer(GameObject prepage)
	{
		mPrePageObjPointer = prepage;
	}
	
	
	/// <summary>
	/// Called on re-entry from another page. It only registers this page's name with PageManager
	/// again.
	/// </summary>
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName("PartyBossPanel");
	}
	
	/// <summary>
	/// Main-menu exit: starts the out-slide and out-animation and marks the exit, so NextPage uses
	/// the previous-page path. It then calls ChangePage at once with the key stored by SetMenu.
	/// </summary>
	public void StartSceneOutAni()
	{
		m_bOutPage = true;
		m_bMainNenuBTN = true;
		gameObject.animation.Play("PartyBossOut");	
		
		ChangePage();
	}
	
}

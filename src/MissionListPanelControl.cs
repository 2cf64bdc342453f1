/*
 * Shows the normal mission list as a column of pooled buttons and slides it on and off screen.
 * ShowMission requests event missions from the server, with a 30-second timeout that offers a
 * retry popup. The reply fills MissionQuestManager, and StartShowMission then lays the normal
 * missions onto pooled buttons and slides them in from the right. Leaving goes through
 * ClickSelectMissionBTN or StartSceneOutAni, which slide the buttons out to the right; ChangePage
 * then opens the menu named in mMenuName, and NextPage resets the panel and parks it off screen.
 * FixedUpdate runs the slides, which share the per-button targets in fCurrentSlidetPosX.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class MissionListPanelControl : MonoBehaviour
{
	
	public static MissionListPanelControl s_instance = null ;
	/// <summary>
	/// Lazy singleton accessor: on first use it searches the scene with FindObjectOfType, caches
	/// the result in s_instance, and only logs (returning null) when no panel exists.
	/// </summary>
	public static MissionListPanelControl instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(MissionListPanelControl) ) as MissionListPanelControl ;
				if( null == s_instance )
				{
					Debug.Log("Fail to get MissionListPanelControl Manager Instance") ;
				}
			}
			return s_instance ;
		}
	}

	/// <summary>
	/// True while the list is on screen. ShowMission returns early while it is set, so a second
	/// request cannot rebuild the list mid-display.
	/// </summary>
	bool m_bShow = false;

	/// <summary>
	/// Buttons on the current page and on the pages either side of it. All of them come from
	/// DummyBTNList, not from new instances.
	/// </summary>
	private List<MissionListBTNContorl> CurrentList = new List<MissionListBTNContorl>();
	private List<MissionListBTNContorl> PreList     = new List<MissionListBTNContorl>();
	private List<MissionListBTNContorl> NextList    = new List<MissionListBTNContorl>();

	private List<float> fCurrentStartPosX           = new List<float>();
	private List<float> fPreStartPosX               = new List<float>();
	private List<float> fNextStartPosX              = new List<float>();

	public float SlideRange = 200.0f;

	public float PagePosX        = 750.0f;
	public int   PageBTNCount    = 5;
	                                 
	public float ButtonHeight    = 130.0f;
	
	private float m_fMouseDownPosX = 0.0f;
	
	private int m_nPageNB          = 0;
	private int m_nPrePageNB       = 0;
	private int m_nNextPageNB      = 0;
	private int m_nMaxPageNB       = 0;
	
	private bool m_bDrag           = false;
	 
	/// <summary>
	/// Drag and slide lock flags. In the shown code they are only reset to their idle values.
	/// </summary>
	private bool m_bMouseUpLock    = true;
	private bool m_bMouseDownLock  = false;
	
	private bool m_bListCreate     = false;
	
	public MissionListBTNContorl MissionListBTN = null;

	/// <summary>
	/// Pool of button instances parked at DummyPos, far above the view at y 1000. Layout methods
	/// reuse these by index instead of instantiating per mission.
	/// </summary>
	private List<MissionListBTNContorl> DummyBTNList = new List<MissionListBTNContorl>();
	private Vector3 DummyPos            = new Vector3( 0, 1000, 150 );
	public int      MaxButtonDummy      = 15;
	private int     m_nDummyCount       = 0;

	private bool    m_bSlideAni         = false;

	private bool    m_bRightSlide       = false;
	private bool    m_bLeftSlide        = false;
	private bool    m_bLeftFailSlide    = false;
	private bool    m_bRightFailSlide   = false;
	private bool    m_bSlideLock        = false;
	
	public UILabel      CurrentPageText = null;
	public UILabel      PrePageText     = null;
	public UILabel      NextPageText    = null;
	public GameObject   LeftArrow       = null;
	public GameObject   RightArrow      = null;
	public GameObject   PageSpr         = null;
	
	public Vector3      TitleBarPos     = new Vector3( 0,  395, 0 );
	public Vector3      TitleLabelPos   = new Vector3( -320.0f,  395, 0 );
	public Vector3      ArrowSlidePos   = new Vector3( 0,  -440, 0 );
	                                 
	public Vector3      MissionButtonPos= new Vector3( 0,  260, 100 );
	
	public QuestPanelContol QuesPanel=null;
	

	private List<MissionClass> AllMissionList = new List<MissionClass>();
	
	// For Slide Animation
	public float SlideAniSpeed          = 10.0f;
	/// <summary>
	/// Holds one x per button slot. InitMissionList writes PageBTNCount entries, so PageBTNCount
	/// must stay at or below the array length of 9.
	/// </summary>
	private float[] fCurrentPosX        = new float[9];
	private float WaitUIPosX            = 1800.0f;
	/// <summary>
	/// Slide-animation target x for each button, index-aligned with CurrentList. FixedUpdate reads
	/// entry i for CurrentList[i], so both lists must have the same count while a slide runs.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>();

	/// <summary>
	/// Slide-in and slide-out flags, stepped in FixedUpdate and cleared there when the first button
	/// reaches its target.
	/// </summary>
	private bool m_bInPage              = false;
	private bool m_bOutPage             = false;

	/// <summary>
	/// Set when leaving through a main-menu button. NextPage then skips the quest panel and hands
	/// control back to mPrePageObjPointer.
	/// </summary>
	private bool m_bMainNenuBTN         = false;
	
	/// <summary>
	/// Chooses between the special and the normal mission panel when ChangePage handles
	/// "gomainpage_play".
	/// </summary>
	private bool      m_bClickSpecial   = false;
	public GameObject DragPanel         = null;

	public Obj_Popup mObj_ServerCallErrorPopup = null;

	public SpecialMissionListPanelControl SpecialMissionPanel;
	/// <summary>
	/// Elapsed-time accumulator for the server request. Update counts only while
	/// m_bStartTimeOutCheck is set.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30.0f;
	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck;

	/// <summary>
	/// Resets paging, drag and lock state to page 1 and empties every list. ClearList also
	/// deactivates and parks all pooled buttons, so StartShowMission calls this before
	/// SetMissionListUI fills CurrentList again.
	/// </summary>
	public void InitMissionList()
	{
		m_bClickSpecial     = false;

		m_bMouseUpLock      = true;
		m_bRightSlide       = false;
		m_bLeftSlide        = false;
		m_bSlideLock        = false;
		m_bDrag             = false;
		
		m_bMouseDownLock    = false;
	
		m_nMaxPageNB        = 0;
		m_nNextPageNB       = 0;
		m_nPrePageNB        = 0;
		m_nPageNB           = 1;
		
		m_bListCreate       = false;
	
		if( AllMissionList.Count > 0 )
		{
			AllMissionList.RemoveRange( 0, AllMissionList.Count-1 );
			
		}
		AllMissionList.Clear();	
		
		ClearList();
		
		Vector3 vPos = MissionButtonPos;
		float fPosX = vPos.x;
		float fPosY = vPos.y;

		// Every slot gets the same x from MissionButtonPos; fPosY steps down by ButtonHeight but
		// is not stored.
		for( int i=0; i<PageBTNCount; i++)
		{
			fCurrentPosX[i] = fPosX;
			fPosY= fPosY - ButtonHeight;
		}


	}

	/// <summary>
	/// Empties the three page lists, then parks and deactivates every pooled button. The pool
	/// itself keeps its instances for reuse.
	/// </summary>
	private void ClearList()
	{
		if( CurrentList.Count > 0 )
		{
			CurrentList.RemoveRange( 0, CurrentList.Count-1 );
		}
		CurrentList.Clear();
		
		if( PreList.Count > 0 )
		{
			PreList.RemoveRange( 0, PreList.Count-1 );
		}
		PreList.Clear();
		
		if( NextList.Count > 0 )
		{
			NextList.RemoveRange( 0, NextList.Count-1 );
		}
		NextList.Clear();
		
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			DummyBTNList[i].transform.position = DummyPos;
			DummyBTNList[i].gameObject.SetActiveRecursively( false );
		}
	}

	void Awake()
	{

	}


	void Start()
	{
	}
	
	void FixedUpdate()
	{
		
		if(m_bShow == true)
		{
			if(UIManager.instance.bShowPopUp==false && Input.GetKeyDown ( KeyCode.Escape))
			{
			}
			
			
			// Slide In Animation
			if(m_bInPage == true)
			{
				// Each physics step moves a button a fixed fraction of its remaining distance.
				// With SlideAniSpeed 10 and a 0.02 s step, t is 0.2, so a 750-unit gap shrinks to
				// 600, then 480, and so on.
				for(int i=0; i<CurrentList.Count; i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed),
					                                                CurrentList[i].transform.position.y,
					                                                CurrentList[i].transform.position.z);
				}
				// Buttons slide in leftward, so the slide counts as done once the first button is
				// within 2 units of its target. All buttons are then snapped exactly, and the
				// check also ends the slide for an empty list.
				if(CurrentList.Count == 0 || CurrentList[0].transform.position.x <= (fCurrentSlidetPosX[0] + 2.0f))
				{
					for(int i=0; i<CurrentList.Count; i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i],
						                                                CurrentList[i].transform.position.y,
						                                                CurrentList[i].transform.position.z);
					}
					m_bInPage = false;
				}
			}
			
			// Slide Out Animation
			if(m_bOutPage == true)
			{
				// The slide-out targets lie 750 to the right, so this loop moves the buttons
				// rightward with the same easing.
				for(int i=0; i<CurrentList.Count; i++)
				{
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed),
					                                                CurrentList[i].transform.position.y,
					                                                CurrentList[i].transform.position.z);
				}
				// Completion mirrors the slide-in: done once the first button is within 2 units
				// below its target.
				if(CurrentList.Count == 0 || CurrentList[0].transform.position.x >= (fCurrentSlidetPosX[0] - 2.0f ))
				{
					for(int i=0; i<CurrentList.Count; i++)
					{
						CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i],
						                                                CurrentList[i].transform.position.y,
						                                                CurrentList[i].transform.position.z);
					}
					m_bOutPage = false;
				}
			}
		}
	}
	
	void Update()
	{
		// StopTimeOut runs before the popup so it opens once rather than on every later frame.
		if (m_bStartTimeOutCheck) {
			m_fStartTimeOutTime += Time.deltaTime;
			if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit) {
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}

	/// <summary>
	/// Starts the request timer; Update fires RetryPopupCall once fTimeLimit seconds pass without
	/// StopTimeOut.
	/// </summary>
	void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true; 
	}	
	
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false ;
	}
	
	public void ShowIn( bool isIn ) {
	  ChangePage();
	}
	
	private string mMenuName;
	
	/// <summary>
	/// Opens the page named in mMenuName, then clears the name, so a repeated call does nothing.
	/// Names that match no branch are also simply cleared.
	/// </summary>
	public void ChangePage() {
		if( mMenuName == "gomainpage_home" ) {
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if( mMenuName == "gomainpage_play" ) {
			if(m_bClickSpecial){
				SpecialMissionListPanelControl.instance.ShowMission();
			}else{
				Debug.Log("================ show mission ==========================");
				ShowMission();
			}
		}
		else if( mMenuName == "gomainpage_hero" ) {
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if( mMenuName == "gomainpage_pvp" ) {
			Page_PvP.instance.ShowTitle();
		}
		else if( mMenuName == "gomainpage_shop" ) {
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if( mMenuName == "gomainpage_gacha" ) {
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if( mMenuName == "gomainpage_etc" ) {
			Page_ETC.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_mail" ) {
			Page_MailBox.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_friend" ) {
			Page_FriendList.instance.SetMenu( "title" );
		}
		else if( mMenuName == "BuyCrystal" ) {
			ShopCrystalBuyControl.instance.ShowShopList();
		}
		
		mMenuName = string.Empty;
	}
	
	/// <summary>
	/// Leaves for the special mission list. m_bClickSpecial is set before StartSceneOutAni, so its
	/// ChangePage call takes the special branch, and m_bMainNenuBTN stays unset.
	/// </summary>
	public void ClickSpecialNormal()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
		m_bClickSpecial = true;
		m_bShow = false;
		m_bShowIn = false;
		
		mMenuName = "gomainpage_play";
		
		StartSceneOutAni(mMenuName);
	}
	
	/// <summary>
	/// Grows the pool by nCount buttons under DragPanel, each parked at DummyPos and wired so
	/// clicks reach ClickSelectMissionBTN on this object.
	/// </summary>
	public void CreateDummyList( int nCount )
	{
		for( int i=0; i<nCount; i++ )
		{
			MissionListBTNContorl MissionList = (MissionListBTNContorl)Instantiate( MissionListBTN, DummyPos, transform.rotation );
			
			MissionList.transform.parent = DragPanel.transform;
			
			UIButtonMessage BtnMsg = MissionList.GetComponent( "UIButtonMessage" ) as UIButtonMessage;
			BtnMsg.target = this.gameObject;
			BtnMsg.functionName  = "ClickSelectMissionBTN";
			
			DummyBTNList.Add( MissionList );
		}
	}
	
	public void AddDummy(){
		MissionListBTNContorl MissionList = (MissionListBTNContorl)Instantiate( MissionListBTN, DummyPos, transform.rotation );
			
		MissionList.transform.parent = DragPanel.transform;
		
		UIButtonMessage BtnMsg = MissionList.GetComponent( "UIButtonMessage" ) as UIButtonMessage;
		BtnMsg.target = this.gameObject;
		BtnMsg.functionName  = "ClickSelectMissionBTN";
		
		DummyBTNList.Add( MissionList );
	}
	
	/// <summary>
	/// Whether a pending server reply should still open the list. Receive_EventMissionList checks
	/// it, so leaving before the reply arrives makes the reply run ChangePage instead.
	/// </summary>
	public bool m_bShowIn = false;
		
	/// <summary>
	/// Builds and slides in the list. Each button's laid-out x is saved as its slide target, then
	/// the button is pushed 750 units right, and FixedUpdate eases it back.
	/// </summary>
	void StartShowMission()
	{
		m_bMainNenuBTN = false;

		m_bShow        = true;

		dbAccess DB = dbAccess.instance;
		DB.GetMyMissionList();

		// start pos
		this.transform.position = new Vector3( 0, this.transform.position.y, this.transform.position.z );
	
		SetMissionListTitleUI();
		
		InitMissionList();
		SetMissionListUI();
		
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<CurrentList.Count; i++ ) {
			fCurrentSlidetPosX.Add ( CurrentList[i].transform.position.x );
		
			CurrentList[i].transform.position = new Vector3( CurrentList[i].transform.position.x + 750, 
					                                         CurrentList[i].transform.position.y,
					                                         CurrentList[i].transform.position.z );
		}
		
		this.gameObject.animation.Play( "MissionIn" );
		
		m_bInPage = true;
	}
	
	
	/// <summary>
	/// Entry point for showing the list. It refuses when held heroes exceed inventory capacity and
	/// when the list is already up; otherwise it marks the pending show and requests event
	/// missions, with StartShowMission running from the reply.
	/// </summary>
	public void ShowMission()
	{
		if(InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven){
			InventoryWarringPop.instance.SetInventoryWarring();
			return;
		}
		
		Debug.Log("show----------------" + m_bShow );
		if( m_bShow == true ) {	return;	}
		
		m_bShowIn = true;
		PageManager.instance.SetNowPageName( "gomainpage_play" );
		
		CallServer_EventMissionList();
	}
	
	/// <summary>
	/// Lays all normal missions into one column starting at MissionButtonPos, each ButtonHeight
	/// lower: with the defaults, y is 260, 130, 0, -130. Mission i uses pooled button i, so the
	/// pool must hold at least as many buttons as missions. Entries with m_nMIS_SQ 0 leave their
	/// button hidden and leave no vertical gap.
	/// </summary>
	void SetMissionListUI()
	{
		AllMissionList.Clear();	
		MissionQuestManager.instance.GetNormalMissionList( AllMissionList );
		
		Vector3 vPos = MissionButtonPos;
		float fPosX = vPos.x;
		float fPosY = vPos.y;
		
		for( int i=0; i<AllMissionList.Count; i++ )
		{
			if( AllMissionList[i].m_nMIS_SQ != 0 )
			{
				DummyBTNList[i].gameObject.SetActiveRecursively( true );
				DummyBTNList[i].transform.position = new Vector3( fPosX, fPosY, vPos.z );
				UIButtonMessage BtnMsg = DummyBTNList[i].GetComponent( "UIButtonMessage" ) as UIButtonMessage;
				BtnMsg.target = this.gameObject;
				BtnMsg.functionName  = "ClickSelectMissionBTN";
				// The button name carries the mission number; ClickSelectMissionBTN parses it back
				// with int.Parse.
				DummyBTNList[i].name = AllMissionList[i].m_nMIS_SQ.ToString();
				
				DummyBTNList[i].SetMission( AllMissionList[i] );
				
				
				// Dragging is enabled only when more than 5 missions exist. This value is fixed
				// and not tied to PageBTNCount.
				if( AllMissionList.Count <= 5 ) {
					UIDragPanelContents drag = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
						drag.enabled = false;
				}
				else {
					UIDragPanelContents drag = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
						drag.enabled = true;
				}
				
				CurrentList.Add( DummyBTNList[i] );
				
				fPosY= fPosY - ButtonHeight;
			}
		}
	}
	
	void SetMissionListTitleUI()
	{
	}
	
	/// <summary>
	/// Stops any running slide and parks every pooled button at DummyPos, leaving each button's
	/// active state unchanged.
	/// </summary>
	public void ResetMissionListTitleUI()
	{
		m_bOutPage = false;
		m_bInPage = false;
		
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			DummyBTNList[i].transform.position = DummyPos;
		}
	}
	
	/// <summary>
	/// Ignored while a drag is in progress so a drag release is not taken as a selection. It stores
	/// the mission number parsed from the button name, then starts the 750-unit slide-out.
	/// </summary>
	public void ClickSelectMissionBTN( GameObject obj )
	{

		if( m_bDrag == true ){
			return;
		}

		m_bMainNenuBTN = false;
		
		SoundManager.instance.PlaySound("ClickNormal",false);
		
		int selectIDX = int.Parse(obj.gameObject.name);
		UIManager.instance.m_nSelectMissionNum = selectIDX;
		
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<CurrentList.Count; i++ )
		{
			fCurrentSlidetPosX.Add ( CurrentList[i].transform.position.x + 750);
		}
		
		m_bOutPage = true;
		
		this.gameObject.animation.Play("MissionOut");
	}
	
	/// <summary>
	/// Tears the list down after leaving: the quest panel opens only for a normal mission pick, the
	/// panel moves to WaitUIPosX, and clearing m_bShow lets ShowMission run again. After a
	/// main-menu exit, the previous page object gets this object as its back pointer and starts its
	/// own slide-in.
	/// </summary>
	public void NextPage()
	{
		if( m_bMainNenuBTN == false && m_bClickSpecial == false)
		{
			QuesPanel.SetQuestPanelUI();
		}
		
		InitMissionList();
		ResetMissionListTitleUI();
		
		// for remake
		m_bShow = false;
		this.transform.position = new Vector3( WaitUIPosX, this.transform.position.y, this.transform.position.z );
		
		if( m_bMainNenuBTN == true && mPrePageObjPointer != null ) {
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
	}
	
	/// <summary>
	/// Fills list with one page of buttons, taken from the pool in order through m_nDummyCount,
	/// which the caller resets first. An nIndex of 1 shifts the column right by PagePosX and 2
	/// shifts it left; any other value, such as 0, leaves it centred.
	/// </summary>
	void SetMissionPageList( int nPageIndex, List<MissionListBTNContorl> list, int nIndex )
	{
		int nMaxCount = 0;
		Vector3 vPos = MissionButtonPos;
		
		if( nPageIndex == 1 )
		{
			float PageFixPosX = 0.0f;
			if( nIndex == 1 )
			{
				PageFixPosX = PagePosX;
			}
			else if( nIndex == 2 )
			{
				PageFixPosX = -PagePosX;
			}
			
			float fPosX = vPos.x + PageFixPosX;
			float fPosY = vPos.y;
			
			// Page 1 takes the first min(PageBTNCount, count) missions.
			if( AllMissionList.Count > (PageBTNCount - 1) )
			{
				nMaxCount = PageBTNCount;
			}
			else
			{
				nMaxCount = AllMissionList.Count;
			}
			
			for( int i=0; i<nMaxCount; i++ )
			{
				
				if( AllMissionList[i].m_nMIS_SQ != 0 )
				{
					DummyBTNList[m_nDummyCount].gameObject.SetActiveRecursively( true );
					DummyBTNList[m_nDummyCount].transform.position = new Vector3( fPosX, fPosY, vPos.z );
					
					UIButtonMessage BtnMsg = DummyBTNList[m_nDummyCount].GetComponent( "UIButtonMessage" ) as UIButtonMessage;
					BtnMsg.target = this.gameObject;
					BtnMsg.functionName  = "ClickSelectMissionBTN";
					DummyBTNList[m_nDummyCount].name = AllMissionList[i].m_nMIS_SQ.ToString();
					
					DummyBTNList[m_nDummyCount].SetMission( AllMissionList[i] );
					
					list.Add( DummyBTNList[m_nDummyCount] );
					
					m_nDummyCount++;
					fPosY= fPosY - ButtonHeight;
				}
			}
		}
		else
		{
			// Later pages start at (page - 1) × PageBTNCount. The last page takes the remainder,
			// with zero meaning a full page: for 12 missions and 5 per page, page 3 covers indices
			// 10 and 11, and for 10 missions, page 2 covers indices 5 to 9.
			nMaxCount = ((nPageIndex * PageBTNCount) - PageBTNCount);
			
			int nCount = 0;
			if( nPageIndex != m_nMaxPageNB )
			{
				nCount = PageBTNCount;
			}
			else
			{
				nCount = (AllMissionList.Count - PageBTNCount) % PageBTNCount;
				if( nCount == 0 )
				{
					nCount = PageBTNCount;
				}
			}
			
			float PageFixPosX = 0.0f;
			if( nIndex == 1 )
			{
				PageFixPosX = PagePosX;
			}
			else if( nIndex == 2 )
			{
				PageFixPosX = -PagePosX;
			}
			
			float fPosX = vPos.x + PageFixPosX;
			float fPosY = vPos.y;
			
			for( int i=nMaxCount; i<(nCount + nMaxCount); i++ )
			{
				
				if( AllMissionList[i].m_nMIS_SQ != 0 )
				{
					DummyBTNList[m_nDummyCount].gameObject.SetActiveRecursively( true );
					DummyBTNList[m_nDummyCount].transform.position = new Vector3( fPosX, fPosY, vPos.z );
					UIButtonMessage BtnMsg = DummyBTNList[m_nDummyCount].GetComponent( "UIButtonMessage" ) as UIButtonMessage;
					BtnMsg.target = this.gameObject;
					BtnMsg.functionName  = "ClickSelectMissionBTN";
					DummyBTNList[m_nDummyCount].name = AllMissionList[i].m_nMIS_SQ.ToString();
					
					DummyBTNList[m_nDummyCount].SetMission( AllMissionList[i] );
					
					list.Add( DummyBTNList[m_nDummyCount] );
					
					m_nDummyCount++;
					fPosY= fPosY - ButtonHeight;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds the current, next and previous pages around m_nPageNB and records their starting x
	/// positions.
	/// </summary>
	void SetMissionListChangePage()
	{
	
		m_bSlideLock = false;
		m_bMouseDownLock = false;
		m_bMouseUpLock = true;
		m_bDrag = false;
		m_bListCreate = true;
		
		// Page numbers wrap around: with 3 pages, page 1 has 3 before it and 2 after it, and page
		// 3 has 2 before it and 1 after it. With fewer than 2 pages, both neighbours keep their
		// previous values.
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
		 
		CurrentPageText.text  = m_nPageNB.ToString();
		PrePageText.text      = m_nPrePageNB.ToString();
		NextPageText.text     = m_nNextPageNB.ToString();
		
		ClearList();
		
		// The current page fills first, so it takes the lowest pool indices, followed by the next
		// page and then the previous page.
		m_nDummyCount = 0;
		SetMissionPageList( m_nPageNB, CurrentList, 0 );
		SetMissionPageList( m_nNextPageNB, NextList, 1 );
		SetMissionPageList( m_nPrePageNB, PreList, 2 );
		
		fCurrentStartPosX.Clear();
		fPreStartPosX.Clear();
		fNextStartPosX.Clear();
		
		for( int i=0; i<CurrentList.Count; i++ )
		{
			fCurrentStartPosX.Add( CurrentList[i].transform.position.x );
		}
		
		for( int i=0; i<PreList.Count; i++ )
		{
			fPreStartPosX.Add( PreList[i].transform.position.x );
		}
		
		for( int i=0; i<NextList.Count; i++ )
		{
			fNextStartPosX.Add( NextList[i].transform.position.x );
		}
		
		m_bListCreate = false;
	}

	/// <summary>
	/// Hides this list's state flags and shows the special mission panel directly, without the
	/// slide-out.
	/// </summary>
	private void ShowSpecialMission(){
		m_bShow = false;
		m_bShowIn = false;
		
		SpecialMissionPanel.ShowMission();
	}
	
	
	
	/// <summary>
	/// Removes the standby screen and offers retry or cancel. The retry handler re-sends the event
	/// mission request.
	/// </summary>
	private void RetryPopupCall()
	{	
		Page_StandBy.instance.Hide();
		
		//  서버 에러. 다시 시도 하시겠습니까?
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), 
		                                      this.gameObject , string.Empty, string.Empty, string.Empty , "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
	}
	
	// Server Call
	private void CallServer_EventMissionList() {
	
		// Arms a 30-second timeout and shows the standby screen before the request, so both are
		// undone in Receive_EventMissionList or by the timeout.
		StartTimeOut( 30.0f );
		
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_EventMissionList( this.gameObject, "Receive_EventMissionList" );
	}
	
	/// <summary>
	/// Handles the event mission reply. A result of "1" replaces the stored event missions and
	/// builds the list, "0" logs in again and then repeats the request, any other value shows the
	/// retry popup, and an empty reply shows the list without event data.
	/// </summary>
	private void Receive_EventMissionList( string result )
	{
		StopTimeOut();
		
		Page_StandBy.instance.Hide();
		
		
		// The user already left while waiting, so only the pending page switch is done.
		if( m_bShowIn == false ) {
			if( mMenuName != string.Empty ) {
				ChangePage();
			}
			return;
		}
		
		if( result != string.Empty ) {
			JsonData jsonData = LitJson.JsonMapper.ToObject( result );
			if( jsonData[ "result" ].ToString() == "1" )
			{
				// 기존 데이터 비우기
				// 있는것만 넣기
				
				if( jsonData[ "evt_array" ].ToString() != string.Empty ) {
					MissionQuestManager.instance.ClearEventMission();
					for( int i = 0 ; i < jsonData[ "evt_array" ].Count ; i ++ ) {
						EventMissionClass data = new EventMissionClass();
						
						data.m_nMisSQ               = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "mis_sq" ].ToString().Trim() );
						data.m_nEvt_nm_sq           = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_nm_sq" ].ToString().Trim() );
						data.m_nEvt_Crystal         = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_crystal" ].ToString().Trim() );
						data.m_nEvt_Gold            = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_gold" ].ToString().Trim() );
						data.m_nEnterMana           = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "enter_mana" ].ToString().Trim() );
						data.m_nEvt_gold_rate       = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_gold_rate" ].ToString().Trim() );
						data.m_nEvt_exp_rate        = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_exp_rate" ].ToString().Trim() );
						data.m_nEvt_drop_rate       = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "evt_drop_rate" ].ToString().Trim() );
						data.m_sRule                = jsonData[ "evt_array" ][i][ "evt_rule" ].ToString().Trim();
						data.m_nRemain_time         = CMFunction.GetJsonStringToInt( jsonData[ "evt_array" ][i][ "remain_time" ].ToString().Trim() );
						data.m_sEndTime             = jsonData[ "evt_array" ][i][ "end_dttm" ].ToString().Trim();
						data.m_sRemain_cd           = jsonData[ "evt_array" ][i][ "remain_cd" ].ToString().Trim();
						MissionQuestManager.instance.AddEventMission( data );
					}
				}

				StartShowMission();
			}
			else if( jsonData[ "result" ].ToString() == "0" )
			{
				// 세션키가 유효하지 않습니다. 다시 접속하세요

				ServerManager.instance.CallServer_LiteLogin(  this.gameObject, "Receive_ResultLiteLogin" );
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), 
				                                     this.gameObject , string.Empty, string.Empty, string.Empty , "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			StartShowMission();
		}
		
	}
	
	/// <summary>
	/// Callback after the lite login; it repeats the event mission request with the refreshed
	/// session.
	/// </summary>
	public void Receive_ResultLiteLogin()
	{
		CallServer_EventMissionList();
	}
	
	private void ClickRetry_FromPopup()
	{
		CallServer_EventMissionList();
	}
	
	private void ClickCancel_FromPopup()
	{
	}
	
	
	/// <summary>
	/// Stores the page to return to; NextPage uses it after a main-menu exit.
	/// </summary>
	public void SetPrePageObjPointer( GameObject prepage ) {
		mPrePageObjPointer = prepage;
	}
	
	private GameObject mPrePageObjPointer;
					                                           
	 public void StartSceneInAni() {
	}
	
	/// <summary>
	/// Slides the buttons out 750 units to the right and records the destination page. It then
	/// calls ChangePage at once, so the next page opens while this one is still moving. Clearing
	/// m_bShowIn makes a late server reply skip building the list.
	/// </summary>
	public void StartSceneOutAni( string pagename ) {
	
		
		mMenuName = pagename;

		
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<CurrentList.Count; i++ )
		{
			fCurrentSlidetPosX.Add ( CurrentList[i].transform.position.x + 750);
		}

		m_bOutPage = true;
		if(m_bClickSpecial == false)
		{
			m_bMainNenuBTN = true;
		}
		
		this.gameObject.animation.Play("MissionOut");
		m_bShow = false;
		m_bShowIn = false;
		
		Debug.Log("StartSceneOutAni ==> " + m_bShowIn);
		
		if( mMenuName != string.Empty ) {
			ChangePage();
		}
	}
}

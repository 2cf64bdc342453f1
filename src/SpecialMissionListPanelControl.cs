/*
 * Drives the special-mission list panel. ShowMission requests the special-mission list and then
 * the event-mission list from the server and stores both through MissionQuestManager;
 * StartShowMission then lays out pooled buttons and slides them in. Buttons come from a pool of
 * clones parked at DummyPos, and SetMissionListUI activates one per special mission that matches a
 * loaded mission and appends it to CurrentList. FixedUpdate eases CurrentList toward the targets
 * in fCurrentSlidetPosX while m_bInPage or m_bOutPage is set, and leaving leads either to a
 * selected mission or, through mMenuName and ChangePage, to another page. Each server call starts
 * a timeout polled in Update that opens a retry popup, and m_bRecvSpecial records which of the two
 * calls a retry or re-login must repeat.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class SpecialMissionListPanelControl : MonoBehaviour
{
	static public SpecialMissionListPanelControl s_instance = null; 	
	/// <summary>
	/// Lazily finds the scene's panel with FindObjectOfType on first access and caches it; if none
	/// exists it logs and returns null, so callers get null rather than an exception.
	/// </summary>
	static public SpecialMissionListPanelControl instance { 
		get { 
			if (null == s_instance) { 
				s_instance = (SpecialMissionListPanelControl)FindObjectOfType(typeof(SpecialMissionListPanelControl));
				if (null == s_instance) {
					Debug.Log("Fail to get SpecialMissionListPanelControl Manager Instance");
				}
			} 
			return s_instance;
		}
	}
	
	#region MissionList

	/// <summary>
	/// True while the list is shown; ShowMission returns early while it is set, and FixedUpdate
	/// only animates while it is true.
	/// </summary>
	private bool m_bShow = false;
	private float m_fMouseDownPosX;
	
	/// <summary>
	/// Entries are references to buttons from DummyBTNList, in display order; fCurrentSlidetPosX is
	/// indexed in parallel with this list.
	/// </summary>
	private List<MissionListBTNContorl> CurrentList = new List<MissionListBTNContorl>(); // 현재 보여지는 버튼 리스트
	private List<float> fCurrentStartPosX = new List<float>();	//	슬라이드로 들어갈때 시작 포지션
	
	public int PageBTNCount = 5;	//	한번에 보여줄 버튼
	public float ButtonHeight = 130f; // 각각 버튼의 높이

	/// <summary>
	/// Filled by CreateDummyList and AddDummy; ClearList and ResetMissionListTitleUI park these
	/// buttons at DummyPos instead of destroying them.
	/// </summary>
	private List<MissionListBTNContorl> DummyBTNList = new List<MissionListBTNContorl>(); // 더미 버튼 리스트
	private Vector3 DummyPos = new Vector3(0,1000f,150); // 더미 버튼 위치

	public int MaxButtonDummy = 15;	//	버튼 최대 생성 가능수, 조정 가능

	
	//	현재 미션 타이틀 관련
	public Vector3 TitleBarPos = new Vector3(0, 395f, 0);	//	미션 타이틀 막대기
	public Vector3 TitleLabelPos = new Vector3(-320f, 395f, 0);	//	미션 타이틀 글자
	
	/// <summary>
	/// Position of the top button; each later button sits ButtonHeight lower, e.g. with the
	/// defaults the third button is at y = 260 - 2 * 130 = 0.
	/// </summary>
	public Vector3 MissionButtonPos = new Vector3(0, 260f, 100f);	//	들어갈 버튼 포지션 위치

	private List<MissionClass> AllMissionList = new List<MissionClass>();
	/// <summary>
	/// InitMissionList writes MissionButtonPos.x into the first PageBTNCount slots.
	/// </summary>
	private float[] fCurrentPosX = new float[9];
	
	/// <summary>
	/// Set by StartShowMission; FixedUpdate clears it once the first button is within 2 units of
	/// its target.
	/// </summary>
	private bool m_bInPage = false;
	/// <summary>
	/// Set by ClickSelectMissionBTN and StartSceneOutAni; FixedUpdate clears it the same way as
	/// m_bInPage.
	/// </summary>
	private bool m_bOutPage = false;

	//	페이지 대기 위치 값
	private float WaitUIPosX = 1800f;	//	안보이는 위치
	
	/// <summary>
	/// Rebuilt before every slide so its indices line up with CurrentList.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>(); //슬라이드에서 각 버튼의 포지션 값 넣어두는 리스트
	
	
	/// <summary>
	/// True when leaving through a main menu key without a special click; NextPage then skips the
	/// quest panel and hands control to mPrePageObjPointer.
	/// </summary>
	private bool m_bMainNenuBTN = false;


	public float SlideAniSpeed = 10f;	//	슬라이드 에니 스피드 
	
	/// <summary>
	/// Set from MissionQuestManager.m_listSpecialMission after a successful special reply;
	/// SetMissionListUI reads it from the last entry down.
	/// </summary>
	private List<SpecialMissionClass> SPMission = new List<SpecialMissionClass>(); //	특수 미션 리스트
	/// <summary>
	/// It selects which request Receive_ResultLiteLogin and ClickRetry_FromPopup send again.
	/// </summary>
	private bool m_bRecvSpecial = false;	//	지금 스페셜 참조 중인지 결정하는 변수

	private float m_fStartTimeOutTime = 0f;
	private bool m_bStartTimeOutCheck = false;
	/// <summary>
	/// Overwritten by StartTimeOut; both server calls pass 30 seconds.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30f;

	public GameObject DragPanel;
	
	public MissionListBTNContorl MissionListBTN;
	public Obj_Popup mObj_ServerCallErrorPopup;
	
	private int m_nDummyCount = 0;

	
	/// <summary>
	/// When set, ChangePage opens MissionListPanelControl's list for the play key and NextPage
	/// skips the quest panel.
	/// </summary>
	private bool m_bClickSpecial = false;	//	기간 한정 미션 선택했는지 노멀을 선택했는지?
	/// <summary>
	/// Number of buttons placed by SetMissionListUI, reset by InitMissionList; FixedUpdate only
	/// finishes a slide while it is above zero.
	/// </summary>
	private int m_nSPMissionCount = 0;
	
	public QuestPanelContol QuesPanel;
	public MissionListPanelControl NormalMissionPanel;
	private GameObject mPrePageObjPointer = null;
	/// <summary>
	/// Page key consumed by ChangePage and cleared to empty after each dispatch, so a late server
	/// reply only switches page when a key is still pending.
	/// </summary>
	private string mMenuName;
	
	/// <summary>
	/// True from ShowMission until the panel leaves; both receive handlers check it and skip
	/// drawing the list when it is false.
	/// </summary>
	public bool m_bShowIn = false;
	
	

	

	/// <summary>
	/// Resets per-show state and parks the pool; it must run before SetMissionListUI, which only
	/// appends to CurrentList and increments m_nSPMissionCount.
	/// </summary>
	public void InitMissionList()
	{
		m_nSPMissionCount = 0;
		m_bClickSpecial = false;
		m_bRecvSpecial = false;
		m_bShow = false;
		
		if( AllMissionList.Count > 0 )
		{
			AllMissionList.RemoveRange( 0, AllMissionList.Count - 1);
		}
		AllMissionList.Clear();

		ClearList();
		
		Vector3 vMisPos = MissionButtonPos;
		float fMisX = vMisPos.x;
		float fMisY = vMisPos.y;
				
		// Only x is stored; fMisY is stepped down per slot but not kept.
		for( int i = 0 ; i < PageBTNCount ; i++ )
		{
			fCurrentPosX[i] = fMisX;
			
			
			fMisY -= ButtonHeight;
		}
	}

	/// <summary>
	/// Empties CurrentList and moves every pooled button to DummyPos and deactivates it, so buttons
	/// from an earlier show cannot stay visible.
	/// </summary>
	private void ClearList()
	{
		if(CurrentList.Count > 0 )
		{
			CurrentList.RemoveRange(0, CurrentList.Count - 1);
		}
		CurrentList.Clear();
		
		for( int i = 0 ; i < DummyBTNList.Count ; i++)
		{
			DummyBTNList[i].transform.position = DummyPos;
			DummyBTNList[i].gameObject.SetActiveRecursively(false);
		}
	}
	

	void Awake()
	{
		
		
	}
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Each tick moves every button a fraction Time.deltaTime * SlideAniSpeed of its remaining x
	/// distance; with speed 10 and a 0.02 s step about 20% of the gap closes per tick.
	/// </summary>
	void FixedUpdate()
	{
		
		if( m_bShow )
		{
			if( !UIManager.instance.bShowPopUp && Input.GetKeyDown(KeyCode.Escape) )
			{
			}
			
			
			//In
			if( m_bInPage)
			{
				
				for (int i = 0; i < CurrentList.Count ; i++)
				{
					
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				
				// The finish check reads CurrentList[0], so it only runs when buttons were placed;
				// the in-slide approaches from the right, so arrival is x <= target + 2.
				if( m_nSPMissionCount > 0 )
				{
					if( CurrentList[0] != null )
					{
						// Snapping every button to its exact target ends the slide; Lerp alone
						// would only approach the target without reaching it.
						if( CurrentList[0].transform.position.x <= (fCurrentSlidetPosX[0] + 2f) )
						{
							for (int i = 0; i < CurrentList.Count ; i++)
							{
								
								CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
							}
							
							m_bInPage = false;
						}
					}
				}
				
			}
			//나가는 애니
			if( m_bOutPage)
			{
				
				for (int i = 0; i < CurrentList.Count ; i++)
				{
					
					CurrentList[i].transform.position = new Vector3(Mathf.Lerp(CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed), CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
				}
				

				if( m_nSPMissionCount > 0 )
				{
					if( CurrentList[0] != null )
					{
						// Out-slide targets lie 750 to the right, so arrival is x >= target - 2.
						if( CurrentList[0].transform.position.x >= (fCurrentSlidetPosX[0] - 2f) )
						{
							for (int i = 0; i < CurrentList.Count ; i++)
							{
								
								CurrentList[i].transform.position = new Vector3(fCurrentSlidetPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
							}

							m_bOutPage = false;
						}
					}
				}
				
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Accumulates frame time while a request is pending; the timer is stopped before the popup
		// opens so the popup appears once.
		if (m_bStartTimeOutCheck) {
			m_fStartTimeOutTime = m_fStartTimeOutTime + Time.deltaTime;
			
			if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit) {
				StopTimeOut();
				RetryPopupCall();
			}	
		}
	}
	
	private void StartTimeOut(float fTimeLimit) {
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = true;
	}
	
	private void StopTimeOut() {
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// isIn is not used; this forwards to ChangePage, which acts on whatever key mMenuName holds.
	/// </summary>
	public void ShowIn(bool isIn)
	{
		ChangePage();
	}
	
	
	public void ChangePage()
	{ 
		// Dispatches on the pending page key to that page's show method; an empty or unknown key
		// only gets cleared.
		if( mMenuName == "gomainpage_home" )
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if( mMenuName == "gomainpage_play" )
		{
			// For the play key, m_bClickSpecial picks MissionListPanelControl's list instead of
			// this panel.
			if( !m_bClickSpecial )
			{
				ShowMission();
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
		else if( mMenuName == "gomainpage_pvp" )
		{
			Page_PvP.instance.ShowTitle();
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
		else if ( mMenuName == "BuyCrystal" )
		{
			ShopCrystalBuyControl.instance.ShowShopList();
		}
		
		// Cleared so a later server reply's mMenuName check does not switch pages a second time.
		mMenuName = string.Empty;
	}
	
	////////////////////////////////////
	////	미션 선택
	////////////////////////////////////	
	public void ClickSpecialNormal()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);	//	클릭할시 단추 누르는 소리

		// Clearing m_bShow and m_bShowIn and setting m_bClickSpecial make StartSceneOutAni slide
		// this list out and ChangePage open MissionListPanelControl's list.
		UIManager.instance.m_bCurrentSpecialMission = false;
		m_bClickSpecial = true;
		m_bShow = false;
		m_bShowIn = false;
		mMenuName = "gomainpage_play";
		
		StartSceneOutAni( mMenuName );

	}
	
	private void ShowNormalMission()
	{
		m_bShowIn = false;
		
		NormalMissionPanel.ShowMission();
	}
	
	/// <summary>
	/// Creates nCount pooled buttons under DragPanel, parked at DummyPos, each wired through
	/// UIButtonMessage to call ClickSelectMissionBTN here; SetMissionListUI indexes this pool by
	/// special-mission position, so it needs at least that many buttons.
	/// </summary>
	public void CreateDummyList(int nCount)
	{
		for( int i = 0 ; i < nCount ; i++ )
		{
			MissionListBTNContorl Mission_nClone = (MissionListBTNContorl)Instantiate(MissionListBTN,DummyPos, transform.rotation);
			Mission_nClone.transform.parent = DragPanel.transform;
			
			UIButtonMessage BTN_msgClone = Mission_nClone.gameObject.GetComponent("UIButtonMessage") as UIButtonMessage;
	        BTN_msgClone.target = gameObject;
	        BTN_msgClone.functionName = "ClickSelectMissionBTN";
			
			DummyBTNList.Add(Mission_nClone);
		}

	}
	
	/// <summary>
	/// Adds one pooled button, wired the same way as in CreateDummyList.
	/// </summary>
	public void AddDummy()
	{
			MissionListBTNContorl Mission_nClone = (MissionListBTNContorl)Instantiate(MissionListBTN,DummyPos, transform.rotation);
			Mission_nClone.transform.parent = DragPanel.transform;
			
			UIButtonMessage BTN_msgClone = Mission_nClone.gameObject.GetComponent("UIButtonMessage") as UIButtonMessage;
	        BTN_msgClone.target = gameObject;
	        BTN_msgClone.functionName = "ClickSelectMissionBTN";
			
			DummyBTNList.Add(Mission_nClone);
	}
	
	private void StartShowMission()
	{
		//	현재 메인 메뉴 버튼에서 누른 것이 아닐 경우
		m_bMainNenuBTN = false;				
		// Brings the panel back to x = 0 from where NextPage parked it.
		transform.position = new Vector3(0,transform.position.y,transform.position.z);
		
		SetMissionListTitleUI();
		
		InitMissionList();
		
		m_bShow = true;
	
		SetMissionListUI();
		
		// Buttons are first laid out at their final spots, which are then recorded as targets;
		// e.g. a button at x = 0 gets target 0 and moves to x = 750, and FixedUpdate eases it
		// back.
		if( SPMission.Count != 0 && m_nSPMissionCount > 0 )
		{
			fCurrentSlidetPosX.Clear();
			for( int i = 0 ; i < CurrentList.Count ; i++ )
			{
				fCurrentSlidetPosX.Add( CurrentList[i].transform.position.x );
				CurrentList[i].transform.position = new Vector3(CurrentList[i].transform.position.x + 750f, CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
			}
		}
		
		//	나오면서 애니
		gameObject.animation.Play("MissionIn");
		m_bInPage = true;
	}
	
	/// <summary>
	/// Refuses to open when held heroes exceed the inventory limit and ignores repeat calls while
	/// shown; otherwise it starts the two-step fetch, and the list is drawn only after both
	/// replies.
	/// </summary>
	public void ShowMission()
	{
		// 여기서 인벤토리 초과했나 체크
		if (InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven) {
			InventoryWarringPop.instance.SetInventoryWarring();
			return;
		}
		
		if (m_bShow) {
			return;
		}
		
		m_bShowIn = true;
		
		PageManager.instance.SetNowPageName( "gomainpage_play" );
		
		CallServer_SpecialMissionList();
	}
	
	/// <summary>
	/// Pairs each special mission with the loaded mission of the same number and fills pooled
	/// button j for it, walking SPMission from the end; with specials [A, B, C] all matched, button
	/// 0 shows C at y = 260, button 1 B at 130, button 2 A at 0, and y only steps down on a match.
	/// </summary>
	private void SetMissionListUI()
	{
		AllMissionList.Clear();
		MissionQuestManager.instance.GetSpecialMissionList(AllMissionList);
		
		Vector3 vMisPos = MissionButtonPos;
		float fMisX = vMisPos.x;
		float fMisY = vMisPos.y;
	
		if( SPMission.Count == 0 ) {
			// 보여줄 것이 없어
			return;
		}
		
		int nCount = SPMission.Count -1;
		for( int j = 0 ; j < SPMission.Count ; j++ ) 
		{
			for( int i = 0 ; i < AllMissionList.Count ; i++)
			{
				
				// Entries numbered 0 are skipped as empty.
				if( AllMissionList[i].m_nMIS_SQ != 0 )	//	빈 미션 검사
				{
					// 지정한 미션과 버튼에 들어갈 미션과 인덱스 비교
					if( SPMission[(nCount-j)].m_nMisSQ == AllMissionList[i].m_nMIS_SQ )
					{
						DummyBTNList[j].gameObject.SetActiveRecursively(true);
						DummyBTNList[j].transform.position = new Vector3(fMisX,fMisY,vMisPos.z);
					
						UIButtonMessage BTN_msgClone = DummyBTNList[j].gameObject.GetComponent("UIButtonMessage") as UIButtonMessage;
						BTN_msgClone.target = gameObject;
						BTN_msgClone.functionName = "ClickSelectMissionBTN";
					
						// The name carries the mission number as text; ClickSelectMissionBTN
						// parses it back with int.Parse, so it must stay numeric.
						DummyBTNList[j].name = AllMissionList[i].m_nMIS_SQ.ToString();
					
						DummyBTNList[j].SetMission(AllMissionList[i]);
						
						
						//	버튼이 5개가 안되면 드래그 꺼버림
						if( SPMission.Count <= 5)
						{
							// Five or fewer specials turn dragging off on each button; six or more
							// leave it on so the list can scroll.
							UIDragPanelContents BTN_drag = DummyBTNList[j].gameObject.GetComponent("UIDragPanelContents") as UIDragPanelContents;
							BTN_drag.enabled = false;
						}
						else
						{
							UIDragPanelContents BTN_drag = DummyBTNList[j].gameObject.GetComponent("UIDragPanelContents") as UIDragPanelContents;
							BTN_drag.enabled = true;
						}
						CurrentList.Add(DummyBTNList[j]);
						fMisY -= ButtonHeight;
						
						// FixedUpdate's slide completion depends on this count being above zero.
						m_nSPMissionCount++;
				
					}
				}
			}
		}
	}
	private void SetMissionListTitleUI()
	{
	}
	
	/// <summary>
	/// Stops both slides and parks every pooled button at DummyPos without deactivating it.
	/// </summary>
	public void ResetMissionListTitleUI()
	{
		m_bOutPage = false;
		m_bInPage = false;
	
		for( int i = 0 ; i < DummyBTNList.Count ; i++ ) //	스테이지 리스트 초기화
		{
			DummyBTNList[i].transform.position = DummyPos;
		}
	}
	
	
	
	////////////////////////////////////
	////	미션 선택
	////////////////////////////////////
	
	public void ClickSelectMissionBTN( GameObject obj )
	{
		//	현재 메인 메뉴 버튼에서 누른 것이 아닐 경우
		m_bMainNenuBTN = false;
		
		SoundManager.instance.PlaySound("ClickNormal", false);	//	클릭할시 단추 누르는 소리

		// The button name holds the mission number written by SetMissionListUI; it is stored on
		// UIManager.
		int nMissionNum = int.Parse( obj.gameObject.name );

		UIManager.instance.m_nSelectMissionNum = nMissionNum;
		
		// Targets 750 to the right make FixedUpdate slide the list out while MissionOut plays.
		fCurrentSlidetPosX.Clear();
		for( int i = 0 ; i < CurrentList.Count ; i++ )
		{
			fCurrentSlidetPosX.Add( CurrentList[i].transform.position.x + 750f );
		}
		
		m_bOutPage = true;
		
		gameObject.animation.Play("MissionOut");
		
	}
	/// <summary>
	/// Shows the quest panel only after a mission pick, resets the list, moves the panel to
	/// WaitUIPosX, and after a main-menu exit tells the previous page to take over via SendMessage.
	/// </summary>
	public void NextPage()
	{
		//	퀘스트 리스트 보여줌
		if( !m_bMainNenuBTN && !m_bClickSpecial )
		{
			QuesPanel.SetQuestPanelUI();
		}
		
		InitMissionList();
		ResetMissionListTitleUI();	//	타이틀 이동 리셋
		
		transform.position = new Vector3(WaitUIPosX,transform.position.y,transform.position.z);

		if( m_bMainNenuBTN && mPrePageObjPointer != null ) {
			mPrePageObjPointer.SendMessage("SetPrePageObjPointer",gameObject);
			
			mPrePageObjPointer.SendMessage("StartSceneInAni");
		}
	}
	
	

	///////////////////////////////////////////////
	//   팝업 골뱅이 예외처리
	///////////////////////////////////////////////	
	
	private void RetryPopupCall() {
		
		// The popup's buttons call ClickRetry_FromPopup or ClickCancel_FromPopup on this object.
		Page_StandBy.instance.Hide();
		
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
	}
	
	//////////////////////////////////////////////
	//   특수 미션 리스트 받기
	////////////////////////////////////////////// 
	private void CallServer_SpecialMissionList() {
		// First request of the chain; setting m_bRecvSpecial makes a retry or re-login send this
		// call again.
		m_bRecvSpecial = true;
		StartTimeOut(30f);
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_SpecialMissionList( gameObject, "Receive_SpecialMissionList" );
	}
	
	//////////////////////////////////////////////
	//   이벤트 미션 리스트 받기
	////////////////////////////////////////////// 
	private void CallServer_EventMissionList() {
		// Second request; clearing m_bRecvSpecial makes a retry send only this event call again.
		m_bRecvSpecial = false;
		StartTimeOut(30f);
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_EventMissionList( gameObject, "Receive_EventMissionList");
	}
	
	/// <summary>
	/// A reply after leaving only flushes a pending page switch; result "1" stores the specials and
	/// chains the event request, "0" triggers a lite login whose callback resends, and anything
	/// else or an empty body shows the retry popup.
	/// </summary>
	private void Receive_SpecialMissionList(string result) {
		
		StopTimeOut();
		
		Page_StandBy.instance.Hide();
		
		if( !m_bShowIn )
		{
			if( mMenuName != string.Empty )
			{
				ChangePage();
			}
			return;
		}
		
		if( result != string.Empty ) {
			JsonData jsonStageInfo = JsonMapper.ToObject( result );
			
			if( jsonStageInfo["result"].ToString() == "1" ) 
			{
				// An empty smis_array keeps the manager's earlier specials; only a non-empty array
				// replaces them.
				if( jsonStageInfo["smis_array"].ToString() != string.Empty ) 
				{
					MissionQuestManager.instance.ClearSpecialMission();	//기존 특수 미션 삭제
					// 여러개일수 있어
					for( int i = 0 ; i < jsonStageInfo["smis_array"].Count ; i++ ) {
						
						SpecialMissionClass tempSpecialInfo = new SpecialMissionClass();
						tempSpecialInfo.m_nMisSQ = CMFunction.GetJsonStringToInt( jsonStageInfo["smis_array"][i]["mis_sq"].ToString().Trim() );
						tempSpecialInfo.m_sCurrTime = jsonStageInfo["smis_array"][i]["curr_time"].ToString().Trim();
						tempSpecialInfo.m_sOpenTime = jsonStageInfo["smis_array"][i]["open_tm"].ToString().Trim();
						tempSpecialInfo.m_sCloseTime = jsonStageInfo["smis_array"][i]["close_tm"].ToString().Trim();
						tempSpecialInfo.m_nRemain_time = CMFunction.GetJsonStringToInt( jsonStageInfo["smis_array"][i]["remain_time"].ToString().Trim() );
						tempSpecialInfo.m_sRemain_cd = jsonStageInfo["smis_array"][i]["remain_cd"].ToString().Trim();

						MissionQuestManager.instance.AddSpecialMission( tempSpecialInfo );
					}
				}
				
				UIManager.instance.m_bCurrentSpecialMission = true;
				SPMission = MissionQuestManager.instance.m_listSpecialMission;
				
				CallServer_EventMissionList();
			}
			else if( jsonStageInfo["result"].ToString() == "0" ) {
				ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ResultLiteLogin" );
			}			
			else {

				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}
		}
		else {

			Page_StandBy.instance.Hide();
			
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
		}
	}

	/// <summary>
	/// Same pattern as the special reply, but success ends in StartShowMission, and an empty body
	/// also goes to StartShowMission instead of the popup.
	/// </summary>
	private void Receive_EventMissionList(string result) {
		
		Page_StandBy.instance.Hide();
		
		StopTimeOut();
		
		if( !m_bShowIn )
		{
			if( mMenuName != string.Empty )
			{
				ChangePage();
			}
			return;
		}
		
		if( result != string.Empty ) {
			JsonData jsonStageInfo = JsonMapper.ToObject( result );
			
			if( jsonStageInfo["result"].ToString() == "1" ) 
			{
				// An empty evt_array keeps the manager's earlier event missions.
				if( jsonStageInfo["evt_array"].ToString() != string.Empty ) 
				{
					MissionQuestManager.instance.ClearEventMission();	//기존 이벤트 미션 삭제
					// 여러개일수 있어
					for( int i = 0 ; i < jsonStageInfo["evt_array"].Count ; i++ ) {
						
						EventMissionClass tempEventInfo = new EventMissionClass();
						tempEventInfo.m_nMisSQ = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["mis_sq"].ToString().Trim() );
						tempEventInfo.m_nEvt_nm_sq = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_nm_sq"].ToString().Trim() );
						tempEventInfo.m_nEvt_Crystal = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_crystal"].ToString().Trim() );
						tempEventInfo.m_nEvt_Gold = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_gold"].ToString().Trim() );
						tempEventInfo.m_nEnterMana = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["enter_mana"].ToString().Trim() );
						tempEventInfo.m_nEvt_gold_rate = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_gold_rate"].ToString().Trim() );
						tempEventInfo.m_nEvt_exp_rate = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_exp_rate"].ToString().Trim() );
						tempEventInfo.m_nEvt_drop_rate = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["evt_drop_rate"].ToString().Trim() );
						tempEventInfo.m_sRule = jsonStageInfo["evt_array"][i]["evt_rule"].ToString().Trim();
						tempEventInfo.m_nRemain_time = CMFunction.GetJsonStringToInt( jsonStageInfo["evt_array"][i]["remain_time"].ToString().Trim() );
						tempEventInfo.m_sEndTime = jsonStageInfo["evt_array"][i]["end_dttm"].ToString().Trim();
						tempEventInfo.m_sRemain_cd = jsonStageInfo["evt_array"][i]["remain_cd"].ToString().Trim();

						MissionQuestManager.instance.AddEventMission( tempEventInfo );
					}
				}
				
				Page_StandBy.instance.Hide();
				
				StartShowMission();
			}
			else if( jsonStageInfo["result"].ToString() == "0" ) {
				ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ResultLiteLogin" );
			}	
			else {

				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}
		}
		else {

			Page_StandBy.instance.Hide();

			StartShowMission();

		}
	}
	
	// 로그인해서 받아옴
	public void Receive_ResultLiteLogin() {

		// m_bRecvSpecial is true while the special-mission request is the pending one, so the
		// request that was pending is the one sent again.
		if( !m_bRecvSpecial )
		{
			CallServer_EventMissionList();
		}
		else
		{
			CallServer_SpecialMissionList();
		}
	}
	
	/// <summary>
	/// Sends the pending request again, choosing it as the re-login handler does.
	/// </summary>
	private void ClickRetry_FromPopup() {
		
		if( !m_bRecvSpecial )
		{
			CallServer_EventMissionList();
		}
		else
		{
			CallServer_SpecialMissionList();
		}
	}
	
	private void ClickCancel_FromPopup() {

	}
	
	// 이전 페이지 포인터 가져오기
	public void SetPrePageObjPointer( GameObject prepage )
	{
		// Stores the page NextPage hands control to after a main-menu exit.
		mPrePageObjPointer = prepage;
	}
	

	
	public void StartSceneInAni()
	{
		// Registers this object as the current page with PageManager.
		PageManager.instance.SetNowPageObjectPointer( gameObject );

	}
	
	/// <summary>
	/// Records slide-out targets 750 to the right, flags a main-menu exit unless a special click is
	/// in progress, plays MissionOut, and calls ChangePage right away when a key is set, so the
	/// next page opens while this list is still sliding.
	/// </summary>
	public void StartSceneOutAni( string pagename )
	{
		mMenuName = pagename;
		
		fCurrentSlidetPosX.Clear();
		for( int i = 0 ; i < CurrentList.Count ; i++ )
		{
			fCurrentSlidetPosX.Add( CurrentList[i].transform.position.x + 750f );
		}
		
		m_bOutPage = true;
		

		
		if( !m_bClickSpecial )
		{
			m_bMainNenuBTN = true;
		}
		
		gameObject.animation.Play("MissionOut");
		
		m_bShow = false;
		// Clearing m_bShowIn makes a server reply still in flight skip drawing the list.
		m_bShowIn = false;
		
		if( mMenuName != string.Empty )
		{
			ChangePage();
		}
	}
	
	#endregion
}

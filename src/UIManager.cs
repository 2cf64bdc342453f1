/*
 * Moves the player between battles and the lobby menu, counts down mana regeneration, and requests
 * and loads the tutorial battle. Methods that leave a battle (QuickGame, ShowResult, PVPGameEnd)
 * set a flag and start an asynchronous load of MenuScene. Update checks that load every frame and,
 * once it is done, builds the PVP tab, the quick mission menu or the result page. Update also
 * advances a request timeout and counts down to the next mana point against the shared end time,
 * which SetEndTime and StartTimeControl set. Server replies come back through method names passed
 * as strings. Receive_TutoBattleData parses the battle JSON into party, stage, enemy and result
 * data, then LoadResource and RecvLoadData load each enemy atlas in turn before the game UI is
 * loaded.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Awake keeps this component alive across scene loads, so its flags and its pending AsyncOperation
/// survive the switch to MenuScene that Update is waiting on.
/// </summary>
public class UIManager : MonoBehaviour {
	
	/// <summary>
	/// Found by name in GameStart and moved to x = 0 when a battle starts.
	/// </summary>
	private GameObject GameUI = null;
	
	/// <summary>
	/// Values count up from Main = 0 in declaration order, and the trailing numbers mark where each
	/// group starts: Mission_Main is 1, Hero_Main 8, Shop_Main 14, Gacha_Main 18, Friend_Main 20
	/// and ETC_Main 22.
	/// </summary>
	public enum State
	{
		Main = 0,
		
		Mission_Main,	//1
		Mission_Story_List,
		Mission_Event_List,
		Mission_Battle_List,
		Mission_Quest_List,
		Mission_Mercenary_List,
		Mission_PartyBoss,

		Hero_Main, //8
		Hero_PartyCom,
		Hero_LevelUp,
		Hero_Enchant,
		Hero_Evolution,
		Hero_MyInven,
		
		Shop_Main, //14
		Shop_BuyCrystal,
		Shop_ManaRecu,
		Shop_InvenEctend,
		
		Gacha_Main, //18
		Gacha_Event,
		
		Friend_Main, //20
		Friend_Friend_List,

		ETC_Main, //22
		ETC_Notice,
		ETC_HeroDic,
		ETC_Option,
		ETC_Information,
		
		/// <summary>
		/// Takes the next value after ETC_Information, which is 27.
		/// </summary>
		Info_Pop,
	};
	
	/// <summary>
	/// Set by GameStart and cleared by every battle exit. While it is true, Update keeps granting
	/// mana but stops pushing the timer and the mana value to the player panel.
	/// </summary>
	private bool 		m_bMainGameStart = false;
	public 	float WaitUIPosX = 900f;
	
	private bool		m_bShowPopup = false;
	
	/// <summary>
	/// Set by QuickGame outside PVP mode and sent to the server by CallServer_ResultFailData after
	/// the quick menu is built. GameStart clears it at the start of each battle.
	/// </summary>
	private string 		m_sResultFailCD = string.Empty;
	
	/// <summary>
	/// Selected mission and quest for the next battle. GoMercenaryList copies them from the
	/// player's clear progress, CallServer_TutoBattleData forces both to 1, and
	/// Receive_TutoBattleData reads them to pick the quest record and to decide whether the
	/// tutorial party is used.
	/// </summary>
	public int			m_nSelectMissionNum = 0;
	public int			m_nSelectQuestNum = 0;
	public int			m_nSelectMerceNum = 0;
	public bool			m_bCurrentSpecialMission= false;
	
	private bool		m_bFirstStartMove = false;
	public bool			m_bEnterShop		= false;
	
	/// <summary>
	/// Each panel is looked up by GameObject name the first time it is needed and then kept here.
	/// </summary>
	public SpecialMissionListPanelControl	SpecialMissionPan = null;
	public MercenaryPanelControl			MercenaryPan = null;
	
	//(Manager2Func=>RetryTimerSet)
	private float		m_fStartTimeOutTime = 0f;
	/// <summary>
	/// While this is true, Update adds frame time to m_fStartTimeOutTime. When the sum reaches
	/// m_fTimeOutTimeLimit, Update disarms the timeout and shows the retry popup.
	/// </summary>
	private bool		m_bStartTimeOutCheck= false;
	/// <summary>
	/// A default only. StartTimeOut replaces it with its argument, so a tutorial battle request
	/// waits 60 seconds.
	/// </summary>
	private float		m_fTimeOutTimeLimit = 30f; //second
	
	//Manager3Func=>ReceiveData_LoadBattleData
	private string			m_strBattleData = string.Empty; 
	
	/// <summary>
	/// Index into the enemy list for the atlas now being loaded. LoadResource and RecvLoadData
	/// advance it one enemy at a time.
	/// </summary>
	private int 		m_nLoadResourceCount = 0;
	/// <summary>
	/// Atlas names already requested in the current load pass, so an atlas that several enemies
	/// share is downloaded only once.
	/// </summary>
	private List<string>	LoadResourceDummyList = new List<string>();
	
	
	/// <summary>
	/// Retry/cancel popup used for failed server calls. Receive_TutoBattleData looks it up by name
	/// if it has not been assigned.
	/// </summary>
	public Obj_Popup		mObj_ServerCallErrorPopup = null;	
	
	/************************************************/
	/* SingleTon																
	/*----------------------------------------------*/	
	
	public static UIManager s_instance = null;
	/// <summary>
	/// Lazily finds the first loaded UIManager with FindObjectOfType and caches it. If none exists,
	/// it logs and returns null, and the next access searches again.
	/// </summary>
	public static UIManager instance
	{
		get
		{
			if(null == s_instance)
			{
				s_instance = GameObject.FindObjectOfType(typeof(UIManager)) as UIManager;
				
				if(null == s_instance)
				{
					Debug.Log("Fail to get UIManager Manager Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	/// <summary>
	/// Read-only view of whether a battle is running, as set by GameStart and the exit methods.
	/// </summary>
	public bool bMainGameStart
	{
		get{
			return m_bMainGameStart;		
		}
	}		
	
	public bool bShowPopUp
	{
		get{ return m_bShowPopup;		}
		set{ m_bShowPopup = value;		}
	}
	
	/// <summary>
	/// Without DontDestroyOnLoad this object would be destroyed by the LoadLevelAsync calls it
	/// makes itself, and the Update polling that finishes the menu setup would never run.
	/// </summary>
	void Awake() 
	{
		DontDestroyOnLoad(this);
	}
	
	void Start () 
	{
		
	}
	
	/// <summary>
	/// Login object handed to TutoAutoEnter and stored here.
	/// </summary>
	private GameObject			mLoginGameOBJ;
	public Transform			GameUITarget;

	/// <summary>
	/// Shared by all three scene-load paths. Whichever of the m_bCreateLoadScene, m_bCreateMenuUI
	/// or m_bClearResouce flags is set decides what Update does once isDone turns true.
	/// </summary>
	private AsyncOperation asyncOperation = null;
	
	/// <summary>
	/// Local wall-clock time at which the next mana point is granted. Update counts down against
	/// it.
	/// </summary>
	private DateTime	end;
	/// <summary>
	/// Reset to zero each time Update grants a mana point.
	/// </summary>
	public float		m_fCount = 0f;
	/// <summary>
	/// Sign of the server clock offset: true when the server time passed to SyncServerTime was
	/// ahead of the local clock.
	/// </summary>
	private bool		m_bPlusTime = false;
	/// <summary>
	/// Size of that offset in DateTime ticks of 100 nanoseconds. It is always non-negative, and
	/// m_bPlusTime carries the direction.
	/// </summary>
	private long		DummyTimeTick = 0;
	/// <summary>
	/// Mana points added each time the countdown expires.
	/// </summary>
	private int			m_nIncManaCount = 1;
	
    /// <summary>
    /// Runs three independent checks every frame, in this order: the request timeout, the three
    /// scene-load flags, and mana regeneration.
    /// </summary>
    void Update()
	{
		if( m_bStartTimeOutCheck )
		{
			// Time.deltaTime is scaled by Time.timeScale, so the timeout counts game time. With
			// timeScale at 0 it never expires.
			m_fStartTimeOutTime += Time.deltaTime;
			
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				// Disarms before showing the popup; otherwise the popup would be raised again on
				// every following frame.
				StopTimeOut();
				RetryPopupCall();
			}
		}
		
		 //Make Menu UI
		if( m_bCreateLoadScene )
		{
			// When this load finishes, CreateMenuScene starts a second MenuScene load and sets
			// m_bCreateMenuUI, so the next block finishes the work on a later frame.
			if( asyncOperation != null && asyncOperation.isDone )
			{
				// Clears the finished operation before building the menu, so no other flag reads
				// the same completed load.
				asyncOperation = null;
				m_bCreateLoadScene = false;
				CreateMenuScene();	
			}
		}
		
		//Make Menu UI
		if( m_bCreateMenuUI )
		{
			if( asyncOperation != null && asyncOperation.isDone )
			{
				asyncOperation = null;
				
				m_bCreateMenuUI = false;
				
				// PVP mode takes priority over m_bResult. The flag is cleared here so the next
				// ordinary battle exit lands on the quick menu and not the PVP tab.
				if( m_bPVPMode )
				{
					m_bPVPMode = false;
					GoPVPList();
				}
				else 
				if( !m_bResult )
				{
					QuickMenuUI();
				}
				else
				{
					ResultMenuUI();	
				}
			}
		}
		
		//Make Menu UI
		if( m_bClearResouce )
		{
			// Unlike the other two branches, this one leaves asyncOperation set. CreateMenuScene
			// replaces it with a new load, so the next check waits on that load instead.
			if( asyncOperation != null && asyncOperation.isDone )
			{
				m_bClearResouce = false;	
				CreateMenuScene();
			}
		}
		
		
		// Mana regeneration runs only outside loading scenes, only once player info exists, and
		// only while current mana is below the maximum.
		if( !GameManager.instance.m_bLoadingScene )
		{
			if( CMData.instance != null && CMData.instance.mPlayerInfo != null )
			{
				if( CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana )
				{
					// ts is the time left until end. tsZero is the difference of two successive
					// DateTime.Now reads, which is zero or a few ticks below zero, and serves as
					// the threshold.
					TimeSpan ts = end.Subtract(DateTime.Now);
					var tsZero = DateTime.Now.Subtract(DateTime.Now);
					
					// Time is still left, so only the display changes. Minutes and Seconds are the
					// components of the span, so 4 minutes 5 seconds left shows "4" and "5" with
					// no zero padding.
					if( ts.CompareTo(tsZero) > 0 )
					{		
						if( PlayerPanelControl.instance != null && !m_bMainGameStart )
						{
							PlayerPanelControl.instance.SetGameTimer( ts.Minutes.ToString(), ts.Seconds.ToString() );
						}
					}
					else
					{
						// The countdown has expired: grant mana, clamped so it never exceeds the
						// maximum.
						m_fCount = 0f;
						int nOverMana = 0;
						// nOverMana is the part of the increment that would pass the cap. With an
						// increment of 3, current 28 and max 30, nOverMana is 1 and 2 is added,
						// giving 30. With the increment of 1, the clamp is 0 whenever this branch
						// runs, because current is already below max.
						if( CMData.instance.mPlayerInfo.m_nCurrentMana + m_nIncManaCount > CMData.instance.mPlayerInfo.m_nMaxMana )
						{
							nOverMana = CMData.instance.mPlayerInfo.m_nCurrentMana + m_nIncManaCount - CMData.instance.mPlayerInfo.m_nMaxMana;
						}
						
						// Computed before the add so the panel shows the same value that is stored
						// in player info.
						int	nViewCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana + (m_nIncManaCount - nOverMana);
						
						CMData.instance.mPlayerInfo.m_nCurrentMana += (m_nIncManaCount - nOverMana);
						if( PlayerPanelControl.instance != null && !m_bMainGameStart )
						{
							PlayerPanelControl.instance.SetManaValue( nViewCurrentMana.ToString() );
						}
						
						// If mana is still below max, the next point is due 10 minutes from now.
						// Otherwise the timer is hidden and the outer check stops this block until
						// mana drops again.
						if( CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana )
						{	
							TimeSpan otsth = new TimeSpan(0, 10, 0);  
							end = DateTime.Now.Add( otsth ); 
						}
						else
						{
							if( PlayerPanelControl.instance != null && !m_bMainGameStart )
							{
								PlayerPanelControl.instance.HideTimer();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts a full 10-minute countdown from the current local time.
	/// </summary>
	public void SetEndTime()
	{
		TimeSpan otsth = new TimeSpan(0, 10, 0);  
		end = DateTime.Now.Add( otsth ); 
	}
	
	/// <summary>
	/// Records the offset between the server's clock and the local clock, which StartTimeControl
	/// later applies. DateTime.Parse uses the current culture's formats and throws FormatException
	/// on a string it cannot read.
	/// </summary>
	public void SyncServerTime( string servertime )
	{
		DateTime StartTime;
		DateTime FinalTime;

		StartTime = System.DateTime.Parse(servertime);
		FinalTime = DateTime.Now; 

		Debug.Log(" t1 : " + StartTime.Ticks + " t2 : " + FinalTime.Ticks );
		//post server time
		if( StartTime.Ticks > FinalTime.Ticks)
		{
			// If the server is 30 seconds ahead, this stores 300,000,000 ticks with m_bPlusTime
			// true. If the server is 30 seconds behind, it stores the same magnitude with
			// m_bPlusTime false.
			DummyTimeTick = StartTime.Ticks - FinalTime.Ticks;
			m_bPlusTime = true;
		}
		else
		{
			DummyTimeTick = FinalTime.Ticks - StartTime.Ticks;
			m_bPlusTime = false;
		}
	}
	
	/// <summary>
	/// Rebuilds the server's current time from the local clock and the offset, measures how long
	/// ago mana last changed (m_ManaChangeTime), and sets end so the point arrives 10 minutes after
	/// that change. It does nothing at full mana. It depends on SyncServerTime having run first,
	/// because with no sync the offset is zero.
	/// </summary>
	public void StartTimeControl()
	{
		if( CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana )
		{
			DateTime StartTime;
			
			StartTime = System.DateTime.Parse(CMData.instance.mPlayerInfo.m_ManaChangeTime);
			
			long totalMilisecond;
			
			if( m_bPlusTime )
			{
				// Despite its name, the value is in ticks: it is built from DateTime.Ticks and
				// passed to the DateTime(long) constructor.
				totalMilisecond = DateTime.Now.Ticks + DummyTimeTick;
			}
			else
			{
				totalMilisecond = DateTime.Now.Ticks - DummyTimeTick;
			}
			
			
			DateTime resetTime = new DateTime(totalMilisecond);
			// ts3 is the time elapsed since the last mana change, in server time.
			TimeSpan ts3 = resetTime - StartTime;
			
			// A negative Minutes component means the change time lies ahead of the adjusted clock,
			// and the countdown is then set to 9 minutes 59 seconds.
			if( ts3.Minutes < 0 )
			{
				TimeSpan newtse = new TimeSpan(0, 9, 59 );
				end = DateTime.Now.Add( newtse );
			}
			else
			{
				// Only the Minutes and Seconds components are used. After 3 minutes 20 seconds,
				// this gives 0:6:39 and end is now plus 6:39. After 12 minutes 5 seconds it gives
				// TimeSpan(0, -3, 54), which is minus 2:06, so end has already passed and Update
				// grants a point on the next frame.
				TimeSpan otsth = new TimeSpan(0, 9 - ts3.Minutes, 59-ts3.Seconds );  
				end = DateTime.Now.Add( otsth ); 
			}
		}
	}
	

	/************************************************/
	#region ManaCharge
	/*----------------------------------------------*/	

	public void HideMenuQuickPop()
	{
	}
	#endregion
	
	/************************************************/
	#region BattleLogic
	/*----------------------------------------------*/	
	public void InitUIMananger()
	{
	}		
	#endregion

	
	/************************************************/
	#region MissionInfo
	/*----------------------------------------------*/	
	
	/************************************************/
	/* GoMercenaryList																
	/*----------------------------------------------*/	
	public void GoMercenaryList()
	{
		// Takes the mission and quest from the player's current clear progress before the list is
		// shown, so the panel opens at that point.
		m_nSelectMissionNum = CMData.instance.mPlayerInfo.m_nCurrentClearMission;
		m_nSelectQuestNum	= CMData.instance.mPlayerInfo.m_nCurrentClearStage;
		
		// Finds the panel by GameObject name the first time and keeps it for later calls.
		if( MercenaryPan == null )
		{
			GameObject rr = GameObject.Find("1.Mission-Mercenary");
			MercenaryPan = rr.GetComponent<MercenaryPanelControl>();
		}
		
		MercenaryPan.ShowMercenaryListUI();
	}
	/************************************************/
	/* GoSpecialMissionList																
	/*----------------------------------------------*/	
	public void GoSpecialMissionList()
	{
		// Same lazy, name-based lookup as the mercenary panel, using the special-mission list
		// object.
		if( SpecialMissionPan == null )
		{
			GameObject rr = GameObject.Find("1.Mission-List-Special");
			SpecialMissionPan = rr.GetComponent<SpecialMissionListPanelControl>();
		}
		
		SpecialMissionPan.ShowMission();
	}
	
	/// <summary>
	/// Has dbAccess load the quest list for the selected mission, then asks MissionQuestManager for
	/// the last quest of that mission. If a quest is found, it becomes the selected quest and the
	/// mercenary list is shown. If the result is null, the selection and the UI are left as they
	/// were.
	/// </summary>
	public void SetLastQuestMerc()
	{
		dbAccess	dba = dbAccess.instance;
		
		//현재 스테이지를 가지고 있는다.
		dba.GetMyQuestList( m_nSelectMissionNum ); 

		QuestClass lastq = MissionQuestManager.instance.GetMyLastQuest( m_nSelectMissionNum );
		
		
		if( lastq != null )
		{
				m_nSelectQuestNum = lastq.m_nQST_SQ;
				UnityEngine.Debug.Log( lastq.m_nQST_SQ );
				if(MercenaryPan == null )
				{
					GameObject rr = GameObject.Find("1.Mission-Mercenary");
					MercenaryPan = rr.GetComponent<MercenaryPanelControl>();
				}
				MercenaryPan.ShowMercenaryListUI();						
		}
		else{
			
		}
	}
	#endregion

	/************************************************/
	#region GameScene
	/*----------------------------------------------*/	
	public void GameStart()
	{
		// Clears the previous fail code and marks the battle as running, which stops mana UI
		// updates in Update. It then moves GameUI to x = 0, keeping its y and z, and starts the
		// dungeon.
		m_sResultFailCD = string.Empty;
		
		m_bMainGameStart = true;
	
		GameUI = GameObject.Find ("GameUI");
		GameUI.transform.position 
			= new Vector3 (0, GameUI.transform.position.y, GameUI.transform.position.z);				
		
		mg_dungeon.instance.StartDungeon();
	}
	
	/// <summary>
	/// Leaves a battle for the lobby's quick menu. In GameManager's PVP mode it only sets the local
	/// PVP flag, so Update opens the PVP tab. Otherwise it keeps the result code for the fail-data
	/// report and updates the save data.
	/// </summary>
	public void QuickGame( string sResultCD ) //RetryDisplayMenu
	{
		mg_dungeon.instance.ShowLoading();	

		if( !GameManager.instance.m_bPVPMode )
		{
			m_sResultFailCD = sResultCD;	
			SaveLoadManager.instance.UpdateGameEnd();
		}
		else
		{
			m_bPVPMode = true;	
		}
		
		m_bMainGameStart = false;
		
		SoundManager.instance.PlayBGSound("bgm_lobby", true);

		// Cleared so that, without PVP, Update builds the quick menu and not the result page.
		m_bResult = false;
		
		// Forces a full garbage collection before the menu scene loads.
		System.GC.Collect();
		
		// The flag and asyncOperation are read together by Update, which only runs on a later
		// frame, so both are in place before the first check.
		m_bCreateMenuUI	= true;
		asyncOperation = Application.LoadLevelAsync("MenuScene");
	}
	
	/// <summary>
	/// Each of these flags pairs with asyncOperation and tells Update what to build once the
	/// pending load completes.
	/// </summary>
	bool	m_bCreateMenuUI = false;
	bool	m_bCreateLoadScene = false;
	bool	m_bResult = false;
	bool	m_bClearResouce = false;
	
	/// <summary>
	/// Starts a MenuScene load whose completion is handled by the m_bCreateMenuUI branch of Update,
	/// with m_bResult and m_bPVPMode deciding which menu is built.
	/// </summary>
	private void CreateMenuScene()
	{
		m_bCreateMenuUI = true;
		System.GC.Collect();
		asyncOperation = Application.LoadLevelAsync("MenuScene");
	}

	/// <summary>
	/// Finds the menu root by name and places it at the world origin. QuickMenuUI, ResultMenuUI and
	/// GoPVPList all call this first.
	/// </summary>
	private void CreateMenuUI()
	{
		GameObject MenuUI = null;

		MenuUI = GameObject.Find("MenuUI");
		
		if( MenuUI == null )
		{
		}
		
		MenuUI.transform.position 
			= new Vector3 (0, 0, 0);	
	}
	
	/// <summary>
	/// Built after a quick exit. It refreshes player info and mission data, sends the fail-data
	/// report using the code QuickGame stored, and then shows the main buttons, player info and the
	/// mission menu.
	/// </summary>
	private void QuickMenuUI()
	{
		CreateMenuUI();
		
		PlayerPanelControl.instance.SetPlayerInfo();
		MissionQuestManager.instance.SettGameObject();
		MissionQuestManager.instance.SetMissionCount();
		
		CallServer_ResultFailData();		
		
		PageManager.instance.SetActiveMainBtn(true);
		PageManager.instance.SetActivePlayerInfo(true);

		PageManager.instance.ShowMissionMenu();	
	}
	
	/// <summary>
	/// Same refresh as the quick menu, but it hides the main buttons and opens the result page
	/// instead of the mission menu.
	/// </summary>
	void ResultMenuUI()
	{
		CreateMenuUI();
		
		PlayerPanelControl.instance.SetPlayerInfo();
		MissionQuestManager.instance.SettGameObject();
		MissionQuestManager.instance.SetMissionCount();
		
		//결과 정보 불러 오기.

		PageManager.instance.SetActiveMainBtn(false);	
		PageManager.instance.ShowPage_Result();
	}
	
	/// <summary>
	/// Exit path used for a finished battle. It sets m_bResult so that Update builds the result
	/// page once MenuScene is loaded. Unlike QuickGame, it neither changes the music nor checks PVP
	/// mode.
	/// </summary>
	public void ShowResult()
	{
		mg_dungeon.instance.ShowLoading();
		
		m_bMainGameStart = false;
		// Reset Menu ( ResultMenu)
		
		SaveLoadManager.instance.UpdateGameEnd();
		
		m_bResult = true;
		
		System.GC.Collect();
		
		m_bCreateMenuUI	= true;
		asyncOperation = Application.LoadLevelAsync("MenuScene");
	}
	
	#endregion
	
	#region PVP
	
	#region 종료
	/// <summary>
	/// Leaves a PVP battle. It stops the clear and game-over sounds, starts the lobby music, and
	/// sets m_bPVPMode so that Update opens the PVP tab after MenuScene loads.
	/// </summary>
	public void PVPGameEnd()
	{
		mg_dungeon.instance.ShowLoading();
		// Call Result
		
		SoundManager.instance.StopSound("StageClear");
		SoundManager.instance.StopSound("GameOver");
		SoundManager.instance.PlayBGSound("bgm_lobby", true);
		
		m_bMainGameStart = false;
		
		m_bCreateMenuUI	= true;
		m_bPVPMode = true;
		asyncOperation = Application.LoadLevelAsync("MenuScene");
	}
	
	/// <summary>
	/// Chooses the verdict that CallServer_PVPResultData sends: true sends "W", false sends "L".
	/// </summary>
	[HideInInspector]
	public bool 		m_bPVPResult = false;
	private bool		m_bPVPMode = false;
	
	
	/// <summary>
	/// Same refresh as the other menus, then shows the main buttons and player info, opens the PVP
	/// tab and refreshes the main button info.
	/// </summary>
	private void GoPVPList()
	{
		CreateMenuUI();
		
		PlayerPanelControl.instance.SetPlayerInfo();
		MissionQuestManager.instance.SettGameObject();
		MissionQuestManager.instance.SetMissionCount();
		
		//결과 정보 불러 오기.

		PageManager.instance.SetActiveMainBtn(true);	
		PageManager.instance.SetActivePlayerInfo(true);
		PageManager.instance.ShowPVPTab();
		PageManager.instance.Refresh_MainBtnInfo();
	}
	
	/// <summary>
	/// Sends the battle's ResultCode and the W/L verdict, with the reply routed by name to
	/// Receive_ResultPVPData. The error popup and the re-login path both call back into this
	/// method, so it also serves as the retry entry point.
	/// </summary>
	public void CallServer_PVPResultData()
	{
		Page_StandBy.instance.Show();
		
		string vicResult = "L";
		
		if( m_bPVPResult )
		{
			vicResult = "W";
		}
		
		ServerManager.instance.SCall_PVP_Result( ResultDataManager.instance.ResultCode, vicResult, gameObject, "Receive_ResultPVPData" );
	}
	
	/// <summary>
	/// On result "1", it updates gold, crystal and honor points and passes the PVP messages to the
	/// dungeon. On "0", it logs in again and repeats the request. Any other code, or an empty
	/// reply, shows the error popup, and both of its buttons repeat the request.
	/// </summary>
	private void Receive_ResultPVPData( string result )
	{ 
		GameManager.instance.WriteLog( result );
		
		Page_StandBy.instance.Hide();
		
		if( result != string.Empty )
		{
			JsonData json = JsonMapper.ToObject(result);
			
			if (json["result"].ToString() == "1")
			{
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt( json["my_info"]["mem_gold"].ToString().Trim() );
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt( json["my_info"]["mem_crystal"].ToString().Trim() );
				
				CMData.instance.mPlayerInfo.m_nHonorPoint  = CMFunction.GetJsonStringToInt( json["my_info"]["honor_point"].ToString().Trim() );

				
				// Joins the two messages with a semicolon, so win_msg "A" and lose_msg "B" are
				// sent as "A;B".
				string strSendMsg = json["pvp_setting"]["win_msg"].ToString().Trim()+";"+json["pvp_setting"]["lose_msg"].ToString().Trim(); 
				
				mg_dungeon.instance.RecvPVPResult( strSendMsg );
			}
			else if( json["result"].ToString() == "0")
			{
				//재접속
				ServerManager.instance.CallServer_LiteLogin( gameObject, "CallServer_PVPResultData" );
			}
			else
			{
				Page_StandBy.instance.Hide();
				// Hides the standby page before the popup so the two are not shown together.
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ),gameObject, string.Empty, string.Empty, string.Empty, "CallServer_PVPResultData", "CallServer_PVPResultData");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ),gameObject, string.Empty, string.Empty, string.Empty, "CallServer_PVPResultData", "CallServer_PVPResultData");
		}
	}
	#endregion
	#endregion
	
	/************************************************/
	#region 결과 관련 함수(로컬 저장)
	/*----------------------------------------------*/	
	private void CallServer_ResultFailData()
	{
		// Sends the string that GameManager.Md5Sum returns for the current ResultCode, together
		// with the fail code stored by QuickGame. The reply goes to Receive_RequestResultFailData.
		string ff = GameManager.instance.Md5Sum( ResultDataManager.instance.ResultCode );
		ServerManager.instance.SCall_GameFailData( ff, m_sResultFailCD, gameObject, "Receive_RequestResultFailData" );
	}
	
	
	/// <summary>
	/// Result "1" and any unknown code just hide the standby page. "0" logs in again, and
	/// Receive_ResultLiteLogin then resends the report. An empty reply also just hides the standby
	/// page, with no retry.
	/// </summary>
	private void Receive_RequestResultFailData( string result )
	{
		if( result != string.Empty )
		{
			JsonData json = JsonMapper.ToObject(result);
			
			if (json["result"].ToString() == "1")
			{
				
				Page_StandBy.instance.Hide();
			}
			else if( json["result"].ToString() == "0")
			{
				//재접속
				ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ResultLiteLogin" );
			}
			else
			{
				Page_StandBy.instance.Hide();
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
		}
	}


	/// <summary>
	/// Callback named in the re-login request. It repeats the fail-data report.
	/// </summary>
	private void Receive_ResultLiteLogin()
	{
		CallServer_ResultFailData();
	}
	
	/// <summary>
	/// Popup retry handler. It sends the fail-data report again.
	/// </summary>
	private void Click_RetryFromErrorPopup()
	{
		CallServer_ResultFailData();
	}
	
	private void Click_CancelFromErrorPopup()
	{
		
	}
	#endregion 결과 관련 함수
	
	#region Manager3Func
	
	/// <summary>
	/// Entry from the login screen. It keeps the login object, shows the standby page and performs
	/// a login whose reply calls CallServer_TutoBattleData by name.
	/// </summary>
	public void TutoAutoEnter( GameObject LoginObject )
	{
		Page_StandBy.instance.Show();
		mLoginGameOBJ = LoginObject;
		
		
		ServerManager.instance.CallServer_MiddleLogin( gameObject, "CallServer_TutoBattleData" );
	}
	
	/// <summary>
	/// Arms a 60-second timeout, fixes mission and quest at 1, and requests battle data for the
	/// user, with the reply sent to Receive_TutoBattleData. The retry and re-login callbacks also
	/// call this method.
	/// </summary>
	public void CallServer_TutoBattleData()
	{
		StartTimeOut( 60f );
		
		Page_StandBy.instance.Show();
		
		m_nSelectMissionNum = 1;
		m_nSelectQuestNum = 1;
		
		Debug.Log(instance.m_nSelectMissionNum+" == "+instance.m_nSelectQuestNum );
		ServerManager.instance.SCall_BattleData2( m_nSelectMissionNum, m_nSelectQuestNum, CMData.instance.mPlayerInfo.m_sUserCode, gameObject, "Receive_TutoBattleData"  );
	}
	
	/// <summary>
	/// Parses the battle-data reply into party, stage, enemy, result and drop-hero data, updates
	/// mana, and then starts the atlas loading that ends in the game UI. The timeout is stopped
	/// first so that a reply arriving close to the limit does not also raise the retry popup.
	/// </summary>
	private void Receive_TutoBattleData( string result )
	{
		StopTimeOut();
		
		int currMana = 0;
		
		// The popup is resolved here, before any branch below may need it for an error.
		if( mObj_ServerCallErrorPopup == null )
		{
			GameObject RetryPopup = GameObject.Find("Obj_Popup_RetryCancel");
			mObj_ServerCallErrorPopup = RetryPopup.GetComponent<Obj_Popup> ();
		}
		
		if( result != string.Empty )
		{
			JsonData json = JsonMapper.ToObject(result);
			
			
			
			// Success path. The steps run in order: party, ResultCode, quest, stages, enemies,
			// battle and result data, drop heroes, database update, mana, and finally resource
			// loading.
			if (json["result"].ToString() == "1")
			{
				PageManager.instance.DeleteAllHeroThumbnail();
				// The raw reply is kept whole and later handed to GameManager.LoadGameUI once
				// every enemy atlas has loaded.
				m_strBattleData = result;
				
				// 획득 정보 계산하여 업데이트
				// 미션 클리어 상황 업데이트
				
				dbAccess	dba = dbAccess.instance;
				
				// Read now but written to player info only at the end, after the panel's SetMana
				// call.
				currMana = CMFunction.GetJsonStringToInt( json["mem_data"]["curr_mana"].ToString().Trim() );
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt( json["mem_data"]["mem_crystal"].ToString().Trim() );
		
				// Slots are indexed directly. The tutorial branch writes slots 0 to 5 and the
				// server branch writes 0 to 4, so the list must hold at least that many entries.
				List<HeroClass> partyDataList = PartyManager.instance.GetPartyList();
				//Character
				///////////////////////////
				//Check tuto
				if( CMDefineData.OPT_Game_tuto 	== "Y" &&
					instance.m_nSelectMissionNum == 1 && 
					instance.m_nSelectQuestNum == 1)
				{
					// The main character number 1, 2 or 3 chooses the first three slots. Any other
					// value leaves those slots as they were, while slots 3 to 5 are still written.
					if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 1 )
					{
						partyDataList[0].m_nMyHeroSQ 	= 1;
						partyDataList[0].m_nHeroSQ 		= 1;
						partyDataList[0].m_sHeroID 		= "F021_01_T3";
						partyDataList[0].m_nHeroNameSQ 	= 100000;
						partyDataList[0].m_sAtt  		= "F";
						partyDataList[0].m_nClassLV 	= 2;
						partyDataList[0].m_nSkillIndex 	= 1;
						partyDataList[0].m_nLeaderSkillIndex 	= 0;
						partyDataList[0].m_nSkillLV 	= 1;
						partyDataList[0].m_nHP 			= 65;
						partyDataList[0].m_nATK 		= 42;
						partyDataList[0].m_nRecup 		= 11;
						partyDataList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[1].m_nMyHeroSQ 	= 2;
						partyDataList[1].m_nHeroSQ 		= 53;
						partyDataList[1].m_sHeroID 		= "W001_01_T4";
						partyDataList[1].m_nHeroNameSQ 	= 100052;
						partyDataList[1].m_sAtt  		= "W";
						partyDataList[1].m_nClassLV 	= 1;
						partyDataList[1].m_nSkillIndex 	= 0;
						partyDataList[1].m_nLeaderSkillIndex 	= 0;
						partyDataList[1].m_nSkillLV 	= 0;
						partyDataList[1].m_nHP 			= 71;
						partyDataList[1].m_nATK 		= 36;
						partyDataList[1].m_nRecup 		= 11;
						partyDataList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[2].m_nMyHeroSQ 	= 3;
						partyDataList[2].m_nHeroSQ 		= 55;
						partyDataList[2].m_sHeroID 		= "T001_01_T4";
						partyDataList[2].m_nHeroNameSQ	= 100054;
						partyDataList[2].m_sAtt  		= "T";
						partyDataList[2].m_nClassLV 	= 1;
						partyDataList[2].m_nSkillIndex 	= 0;
						partyDataList[2].m_nLeaderSkillIndex 	= 0;
						partyDataList[2].m_nSkillLV 	= 0;
						partyDataList[2].m_nHP 			= 71;
						partyDataList[2].m_nATK 		= 36;
						partyDataList[2].m_nRecup 		= 11;
						partyDataList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 2 )
					{
						partyDataList[0].m_nMyHeroSQ 	= 1;
						partyDataList[0].m_nHeroSQ 		= 11;
						partyDataList[0].m_sHeroID 		= "W023_01_T3";
						partyDataList[0].m_nHeroNameSQ 	= 100010;
						partyDataList[0].m_sAtt  		= "W";
						partyDataList[0].m_nClassLV 	= 2;
						partyDataList[0].m_nSkillIndex 	= 2;
						partyDataList[0].m_nLeaderSkillIndex 	= 69;
						partyDataList[0].m_nSkillLV 	= 1;
						partyDataList[0].m_nHP 			= 62;
						partyDataList[0].m_nATK 		= 42;
						partyDataList[0].m_nRecup 		= 11;
						partyDataList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[1].m_nMyHeroSQ 	= 2;
						partyDataList[1].m_nHeroSQ 		= 51;
						partyDataList[1].m_sHeroID 		= "F001_01_T4";
						partyDataList[1].m_nHeroNameSQ 	= 100050;
						partyDataList[1].m_sAtt  		= "F";
						partyDataList[1].m_nClassLV 	= 1;
						partyDataList[1].m_nSkillIndex 	= 0;
						partyDataList[1].m_nLeaderSkillIndex 	= 0;
						partyDataList[1].m_nSkillLV 	= 0;
						partyDataList[1].m_nHP 			= 39;
						partyDataList[1].m_nATK 		= 42;
						partyDataList[1].m_nRecup 		= 9;
						partyDataList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[2].m_nMyHeroSQ 	= 3;
						partyDataList[2].m_nHeroSQ 		= 55;
						partyDataList[2].m_sHeroID 		= "T001_01_T4";
						partyDataList[2].m_nHeroNameSQ	= 100054;
						partyDataList[2].m_sAtt  		= "T";
						partyDataList[2].m_nClassLV 	= 1;
						partyDataList[2].m_nSkillIndex 	= 0;
						partyDataList[2].m_nLeaderSkillIndex 	= 0;
						partyDataList[2].m_nSkillLV 	= 0;
						partyDataList[2].m_nHP 			= 71;
						partyDataList[2].m_nATK 		= 36;
						partyDataList[2].m_nRecup 		= 11;
						partyDataList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 3 )
					{
						partyDataList[0].m_nMyHeroSQ 	= 1;
						partyDataList[0].m_nHeroSQ 		= 178;
						partyDataList[0].m_sHeroID 		= "T045_01_T4";
						partyDataList[0].m_nHeroNameSQ 	= 100177;
						partyDataList[0].m_sAtt  		= "T";
						partyDataList[0].m_nClassLV 	= 2;
						partyDataList[0].m_nSkillIndex 	= 3;
						partyDataList[0].m_nLeaderSkillIndex 	= 0;
						partyDataList[0].m_nSkillLV 	= 1;
						partyDataList[0].m_nHP 			= 62;
						partyDataList[0].m_nATK 		= 42;
						partyDataList[0].m_nRecup 		= 11;
						partyDataList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[1].m_nMyHeroSQ 	= 2;
						partyDataList[1].m_nHeroSQ 		= 51;
						partyDataList[1].m_sHeroID 		= "F001_01_T4";
						partyDataList[1].m_nHeroNameSQ 	= 100050;
						partyDataList[1].m_sAtt  		= "F";
						partyDataList[1].m_nClassLV 	= 1;
						partyDataList[1].m_nSkillIndex 	= 0;
						partyDataList[1].m_nLeaderSkillIndex 	= 0;
						partyDataList[1].m_nSkillLV 	= 0;
						partyDataList[1].m_nHP 			= 39;
						partyDataList[1].m_nATK 		= 42;
						partyDataList[1].m_nRecup 		= 9;
						partyDataList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						partyDataList[2].m_nMyHeroSQ 	= 3;
						partyDataList[2].m_nHeroSQ 		= 53;
						partyDataList[2].m_sHeroID 		= "W001_01_T4";
						partyDataList[2].m_nHeroNameSQ	= 100052;
						partyDataList[2].m_sAtt  		= "W";
						partyDataList[2].m_nClassLV 	= 1;
						partyDataList[2].m_nSkillIndex 	= 0;
						partyDataList[2].m_nLeaderSkillIndex 	= 0;
						partyDataList[2].m_nSkillLV 	= 0;
						partyDataList[2].m_nHP 			= 71;
						partyDataList[2].m_nATK 		= 36;
						partyDataList[2].m_nRecup 		= 11;
						partyDataList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					
					// Slots 3 to 5 are the same for every main character choice.
					partyDataList[3].m_nMyHeroSQ 	= 4;
					partyDataList[3].m_nHeroSQ 		= 57;
					partyDataList[3].m_sHeroID 		= "L001_01_T4";
					partyDataList[3].m_nHeroNameSQ 	= 100056;
					partyDataList[3].m_sAtt  		= "L";
					partyDataList[3].m_nClassLV 	= 1;
					partyDataList[3].m_nSkillIndex 	= 0;
					partyDataList[3].m_nLeaderSkillIndex 	= 0;
					partyDataList[3].m_nSkillLV 	= 0;
					partyDataList[3].m_nHP 			= 93;
					partyDataList[3].m_nATK 		= 93;
					partyDataList[3].m_nRecup 		= 10;
					partyDataList[3].m_sThumbnailAtlas = "ThumbnailAtlas";
					
					partyDataList[4].m_nMyHeroSQ 	= 4;
					partyDataList[4].m_nHeroSQ 		= 59;
					partyDataList[4].m_sHeroID 		= "D001_01_T4";
					partyDataList[4].m_nHeroNameSQ 	= 100058;
					partyDataList[4].m_sAtt  		= "D";
					partyDataList[4].m_nClassLV 	= 1;
					partyDataList[4].m_nSkillIndex 	= 0;
					partyDataList[4].m_nLeaderSkillIndex 	= 0;
					partyDataList[4].m_nSkillLV 	= 0;
					partyDataList[4].m_nHP 			= 41;
					partyDataList[4].m_nATK 		= 43;
					partyDataList[4].m_nRecup 		= 8;
					partyDataList[4].m_sThumbnailAtlas = "ThumbnailAtlas";
					
					partyDataList[5].m_nMyHeroSQ 	= 5;
					partyDataList[5].m_nHeroSQ 		= 1;  //신규로 자동치료 1로
					partyDataList[5].m_sHeroID 		= "F021_01_T3";
					partyDataList[5].m_nHeroNameSQ 	= 100000;
					partyDataList[5].m_sAtt  		= "F";
					partyDataList[5].m_nClassLV 	= 2;
					partyDataList[5].m_nSkillIndex 	= 1;
					partyDataList[5].m_nLeaderSkillIndex = 0;
					partyDataList[5].m_nSkillLV 	= 1;
					partyDataList[5].m_nHP 			= 65;
					partyDataList[5].m_nATK 		= 42;
					partyDataList[5].m_nRecup 		= 11;
					// Of the tutorial slots, only slot 5 is given a member code, namely the
					// player's own user code.
					partyDataList[5].m_sMemCD		= CMData.instance.mPlayerInfo.m_sUserCode;
					partyDataList[5].m_sThumbnailAtlas = "ThumbnailAtlas";
				}
				else
				{
				///////////////////////////
				{//Leader
				// Finds the fighter_data entry whose mhro_sq matches the leader slot and copies
				// its stats and skill numbers into slot 0. A leader value of 0 leaves slot 0
				// untouched, whereas the other slots are marked empty.
				int lhero = CMFunction.GetJsonStringToInt( json["mem_data"]["slot_ld_mhro_sq"].ToString().Trim() );
				if( lhero != 0 )
				{
				for( int i =0; i < json["fighter_data"].Count; i++ )
				{
					if( lhero == CMFunction.GetJsonStringToInt( json["fighter_data"][i]["mhro_sq"].ToString().Trim() ) )
					{
						partyDataList[0].m_nMyHeroSQ 	= CMFunction.GetJsonStringToLong( json["fighter_data"][i]["mhro_sq"].ToString().Trim() );
						partyDataList[0].m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["hro_sq"].ToString().Trim() );
						partyDataList[0].m_nSkillLV 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["curr_skl_lv"].ToString().Trim() );
						partyDataList[0].m_nHP 			= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_hp"].ToString().Trim() );
						partyDataList[0].m_nATK 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_atk"].ToString().Trim() );
						partyDataList[0].m_nRecup 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_heal"].ToString().Trim() );
						partyDataList[0].m_nSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_sq"].ToString().Trim() );
						partyDataList[0].m_nLeaderSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_sq"].ToString().Trim() );
						
						// The skill records come from SkillManager and are overwritten in place
						// with the server's turn, type, calculation option, effect value and
						// duration. An index of 0 or a missing record skips the update.
						if( partyDataList[0].m_nSkillIndex > 0 )
						{
							SkillClass	tSkillData = SkillManager.instance.GetNormalSkill( partyDataList[0].m_nSkillIndex );
							
							if( tSkillData != null )
							{
							tSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_turn"].ToString().Trim() );
							tSkillData.m_sSkillType	= json["fighter_data"][i]["bsc_skl_type"].ToString().Trim();	
							tSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim() );
							tSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim() );
							tSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim() );
							}
						}
						
						// Only the leader slot refreshes its leader skill record. The other slots
						// read ldr_skl_sq but do not touch that record.
						if( partyDataList[0].m_nLeaderSkillIndex > 0 )
						{
							SkillClass	tLeaderSkillData = SkillManager.instance.GetLeaderSkill( partyDataList[0].m_nLeaderSkillIndex );
							if( tLeaderSkillData != null )
							{
							tLeaderSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_turn"].ToString().Trim() );
							tLeaderSkillData.m_sSkillType	= json["fighter_data"][i]["ldr_skl_type"].ToString().Trim();	
							tLeaderSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_cal_op"].ToString().Trim() );
							tLeaderSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_efct_val"].ToString().Trim() );
							tLeaderSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_dot_turn"].ToString().Trim() );
							}
						}
						// Stops at the first match, so a duplicate mhro_sq in fighter_data is
						// ignored.
						break;
					}
				}
				}
				
				}
	
				///////////////////////////
				{//Party 1
				//slot_mhro_2_sq
				int hero2 = CMFunction.GetJsonStringToInt( json["mem_data"]["slot_mhro_2_sq"].ToString().Trim() );
				// Same lookup as the leader, from slot_mhro_2_sq into slot 1, updating only the
				// normal skill record. A non-zero value with no matching fighter leaves the slot
				// unchanged.
				if( hero2 != 0 )
				{
				for( int i =0; i < json["fighter_data"].Count; i++ )
				{
					if( hero2 == CMFunction.GetJsonStringToInt( json["fighter_data"][i]["mhro_sq"].ToString().Trim() ) )
					{
						partyDataList[1].m_nMyHeroSQ 	= CMFunction.GetJsonStringToLong( json["fighter_data"][i]["mhro_sq"].ToString().Trim() );
						partyDataList[1].m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["hro_sq"].ToString().Trim() );
						partyDataList[1].m_nSkillLV 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["curr_skl_lv"].ToString().Trim() );
						partyDataList[1].m_nHP 			= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_hp"].ToString().Trim() );
						partyDataList[1].m_nATK 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_atk"].ToString().Trim() );
						partyDataList[1].m_nRecup 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_heal"].ToString().Trim() );
						partyDataList[1].m_nSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_sq"].ToString().Trim() );
						partyDataList[1].m_nLeaderSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_sq"].ToString().Trim() );
						
						if( partyDataList[1].m_nSkillIndex > 0 )
						{
							SkillClass	tSkillData = SkillManager.instance.GetNormalSkill( partyDataList[1].m_nSkillIndex );

							if( tSkillData != null )
							{
							tSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_turn"].ToString().Trim() );
							tSkillData.m_sSkillType	= json["fighter_data"][i]["bsc_skl_type"].ToString().Trim();	
							tSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim() );
							tSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim() );
							tSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim() );
							}
						}
						
						break;
					}
				}
				}
				else{
					
					// Zero marks the slot as empty. Only m_nMyHeroSQ is reset, and the slot's
					// other fields keep their previous values.
					partyDataList[1].m_nMyHeroSQ = 0;
				}
				}
				///////////////////////////
				{//Party 2
				// Same pattern for slot_mhro_3_sq into slot 2.
				int hero3 = CMFunction.GetJsonStringToInt( json["mem_data"]["slot_mhro_3_sq"].ToString().Trim() );
				if( hero3 != 0 )
				{
				for( int i =0; i < json["fighter_data"].Count; i++ )
				{
					if( hero3 == CMFunction.GetJsonStringToInt( json["fighter_data"][i]["mhro_sq"].ToString().Trim() ) )
					{
						partyDataList[2].m_nMyHeroSQ 	= CMFunction.GetJsonStringToLong( json["fighter_data"][i]["mhro_sq"].ToString().Trim() );
						partyDataList[2].m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["hro_sq"].ToString().Trim() );
						partyDataList[2].m_nSkillLV 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["curr_skl_lv"].ToString().Trim() );
						partyDataList[2].m_nHP 			= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_hp"].ToString().Trim() );
						partyDataList[2].m_nATK 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_atk"].ToString().Trim() );
						partyDataList[2].m_nRecup 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_heal"].ToString().Trim() );
						partyDataList[2].m_nSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_sq"].ToString().Trim() );
						partyDataList[2].m_nLeaderSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_sq"].ToString().Trim() );
						
						if( partyDataList[2].m_nSkillIndex > 0 )
						{
							SkillClass	tSkillData = SkillManager.instance.GetNormalSkill( partyDataList[2].m_nSkillIndex );

							if( tSkillData != null )
							{
							tSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_turn"].ToString().Trim() );
							tSkillData.m_sSkillType	= json["fighter_data"][i]["bsc_skl_type"].ToString().Trim();	
							tSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim() );
							tSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim() );
							tSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim() );
							}
						}
						
						break;
					}
				}
				}
				else{
					
					partyDataList[2].m_nMyHeroSQ = 0;
				}
				}
				///////////////////////////
				{//Party 3
				// Same pattern for slot_mhro_4_sq into slot 3.
				int hero4 = CMFunction.GetJsonStringToInt( json["mem_data"]["slot_mhro_4_sq"].ToString().Trim() );
				if( hero4 != 0 )
				{
				for( int i =0; i < json["fighter_data"].Count; i++ )
				{
					if( hero4 == CMFunction.GetJsonStringToInt( json["fighter_data"][i]["mhro_sq"].ToString().Trim() ) )
					{
						partyDataList[3].m_nMyHeroSQ 	= CMFunction.GetJsonStringToLong( json["fighter_data"][i]["mhro_sq"].ToString().Trim() );
						partyDataList[3].m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["hro_sq"].ToString().Trim() );
						partyDataList[3].m_nSkillLV 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["curr_skl_lv"].ToString().Trim() );
						partyDataList[3].m_nHP 			= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_hp"].ToString().Trim() );
						partyDataList[3].m_nATK 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_atk"].ToString().Trim() );
						partyDataList[3].m_nRecup 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_heal"].ToString().Trim() );
						partyDataList[3].m_nSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_sq"].ToString().Trim() );
						partyDataList[3].m_nLeaderSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_sq"].ToString().Trim() );
						
						if( partyDataList[3].m_nSkillIndex > 0 )
						{
							SkillClass	tSkillData = SkillManager.instance.GetNormalSkill( partyDataList[3].m_nSkillIndex );

							if( tSkillData != null )
							{
							tSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_turn"].ToString().Trim() );
							tSkillData.m_sSkillType	= json["fighter_data"][i]["bsc_skl_type"].ToString().Trim();	
							tSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim() );
							tSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim() );
							tSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim() );
							}
						}
						
						break;
					}
				}
				}
				else{
					partyDataList[3].m_nMyHeroSQ = 0;
				}
				}
				///////////////////////////
				{//Party 4
				// Same pattern for slot_mhro_5_sq into slot 4.
				int hero5 = CMFunction.GetJsonStringToInt( json["mem_data"]["slot_mhro_5_sq"].ToString().Trim() );
				if( hero5 != 0 )
				{
				for( int i =0; i < json["fighter_data"].Count; i++ )
				{
					if( hero5 == CMFunction.GetJsonStringToInt( json["fighter_data"][i]["mhro_sq"].ToString().Trim() ) )
					{
						partyDataList[4].m_nMyHeroSQ 	= CMFunction.GetJsonStringToLong( json["fighter_data"][i]["mhro_sq"].ToString().Trim() );
						partyDataList[4].m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["hro_sq"].ToString().Trim() );
						partyDataList[4].m_nSkillLV 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["curr_skl_lv"].ToString().Trim() );
						partyDataList[4].m_nHP 			= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_hp"].ToString().Trim() );
						partyDataList[4].m_nATK 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_atk"].ToString().Trim() );
						partyDataList[4].m_nRecup 		= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["t_heal"].ToString().Trim() );
						partyDataList[4].m_nSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_sq"].ToString().Trim() );
						partyDataList[4].m_nLeaderSkillIndex 	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["ldr_skl_sq"].ToString().Trim() );
						
						if( partyDataList[4].m_nSkillIndex > 0 )
						{
							SkillClass	tSkillData = SkillManager.instance.GetNormalSkill( partyDataList[4].m_nSkillIndex );

							if( tSkillData != null )
							{
							tSkillData.m_nSkillTurn = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_turn"].ToString().Trim() );
							tSkillData.m_sSkillType	= json["fighter_data"][i]["bsc_skl_type"].ToString().Trim();	
							tSkillData.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim() );
							tSkillData.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim() );
							tSkillData.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt( json["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim() );
							}
						}
						break;
					}
				}
				}
				else{
					partyDataList[4].m_nMyHeroSQ = 0;
				}
			}
				}//End Of else
				
				
				// bt_uuid becomes the ResultCode that CallServer_PVPResultData and
				// CallServer_ResultFailData later send.
				ResultDataManager.instance.ResultCode = json["bt_uuid"].ToString().Trim();
				
				// The quest record for the selected quest is updated in place with the server's
				// type, rule, entry mana and stage count.
				int nss = UIManager.instance.m_nSelectQuestNum;
				QuestClass qc = MissionQuestManager.instance.GetQuest(nss);
				qc.m_sType 			= json["qst_data"]["qst_attr"].ToString().Trim();
				qc.m_sRule 			= json["qst_data"]["qst_rule_op"].ToString().Trim();
				qc.m_nUseMana 		= CMFunction.GetJsonStringToInt( json["qst_data"]["enter_mana"].ToString().Trim() );
				qc.m_nStageCount 	= CMFunction.GetJsonStringToInt( json["qst_data"]["stg_cnt"].ToString().Trim() );

                
				ResultDataManager.instance.m_nMercRewrdPoint = CMFunction.GetJsonStringToInt(json["qst_data"]["hs_rewrd_point"].ToString().Trim());

				// Cleared first, so stages from a previous battle do not remain. Stages are added
				// in the order the reply lists them.
				MissionQuestManager.instance.ClearStageList();
				for( int i =0; i < json["stg_data"].Count; i++ )
				{
					StageClass tSData = new StageClass();
					tSData.m_nStageNB 		= CMFunction.GetJsonStringToInt( json["stg_data"][i]["stg_no"].ToString().Trim() );
					tSData.m_sBoss 			= json["stg_data"][i]["boss_yn"].ToString().Trim();
					tSData.m_nAppearEnemy	= CMFunction.GetJsonStringToInt( json["stg_data"][i]["appr_hro_cnt"].ToString().Trim() );
					tSData.m_nDropGold 		= CMFunction.GetJsonStringToInt( json["stg_data"][i]["drop_gold"].ToString().Trim() );
					tSData.m_nKillGold 		= CMFunction.GetJsonStringToInt( json["stg_data"][i]["hro_kill_gold"].ToString().Trim() );
					tSData.m_sStageBG 		= json["stg_data"][i]["stg_bg"].ToString().Trim();

					MissionQuestManager.instance.AddStage(tSData);
				}
				

				// Each enemy is parsed into temph and then copied onto the hero record that
				// InventoryManager.DBLoad_VirtualHero_One returns for its hero number. If that
				// call returns null, the enemy is skipped, which also shortens the list that
				// LoadResource walks.
				EnemyManager.instance.ClearEnemyList();
				//Hero Load
				for( int i =0; i< json["hero_data"].Count; i++ )
				{
					HeroClass temph = new HeroClass();
					temph.m_nStageNo 		= CMFunction.GetJsonStringToInt( json["hero_data"][i]["stg_no"].ToString().Trim() );
					temph.m_nHeroSQ 		= CMFunction.GetJsonStringToInt( json["hero_data"][i]["hro_sq"].ToString().Trim() );
					temph.m_nLV 			= CMFunction.GetJsonStringToInt( json["hero_data"][i]["curr_lv"].ToString().Trim() );
					
					temph.m_sDropYN 		= json["hero_data"][i]["drop_state"].ToString().Trim();
					temph.m_nDropGold 		= CMFunction.GetJsonStringToInt( json["hero_data"][i]["drop_gold"].ToString().Trim() );
					
					temph.m_sHeroID 		= json["hero_data"][i]["hro_id"].ToString().Trim();
					temph.m_nHeroNameSQ 	= CMFunction.GetJsonStringToInt( json["hero_data"][i]["hro_nm_sq"].ToString().Trim() );

					temph.m_sAtt  			= json["hero_data"][i]["attr_cd_no"].ToString().Trim();
					temph.m_nClassLV 		= CMFunction.GetJsonStringToInt( json["hero_data"][i]["cls_lv_no"].ToString().Trim() );
					
					temph.m_sTribeType  	= json["hero_data"][i]["tribe_type_no"].ToString().Trim();
					temph.m_sTendencyType  	= json["hero_data"][i]["cls_type_no"].ToString().Trim();
					temph.m_sSex  			= json["hero_data"][i]["hro_sex"].ToString().Trim();
					temph.m_nEnemyATKTurn   = CMFunction.GetJsonStringToInt( json["hero_data"][i]["atk_turn"].ToString().Trim() );
					
					temph.m_sEnemySizeType	= json["hero_data"][i]["enmy_pos"].ToString().Trim();
					temph.m_sAtlasName		= json["hero_data"][i]["atlas_nm"].ToString().Trim();

					temph.m_nHP 			= CMFunction.GetJsonStringToInt( json["hero_data"][i]["curr_hp"].ToString().Trim() );
					temph.m_nATK 			= CMFunction.GetJsonStringToInt( json["hero_data"][i]["curr_atk"].ToString().Trim() );
					temph.m_nRecup 			= CMFunction.GetJsonStringToInt( json["hero_data"][i]["curr_heal"].ToString().Trim() );
					temph.m_nDEF 			= CMFunction.GetJsonStringToInt( json["hero_data"][i]["curr_def"].ToString().Trim() );
					
					HeroClass tempHD = InventoryManager.instance.DBLoad_VirtualHero_One( temph.m_nHeroSQ );

					if( tempHD != null )
					{
						tempHD.m_nStageNo 		= temph.m_nStageNo;
						tempHD.m_nHeroSQ 		= temph.m_nHeroSQ;
						tempHD.m_sDropYN 		= temph.m_sDropYN;
						tempHD.m_nDropGold 		= temph.m_nDropGold;
						tempHD.m_nLV 			= temph.m_nLV;
						tempHD.m_sHeroID 		= temph.m_sHeroID;
						tempHD.m_nHeroNameSQ 	= temph.m_nHeroNameSQ;
						
						tempHD.m_sAtt  			= temph.m_sAtt;
						tempHD.m_nClassLV 		= temph.m_nClassLV;
						tempHD.m_sTribeType		= temph.m_sTribeType;
						tempHD.m_sTendencyType	= temph.m_sTendencyType;
						tempHD.m_sSex			= temph.m_sSex;
						
						tempHD.m_nEnemyATKTurn	= temph.m_nEnemyATKTurn;
						tempHD.m_sEnemySizeType	= temph.m_sEnemySizeType;
						tempHD.m_sAtlasName		= temph.m_sAtlasName;
						
						tempHD.m_nHP 			= temph.m_nHP;
						tempHD.m_nATK 			= temph.m_nATK;
						tempHD.m_nRecup 		= temph.m_nRecup;
						tempHD.m_nDEF 			= temph.m_nDEF;

						// In the tutorial battle, enemies are weakened using integer division: HP
						// 100 becomes 33 and ATK 45 becomes 22. Because this condition uses the
						// same test as the party branch, it matches whenever the tutorial party
						// was applied.
						if( CMDefineData.OPT_Game_tuto == "Y" &&
						    instance.m_nSelectMissionNum == 1 && 
							instance.m_nSelectQuestNum == 1)
						{
							//1/3로 
							tempHD.m_nHP 	= temph.m_nHP/3;
							tempHD.m_nATK 	= temph.m_nATK/2;
							tempHD.m_nDEF 	= temph.m_nDEF/2;
						}
						
						EnemyManager.instance.AddEnemyList( tempHD );
					}
				}
				// Init runs before the fields are filled, so values from a previous battle do not
				// carry over.
				ResultDataManager.instance.m_BattleData.Init();
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount 	= CMFunction.GetJsonStringToInt( json["battle_data"]["clr_qst_cnt"].ToString().Trim() );
				ResultDataManager.instance.m_BattleData.m_sMissionClear 	= json["battle_data"]["mission_clear"].ToString().Trim();
				ResultDataManager.instance.m_BattleData.m_nBT_Gold 			= CMFunction.GetJsonStringToInt( json["battle_data"]["bt_gold"].ToString().Trim() );
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal 		= CMFunction.GetJsonStringToInt( json["battle_data"]["bt_crystal"].ToString().Trim() );
				ResultDataManager.instance.m_BattleData.m_nBT_Exp 			= CMFunction.GetJsonStringToInt( json["battle_data"]["bt_exp"].ToString().Trim() );
				
				// Same Init-then-fill order for the player's end-of-battle result values.
				ResultDataManager.instance.m_ResultData.Init();
				ResultDataManager.instance.m_ResultData.m_nFinalLV 			= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_exp_sq"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalExp 		= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_exp"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp 		= CMFunction.GetJsonStringToInt( json["mem_result_data"]["curr_max_exp"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana 	= CMFunction.GetJsonStringToInt( json["mem_result_data"]["max_mana"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalQuestRank 	= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_curr_rank"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ 	= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_curr_mis"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ 	= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_curr_qst"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount = CMFunction.GetJsonStringToInt( json["mem_result_data"]["max_fnd_cnt"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalGold 		= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_gold"].ToString().Trim() );
				ResultDataManager.instance.m_ResultData.m_nFinalCrystal 	= CMFunction.GetJsonStringToInt( json["mem_result_data"]["mem_crystal"].ToString().Trim() );
				
				
				// Drop heroes are rebuilt from scratch. Each one copies the server fields onto the
				// stored hero record, is flagged m_bNewHero, and is skipped when no record is
				// found.
				ResultDataManager.instance.ClearDropHero();
				
				for( int i = 0; i <json["thero_result_data"].Count; i++ )
				{
					HeroClass newTHero = new HeroClass();

					newTHero.m_nTMP_SQ 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["thro_sq"].ToString().Trim() );
					newTHero.m_nHeroSQ 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["hro_sq"].ToString().Trim() );
					newTHero.m_sHeroID 				= json["thero_result_data"][i]["hro_id"].ToString().Trim();
					newTHero.m_sHeroName 			= json["thero_result_data"][i]["hro_nm"].ToString().Trim();
					
					newTHero.m_sLvUpTypeNo 			= json["thero_result_data"][i]["lv_up_type_no"].ToString().Trim(); 
					newTHero.m_nLV 					= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_lv"].ToString().Trim() );			
					newTHero.m_nMaxLV 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["max_lv"].ToString().Trim() );		
					newTHero.m_nCurrentExp 			= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_exp"].ToString().Trim() );	
					newTHero.m_nMaxExp 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["max_exp"].ToString().Trim() );			
					newTHero.m_nSkillLV 			= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_skl_lv"].ToString().Trim() );	
					newTHero.m_nCost 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_cost"].ToString().Trim() );			
					newTHero.m_nMaxSocket 			= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_cnt"].ToString().Trim() );			
					newTHero.m_nSocket1_HeroSQ 		= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim() );	
					newTHero.m_nSocket2_HeroSQ 		= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim() );		
					newTHero.m_nSocket3_HeroSQ 		= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim() );		
					newTHero.m_nSocket4_HeroSQ 		= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim() );	
					newTHero.m_nSocket5_HeroSQ 		= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim() );	
					newTHero.m_nSellCost 			= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["sell_money"].ToString().Trim() );	
					newTHero.m_nHP 					= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_hp"].ToString().Trim() );			
					newTHero.m_nATK 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_atk"].ToString().Trim() );			
					newTHero.m_nRecup 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["curr_heal"].ToString().Trim() );			
					newTHero.m_nAddHP 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["ad_hp"].ToString().Trim() );				
					newTHero.m_nAddATK 				= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["ad_atk"].ToString().Trim() );				
					newTHero.m_nAddRecup 			= CMFunction.GetJsonStringToInt( json["thero_result_data"][i]["ad_heal"].ToString().Trim() );			

					HeroClass dropHero = InventoryManager.instance.DBLoad_VirtualHero_One( newTHero.m_nHeroSQ );
					
					if( dropHero != null )
					{
						dropHero.m_nTMP_SQ 				= newTHero.m_nTMP_SQ;
						dropHero.m_nHeroSQ 				= newTHero.m_nHeroSQ;	
						dropHero.m_sHeroID 				= newTHero.m_sHeroID;
						dropHero.m_sHeroName 			= newTHero.m_sHeroName;
						
						dropHero.m_sLvUpTypeNo 			= newTHero.m_sLvUpTypeNo; 	 
						dropHero.m_nLV 					= newTHero.m_nLV;			 
						dropHero.m_nMaxLV 				= newTHero.m_nMaxLV;		 
						dropHero.m_nCurrentExp 			= newTHero.m_nCurrentExp;	 
						dropHero.m_nMaxExp 				= newTHero.m_nMaxExp;		 
						dropHero.m_nSkillLV 			= newTHero.m_nSkillLV;		 
						dropHero.m_nCost 				= newTHero.m_nCost;			 
						dropHero.m_nMaxSocket 			= newTHero.m_nMaxSocket;	 
						dropHero.m_nSocket1_HeroSQ 		= newTHero.m_nSocket1_HeroSQ; 
						dropHero.m_nSocket2_HeroSQ 		= newTHero.m_nSocket2_HeroSQ; 
						dropHero.m_nSocket3_HeroSQ 		= newTHero.m_nSocket3_HeroSQ; 
						dropHero.m_nSocket4_HeroSQ 		= newTHero.m_nSocket4_HeroSQ; 
						dropHero.m_nSocket5_HeroSQ 		= newTHero.m_nSocket5_HeroSQ; 
						dropHero.m_nSellCost 			= newTHero.m_nSellCost;		 
						dropHero.m_nHP 					= newTHero.m_nHP;			 
						dropHero.m_nATK 				= newTHero.m_nATK;			 
						dropHero.m_nRecup 				= newTHero.m_nRecup;		 
						dropHero.m_nAddHP 				= newTHero.m_nAddHP;		 
						dropHero.m_nAddATK 				= newTHero.m_nAddATK;		 
						dropHero.m_nAddRecup 			= newTHero.m_nAddRecup;	
						dropHero.m_bNewHero				= true;
						ResultDataManager.instance.AddDropHero( dropHero );
					}
				}
				
				//DBupdate
				QuestClass tTK = MissionQuestManager.instance.GetQuest( instance.m_nSelectQuestNum );
	
				// The quest record that was updated above is written back through dbAccess.
				dba.BattleDataUpdate( tTK );
				
				// The mana change time is saved to ResultDataManager, the database and player info
				// before StartTimeControl runs, because StartTimeControl parses m_ManaChangeTime
				// to place the countdown.
				ResultDataManager.instance.m_sManaChangeDTTM = json["mem_data"]["mana_chan_dttm"].ToString().Trim();		
	
				dba.UpdateUseManaChangeDTTM( ResultDataManager.instance.m_sManaChangeDTTM );
				
				CMData.instance.mPlayerInfo.m_ManaChangeTime = ResultDataManager.instance.m_sManaChangeDTTM;
				
				StartTimeControl();
				
				//마나 확인 하기
				EventMissionClass chkEM = MissionQuestManager.instance.GetEventMission( instance.m_nSelectMissionNum );
				
				// The panel is charged the event mission's entry mana when it is positive.
				// Otherwise, or when there is no event mission, it is charged the quest's
				// m_nUseMana.
				if( chkEM != null )
				{
					if( chkEM.m_nEnterMana > 0 )
					{
						PlayerPanelControl.instance.SetMana( chkEM.m_nEnterMana );
					}
					else
					{
						PlayerPanelControl.instance.SetMana( tTK.m_nUseMana );	
					}
				}
				else
				{
					PlayerPanelControl.instance.SetMana( tTK.m_nUseMana );	
				}
				
				// The server's current mana replaces the local value after the panel update and is
				// stored under CURR_MANA.
				CMData.instance.mPlayerInfo.m_nCurrentMana	= currMana;
				CMData.instance.UpdateMember_intValue( "CURR_MANA", currMana );
				
				// Resets the index and the list of requested atlases so this battle's load starts
				// from the first enemy, then starts the chain.
				m_nLoadResourceCount = 0;
				
				LoadResourceDummyList.Clear();
				LoadResource();
				
			}
			else if( json["result"].ToString() == "-14" )
			{
				Page_StandBy.instance.Hide();
			}
			else if( json["result"].ToString() == "0")
			{
				//재접속
				ServerManager.instance.CallServer_LiteLogin( gameObject, "Receive_ResultBattleLiteLogin" );
			}
			else
			{
				Page_StandBy.instance.Hide();
				// Any other code, and an empty reply, shows the error popup with the battle retry
				// and cancel handlers.
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ),gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_BattleFromPopup", "ClickCancel_BattleFromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ),gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_BattleFromPopup", "ClickCancel_BattleFromPopup");
		}
	}
	
	
	
	/// <summary>
	/// Callback named in the re-login request. It requests the battle data again.
	/// </summary>
	private void Receive_ResultBattleLiteLogin()
	{
		CallServer_TutoBattleData();
	}

	/// <summary>
	/// Both popup buttons lead back to CallServer_TutoBattleData, which arms a fresh timeout.
	/// </summary>
	private void ClickRetry_BattleFromPopup()
	{
		CallServer_TutoBattleData();
	}
	
	private void ClickCancel_BattleFromPopup()
	{
		CallServer_TutoBattleData();
	}
	
	#region RetryTimerSet
	/// <summary>
	/// Resets the elapsed time and arms the check. Calling it again while armed restarts the count
	/// with the new limit.
	/// </summary>
	private void StartTimeOut( float fTimeLimit )
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime 	= 0f;
		m_bStartTimeOutCheck	= true;
	}
	
	/// <summary>
	/// Disarms the check and clears the elapsed time. Receive_TutoBattleData and Update both call
	/// it.
	/// </summary>
	private void StopTimeOut()
	{
		m_fStartTimeOutTime 	= 0f;
		m_bStartTimeOutCheck	= false;
	}
	
	/// <summary>
	/// Called from Update when the timeout expires. It hides the standby page and shows the error
	/// popup, naming ClickRetry_FromPopup and ClickCancel_FromPopup as its button callbacks.
	/// </summary>
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText( 92062 ),gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	
	#endregion 	(RetryTimerSetting)
	#endregion  (Manager3Func)
	
	/// <summary>
	/// Loads one enemy atlas per step, and each completion calls RecvLoadData, which advances the
	/// index and calls back here. For atlases A, B, A, it downloads A, downloads B, and goes
	/// straight to RecvLoadData for the second A; at count 3 it loads the game UI.
	/// </summary>
	private void LoadResource()
	{
		List<HeroClass> enemyList = EnemyManager.instance.GetEnemyList();
		
		// Reached once every enemy has been handled, and also at once for an empty enemy list. The
		// stored battle JSON is handed to GameManager.
		if( m_nLoadResourceCount >= enemyList.Count )
		{
			//Go Game
			GameManager.instance.LoadGameUI( m_strBattleData );
		}
		else
		{
			GameManager.instance.WriteLog("Load Resource!  " +enemyList[m_nLoadResourceCount].m_sAtlasName );
			// An atlas already requested in this pass is not downloaded again, but RecvLoadData
			// still runs so that the index advances.
			if(LoadResourceDummyList.Contains(enemyList[m_nLoadResourceCount].m_sAtlasName) == true)
			{
				RecvLoadData();
				return;
			}
			// The name is recorded before the download starts, so a later enemy with the same
			// atlas takes the shortcut above.
			LoadResourceDummyList.Add(enemyList[m_nLoadResourceCount].m_sAtlasName);
			DownLoadAssetBudle.instance.ResourceLoadAtlas( enemyList[m_nLoadResourceCount].m_sAtlasName, gameObject, "RecvLoadData");
		}
	}
	
	/// <summary>
	/// Called back by name from ResourceLoadAtlas, and called directly for repeated atlases. It
	/// loads the atlas of the current enemy, moves to the next enemy and continues the chain.
	/// </summary>
	public void RecvLoadData()
	{
		List<HeroClass> enemyList = EnemyManager.instance.GetEnemyList();
		GameManager.instance.LoadAtlas( enemyList[m_nLoadResourceCount].m_sAtlasName );	
		
		m_nLoadResourceCount++;
		LoadResource();
	}
}

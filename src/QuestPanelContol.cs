/*
 * Runs the quest-selection panel for the selected mission. Awake builds a fixed pool of buttons
 * parked at DummyPos. SetQuestPanelUI activates the panel and calls the server, and RecvMiddleData
 * then fills one pool button per quest and starts a slide-in. ClickQuestSelect, ClickBack and
 * StartSceneOutAni each start a slide-out that FixedUpdate animates using per-button targets in
 * fCurrentSlidetPosX. NextPage then uses m_bNextPage and m_bMainNenuBTN to choose the next page.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPanelContol : MonoBehaviour
{
	/// <summary>
	/// Found lazily with FindObjectOfType; if none exists in the scene it logs and returns null.
	/// </summary>
	static public QuestPanelContol s_instance = null;
	static public QuestPanelContol instance {
		get {
			if(null == s_instance) {
				s_instance = FindObjectOfType(typeof(QuestPanelContol)) as QuestPanelContol;
				if(null == s_instance) {
					Debug.Log("Fail to get QuestPanelContol Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public GameObject QuestListBTN;
	private GameObject mPrePageObjPointer;
	
	public MercenaryPanelControl MercPanel;
	public MissionListPanelControl MissionListPan;
	public SpecialMissionListPanelControl SPMissionListPan;

	public Vector3 TitleBarPos = new Vector3( 0, 395, 0 );
	public Vector3 TitleLabelPos = new Vector3( -240, 395, 0 );
	
	/// <summary>
	/// Pool size; RecvMiddleData indexes the pool by quest index, so a mission is expected to have
	/// at most this many quests.
	/// </summary>
	public int MaxButtonDummy = 5;
	private List<GameObject> DummyBTNList = new List<GameObject>();
	/// <summary>
	/// Position where unused pool buttons are parked.
	/// </summary>
	private Vector3 DummyPos = new Vector3( 0, 1000, 0 );
	
	public float WaitUIPosX = 900;
	private List<QuestClass> listQuest = new List<QuestClass>();
	
	/// <summary>
	/// Target X for each button, indexed in the same order as DummyBTNList.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>();
	
	public float SlideAniSpeed = 10f;
	
	public float m_fButtonListHeight = 150f;

	/// <summary>
	/// Set true only by a successful quest selection; NextPage reads it to go on to the mercenary
	/// list.
	/// </summary>
	private bool m_bNextPage = false;
	public UILabel TitleText;
	public UILabel TitleTextBG;
	
	private bool m_bInPage = false;
	private bool m_bOutPage = false;

	private bool m_bShow = false;
	
	/// <summary>
	/// Set true only by StartSceneOutAni, telling NextPage to hand control to the previous page
	/// object instead of the mission list.
	/// </summary>
	private bool m_bMainNenuBTN = false;
	public NoEnterManaPop NoEnterManaCon;
	
	private string mMenuName;

	void Awake()
	{
		CreateDummyList();
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	void FixedUpdate()
	{
		if( m_bShow )
		{
			if( !UIManager.instance.bShowPopUp )
			{
				if( Input.GetKeyDown(KeyCode.Escape) )
				{
				}
			}
			
			// Each step moves every button a fraction deltaTime*SlideAniSpeed of its remaining
			// distance; with speed 10 and deltaTime 0.02 that is 20% per step.
			if( m_bInPage )
			{
				for( int i=0; i<DummyBTNList.Count; i++ )
				{
					DummyBTNList[i].transform.position = new Vector3( Mathf.Lerp( DummyBTNList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime*SlideAniSpeed ), DummyBTNList[i].transform.position.y, DummyBTNList[i].transform.position.z );
				}
				
				// Only the first button is tested because every button starts the same 750 units
				// from its target and moves by the same fraction, so all arrive together; once
				// within 2 units they snap exactly and the slide ends.
				if( DummyBTNList[0].transform.position.x <= fCurrentSlidetPosX[0]+2f )
				{
					for( int i=0; i<DummyBTNList.Count; i++ )
					{
						DummyBTNList[i].transform.position = new Vector3( fCurrentSlidetPosX[i], DummyBTNList[i].transform.position.y, DummyBTNList[i].transform.position.z );
					}
					
					m_bInPage = false;
				}
			}
			
			if( m_bOutPage )
			{
				for( int i=0; i<DummyBTNList.Count; i++ )
				{
					DummyBTNList[i].transform.position = new Vector3( Mathf.Lerp( DummyBTNList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime*SlideAniSpeed ), DummyBTNList[i].transform.position.y, DummyBTNList[i].transform.position.z );
				}
				
				// The mirror of the slide-in test: buttons move right, so the slide ends once the
				// first is within 2 units below its target.
				if( DummyBTNList[0].transform.position.x >= fCurrentSlidetPosX[0]-2f )
				{
					for( int i=0; i<DummyBTNList.Count; i++ )
					{
						DummyBTNList[i].transform.position = new Vector3( fCurrentSlidetPosX[i], DummyBTNList[i].transform.position.y, DummyBTNList[i].transform.position.z );
					}
					
					m_bOutPage = false;
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetMenu( string menu )
	{
		mMenuName = menu;
	}
	
	/// <summary>
	/// Opens the page named by SetMenu; a name not listed here does nothing.
	/// </summary>
	public void ChangePage()
	{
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
	}

	public void CreateDummyList()
	{
		// Each pool button is cloned from QuestListBTN at DummyPos, parented to this panel and
		// wired to send ClickQuestSelect here.
		for( int i=0; i<MaxButtonDummy; i++ )
		{
			GameObject newButton = (GameObject)Instantiate( QuestListBTN, DummyPos, transform.rotation );
			newButton.transform.parent = transform;
			
			UIButtonMessage newButtonMessageComponent = newButton.GetComponent("UIButtonMessage") as UIButtonMessage;
			newButtonMessageComponent.target = gameObject;
			newButtonMessageComponent.functionName = "ClickQuestSelect";
			
			DummyBTNList.Add( newButton );
		}
	}
	
	/// <summary>
	/// The buttons are not filled here; the server call names RecvMiddleData as the method to
	/// receive the result.
	/// </summary>
	public void SetQuestPanelUI()
	{
		PageManager.instance.SetNowPageName( "QuestPanel" );

		dbAccess db = dbAccess.instance; 
		db.GetMyQuestList( UIManager.instance.m_nSelectMissionNum );

		m_bShow = true;
		
		// Moves the panel back to X 0 from the WaitUIPosX spot where NextPage parks it.
		transform.position = new Vector3( 0, transform.position.y, transform.position.z );
		gameObject.SetActiveRecursively(true);
		
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_MiddleLogin (gameObject, "RecvMiddleData");
	}
	
	public void RecvMiddleData()
	{
		Page_StandBy.instance.Hide();
		
		m_bNextPage = false;
		
		NoEnterManaCon.HidePop();

		PageManager.instance.SetNowPageObjectPointer( gameObject );

		MissionClass mission = MissionQuestManager.instance.GetMission( UIManager.instance.m_nSelectMissionNum );
		TitleText.text = CMData.instance.GetText( mission.m_nNameSQ );
		TitleTextBG.text = TitleText.text;
		
		// Button i goes to Y 255 - i*m_fButtonListHeight; with the default 150, button 2 sits at Y
		// -45.
		float X = 0;
		float Y = 255;
		
		listQuest.Clear();
		MissionQuestManager.instance.GetQuestSetting( listQuest, UIManager.instance.m_nSelectMissionNum );
		for( int i=0; i<listQuest.Count; i++ )
		{
			DummyBTNList[i].transform.localPosition = new Vector3( X, Y - (i*m_fButtonListHeight), -97 );
			
			// Click wiring is set again on each fill.
			UIButtonMessage newButtonMessageComponent = DummyBTNList[i].GetComponent("UIButtonMessage") as UIButtonMessage;
			newButtonMessageComponent.target = gameObject;
			newButtonMessageComponent.functionName = "ClickQuestSelect";
			
			QuestListBTNControl questlist = DummyBTNList[i].GetComponent("QuestListBTNControl") as QuestListBTNControl;
			questlist.SetQuest( listQuest[i] );
			
			// The quest key becomes the object name, which ClickQuestSelect parses back with
			// int.Parse.
			DummyBTNList[i].name = listQuest[i].m_nQST_SQ.ToString();
		}
		
		// Each button's current X, unused ones included, becomes its target, and then every button
		// is pushed 750 units right so the slide-in brings it back.
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			fCurrentSlidetPosX.Add( DummyBTNList[i].transform.position.x );
			DummyBTNList[i].transform.position = new Vector3( DummyBTNList[i].transform.position.x + 750f, DummyBTNList[i].transform.position.y, DummyBTNList[i].transform.position.z );
		}
		
		gameObject.animation.Play("QuestIn");
		m_bInPage = true;
	}
	
	/// <summary>
	/// Parks every pool button so buttons filled for a previous mission do not show beside a
	/// shorter new list.
	/// </summary>
	public void ResetQuestPanelUI()
	{
		m_bShow = false;
		m_bOutPage = false;
		m_bInPage = false;

		for( int i=0; i<MaxButtonDummy; i++ )
		{
			DummyBTNList[i].transform.localPosition = DummyPos;
		}
	}
	
	public void ClickQuestSelect( GameObject obj )
	{
		SoundManager.instance.PlaySound("ClickNormal", false);

		// Relies on the object name being a numeric quest key set in RecvMiddleData.
		int key = int.Parse( obj.gameObject.name );
		QuestClass quest = MissionQuestManager.instance.GetQuest( key );
		MissionClass mission = MissionQuestManager.instance.GetMission( quest.m_nMIS_SQ );
		// Only type "S" missions check mana: a positive entry mana is compared with max mana,
		// otherwise the quest cost is. For example, entry 30 against max 25 opens the popup and
		// stops the selection.
		if( mission.m_sType == "S" ) //이벤트 미션
		{
			EventMissionClass eventquest = MissionQuestManager.instance.GetEventMission(quest.m_nMIS_SQ);
			if( eventquest != null )
			{
				if(eventquest.m_nEnterMana > 0) //입장 가능 여부 체크
				{
					if( eventquest.m_nEnterMana > CMData.instance.mPlayerInfo.m_nMaxMana )
					{
						NoEnterManaCon.ShowPop();
						return;
					}
				}
				else //입장 가능 여부 체크
				{
					if( quest.m_nUseMana > CMData.instance.mPlayerInfo.m_nMaxMana )
					{
						NoEnterManaCon.ShowPop();
						return;
					}
				}
			}
			else //입장 가능 여부 체크
			{
				if( quest.m_nUseMana > CMData.instance.mPlayerInfo.m_nMaxMana )
				{
					NoEnterManaCon.ShowPop();
					return;
				}
			}
		}
		
		m_bMainNenuBTN = false;
		UIManager.instance.m_nSelectQuestNum = key;

		// Targets lie 750 units right of the current positions, so the buttons slide out.
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			fCurrentSlidetPosX.Add( DummyBTNList[i].transform.position.x + 750f );
		}
		
		m_bOutPage = true;
		gameObject.animation.Play("QuestOut");
		m_bNextPage = true;
	}

	public void ClickBack()
	{
		SoundManager.instance.PlaySound("ButtonBack", false);

		fCurrentSlidetPosX.Clear();
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			fCurrentSlidetPosX.Add( DummyBTNList[i].transform.position.x + 750f );
		}
		
		m_bMainNenuBTN = false;
		m_bOutPage = true;
		gameObject.animation.Play("QuestOut");
		// False makes NextPage return to a mission list instead of the mercenary list.
		m_bNextPage = false;
	}

	public void NextPage()
	{
		// Both branches park the panel at WaitUIPosX, reset it and deactivate it; they differ only
		// in which page is shown next.
		if( m_bNextPage )
		{
			MercPanel.ShowMercenaryListUI();
			transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );
			ResetQuestPanelUI();
			gameObject.SetActiveRecursively(false);
		}
		else
		{
			transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );
			ResetQuestPanelUI();
			
			if( NoEnterManaCon.m_bShow )
			{
				NoEnterManaCon.HidePop();
			}
			
			// When leaving via StartSceneOutAni, the previous page object is told this panel is
			// its previous page and asked to start its own in-animation.
			if( !m_bMainNenuBTN )
			{
				if( UIManager.instance.m_bCurrentSpecialMission )
				{
					SPMissionListPan.ShowMission();
				}
				else
				{
					MissionListPan.ShowMission();
				}
			}
			else
			{
				if( mPrePageObjPointer != null )
				{
					mPrePageObjPointer.SendMessage("SetPrePageObjPointer", gameObject);
					mPrePageObjPointer.SendMessage("StartSceneInAni");
				}
			}
			gameObject.SetActiveRecursively(false);
		}
	}

	public void SetPrePageObjPointer( GameObject prepage )
	{
		mPrePageObjPointer = prepage;
	}

	/// <summary>
	/// Only marks this panel as the current page.
	/// </summary>
	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName( "QuestPanel" );
	}

	public void StartSceneOutAni()
	{
		// Starts the slide-out and opens the menu target from SetMenu right away, without waiting
		// for the slide to finish.
		fCurrentSlidetPosX.Clear();
		for( int i=0; i<DummyBTNList.Count; i++ )
		{
			fCurrentSlidetPosX.Add( DummyBTNList[i].transform.position.x + 750f);
		}
		
		m_bMainNenuBTN = true;
		m_bOutPage = true;
		gameObject.animation.Play("QuestOut");
		
		ChangePage();
	}
}

/*
 * Runs a Unity panel that loads a mercenary (helper hero) list from the server, shows one pooled
 * button per entry and slides the list in and out. ShowMercenaryListUI checks hero inventory space
 * and then calls CallServer_MercList, which shows a standby screen and starts a 30 second timeout.
 * Receive_MercList parses the JSON reply into HeroClass records in MercenaryManager and then calls
 * ShowMercPage, which lays out the buttons and offsets them so FixedUpdate can lerp them into
 * place. Selecting, going back or leaving by menu sets slide-out targets, and NextPage later acts
 * on the m_bNextPage and m_bMainNenuBTN flags those paths left behind. A timeout, an empty reply
 * or an unknown result code opens a retry/cancel popup, and result "0" runs a lite login before
 * asking for the list again.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MercenaryPanelControl : MonoBehaviour
{
	public static MercenaryPanelControl s_instance = null;
	/// <summary>
	/// Lazily finds the scene's panel on first access and caches it; if none exists it logs and
	/// returns null, so callers get null rather than an exception.
	/// </summary>
	public static MercenaryPanelControl instance{
		get{
			if( null == s_instance )
			{
				s_instance = GameObject.FindObjectOfType(typeof(MercenaryPanelControl)) as MercenaryPanelControl;
				if( null == s_instance )
				{
					Debug.Log("Fail to get MercenaryPanelControl Manager Instance");
				}
			}
			return s_instance;
		}
	}
	private bool m_bShow = false;

	/// <summary>
	/// CurrentList holds the buttons now on screen and is what the slide animations move; PreList
	/// and NextList are only filled by the paged layout in SetMercenaryListChangePage.
	/// </summary>
	private List<GameObject> CurrentList = new List<GameObject>();
	private List<GameObject> PreList = new List<GameObject>();
	private List<GameObject> NextList = new List<GameObject>();

	/// <summary>
	/// X positions recorded right after the paged layout, one per button in the matching list, so
	/// SlideFail can snap every button back to them.
	/// </summary>
	private List<float> fCurrentStartPosX = new List<float>();
	private List<float> fPreStartPosX = new List<float>();
	private List<float> fNextStartPosX = new List<float>();

	public float SlideRange = 200.0f;

	private float m_fMouseDownPosX = 0.0f;

	public float PagePosX = 750.0f;

	private int m_nPageNB = 0;
	private int m_nPrePageNB = 0;
	private int m_nNextPageNB = 0;
	private int m_nMaxPageNB = 0;

	private bool m_bDrag = false;
	
	public int PageBTNCount = 4;
	
	private bool m_bMouseDownLock = false;
	private bool m_bMouseUpLock = true;
	
	private bool m_bListCreate = false;
	
	public GameObject MercenaryListBTN;
	public float ButtonHeight = 170.0f;
	
	/// <summary>
	/// Parking spot far above the view for pooled buttons that are not in use.
	/// </summary>
	private Vector3 DummyPos = new Vector3(0.0f, 1000.0f, 0.0f);

	/// <summary>
	/// Pool size. SetMercenaryListUI indexes the pool by mercenary index, so the mercenary count
	/// must not exceed this. The paged layout fills up to three pages, and 3 pages of the default
	/// PageBTNCount of 4 is exactly the default 12.
	/// </summary>
	public int MaxButtonDummy = 12;

	public float SlideAniSpeed = 10.0f;

	private bool m_bSlideAni = false;

	private bool m_bRightSlide = false;
	private bool m_bLeftSlide = false;
	private bool m_bLeftFailSlide = false;
	private bool m_bRightFailSlide = false;

	private bool m_bSlideLock = false;

	/// <summary>
	/// InitMercenaryList writes PageBTNCount entries here, so PageBTNCount must stay at 9 or below.
	/// </summary>
	private float[] fCurrentPosX = new float[9];
	
	public Vector3 MercenaryButtonPos = new Vector3(0.0f, 260.0f, 100.0f);
	public int MercenaryCount = 8;

	private int m_nDummyCount = 0;

	private float m_fClickTimeLimit = 0.2f;
	
	private float m_fClickTime;
	private bool m_bClick;
	private bool m_bShowHeroInfo;

	/// <summary>
	/// Index picked through ClickSelectMerceBTN, taken from the clicked button's name; NextPage
	/// uses it to pick from MercenaryList.
	/// </summary>
	private int m_nSelectMerce = -1;

	/// <summary>
	/// Index taken from a thumbnail click in Update; it chooses the hero passed to the hero info
	/// page.
	/// </summary>
	private int m_nSelectMercIndex = -1;

	/// <summary>
	/// NextPage moves the whole panel to this X to take it out of view.
	/// </summary>
	private float WaitUIPosX = 1800.0f;

	public PartyBossPanelControl PartyBossControl;

	public QuestPanelContol QuestListPan;

	/// <summary>
	/// Target X for each CurrentList button during a slide; it must have the same length and order
	/// as CurrentList, because FixedUpdate indexes both with the same counter.
	/// </summary>
	private List<float> fCurrentSlidetPosX = new List<float>();

	public UILabel CurrentPageText;
	public UILabel PrePageText;
	public UILabel NextPageText;

	

	public GameObject LeftArrow;
	public GameObject RightArrow;
	public GameObject PageSpr;

	public Vector3 TitleBarPos = new Vector3(0.0f,395.0f,0.0f);
	public Vector3 TitleLabelPos = new Vector3(-240.0f,395.0f,50.0f);
	public Vector3 ArrowSlidePos = new Vector3(0.0f,-390.0f,50.0f);

	private List<GameObject> DummyBTNList = new List<GameObject>();

	/// <summary>
	/// Page object set through SetPrePageObjPointer; NextPage messages it when the panel was left
	/// through the main menu.
	/// </summary>
	GameObject mPrePageObjPointer = null;

	/// <summary>
	/// Set true by ClickSelectMerceBTN and false by ClickBack, so NextPage either commits the
	/// selection or leaves without one.
	/// </summary>
	bool m_bNextPage = false;

	bool m_bInPage = false;
	bool m_bOutPage = false;

	MissionClass SelectMission = null;

	public Obj_Popup mObj_ServerCallErrorPopup;

	public GameObject PageHeroInfo;

	// Use this for initialization
	void Start () 
	{
		CreateDummyList();
	}

	/// <summary>
	/// True only after StartSceneOutAni; it sends NextPage to the previous-page branch instead of
	/// the quest list.
	/// </summary>
	bool m_bMainNenuBTN = false;

	public UIPanel DragPanel;

	/// <summary>
	/// Seconds counted since StartTimeOut, advanced in Update only while m_bStartTimeOutCheck is
	/// set.
	/// </summary>
	float m_fStartTimeOutTime = 0.0f;
	bool m_bStartTimeOutCheck = false;
	float m_fTimeOutTimeLimit = 30.0f;

	// Update is called once per frame
	void FixedUpdate () 
	{
		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so each step covers deltaTime *
		// SlideAniSpeed of the remaining distance. With a 0.02 step and the default speed of 10,
		// that is 20%, so a 750 offset shrinks to 600, then 480, and so on.
		if( m_bShow )
		{
			if( m_bInPage )
			{
				for( int i = 0; i < CurrentList.Count; i++ )
				{
					CurrentList[i].transform.position = new Vector3( Mathf.Lerp( CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed),
					                                           		CurrentList[i].transform.position.y,
					                                           		CurrentList[i].transform.position.z );
				}
				// Sliding in moves buttons left onto their targets, so it ends once the first
				// button is within 2 units. Only the first button is tested because every button
				// was offset by the same amount, and the snap loop removes the lerp's leftover
				// gap. The Count check keeps an empty list from indexing fCurrentSlidetPosX.
				if( CurrentList.Count == 0 || CurrentList[0].transform.position.x <= fCurrentSlidetPosX[0] + 2.0f )
				{
					for (int j = 0; j < CurrentList.Count; j++)
					{
						CurrentList [j].transform.position = new Vector3 (fCurrentSlidetPosX[j],
						                                                  CurrentList [j].transform.position.y,
						                                                  CurrentList [j].transform.position.z);
					}

					m_bInPage = false;
				}
			}	

			// Slide-out targets are current X + 750, set by ClickSelectMerceBTN, ClickBack and
			// StartSceneOutAni just before they raise this flag.
			if( m_bOutPage )
			{
				for( int i = 0; i < CurrentList.Count; i++ )
				{
					CurrentList[i].transform.position = new Vector3( Mathf.Lerp( CurrentList[i].transform.position.x, fCurrentSlidetPosX[i], Time.deltaTime * SlideAniSpeed),
					                                                CurrentList[i].transform.position.y,
					                                                CurrentList[i].transform.position.z );
				}
				// The mirror of the slide-in check for the slide-out to the right.
				if( CurrentList.Count == 0 || CurrentList[0].transform.position.x >= fCurrentSlidetPosX[0] - 2.0f )
				{
					for (int j = 0; j < CurrentList.Count; j++)
					{
						CurrentList [j].transform.position = new Vector3 (fCurrentSlidetPosX[j],
						                                                  CurrentList [j].transform.position.y,
						                                                  CurrentList [j].transform.position.z);
					}
					m_bOutPage = false;
				}
			}
		}
	}

	void Update()
	{
		if( m_bShow )
		{
			// While the button is held, every pooled button's thumbnail is polled. A flagged one
			// opens hero info, using the button's name (its list index from the layout) to pick
			// the hero. m_bShowHeroInfo blocks further opens until the hero info page calls
			// BackHeroInfo by name.
			if( Input.GetMouseButton(0) )
			{
				if( !m_bClick && !m_bShowHeroInfo )
				{
					for( int i = 0; i < DummyBTNList.Count; i++ )
					{
						MercenaryListBTNControl listbtn_script = DummyBTNList[i].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
						ClickThumbnail clickbtn_script = listbtn_script.ThumbnailBTN.GetComponent("ClickThumbnail") as ClickThumbnail;
						if( clickbtn_script.m_bClick )
						{
							m_nSelectMercIndex = int.Parse(DummyBTNList[i].name);
							
							m_bShowHeroInfo = true;
							m_bClick = false;
							
							m_fClickTime = 0.0f;
							
							List<HeroClass> MercList = MercenaryManager.instance.MercenaryList;

							Debug.Log("Show!!!!!!!! Info!!!!!");

							PageManager.instance.ShowPage_HeroInfo( MercList[m_nSelectMercIndex], this.gameObject, "BackHeroInfo" );
						}
					}
				}
			}
			if( Input.GetMouseButtonUp(0) )
			{
				m_bClick = false;
				m_fClickTime = 0.0f;
			}
		}

		// The timeout runs whether or not the panel is shown; when it expires the check is stopped
		// first so the popup opens once.
		if( m_bStartTimeOutCheck )
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}

	}

	/// <summary>
	/// Called by name from the hero info page when it closes, which lets Update open hero info
	/// again.
	/// </summary>
	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}

	/// <summary>
	/// Restarts the count from zero, so a second call extends the wait rather than adding to it.
	/// </summary>
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}

	string mMenuName;

	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}

	/// <summary>
	/// Dispatches on the key stored by SetMenu; any other key does nothing. The play key opens the
	/// special mission list when UIManager's flag is set and the normal mission list otherwise.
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


	/// <summary>
	/// Both popup buttons report back to this object by method name: retry goes to
	/// ClickRetry_FromPopup, cancel to ClickCancel_FromPopup.
	/// </summary>
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
	}

	/// <summary>
	/// Shows the standby screen and starts the timeout before the request, then activates the panel
	/// and its children and names Receive_MercList as the method on this object that gets the
	/// reply.
	/// </summary>
	private void CallServer_MercList()
	{
		Page_StandBy.instance.Show();
		StartTimeOut(30.0f);

		gameObject.SetActiveRecursively(true);
		ServerManager.instance.SCall_MercenaryList2(
				gameObject
				, "Receive_MercList")
				;
	}

	/// <summary>
	/// The timeout is stopped first so a reply that comes back does not also trigger the retry
	/// popup.
	/// </summary>
	void Receive_MercList(string result)
	{
		StopTimeOut();
		if (result != string.Empty)
		{
			JsonData jsonstring = JsonMapper.ToObject(result);
			if (jsonstring ["result"].ToString() == "1")
			{
				// The stored list is cleared and rebuilt only when fnd_data is non-empty;
				// otherwise the previous list stays and the page is still shown.
				if (jsonstring ["fnd_data"].ToString() != string.Empty)
				{
					MercenaryManager.instance.ClearMercList();
					for (int n = 0; n < jsonstring ["fnd_data"].Count; ++n)
					{
						HeroClass info = new HeroClass ();

						info.m_sFriendType = jsonstring ["fnd_data"] [n] ["friend"].ToString().Trim();

						info.m_nHeroSQ = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["hro_sq"].ToString().Trim());
						info.m_sFriendName = jsonstring ["fnd_data"] [n] ["mem_nnm"].ToString().Trim();
						info.m_nUserLevel = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["mem_exp_sq"].ToString().Trim());
						info.m_nHelpCount = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["fnd_help_cnt"].ToString().Trim());
						info.m_sMemCD = jsonstring ["fnd_data"] [n] ["mem_cd"].ToString().Trim();

						info.m_nHP = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_hp"].ToString().Trim());
						info.m_nATK = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_atk"].ToString().Trim());
						info.m_nRecup = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_heal"].ToString().Trim());

						info.m_nAddHP = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["ad_hp"].ToString().Trim());
						info.m_nAddATK = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["ad_atk"].ToString().Trim());
						info.m_nAddRecup = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["ad_heal"].ToString().Trim());
						
						info.m_nCost = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_cost"].ToString().Trim());
						
						info.m_sLvUpTypeNo = jsonstring ["fnd_data"] [n] ["lv_up_type_no"].ToString().Trim();
						info.m_nLV = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_lv"].ToString().Trim());

						info.m_nMaxLV = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["max_lv"].ToString().Trim());
	
						info.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_exp"].ToString().Trim());
						info.m_nMaxExp = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["max_exp"].ToString().Trim());

						info.m_nSkillIndex = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["bsc_skl_sq"].ToString().Trim());
						info.m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["ldr_skl_sq"].ToString().Trim());
						info.m_nSkillLV = CMFunction.GetJsonStringToInt(jsonstring ["fnd_data"] [n] ["curr_skl_lv"].ToString().Trim());
					

						// The key is looked for in the whole raw reply, so once it appears
						// anywhere it is read from every entry.
						if( result.Contains("order_type") )
						{
							info.m_sVIPOrderType = jsonstring ["fnd_data"] [n] ["order_type"].ToString().Trim();
						}


						// Each entry is matched to a local base hero by m_nHeroSQ. Entries with no
						// local record are left out of the list, and for the rest the server
						// values overwrite the base record's fields.
						HeroClass myherobasicinfo = InventoryManager.instance.DBLoad_VirtualHero_One( info.m_nHeroSQ );

						if( myherobasicinfo != null )
						{
							myherobasicinfo.m_nMyHeroSQ = -1;

							myherobasicinfo.m_sFriendType = info.m_sFriendType;

							myherobasicinfo.m_nHeroSQ = info.m_nHeroSQ;
							myherobasicinfo.m_sFriendName = info.m_sFriendName;
							myherobasicinfo.m_nUserLevel = info.m_nUserLevel;
							myherobasicinfo.m_nHelpCount = info.m_nHelpCount;
							myherobasicinfo.m_sMemCD = info.m_sMemCD;

							myherobasicinfo.m_nHP = info.m_nHP;
							myherobasicinfo.m_nATK = info.m_nATK;
							myherobasicinfo.m_nRecup = info.m_nRecup;

							myherobasicinfo.m_nAddHP = info.m_nAddHP;
							myherobasicinfo.m_nAddATK = info.m_nAddATK;
							myherobasicinfo.m_nAddRecup = info.m_nAddRecup;

							myherobasicinfo.m_nCost = info.m_nCost;
							
							myherobasicinfo.m_sLvUpTypeNo = info.m_sLvUpTypeNo;

							myherobasicinfo.m_nLV = info.m_nLV;
							myherobasicinfo.m_nMaxLV = info.m_nMaxLV;
							myherobasicinfo.m_nCurrentExp = info.m_nCurrentExp;
							myherobasicinfo.m_nMaxExp = info.m_nMaxExp;
							
							myherobasicinfo.m_nSkillIndex = info.m_nSkillIndex;
							myherobasicinfo.m_nLeaderSkillIndex = info.m_nLeaderSkillIndex;
							myherobasicinfo.m_nSkillLV = info.m_nSkillLV;

							myherobasicinfo.m_UnkownStep = 2;

							myherobasicinfo.m_sVIPOrderType = info.m_sVIPOrderType;



							MercenaryManager.instance.AddMercList( myherobasicinfo );
						}
					}
				}
				Page_StandBy.instance.Hide();
				ShowMercPage();
			}
			else if (jsonstring ["result"].ToString() == "0")
			{
				// Result "0" leads to a lite login, whose reply handler asks for the list again,
				// restarting the standby screen and the timeout.
				ServerManager.instance.CallServer_LiteLogin(
						gameObject
						, "Receive_ResultLiteLogin")
						;
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
			}

		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup( CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup" );
		}
	}

	/// <summary>
	/// Called by name once the lite login returns.
	/// </summary>
	void Receive_ResultLiteLogin()
	{	
		CallServer_MercList();
	}

	private void ClickRetry_FromPopup()
	{
		CallServer_MercList();
	}
	
	/// <summary>
	/// Cancelling the popup leaves the mercenary list and returns to the quest panel.
	/// </summary>
	private void ClickCancel_FromPopup()
	{
		QuestListPan.SetQuestPanelUI();
	}

	/// <summary>
	/// Moves the panel back to X 0 and lays out the buttons. Each laid-out X is saved as the slide
	/// target and the button is pushed 750 to the right; a button placed at 0 starts at 750 and
	/// FixedUpdate brings it back to 0.
	/// </summary>
	private void ShowMercPage()
	{
		PageManager.instance.SetNowPageName("MercenaryPanel");
		
		transform.position = new Vector3 (0.0f, transform.position.y, transform.position.z);
		SetMercenaryListUI();
		
		fCurrentSlidetPosX.Clear();
		
		for (int i = 0; i < CurrentList.Count; i++)
		{
			fCurrentSlidetPosX.Add (CurrentList [i].transform.position.x);
			CurrentList [i].transform.position = new Vector3 (CurrentList [i].transform.position.x + 750.0f,
			                                                  CurrentList [i].transform.position.y,
			                                                  CurrentList [i].transform.position.z);
		}
		
		animation.Play ("MercenaryIn");
		m_bInPage = true;
		
		PageManager.instance.SetNowPageObjectPointer (this.gameObject);
	}

	public void ShowMercenaryListUI()
	{
		// Too many held heroes for the inventory limit shows a warning and skips the server call;
		// a count equal to the limit still goes ahead.
		if (InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven) {
			InventoryWarringPop.instance.SetInventoryWarring ();
			return;
		}

		CallServer_MercList ();

	}

	/// <summary>
	/// Builds the button pool once, parked at DummyPos under DragPanel and wired to
	/// ClickSelectMerceBTN. A UIPanel on a clone is removed so NGUI draws the clone through
	/// DragPanel rather than through a panel of its own.
	/// </summary>
	public void CreateDummyList()
	{
		for( int i = 0; i < MaxButtonDummy; ++i)
		{
			GameObject temp = ((GameObject)Instantiate( MercenaryListBTN, DummyPos, transform.rotation ));
			temp.transform.parent = DragPanel.transform;


			UIButtonMessage button_script_ = temp.GetComponent("UIButtonMessage") as UIButtonMessage;
			button_script_.target = this.gameObject;
			button_script_.functionName = "ClickSelectMerceBTN";
			if( temp.GetComponent<UIPanel>() != null )
			{
				Destroy( temp.GetComponent<UIPanel>() );

			}

			DummyBTNList.Add(temp);
		}
	}

	/// <summary>
	/// Clears click and selection state only; it leaves button positions and slide flags alone,
	/// unlike ResetMercePanelUI.
	/// </summary>
	public void SetMerPanelUI()
	{
		m_bNextPage = false;
		m_fClickTime = 0.0f;
		m_bClick = false;
		m_bShowHeroInfo = false;

		m_nSelectMerce = -1;
		m_nSelectMercIndex = -1;
	}

	/// <summary>
	/// Also stops any slide and parks every pooled button, though their names and active state are
	/// left as they are.
	/// </summary>
	public void ResetMercePanelUI()
	{
		m_fClickTime = 0.0f;
		m_bClick = false;
		m_bShowHeroInfo = false;

		m_nSelectMerce = -1;
		m_nSelectMercIndex = -1;

		m_bOutPage = false;
		m_bInPage = false;

		for (int i = 0; i < DummyBTNList.Count; i++)
		{
			DummyBTNList [i].transform.position = DummyPos;
		}
	}

	/// <summary>
	/// Clicks made while a drag is flagged are ignored. The button's name, set during layout, is
	/// its MercenaryList index. The slide-out targets come from the buttons' current X, and
	/// m_bNextPage tells NextPage to commit this choice.
	/// </summary>
	public void ClickSelectMerceBTN( GameObject obj )
	{
		if( m_bDrag )
		{
			return;
		}

		int nNum = int.Parse( obj.gameObject.name );
		

		m_nSelectMerce = nNum;

		if( m_nSelectMerce == -1 )
		{
			return;
		}

		m_bMainNenuBTN = false;
		
		SoundManager.instance.PlaySound("ClickNormal", false);

		fCurrentSlidetPosX.Clear ();
		for (int i = 0; i < CurrentList.Count; i++)
		{
			fCurrentSlidetPosX.Add (CurrentList [i].transform.position.x + 750.0f);
		}
		m_bOutPage = true;
		animation.Play("MercenaryOut");

		m_bNextPage = true;
	
	}

	/// <summary>
	/// Same slide-out as a selection, but it clears m_bNextPage and m_bMainNenuBTN so NextPage
	/// returns to the quest panel.
	/// </summary>
	public void ClickBack()
	{
		SoundManager.instance.PlaySound("ButtonBack", false);
		
		fCurrentSlidetPosX.Clear ();
		for (int i = 0; i < CurrentList.Count; i++)
		{
			fCurrentSlidetPosX.Add (CurrentList [i].transform.position.x + 750.0f);
		}
		m_bOutPage = true;
		m_bMainNenuBTN = false;
		animation.Play("MercenaryOut");

		m_bNextPage = false;
	}

	/// <summary>
	/// With a selection, the party is cleared and the chosen mercenary goes into party slot index
	/// 5, so the party list must hold at least six entries. The index is recorded in UIManager and
	/// the panel is parked before the boss panel opens.
	/// </summary>
	public void NextPage()
	{
		if( m_bNextPage )
		{
			PartyManager.instance.ClearPartylist();
			List<HeroClass> MercList = MercenaryManager.instance.MercenaryList;
			List<HeroClass> Party = PartyManager.instance.GetPartyList ();

			Party[5].SetHero( MercList[m_nSelectMerce] );

			UIManager.instance.m_nSelectMerceNum = m_nSelectMerce;

			transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );

			InitMercenaryList();
			ResetMercePanelUI();

			PartyBossControl.ShowPartyBoss();

		}
		else
		{

			transform.position = new Vector3( WaitUIPosX, transform.position.y, transform.position.z );

			ResetMercePanelUI();

			if( m_bMainNenuBTN == false )
			{
				QuestListPan.SetQuestPanelUI();
			}
			else
			{
                // The previous page gets this panel as its own previous-page object first, then is
                // told to play its entry.
                if( mPrePageObjPointer != null )
                {
					mPrePageObjPointer.SendMessage("SetPrePageObjPointer", this.gameObject);
					mPrePageObjPointer.SendMessage("StartSceneInAni");
                }
			}

		}
	}

	/// <summary>
	/// InitMercenaryList clears m_bShow, so m_bShow has to be set after that call or Update and
	/// FixedUpdate would ignore the panel. Buttons are stacked down from MercenaryButtonPos one
	/// ButtonHeight apart; with the defaults that gives y 260, 90, -80 and so on.
	/// </summary>
	public void SetMercenaryListUI()
	{

		SetMerPanelUI();

		InitMercenaryList();
		m_bShow = true;
		
		Vector3 pos = MercenaryButtonPos;
		
		float fX = pos.x;
		float fY = pos.y;

		for (int j = 0; j < MercenaryManager.instance.MercenaryList.Count; j++)
		{
			DummyBTNList[j].SetActiveRecursively(true);
			DummyBTNList[j].transform.position = new Vector3(fX, fY, pos.z);
			UIButtonMessage button_script_ = DummyBTNList[j].GetComponent("UIButtonMessage") as UIButtonMessage;
			button_script_.target = this.gameObject;
			
			DummyBTNList[j].name = j.ToString();
			
			MercenaryListBTNControl Merc = DummyBTNList[j].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
			Merc.SetMerc( MercenaryManager.instance.MercenaryList[j] );

			// Drag contents are turned off on each button when there are five or fewer mercenaries
			// and turned on when there are more.
			if( MercenaryManager.instance.MercenaryList.Count <= 5 )
			{
				UIDragPanelContents panel = DummyBTNList[j].GetComponent("UIDragPanelContents") as UIDragPanelContents;
				panel.enabled = false;
			}
			else
			{
				UIDragPanelContents panel = DummyBTNList[j].GetComponent("UIDragPanelContents") as UIDragPanelContents;
				panel.enabled = true;
			}
			
			CurrentList.Add(DummyBTNList[j]);
			fY -= ButtonHeight;
		}
	}

	/// <summary>
	/// Returns paging and drag state to page 1, hides the panel and empties the button lists. All
	/// PageBTNCount slots of fCurrentPosX get the same X.
	/// </summary>
	public void InitMercenaryList()
	{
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
		
		ClearList();
		
		Vector3 pos = MercenaryButtonPos;
		float fX = pos.x;
		float fY = pos.y;
		for (int i = 0; i < PageBTNCount; i++)
		{
			fCurrentPosX [i] = fX;

			fY -= ButtonHeight;
		}
	}

	/// <summary>
	/// The RemoveRange calls leave one item that the following Clear removes, so each list ends
	/// empty. The pool is then parked, renamed and deactivated.
	/// </summary>
	private void ClearList()
	{
		if (CurrentList.Count > 0)
		{
			CurrentList.RemoveRange(0 ,CurrentList.Count - 1);
		}
		CurrentList.Clear();
		
		if (PreList.Count > 0)
		{
			PreList.RemoveRange(0, PreList.Count - 1);
		}
		PreList.Clear ();
		
		if (NextList.Count > 0)
		{
			NextList.RemoveRange(0, NextList.Count - 1);
		}
		NextList.Clear ();
		
		for (int i = 0; i < DummyBTNList.Count; i++)
		{
			DummyBTNList[i].transform.position = DummyPos;
			DummyBTNList[i].name = "MercBTN";
			DummyBTNList[i].SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// nIndex 0 places the page in the center, 1 shifts it right by PagePosX (next page), and 2
	/// shifts it left (previous page). Buttons are taken from the pool in order through
	/// m_nDummyCount, so the caller must reset it before the first page.
	/// </summary>
	private void SetMercenaryPageList(int nPageIndex, List<GameObject> list, int nIndex)
	{
		 int nMaxBTN = 0;
		Vector3 pos = MercenaryButtonPos;
		if (nPageIndex == 1)
		{
			float fPosParam = 0.0f;
			
			if (nIndex == 1)
			{
				fPosParam = PagePosX;
			}
			else if (nIndex == 2)
			{
				fPosParam = -PagePosX;
			}
			
			
			float fX = pos.x + fPosParam;
			float fY = pos.y;
			
			// Page 1 is full whenever there are at least PageBTNCount mercenaries; otherwise it
			// holds them all.
			if (MercenaryManager.instance.MercenaryList.Count > PageBTNCount - 1)
			{
				nMaxBTN = PageBTNCount;
			}
			else
			{
				nMaxBTN = MercenaryManager.instance.MercenaryList.Count;
			}
			
			for (int j = 0; j < nMaxBTN; j++)
			{
				DummyBTNList[m_nDummyCount].SetActiveRecursively(true);
				DummyBTNList[m_nDummyCount].transform.position = new Vector3(fX, fY, pos.z);
				UIButtonMessage button_script_ = DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
				button_script_.target = this.gameObject;
				DummyBTNList[m_nDummyCount].name = j.ToString();
				
				MercenaryListBTNControl Merc = DummyBTNList[m_nDummyCount].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
				Merc.SetMerc( MercenaryManager.instance.MercenaryList[j] );
				
				list.Add(DummyBTNList[m_nDummyCount]);
				
				m_nDummyCount++;
				
				fY -= ButtonHeight;
			}
		}
		else
		{
			 nMaxBTN = 0;
			// First list index of the page; page 3 with 4 buttons per page starts at index 8.
			int nIndex2 = nPageIndex * PageBTNCount - PageBTNCount;

			if (nPageIndex != m_nMaxPageNB)
			{
				nMaxBTN = PageBTNCount;
			}
			else
			{
				//마지막 페이지
				nMaxBTN = (MercenaryManager.instance.MercenaryList.Count - PageBTNCount) % PageBTNCount;
                // Last page size: with 10 mercenaries and 4 per page, (10 - 4) % 4 = 2, so page 3
                // shows indices 8 and 9. A remainder of 0 means the last page is full.
                if( nMaxBTN == 0 )
                {
                    nMaxBTN = PageBTNCount;
                }
			}
			
			float fPosParam = 0.0f;

			if (nIndex == 1)
			{
				fPosParam = PagePosX;
			}
			else if (nIndex == 2)
			{
				fPosParam = -PagePosX;
			}
			
			
			float fX = pos.x + fPosParam;
			float fY = pos.y;


			for (int j = nIndex2; j < nMaxBTN + nIndex2; j++)
			{
				DummyBTNList[m_nDummyCount].SetActiveRecursively(true);
				DummyBTNList[m_nDummyCount].transform.position = new Vector3(fX, fY, pos.z);
				UIButtonMessage button_script_ = DummyBTNList[m_nDummyCount].GetComponent("UIButtonMessage") as UIButtonMessage;
				button_script_.target = this.gameObject;
				button_script_.functionName = "ClickSelectMerceBTN";
				
				DummyBTNList[m_nDummyCount].name = j.ToString();
				
				MercenaryListBTNControl Merc = DummyBTNList[m_nDummyCount].GetComponent("MercenaryListBTNControl") as MercenaryListBTNControl;
				Merc.SetMerc( MercenaryManager.instance.MercenaryList[j] );
				
				list.Add(DummyBTNList[m_nDummyCount]);
				
				m_nDummyCount++;
				
				fY -= ButtonHeight;
			}
		}
	}

	/// <summary>
	/// Neighbor pages wrap around: with 3 pages, page 1 has previous 3 and next 2, and page 3 has
	/// next 1. With fewer than two pages the neighbor numbers keep their earlier values.
	/// </summary>
	private void SetMercenaryListChangePage()
	{
		m_bSlideLock = false;
		m_bMouseDownLock = false;
		m_bMouseUpLock = true;
		
		m_bDrag = false;
		
		m_bListCreate = true;
		
		if ( m_nMaxPageNB >= 2)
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
		
		ClearList();
		
		m_nDummyCount = 0;
		
		// Order fixes how the pool is used: the current page takes the first buttons, then the
		// next page, then the previous one.
		SetMercenaryPageList(m_nPageNB, CurrentList, 0);
		SetMercenaryPageList(m_nNextPageNB, NextList, 1);
		SetMercenaryPageList(m_nPrePageNB, PreList, 2);
		
		fCurrentStartPosX.Clear();
		fPreStartPosX.Clear();
		fNextStartPosX.Clear();
		
		for (int i = 0; i < CurrentList.Count; i++)
		{
			fCurrentStartPosX.Add(CurrentList[i].transform.position.x);
		}
		for (int i = 0; i < PreList.Count; i++)
		{
			fPreStartPosX.Add(PreList[i].transform.position.x);
		}
		for (int i = 0; i < NextList.Count; i++)
		{
			fNextStartPosX.Add(NextList[i].transform.position.x);
		}
		
		
		m_bListCreate = false;
		
	}
	
	/// <summary>
	/// Puts every button back at the X recorded by SetMercenaryListChangePage; each list must still
	/// match its recorded list in length.
	/// </summary>
	private void SlideFail()
	{
		for (int i = 0; i < CurrentList.Count; i++)
		{
			CurrentList[i].transform.position = new Vector3(fCurrentStartPosX[i], CurrentList[i].transform.position.y, CurrentList[i].transform.position.z);
		}
		for (int i = 0; i < PreList.Count; i++)
		{
			PreList[i].transform.position = new Vector3(fPreStartPosX[i], PreList[i].transform.position.y, PreList[i].transform.position.z);
		}
		for (int i = 0; i < NextList.Count; i++)
		{
			NextList[i].transform.position = new Vector3(fNextStartPosX[i], NextList[i].transform.position.y, NextList[i].transform.position.z);
		}
	}

	/// <summary>
	/// Called by message from another page so NextPage can hand control back to it.
	/// </summary>
	public void SetPrePageObjPointer(GameObject prepage)
	{
		mPrePageObjPointer = prepage;
	}

	public void StartSceneInAni()
	{
		PageManager.instance.SetNowPageName ("MercenaryPanel");
	}

	/// <summary>
	/// Starts the slide-out and marks the exit as a menu exit, then calls ChangePage at once, so
	/// the menu chosen by SetMenu opens while this panel is still sliding away.
	/// </summary>
	public void StartSceneOutAni()
	{
		 
		fCurrentSlidetPosX.Clear ();
		for (int i = 0; i < CurrentList.Count; i++)
		{
			fCurrentSlidetPosX.Add (CurrentList [i].transform.position.x + 750.0f);
		}
		m_bOutPage = true;
		m_bMainNenuBTN = true;

		animation.Play("MercenaryOut");
	 
		ChangePage();

	}
}

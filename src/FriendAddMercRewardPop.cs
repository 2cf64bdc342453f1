/*
 * Shows a popup about the hired hero from PartyManager.GetMercHero after a stage and decides what
 * happens when it closes. SettFriendAddMercRewardPop fills the labels and shows either one OK
 * button (friend type "F") or Yes/No buttons. Every close button plays the disappear animation and
 * schedules StopAniFriendAddMerc 0.4 s later. That method either sends a friend request to the
 * server or moves on to the inventory warning or the mission menu. Update, the button handlers and
 * the server callbacks share the flags m_bShow, m_bShowHeroInfo and m_bFriend, plus a 30 s timeout
 * that turns an unanswered request into the error popup.
 */
using UnityEngine;
using LitJson;

public class FriendAddMercRewardPop : MonoBehaviour 
{

	
	public GameObject	MercRewardPop;
	
	public GameObject	WarningPop;
	
	public GameObject	BTN_OK;
	
	public GameObject	BTN_Yes;
	
	public GameObject	BTN_No;
	
	public UILabel Text_Title;
	
	public UILabel Text_NickName;
	
	public UILabel Text_Level;
	
	public UILabel	Text_Contents;
	
	public UILabel	Text_Contents2;
	
	public UILabel	Text_HeroLV;
	
	/// <summary>
	/// Each BG label is given the same text as its partner label, so both layers always show the
	/// same words.
	/// </summary>
	public UILabel Text_TitleBG;
	
	public UILabel Text_NickNameBG;
	
	public UILabel Text_LevelBG;
	
	public UILabel	Text_ContentsBG;
	
	public UILabel	Text_Contents2BG;
	
	public UILabel	Text_HeroLVBG;
	
	/// <summary>
	/// X position where the popup is parked while hidden; showing it moves it to x 0.
	/// </summary>
	public float	WaitUIPosX = 900;
	
	/// <summary>
	/// When true, closing skips the friend request; it comes from the hero's friend type and is
	/// forced true by ClickNo.
	/// </summary>
	bool 			m_bFriend;
	
	public InventoryWarringPop InventoryWarring;
	
	public HeroThumbnailControl MercThumnail;

	public UILabel WarningContentsText;
	
	/// <summary>
	/// Gates all input handling in Update; it stays true until the flow leaves for the inventory
	/// warning or the mission menu.
	/// </summary>
	bool			m_bShow;
	
	float 			m_fClickTime;
	
	float 			m_fClickTimeLimit = 0.2f;
	
	bool 			m_bClick;
	
	public GameObject	MainAni;
	
	/// <summary>
	/// Keeps the hero info page from being opened again on every frame the mouse stays down;
	/// BackHeroInfo clears it.
	/// </summary>
	private bool m_bShowHeroInfo;
	
	
	/// <summary>
	/// Seconds elapsed while waiting for a server reply; it only grows while m_bStartTimeOutCheck
	/// is set.
	/// </summary>
	float			m_fStartTimeOutTime;
	bool			m_bStartTimeOutCheck;
	float			m_fTimeOutTimeLimit = 30.0f;
	public Obj_Popup	mObj_ServerCallErrorPopup;
	
	//******
	public static FriendAddMercRewardPop s_instance = null;
	/// <summary>
	/// Lazily finds the scene's instance with FindObjectOfType and caches it in s_instance; if none
	/// exists it logs and returns null.
	/// </summary>
	public static FriendAddMercRewardPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = GameObject.FindObjectOfType( typeof( FriendAddMercRewardPop ) ) as FriendAddMercRewardPop;
				if( null == s_instance )
				{
					Debug.Log( "Fail to get FriendAddMercRewardPop Manager Instance" );
				}
			}			
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		//타임아웃용++++++++++++++++++++
		if( m_bStartTimeOutCheck )
		{
			// With the 30 s limit at 60 fps this fires after about 1800 frames; StopTimeOut runs
			// first so the error popup is shown only once.
			m_fStartTimeOutTime+=Time.deltaTime;
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
		//++++++++++++++++++++++++++++++
		
		
		
		if( m_bShow )
		{
			//백키==============================
			if (Input.GetKeyDown(KeyCode.Escape))
			{
			}
			
			// A held left button while the thumbnail's ClickThumbnail reports a click opens the
			// hero info page.
			if ( Input.GetMouseButton( 0 ) && !m_bClick && !m_bShowHeroInfo)
			{
				ClickThumbnail ct = (ClickThumbnail)MercThumnail.GetComponent("ClickThumbnail");
				if ( ct.m_bClick )
				{
					m_bShowHeroInfo = true;
					m_bClick = false;
					m_fClickTime = 0.0f;				
					// The hero info page is handed this object and "BackHeroInfo" so it can report
					// back when it closes.
					PageManager.instance.ShowPage_HeroInfo( PartyManager.instance.GetMercHero(), gameObject, "BackHeroInfo" );
				}
			}
			if ( Input.GetMouseButtonUp(0) )
			{
				m_bClick = false;
				m_fClickTime = 0.0f;				
			}
		}
	}
	
	public void BackHeroInfo()
	{
		m_bShowHeroInfo = false;
	}
	
	/// <summary>
	/// Must be called to show the popup: it moves the popup to x 0, parks the warning panel and
	/// hides all three buttons before choosing which ones to show.
	/// </summary>
	public void SettFriendAddMercRewardPop()
	{
		transform.position = new Vector3( 0.0f, transform.position.y,transform.position.z );
		m_bShow = true;
		MainAni.animation.Play("Appear_scaleMax1.1");
		m_bShowHeroInfo = false;
		MercRewardPop.transform.position = new Vector3( 0.0f, MercRewardPop.transform.position.y, MercRewardPop.transform.position.z );
		WarningPop.transform.position = new Vector3( WaitUIPosX, WarningPop.transform.position.y, WarningPop.transform.position.z );
		
		BTN_OK.SetActiveRecursively( false );
		BTN_Yes.SetActiveRecursively( false );
		BTN_No.SetActiveRecursively( false );
		
		HeroClass myHero = PartyManager.instance.GetMercHero();
		// Set before the branch so the button choice below still works when the hero fields are
		// skipped.
		m_bFriend = ( myHero.m_sFriendType == "F" );
		// When m_nMyHeroSQ is not -1 nothing else is filled in.
		if ( myHero.m_nMyHeroSQ != -1 )
		{
			//받을수 없는 경우..
		}
		else
		{
			if ( myHero.m_sFriendType == "F" )
			{
				m_bFriend = true;
			}
			else
			{
				m_bFriend = false;
			}
			MercThumnail.SetThumnail( myHero );
			Text_HeroLV.text = "Lv "+myHero.m_nLV.ToString();		
			Text_HeroLVBG.text = Text_HeroLV.text;
			Text_NickName.text = myHero.m_sFriendName;
			Text_NickNameBG.text = Text_NickName.text;
			// At or above max level a fixed text replaces the number, e.g. level 30 with max 30.
			if ( myHero.m_nLV >= myHero.m_nMaxLV )
			{
				Text_Level.text = CMData.instance.GetText( 90011 );
				Text_LevelBG.text = CMData.instance.GetText( 90011 );
			}
			else
			{
				Text_Level.text = "LV "+myHero.m_nLV;
				Text_LevelBG.text = Text_Level.text;
			}
		}
		
		if ( m_bFriend )
		{
			BTN_OK.SetActiveRecursively( true );	
			
			Text_Title.text = CMData.instance.GetText( 90077 );
			Text_TitleBG.text = Text_Title.text;
			// The shown count is one more than the stored help count, e.g. m_nHelpCount 2 shows
			// "3".
			int nCount = myHero.m_nHelpCount+1;
			Text_Contents.color = new Color( 0.99215686f, 0.0f, 0.0f,1.0f );
			Text_Contents.text = CMData.instance.GetText( 90009 )+" "+nCount.ToString();
			Text_ContentsBG.text = Text_Contents.text;
			string sText = CMData.instance.GetText( 92019 );
			// NGUI color tags color the point value on the front label only; the BG copy gets the
			// plain number.
			string sTextPoint = "[E8CB01]"+ResultDataManager.instance.m_nMercRewrdPoint.ToString()+"[FFFFFF]";
			string sTextPoint2 = ResultDataManager.instance.m_nMercRewrdPoint.ToString();
			Text_Contents2.text = CMData.instance.GetText( 92018 )+"\n"+string.Format( sText, sTextPoint );
			Text_Contents2BG.text = CMData.instance.GetText( 92018 )+"\n"+string.Format( sText, sTextPoint2 );
		}
		else
		{
			BTN_Yes.SetActiveRecursively( true );
			BTN_No.SetActiveRecursively( true );
			
			Text_Title.text = CMData.instance.GetText( 90037 );
			Text_TitleBG.text = Text_Title.text;
			Text_Contents.color = new Color( 1.0f, 1.0f, 1.0f,1.0f );
			Text_Contents.text = CMData.instance.GetText( 90010 );
			Text_ContentsBG.text = Text_Contents.text;			
			Text_Contents2.text = CMData.instance.GetText( 92016 )+"\n"+ string.Format( CMData.instance.GetText( 92017 ),CMData.instance.GetText( 90037 ) );
			Text_Contents2BG.text = Text_Contents2.text;
			
		}
		
		
	}
	
	/// <summary>
	/// Leaves m_bFriend false, so StopAniFriendAddMerc sends the friend request after the 0.4 s
	/// animation delay.
	/// </summary>
	public void ClickYes()
	{
		m_bShowHeroInfo = false;
		SoundManager.instance.PlaySound( "ClickNormal", false );
		Invoke("StopAniFriendAddMerc", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickNo()
	{
		m_bShowHeroInfo = false;
		// Declining skips the friend request and goes straight on.
		m_bFriend = true;
		SoundManager.instance.PlaySound( "ClickNormal", false );
		Invoke("StopAniFriendAddMerc", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	/// <summary>
	/// Only shown for friend heroes, so m_bFriend is already true and closing goes straight on.
	/// </summary>
	public void ClickOK()
	{
		m_bShowHeroInfo = false;
		SoundManager.instance.PlaySound( "ClickNormal", false );
		Invoke("StopAniFriendAddMerc", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickWarning()
	{
		transform.position = new Vector3( WaitUIPosX, transform.position.y,transform.position.z );
		// Only a count above the maximum warns, e.g. 50 held with a max of 50 goes to the mission
		// menu.
		if ( InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven )
		{
			InventoryWarring.SetInventoryWarring();
		}
		else
		{
			PageManager.instance.ShowMissionMenu();
		}
	}	
	
	/// <summary>
	/// Runs through Invoke after the disappear animation, then parks the popup off screen before
	/// acting.
	/// </summary>
	void StopAniFriendAddMerc()
	{
		transform.position = new Vector3( WaitUIPosX, transform.position.y,transform.position.z );
		if ( !m_bFriend )
		{
			CallServer_RequestFrind();
		}
		else
		{
			if ( InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven )
			{
				InventoryWarring.SetInventoryWarring();
			}
			else
			{
				PageManager.instance.ShowMissionMenu();
			}
			// Cleared only on this branch; on the request branch m_bShow stays true until
			// Receive_RequestFriendData reports success.
			m_bShow = false;
		}
	}
	
	
	//============================
	//전투타임아웃
	void StartTimeOut( float fTimeLimit )
	{
		// Restarts the clock from zero and arms the check that Update runs each frame.
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
		
	}
	
	/// <summary>
	/// Hides the waiting screen and shows the error popup with this object as the target of its
	/// callbacks.
	/// </summary>
	void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}	
	//--------------------------
	//==================================================
	//친구요청
	void CallServer_RequestFrind()
	{
		// The timeout is armed before the call so a reply that never arrives still ends in the
		// error popup after 30 s.
		StartTimeOut( 30.0f );
		Page_StandBy.instance.Show();
		HeroClass myHero = PartyManager.instance.GetMercHero();
		// The server answers by calling Receive_RequestFriendData on this object with the response
		// text.
		ServerManager.instance.SCall_FriendRequest( myHero.m_sMemCD, gameObject, "Receive_RequestFriendData" );
	}
	
	void Receive_RequestFriendData( string result )
	{
		// Stopping the timeout first keeps a reply that arrives late from also raising the error
		// popup.
		StopTimeOut();
		if ( result != string.Empty )
		{
			JsonData jd = JsonMapper.ToObject( result );
			// "1" means success; "0" runs a lite login and then sends the request again; any other
			// value or an empty reply shows the error popup.
			if(jd["result"].ToString() == "1")
			{
				//친구요청 이후에 성공한 경우
				Page_StandBy.instance.Hide();
				if ( InventoryManager.instance.mHoldHeroListCount_Now > CMData.instance.mPlayerInfo.m_nMaxHeroInven )
				{
					InventoryWarring.SetInventoryWarring();
				}
				else
				{
					PageManager.instance.ShowMissionMenu();
				}
				m_bShow = false;
			}
			else if(jd["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	/// <summary>
	/// Called after the lite login and sends the friend request again, which re-arms the timeout.
	/// </summary>
	void Receive_ResultLiteLogin()
	{
		CallServer_RequestFrind();
	}
	
	/// <summary>
	/// Sends the friend request again from the error popup.
	/// </summary>
	void Click_RetryFromErrorPopup()
	{
		CallServer_RequestFrind();
	}
	void Click_CancelFromErrorPopup()
	{
		CallServer_RequestFrind();
	}
	//-------------------------
}

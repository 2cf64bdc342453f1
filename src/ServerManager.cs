/*
 * Sends the game's HTTP POST requests and returns each reply to a caller by calling a method,
 * named by a string, on a GameObject with the reply text; an error reply is sent as an empty
 * string. Each public SCall_ method adds its fields to a WWWForm, appends an endpoint path to
 * mUseURL and starts one of two receiver coroutines. SReceive_SaveSesseion also keeps the session
 * cookie in session_ident, which most later calls send as their request headers. The CallServer_
 * login pair adds a standby screen, a frame-counted timeout checked in Update and a retry popup
 * that reissues the same login with the caller's stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


using System;
using LitJson;
/// <summary>
/// Kept alive across scene loads by Awake and reached through the lazy instance property, so every
/// request, the shared cookie and the timeout state belong to one persistent object.
/// </summary>
public class ServerManager : MonoBehaviour {

	private const string key = "YOUR_TSTORE_PUBLIC_KEY";
	
	private const string TstoreAppID = "YOUR_TSTORE_APP_ID";
	
	/// <summary>
	/// Only used in Awake, where its headers are copied to become the base header set for requests
	/// that carry the session.
	/// </summary>
	WWWForm mform;
	WWW www;
	
	/// <summary>
	/// Header table sent with every request built as new WWW(url, form.data, session_ident); its
	/// Cookie entry is replaced by SReceive_SaveSesseion after each successful login or join reply
	/// that carries a SET-COOKIE header.
	/// </summary>
	Hashtable session_ident;
	
	/// <summary>
	/// Caller GameObject and method name saved by CallServer_LiteLogin or CallServer_MiddleLogin,
	/// told of success by the result handlers and reused unchanged when the retry popup reissues
	/// the login; a second login call overwrites the pending pair.
	/// </summary>
	private GameObject mSendObject;
	private string mSendFunction;
	
	public Obj_Popup mObj_ServerCallErrorPopup;
	
	/// <summary>
	/// Records which login kind ran last so ClickRetry_LoginFromPopup reissues the same one: true
	/// for lite, false for middle.
	/// </summary>
	private bool m_bLiteLogin;
	
	/// <summary>
	/// Seconds elapsed since StartTimeOut, advanced in Update only while m_bStartTimeOutCheck is
	/// true.
	/// </summary>
	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck;
	
	//------싱글톤------
	private static ServerManager s_instance = null;
	/// <summary>
	/// Finds the component in the scene on first use and caches it; if none exists it logs and
	/// returns null, so callers would then fail on the null.
	/// </summary>
	public static ServerManager instance
	{
		get
		{
			if(null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(ServerManager)) as ServerManager;
				if(null == s_instance)
				{
			   		Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	//------싱글톤------
	
	//------DB처리 부분 추가
	void OnApplicationQuit()
	{
        // Closes the local database and clears the cached instance so a later lookup searches the
        // scene again rather than using a destroyed object.
        dbAccess _DB = dbAccess.instance;
        _DB.CloseDB();
        s_instance = null;
	}

	/// <summary>
	/// Base address that every endpoint path is appended to; InitServerData replaces it with the
	/// selected server, so calls made before that go to this default.
	/// </summary>
	private string mUseURL = "http://dev.gameserver.example";
	
	private string mSessionID = string.Empty;
	
	/// <summary>
	/// Limit compared against m_fStartTimeOutTime; StartTimeOut overwrites it, and both current
	/// callers pass 30 seconds.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30.0f;
	

	void Awake ()
	{
		// Keeps this object, its cookie and any running request coroutines alive when
		// Application.LoadLevelAsync replaces the scene.
		DontDestroyOnLoad(this);
		
		mform = new WWWForm();
		// Gives the base form one field before its header table is read below.
		mform.AddField("dummy", 0);
		
		
		// The Hashtable created first is discarded at once; session_ident ends up as the headers
		// table of the dummy form, to which the Cookie entry is later added.
		session_ident = new Hashtable();
		session_ident = mform.headers;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	/// <summary>
	/// Start-up sequence run once a server is chosen: point requests at the selected address,
	/// initialise party and inventory, open the save database, load option, mission, quest, skill,
	/// goods and experience tables, start lobby music and then begin the login flow.
	/// </summary>
	public void InitServerData()
	{
		// Must come first, because every request URL built afterwards is mUseURL plus a path.
		mUseURL = GameManager.instance.m_sSelectServerAddr;		
		
		PartyManager.instance.InitPartyManager();
		InventoryManager.instance.InitInven();
		
		SaveLoadManager.instance.OpenDB("SHDB_SAVE.db");
		
		dbAccess _DB = dbAccess.instance;
	
		_DB.GetOption();
	
		_DB.GetMissionList();
		_DB.GetQuestList();
		
		_DB.GetSkillList();
		
		_DB.GetGoodList();
		
		_DB.GetExpTable();
		
		//--BGM처리
		SoundManager.instance.PlayBGSound("bgm_lobby", true);
		
		// Setting this flag enables the resume-time middle login in OnApplicationPause; before it
		// is true, returning from the background sends no request.
		m_bCompleteMenuUI = true;
		
		System.GC.Collect();

		MissionQuestManager.instance.SettGameObject();
		
        // Called last so the login page starts only after the local tables above have been loaded.
        Page_Login.instance.StartLogin();
	}
	
	/// <summary>
	/// Read in Update alongside asyncOperation; the scene-load check there runs only while this is
	/// true and resets it to false when the load finishes.
	/// </summary>
	private bool m_bCreateMenuUI = false;
	
	public GameObject MainSceneUIRoot;
	
	private AsyncOperation asyncOperation;
	
	/// <summary>
	/// Hidden from the Inspector but public so other scripts can read it; set by InitServerData and
	/// checked by OnApplicationPause.
	/// </summary>
	[HideInInspector]
	public bool m_bCompleteMenuUI = false;
	
	/// <summary>
	/// Starts loading MenuScene in the background; Update polls the stored AsyncOperation for
	/// completion.
	/// </summary>
	void CreateMenuUI()
	{
		asyncOperation = Application.LoadLevelAsync("MenuScene");
	}
	
	/// <summary>
	/// The MenuUI argument is not read; Update passes null once the menu scene has loaded.
	/// </summary>
	void StartLogin(GameObject MenuUI)
	{
		MissionQuestManager.instance.SettGameObject();
		
		Page_Login.instance.StartLogin();
	}
	
	
	/// <summary>
	/// Runs two per-frame checks: the login timeout and completion of the background menu-scene
	/// load.
	/// </summary>
	void Update()
	{
		if(m_bStartTimeOutCheck)
		{
			// Frame time is summed, so with a 30 second limit at 60 frames per second the popup
			// appears after about 1800 frames; the pending request itself is not cancelled, so a
			// late reply still reaches its result handler.
			m_fStartTimeOutTime += Time.deltaTime;
			
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				// Stops the timer before showing the popup so the popup is raised once per timeout
				// rather than on every later frame.
				StopTimeOut();
				RetryPopupCall();
			}
		}
		
		
		
		// Once the load has finished, the old UI root is destroyed, memory is collected, both
		// fields are reset so this block runs once, and the login starts.
		if(m_bCreateMenuUI)
		{
			if(asyncOperation != null)
			{
				if(asyncOperation.isDone)
				{
					Destroy(MainSceneUIRoot);
					System.GC.Collect();
					
					
					asyncOperation = null;
	
					m_bCreateMenuUI = false;
					StartLogin(null);
				}
			}
		}
	}

	
	
	/// <summary>
	/// Receiver for join and login requests: waits for the WWW, logs the body, and on success
	/// stores the session cookie before forwarding the text to ftarget.fname; on error it forwards
	/// an empty string, so receivers must treat "" as a failed call.
	/// </summary>
	public IEnumerator SReceive_SaveSesseion(WWW ServerCallObj, GameObject ftarget, string fname)
	{
		// Sends the request to the server and waits for the response.
        yield return ServerCallObj;
        
        StopCoroutine("SReceive_SaveSesseion");
        
        GameManager.instance.WriteLog("SReceive -> Txt : " + ServerCallObj.text);
		
        // A null error means the transfer succeeded; the body may still hold a failure code, which
        // receivers check themselves.
        if (ServerCallObj.error == null)
        {
			
			Debug.Log("cookie : " + ServerCallObj.responseHeaders);
			
			// The header is looked up under the upper-case key; a reply without it leaves the
			// previous cookie in place.
			if(ServerCallObj.responseHeaders.ContainsKey("SET-COOKIE"))
			{
				// Keeps only the part before the first semicolon, so "SID=abc123; path=/;
				// HttpOnly" becomes "SID=abc123", which is then sent as the Cookie header on later
				// session calls.
				session_ident["Cookie"] = ServerCallObj.responseHeaders["SET-COOKIE"].Split(';')[0];
			}
        	
			GameManager.instance.WriteLog("fname : " + fname + ", ftarget : " + (ftarget != null ? ftarget.name : "null"));
			if(ftarget != null)
				ftarget.SendMessage(fname, ServerCallObj.text);
        }
		else
		{
			// The session cookie is left unchanged on failure, and a null ftarget means nobody is
			// told the call failed.
			if(ftarget != null)
				ftarget.SendMessage(fname, string.Empty);
		}
	}
	
	/// <summary>
	/// Receiver for all calls that do not set a session: forwards the reply text to ftarget.fname
	/// on success and an empty string on a transfer error, without touching session_ident.
	/// </summary>
	public IEnumerator SReceive_CommonFunction(WWW ServerCallObj, GameObject ftarget, string fname)
	{
		// Sends the request to the server and waits for the response.
        yield return ServerCallObj;
        
        StopCoroutine("SReceive_CommonFunction");
        
        GameManager.instance.WriteLog("SReceive -> Txt : " + ServerCallObj.text);
		
		
        // With a null ftarget the reply is only logged and then dropped.
        if (ServerCallObj.error == null)
        {
			if(ftarget != null)
			{
				GameManager.instance.WriteLog("SReceive_CommonFunction!!! " + ServerCallObj.text + " == " + fname );
				
				
				ftarget.SendMessage(fname, ServerCallObj.text);
			}
        }
		else
		{
			if(ftarget != null)
			{	
				GameManager.instance.WriteLog("SReceive_CommonFunction!!!  == " + fname );
				ftarget.SendMessage(fname, string.Empty);
			}
		}
		GameManager.instance.WriteLog("SReceive_CommonFunction!!!  Complete!!!!");
	}
	
	/// <summary>
	/// Checks a nickname for duplicates; posted as a plain form, so no session cookie is sent.
	/// </summary>
	public void SCall_NickNameOverlapCheck(string nick, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/nmr_dupli_chk.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_nnm", nick);
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_NickNameOverlapCheck -> Nick: " + nick);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Registers a new member for this device with a nickname and the market state name; the reply
	/// goes through SReceive_SaveSesseion so the new session cookie is stored.
	/// </summary>
	public void SCall_MemberJoin(string nick, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/nmr_join.php";
		
		WWWForm form = new WWWForm();
		
		// The raw device identifier is sent here, while the login calls send it through Md5Sum as
		// mem_auth.
		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("mem_nnm", nick);
		form.AddField("market_id", CMDefineData.IapState.ToString() );
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_MemberJoin -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Join variant that also sends a member number, member type and OS group when IapState is one
	/// of the four market states tested; for any other state only mem_uid, mem_nnm and market_id
	/// are sent.
	/// </summary>
	public void SCall_UinJoin(string nick, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/nmr_join_n.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("mem_nnm", nick);
		
		form.AddField("market_id", CMDefineData.IapState.ToString() );
		
		// In each branch a normal login sends the device identifier with type "N", and otherwise
		// the login number and state held by that market's listener singleton, which must already
		// be filled by its SDK login.
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin", SystemInfo.deviceUniqueIdentifier);
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin", API91COMEventListener.instance.m_sLoginUin);
				form.AddField("mem_type", API91COMEventListener.instance.m_sLoginState);
			}
			form.AddField("os_group", CMDefineData.OsType.ToString() );
			GameManager.instance.WriteLog("SCall_UinJoin -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier +
				", mem_uin : " + API91COMEventListener.instance.m_sLoginUin +
				", mem_type : " + API91COMEventListener.instance.m_sLoginState);
		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
		{
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin", SystemInfo.deviceUniqueIdentifier);
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin", DownJoyEventListener.instance.m_sLoginUin);
				form.AddField("mem_type", DownJoyEventListener.instance.m_sLoginState);
			}
			form.AddField("os_group", CMDefineData.OsType.ToString() );
			GameManager.instance.WriteLog("SCall_UinJoin -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier +
				", mem_uin : " + DownJoyEventListener.instance.m_sLoginUin +
				", mem_type : " + DownJoyEventListener.instance.m_sLoginState);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{			
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin", SystemInfo.deviceUniqueIdentifier);
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin", UCGameSdk.instance.m_sLoginUin);
				form.AddField("mem_type", UCGameSdk.instance.m_sLoginState);
			}
			form.AddField("os_group", CMDefineData.OsType.ToString() );
			GameManager.instance.WriteLog("SCall_UinJoin -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier +
				", mem_uin : " + UCGameSdk.instance.m_sLoginUin +
				", mem_type : " + UCGameSdk.instance.m_sLoginState);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin", SystemInfo.deviceUniqueIdentifier);
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin", BaiduEventListener.instance.m_sLoginUin);
				form.AddField("mem_type", BaiduEventListener.instance.m_sLoginState);
			}
			form.AddField("os_group", CMDefineData.OsType.ToString() );
			GameManager.instance.WriteLog("SCall_UinJoin -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier +
				", mem_uin : " + BaiduEventListener.instance.m_sLoginUin +
				", mem_type : " + BaiduEventListener.instance.m_sLoginState);
		}



		
		// Sent as a plain form without session_ident; the session comes from the cookie this reply
		// sets.
		WWW www = new WWW(url, form);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Re-sends the join with device identifier and nickname only, again storing the returned
	/// session cookie.
	/// </summary>
	public void SReCall_MemberJoin(string nick, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/nmr_join_re.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("mem_nnm", nick);
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SReCall_MemberJoin -> empty");
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Restores an account for this device and nickname and stores the returned session cookie.
	/// </summary>
	public void SCall_Restore(string nick, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/nmr_repair.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("mem_nnm", nick);
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_Restore -> Nick : " + nick + ", UUID : " + SystemInfo.deviceUniqueIdentifier);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Logs in with a stored member code plus Md5Sum of the device identifier as mem_auth, and
	/// stores the session cookie from the reply.
	/// </summary>
	public void SCall_AutoLogin(string usercode, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/login.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_cd", usercode);
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_AutoLogin -> MemCD 3: " + usercode);
		
		// Reads ftarget.name, so this call needs a non-null ftarget, unlike most SCall_ methods.
		Debug.Log(ftarget.name + " : " + fname);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Login for the market builds: mem_uin_en is the Md5Sum of either the device identifier
	/// (normal login) or the market listener's login number, and mem_auth is always the Md5Sum of
	/// the device identifier; for any other IapState no fields are added.
	/// </summary>
	public void SCall_AutoLogin_n(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/login_n.php";
		
		WWWForm form = new WWWForm();
		
		// Same four-way branch as SCall_UinJoin, but the identifier is hashed before sending
		// instead of sent raw.
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( SystemInfo.deviceUniqueIdentifier ));
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ));
				form.AddField("mem_type", API91COMEventListener.instance.m_sLoginState);
			}
			form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
			
			GameManager.instance.WriteLog("SCall_AutoLogin_n -> mem_uin_en : " + GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ) +
				", mem_type : " + API91COMEventListener.instance.m_sLoginState);
		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
		{
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( SystemInfo.deviceUniqueIdentifier ));
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( DownJoyEventListener.instance.m_sLoginUin ));
				form.AddField("mem_type", DownJoyEventListener.instance.m_sLoginState);
			}
			form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
			
			GameManager.instance.WriteLog("SCall_AutoLogin_n -> mem_uin_en : " + GameManager.instance.Md5Sum( DownJoyEventListener.instance.m_sLoginUin ) +
				", mem_type : " + DownJoyEventListener.instance.m_sLoginState);
		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC )
		{
			if(GameManager.instance.m_bNormalLogin)
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( SystemInfo.deviceUniqueIdentifier ));
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( UCGameSdk.instance.m_sLoginUin ));
				form.AddField("mem_type", UCGameSdk.instance.m_sLoginState);
			}
			form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
			
			GameManager.instance.WriteLog("SCall_AutoLogin_n -> mem_uin_en : " + GameManager.instance.Md5Sum( UCGameSdk.instance.m_sLoginUin ) +
				", mem_type : " + UCGameSdk.instance.m_sLoginState);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			if(GameManager.instance.m_bNormalLogin)
			{			
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( SystemInfo.deviceUniqueIdentifier ));
				form.AddField("mem_type", "N");
			}
			else
			{
				form.AddField("mem_uin_en", GameManager.instance.Md5Sum( BaiduEventListener.instance.m_sLoginUin ));
				form.AddField("mem_type", BaiduEventListener.instance.m_sLoginState);
			}
			form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
			
			GameManager.instance.WriteLog("SCall_AutoLogin_n -> mem_uin_en : " + GameManager.instance.Md5Sum( BaiduEventListener.instance.m_sLoginUin ) +
				", mem_type : " + BaiduEventListener.instance.m_sLoginState);
		}
		
		
		// No session headers are passed, so this is the call that obtains the session;
		// SReceive_SaveSesseion stores its cookie.
		WWW www = new WWW(url, form);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Sends the hero list string as given and returns the raw reply; caller formats MSQListdata.
	/// </summary>
	public void SCall_GiveMeHero(string MSQListdata, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/hero_part/hero_sync.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("hro_mhro", MSQListdata);
		
		// Sending form.data with session_ident posts the encoded fields together with the stored
		// Cookie header, which ties the request to the logged-in session; the form's own headers
		// are not used.
		WWW www = new WWW(url, form.data, session_ident);
		
		GameManager.instance.WriteLog("SCall_GiveMeHero -> hro_mhro : " + MSQListdata);
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Email login: the password goes through Md5Sum before sending, the device identifier is sent
	/// raw, and the reply's session cookie is stored.
	/// </summary>
	public void SCall_EMailLogin(string email, string pass, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/login_email.php";
	
		WWWForm form = new WWWForm();
		
		form.AddField("mem_email", email);
		form.AddField("mem_email_pw", GameManager.instance.Md5Sum(pass));
		

		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);	
		
		GameManager.instance.WriteLog("SCall_EMailLogin -> email : " + email +
			", mem_uid : " + SystemInfo.deviceUniqueIdentifier);
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Sets the main character by its sequence number for the current session.
	/// </summary>
	public void SCall_MainCharSelect(int maincharsq, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/main_character_update.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("char_sq", maincharsq.ToString());
		
		GameManager.instance.WriteLog("SCall_MainCharSelect -> char_sq : " + maincharsq);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Saves the five-slot party in order, leader first; each id is sent as its decimal string.
	/// </summary>
	public void SCall_DeckUpdate(
		long leaderMSQ,
		long party2MSQ,
		long party3MSQ,
		long party4MSQ,
		long party5MSQ,
		GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/deck_update.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("slot_ld_mhro_sq", leaderMSQ.ToString());
		form.AddField("slot_mhro_2_sq", party2MSQ.ToString());
		form.AddField("slot_mhro_3_sq", party3MSQ.ToString());
		form.AddField("slot_mhro_4_sq", party4MSQ.ToString());
		form.AddField("slot_mhro_5_sq", party5MSQ.ToString());
		
		GameManager.instance.WriteLog("SCall_HeroSell -> slot_ld_mhro_sq : " + leaderMSQ +
		", slot_mhro_2_sq : " + party2MSQ +
		", slot_mhro_3_sq : " + party3MSQ +
		", slot_mhro_4_sq : " + party4MSQ +
		", slot_mhro_5_sq : " + party5MSQ );
		
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Levels a base hero using five material heroes; all five fields are always sent, whatever
	/// values the caller passes.
	/// </summary>
	public void SCall_HeroLevelUp(
		long baseheroMSQ,
		long fuelmsq1,
		long fuelmsq2,
		long fuelmsq3,
		long fuelmsq4,
		long fuelmsq5,
		GameObject ftarget, string fname)
	{
		string url = mUseURL + "/hero_part/hro_exp_update.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mhro_sq", baseheroMSQ.ToString());
		form.AddField("src_mhro_1_sq", fuelmsq1.ToString());
		form.AddField("src_mhro_2_sq", fuelmsq2.ToString());
		form.AddField("src_mhro_3_sq", fuelmsq3.ToString());
		form.AddField("src_mhro_4_sq", fuelmsq4.ToString());
		form.AddField("src_mhro_5_sq", fuelmsq5.ToString());
		
		GameManager.instance.WriteLog("SCall_HeroLevelUp -> mhro_sq : " + baseheroMSQ +
		", src_mhro_1_sq : " + fuelmsq1 +
		", src_mhro_2_sq : " + fuelmsq2 +
		", src_mhro_3_sq : " + fuelmsq3 +
		", src_mhro_4_sq : " + fuelmsq4 +
		", src_mhro_5_sq : " + fuelmsq5 );
		
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Same field layout as SCall_HeroLevelUp but posted to the evolve endpoint.
	/// </summary>
	public void SCall_HeroEvolve(
		long baseheroMSQ,
		long fuelMSQ_1,
		long fuelMSQ_2,
		long fuelMSQ_3,
		long fuelMSQ_4,
		long fuelMSQ_5,
		GameObject ftarget, string fname)
	{
		string url = mUseURL + "/hero_part/evolve_process.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mhro_sq", baseheroMSQ.ToString());
		form.AddField("src_mhro_1_sq", fuelMSQ_1.ToString());
		form.AddField("src_mhro_2_sq", fuelMSQ_2.ToString());
		form.AddField("src_mhro_3_sq", fuelMSQ_3.ToString());
		form.AddField("src_mhro_4_sq", fuelMSQ_4.ToString());
		form.AddField("src_mhro_5_sq", fuelMSQ_5.ToString());
		
		GameManager.instance.WriteLog("SCall_HeroEvolve -> mhro_sq : " + baseheroMSQ + 
		", src_mhro_1_sq : " + fuelMSQ_1 +
		", src_mhro_2_sq : " + fuelMSQ_2 +
		", src_mhro_3_sq : " + fuelMSQ_3 +
		", src_mhro_4_sq : " + fuelMSQ_4 +
		", src_mhro_5_sq : " + fuelMSQ_5 );
		
		
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Releases up to six heroes in one request; all six fields are always sent with whatever ids
	/// the caller passes.
	/// </summary>
	public void SCall_HeroSell(
		long heromsq1,
		long heromsq2,
		long heromsq3,
		long heromsq4,
		long heromsq5,
		long heromsq6,
		GameObject ftarget, string fname)
	{
		string url = mUseURL + "/hero_part/hro_release.php";
		
		WWWForm form = new WWWForm();

		form.AddField("rmhro_1_sq", heromsq1.ToString());
		form.AddField("rmhro_2_sq", heromsq2.ToString());
		form.AddField("rmhro_3_sq", heromsq3.ToString());
		form.AddField("rmhro_4_sq", heromsq4.ToString());
		form.AddField("rmhro_5_sq", heromsq5.ToString());
		form.AddField("rmhro_6_sq", heromsq6.ToString());
		
		GameManager.instance.WriteLog("SCall_HeroSell -> rmhro_1_sq : " + heromsq1 +
		", rmhro_2_sq : " + heromsq2 +
		", rmhro_3_sq : " + heromsq3 +
		", rmhro_4_sq : " + heromsq4 +
		", rmhro_5_sq : " + heromsq5 +
		", rmhro_6_sq : " + heromsq6 );
		
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// crystalmode picks between the two gacha endpoints; both send the same placeholder body with
	/// the session cookie.
	/// </summary>
	public void SCall_Gacha(bool crystalmode, GameObject ftarget, string fname)
	{
		string url = string.Empty;
		
		if(crystalmode)
			url = mUseURL + "/gacha_part/crystal_gacha_process.php";
		else
			url = mUseURL + "/gacha_part/honor_gacha_process.php";
		
		WWWForm form = new WWWForm();
		
		// The lone empty field makes the body "empty=" rather than zero bytes; the same pattern
		// recurs in the other calls that have no real parameters.
		form.AddField("empty", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Sends a process code and hero sequence number to the hero re-process endpoint; type is
	/// passed through unchanged.
	/// </summary>
	public void SReCallProcess(string type, long herosq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/hero_part/hero_process_re.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("process_cd", type);
		form.AddField("mhro_sq", herosq.ToString());
		
		WWW www = new WWW(url, form.data, session_ident);
		

		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Requests the friend list for the current session; no parameters beyond the cookie.
	/// </summary>
	public void SCall_FriendList(GameObject ftarget, string fname)
	{
		string url = string.Empty;
		
		url = mUseURL + "/friend_part/fnd_list.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		

		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_RecommFriendList(GameObject ftarget, string fname)
	{
		string url = string.Empty;
		
		url = mUseURL + "/friend_part/recom_fnd_list.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		

		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Requests a page of normal mail; note the page is sent under the field requet_cnt, while the
	/// gift and friend-request lists use page_num.
	/// </summary>
	public void SCall_MailList(int nowpagenum, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/mail_list_normal.php";
		
		WWWForm form = new WWWForm();
		form.AddField("requet_cnt", nowpagenum.ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Requests one page of gift mail; nowpagenum is sent as its decimal string.
	/// </summary>
	public void SCall_GiftMailList(int nowpagenum, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/mail_list_gift.php";
		
		WWWForm form = new WWWForm();
		form.AddField("page_num", nowpagenum.ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_FriendRequestList(int nowpagenum, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/mail_list_friend_request.php";
		
		WWWForm form = new WWWForm();
		form.AddField("page_num", nowpagenum.ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Claims one gift mail; cuid is the current millisecond time from GameManager, so two claims
	/// carry different cuid values as long as the clock has advanced between them.
	/// </summary>
	public void SCall_TakeGiftOne(string mailsq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/check_gift_new.php";
		
		WWWForm form = new WWWForm();
		form.AddField("mail_sq", mailsq );
		
		// Captured once so the logged value and the posted value are the same.
		string timestamps = GameManager.instance.GetMillisecondTime().ToString();
		form.AddField("cuid", timestamps );
		
		Debug.Log("mail_sq : " + mailsq + ", cuid : " + timestamps);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Claims several gifts at once; mailsq is a caller-built set string sent as mail_sq_set, with
	/// a fresh millisecond cuid.
	/// </summary>
	public void SCall_TakeGift(string mailsq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/check_gift_all.php";
		
		WWWForm form = new WWWForm();
		form.AddField("mail_sq_set", mailsq );
		form.AddField("cuid", GameManager.instance.GetMillisecondTime().ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Sends a friend request to the given member code; the overload with nQst_SQ further down
	/// posts the same field to the same endpoint.
	/// </summary>
	public void SCall_FriendRequest(string memcd, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/friend_part/fnd_request.php";
		
		WWWForm form = new WWWForm();
		form.AddField("fnd_mem_cd", memcd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_FriendDelete(string friend_memcd, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/friend_part/fnd_delete.php";
		
		WWWForm form = new WWWForm();
		form.AddField("fnd_mem_cd", friend_memcd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Accepts the friend request carried by the given mail; the reject call below uses the same
	/// field with a different endpoint.
	/// </summary>
	public void SCall_FriendAccept(int mailsq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/friend_part/accept_fnd_request.php";
		
		WWWForm form = new WWWForm();
		form.AddField("mail_sq", mailsq.ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_FriendRefuse(int mailsq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/friend_part/reject_fnd_request.php";
		
		WWWForm form = new WWWForm();
		form.AddField("mail_sq", mailsq.ToString() );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_FriendSearch(string memcd, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/friend_part/fnd_search.php";
		
		WWWForm form = new WWWForm();
		form.AddField("fnd_mem_cd", memcd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_MailDelete(string mailsq, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/delete_mail.php";
		
		WWWForm form = new WWWForm();
		form.AddField("mail_sq", mailsq );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Sends a mail to a friend; both the target member code and the text are passed through
	/// unchanged.
	/// </summary>
	public void SCall_MailSend(string mailcontents, string friend_memcd, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/mail_part/send_mail.php";
		
		WWWForm form = new WWWForm();
		form.AddField("fnd_mem_cd", friend_memcd );
		form.AddField("mail_content", mailcontents );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}

	//공지사항
	public void SCall_GetNotice(GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/board_part/notice_main.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Redeems a typed code through the code gacha endpoint.
	/// </summary>
	public void SCall_CodeEvent(string code, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/gacha_part/code_gacha_process.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("code", code);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_Recommend(string friendcode, GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/event_part/recomm_reward.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("recomm_mem_cd", friendcode);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Requests the PvP opponent list; the placeholder field here is named "NULL" with an empty
	/// value.
	/// </summary>
	public void SCall_PvPUserList(GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/pvp_part/pvp_list.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("NULL", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_PvPRanking(GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/pvp_part/pvp_ranking.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("NULL", string.Empty);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Requests the mercenary list; unlike the other placeholder bodies this one sends the value
	/// "empty", giving "empty=empty".
	/// </summary>
	public void SCall_MercenaryList(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/hs_list.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", "empty");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_MercenaryList2(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/hs_list2.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", "empty");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}

	/// <summary>
	/// Requests boss information for the given mission and quest sequence numbers.
	/// </summary>
	public void SCall_BossData(int nMis_SQ, int nQst_SQ, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_boss_info.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mis_sq", nMis_SQ.ToString());
		form.AddField("qst_sq", nQst_SQ.ToString());
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Posts only the member code; nQst_SQ is not added to the form.
	/// </summary>
	public void SCall_FriendRequest(string sMC_mem_cd, int nQst_SQ, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/friend_part/fnd_request.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("fnd_mem_cd", sMC_mem_cd );
		
		GameManager.instance.WriteLog("SCall_FriendRequest -> mem_cd : " + sMC_mem_cd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_UseManaCharge(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/mana_buy.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_UseManaCharge");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_UseInvenExtend(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/inven_buy.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_UseInvenExtend");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Buys a continue for the battle identified by bt_uuid.
	/// </summary>
	public void SCall_UseContinue(string mBattleID, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/continue_buy.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", mBattleID );
		
		GameManager.instance.WriteLog("SCall_UseContinue -> bt_uuid : " + mBattleID);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Continue purchase that also sends the current stage number and the mission and quest
	/// selected in UIManager, so those selections must be set for the running battle before this is
	/// called.
	/// </summary>
	public void SCall_UseContinue2(string mBattleID, int nStageNo, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/continue_buy2.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", mBattleID );
		form.AddField("mis_sq", UIManager.instance.m_nSelectMissionNum.ToString());
		form.AddField("qst_sq", UIManager.instance.m_nSelectQuestNum.ToString());
		form.AddField("curr_stg_no", nStageNo.ToString());
		
		GameManager.instance.WriteLog("SCall_UseContinue2 -> bt_uuid : " + mBattleID + " , curr_stg_no : " + nStageNo.ToString());
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_SpecialMissionList(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/mission_part/special_list.php";
		
		WWWForm form = new WWWForm();

		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_SpecialMissionList");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	public void SCall_EventMissionList(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/mission_part/event_list.php";
		
		WWWForm form = new WWWForm();

		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_EventMissionList");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	

	/// <summary>
	/// Starts a normal battle for a mission and quest, with hs_mem_cd naming the hired mercenary's
	/// member code.
	/// </summary>
	public void SCall_BattleData2(int nMis_SQ, int nQst_SQ, string sMC_mem_cd, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_start.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mis_sq", nMis_SQ.ToString());
		form.AddField("qst_sq", nQst_SQ.ToString());
		form.AddField("hs_mem_cd", sMC_mem_cd);
		
		GameManager.instance.WriteLog("SCall_BattleData2 -> mis_sq : " + nMis_SQ +
			", qst_sq : " + nQst_SQ +
			", hs_mem_cd : " + sMC_mem_cd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Same fields as SCall_BattleData2, posted to the special-battle start endpoint.
	/// </summary>
	public void SCall_SpecialBattleData(int nMis_SQ, int nQst_SQ, string sMC_mem_cd, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_start_special.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mis_sq", nMis_SQ.ToString());
		form.AddField("qst_sq", nQst_SQ.ToString());
		form.AddField("hs_mem_cd", sMC_mem_cd);
		
		GameManager.instance.WriteLog("SCall_SpecialBattleData -> mis_sq : " + nMis_SQ +
			", qst_sq : " + nQst_SQ +
			", hs_mem_cd : " + sMC_mem_cd );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}

	
	/// <summary>
	/// Reports a battle result by its bt_uuid; SCall_SpecialResultData2 posts to this same endpoint
	/// with the same field.
	/// </summary>
	public void SCall_ResultData2(string sBattleCode, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_result.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", sBattleCode);
		
		GameManager.instance.WriteLog("SCall_ResultData2 -> bt_uuid : " + sBattleCode );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	public void SCall_SpecialResultData2(string sBattleCode, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_result.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", sBattleCode);
		
		GameManager.instance.WriteLog("SCall_SpecialResultData2 -> bt_uuid : " + sBattleCode );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Opens a purchase for an item id on the market named by sIAPState; the reply is passed to the
	/// caller unparsed.
	/// </summary>
	public void SCall_RequestChargeItem(string sItemID, string sIAPState, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/charge_ready.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("chg_id", sItemID);
		form.AddField("market_id", sIAPState);
		
		GameManager.instance.WriteLog("SCall_RequestChargeItem -> chg_id : " + sItemID
			+ ", market_id : " + sIAPState );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Reports the outcome of a purchase with its item id, access key and state string.
	/// </summary>
	public void SCall_RequestResultChargeItem(string sItemID, string sItemKey, string sState, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/charge_result.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("chg_id", sItemID);
		form.AddField("access_key", sItemKey);
		form.AddField("chg_state", sState);
		
		GameManager.instance.WriteLog("SCall_RequestResultChargeItem -> chg_id : " + sItemID
			+ ", access_key : " + sItemKey
			+ ", chg_state : " + sState);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Claims the review reward; placeholder body with the session cookie.
	/// </summary>
	public void SCall_ReviewData(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/event_part/review_reward.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_ReviewData" );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Login used on resume: sends member code and hashed device identifier and stores the new
	/// session cookie.
	/// </summary>
	public void SCall_MiddleLogin(string sMemCD, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/login_middle.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_cd", sMemCD );
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		
		
		
		GameManager.instance.WriteLog("SCall_MiddleLogin");
		
		// Posted as raw bytes with no header table, so the old Cookie is not sent; the reply's
		// SET-COOKIE replaces it.
		WWW www = new WWW(url, form.data);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	/// <summary>
	/// Same fields and cookie handling as SCall_MiddleLogin but posted to the light login endpoint.
	/// </summary>
	public void SCall_LiteLogin(string sMemCD, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/login_light.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_cd", sMemCD );
		form.AddField("mem_auth", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		
		
		
		GameManager.instance.WriteLog("SCall_LiteLogin");
		
		WWW www = new WWW(url, form.data);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	
	public void SCall_LogOut(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/loginout_part/logout.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_LogOut");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Nothing happens when the app pauses; on resume, after InitServerData has finished, it may
	/// refresh the session and set shop flags.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			
		}
		else if(m_bCompleteMenuUI)
		{
			// Re-logs in only for a known user code outside a running game and outside the shop;
			// the null target means no callback follows a successful refresh.
			if(CMData.instance.mPlayerInfo.m_sUserCode.Length > 0 &&  !UIManager.instance.bMainGameStart && !UIManager.instance.m_bEnterShop)
			{
				CallServer_MiddleLogin(null, string.Empty);
			}
            
            // For this one market state, returning while in the shop sets m_bEnterMenu on the
            // lobby or in-game crystal shop depending on bMainGameStart.
            if(UIManager.instance.m_bEnterShop && CMDefineData.IapState == CMDefineData.IAP_STATE.NAVER)
            {
                if(UIManager.instance.bMainGameStart==false)
                    ShopCrystalBuyControl.instance.m_bEnterMenu= true;
                else
                {
                    GameCrystalShopPop.instance.m_bEnterMenu = true;
                }
            }
		}
	}
	
	/// <summary>
	/// Lite login with standby screen and 30 second timeout; obj.funcName is called with no
	/// argument on success.
	/// </summary>
	public void CallServer_LiteLogin(GameObject obj, string funcName)
	{
		Page_StandBy.instance.Show();
		
		StartTimeOut(30.0f);
		
		// Set before sending so the timeout or failure popup retries the lite form rather than the
		// middle one.
		m_bLiteLogin = true;
		
		mSendObject = obj;
		mSendFunction = funcName;
		
		// The reply comes back to this object's Receive_ResultLiteLogin, not to the caller, which
		// is reached through mSendObject.
		SCall_LiteLogin(CMData.instance.mPlayerInfo.m_sUserCode, this.gameObject, "Receive_ResultLiteLogin");
	}
	
	/// <summary>
	/// Handles the lite login reply: updates mana, restarts the time control and refreshes the
	/// player panel on result "1", shows the retry popup on other results, and on an empty reply
	/// calls the saved callback without showing the popup.
	/// </summary>
	void Receive_ResultLiteLogin(string result)
	{
		Page_StandBy.instance.Hide();
		
		StopTimeOut();
		GameManager.instance.WriteLog(result);
		
		
		// The popup is looked up once by name; GameObject.Find only finds active objects, so if it
		// is inactive or missing here GetComponent is called on null and throws.
		if(mObj_ServerCallErrorPopup == null)
		{
			GameObject tempObj = GameObject.Find("Obj_Popup_RetryCancel");
			mObj_ServerCallErrorPopup = tempObj.GetComponent("Obj_Popup") as Obj_Popup;
		}
		
		
		// An empty string means SReceive_SaveSesseion saw a transfer error.
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			
			if(jsonResult["result"].ToString() == "1")// user 코드 검증
			{
				// For example mem_data {"curr_mana":" 12 "} is trimmed to "12" and converted by
				// CMFunction.GetJsonStringToInt before being stored.
				CMData.instance.mPlayerInfo.m_nCurrentMana = CMFunction.GetJsonStringToInt(jsonResult["mem_data"]["curr_mana"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_ManaChangeTime = jsonResult["mem_data"]["mana_chan_dttm"].ToString().Trim();
				
				UIManager.instance.StartTimeControl();
				
				PlayerPanelControl.instance.SetPlayerInfo();
				
				if(mSendObject != null)
				{
					if(mSendFunction != null && mSendFunction.Length > 0)
					{
						GameManager.instance.WriteLog("Send Message Lite Login! " + mSendFunction);	
						mSendObject.SendMessage(mSendFunction);
					}
				}
			}
			else
			{
				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),base.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_LoginFromPopup", "ClickCancel_LoginFromPopup");
			}
		}
		else
		{
			// The caller is told to continue even though the transfer failed, so the callback
			// cannot tell success from error.
			Page_StandBy.instance.Hide();
			
			if(mSendObject != null)
			{
				if(mSendFunction != null && mSendFunction.Length > 0)
					mSendObject.SendMessage(mSendFunction);
			}
		}
	}
	
	/// <summary>
	/// Middle login with standby screen and 30 second timeout; also reloads notices and mail
	/// counts, and on success calls obj.funcName with no argument.
	/// </summary>
	public void CallServer_MiddleLogin(GameObject obj, string funcName)
	{
		Page_StandBy.instance.Show();
		
		StartTimeOut(30.0f);
		
		m_bLiteLogin = false;
		
		mSendObject = obj;
		mSendFunction = funcName;
		
		GameManager.instance.WriteLog("Server Call Middle Login!");
		
		SCall_MiddleLogin(CMData.instance.mPlayerInfo.m_sUserCode, this.gameObject, "Receive_ResultMiddleLogin");
	}
	
	/// <summary>
	/// Handles the middle login reply: "1" refreshes mana, notices and unread counts then calls the
	/// saved callback, "-201" shows the server message, and any other result or an empty reply
	/// shows the retry popup.
	/// </summary>
	void Receive_ResultMiddleLogin(string result)
	{
		Page_StandBy.instance.Hide();
		
		StopTimeOut();
		
		GameManager.instance.WriteLog("Receive Middle Login!");
		GameManager.instance.WriteLog(result);

		if(mObj_ServerCallErrorPopup == null)
		{
			GameObject tempObj = GameObject.Find("Obj_Popup_RetryCancel");
			mObj_ServerCallErrorPopup = tempObj.GetComponent("Obj_Popup") as Obj_Popup;
		}
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")// user 코드 검증
			{
				CMData.instance.mPlayerInfo.m_nCurrentMana = CMFunction.GetJsonStringToInt(jsonResult["mem_data"]["curr_mana"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_ManaChangeTime = jsonResult["mem_data"]["mana_chan_dttm"].ToString().Trim();
				
				
				
				// Notice parsing is wrapped so a missing or malformed array does not stop the
				// login; the list is cleared first, so a failure leaves it empty or only partly
				// filled.
				try
				{
					// The mini notice index is reset with the list so it never points past the new
					// entries.
					CMData.instance.mMini_NoticeList.Clear();
					CMData.instance.mMini_NoticeList_index = 0;
					
					if(jsonResult["mnotice"].Count > 0)
					{
						for(int loop = 0; loop < jsonResult["mnotice"].Count; loop++)
							CMData.instance.mMini_NoticeList.Add(jsonResult["mnotice"][loop].ToString().Trim());
					}
				}
				catch
				{
				}
				
				// Same guard for the full notice list; it too is cleared before refilling.
				try
				{
					CMData.instance.mNoticeList.Clear();
					for(int loop = 0; loop < jsonResult["notice"].Count; loop++)
						CMData.instance.mNoticeList.Add(jsonResult["notice"][loop].ToString().Trim());
				}catch
				{
				}
				
				// These two counts are read outside any try block, so a reply with result "1" but
				// no t_mail_cnt or f_mail_cnt throws here and the callback below is not reached.
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jsonResult["t_mail_cnt"].ToString().Trim());
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jsonResult["f_mail_cnt"].ToString().Trim());
			
				UIManager.instance.StartTimeControl();
				
				PlayerPanelControl.instance.SetPlayerInfo();
				
				if(mSendObject != null)
				{
					if(mSendFunction != null && mSendFunction.Length > 0)
					{
						GameManager.instance.WriteLog("Send Message Middle Login ! " + mSendFunction);	
						mSendObject.SendMessage(mSendFunction);
					}
				}
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				// Result -201 shows the server's msg text in ServerCheckPop and offers no retry.
				Page_StandBy.instance.Hide();
				//서버 체크에서는 포기 종료
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				// Any other result code gets the retry popup, whose buttons call back into this
				// object.
				Page_StandBy.instance.Hide();
				
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),base.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_LoginFromPopup", "ClickCancel_LoginFromPopup");
			}
		}
		else
		{
			// An empty reply means the transfer failed, which is shown as the same retry popup.
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),base.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_LoginFromPopup", "ClickCancel_LoginFromPopup");
		}
	}
	
	/// <summary>
	/// Retry button handler: reissues whichever login ran last with the same saved callback, which
	/// restarts the standby screen and the timeout.
	/// </summary>
	void ClickRetry_LoginFromPopup()
	{
		Page_StandBy.instance.Show();
		
		if(m_bLiteLogin)
		{
			// CallServer_LiteLogin shows the standby screen again as well, so the Show above is
			// repeated.
			CallServer_LiteLogin(mSendObject, mSendFunction);
		}
		else
		{
			CallServer_MiddleLogin(mSendObject, mSendFunction);
		}
	}
	
	/// <summary>
	/// Cancel only hides the standby screen; the saved callback is kept and is not called.
	/// </summary>
	void ClickCancel_LoginFromPopup()
	{
		Page_StandBy.instance.Hide();
	}
	
	/// <summary>
	/// Reports a failed battle with its bt_uuid and a failure code supplied by the caller.
	/// </summary>
	public void SCall_GameFailData(string sBattleCode, string FailCD, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_fail.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", sBattleCode);
		
		form.AddField("fail_code", FailCD );// 이어서 하기에서 죽으면 넘김
		
		GameManager.instance.WriteLog("SCall_GameFailData -> bt_uuid : " + sBattleCode + " fail_code : " + FailCD );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Calls the hero rollback endpoint with a placeholder body and the session cookie.
	/// </summary>
	public void SCall_RollBackHero(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/hero_part/ver_rollback.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_RollBackHero");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Resends a battle result by bt_uuid to the separate re-send endpoint.
	/// </summary>
	public void SCall_ResultDataRE(string sBattleCode, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/battle_part/battle_result_re.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("bt_uuid", sBattleCode);
		
		GameManager.instance.WriteLog("SCall_ResultDataRE -> bt_uuid : " + sBattleCode );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Same three fields as SCall_RequestResultChargeItem, posted to the purchase re-check
	/// endpoint.
	/// </summary>
	public void SCall_RequestResultChargeItemRE(string sItemID, string sItemKey, string sState, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/charge_re.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("chg_id", sItemID);
		form.AddField("access_key", sItemKey);
		form.AddField("chg_state", sState);
		
		GameManager.instance.WriteLog("SCall_RequestResultChargeItemRE -> chg_id : " + sItemID
			+ ", access_key : " + sItemKey
			+ ", chg_state : " + sState);
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	
	/// <summary>
	/// Calls the game item re-check endpoint with a placeholder body.
	/// </summary>
	public void SCall_GameItemRE(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/game_item_re.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("empty", string.Empty);
		
		GameManager.instance.WriteLog("SCall_GameItemRE ");
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Arms the timer Update checks; only CallServer_LiteLogin and CallServer_MiddleLogin call it,
	/// and both result handlers stop it.
	/// </summary>
	void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = true;
	}
	
	/// <summary>
	/// Resets the counter as well as the flag so the next StartTimeOut always counts from zero.
	/// </summary>
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Timeout path: hides the standby screen and shows the same retry popup as a failed login, so
	/// Retry reissues the login kind recorded in m_bLiteLogin.
	/// </summary>
	void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		
		// Same lazy lookup as the result handlers; an inactive or missing popup object makes
		// GetComponent run on null.
		if(mObj_ServerCallErrorPopup == null)
		{
			GameObject tempObj = GameObject.Find("Obj_Popup_RetryCancel");
			mObj_ServerCallErrorPopup = tempObj.GetComponent("Obj_Popup") as Obj_Popup;
		}
		
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062),base.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_LoginFromPopup", "ClickCancel_LoginFromPopup");

	}
	
	/// <summary>
	/// Calls the gold recharge endpoint with a placeholder body and the session cookie.
	/// </summary>
	public void SCall_ClickGold(GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/event_part/recharge_gold.php";
		
		WWWForm form = new WWWForm();
		form.AddField("empty", string.Empty );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Requests dashboard data for the current session; the reply text is passed through unparsed.
	/// </summary>
	public void SCall_DashBoard(GameObject ftarget, string fname)
	{
		string url = string.Empty;
	
		url = mUseURL + "/common_part/dash_board2.php";
		
		WWWForm form = new WWWForm();
		form.AddField("empty", string.Empty );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}

	/// <summary>
	/// Checks a member number against this device and market; sent as a plain form without the
	/// session cookie.
	/// </summary>
	public void SCall_MemCheck(string memuin, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/mem_check.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("mem_uin", memuin);
		form.AddField("market_id", CMDefineData.IapState.ToString() );
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_MemCheck  : " + SystemInfo.deviceUniqueIdentifier + " , " + memuin + " , " + CMDefineData.IapState.ToString() );
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Changes member type: always uses the first market listener's old and new login numbers
	/// regardless of IapState, and here mem_uid is the Md5Sum of the device identifier rather than
	/// the raw value.
	/// </summary>
	public void SCall_ChangeMemberType(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/change_mem_type.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("mem_uin_en", GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ));
		form.AddField("new_mem_uin", API91COMEventListener.instance.m_sNewLoginUin);
		form.AddField("mem_uid", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
		
		GameManager.instance.WriteLog("SCall_ChangeMemberType mem_uin_en : " + GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ) +
				", new_mem_uin : " + API91COMEventListener.instance.m_sNewLoginUin );
		
		// Raw bytes with no header table, so no Cookie is sent, and the reply does not update the
		// session.
		WWW www = new WWW(url, form.data);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
	
	/// <summary>
	/// Switches the account to the market login: per IapState it sends the hashed listener login
	/// number, its state and the raw device identifier; any other state sends no fields.
	/// </summary>
	public void SCall_ChangeMember(GameObject ftarget, string fname)
	{
		string url = mUseURL + "/join_part/change_member.php";
		
		WWWForm form = new WWWForm();
		
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			form.AddField("mem_uin_en", GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ));
			form.AddField("mem_type", API91COMEventListener.instance.m_sLoginState);
			form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
			
			GameManager.instance.WriteLog("SCall_Restore -> mem_uin_en : " + GameManager.instance.Md5Sum( API91COMEventListener.instance.m_sLoginUin ) +
				", mem_type : " + API91COMEventListener.instance.m_sLoginState);

		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
		{
			form.AddField("mem_uin_en", GameManager.instance.Md5Sum( DownJoyEventListener.instance.m_sLoginUin ));
			form.AddField("mem_type", DownJoyEventListener.instance.m_sLoginState);
			form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
			
			GameManager.instance.WriteLog("SCall_Restore -> mem_uin_en : " + GameManager.instance.Md5Sum( DownJoyEventListener.instance.m_sLoginUin ) +
				", mem_type : " + DownJoyEventListener.instance.m_sLoginState);

		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{			
			form.AddField("mem_uin_en", GameManager.instance.Md5Sum( UCGameSdk.instance.m_sLoginUin ));
			form.AddField("mem_type", UCGameSdk.instance.m_sLoginState);
			form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
			
			GameManager.instance.WriteLog("SCall_Restore -> mem_uin_en : " + GameManager.instance.Md5Sum( UCGameSdk.instance.m_sLoginUin ) +
				", mem_type : " + UCGameSdk.instance.m_sLoginState);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			form.AddField("mem_uin_en", GameManager.instance.Md5Sum( BaiduEventListener.instance.m_sLoginUin ));
			form.AddField("mem_type", BaiduEventListener.instance.m_sLoginState);
			form.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
			
			GameManager.instance.WriteLog("SCall_Restore -> mem_uin_en : " + GameManager.instance.Md5Sum( BaiduEventListener.instance.m_sLoginUin ) +
				", mem_type : " + BaiduEventListener.instance.m_sLoginState);
		}
		
		// Goes through SReceive_SaveSesseion, so a successful reply replaces the session cookie.
		WWW www = new WWW(url, form);
		
		StartCoroutine(SReceive_SaveSesseion(www, ftarget, fname));
	}
	/// <summary>
	/// Requests the purchasable items of one group; ftarget.name is read for the log, so ftarget
	/// must not be null.
	/// </summary>
	public void SCall_ChargeList(string sGroup, GameObject ftarget, string fname)
	{
		string url = string.Empty;
		url = mUseURL + "/product_part/charge_list.php";
		
		WWWForm form = new WWWForm();
		form.AddField("chg_group", sGroup );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		GameManager.instance.WriteLog("SCall_ChargeList -> TargetName : " + ftarget.name );
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Opens a purchase by charge sequence number for the market builds.
	/// </summary>
	public void SCall_RequestChargeItem_n(string sChgSQ, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/charge_ready_n.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("chg_sq", sChgSQ);
		
		GameManager.instance.WriteLog("SCall_RequestChargeItem_n -> chg_sq : " + sChgSQ );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Reports a finished market purchase; the field layout depends on IapState and url is set only
	/// inside the four branches.
	/// </summary>
	public void SCall_RequestResultChargeItem_n(string sItemKey, GameObject ftarget, string fname)
	{
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		// For this state and the last branch sItemKey is the access_key; the two middle branches
		// send it as server_key and use the listener's order number as access_key.
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			url = mUseURL + "/product_part/charge_result_n.php";
			form.AddField("access_key", sItemKey);
		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
		{
			url = mUseURL + "/product_part/charge_result_n.php";
			form.AddField("server_key", sItemKey);
			form.AddField("access_key", DownJoyEventListener.instance.m_sOrderNumber);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{			
			url = mUseURL + "/product_part/charge_result_n.php";
			form.AddField("server_key", sItemKey);
			form.AddField("access_key", UCGameSdk.instance.m_sOrderNumber);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			url = mUseURL + "/product_part/charge_result_n.php";
			form.AddField("access_key", sItemKey);
		}

		GameManager.instance.WriteLog("SCall_RequestResultChargeItem_n -> access_key : " + sItemKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Re-check form of the call above; unlike there, the last branch sends sItemKey as server_key
	/// rather than access_key.
	/// </summary>
	public void SCall_RequestResultChargeItemRE_n(string sItemKey, GameObject ftarget, string fname)
	{
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			url = mUseURL + "/product_part/charge_result_re_n.php";
			form.AddField("access_key", sItemKey);
		}
		else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN )
		{
			url = mUseURL + "/product_part/charge_result_re_n.php";
			form.AddField("server_key", sItemKey);
			form.AddField("access_key", DownJoyEventListener.instance.m_sOrderNumber);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{			
			url = mUseURL + "/product_part/charge_result_re_n.php";
			form.AddField("server_key", sItemKey);
			form.AddField("access_key", UCGameSdk.instance.m_sOrderNumber);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			url = mUseURL + "/product_part/charge_result_re_n.php";
			form.AddField("server_key", sItemKey);
		}

		
		GameManager.instance.WriteLog("SCall_RequestResultChargeItemRE_n -> access_key : " + sItemKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Opens the first-purchase special offer for a product group.
	/// </summary>
	public void SCall_RequestChargeItemFirstVIP(string sGroup, GameObject ftarget, string fname)
	{
		string url = mUseURL + "/product_part/charge_ready_special.php";
		
		WWWForm form = new WWWForm();
		
		form.AddField("chg_group", sGroup);
		
		GameManager.instance.WriteLog("SCall_RequestChargeItemFirstVIP -> chg_group : " + sGroup );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
	}
	
	/// <summary>
	/// Checks a purchase for one market by order key and access key, both passed through as given.
	/// </summary>
	public void SCall_RequestResult_DCN_n(string strOrderKey, string strAccessKey, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/product_part/charge_check_dcn.php";
		form.AddField("access_key", strAccessKey );
		form.AddField("order_key", strOrderKey);
		
		GameManager.instance.WriteLog("SCall_RequestResult_DCN_n -> access_key : " + strAccessKey + " , order_key : " + strOrderKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
	
	/// <summary>
	/// Same two-key check as SCall_RequestResult_DCN_n, posted to a different market's check
	/// endpoint.
	/// </summary>
	public void SCall_RequestResult_UC_n(string strOrderKey, string strAccessKey, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/product_part/charge_check_uc.php";
		form.AddField("access_key", strAccessKey );
		form.AddField("order_key", strOrderKey);
		
		GameManager.instance.WriteLog("SCall_RequestResult_uc_n -> access_key : " + strAccessKey + " , order_key : " + strOrderKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
	
	/// <summary>
	/// Single-key purchase check for another market; only access_key is sent.
	/// </summary>
	public void SCall_RequestResult_CH91_n(string strAccessKey, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/product_part/charge_check_nineone.php";
		form.AddField("access_key", strAccessKey );
		
		GameManager.instance.WriteLog("SCall_RequestResult_CH91_n -> access_key : " + strAccessKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}

	/// <summary>
	/// Single-key purchase check for the fourth market, same shape as SCall_RequestResult_CH91_n.
	/// </summary>
	public void SCall_RequestResult_BAIDU_n(string strAccessKey, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/product_part/charge_check_baidu.php";
		form.AddField("access_key", strAccessKey );
		
		GameManager.instance.WriteLog("SCall_RequestResult_BAIDU_n -> access_key : " + strAccessKey );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}

	
	/// <summary>
	/// Verifies a market session id before login; sent as a plain form, so no session cookie is
	/// sent and the reply does not set one.
	/// </summary>
	public void SCall_LoginCheck_UC(string sid, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/join_part/check_uc.php";
		form.AddField("c_sid", sid );
		
		WWW www = new WWW(url, form);
		
		GameManager.instance.WriteLog("SCall_LoginCheck_UC  : " + sid );
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
	
	/// <summary>
	/// Starts a PvP battle against the opponent's member sequence number.
	/// </summary>
	public void SCall_PVP_Start(string EnemySQ, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/pvp_part/pvp_start.php";
		form.AddField("en_mem_sq", EnemySQ );
		
		GameManager.instance.WriteLog("SCall_PVP_Start -> en_mem_sq : " + EnemySQ );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
	
	/// <summary>
	/// Reports a PvP outcome: the battle sequence from the start reply and the caller's win/lose
	/// string.
	/// </summary>
	public void SCall_PVP_Result(string sBTSQ, string sWinLose, GameObject ftarget, string fname)
	{	
		string url = string.Empty;
		WWWForm form = new WWWForm();
		
		url = mUseURL + "/pvp_part/pvp_result.php";
		form.AddField("bt_sq", sBTSQ );
		form.AddField("winlose", sWinLose);
		
		GameManager.instance.WriteLog("SCall_PVP_Result -> bt_sq : " + sBTSQ + " , winlose : " + sWinLose );
		
		WWW www = new WWW(url, form.data, session_ident);
		
		StartCoroutine(SReceive_CommonFunction(www, ftarget, fname));
		
	}
}

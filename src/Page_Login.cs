/*
 * Runs the login page. It chooses between three paths: a new-member nickname signup, an auto-login
 * for a member already stored in the local database, or, when GameManager.m_bNormalLogin is false,
 * a member check against the platform login uin. Each server exchange has a caller that shows the
 * Page_StandBy overlay and gives ServerManager a callback method name, plus a Receive method that
 * hides the overlay, parses the reply with LitJson and branches on its "result" code. Handlers
 * share the nickname, the reserved next page and the missing-hero list through fields. Successful
 * logins reserve a next page and start StartPageAllObjPadeOutAni, directly or through
 * CheckSaveGame, and its tween completion calls GoNextPage; Update runs a separate timer that
 * polls payment results.
 */
using UnityEngine;
using LitJson;


public class Page_Login : MonoBehaviour {

    public Obj_PageTitle				mParent_Title;

    public UIInput						mObj_Input;
    public GameObject					mParent_NickNameInputPopup;

    public GameObject					mimg_PopupBg;
    public MultiLanguageLabel			mlb_Warnning;

    public GameObject					mbtn_TabJoin;
    public MultiLanguageLabel			mlb_TabJoin;
    public GameObject					mP_JoinContents;
    public GameObject					mbtn_TabRestore;
    public MultiLanguageLabel			mlb_TabRestore;
    public GameObject					mP_RestoreContents;

    public UIInput						mInput_RestoreNickName;

    public UIInput						mObj_EmailInput;
    public UIInput						mObj_EmailPassInput;

    public Obj_Popup					mComfirmPopup_yesno;
    public Obj_Popup					mErrorPopup_retrycancel;
    public Obj_Popup					mWarning_Ok;

    /// <summary>
    /// Comma-separated request data built by Receive_AutoLogin from
    /// InventoryManager.ServerSyncProccess_SearchNoHero. An empty value means no extra hero request
    /// is needed; otherwise CallServer_GiveMeHero sends it.
    /// </summary>
    string								mServerCall_data	= string.Empty;
    /// <summary>
    /// Set by OnSubmit and reused by the overlap check, both join calls and the re-join call. Each
    /// of those steps sends the same nickname the user confirmed.
    /// </summary>
    private string						mNickName;

    /// <summary>
    /// Holds "selectmainchar" or "pagemanager" and is read only by GoNextPage once the fade-out
    /// tween completes. Any other value, including the initial null, makes GoNextPage skip both
    /// page switches.
    /// </summary>
    private string						mReserveNextPage;
    public GameObject					mNextPage_SelectNainChar;
    public GameObject					mNextPage_PageManger;

    /// <summary>
    /// While true, Update counts up m_fWaitResultTime. Reaching m_fWaitResultTimeLimit (10 seconds)
    /// fires RecvCheckServerResult once and clears the flag, so each arming produces exactly one
    /// request.
    /// </summary>
    private bool						m_bCheckServerResult;
    private float						m_fWaitResultTimeLimit = 10f;
    private float						m_fWaitResultTime;
    private string						m_strAccessKey = string.Empty;
    /// <summary>
    /// Counts RecvCheckServerResult requests. Receive_RequestCHResultData compares it with 3 to
    /// stop re-polling and ask the user, and ClickRetry_CheckResultPopup and
    /// ClickCancel_CheckResultPopup reset it.
    /// </summary>
    private int							m_nCheckCount;

    /// <summary>
    /// Member code from the last MemCheck reply. CheckLoginChina compares it with the locally
    /// stored user code to choose between auto-login and ChangeMember.
    /// </summary>
    private string						m_strRecvMemCD = string.Empty;
    private int							m_nRecvSelectChar;

    public static Page_Login s_instance = null;

    public static Page_Login	instance
    {
        // Lazily finds the scene's Page_Login with FindObjectOfType on first access and caches it.
        // If none exists it logs the failure and returns null, and the next access searches again
        // because the cache is still null.
        get
        {
            if( null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Page_Login)) as Page_Login;
                
                if (null == s_instance)
                {
                    Debug.Log("Fail to get Page_Login Instance");
                }
            }
            return s_instance;
        }
    }

    // Update is called once per frame
    void Update()
	{
		// Polls in scaled time because Time.deltaTime is multiplied by Time.timeScale, so a
		// timescale of 0 freezes the countdown. The flag is cleared before the call, so a reply
		// that re-arms the timer starts a fresh 10 second wait from zero.
		if (m_bCheckServerResult) {
            m_fWaitResultTime += Time.deltaTime;
            if (m_fWaitResultTime >= m_fWaitResultTimeLimit) {
                m_bCheckServerResult = false;
                RecvCheckServerResult();
            }
		}


    }

    void Start()
    {

       
    }

    


    /// <summary>
    /// Reached only from recvCheckLogin after m_strRecvMemCD is set. Auto-login is chosen only when
    /// three conditions hold: a local user code exists, the last join server recorded in the
    /// database is non-zero and equals the current server index, and the server's member code
    /// equals the local one. Every other case calls ServerCall_ChangeMember, which reloads the
    /// member from the server and wipes the local data.
    /// </summary>
    void CheckLoginChina()
    {

        if (CMData.instance.mPlayerInfo.m_sUserCode.Length > 0)
		{
			dbAccess db = dbAccess.instance;
			// A 0 here is treated like a server change. UpdateLastJoinServer in the join and
			// ChangeMember handlers is what records a real index for the next launch.
			int restoreJoinIndex = db.GetLastJoinServer();
			if(restoreJoinIndex == 0 || restoreJoinIndex != GameManager.instance.m_nCurrentJoinServerIndex)
			{
				GameManager.instance.WriteLog("Server Change!!   Restore!!!!!!!!!!!!!!");
                ServerCall_ChangeMember();
			}
			else
			{
				if( m_strRecvMemCD != CMData.instance.mPlayerInfo.m_sUserCode)
				{
					GameManager.instance.WriteLog("Server Change!!   Restore!!!!!!!!!!!!!!");
                    ServerCall_ChangeMember();
				}
				else
				{
					GameManager.instance.WriteLog("ServerCall_AutoLogin!!!!!!!!!!!!!!!");
					ServerCall_AutoLogin();
				}
			}
			
			
			
		}
		else
		{
			GameManager.instance.WriteLog("Restore!!!!!!!!!!!!!!!!!!!!!!!!!!!");
			ServerCall_ChangeMember();
		}

	}

	/// <summary>
	/// Reply handler for SCall_MemCheck issued by StartLogin. The JSON is parsed before the empty
	/// check, and the order of the result-code tests decides which popup appears. "1" continues the
	/// platform login, "-2" opens signup, "-11" or an empty code offers StartLogin again, "-201"
	/// shows the server-check popup, and any other code shows a popup whose callback quits the app.
	/// </summary>
	public void recvCheckLogin(string sResult)
	{
		Page_StandBy.instance.Hide();
		JsonData recvJson = JsonMapper.ToObject(sResult);
		GameManager.instance.WriteLog( sResult );
		if (sResult != string.Empty) {
            if (recvJson["result"].ToString() == "1") {
                // mem_cd is saved for CheckLoginChina. char_sq is converted with
                // CMFunction.GetJsonStringToInt and kept in m_nRecvSelectChar.
                m_strRecvMemCD = recvJson["mem_data"]["mem_cd"].ToString().Trim();
                m_nRecvSelectChar = CMFunction.GetJsonStringToInt(recvJson["mem_data"]["char_sq"].ToString().Trim());
				// The four IapState branches use the same rule with a different listener. If that
				// listener's m_bChangeAccount flag is set, or the reply's same_uid is anything
				// other than "Y" after trimming, the member is reloaded through ChangeMember;
				// otherwise CheckLoginChina decides.
				if ( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 ) {
					if ( API91COMEventListener.instance.m_bChangeAccount ) {
						ServerCall_ChangeMember();
					} else {
	                    if (recvJson["mem_data"]["same_uid"].ToString().Trim () != "Y") {
	                        ServerCall_ChangeMember();
	                    } else {
	                        CheckLoginChina();
	                    }
					}
				} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN ) {
					if ( DownJoyEventListener.instance.m_bChangeAccount ) {
						ServerCall_ChangeMember();
					} else {
						if (recvJson["mem_data"]["same_uid"].ToString().Trim () != "Y") {
	                        ServerCall_ChangeMember();
	                    } else {
	                        CheckLoginChina();
	                    }
					}
				} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.UC ) {
					if ( UCGameSdk.instance.m_bChangeAccount ) {
						ServerCall_ChangeMember();
					} else {
						if (recvJson["mem_data"]["same_uid"].ToString().Trim () != "Y") {
	                        ServerCall_ChangeMember();
	                    } else {
	                        CheckLoginChina();
	                    }
					}
				} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU ) {
					if ( BaiduEventListener.instance.m_bChangeAccount ) {
						ServerCall_ChangeMember();
					} else {
						if (recvJson["mem_data"]["same_uid"].ToString().Trim () != "Y") {
	                        ServerCall_ChangeMember();
	                    } else {
	                        CheckLoginChina();
	                    }
					}
				} 
            } else if (recvJson["result"].ToString() == "-2") {
                // The server did not find a member. The tutorial option is set to "Y" and stored
                // in the local database before the signup UI opens, so a new account starts with
                // the tutorial enabled.
                CMDefineData.OPT_Game_tuto = "Y";
                dbAccess db = dbAccess.instance;
                db.UpdateGameTutoOption();
                ClickTab_Join();
                StartNickNameInputPopup_ShowInAni();
            } else if ( recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty  ) {
				// The popup receives StartLogin as its callback name, so confirming the message
				// reruns the whole local lookup and member check.
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "StartLogin",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				// Any unlisted result code ends with a popup whose callback,
				// ClickPopupClose_LoginError, calls Application.Quit.
				mWarning_Ok.ShowPopup( recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_LoginError",   string.Empty,  string.Empty  ); 
			}
		} else {
			// An empty reply opens the retry/cancel popup, and both of its callbacks are
			// StartLogin, so either choice restarts the login.
			mErrorPopup_retrycancel.ShowPopup(   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "StartLogin",   "StartLogin"  );
		}
	}
	
	public void ClickPopupClose_LoginError() {
		Application.Quit();
	}

    /// <summary>
    /// Entry point of the login flow. It first parks the page at z -50, the nickname popup at x 750
    /// and the title at x -750, so that the 0.2 second tweens later slide both panels in to x 0.
    /// VoiceManager.m_bWaitVoice stays true until StartPageAllObjPadeOutAni clears it.
    /// </summary>
    public void StartLogin()
    {
        VoiceManager.instance.m_bWaitVoice = true;
        gameObject.transform.localPosition = new Vector3(0f, 0f, -50f);
        mParent_NickNameInputPopup.transform.localPosition = new Vector3(750f, mParent_NickNameInputPopup.transform.localPosition.y, mParent_NickNameInputPopup.transform.localPosition.z);
        mParent_Title.gameObject.transform.localPosition = new Vector3(-750f, mParent_Title.gameObject.transform.localPosition.y, mParent_Title.gameObject.transform.localPosition.z);

        string sql = string.Empty;
        // Only the first row of TBMB_MEMBER is read; its MEM_CD becomes the user code used by
        // auto-login and CheckLoginChina. An empty table leaves the code empty and marks the
        // player as new.
        sql = "select MEM_CD from TBMB_MEMBER";
        dbAccess db = dbAccess.instance;
        System.Data.IDataReader rs = db.BasicQuery(sql);

        Debug.Log("page_loadin -> db.read");
        bool IsNew = true;

        if (rs.Read()) {
            IsNew = false;
            GameManager.instance.WriteLog("use mplayer!!!");
            CMData.instance.mPlayerInfo.m_sUserCode = rs.GetString(0);
        } else {
            CMData.instance.mPlayerInfo.m_sUserCode = string.Empty;
            GameManager.instance.WriteLog("use2 mplayer!!!");
        }

        GameManager.instance.WriteLog("m_bNormalLogin : " + GameManager.instance.m_bNormalLogin);
        // In normal login, a new player gets the join tab and nickname popup, and a stored player
        // goes straight to ServerCall_AutoLogin with the code just read.
        if (GameManager.instance.m_bNormalLogin)
        {
            if (IsNew)
            {
                ClickTab_Join();
                StartNickNameInputPopup_ShowInAni();
            }
            else
            {
                ServerCall_AutoLogin();
            }
        }
        else
        {
            // On platform logins the restore tab is hidden, and the member check is keyed by the
            // platform listener's m_sLoginUin. If IapState matches none of the four branches, no
            // request is sent and the page stays as positioned above.
            mbtn_TabRestore.gameObject.SetActiveRecursively(false);
            if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
            {
                Page_StandBy.instance.Show();
                ServerManager.instance.SCall_MemCheck(API91COMEventListener.instance.m_sLoginUin, this.gameObject, "recvCheckLogin");
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
            {
                Page_StandBy.instance.Show();
                ServerManager.instance.SCall_MemCheck(DownJoyEventListener.instance.m_sLoginUin, this.gameObject, "recvCheckLogin");
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
            {
                Page_StandBy.instance.Show();
                ServerManager.instance.SCall_MemCheck(UCGameSdk.instance.m_sLoginUin, this.gameObject, "recvCheckLogin");
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU) {
                Page_StandBy.instance.Show();
                ServerManager.instance.SCall_MemCheck(BaiduEventListener.instance.m_sLoginUin, this.gameObject, "recvCheckLogin");
            } 

        }

    }

	/// <summary>
	/// Sizes the popup background and the warning label from a mode number. Mode 1 uses a 370-high
	/// background with the warning hidden; every other mode uses 460 and shows the warning. Only
	/// modes 2 and 3 set the warning text, so any other mode shows whatever text the label already
	/// holds.
	/// </summary>
	void ShowNickNameInputPopup( int errorNum )
	{
		Debug.Log("Show nick name input popup : " + errorNum );
		// The input's character limit is applied on every call, so it holds even if the popup was
		// opened by a path other than ClickTab_Join.
		mObj_Input.maxChars	= CMDefineData.CM_MAXCHAR_NICKNAME;
		//	1 : 첫시작
		//	2 : 닉네임 형식에 맞지 않을 때
		//	3 : 한글자도 적지 않았을 때
		if( errorNum == 1 ) {
			mimg_PopupBg.transform.localScale			= new Vector3(640.0f, 370.0f, 1f);
			mlb_Warnning.gameObject.SetActiveRecursively(false);
		} 
		else if( errorNum == 2 )
		{
			mimg_PopupBg.transform.localScale			= new Vector3(640.0f, 460.0f, 1f);
			mlb_Warnning.gameObject.SetActiveRecursively(true);
			mlb_Warnning.SetText_String(  CMData.instance.GetText(92059)  );
		} else {
			mimg_PopupBg.transform.localScale			= new Vector3(640.0f, 460.0f, 1f);
			mlb_Warnning.gameObject.SetActiveRecursively(true);
			if( errorNum == 3 )
			{
				mlb_Warnning.SetText_String(  CMData.instance.GetText(92005)    );
			}
		} 

		
	}

	/// <summary>
	/// Button handler that plays the click sound and sends the current input text through the same
	/// validation as a submit.
	/// </summary>
	void ClickNickNameOverlapCheck()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		Debug.Log("ClickNickNameOverlapCheck" );

		OnSubmit(  mObj_Input.text      );
	}

    

    /// <summary>
    /// Validates the nickname before anything goes to the server. An empty name shows mode 3. A
    /// name containing any listed punctuation character or a space shows mode 2; for example
    /// "Hero_1" fails on '_'. Letters and digits pass, and a passing name such as "Hero1" opens a
    /// yes/no popup quoting the name, whose yes callback starts the duplicate check.
    /// </summary>
    void OnSubmit(string name)
	{
		Debug.Log("Onsubmit : " + name );
		// Stored before validation, so mNickName holds the latest typed text even when it is
		// rejected. The join calls only run after a later confirmed submit.
		mNickName		= name;
		Debug.Log("NickName : " + mNickName );
		
		if( mNickName != string.Empty)
		{
			Debug.Log("CallServer -> SendNickNameOverlapCheck");
			if (mNickName.IndexOfAny(new[] {'~','`','!','@','#','$','%','^','&','*','(',')','-','_','=','+','\\','|','[','{',']','}',';',':','\'','"',',','<','.','>','/','?', ' '}) >= 0)
			{
				ShowNickNameInputPopup(    2   );
			}
			else {
				mComfirmPopup_yesno.ShowPopup("\"" + mNickName + "\"\n" + CMData.instance.GetText(92003) , this.gameObject, "CallServer_NickNameOverlapCheck", "ClickPopupClose_FromPopup", string.Empty, string.Empty, string.Empty);
			}						
		}				
		else
		{
			ShowNickNameInputPopup(    3   );
		}
	}
	
	/// <summary>
	/// The name is sent from the field, not from the input box, so edits made after confirmation do
	/// not change what is checked.
	/// </summary>
	void CallServer_NickNameOverlapCheck()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_NickNameOverlapCheck(   mNickName,  this.gameObject,   "Receive_NeckNameOverlapCheck" );
	}
	
	/// <summary>
	/// A "1" reply means the name is free and continues directly to the join request. For "-11" or
	/// an empty code, the popup callback repeats the duplicate check with the same nickname. Other
	/// codes end in ClickPopupClose_FromPopup, which does nothing, so the user stays on the input
	/// popup.
	/// </summary>
	void Receive_NeckNameOverlapCheck( string result ) {
		Page_StandBy.instance.Hide();
		JsonData recvJson = JsonMapper.ToObject( result );
		GameManager.instance.WriteLog("Receive_NeckNameOverlapCheck Data : " + result );
		if( result != string.Empty )
		{
			if(   recvJson["result"].ToString() == "1" ) {
				ServerCall_NickNameJoinMembershipTry();				
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "CallServer_NickNameOverlapCheck",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}

		} else {
			mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty,  "CallServer_NickNameOverlapCheck",   "ClickPopupClose_FromPopup"  );
		}

	}
	
	/// <summary>
	/// The endpoint depends on the login mode: SCall_MemberJoin for normal login, SCall_UinJoin
	/// otherwise. Both reply to Receive_JoinMembershipTry, so the result handling is identical.
	/// </summary>
	void ServerCall_NickNameJoinMembershipTry()
	{
		Page_StandBy.instance.Show();
		
		
		Debug.Log("ServerCall_NickNameJoinMembershipTry");
		GameManager.instance.WriteLog("m_bNormalLogin : " + GameManager.instance.m_bNormalLogin);
		if( GameManager.instance.m_bNormalLogin )
        {
            ServerManager.instance.SCall_MemberJoin(mNickName, this.gameObject, "Receive_JoinMembershipTry");
        }
        else
        {
            ServerManager.instance.SCall_UinJoin(mNickName, this.gameObject, "Receive_JoinMembershipTry");
        }
	}
	
	/// <summary>
	/// On success the local save data, dogam, email and hero tables are cleared before InsertMember
	/// stores the new account, so nothing from a previous member survives. The current server index
	/// is then written as the last join server, which CheckLoginChina compares on later launches.
	/// </summary>
	void Receive_JoinMembershipTry( string data )
	{
        
        Page_StandBy.instance.Hide();
		GameManager.instance.WriteLog("JoinMembership data : " + data);
		if( data != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( data );
			if( recvJson["result"].ToString() == "1" ) {
                SaveLoadManager.instance.ClearDB();
                InventoryManager.instance.DeleteAllDogam();
				InventoryManager.instance.DeleteAllEmail();
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero("-1");
				CMData.instance.InsertMember( data );
				dbAccess.instance.UpdateLastJoinServer(GameManager.instance.m_nCurrentJoinServerIndex);

				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				
				// Any exception while reading the notice list is swallowed so login continues.
				// Entries added before the failure stay, and new entries are appended to whatever
				// the list already holds.
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				// The read index is reset after filling so ShowMiniNotice starts from the first
				// entry.
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();				
				
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mNoticeList_index = 0;
				// These counts are read without a try block, so a reply missing t_mail_cnt,
				// f_mail_cnt or mem_data.appear_cnt would stop the handler before the page
				// changes.
				CMData.instance.mNewGiftMailCount			= CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount		= CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );
				CMData.instance.mAppear_cnt					= CMFunction.GetJsonStringToInt( recvJson["mem_data"]["appear_cnt"].ToString().Trim() );
				// The main character is loaded by the sequence number that InsertMember just
				// stored, and the player panel and mission counts are refreshed from it.
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();				
				MissionQuestManager.instance.SetMissionCount();
				// Both branches reserve the main-character selection page, so a fresh account
				// always goes there after the fade-out.
				if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 0 ) {
					mReserveNextPage = "selectmainchar";
				} else {
					mReserveNextPage = "selectmainchar";
				}

				StartPageAllObjPadeOutAni();
				
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ServerCall_NickNameJoinMembershipTry",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
			// An empty reply leads to the re-join call, not to the original join request.
			mWarning_Ok.ShowPopup(  CMData.instance.GetText(92062),  this.gameObject,  string.Empty, string.Empty, "CallServer_ReMemberJoin",   string.Empty,  string.Empty  );
		}
		
	}
	
	/// <summary>
	/// Re-sends the stored nickname through SReCall_MemberJoin. It is the retry target for empty
	/// replies and for "-11" or empty result codes from both join handlers.
	/// </summary>
	void CallServer_ReMemberJoin()
	{
        Page_StandBy.instance.Show();
        ServerManager.instance.SReCall_MemberJoin(mNickName, this.gameObject,   "Receive_ReMemberJoin" );
	}
	
	/// <summary>
	/// Mirrors the success path of Receive_JoinMembershipTry without clearing local tables, without
	/// recording the last join server and without refreshing the mail, friend-request or appear
	/// counts. It only stores the member, notices, main character and missions before fading out to
	/// main-character selection.
	/// </summary>
	void Receive_ReMemberJoin( string data )
	{
        Page_StandBy.instance.Hide();
        if ( data != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( data );
			if( recvJson["result"].ToString() == "1" ) {
				CMData.instance.InsertMember( data );

				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();	
				
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mNoticeList_index = 0;
				
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();				
				MissionQuestManager.instance.SetMissionCount();
				if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 0 ) {
					mReserveNextPage = "selectmainchar";
				} else {
					mReserveNextPage = "selectmainchar";
				}
				
				StartPageAllObjPadeOutAni();
				
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "CallServer_ReMemberJoin",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
            mWarning_Ok.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, "CallServer_ReMemberJoin",   string.Empty,  string.Empty);
        }
	}
	
	/// <summary>
	/// Sends the raw text of the email and password inputs; no validation happens on this side
	/// before the call.
	/// </summary>
	void ServerCall_LoginByEMail()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_EMailLogin(   mObj_EmailInput.text, mObj_EmailPassInput.text, this.gameObject, "Receive_LoginByEMail" );
	}

	/// <summary>
	/// On success the member and hero data are replaced from the reply (InHeroDelete is called with
	/// null before InsertHero) and mission and quest info is inserted. A main character sequence of
	/// 0 reserves the selection page. Any other value loads that character, deactivates the
	/// selection page object and reserves the page manager instead.
	/// </summary>
	void Receive_LoginByEMail( string data ) {
		Page_StandBy.instance.Hide();
		if( data != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( data );
			if( recvJson["result"].ToString() == "1" ) {
				CMData.instance.InsertMember( data );
				InventoryManager.instance.InHeroDelete( null );
				InventoryManager.instance.InsertHero( data );
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();				
				
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mNoticeList_index = 0;

				MissionQuestManager.instance.InsertMyMissionQuestInfo( data );
				MissionQuestManager.instance.SetMissionCount();
				if( CMData.instance.mPlayerInfo.m_nMainCharSQ == 0 ) {
					mReserveNextPage		= "selectmainchar";
				} else {
					CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
					PlayerPanelControl.instance.SetPlayerInfo();
					mNextPage_SelectNainChar.SetActiveRecursively(false);
					mReserveNextPage		= "pagemanager";
				} 
				
				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				StartPageAllObjPadeOutAni();
				
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				// A "-11" or empty result code retries the email login with whatever the input
				// boxes hold at that moment.
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ServerCall_LoginByEMail",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
			mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ServerCall_LoginByEMail",   "ClickPopupClose_FromPopup"  );
		}
	}
	
	/// <summary>
	/// Takes no member arguments; ServerManager builds the request itself. Called whenever
	/// CheckLoginChina or recvCheckLogin decides the local member is stale.
	/// </summary>
	void ServerCall_ChangeMember() {
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_ChangeMember(this.gameObject, "Receive_ChangeMember");
	}

	/// <summary>
	/// Full reload of the member from the server. It stores the member, records the current server
	/// as the last join server, clears local save, dogam, email and hero tables, then inserts
	/// heroes. Missions and quests are deleted locally and reinserted from the reply before
	/// AutoLogin_LastStep_NextPageSetting picks the next page. Every failure branch hands the popup
	/// the empty ClickPopupClose_FromPopup, so the user stays on this page with no retry.
	/// </summary>
	void Receive_ChangeMember( string result )
	{
		
		GameManager.instance.WriteLog("ServerCall_ChangeAccount return data : " + result);
		Page_StandBy.instance.Hide();
		JsonData recvJson = JsonMapper.ToObject( result );
		if( result != string.Empty )
		{
			if( recvJson["result"].ToString() == "1" ) {
				CMData.instance.InsertMember( result );
				dbAccess.instance.UpdateLastJoinServer(GameManager.instance.m_nCurrentJoinServerIndex);
                SaveLoadManager.instance.ClearDB();
                InventoryManager.instance.DeleteAllDogam();
				InventoryManager.instance.DeleteAllEmail();
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero("-1");
				InventoryManager.instance.InsertHero( result );

				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();	
				
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				
				CMData.instance.mNoticeList_index = 0;
				CMData.instance.mNewGiftMailCount			= CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount		= CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );
				CMData.instance.mAppear_cnt					= CMFunction.GetJsonStringToInt( recvJson["mem_data"]["appear_cnt"].ToString().Trim() );
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();
                // Local missions and quests are deleted before the reply's data is inserted, so
                // records of the previous member do not mix with the new ones.
                dbAccess db1	= dbAccess.instance;
				db1.DeleteAllMyMission();
				db1.DeleteAllMyQuest();
				MissionQuestManager.instance.InsertMyMissionQuestInfo(result);
				MissionQuestManager.instance.SetMissionCount();
				AutoLogin_LastStep_NextPageSetting();
				
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
			mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ClickPopupClose_FromPopup",   "ClickPopupClose_FromPopup"  );
		}
	}
	
	/// <summary>
	/// Reads the nickname from the restore tab input at call time. ClickBtn_Restore has already
	/// validated that text and confirmed it with the user.
	/// </summary>
	void ServerCall_Restore()
	{
		string nickName = mInput_RestoreNickName.text;
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_Restore(   nickName, this.gameObject, "Receive_Restore" );
	}
	
	/// <summary>
	/// Same loading sequence as Receive_ChangeMember except that it does not clear the local save,
	/// dogam and email tables or record the last join server. The hero table is still reset by
	/// ServerSyncProccess_DeleteNotinHero before InsertHero.
	/// </summary>
	void Receive_Restore( string result ) {
		Debug.Log("Receive_Restore return data : " + result);
		Page_StandBy.instance.Hide();
		JsonData recvJson = JsonMapper.ToObject( result );
		if( result != string.Empty )
		{
			if( recvJson["result"].ToString() == "1" ) {
				CMData.instance.InsertMember( result );
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero("-1");
				InventoryManager.instance.InsertHero( result );

				Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
				
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();				
				
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mNoticeList_index = 0;
				CMData.instance.mNewGiftMailCount			= CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount		= CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );
				CMData.instance.mAppear_cnt					= CMFunction.GetJsonStringToInt( recvJson["mem_data"]["appear_cnt"].ToString().Trim() );
				CMData.instance.LoadMainCharInfo(CMData.instance.mPlayerInfo.m_nMainCharSQ);
				PlayerPanelControl.instance.SetPlayerInfo();
				dbAccess db	= dbAccess.instance;
				db.DeleteAllMyMission();
				db.DeleteAllMyQuest();
				MissionQuestManager.instance.InsertMyMissionQuestInfo( result );
				MissionQuestManager.instance.SetMissionCount();
				GameManager.instance.WriteLog("Receive_Restore End");
				AutoLogin_LastStep_NextPageSetting();
			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
			mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ClickPopupClose_FromPopup",   "ClickPopupClose_FromPopup"  );
		}
	}
	
	/// <summary>
	/// Normal login sends the user code read from TBMB_MEMBER; platform login uses
	/// SCall_AutoLogin_n, which takes no code here. Both reply to Receive_AutoLogin.
	/// </summary>
	void ServerCall_AutoLogin() {
		
		GameManager.instance.WriteLog("ServerCall_AutoLogin call");
		Debug.Log("ServerCall_AutoLogin call");
		Page_StandBy.instance.Show();
        if (GameManager.instance.m_bNormalLogin)
        {
            ServerManager.instance.SCall_AutoLogin(CMData.instance.mPlayerInfo.m_sUserCode, this.gameObject, "Receive_AutoLogin");
        }
        else
        {
            ServerManager.instance.SCall_AutoLogin_n(this.gameObject, "Receive_AutoLogin");
        }
    }
	
	/// <summary>
	/// On success the player info comes from AutoLoginSuccess_SetPlayerInfo, and heroes are then
	/// synchronised in three steps. Heroes not listed in mem_data.active_hero are deleted, heroes
	/// in hero_data are updated, and the active list is checked for heroes missing locally. The
	/// numbered WriteLog markers trace how far this sequence got.
	/// </summary>
	void Receive_AutoLogin(string result){
		GameManager.instance.WriteLog("Receive_AutoLogin return data : " + result);
		Page_StandBy.instance.Hide();
		JsonData recvJson = JsonMapper.ToObject( result );
		if( result != string.Empty )
		{
			if( recvJson["result"].ToString() == "1" ) {
				GameManager.instance.WriteLog("=1=");
				CMData.instance.AutoLoginSuccess_SetPlayerInfo( result );
				GameManager.instance.WriteLog("=2=");
				MissionQuestManager.instance.SetMissionCount();
				GameManager.instance.WriteLog("=3=");
				try {
					for(int i = 0; i < recvJson["mnotice"].Count ; ++i ) {
						CMData.instance.mMini_NoticeList.Add(  recvJson["mnotice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mMini_NoticeList_index = 0;
				PageManager.instance.ShowMiniNotice();				
				GameManager.instance.WriteLog("=4=");
				try {
					for(int i = 0; i < recvJson["notice"].Count ; ++i ) {
						CMData.instance.mNoticeList.Add(  recvJson["notice"][i].ToString().Trim() );
						Debug.Log("Notice Num : " + i + ", contents : " + recvJson["notice"][i].ToString().Trim() );
					}
				}catch{}
				CMData.instance.mNoticeList_index = 0;
				GameManager.instance.WriteLog("=5=");
				// Unlike the join and restore handlers, the count fields are wrapped, so a missing
				// field keeps the counts already stored instead of stopping the login.
				try {
					CMData.instance.mNewGiftMailCount			= CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
					CMData.instance.mNewFriendRequestCount		= CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );
					CMData.instance.mAppear_cnt					= CMFunction.GetJsonStringToInt( recvJson["mem_data"]["appear_cnt"].ToString().Trim() );
				}catch{}
				PlayerPanelControl.instance.SetPlayerInfo();
				GameManager.instance.WriteLog("=6=");
				InventoryManager.instance.ServerSyncProccess_DeleteNotinHero( recvJson["mem_data"]["active_hero"].ToString().Trim() );
				GameManager.instance.WriteLog("=7=");
				// Cleared before the try block so that an exception inside it leaves the field
				// empty, and the flow then goes straight to the last step instead of requesting
				// heroes.
				mServerCall_data = string.Empty;
				try {
					if ( recvJson["hero_data"].Count > 0 ) {
						InventoryManager.instance.ServerSyncProccess_UpdateHero( recvJson );
					}
					// active_hero is a comma-separated list, so "12,15,20" becomes three codes.
					// ServerSyncProccess_SearchNoHero returns the request data for those not held
					// locally, and a non-empty result routes to CallServer_GiveMeHero before the
					// page is chosen.
					string[] heroCDs = recvJson["mem_data"]["active_hero"].ToString().Trim().Split(',');
					mServerCall_data = InventoryManager.instance.ServerSyncProccess_SearchNoHero( heroCDs );

				}catch{}
				
				
				GameManager.instance.WriteLog("Receive_AutoLogin End");

				if( mServerCall_data == string.Empty ) {
					AutoLogin_LastStep_NextPageSetting();
				} else {
					CallServer_GiveMeHero();
				}

			} else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				// A "-11" or empty result code offers the auto-login again. An empty reply gives a
				// retry/cancel popup whose choices both rerun it.
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ServerCall_AutoLogin",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
            mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ServerCall_AutoLogin", "ServerCall_AutoLogin");
        }
    }
	
	/// <summary>
	/// Sends the missing-hero data gathered by Receive_AutoLogin. Retries reuse the same field, so
	/// the request does not change between attempts.
	/// </summary>
	void CallServer_GiveMeHero()
	{
		Page_StandBy.instance.Show();
        ServerManager.instance.SCall_GiveMeHero(mServerCall_data, this.gameObject, "Receive_GiveMeHero");
	}
	
	/// <summary>
	/// On success the returned heroes are inserted and the flow continues to the page choice. An
	/// empty reply shows a retry/cancel popup whose choices both repeat this request, so the user
	/// cannot skip it from here.
	/// </summary>
	void Receive_GiveMeHero( string result )
	{
		Page_StandBy.instance.Hide();
		if( result != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( result );
			if( recvJson["result"].ToString() == "1" ) {
				Debug.Log ("result : " + result );
				InventoryManager.instance.InsertHero(result);
				AutoLogin_LastStep_NextPageSetting();
			}else if(  recvJson["result"].ToString() == "-11" ||  recvJson["result"].ToString() == string.Empty    ) {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "CallServer_GiveMeHero",   string.Empty,  string.Empty  ); 
			} 
            else if (recvJson["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
            }else {
				mWarning_Ok.ShowPopup(  recvJson["err"].ToString().Trim(),  this.gameObject,  string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  ); 
			}
		} else {
            mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "CallServer_GiveMeHero", "CallServer_GiveMeHero");
        }
    }
	
	/// <summary>
	/// Shared final step after auto-login, ChangeMember, restore and hero delivery. A main
	/// character sequence of 0 reserves the selection page; otherwise the held hero list is loaded
	/// from the local database and the page manager is reserved. CheckSaveGame then decides whether
	/// a saved battle must be handled before the fade-out.
	/// </summary>
	void AutoLogin_LastStep_NextPageSetting()
	{
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 0)
        {
            mReserveNextPage = "selectmainchar";
        }
        else
        {
            InventoryManager.instance.DBLoad_HoldHeroList();
            mReserveNextPage = "pagemanager";
        }

		Debug.Log(CMData.instance.mPlayerInfo.m_nQuestRank);
		
        if (!GameManager.instance.m_bNormalLogin)
        {
            CheckSaveGame();
        }
        else
        {
            CheckSaveGame();
        }

        

    }

	/// <summary>
	/// Re-queries a pending charge using the last payment entry. For CHA91 the identifier is the
	/// Md5Sum of that entry's payment info. For DCN it is the stored server key, and the payment
	/// info is copied into the listener's m_sOrderNumber. Any other IapState sends an empty
	/// identifier. Both payment lists need an entry at GetLastIDX.
	/// </summary>
	public void ReCall_ReCharge() {
		string identifier = string.Empty;
		if ( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 ) {
			identifier = GameManager.instance.Md5Sum(PaymentManager.instance.m_listPaymentInfo[ PaymentManager.instance.GetLastIDX() ] );
		} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN ) {
			identifier = PaymentManager.instance.m_listServerKey[ PaymentManager.instance.GetLastIDX() ];
			DownJoyEventListener.instance.m_sOrderNumber = PaymentManager.instance.m_listPaymentInfo[ PaymentManager.instance.GetLastIDX() ];
		}
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_RequestResultChargeItemRE_n(   identifier, this.gameObject, "Receive_RequestChargeResultData"   );
	}
	
    /// <summary>
    /// Callback name handed to the payment popups. Whether the charge finished or the user
    /// cancelled, the login continues with the saved-game check.
    /// </summary>
    public void recvNextStep()
    {
        CheckSaveGame();
    }

    /// <summary>
    /// A "1" reply ends the payment wait and writes chg_state to the local payment record for the
    /// last entry. crystal_value replaces the current crystal count outright when it is above 0. A
    /// state of "R" or an empty state opens a retry/cancel popup (retry re-queries, cancel
    /// continues); any other state shows the VIP result popup, which then continues.
    /// </summary>
    void Receive_RequestChargeResultData( string result ) {
		
		if( result != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( result ); 
			Page_StandBy.instance.Hide();
			if( recvJson["result"].ToString() == "1" ) 
			{
				string chargeState = recvJson["chg_state"].ToString().Trim();
                GameManager.instance.m_bPaymentWait = false;
				string lastID = PaymentManager.instance.m_listPaymentInfo[ PaymentManager.instance.GetLastIDX() ];
				dbAccess db = dbAccess.instance;
				db.UpdatePaymentInfo( lastID, chargeState );
				
				int crystal_value                  			= CMFunction.GetJsonStringToInt( recvJson["crystal_value"].ToString().Trim() );
				int addCrystalValue							= CMFunction.GetJsonStringToInt( recvJson["add_crystal_value"].ToString().Trim() );
				
				CMData.instance.mNewGiftMailCount			= CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount		= CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );
				
				if( crystal_value > 0 ) 
				{
					// The server's total overwrites the local value; add_crystal_value is only
					// passed to the result popup for display.
					CMData.instance.mPlayerInfo.m_nCurrentCrystal 	= crystal_value;
					PlayerPanelControl.instance.SetPlayerInfo();
				}
				
				if( chargeState == "R" || chargeState.Length <= 0 )
				{
					//재확인..
					mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92294), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ReCall_ReCharge",   "recvNextStep"  );
				}
				else
				{
					string chg_group = recvJson["chg_group"].ToString().Trim();
					FirstVipResultPopup.instance.ShowPop2(chargeState, chg_group, addCrystalValue, this.gameObject, "recvNextStep");
				}
				
			} else if(  recvJson["result"].ToString() == "0" ) {
                // A "0" result runs LiteLogin with ReCall_ReCharge as its callback, so the charge
                // query repeats after the session is renewed.
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "ReCall_ReCharge");

            }else if( recvJson["result"].ToString() == string.Empty ) {
				mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ReCall_ReCharge",   "recvNextStep"  );
			}else {
				mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ReCall_ReCharge",   "recvNextStep"  );
			}
		} else {
			Page_StandBy.instance.Hide();
			mErrorPopup_retrycancel.ShowPopup (   CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty ,  string.Empty,  "ReCall_ReCharge",   "recvNextStep"  );
		}
	}

    

    /// <summary>
    /// Runs after login data is loaded. If SaveLoadManager reports a saved state, it tries to load
    /// the battle data. A failed load hides the overlay and shows MenuGameLoadPop for this object;
    /// a successful load marks the game ended with UpdateGameEnd and fades out. With no saved state
    /// the page fades out directly.
    /// </summary>
    public void CheckSaveGame()
    {
        Page_StandBy.instance.Show();
        bool isSave = SaveLoadManager.instance.LoadSaveState();
        if (isSave)
        {
            bool isGameLoad =  SaveLoadManager.instance.LoadBattleData(); ;
            if (!isGameLoad)
            {
                Page_StandBy.instance.Hide();
                MenuGameLoadPop.instance.ShowPop(this.gameObject);
            }
            else
            {
                SaveLoadManager.instance.UpdateGameEnd();
                Page_StandBy.instance.Hide();
                StartPageAllObjPadeOutAni();
            }
        }
        else
        {
            Page_StandBy.instance.Hide();
            StartPageAllObjPadeOutAni();
        }
    }

    /// <summary>
    /// Public entry that starts the fade-out and page switch without any further checks.
    /// </summary>
    public void LoadMenuPage()
    {
        StartPageAllObjPadeOutAni();
    }

	/// <summary>
	/// Intentionally empty callback. Popups given this name close without starting anything,
	/// leaving the page as it was.
	/// </summary>
	void ClickPopupClose_FromPopup() {
	}
	
	/// <summary>
	/// The active tab sits slightly higher at z -10 and the inactive tab lower at z 10, so the
	/// selected tab draws in front; ClickTab_Restore swaps these positions. Resetting to mode 1
	/// clears any earlier warning and shrinks the background.
	/// </summary>
	void ClickTab_Join() {
		mbtn_TabJoin.transform.localPosition			= new Vector3(-188.4618f, 246.8643f, -10f);
		mlb_TabJoin.SetColor_white();
		mbtn_TabRestore.transform.localPosition			= new Vector3(34.95436f, 239.6886f, 10f);
		mlb_TabRestore.SetColor_gray();
		mP_JoinContents.SetActiveRecursively(true);
		mP_RestoreContents.SetActiveRecursively(false);
		ShowNickNameInputPopup(1);
	}
	
	void ClickTab_Restore() {
		mbtn_TabJoin.transform.localPosition			= new Vector3(-188.4618f, 239.6886f, 10f);
		mlb_TabJoin.SetColor_gray();
		mbtn_TabRestore.transform.localPosition			= new Vector3(34.95436f, 246.8643f, -10f);
		mlb_TabRestore.SetColor_white();
		mP_JoinContents.SetActiveRecursively(false);
		// The restore input is cleared each time the tab opens, and the background uses the taller
		// 460 height the restore contents need.
		mInput_RestoreNickName.text						= string.Empty;
		mimg_PopupBg.transform.localScale					= new Vector3(640.0f, 460.0f, 1f);
		mP_RestoreContents.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Uses the same forbidden character set as OnSubmit. An empty name and an invalid name each
	/// show a warning popup with no follow-up. A valid name shows a yes/no confirmation whose yes
	/// callback calls ServerCall_Restore.
	/// </summary>
	void ClickBtn_Restore() {
		string sNickName = mInput_RestoreNickName.text;
		if( sNickName != string.Empty )
		{
			if (sNickName.IndexOfAny(new[] {'~','`','!','@','#','$','%','^','&','*','(',')','-','_','=','+','\\','|','[','{',']','}',';',':','\'','"',',','<','.','>','/','?', ' '}) >= 0)
			{
				mWarning_Ok.ShowPopup (    CMData.instance.GetText(92229) + "\n" + CMData.instance.GetText(92230), this.gameObject, string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  );				
			} else {
				string format				= CMData.instance.GetText(92226) + "\n" + CMData.instance.GetText(92227) ;
				mComfirmPopup_yesno.ShowPopup (  format , this.gameObject, "ServerCall_Restore", "ClickPopupClose_FromPopup",  string.Empty,   string.Empty, string.Empty); 
			}
		}
		else {
			mWarning_Ok.ShowPopup (    CMData.instance.GetText(92230), this.gameObject, string.Empty, string.Empty, "ClickPopupClose_FromPopup",   string.Empty,  string.Empty  );
		}
	}
	
	/// <summary>
	/// Sets the title text and slides the title and nickname popup from their parked x positions to
	/// 0 over 0.2 seconds. ignoretimescale keeps the tween moving even when Time.timeScale is 0.
	/// Mode 1 is applied so the popup opens without a warning.
	/// </summary>
	void StartNickNameInputPopup_ShowInAni() {
		Debug.Log("StartNickNameInputPopup_ShowInAni");
		mParent_Title.SetTitle( false, CMData.instance.GetText(90000), null, string.Empty,null  );
		iTween.MoveTo( mParent_Title.gameObject, iTween.Hash("islocal", true, "position", new Vector3( 0f, mParent_Title.gameObject.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
		
		
		iTween.MoveTo(mParent_NickNameInputPopup, iTween.Hash("islocal", true, "position", new Vector3( 0f, mParent_NickNameInputPopup.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
		
		ShowNickNameInputPopup(  1 );
	}
	
	/// <summary>
	/// The title tween's oncomplete calls StartEMailLoginPopup_ShowInAni on this object, so the
	/// email title appears only after both panels have left.
	/// </summary>
	void StartNickNameInputPopup_ShowOutAni() {
		SoundManager.instance.PlaySound("ClickNormal", false);
		iTween.MoveTo( mParent_Title.gameObject, iTween.Hash("islocal", true, "position", new Vector3( -750f, mParent_Title.gameObject.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ,   "oncomplete", "StartEMailLoginPopup_ShowInAni" , "oncompletetarget", this.gameObject ) );
		iTween.MoveTo(mParent_NickNameInputPopup, iTween.Hash("islocal", true, "position", new Vector3( 750f, mParent_NickNameInputPopup.transform.localPosition.y,0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
	}
	
	void StartEMailLoginPopup_ShowInAni() {
		mParent_Title.SetTitle( true, CMData.instance.GetText(91048), this.gameObject, string.Empty,null  );
		iTween.MoveTo( mParent_Title.gameObject, iTween.Hash("islocal", true, "position", new Vector3( 0f, mParent_Title.gameObject.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
		
	}
	
	/// <summary>
	/// Reverse of the chain above: once the title is off screen, its oncomplete brings the nickname
	/// popup back.
	/// </summary>
	void StartEMailLoginPopup_ShowOutAni() {
		SoundManager.instance.PlaySound("ButtonBack", false);
		iTween.MoveTo( mParent_Title.gameObject, iTween.Hash("islocal", true, "position", new Vector3( -750f, mParent_Title.gameObject.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ,   "oncomplete", "StartNickNameInputPopup_ShowInAni" , "oncompletetarget", this.gameObject ) );
	}
	
	/// <summary>
	/// Clears the voice wait set in StartLogin, then slides both panels off screen. The title
	/// tween's oncomplete calls GoNextPage, so the page switch waits until the 0.2 second animation
	/// ends.
	/// </summary>
	void StartPageAllObjPadeOutAni() {
        VoiceManager.instance.m_bWaitVoice = false;
        iTween.MoveTo( mParent_Title.gameObject, iTween.Hash("islocal", true, "position", new Vector3( -750f, mParent_Title.gameObject.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ,   "oncomplete", "GoNextPage" , "oncompletetarget", this.gameObject ) );
		iTween.MoveTo(mParent_NickNameInputPopup, iTween.Hash("islocal", true, "position", new Vector3( 750f, mParent_NickNameInputPopup.transform.localPosition.y, 0f ), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none ) );
	}
	
	/// <summary>
	/// Acts on mReserveNextPage. "selectmainchar" sends StartSceneInAni to the selection page
	/// object, and "pagemanager" opens the home page through PageManager. Mail data is then fetched
	/// in every case, and the login page is moved to x 3000 and deactivated.
	/// </summary>
	void GoNextPage() {
		
		if( mReserveNextPage == "selectmainchar" ) { 

			GameManager.instance.WriteLog("GoNextPage ----------------- selectmainchar  ");
			mNextPage_SelectNainChar.SendMessage("StartSceneInAni");
			
		} else if( mReserveNextPage == "pagemanager" ) {
			GameManager.instance.WriteLog("login go home--------- ");
			PageManager.instance.mNowPageName = "gomainpage_home";
			PageManager.instance.Click_MainBtn("gomainpage_home");
		}
		Page_MailBox.instance.GetMailData();
		this.gameObject.transform.position				= new Vector3( 3000f, 0f, -50f );
		this.gameObject.SetActiveRecursively(false);
		
	
		
	}

    /// <summary>
    /// Fired by Update after the wait expires. The counter is incremented before the request, so
    /// the first poll has a count of 1. CHA91 sends the Md5Sum of m_strAccessKey; DCN also sends
    /// the listener's order number. Other IapState values send nothing, and the overlay shown here
    /// stays up.
    /// </summary>
    public void RecvCheckServerResult()
    {
        GameManager.instance.WriteLog("RecvCheckServerResult : m_nCheckCount : " + m_nCheckCount);
        Page_StandBy.instance.Show();
		m_nCheckCount++;
        string strAccess = GameManager.instance.Md5Sum( m_strAccessKey );

		if ( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 ) {
        	ServerManager.instance.SCall_RequestResult_CH91_n(strAccess, this.gameObject, "Receive_RequestCHResultData");
		} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN ) {
			string orderNum = DownJoyEventListener.instance.m_sOrderNumber;
        	ServerManager.instance.SCall_RequestResult_DCN_n(orderNum, strAccess, this.gameObject, "Receive_RequestCHResultData");
		}
    }

    /// <summary>
    /// Only arms the Update timer and resets it to zero; the request itself goes out 10 seconds
    /// later from RecvCheckServerResult.
    /// </summary>
    public void CallServer_CHResultData()
    {
        Page_StandBy.instance.Show();
        m_bCheckServerResult = true;
        m_fWaitResultTime = 0f;
        
    }

    /// <summary>
    /// Handles payment polling replies. A "1" reply with state "R" means the charge is still
    /// pending: under 3 polls the timer is re-armed and the overlay stays up, and at 3 polls a
    /// retry/cancel popup appears. For example, three "R" replies in a row give counts 1, 2 and 3,
    /// and the popup opens on the third. Any other state stops the timer and applies the result.
    /// </summary>
    void Receive_RequestCHResultData(string result)
	{
		GameManager.instance.WriteLog("Receive_RequestCHResultData Login : " + result);
		if( result != string.Empty )
		{
			JsonData recvJson = JsonMapper.ToObject( result ); 

			if( recvJson["result"].ToString() == "1" ) 
			{
				string chargeState = recvJson["chg_state"].ToString().Trim();
				if( chargeState == "R" ) {
					if( m_nCheckCount >= 3 ) {
                        Page_StandBy.instance.Hide();
                        mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92294), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "recvNextStep");
                    } else {
                        CallServer_CHResultData();
                    }
					return;
				}
				m_bCheckServerResult	= false;
				m_fWaitResultTime	 	= 0f;

								
				Page_StandBy.instance.Hide();
                GameManager.instance.m_bPaymentWait = false;

				
				
				// 충전 성공
				
				
				int crystal_value					= CMFunction.GetJsonStringToInt( recvJson["crystal_value"].ToString().Trim() );
				int addCrystalValue					= CMFunction.GetJsonStringToInt( recvJson["add_crystal_value"].ToString().Trim() );
				
				CMData.instance.mNewGiftMailCount	            = CMFunction.GetJsonStringToInt( recvJson["t_mail_cnt"].ToString().Trim() );
				CMData.instance.mNewFriendRequestCount          = CMFunction.GetJsonStringToInt( recvJson["f_mail_cnt"].ToString().Trim() );

                if (crystal_value > 0)
                {
                    CMData.instance.mPlayerInfo.m_nCurrentCrystal = crystal_value;
                    PlayerPanelControl.instance.SetPlayerInfo();
                }
				
				dbAccess db = dbAccess.instance;
				
				// The payment record is keyed by the raw access key for CHA91 and by the
				// listener's order number for DCN, matching what RecvCheckServerResult sent.
				if ( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 ) {
					db.UpdatePaymentInfo( m_strAccessKey ,  chargeState );
				} else if ( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN ) {
					db.UpdatePaymentInfo( DownJoyEventListener.instance.m_sOrderNumber ,  chargeState );
				}
                string chg_group = recvJson["chg_group"].ToString().Trim();
                FirstVipResultPopup.instance.ShowPop2(chargeState, chg_group, addCrystalValue, this.gameObject, "recvNextStep");
				
			} else if(  recvJson["result"].ToString() == "0" ) {
                // A "0" result renews the session with LiteLogin and then calls
                // ClickRetry_CheckResultPopup, which arms another polling round.
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "ClickRetry_CheckResultPopup");

            }else if( recvJson["result"].ToString() == string.Empty ) {
                Page_StandBy.instance.Hide();
                mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "recvNextStep");
			}else {
                Page_StandBy.instance.Hide();
                mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "recvNextStep");
			}
		} else {
            Page_StandBy.instance.Hide();
            mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "recvNextStep");
		}
	}

    /// <summary>
    /// Resets the counter only once it has reached 3, giving a fresh round of three polls. Below
    /// that, the existing count carries into the next round.
    /// </summary>
    void ClickRetry_CheckResultPopup()
    {
        if (m_nCheckCount >= 3)
        {
            m_nCheckCount = 0;
            
        }
        CallServer_CHResultData();
    }

    /// <summary>
    /// Sets the poll counter back to 0 without arming the timer, so no further payment request is
    /// sent until CallServer_CHResultData runs again.
    /// </summary>
    void ClickCancel_CheckResultPopup()
    {
        m_nCheckCount = 0;
    }
}

/*
 * Connects the Unity game to a native Android login and payment layer. Each request method looks
 * up the current activity through UnityPlayer and calls a Java method on it by name, and the
 * public recv methods take the string replies. Login replies fill the shared login fields, and
 * m_sLoginUin keeps the last accepted account so a later login can be compared with it.
 * Account-change server calls go through ServerListManager during the loading scene and through
 * ServerManager otherwise. Results are passed by SendMessage to the receiver stored by
 * RequestPayment or ChangeAccountLogin, so one of those must run first.
 */
using UnityEngine;
using System;
using LitJson;

public class API91COMEventListener : MonoBehaviour
{
#region member variable.
    private int AppID = 0;
    private string AppKey = "YOUR_APP_KEY";

    private string m_Text = "test";

    /// <summary>
    /// Set by recvMemCheck: true when the server answered result "1", false for "-2".
    /// </summary>
    private bool m_bNoMember = false;
    /// <summary>
    /// Updated by recvLogin only while GameManager reports the loading scene; true when an earlier
    /// account existed and the new login carries a different account id.
    /// </summary>
    [HideInInspector]
    public bool m_bChangeAccount = false;
    
    /// <summary>
    /// Account id of the last accepted login. It is empty before any login and after
    /// recvLoginCancel, and recvSaveItemOrderNumber stores it with each order number.
    /// </summary>
    [HideInInspector]
    public string m_sLoginUin = string.Empty;
    /// <summary>
    /// Account id from the latest login or account-change reply, held here until it is accepted
    /// into m_sLoginUin.
    /// </summary>
    [HideInInspector]
    public string m_sNewLoginUin = string.Empty;
    [HideInInspector]
    public string m_s91ComSessionID = string.Empty;
    /// <summary>
    /// First field of the login reply; ChangeLogin treats "G" as a guest login that needs a server
    /// member check first.
    /// </summary>
    [HideInInspector]
    public string m_sLoginState = string.Empty;

	public bool m_bDebug = true;

	/// <summary>
	/// Receiver object and method name for SendMessage. They are written by ChangeAccountLogin or
	/// RequestPayment and read by the payment callbacks and recvSuccessChangeMemberType, so they
	/// must be set before those replies arrive.
	/// </summary>
	private GameObject m_objRecvObj;
	private string m_sRecvFunction;
	
#endregion

	//를 싱글톤으로 구현하고 메니저로 만든다.
	private static API91COMEventListener s_instance = null;
	/// <summary>
	/// Lazily finds an active object of this type in the scene and caches it; if none exists it
	/// logs and returns null, and the next access searches again.
	/// </summary>
	public static API91COMEventListener instance
	{
		get
		{
			if( null == s_instance )
			{
				//유니티 엔진 객체를 가져온다.
				s_instance = FindObjectOfType( typeof(API91COMEventListener) ) as API91COMEventListener;
				if( null == s_instance)
				{
					Debug.Log("Fail to get API91COMEventListener Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	/// <summary>
	/// Keeping the object across scene loads keeps the login fields, the stored receiver and the
	/// cached instance valid between scenes.
	/// </summary>
	void Awake()
	{
		//씬이 변경되어도 파괴 되지 않게 한다.
		DontDestroyOnLoad( this );
	}
    //Unity初始化
    // Use this for initialization
    void Start()
    {
        // The SDK starts on its own only when normal login is off and the IAP state selects this
        // channel; otherwise InitIAP has to be called elsewhere.
        if (GameManager.instance.m_bNormalLogin == false && CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
        {
            InitIAP();
        }
    }
    //初始化IAP代码（启动插件）
    public void InitIAP()
    {
        // Every bridge method repeats this lookup: currentActivity is the Android activity hosting
        // Unity, and the named Java method must exist on it with matching argument types.
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("initSDK", AppID, AppKey, m_bDebug);
    }
    public void NormalLogin()
    {
        // The loading overlay shown here stays up until a login reply arrives; recvLogin and
        // recvLoginCancel hide it.
        LoadingPop.instance.Show();
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NdLogin");
        
    }
    //游客登录
    public void GuestLogin()
    {
        LoadingPop.instance.Show();
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NdGuestLogin");
    }
    public void ChangeLogin()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        LoadingPop.instance.Show();
        // A guest login ("G" with a known account id) is first checked with the server, and
        // recvMemCheck then opens the native account change. Any other state goes straight to the
        // native account switch. The overlay is shown before either branch.
        if (m_sLoginUin.Length > 0 && m_sLoginState == "G")
        {
            ServerListManager.instance.SCall_MemCheck(m_sLoginUin, gameObject, "recvMemCheck");
        }
        else
        {
            jo.Call("NDSwitchAccount");
        }
    }
    //版本检查
    public void CheckVersion()
    {
        m_Text = "Version Check!!!";

        LoadingPop.instance.Show();

        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("TestNdAppVersionUpdate");
    }
    //检查结果
    public void recvCheckVersion(string sState)
    {
        // "S" chains straight into NormalLogin, so the loading overlay stays up. Any other value
        // becomes the popup text, and its OK button quits through ClickOK_CheckVersion.
        switch (sState)
        {
            case "S":
                m_Text = "Version Check Success!!!";
                NormalLogin();
                break;
            default:
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPop2(sState, this.gameObject, "ClickOK_CheckVersion");
                break;
        }
    }
    public void ClickOK_Update()
    {
        LoadingPop.instance.Show();
    }
    //结束游戏
    public void ClickOK_CheckVersion()
    {
        Application.Quit();
    }
    public void LDNdEnterPlatform()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("TestNdEnterPlatform");
    }

    //유저 체크
    public void recvMemCheck(string sResult)
    {
        // Results "1" and "-2" both open the native account-change login and differ only in
        // m_bNoMember. Every other result, including "-11", "-201" and an empty reply, hides the
        // overlay and offers a retry that reruns ChangeLogin.
        JsonData jd = JsonMapper.ToObject(sResult);
        GameManager.instance.WriteLog(sResult);

        if (sResult != string.Empty)
        {
            if (jd["result"].ToString() == "1")
            {
                //연결 계정
                m_bNoMember = true;
                var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("NDChangeAccountLogin");
            }
            else if (jd["result"].ToString() == "-2")
            {
                //非会员
                m_bNoMember = false;
                var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("NDChangeAccountLogin");
            }
            else if (jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty)
            {
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
            else if (jd["result"].ToString() == "-201")
            {
                //유저가 존재하지 않습니다. 로긴이 필요
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
            else
            {
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
        }
        else
        {
            LoadingPop.instance.Hide();
            ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
        }
    }
    /// <summary>
    /// Named by string in the popup above; retrying repeats the whole ChangeLogin path, including
    /// showing the overlay again.
    /// </summary>
    private void ClickRetry_FromPopup()
    {
        ChangeLogin();
    }
    /// <summary>
    /// Cancel does nothing further, since the overlay was already hidden before the popup opened.
    /// </summary>
    private void ClickCancel_FromPopup()
    {
    }
    //다른 계정으로 로긴
    public void ChangeAccountLogin(GameObject recvOBJ, string recvFunction)
    {
        GameManager.instance.WriteLog("ChangeAccountLogin");
        // The receiver is replaced only when both an object and a non-empty method name are given.
        // Otherwise the receiver stored earlier, for example by RequestPayment, is the one
        // recvSuccessChangeMemberType later notifies.
        if (recvOBJ != null && recvFunction.Length > 0)
        {
            m_objRecvObj = recvOBJ;
            m_sRecvFunction = recvFunction;
        }
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NDChangeAccountLogin");
    }
    public void ChangeAccountCancel()
    {
        // These Unity objects are checked for existence first, so this can run in scenes where
        // either one is absent.
        if (Page_StandBy.instance)
        {
            Page_StandBy.instance.Hide();
        }
        if (LoadingPop.instance)
        {
            LoadingPop.instance.Hide();
        }
    }
    //로그 아웃
    public void LogOut()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("NDLogout");
    }
    //로그인 결과
    public void recvLogin(string sParam)
    {
        // Expects "state;session;uin". For example, "G;abc;123" gives state G, session abc and
        // account 123; a reply with fewer than three fields throws on the index.
        string[] sTemp = sParam.Split(';');
        m_sLoginState = sTemp[0];
        m_s91ComSessionID = sTemp[1];
        m_sNewLoginUin = sTemp[2];

        LoadingPop.instance.Hide();

        //씬으로 로딩될때 비교
        if (GameManager.instance.m_bLoadingScene)
        {
            // Example: a previous account "100" and a new "200" sets the flag. A first login, with
            // an empty previous account, clears it. Outside the loading scene the flag keeps its
            // old value.
            if (m_sLoginUin.Length > 0 && m_sLoginUin != m_sNewLoginUin)
            {
                //로그인 계정이 변경되었다.
                m_bChangeAccount = true;
            }
            else
            {
                m_bChangeAccount = false;
            }
        }

        GameManager.instance.WriteLog("91com Login : " + m_sLoginState + ";" + m_sNewLoginUin);

        // The new id is adopted only after the comparison above, so that comparison sees the
        // previous account.
        m_sLoginUin = m_sNewLoginUin;
    }
    //로그인 취소
    public void recvLoginCancel()
    {
        // Clearing every login field makes the next recvLogin count as a first login, so no
        // account change is flagged.
        m_sLoginState = string.Empty;
        m_s91ComSessionID = string.Empty;
        m_sNewLoginUin = string.Empty;
        m_sLoginUin = string.Empty;

        LoadingPop.instance.Hide();
    }
    //다른 계정 로그인 허용시
    public void recvGuestChangeAccount(string sParam)
    {
        // Expects "type;state;session;uin". Type "N" asks the server to change the member type
        // directly, "C" first checks the new account, and any other type sends nothing.
        string[] sTemp = sParam.Split(';');
        string sChangeType = sTemp[0];
        m_sLoginState = sTemp[1];
        m_s91ComSessionID = sTemp[2];
        m_sNewLoginUin = sTemp[3];

        GameManager.instance.WriteLog("91com Change Account : " + sChangeType + ";" + m_sLoginState + ";" + m_sNewLoginUin);
        
        if (GameManager.instance.m_bLoadingScene)
        {
            if (sChangeType == "N")
            {
                ServerListManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
            }
            else if (sChangeType == "C")
            {
                ServerListManager.instance.SCall_MemCheck(m_sNewLoginUin, gameObject, "recvChangeMemberMemCheck");
            }
        }
        else
        {
            if (sChangeType == "N")
            {
                ServerManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
            }
            else if (sChangeType == "C")
            {
                ServerManager.instance.SCall_MemCheck(m_sNewLoginUin, gameObject, "recvChangeMemberMemCheck");
            }
        }
    }
    //다른 계정 허용후 유저 체크
    public void recvChangeMemberMemCheck(string sResult)
    {
        // Result "1" does nothing during the loading scene and otherwise opens an exit popup. "-2"
        // goes on to change the member type through the manager for the current scene. All other
        // results show a retry popup.
        JsonData jd = JsonMapper.ToObject(sResult);
        GameManager.instance.WriteLog(sResult);

        if (sResult != string.Empty)
        {
            if (jd["result"].ToString() == "1")
            {
                if (GameManager.instance.m_bLoadingScene)
                {
                }
                else
                {
                    //이계정 사용중입니다. 게임을 종료합니다.
                    ServerCheckPop.instance.ShowPop("Exit!!!!");
                }
            }
            else if (jd["result"].ToString() == "-2")
            {
                //다른 아이디로 변경
                if (GameManager.instance.m_bLoadingScene)
                {
                    ServerListManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
                }
                else
                {
                    ServerManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
                }
            }
            else if (jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty)
            {
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberMemCheckPopup", "ClickCancel_ChangeMemberMemCheckPopup");
            }
            else if (jd["result"].ToString() == "-201")
            {
                //유저가 존재하지 않습니다. 로긴이 필요
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberMemCheckPopup", "ClickCancel_ChangeMemberMemCheckPopup");
            }
            else
            {
                LoadingPop.instance.Hide();
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberMemCheckPopup", "ClickCancel_ChangeMemberMemCheckPopup");
            }
        }
        else
        {
            LoadingPop.instance.Hide();
            ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberMemCheckPopup", "ClickCancel_ChangeMemberMemCheckPopup");
        }
    }
    private void ClickRetry_ChangeMemberMemCheckPopup()
    {
        // Retrying always goes through ServerListManager, whichever scene started the check;
        // cancelling quits the application.
        ServerListManager.instance.SCall_MemCheck(m_sNewLoginUin, gameObject, "recvChangeMemberMemCheck");
    }
    private void ClickCancel_ChangeMemberMemCheckPopup()
    {
        Application.Quit();
    }
    //다른 계정으로 변경 성공
    public void recvSuccessChangeMemberType(string sResult)
    {
        // Both overlays are hidden before the reply is parsed, so every outcome leaves them down
        // unless a retry shows them again.
        if (Page_StandBy.instance)
        {
            Page_StandBy.instance.Hide();
        }
        if (LoadingPop.instance)
        {
            LoadingPop.instance.Hide();
        }

        JsonData jd = JsonMapper.ToObject(sResult);
        GameManager.instance.WriteLog(sResult);

        if (sResult != string.Empty)
        {
            if (jd["result"].ToString() == "1")
            {
                // On success the new account becomes current. Outside the loading scene the
                // player's member type is set to "N" and the stored receiver is notified with an
                // empty string.
                m_sLoginUin = m_sNewLoginUin;
                
                if (GameManager.instance.m_bLoadingScene)
                {
                }
                else
                {
                    CMData.instance.mPlayerInfo.m_sMemType = "N";
                    m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
                }
            }
            else if (jd["result"].ToString() == "-2")
            {
                // Every result other than "1" shows the same retry popup, whose retry shows the
                // overlays again and resends the member-type change.
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberTypePopup", "ClickCancel_ChangeMemberTypePopup");
            }
            else if (jd["result"].ToString() == "-11" || jd["result"].ToString() == string.Empty)
            {
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberTypePopup", "ClickCancel_ChangeMemberTypePopup");
            }
            else if (jd["result"].ToString() == "-201")
            {
                //유저가 존재하지 않습니다. 로긴이 필요
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberTypePopup", "ClickCancel_ChangeMemberTypePopup");
            }
            else
            {
                ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberTypePopup", "ClickCancel_ChangeMemberTypePopup");
            }
        }
        else
        {
            ErrorPopup.instance.ShowPopup(this.gameObject, "ClickRetry_ChangeMemberTypePopup", "ClickCancel_ChangeMemberTypePopup");
        }
    }
    private void ClickRetry_ChangeMemberTypePopup()
    {
        if (Page_StandBy.instance)
        {
            Page_StandBy.instance.Show();
        }
        if (LoadingPop.instance)
        {
            LoadingPop.instance.Show();
        }
        
        // Uses the same loading-scene test as recvGuestChangeAccount to pick the server manager.
        if (GameManager.instance.m_bLoadingScene)
        {
            ServerListManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
        }
        else
        {
            ServerManager.instance.SCall_ChangeMemberType(gameObject, "recvSuccessChangeMemberType");
        }
    }
    private void ClickCancel_ChangeMemberTypePopup()
    {
    }

    //결제용
    public void RequestPayment(string strServerKey, string strProductID, string strProductName, double fProductPrice,
        double fProductOrignalPrice, int nBuyCount, GameObject objRecvObj, string sRecvFunction)
    {
        Debug.Log("Go Buy : " + strServerKey + " == " + strProductID + " == " + strProductName + " == " + fProductPrice + " == " + fProductOrignalPrice + " == " + nBuyCount);

        // The payment receiver replaces any receiver stored by ChangeAccountLogin, so the later
        // result callbacks go to this caller.
        m_objRecvObj = objRecvObj;
        m_sRecvFunction = sRecvFunction;

        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Arguments are passed in this order as string, string, string, double, double, int, and
        // the Java method must accept those types.
        jo.Call("NDRequestPayment", strServerKey, strProductID, strProductName, fProductPrice, fProductOrignalPrice, nBuyCount);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////
    //결제관련
    //（结账结果「成功」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
    //（接受调用[91 com.PaymentListenerListener接口的VerifyOrderResult方法]成功的时候）
    public void recvItemBuySuccess(string sOrderNumber)
    {
        m_Text = "Success!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        //성공시에는 행동이 없으면 데이터를 서버에 체크한다.
        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }
    //（结账结果「失败」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
    //（91个com.PaymentListenerListener当某个接口的VerifyOrderResult方法被调用，结果付款失败）
    public void recvItemBuyFail(string sOrderNumber)
    {
        m_Text = "Fail!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        // Failure and cancel clear the payment-wait flag, mark the stored order "F" or "C", and
        // pass that same letter to the receiver. The receiver can therefore tell empty (success or
        // pending), "F" and "C" apart.
        GameManager.instance.m_bPaymentWait = false;
        
        //DB의 상태를 변경한다.
        dbAccess.instance.UpdatePaymentInfo(sOrderNumber, "F");

        //결과가 있을때는 결과를 보여준다던가
        m_objRecvObj.SendMessage(m_sRecvFunction, "F");
        
    }
    //（结账结果「放弃」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
    //（91个com.PaymentListenerListener的VerifyOrderResult方法被调用的时候，接受来自客户的结果付款）
    public void recvItemBuyCancel(string sOrderNumber)
    {
        m_Text = "Cancel!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        GameManager.instance.m_bPaymentWait = false;

        //DB의 상태를 변경한다.
        dbAccess.instance.UpdatePaymentInfo(sOrderNumber, "C");

        //취소일때는 팝업이 필요하다.
        m_objRecvObj.SendMessage(m_sRecvFunction, "C");
    }

    public void recvItemBuyPayAsynSMSSend(string sOrderNumber)
    {
        m_Text = "PayAsynSMSSend!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);
        
        //成功シニセ动作没有数据检查的方式。
        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }
    public void recvItemBuyPayRequestSubmit(string sOrderNumber)
    {
        m_Text = "PayRequestSubmit!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        //成功シニセ动作没有数据检查的方式。
        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }

    //결제 진행시에 주문번호 저장
    public void recvSaveItemOrderNumber(string sOrderNumber)
    {
        m_Text = "OrderNumber : " + sOrderNumber;

        //DB에 저장한다.
        dbAccess.instance.InsertPaymentInfo(m_sLoginUin, sOrderNumber, string.Empty);

        GameManager.instance.WriteLog(m_Text);
    }

    public void testMessage(string sResult)
    {
        m_Text = sResult;
    }

    private int ntest1 = 11;
    private int ntest2 = 1;
    private void insertDB()
    {
        // Test helpers for the payment table: insertDB adds a row for user "11" with a counter
        // order number, then advances the counter.
        dbAccess.instance.InsertPaymentInfo(ntest1.ToString(), ntest2.ToString(), string.Empty);

        ntest2++;
    }
    private void selectDB()
    {
        // Loads the payment info for the current counter value and logs each entry that
        // PaymentManager then holds.
        dbAccess.instance.GetPaymentInfo(ntest2.ToString());
        for (int i = 0; i < PaymentManager.instance.m_listPaymentInfo.Count; i++)
        {
            Debug.Log(PaymentManager.instance.m_listPaymentInfo[i]);
        }
    }
    private void updateDB()
    {
        dbAccess.instance.UpdatePaymentInfo("1", "C");
    }
}

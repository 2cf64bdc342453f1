/*
 * Connects the Unity game to a native Android login and payment layer, with the same pattern as
 * the other listener: request methods call Java methods on UnityPlayer's current activity, and the
 * public recv methods handle the string replies. Login replies fill the shared login fields, and
 * an account change is flagged during the loading scene or reported by popup otherwise. Payment
 * results reach the receiver stored by RequestPayment via SendMessage, so RequestPayment must run
 * before any result arrives.
 */
using UnityEngine;
using System;

public class BaiduEventListener : MonoBehaviour
{
    // 应用程序的唯一标识,每个应用一个,实际使用时需要替换为接入应用的AppId
    private string AppID = "YOUR_APP_ID"; 
    private string AppKey = "YOUR_APP_KEY";
    private string AppSecret = "YOUR_APP_SECRET";

	// 调试模式(default  is false)  
	public bool m_bDebug = true;
    
    private string m_Text = "test";

    /// <summary>
    /// Cleared at the start of every login reply.
    /// </summary>
    private bool m_bGameLogOut = false;

    [HideInInspector]
    public bool m_bChangeAccount = false;
    
    [HideInInspector]
    public string m_sLoginUin = string.Empty;
    [HideInInspector]
    public string m_sNewLoginUin = string.Empty;
    [HideInInspector]
    public string m_sSessionID = string.Empty;
    [HideInInspector]
    public string m_sLoginState = string.Empty;

	/// <summary>
	/// Written only by RequestPayment and read by each payment callback through SendMessage.
	/// </summary>
	private GameObject m_objRecvObj;
	private string m_sRecvFunction;

    private bool m_bNoMember = false;

    //싱글톤 객체를 생성해준다.
	private static BaiduEventListener s_instance = null;
	/// <summary>
	/// Finds and caches an active instance in the scene; if none exists it logs, returns null, and
	/// searches again on the next access.
	/// </summary>
	public static BaiduEventListener instance
	{
		get
		{
			if( null == s_instance )
			{
				//유니티 엔진 객체를 가져온다.
				s_instance = FindObjectOfType( typeof(BaiduEventListener) ) as BaiduEventListener;
				if( null == s_instance)
				{
					Debug.Log("Fail to get BaiduEventListener Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	void Awake()
	{
		//변경 되어도 파괴되지 않게 한다.
		DontDestroyOnLoad( this );
	}
	
    //UnityInit 호출
	// Use this for initialization
	void Start ()
    {
        // The SDK starts automatically only when normal login is off and the IAP state selects
        // this channel.
        if (GameManager.instance.m_bNormalLogin == false && CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
        {
            InitIAP();
        }
	}

	public void InitIAP()
	{
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes the id, key, secret and debug flag in that order.
		jo.Call("initApp",AppID, AppKey, AppSecret ,m_bDebug);
    }
    
    public void NormalLogin()
    {
        LoadingPop.instance.Show();

        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BaiduLogin");
    }
    public void CheckVersion()
    {
        m_Text = "Version Check!!!";

        LoadingPop.instance.Show();

        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BaiduUpdate");
    }
    //버전체크 결과 : "S" Success, 그 외 Fail
    public void recvCheckVersion(string sState)
    {
        // Success chains directly into NormalLogin, keeping the overlay shown; any other state
        // quits the application after its popup is confirmed.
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
    //게임을 종료합니다 
    public void ClickOK_CheckVersion()
    {
        Application.Quit();
    }
    public void EnterPlatform()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("EnterPlatform");
    }
    public void LogOut()
    {
        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Logout");
    }

    //바이두 로그아웃시 불려온다.
    public void DuokuLogoutResult()
    {
        // Outside the loading scene a logout reply opens the server-check popup with text entry
        // 92296; during loading it is ignored.
        if (GameManager.instance.m_bLoadingScene == false)
        {
            ServerCheckPop.instance.ShowPop(CMData.instance.GetText(92296));
        }
    }

    //로그인 결과	
    public void recvLogin(string sParam)
    {
        m_bGameLogOut = false;

        // Expects "state;session;uin"; fewer than three fields throws on the index.
        string[] sTemp = sParam.Split(';');
        m_sLoginState = sTemp[0];
        m_sSessionID = sTemp[1];
        m_sNewLoginUin = sTemp[2];

        LoadingPop.instance.Hide();

        //씬으로 로딩될때 비교
        if (GameManager.instance.m_bLoadingScene)
        {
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
        else 
        {
            // Outside the loading scene a changed account, such as previous "100" and new "200",
            // opens the same popup used for logout instead of setting m_bChangeAccount.
            if (m_sLoginUin.Length > 0 && m_sLoginUin != m_sNewLoginUin)
            {
                //로그인 계정이 변경되었다.
                ServerCheckPop.instance.ShowPop(CMData.instance.GetText(92296));
            }
        }

        GameManager.instance.WriteLog("Baidu Login : " + m_sLoginState + ";" + m_sNewLoginUin);

        // Adopted only after both comparisons so they see the previous account.
        m_sLoginUin = m_sNewLoginUin;
    }


    //로그인 취소
    public void recvLoginCancel()
    {
        m_sLoginState = string.Empty;
        m_sSessionID = string.Empty;
        m_sNewLoginUin = string.Empty;
        // All login fields are cleared, so the next login counts as a first one and no change is
        // reported.
        m_sLoginUin = string.Empty;

        LoadingPop.instance.Hide();

        m_Text = "LoginCancel!!";
    }

    //결제용
    public void RequestPayment(string strServerKey, string strProductName, int nAmount, GameObject objRecvObj, string sRecvFunction)
    {
        Debug.Log("Go Buy : " + strServerKey + " == " + strProductName + " == " + nAmount.ToString());

        m_objRecvObj = objRecvObj;
        m_sRecvFunction = sRecvFunction;

        var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // The Java call takes a fixed 1 first, then the product name before the server key, which
        // is a different order from this method's parameters.
        jo.Call("BaiduPayment", 1, strProductName, strServerKey, nAmount);
    }

    ////////////////////////////////////////////////////////////////////////////////////////////
    //결제관련
    //（结账结果「成功」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
    public void recvItemBuySuccess(string sOrderNumber)
    {
        m_Text = "Success!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        //成功시에는 행동이 없으면 데이터를 서버에 체크한다.
        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }
    //（结账结果「失败」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
    public void recvItemBuyFail(string sOrderNumber)
    {
        m_Text = "Fail!!! : " + sOrderNumber;
        GameManager.instance.WriteLog(m_Text);

        // Fail and cancel clear the wait flag, mark the stored order "F" or "C", and forward that
        // letter to the receiver.
        GameManager.instance.m_bPaymentWait = false;

        //DB의 상태를 변경한다.
        dbAccess.instance.UpdatePaymentInfo(sOrderNumber, "F");

        //결과가 있을때는 결과를 보여준다던가
        m_objRecvObj.SendMessage(m_sRecvFunction, "F");
    }
    //（结账结果「放弃」。其中，sOrderNumber是一个唯一的关联的订单号码订单号码）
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

        //成功シニセ动作没有数据检查的方식.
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
}

/*
 * Carries sign-in, user center, exit and payment calls from the game to the current Android
 * activity by method name, and takes the answers as messages named after its public methods. The
 * signed-in uin is kept between answers so each new sign-in can be compared with the last. Payment
 * stores the object and method to notify, and each later buy result sends that method an empty
 * string on success, "F" on failure or "C" on cancel, so Payment must come before any buy result.
 */
using UnityEngine;

/// <summary>
/// Bridge between Unity and the UC SDK on the Android activity, the same shape as
/// DownJoyEventListener: calls go through currentActivity, and results come back by method name
/// through UnitySendMessage.
/// </summary>
public class UCGameSdk : MonoBehaviour
{
    /// <summary>
    /// Found once by a scene search in instance and cached; Awake keeps the object across scene
    /// loads.
    /// </summary>
    private static UCGameSdk s_instance = null;

    private string GameID = "YOUR_GAME_ID";
    private string ServerID = "1";

    [HideInInspector]
    public bool m_bChangeAccount = false;
    [HideInInspector]
    public string m_sLoginUin = string.Empty;
    [HideInInspector]
    public string m_sNewLoginUin = string.Empty;
    [HideInInspector]
    public string m_sLoginState = "N";
    [HideInInspector]
    public string m_sOrderNumber = string.Empty;

    private GameObject m_objRecvObj = null;
    private string m_sRecvFunction = null;

    public static UCGameSdk instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(UCGameSdk)) as UCGameSdk;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get UCGameSdk Manager Instance");
                }
            }
            return s_instance;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The activity is looked up afresh on each call, and the named Java method gets the arguments
    /// in this order, so names and argument order must match the activity's.
    /// </summary>
    private void CallActivity(string method, params object[] args)
    {
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jobj.Call(method, args);
    }

    // The SDK starts, then signs in; the account comes back in RecvLoginData.
    public void UCInitLogin()
    {
        CallActivity("initSDK", GameID, ServerID);
        login(false, string.Empty);
    }

    public void login(bool bSwitchAccount, string sAccountTitle)
    {
        CallActivity("login", bSwitchAccount, sAccountTitle);
    }

    public void enterUserCenter()
    {
        CallActivity("enterUserCenter");
    }

    public void exitSDK()
    {
        CallActivity("exitSDK");
    }

    public void Payment(string strServerKey, string strProductName, double fProductPrice, GameObject objRecvObj, string sRecvFunction)
    {
        if (Page_StandBy.instance)
            Page_StandBy.instance.Hide();
        if (LoadingPop.instance)
            LoadingPop.instance.Hide();

        m_objRecvObj = objRecvObj;
        m_sRecvFunction = sRecvFunction;

        GameManager.instance.WriteLog("Go Buy : " + strServerKey + " == " + strProductName + " == " + fProductPrice);
        // The price is narrowed to float and sent before the name and key.
        CallActivity("Payment", (float)fProductPrice, strProductName, strServerKey);
    }

    // "uin;state": a changed account while the game runs is told to the player.
    public void RecvLoginData(string sParam)
    {
        string[] strTokenBuffer = sParam.Split(';');
        m_sNewLoginUin = strTokenBuffer[0];
        m_sLoginState = strTokenBuffer[1];

        LoadingPop.instance.Hide();

        // An empty stored uin (first sign-in, or after RecvLoginError) never counts as a change:
        // stored "A", new "B" is a change; stored "", new "B" is not.
        m_bChangeAccount = m_sLoginUin.Length > 0 && m_sLoginUin != m_sNewLoginUin;
        if (m_bChangeAccount && !GameManager.instance.m_bLoadingScene)
        {
            ServerCheckPop.instance.ShowPop(CMData.instance.GetText(92296));
        }

        // Set only after the comparison, so the next answer is compared with this one.
        m_sLoginUin = m_sNewLoginUin;
    }

    public void RecvLoginError()
    {
        m_sNewLoginUin = string.Empty;
        m_sLoginUin = string.Empty;

        LoadingPop.instance.Hide();
    }

    // "product;order": paid; the page then asks the server for the result.
    public void recvItemBuySuccess(string sParam)
    {
        string[] strTokenBuffer = sParam.Split(';');
        m_sOrderNumber = strTokenBuffer[1];

        // The payment is recorded under the current uin, with token 0 as the product, before the
        // receiver is told.
        dbAccess.instance.InsertPaymentInfo(m_sLoginUin, m_sOrderNumber, strTokenBuffer[0]);
        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }

    public void recvItemBuyFail(string sOrderNumber)
    {
        m_sOrderNumber = sOrderNumber;
        m_objRecvObj.SendMessage(m_sRecvFunction, "F");
    }

    public void recvItemBuyCancel(string sOrderNumber)
    {
        m_sOrderNumber = sOrderNumber;
        m_objRecvObj.SendMessage(m_sRecvFunction, "C");
    }
}

/*
 * Bridges the Unity game to native Android login and payment calls, and routes their results back
 * into game state. Outgoing calls all go through the current activity of
 * com.unity3d.player.UnityPlayer, using method names that the Android side must provide. Results
 * come back through the public one-string methods, which parse ';'-separated fields. Payment must
 * run before any purchase result arrives, because it stores the object and method name that the
 * result handlers notify. A small enumerator class adapts string-to-JsonData pairs to the
 * non-generic dictionary enumerator interface.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;

public class DownJoyEventListener : MonoBehaviour {

    private static DownJoyEventListener s_instance = null;

    [HideInInspector]
    public bool m_bChangeAccount = false;
    [HideInInspector]
    public bool m_bClickChangeAccount = false;
    private bool m_bNoMember = false;

    private GameObject m_objRecvObj = null;
    private string m_sRecvFunction = null;

    private string MerchantID = "YOUR_MERCHANT_ID";
    private string AppID = "YOUR_APP_ID";
    private string AppKey = "YOUR_APP_KEY";
    private string ServerSEQNum = "1";

    private string m_Text = "test";

    [HideInInspector]
    public string m_sLoginUin = string.Empty;
    [HideInInspector]
    public string m_sNewLoginUin = string.Empty;
    [HideInInspector]
    public string m_sToken = string.Empty;
    private string m_sUserName = string.Empty;
    private string m_sNickName = string.Empty;
    [HideInInspector]
    public string m_sLoginState = "N";

    [HideInInspector]
    public string m_sOrderNumber = string.Empty;

    /// <summary>
    /// Looks up the first loaded listener on first use and caches it. If none exists it logs and
    /// returns null, and the cache stays null, so the next call searches again.
    /// </summary>
    public static DownJoyEventListener instance {
        get {
            if(null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(DownJoyEventListener)) as DownJoyEventListener;
                if(null == s_instance){

                    Debug.Log("Fail to get DownJoyEventListener Manager Instance");
                }
            }
            return s_instance;
        }
    }


    /// <summary>
    /// Keeps the listener alive across scene loads, so native callbacks and the stored purchase
    /// receiver still have a target.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        m_sLoginState = "N";

        // The SDK is set up only when the login is not a normal one and the IAP state is DCN;
        // otherwise InitIAP must be called elsewhere before other native calls.
        if (!GameManager.instance.m_bNormalLogin && CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
        {
            InitIAP();
        }
    }

    void Update()
    {

    }

    public void InitIAP()
    {
		AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

		jobj.Call("initSDK",MerchantID,AppID,ServerSEQNum,AppKey);
    }

    public void Login()
    {
        // The loading popup shown here is hidden by RecvLoginData or RecvLoginError, whichever
        // arrives.
        LoadingPop.instance.Show();
        
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

		jobj.Call("Login");
    }

    public void OpenMemberCenter()
    {
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

        jobj.Call("OpenMemberCenter");
    }

    public void Logout()
    {
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

        jobj.Call("Logout");
    }

	/// <summary>
	/// Only one pending purchase is tracked, because a new call overwrites the stored receiver. The
	/// double price is narrowed to float before the native call, so 0.99 is passed as the nearest
	/// float value.
	/// </summary>
	public void Payment(string strServerKey, string strProductName, double fProductPrice, GameObject objRecvObj, string sRecvFunction)
    {
        if (Page_StandBy.instance)
            Page_StandBy.instance.Hide();
        if (LoadingPop.instance)
            LoadingPop.instance.Hide();

        float fParam = (float)fProductPrice;

        GameManager.instance.WriteLog("Go Buy : " + strServerKey + " == " + strProductName + " == " + fParam);

        m_objRecvObj = objRecvObj;
        m_sRecvFunction = sRecvFunction;

        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

        jobj.Call("Payment", fParam, strProductName, strServerKey);
    }
    
    public void GetInfo()
    {
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");

		jobj.Call("GetInfo");
    }

    public void RecvLoginData(string sParam)
    {
        // Expects "uin;username;nickname;token"; with fewer than four fields the indexing below
        // throws before any state changes.
        string[] strTokenBuffer = sParam.Split(';');

        m_sNewLoginUin = strTokenBuffer[0];
        m_sUserName = strTokenBuffer[1];
        m_sNickName = strTokenBuffer[2];
        m_sToken = strTokenBuffer[3];

        GameManager.instance.WriteLog(m_sNewLoginUin + ";" + m_sUserName + ";" + m_sNickName);

        LoadingPop.instance.Hide();

        // An account change is flagged only when the user asked to switch, a previous uin exists,
        // and it differs. For example, old "A" and new "B" gives true, while an empty previous uin
        // gives false.
        if (m_bClickChangeAccount)
        {
            if (m_sLoginUin.Length > 0 && m_sLoginUin != m_sNewLoginUin)
            {
                m_bChangeAccount = true;
            }
            else
            {
                m_bChangeAccount = false;
            }
        }
        
        // This is overwritten after the comparison, so the next login compares against this one.
        m_sLoginUin = m_sNewLoginUin;
    }

    public void RecvLoginError()
    {
        // Clearing the uin means a later switch finds no previous login and does not flag a
        // change.
        m_sToken = string.Empty;
        m_sNewLoginUin = string.Empty;
        m_sLoginUin = string.Empty;

        LoadingPop.instance.Hide();
    }

    public void recvItemBuySuccess(string sParam)
    {
        // Expects "productId;orderNumber". The record is stored under the current login uin, and
        // an empty string tells the receiver that the purchase succeeded.
        string[] strTokenBuffer = sParam.Split(';');
        string strProductID = strTokenBuffer[0];
        m_sOrderNumber = strTokenBuffer[1];
        m_Text = "Success!!! : " + m_sOrderNumber;

        GameManager.instance.WriteLog(m_Text);
        dbAccess.instance.InsertPaymentInfo(m_sLoginUin, m_sOrderNumber, strProductID);

        m_objRecvObj.SendMessage(m_sRecvFunction, string.Empty);
    }

    public void recvItemBuyFail(string sOrderNumber)
    {
        m_Text = "Fail!!! : " + sOrderNumber;

        GameManager.instance.WriteLog(m_Text);
        // The stored payment record is marked "F", and the receiver gets the same code.
        dbAccess.instance.UpdatePaymentInfo(sOrderNumber, "F");

        m_objRecvObj.SendMessage(m_sRecvFunction, "F");
    }

    public void recvItemBuyCancel(string sParam)
    {
        string[] strTokenBuffer = sParam.Split(';');
        string strProductID = strTokenBuffer[0];
        string strOrderNumber = strTokenBuffer[1];
        string strResultCode = strTokenBuffer[2];

        // Result code "103" is treated as a cancel ("C"); any other code is treated as a failure
        // ("F"). Receivers tell outcomes apart by the argument: empty, "C" or "F".
        if(strResultCode == "103")
        {
            m_Text = "Cancel!!! : " + strOrderNumber;

            GameManager.instance.WriteLog(m_Text);
            dbAccess.instance.UpdatePaymentInfo(strOrderNumber, "C");

            m_objRecvObj.SendMessage(m_sRecvFunction, "C");
        }
        else
        {
            m_Text = "Fail!!! : " + strOrderNumber;

            GameManager.instance.WriteLog(m_Text);
            dbAccess.instance.UpdatePaymentInfo(strOrderNumber, "F");

            m_objRecvObj.SendMessage(m_sRecvFunction, "F");
        }
    }
    
    /// <summary>
    /// Only replaces the status text; nothing else reads or forwards it here.
    /// </summary>
    public void testMessage(string sResult)
    {
        m_Text = sResult;
    }

    
}

/// <summary>
/// Every property reads the wrapped enumerator's Current, so values are valid only after MoveNext
/// has returned true; Current returns the same pair boxed as a DictionaryEntry.
/// </summary>
internal class OrderedDictionaryEnumerator : IEnumerator, IDictionaryEnumerator {
	
	IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;
		
	public OrderedDictionaryEnumerator(IEnumerator<KeyValuePair<string, JsonData>> enumerator) {
		this.list_enumerator = enumerator;
    }
		
    public object Current {
		get { return Entry; }
    }
		
    public DictionaryEntry Entry {
		get {
			KeyValuePair<string, JsonData> curr = list_enumerator.Current;
			return new DictionaryEntry (curr.Key, curr.Value);
		}
    }
		
    public object Key {
		get { return list_enumerator.Current.Key; }
    }
		
    public object Value {
		get { return list_enumerator.Current.Value; }
    }
		
    public bool MoveNext() {
		return list_enumerator.MoveNext();
    }
		
    /// <summary>
    /// Forwards to the wrapped enumerator, so whether a reset succeeds depends on that enumerator.
    /// </summary>
    public void Reset() {
        list_enumerator.Reset();
    }
}

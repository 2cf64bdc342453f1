/*
 * Shows a first-VIP purchase offer and, if the player accepts, runs a purchase in stages. It asks
 * the server for a charge access key, passes it to the payment SDK that CMDefineData.IapState
 * selects, and then asks the server for the charge result. The result is shown through
 * FirstVipResultPopup. Server and SDK replies come back by method name on this gameObject. Update
 * drives two timers: a request timeout and a delay before each result poll. m_bGetAccessKey and
 * m_bNodata decide which request a retry or lite login sends again.
 */
using UnityEngine;
using LitJson;

public class FirstVIPPopup : MonoBehaviour {

	public bool m_bShow = false;
	private bool m_bShop = false;
	public GameObject MainAni;
	
	/// <summary>
	/// Both popups are hidden by moving them to this x offset rather than deactivating them, so
	/// Update keeps running the timers while the popup is off-screen.
	/// </summary>
	public float WaitUIPosX = 3000.0f;
	
	private string m_sSelectItem = string.Empty;
	private string m_sAccessKey = string.Empty;
	private string m_sResultCD = string.Empty;
	/// <summary>
	/// True from the purchase start until an access key or a final result arrives; while set, a
	/// retry or a lite-login callback asks for the access key again instead of querying the result.
	/// </summary>
	private bool m_bGetAccessKey = false;
	
	/// <summary>
	/// Request timeout: Update adds frame time to m_fStartTimeOutTime while m_bStartTimeOutCheck is
	/// set, and shows the retry popup when the time reaches the limit.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30.0f;
	private float m_fStartTimeOutTime = 0.0f;
	private bool m_bStartTimeOutCheck = false;
	/// <summary>
	/// Set after a timeout or a reply with no data, so a retry of the result query uses the _RE
	/// server call.
	/// </summary>
	private bool m_bNodata = false;
	public Obj_Popup mObj_ServerCallErrorPopup;
	
	/// <summary>
	/// Poll delay: CallServer_CHResultData arms it, and m_nCheckCount counts the result queries
	/// sent, which Receive_RequestCHResultData caps at 5.
	/// </summary>
	private bool m_bCheckServerResult = false;
	private float m_fWaitResultTime = 0.0f;
	private float m_fWaitResultTimeLimit = 10.0f;
	private int m_nCheckCount = 0;

	public UISprite TitleSpr;
	public UISprite TitleNameSpr;
	public UISprite TextSpr;
	public UISprite HeroSpr;
	public UISprite NTextSpr;
	public UISlicedSprite PopupBG;

	//singlton
	public static FirstVIPPopup s_instance = null;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached; if no instance is in the scene it
	/// logs and returns null.
	/// </summary>
	public static FirstVIPPopup instance {
		get {
			if(s_instance == null) {
				s_instance = FindObjectOfType(typeof(FirstVIPPopup)) as FirstVIPPopup;
				if (s_instance == null) {
					Debug.Log("Fail to get FirstVIPPopup Manager Instance");
				}
			}	
			
			return s_instance;
		}
	}
	
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Every reply handler calls StopTimeOut first, so this fires only when no reply comes
		// within the limit (30 seconds as armed here).
		if(m_bStartTimeOutCheck == true)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				RetryPopupCall();
			}			
		}
		
		// Once armed, this waits 10 seconds and then calls RecvCheckServerResult with an empty
		// string. That value is neither "F" nor "C", so it sends a server query.
		if(m_bCheckServerResult == true)
		{
			m_fWaitResultTime += Time.deltaTime;
			if(m_fWaitResultTime >= m_fWaitResultTimeLimit)
			{
				m_bCheckServerResult = false;
				RecvCheckServerResult(string.Empty);
			}				
		}
			
	}
	
	
	/// <summary>
	/// The 0.4 second Invoke lets the close animation play before HidePop moves the popup
	/// off-screen.
	/// </summary>
	public void ClickNoBTN(){
		SoundManager.instance.PlaySound("ClickNormal", false);
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");		
	}
	
	
	public void ClickYesBTN(){
		SoundManager.instance.PlaySound("ClickNormal", false);
		Invoke("BuyPop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");		
	}
	
	
	
	/// <summary>
	/// Sprite names come from the player's order type plus a suffix: with m_sOrderType "A" the
	/// title is "A_home" and the hero is "A_contents". Only four of the sprites move to mAtlas; a
	/// null atlas leaves their current atlases in place.
	/// </summary>
	public void ShowPop(UIAtlas mAtlas) {		
				
		TitleSpr.spriteName = CMData.instance.mPlayerInfo.m_sOrderType+"_home";
		TitleSpr.MakePixelPerfect();
		TitleNameSpr.spriteName = CMData.instance.mPlayerInfo.m_sOrderType+"_home_text";
		TitleNameSpr.MakePixelPerfect();
		
		if(mAtlas != null){
			TextSpr.atlas = mAtlas;
			HeroSpr.atlas = mAtlas;
			PopupBG.atlas = mAtlas;
			NTextSpr.atlas = mAtlas;
		}

		TextSpr.spriteName = CMData.instance.mPlayerInfo.m_sOrderType+"_text";
		TextSpr.MakePixelPerfect();
		NTextSpr.spriteName = "n_text"; NTextSpr.MakePixelPerfect();
		HeroSpr.spriteName = CMData.instance.mPlayerInfo.m_sOrderType+"_contents";
		PopupBG.spriteName = "pay_bg";

		m_bShow = true;
		transform.localPosition = new Vector3(0.0f,transform.localPosition.y,transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	/// <summary>
	/// Releases the popup's atlas on every close, so showing it again needs a reloaded atlas, as
	/// LoadComplete_FirstVIPPopupAtlas provides.
	/// </summary>
	public void HidePop() {
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX,transform.localPosition.y,transform.localPosition.z);
		GameManager.instance.DestoryAtlas("FirstVIPPopupAtlas");
	}
	
	
	/// <summary>
	/// Closes like HidePop and then starts the purchase. A "G" member under CHA91 first goes
	/// through an account change, whose callback shows the offer again instead of buying. Every
	/// other case asks for the access key.
	/// </summary>
	public void BuyPop() {
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX,transform.localPosition.y,transform.localPosition.z);
		GameManager.instance.DestoryAtlas("FirstVIPPopupAtlas");
		
		if( CMData.instance.mPlayerInfo.m_sMemType == "G") 
		{
			if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			{
				Page_StandBy.instance.Show();
				API91COMEventListener.instance.ChangeAccountLogin( gameObject, "recvChangeMemberType");
			}
			else
			{
				UIManager.instance.m_bEnterShop = true;
				m_bGetAccessKey = true;
				CallServer_RequestFirstVipData();
			}
		}
		else
		{
			UIManager.instance.m_bEnterShop = true;
			m_bGetAccessKey = true;
			CallServer_RequestFirstVipData();		
		}
	}
	
	
	
	/// <summary>
	/// Arming restarts the elapsed time at zero, so each new request gets the full window.
	/// </summary>
	void StartTimeOut(float fTimeLimit)
	{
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
	/// Marks the no-data case so that a later result retry takes the _RE path.
	/// </summary>
	void RetryPopupCall()
	{
		m_bNodata = true;
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}

	///////////////////////////////////////////////////
	// call server get access_key
	void CallServer_RequestFirstVipData()
	{
		// Clears m_bNodata, arms a 30 second timeout and shows the waiting screen. The reply goes
		// to recvItemBuyGo by name, so the string must match that method.
		m_bNodata = false;
		
		StartTimeOut(30.0f);
		Page_StandBy.instance.Show(); 
		ServerManager.instance.SCall_RequestChargeItemFirstVIP( CMData.instance.mPlayerInfo.m_sOrderType, gameObject, "recvItemBuyGo");
	}
	
	
	/// <summary>
	/// Handles the access-key reply. When "result" is "1" it stores the key and item id and hands
	/// the key, name and price to the SDK for IapState; the SDK reports back to
	/// RecvCheckServerResult. When it is "0" a lite login is followed by a resend. Any other value,
	/// or an empty reply, shows the retry popup.
	/// </summary>
	public void recvItemBuyGo (string result)
	{
		StopTimeOut();

		GameManager.instance.WriteLog(result);

		//////////////////////////////////////////////////////////////
		// Data 처리 
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			
			// 데이터 받긴 성공
			if(jsonResult["result"].ToString() == "1")
			{
				m_bGetAccessKey = false;
				
				m_sAccessKey = jsonResult["charge_data"]["access_key"].ToString().Trim();
				string sItemPrice = jsonResult["charge_data"]["chg_price"].ToString().Trim();
				string sItemName = jsonResult["charge_data"]["txt_str"].ToString().Trim();
				m_sSelectItem = jsonResult["charge_data"]["chg_id"].ToString().Trim();
				// Double.Parse throws on a price that is not a number in the current culture's
				// format.
				double dPrice = System.Double.Parse(sItemPrice);
				
				
				// An IapState outside these four branches starts no payment and leaves the waiting
				// screen showing.
				if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
				{
					API91COMEventListener.instance.RequestPayment( m_sAccessKey, m_sSelectItem, sItemName, dPrice, dPrice, 1, gameObject, "RecvCheckServerResult");
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
				{
					DownJoyEventListener.instance.Payment(m_sAccessKey, sItemName, dPrice, gameObject, "RecvCheckServerResult");
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
				{
					UCGameSdk.instance.Payment(m_sAccessKey, sItemName, dPrice, gameObject, "RecvCheckServerResult");
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
				{
					// This SDK takes an int, so the price is truncated: 6.9 becomes 6.
					BaiduEventListener.instance.RequestPayment(m_sAccessKey, sItemName, (int)dPrice, gameObject, "RecvCheckServerResult");
				}
			}
			
			else if(jsonResult["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
				return;
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	///////////////////////////////////////////////////
	// Lite Login 결과 
	void Receive_ResultLiteLogin()
	{
		// Runs after a lite login and repeats whichever request was interrupted. That is the
		// access-key request while m_bGetAccessKey is set, otherwise the result query, using the
		// _RE form after a no-data failure.
		if (m_bGetAccessKey == true)
			CallServer_RequestFirstVipData();
		else if (m_bNodata == false)
			CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
		else
			CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
	}
	
	
	// 통신 문제로 실패 했을때 재시도 
	void ClickRetry_FromPopup()
	{
		// Uses the same three-way choice as Receive_ResultLiteLogin, so a retry resends whichever
		// stage failed.
		if (m_bGetAccessKey == true)
			CallServer_RequestFirstVipData();
		else if (m_bNodata == false)
			CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
		else
			CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
	}
	
	
	//통신 실패 했을때 닫기 
	void ClickCancel_FromPopup()
	{
	}
	
	
	// 결제 결과 확인 
	public void RecvChargeResultData(string sState)
	{
		// "F" and "C" end the purchase. Any other state sends a result query again using the
		// stored access key.
		if ( sState == "F" || sState == "C" )
		{
			UIManager.instance.m_bEnterShop = false;
			Page_StandBy.instance.Hide();
		}
		else
		{
			UIManager.instance.m_bEnterShop = false;
			// 결제 중 일 경우 
			CallServer_RequestChargeResultData(string.Empty, m_sAccessKey, string.Empty);
		}
	}
	
	
	/// <summary>
	/// Only the MD5 checksum of sAccessKey goes to the server. It arms a 30 second timeout, and the
	/// reply arrives in Receive_RequestChargeResultData.
	/// </summary>
	void CallServer_RequestChargeResultData (string sItemID, string sAccessKey, string sResult)
	{
		StartTimeOut(30.0f);
		m_bNodata = false;
		
		string ckSum = GameManager.instance.Md5Sum( sAccessKey );
		ServerManager.instance.SCall_RequestResultChargeItem_n( ckSum,  gameObject, "Receive_RequestChargeResultData");
	}
	
	/// <summary>
	/// Same as CallServer_RequestChargeResultData but uses the server's _RE call, which
	/// ClickRetry_FromPopup picks after a no-data failure.
	/// </summary>
	void CallServer_RequestChargeResultData_RE (string sItemID, string sAccessKey, string sResult)
	{
		StartTimeOut(30.0f);
		m_bNodata = false;
	
		string ckSum = GameManager.instance.Md5Sum( sAccessKey );
		ServerManager.instance.SCall_RequestResultChargeItemRE_n( ckSum,  gameObject, "Receive_RequestChargeResultData");
	}
	
	/// <summary>
	/// When "result" is "1" it records chg_state locally, updates the mail counters, refreshes the
	/// player panel and shows the result popup unless the state is "X". "0" triggers a lite login.
	/// An empty "result" field sets m_bNodata before offering a retry.
	/// </summary>
	void Receive_RequestChargeResultData(string result)
	{
		StopTimeOut();
	
		GameManager.instance.WriteLog("Receive_RequestChargeResultData : " +result);
		
		//////////////////////////////////////////////////////////////
		// Data 처리 
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			
			// 데이터 받긴 성공
			if(jsonResult["result"].ToString() == "1")
			{
				Page_StandBy.instance.Hide();
				
				m_bGetAccessKey = false;
				string sState = jsonResult["chg_state"].ToString().Trim();	
			
				GameManager.instance.m_bPaymentWait = false;
							
				// The local payment record uses the access key for CHA91 and BAIDU but the SDK's
				// order number for DCN and UC.
				if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
				{
					dbAccess.instance.UpdatePaymentInfo(m_sAccessKey, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
				{
					dbAccess.instance.UpdatePaymentInfo(DownJoyEventListener.instance.m_sOrderNumber, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
				{
					dbAccess.instance.UpdatePaymentInfo(UCGameSdk.instance.m_sOrderNumber, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
				{
					dbAccess.instance.UpdatePaymentInfo(m_sAccessKey, sState);
				}

				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jsonResult["t_mail_cnt"].ToString().Trim());
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jsonResult["f_mail_cnt"].ToString().Trim());

				PlayerPanelControl.instance.SetPlayerInfo();
											
				if(sState != "X")
				{
					FirstVipResultPopup.instance.ShowPop(sState);
				}
			}		
			else if(jsonResult["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
				return;
			}			
			else if(jsonResult["result"].ToString() == string.Empty)
			{
				m_bNodata = true;
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			m_bNodata = true;
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}

	}
	
	
	#region ----- 91 login 계정 전환 -----
	public void recvChangeMemberType()
	{
		// Loads the atlas asynchronously; the offer is shown again only when
		// LoadComplete_FirstVIPPopupAtlas runs.
		DownLoadAssetBudle.instance.LoadAtlas( "FirstVIPPopupAtlas", gameObject, "LoadComplete_FirstVIPPopupAtlas" );
	}
	
	public void LoadComplete_FirstVIPPopupAtlas()
	{
		UIAtlas mAtlas = GameManager.instance.LoadAtlas( "FirstVIPPopupAtlas" );
		
		// If no atlas comes back the popup stays hidden.
		if(mAtlas != null)
		{
			ShowPop(mAtlas);
		}
	}
	#endregion
	
	
	#region ----- check server result -----
	/// <summary>
	/// Receives the SDK's report or the Update timer's empty string. "F" or "C" shows the result
	/// without asking the server. Any other value counts one query and asks the server for the
	/// state using the MD5 of the access key; DCN and UC also send their SDK order number.
	/// </summary>
	public void RecvCheckServerResult(string sState)
	{
		if(sState == "F" || sState == "C")
		{
			Page_StandBy.instance.Hide();
			FirstVipResultPopup.instance.ShowPop(sState);
		}
		else
		{
			Page_StandBy.instance.Show();
			m_nCheckCount ++;
			
			string ckSum = GameManager.instance.Md5Sum( m_sAccessKey );
			
			if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			{
				ServerManager.instance.SCall_RequestResult_CH91_n( ckSum,  gameObject, "Receive_RequestCHResultData");
			}
			else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
			{
				string sOrderNum = DownJoyEventListener.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_DCN_n( sOrderNum, ckSum,  gameObject, "Receive_RequestCHResultData");
			}
			else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
			{
				string sOrderNum = UCGameSdk.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_UC_n( sOrderNum, ckSum,  gameObject, "Receive_RequestCHResultData");
			}
			else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
			{
				ServerManager.instance.SCall_RequestResult_BAIDU_n( ckSum,  gameObject, "Receive_RequestCHResultData");
			}
		}		
	}
	
	
	// 결제결과 확인 
	public void CallServer_CHResultData()
	{
		// Makes no server call itself: it shows the waiting screen and arms the Update delay, so
		// the query is sent 10 seconds later through RecvCheckServerResult.
		Page_StandBy.instance.Show();
		m_bCheckServerResult = true;
		m_fWaitResultTime = 0.0f;
	}
	

	
	/// <summary>
	/// A "chg_state" of "R" means the charge is not settled yet. Another delayed poll follows
	/// unless 5 queries have been sent: the fifth "R" reply shows a popup offering to retry. Any
	/// other state stops polling and records the result as Receive_RequestChargeResultData does,
	/// and also reads avail_pcharge and order_type.
	/// </summary>
	void Receive_RequestCHResultData(string result)
	{
		GameManager.instance.WriteLog("Receive_RequestCHResultData FirstVIIP : " +result);
		
		//////////////////////////////////////////////////////////////
		// Data 처리 
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			
			// 데이터 받긴 성공
			if(jsonResult["result"].ToString() == "1")
			{
				string sState = jsonResult["chg_state"].ToString().Trim();	

				if(sState == "R")	// 아직 결제 결과가 확인이 안됬으면 최대 5번까지 확인 시도 
				{
					if(m_nCheckCount >= 5)
					{
						Page_StandBy.instance.Hide();
						mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92294), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
					}
					else
					{
						CallServer_CHResultData();
					}
					
					return;
				}	

				m_bCheckServerResult = false;
				m_fWaitResultTime = 0.0f;
				Page_StandBy.instance.Hide();
				m_bGetAccessKey = false;
				
				GameManager.instance.m_bPaymentWait = false;
				
				if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
				{
					dbAccess.instance.UpdatePaymentInfo(m_sAccessKey, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
				{
					dbAccess.instance.UpdatePaymentInfo(DownJoyEventListener.instance.m_sOrderNumber, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
				{
					dbAccess.instance.UpdatePaymentInfo(UCGameSdk.instance.m_sOrderNumber, sState);
				}
				else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
				{
					dbAccess.instance.UpdatePaymentInfo(m_sAccessKey, sState);
				}

				// Any exception from these two reads is swallowed; if the first one throws, the
				// order type is left unchanged and the rest of the handler still runs.
				try
				{
					Page_Home.instance.m_bAvail_pcharge = jsonResult["avail_pcharge"].ToString().Trim();
					CMData.instance.mPlayerInfo.m_sOrderType = jsonResult["order_type"].ToString().Trim();
				}
				catch
				{
				}

				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jsonResult["t_mail_cnt"].ToString().Trim());
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jsonResult["f_mail_cnt"].ToString().Trim());

				PlayerPanelControl.instance.SetPlayerInfo();
			
				if(sState != "X")
				{
					FirstVipResultPopup.instance.ShowPop(sState);
				}
		
			}		
			else if(jsonResult["result"].ToString() == "0")
			{
				// After the lite login the callback is ClickRetry_CheckResultPopup, which restarts
				// the delayed poll.
				ServerManager.instance.CallServer_LiteLogin(gameObject, "ClickRetry_CheckResultPopup");
			}
			else if(jsonResult["result"].ToString() == string.Empty)
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
		}
		
	}
	
	// 통신 문제로 실패 했을때 재시도 
	void ClickRetry_CheckResultPopup()
	{
		// The count is reset only at the cap, so a retry after a network error keeps the current
		// count, while a retry after the cap allows 5 more queries.
		if(m_nCheckCount >= 5)
		{
			m_nCheckCount = 0;
		}
		
		CallServer_CHResultData();
	}
	
	
	//통신 실패 했을때 닫기 
	void ClickCancel_CheckResultPopup()
	{
		// Cancelling only resets the count; the waiting screen was already hidden before the popup
		// appeared.
		m_nCheckCount = 0;
	}
	#endregion
}


//////////////////////////////////////////////////////////////////////////////////////////////////////////
public class FirstVipResultPopup : MonoBehaviour {



	/// <summary>
	/// Shows the outcome of a charge with text chosen by state code and, when opened through
	/// ShowPop2, sends a message to a caller-given object once it is closed.
	/// </summary>
	public bool m_bShow = false;
	private bool m_bShop = false;
	public GameObject MainAni;
	
	public float WaitUIPosX = 3000.0f;
	
	public UILabel Contents;
	public UILabel ContentsBG;
	/// <summary>
	/// Set only by ShowPop2; HidePop uses it to send mTargetFunction to mTargetOBJ once.
	/// </summary>
	private bool m_bLogin = false;
	private string mTargetFunction = string.Empty;
	private GameObject mTargetOBJ;
	
	

	//singlton
	public static FirstVipResultPopup s_instance = null;
	/// <summary>
	/// Found with FindObjectOfType on first access and cached; if none exists it logs and returns
	/// null.
	/// </summary>
	public static FirstVipResultPopup instance {
		get {
			if(s_instance == null) {
				s_instance = FindObjectOfType(typeof(FirstVipResultPopup)) as FirstVipResultPopup;
				if (s_instance == null) {
					Debug.Log("Fail to get FirstVipResultPopup Manager Instance");
				}
			}	
			
			return s_instance;
		}
	}
	
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/// <summary>
	/// Waits 0.4 seconds so the close animation plays before HidePop.
	/// </summary>
	public void ClickYesBTN(){
		SoundManager.instance.PlaySound("ClickNormal", false);
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");		
	}
	
	
	
	/// <summary>
	/// "R", "F" and "C" each get their own text. Any other state gets the three-line message and
	/// refreshes the home page VIP button. Both labels receive the same text.
	/// </summary>
	public void ShowPop(string sState) {		
		
		if(sState == "R")
		{
			Contents.text = CMData.instance.GetText(92289);
			ContentsBG.text = CMData.instance.GetText(92289);
		}
		else if(sState == "F")
		{
			Contents.text = CMData.instance.GetText(92092);
			ContentsBG.text = CMData.instance.GetText(92092);
		}
		else if(sState == "C")
		{
			Contents.text = CMData.instance.GetText(92091);
			ContentsBG.text = CMData.instance.GetText(92091);
		}
		else
		{
			Contents.text = CMData.instance.GetText(92283) +"\n" + CMData.instance.GetText(92286) +"\n" + CMData.instance.GetText(92284);
			ContentsBG.text = CMData.instance.GetText(92283) +"\n" + CMData.instance.GetText(92286) +"\n" + CMData.instance.GetText(92284);

			Page_Home.instance.SetVipButton();
		}

		

		m_bShow = true;
		transform.localPosition = new Vector3(0.0f,transform.localPosition.y,transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	
	/// <summary>
	/// Checks "F" and "C" first. Then charge group "F" or "V" gets the VIP message, and any other
	/// group shows the crystal count: for 50, "50" is formatted into text 90107, and that result
	/// into text 92090.
	/// </summary>
	public void ShowPop2(string sState,string sChargeGroup, int nCrystalCount, GameObject targetOBJ, string targetFunction) {		
		
		mTargetOBJ = targetOBJ;
		mTargetFunction = targetFunction;
		m_bLogin = true;
		
		if(sState == "F")
		{
			Contents.text = CMData.instance.GetText(92092);
			ContentsBG.text = CMData.instance.GetText(92092);
		}
		else if(sState == "C")
		{
			Contents.text = CMData.instance.GetText(92091);
			ContentsBG.text = CMData.instance.GetText(92091);
		}		
		else if(sChargeGroup == "F" || sChargeGroup == "V")
		{
			Contents.text = CMData.instance.GetText(92283) +"\n" + CMData.instance.GetText(92286) +"\n" + CMData.instance.GetText(92284);
			ContentsBG.text = CMData.instance.GetText(92283) +"\n" + CMData.instance.GetText(92286) +"\n" + CMData.instance.GetText(92284);

			Page_Home.instance.SetVipButton();
		}
		else
		{
			string sSTR = string.Format(CMData.instance.GetText(90107),nCrystalCount.ToString());
			Contents.text = string.Format(CMData.instance.GetText(92090),sSTR);
			ContentsBG.text = string.Format(CMData.instance.GetText(92090),sSTR);
		}

		GameManager.instance.WriteLog("State : " + Contents.text);
		
		m_bShow = true;
		transform.localPosition = new Vector3(0.0f,transform.localPosition.y,transform.localPosition.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	
	
	
	/// <summary>
	/// ShowPop2 clears m_bLogin before sending, so its callback fires only once; closing after
	/// ShowPop sends nothing.
	/// </summary>
	public void HidePop() {
		
		if(m_bLogin == true)
		{
			m_bLogin = false;
			if(mTargetOBJ != null && mTargetFunction.Length > 0)
			{
				mTargetOBJ.SendMessage(mTargetFunction);
			}
		}
		
		m_bShow = false;
		transform.localPosition = new Vector3(WaitUIPosX,transform.localPosition.y,transform.localPosition.z);
	}
	
}

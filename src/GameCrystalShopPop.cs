/*
 * Runs a crystal shop popup: it fetches the goods list from the server, builds one button per
 * entry under a drag panel, and drives the purchase flow. A purchase goes SetItemSetting, then
 * CallServer_RequestChargeData, whose reply gives an access key that is handed to the payment
 * listener picked by CMDefineData.IapState. That listener calls back RecvCheckServerResult, which
 * keeps asking the server about the charge while its state is "R". Server replies arrive through
 * method names passed as strings to ServerManager, and Update drives three timers: request
 * timeout, result-poll wait and store-menu delay. A "0" result triggers a lite login and then
 * resends the pending request, chosen by m_bGetAccessKey and m_bNodata.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using LitJson;

public class GameCrystalShopPop : MonoBehaviour {
	
	/// <summary>
	/// Prefab copied once per shop entry; every copy is parented under DragPanel.
	/// </summary>
	public	ShopBtnControl	ItemBtnLayer;
	
	/// <summary>
	/// Set true once the list has been laid out; together with m_bEnterMenu it gates the store-menu
	/// delay timer in Update.
	/// </summary>
	private	 bool m_bShow = false;
    private  int  m_nDummyCount = 0;

    /// <summary>
    /// Shared retry popup. The callback names passed to ShowPopup decide which request a retry
    /// resends. The click handlers hide it by moving it to x = 4000.
    /// </summary>
    public  Obj_Popup mObj_ServerCallErrorPopup = null;
    /// <summary>
    /// Shows the server's own msg text for result codes from -12 to 20 in
    /// Receive_RequestChargeResultData.
    /// </summary>
    public  Obj_Popup mObj_ServerCallOKPopup = null;
	
	/// <summary>
	/// One button per shop entry. After RecvShopList, index i pairs with AllShopList[i], and
	/// ClickBuyItem searches this list by button name.
	/// </summary>
	private List<ShopBtnControl>	DummyBTNList	= new List<ShopBtnControl>();
	/// <summary>
	/// Spawn point for new buttons, and where ResetTitleUI parks them.
	/// </summary>
	private 			Vector3		DummyPos		= new Vector3(0, 0, 0);
	/// <summary>
	/// Buttons currently laid out; the layout loops fill it and ClearList empties it without
	/// destroying the buttons.
	/// </summary>
	private List<ShopBtnControl>	CurrentList		= new List<ShopBtnControl>();
	
	public	float		PagePosX		= 750f;
	public	int			PageBTNCount 	= 5;
	public	GameObject	DragPanel;
	public  float		ButtonHeight	= 150;
	public 	Vector3		TitleBarPos		= new Vector3(0, 395, 0);
	public	Vector3		TitleLabelPos	= new Vector3(-240, 395, 0);
	public	Vector3		ArrowSlidePos	= new Vector3(0, -440, 0);
	/// <summary>
	/// Local position of the first button. Each later button sits ButtonHeight lower, e.g. y = 260,
	/// 110, -40 with the default height of 150.
	/// </summary>
	public  Vector3		MissionButtonPos= new Vector3(0, 260, 100);
	
	/// <summary>
	/// Copy of ShopManager's list, taken after each list reply has refilled ShopManager.
	/// </summary>
	private List<ShopClass>			AllShopList		= new List<ShopClass>();
	public  float		SlideAniSpeed 	= 20;
	
	public	float		WaitUIPosX		= 1800;
	/// <summary>
	/// Name of the clicked button, which is the entry's chg_sq. It is overwritten by the server's
	/// chg_sq in Receive_RequestChargeData and by sItemID in RecvGoogleData.
	/// </summary>
	private string      m_sSelectItem   = string.Empty;
    /// <summary>
    /// Item code, name and price are copied from the clicked button in ClickBuyItem and passed to
    /// the payment listeners.
    /// </summary>
    private string      m_sSelectItemCD = string.Empty;
    /// <summary>
    /// Access key from the charge-data reply. Its MD5 sum (GameManager.Md5Sum) is what the result
    /// queries send.
    /// </summary>
    private string      m_sAccessKey    = string.Empty;
    /// <summary>
    /// Last result code received; it is kept so retries and re-logins can resend it.
    /// </summary>
    private string      m_sResultCD     = string.Empty;
    private double      m_dPrice        = 0.0;
    private string      m_sItemName     = string.Empty;

    /// <summary>
    /// True from SetItemSetting until a reply with result "1". Retry and re-login resend the
    /// charge-data request while it is set, and the result query otherwise.
    /// </summary>
    private  bool               m_bGetAccessKey      = false;
	public   GameItemResultPop  ItemResultCon;
	public   GameMenuItemBuyPop BuyItemPop;

    /// <summary>
    /// Public and set outside this component. While both it and m_bShow are true, Update advances
    /// m_fResultDelayTime.
    /// </summary>
    public  bool m_bEnterMenu = false;
    private float m_fResultDelayTime = 0f;
    /// <summary>
    /// Once the delay reaches 30 s, Update closes the wait screen and reports result "X".
    /// </summary>
    private float m_fResultDelayTimeLimit = 30f;

    /// <summary>
    /// Request timeout state, armed by StartTimeOut and cleared by StopTimeOut; on expiry Update
    /// calls RetryPopupCall.
    /// </summary>
    private  float  m_fStartTimeOutTime     = 0f;
    private  float  m_fTimeOutTimeLimit     = 30f;
    private  bool   m_bStartTimeOutCheck    = false;
    /// <summary>
    /// Set after a result request timed out or came back empty. Retries then use the _RE query
    /// instead of the plain one.
    /// </summary>
    private  bool   m_bNodata                = false;
    /// <summary>
    /// True while a shop-list request is pending, so RetryPopupCall shows the shop-list retry
    /// buttons.
    /// </summary>
    private  bool   m_bGetShoList            = false;

    /// <summary>
    /// Poll wait armed by CallServer_CHResultData. After 10 s Update calls
    /// RecvCheckServerResult(string.Empty) to query again.
    /// </summary>
    private bool    m_bCheckServerResult     = false;
    private float   m_fWaitResultTime        = 0f;
    private float   m_fWaitResultTimeLimit   = 10f;

    /// <summary>
    /// Counts charge-state queries. At 5 or more with the state still "R", polling stops and a
    /// popup is shown. ClickRetry_CheckResultPopup and ClickCancel_CheckResultPopup reset it.
    /// </summary>
    private int     m_nCheckCount            = 0;
	
	//---------------------------------------------------------------------------------------
	//				Singletone
	//---------------------------------------------------------------------------------------
	public static  GameCrystalShopPop  s_instance  = null;
	/// <summary>
	/// On first access it searches the scene and caches the result. If nothing is found it logs and
	/// returns null, and the next access searches again.
	/// </summary>
	public static   GameCrystalShopPop  instance    
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(GameCrystalShopPop)) as GameCrystalShopPop;
				if (null == s_instance)
				{
					Debug.Log("Fail to get GameCrystalShopPop Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	//---------------------------------------------------------------------------------------
	//				Public Function
	//---------------------------------------------------------------------------------------
	
    // Use this for initialization
    void Awake()
    {
    }
	
	// Use this for initialization
	void Start () {
		// Both sub-popups start hidden until a purchase or result needs them.
		ItemResultCon.gameObject.SetActiveRecursively(false);	
		BuyItemPop.gameObject.SetActiveRecursively(false);
	}

    // Update is called once per frame
    void Update()
    {
        // checking time out
        if(m_bStartTimeOutCheck == true)
        {
            // Time.deltaTime is scaled frame time, so all three timers stop while Time.timeScale
            // is 0.
            m_fStartTimeOutTime += Time.deltaTime;

            if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
            {
                // Stopping first makes the retry popup appear only once per timeout.
                StopTimeOut();

                RetryPopupCall();
            }
        }

        if (m_bCheckServerResult == true)
        {
            m_fWaitResultTime += Time.deltaTime;

            if (m_fWaitResultTime >= m_fWaitResultTimeLimit)
            {
                // Cleared before the call so each CallServer_CHResultData yields exactly one
                // further query.
                m_bCheckServerResult = false;

                // An empty state is neither "F" nor "C", so RecvCheckServerResult sends another
                // charge-state query.
                RecvCheckServerResult(string.Empty);
            }
        }

        if (m_bShow == true && m_bEnterMenu == true)
        {
            m_fResultDelayTime += Time.deltaTime;

            if (m_fResultDelayTime >= m_fResultDelayTimeLimit)
            {
                // 스토어 팝업을 닫고 에러 팝업을 띄운다
                Page_StandBy.instance.Hide();
                UIManager.instance.m_bEnterShop = false;
                m_fResultDelayTime = 0f;
                m_bEnterMenu = false;

                // Sends result "X" to the server through the normal result path. RecvGoogleData
                // also clears the menu flags again.
                this.RecvGoogleData(m_sSelectItem, m_sAccessKey, "X");

                ShopResultErrorPop.instance.ShowPop(true);
            }
        }
    }
	
	/// <summary>
	/// Creates the dummy list.
	/// </summary>
	/// <param name='nCount'>
	/// The button count.
	/// </param>
	public	void	CreateDummyList(int nCount)
	{
		// Appends nCount buttons named "0" to "nCount-1" without clearing earlier ones.
		for (int i = 0; i < nCount; i++)
		{
			ShopBtnControl SCTemp	= (ShopBtnControl)Instantiate(ItemBtnLayer, DummyPos, transform.rotation);
			SCTemp.transform.parent	= DragPanel.transform;
			SCTemp.name				= i.ToString();
			
			DummyBTNList.Add(SCTemp);
		}
	}
	
	/// <summary>
	/// Inits the item list.
	/// </summary>
	public	void	InitItemList()
	{
        // Resets the selection and hides both sub-popups. Buttons in DummyBTNList are not
        // destroyed here.
        m_sSelectItem   = string.Empty;
        m_sAccessKey    = string.Empty;
		m_bShow	= false;
		
		if (AllShopList.Count > 0)
		{
			AllShopList.RemoveRange(0, AllShopList.Count - 1);
		}
		AllShopList.Clear();
		
		ClearList();
		
		Vector3 vTempPos	= MissionButtonPos;
		float	fPlusX		= vTempPos.x;
		float	fPlusY		= vTempPos.y;
		
		ItemResultCon.HidePop();
		BuyItemPop.HidePop();
	}
	/// <summary>
	/// Clears the list.
	/// </summary>
	private void	ClearList()
	{
		// Only empties the list; the buttons themselves stay in the scene.
		if (CurrentList.Count > 0)
		{
			CurrentList.RemoveRange(0, CurrentList.Count - 1);
		}
		CurrentList.Clear();
	}
	
	/// <summary>
	/// Clicks the back.
	/// </summary>
	public	void	ClickBack()
	{
        // Hides the sub-popups, parks all buttons at DummyPos, then asks GameUIManager to close
        // this popup.
        SoundManager.instance.PlaySound("ButtonBack", false);
		BuyItemPop.HidePop();
		ItemResultCon.HidePop();
		ResetTitleUI();
		
		GameUIManager.instance.HideCrystalBuyPop();
    }
	
	/// <summary>
	/// Resets the title UI.
	/// </summary>
	private		void	ResetTitleUI()
	{
		// Buttons are moved back to the spawn point, not destroyed, so they can be reused.
		for (int i = 0; i < DummyBTNList.Count; i++)
		{
			DummyBTNList[i].transform.position = DummyPos;
		}
	}
	
	/// <summary>
	/// Entry point for opening the shop: it hides both sub-popups and requests a fresh list.
	/// </summary>
	public void	SetCrystalBuy()
	{
		ItemResultCon.gameObject.SetActiveRecursively(false);
		BuyItemPop.gameObject.SetActiveRecursively(false);
		
		Call_ShopList();
	}
	
	/// <summary>
	/// Calls the shop list.
	/// </summary>
	private void	Call_ShopList()
	{
        // Lets a timeout choose the shop-list retry popup instead of the purchase one.
        m_bGetShoList = true;

        StartTimeOut(30f);

        Page_StandBy.instance.Show();
		// The reply is delivered to RecvShopList by name.
		ServerManager.instance.SCall_ChargeList("N", this.gameObject, "RecvShopList");
	}
	
	public	void	RecvShopList(string result)
	{
        // Any reply, including an empty one, ends the 30 s timeout.
        StopTimeOut();

        if (result != string.Empty)
        {
            JsonData itemData = JsonMapper.ToObject(result);

            //에러 아닐경우
            if (itemData["result"].ToString() == "1")
            {
                // Moves the popup to x = 0, its shown position.
                this.transform.position = new Vector3(0, this.transform.position.y, this.transform.position.z);
                this.InitItemList();

                // Old buttons are destroyed so each reply rebuilds the list from scratch.
                for (int i = 0; i < DummyBTNList.Count; i++)
                {
                    Destroy(DummyBTNList[i].gameObject);
                }

                DummyBTNList.Clear();
                AllShopList.Clear();

                // ShopManager is emptied and refilled, so GetShopList afterwards returns exactly
                // this reply's entries.
                ShopManager.instance.ClearShopList();

                for (int i = 0; i < itemData["goods_data"].Count; i++)
                {
                    // 생성한다
                    ShopBtnControl DummyTemp = (ShopBtnControl)Instantiate(ItemBtnLayer, DummyPos, transform.rotation);
                    DummyTemp.transform.parent = DragPanel.transform;
                    DummyTemp.name = i.ToString();
                    DummyBTNList.Add(DummyTemp);

                    ShopClass THItem = new ShopClass();
                    THItem.m_sCHG_SQ = itemData["goods_data"][i]["chg_sq"].ToString().Trim();
                    THItem.m_sChg_id = itemData["goods_data"][i]["chg_id"].ToString().Trim();
                    // int.Parse throws on a non-numeric chg_nm_sq or crystal_cnt, which aborts the
                    // rest of the list build.
                    THItem.m_nCHG_NM_SQ = int.Parse(itemData["goods_data"][i]["chg_nm_sq"].ToString().Trim());
                    THItem.m_sPrice = itemData["goods_data"][i]["chg_price"].ToString().Trim();
                    THItem.m_sCHG_NM_TXT = itemData["goods_data"][i]["txt_str"].ToString().Trim();
                    THItem.m_sShopGoodsImgName = itemData["goods_data"][i]["chg_img_1"].ToString().Trim();
                    THItem.m_sShopBonusImgName = itemData["goods_data"][i]["chg_img_2"].ToString().Trim();
                    THItem.m_nCrystalCount = int.Parse(itemData["goods_data"][i]["crystal_cnt"].ToString().Trim());
                    ShopManager.instance.AddShopItem(THItem);
                }

                Vector3 vTempPos = MissionButtonPos;
                float fPlusX = vTempPos.x;
                float fPlusY = vTempPos.y;

                AllShopList.AddRange(ShopManager.instance.GetShopList());

                for (int i = 0; i < AllShopList.Count; i++)
                {
                    DummyBTNList[i].transform.localPosition = new Vector3(fPlusX, fPlusY, vTempPos.z);
                    DummyBTNList[i].SetShopItem(AllShopList[i]);

                    // With 5 or fewer entries, dragging is turned off so the list stays fixed;
                    // with more, each button can scroll the panel.
                    if (AllShopList.Count <= 5)
                    {
                        UIDragPanelContents myContent = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                        myContent.enabled = false;
                    }
                    else
                    {
                        UIDragPanelContents myContent = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
                        myContent.enabled = true;
                    }

                    CurrentList.Add(DummyBTNList[i]);

                    // The button and its BuyBtn are renamed to chg_sq so ClickBuyItem can match
                    // the click to an entry.
                    DummyBTNList[i].name = AllShopList[i].m_sCHG_SQ;
                    DummyBTNList[i].BuyBtn.name = AllShopList[i].m_sCHG_SQ;
                    DummyBTNList[i].BuyBtn.target = this.gameObject;
                    // Clicking BuyBtn sends ClickBuyItem to this object.
                    DummyBTNList[i].BuyBtn.functionName = "ClickBuyItem";

                    // Each button goes one ButtonHeight lower than the one before.
                    fPlusY -= ButtonHeight;
                }
                Page_StandBy.instance.Hide();

                m_bShow = true;

                m_bGetShoList = false;
            }
            // 0은 세션이 종료됨  다시 소셜 로그인  
            else if (itemData["result"].ToString() == "0")
            {
                // After re-login, Receive_ResultCallShoplist resends the list request.
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultCallShoplist");
            }
            else
            {
                Page_StandBy.instance.Hide();

                // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup");
            }
        }
        else
        {
            Page_StandBy.instance.Hide();

            // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup");
        }
    }

    public void Receive_ResultCallShoplist()
    {
        //에러 표시후 상점 리스트 재전송 
        this.Call_ShopList();
    }

    /// <summary>
    /// Clicks the retry from popup.
    /// </summary>
    public void ClickRetry_ShopListPopup()
    {
        this.Call_ShopList();
    }

    /// <summary>
    /// Clicks the cancel from popup.
    /// </summary>
    public void ClickCancel_ShopListPopup()
    {
        // Cancelling hands control back to the crystal popup through GameUIManager.
        GameUIManager.instance.ShowCrystalPop();
    }
	
	/// <summary>
	/// Sets the shop list UI.
	/// </summary>
	private void	SetShopListUI()
	{
		// Lays out buttons from ShopManager's current list without a server call. It uses world
		// positions and turns dragging off at 7 or fewer entries. It assumes DummyBTNList already
		// has a button for each entry.
		InitItemList();
		
		m_bShow	= true;
	
		
		Vector3 vTempPos	= MissionButtonPos;
		float	fPlusX		= vTempPos.x;
		float	fPlusY		= vTempPos.y;		
		
		AllShopList.AddRange(ShopManager.instance.GetShopList());
		
		for (int i = 0; i < AllShopList.Count; i++)
		{
			// 아이템별 정보를 세팅
			DummyBTNList[i].transform.position	= new Vector3(fPlusX, fPlusY, vTempPos.z);
			DummyBTNList[i].SetShopItem(AllShopList[i]);
			
		 
			if(AllShopList.Count <=7)
			{			
			UIDragPanelContents myContent = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
			myContent.enabled =  false;
			}
			else
			{
			 	UIDragPanelContents myContent = DummyBTNList[i].GetComponent("UIDragPanelContents") as UIDragPanelContents;
				myContent.enabled =  true;
				
			}
			CurrentList.Add(DummyBTNList[i]);
			
			DummyBTNList[i].name				= AllShopList[i].m_sCHG_SQ;
			DummyBTNList[i].BuyBtn.name				= AllShopList[i].m_sCHG_SQ;
			DummyBTNList[i].BuyBtn.target			= this.gameObject;
			DummyBTNList[i].BuyBtn.functionName		= "ClickBuyItem";
			
			fPlusY		-= ButtonHeight;
		}
	}
	
	/// <summary>
	/// Clicks the buy item.
	/// </summary>
	/// <param name='obj'>
	/// Object.
	/// </param>
	public void	ClickBuyItem(GameObject obj)
	{
		// While a payment is pending, no new purchase starts; the result popup is shown with state
		// "R".
		if (GameManager.instance.m_bPaymentWait == true)
		{
			ItemResultCon.ShowPop(0, "R");
			return;
		}
		
		// The clicked object carries the entry's chg_sq as its name.
		m_sSelectItem	= obj.name;
		
		// If no button matches, the code, name and price keep their values from the previous
		// purchase.
		for (int i = 0; i < DummyBTNList.Count; i++)
		{
			if (DummyBTNList[i].name == obj.name)
			{
				m_sSelectItemCD	= DummyBTNList[i].m_sItemCD;
                m_sItemName     = DummyBTNList[i].m_sItemName;
                m_dPrice        = DummyBTNList[i].m_dPrice;
				break;
            }
		}

		// Under CHA91, a member of type "G" first goes through ChangeAccountLogin;
		// recvChangeMemberType then opens the buy popup.
		if(CMData.instance.mPlayerInfo.m_sMemType == "G")
		{
			// 여기서 변경 여부 체크
			if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			{
			    API91COMEventListener.instance.ChangeAccountLogin(this.gameObject, "recvChangeMemberType");
			}
			else
			{			
		        BuyItemPop.ShowPop(obj.name);
		    }
		}
		else
		{
			BuyItemPop.ShowPop(obj.name);		
		}
	}

    public void recvChangeMemberType()
    {
        BuyItemPop.ShowPop(m_sSelectItem);
    }
	
	/// <summary>
	/// Clears the store-menu wait, stores the reported item, key and result, then queries the
	/// charge result.
	/// </summary>
	public	void	RecvGoogleData(string sItemID, string sAccessKey, string sResult)
	{
        m_bEnterMenu = false;
        m_fResultDelayTime = 0f;
        UIManager.instance.m_bEnterShop = false;
		
		m_sSelectItem	= sItemID;
		m_sAccessKey	= sAccessKey;
		m_sResultCD		= sResult;
		
		CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
	}

    /// <summary>
    /// Only the result code is replaced; the stored item and access key are reused.
    /// </summary>
    public void RecvTstoreData(string sResult)
    {
        m_bEnterMenu = false;
        m_fResultDelayTime = 0f;
        UIManager.instance.m_bEnterShop = false;

        m_sResultCD = sResult;

        CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
    }
	
	public	void	RecvChargeResultData(string sState)
	{
		// "F" or "C" ends the wait. Any other state asks the server again, keyed only by the
		// access key.
		if (sState == "F" || sState == "C")
		{
        	m_bEnterMenu = false;
        	m_fResultDelayTime = 0f;
        	UIManager.instance.m_bEnterShop = false;

            Page_StandBy.instance.Hide();
		}
		else
		{
            m_bEnterMenu = false;
            m_fResultDelayTime = 0f;
            UIManager.instance.m_bEnterShop = false;

			// 서버에 다시 물어본다
			CallServer_RequestChargeResultData(string.Empty, m_sAccessKey, string.Empty);
		}
	}
	
	/// <summary>
	/// Starts a purchase. m_bGetAccessKey makes retries resend the charge-data request until its
	/// reply succeeds.
	/// </summary>
	public	void	SetItemSetting()
	{
        UIManager.instance.m_bEnterShop = true;

		m_bGetAccessKey	= true;

		CallServer_RequestChargeData();
	}
	
	/// <summary>
	/// Restarting the timeout resets the elapsed time, so each request gets the full limit.
	/// </summary>
	private	void	StartTimeOut(float fTimeLimit)
	{
        m_fTimeOutTimeLimit   = fTimeLimit;
        m_fStartTimeOutTime   = 0f;
        m_bStartTimeOutCheck  = true;
	}

    private void StopTimeOut()
    {
        m_fStartTimeOutTime = 0f;
        m_bStartTimeOutCheck = false;
    }
	
	/// <summary>
	/// Retrys the popup call.
	/// </summary>
	private	void	RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		
		// 상점인지 거래인지 체크
		if (m_bGetShoList == true)
		{
			mObj_ServerCallErrorPopup.ShowPopup	(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_ShopListPopup", "ClickCancel_ShopListPopup");
		}
		else
		{
			// Marks the result request as unanswered, so a retry uses the _RE query.
			m_bNodata	= true;
			
			mObj_ServerCallErrorPopup.ShowPopup	(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	//  결과가 넘어 오지 않을 때 체크 요청
	//---------------------------------------------------------------------------------------
	//				Common Function : 아이템 결제 결과값 요청
	//---------------------------------------------------------------------------------------
	private	void	CallServer_RequestChargeResultData(string sItemID, string sAccessKey, string sResult)
	{
		// The server receives only the MD5 sum of sAccessKey; sItemID and sResult are not sent.
		m_bNodata	= false;
		
		StartTimeOut(30);
		
		string md5Passwd = GameManager.instance.Md5Sum(sAccessKey);
		
		ServerManager.instance.SCall_RequestResultChargeItem_n(md5Passwd, this.gameObject, "Receive_RequestChargeResultData");
	}
	
	//  중복 결제 체크
	private	void	CallServer_RequestChargeResultData_RE(string sItemID, string sAccessKey, string sResult)
	{
		// Same request against the _RE endpoint. It is used when m_bNodata shows that the previous
		// result request went unanswered.
		StartTimeOut(30);
		
		m_bNodata	= false;
		
		string md5Passwd	= GameManager.instance.Md5Sum(sAccessKey);
	
		ServerManager.instance.SCall_RequestResultChargeItemRE_n(md5Passwd, this.gameObject, "Receive_RequestChargeResultData");
	}
	
	private void Receive_RequestChargeResultData(string result)
	{
        // The timeout is stopped before parsing, so even an error reply cancels it.
        StopTimeOut();

        m_bEnterMenu = false;

        if (result != string.Empty)
        {
            JsonData itemData = JsonMapper.ToObject(result);

            //에러 아닐경우
            if (itemData["result"].ToString() == "1")
            {
				Page_StandBy.instance.Hide();
				
				m_bGetAccessKey	= false;

                //에러 아닐경우  크리스탈정보 업데이트	
                int nCrystal = CMFunction.GetJsonStringToInt(itemData["crystal_value"].ToString().Trim());
                int nAddCrystal = CMFunction.GetJsonStringToInt(itemData["add_crystal_value"].ToString().Trim());

                // Only a positive crystal_value replaces the player's crystals; zero or less
                // leaves the current count.
                if (nCrystal > 0)
                {
                    CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
                    PlayerPanelControl.instance.SetPlayerInfo();
                }

                string sState = itemData["chg_state"].ToString().Trim();

                // Clearing the flag lets ClickBuyItem start new purchases again.
                GameManager.instance.m_bPaymentWait = false;

				dbAccess		c_DataBase;
				c_DataBase = dbAccess.instance;
			
				// 로컬 DB도 업데이트
                if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
                {
                    c_DataBase.UpdatePaymentInfo(m_sAccessKey, sState);
                }
                else if ((CMDefineData.IapState == CMDefineData.IAP_STATE.DCN))
                {
                    c_DataBase.UpdatePaymentInfo(DownJoyEventListener.instance.m_sOrderNumber, sState);
                }
                else if ((CMDefineData.IapState == CMDefineData.IAP_STATE.UC))
                {
                    c_DataBase.UpdatePaymentInfo(UCGameSdk.instance.m_sOrderNumber, sState);
                }
                else if ((CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU))
                {
                    c_DataBase.UpdatePaymentInfo(m_sAccessKey, sState);
                }

				// State "X" updates the data but shows no result popup.
				if (sState != "X")
				{
					ItemResultCon.ShowPop(nAddCrystal, sState);
				}
            }
            // 0은 세션이 종료됨  다시 소셜 로그인  
            else if (itemData["result"].ToString() == "0")
            {
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
            }
            else if (itemData["result"].ToString() == string.Empty)
            {
                // An empty result counts as no data, so a retry uses the _RE query.
                m_bNodata = true;

                Page_StandBy.instance.Hide();

                // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
            else
            {
                Page_StandBy.instance.Hide();

                int nResult = CMFunction.GetJsonStringToInt(itemData["result"].ToString().Trim());

                // Codes from -12 to 20 show the server's msg with only an OK button. For example,
                // "-3" shows msg, while "25" shows the retry popup.
                if (nResult >= -12 && nResult <= 20)
                {
                    // x = 0 is the shown position; ClickOK_FromPopup moves it back to 4000.
                    mObj_ServerCallOKPopup.transform.position = new Vector3(0, mObj_ServerCallOKPopup.transform.position.y, mObj_ServerCallOKPopup.transform.position.z);
                    // 티스토어 관련 에러 표시
                    mObj_ServerCallOKPopup.ShowPopup(itemData["msg"].ToString().Trim(), this.gameObject, string.Empty, string.Empty, "ClickOK_FromPopup", string.Empty, string.Empty);
                }
                else
                {
                    mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
                    // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                    mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
                }
            }
        }
        else
        {
            m_bNodata = true;

            Page_StandBy.instance.Hide();

            mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
            // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
        }
    }
	
	//---------------------------------------------------------------------------------------
	//				Common Function : 아이템 결제 정보 요청
	//---------------------------------------------------------------------------------------
	/// <summary>
	/// Calls the server_ request charge data.
	/// </summary>
	private		void	CallServer_RequestChargeData()
	{
		// Sends the selected chg_sq; the reply goes to Receive_RequestChargeData.
		m_bNodata	= false;
		
		StartTimeOut(30);
			
		Page_StandBy.instance.Show();
		
		ServerManager.instance.SCall_RequestChargeItem_n(m_sSelectItem, this.gameObject, "Receive_RequestChargeData");
	}
	
	private void Receive_RequestChargeData(string result)
	{
        StopTimeOut();

        if (result != string.Empty)
        {
            JsonData itemData = JsonMapper.ToObject(result);

            //에러 아닐경우
            if (itemData["result"].ToString() == "1")
            {
				// From here on, retries resend the result query instead of this request.
				m_bGetAccessKey	= false;
				
				// The server's chg_sq and access_key replace the local selection for all later
				// queries.
				m_sSelectItem	= itemData["charge_data"]["chg_sq"].ToString().Trim();
                m_sAccessKey    = itemData["charge_data"]["access_key"].ToString().Trim();

                // Hands the payment to the SDK listener for the current IapState, and each
                // listener reports back to RecvCheckServerResult. If IapState matches none of
                // these branches, no payment starts.
                if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
                {
					API91COMEventListener.instance.RequestPayment(m_sAccessKey, m_sSelectItemCD, m_sItemName, m_dPrice, m_dPrice, 1, this.gameObject, "RecvCheckServerResult");
                }
                else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
                {
					DownJoyEventListener.instance.Payment(m_sAccessKey, m_sItemName, m_dPrice, this.gameObject, "RecvCheckServerResult");
                }
                else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
                {
					UCGameSdk.instance.Payment(m_sAccessKey, m_sItemName, m_dPrice, this.gameObject, "RecvCheckServerResult");
                }
                else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
                {
                    // The cast truncates the price, e.g. 9.99 becomes 9.
                    int nPrice = (int)m_dPrice;

					BaiduEventListener.instance.RequestPayment(m_sAccessKey, m_sItemName, nPrice, this.gameObject, "RecvCheckServerResult");
                }
            }
            // 0은 세션이 종료됨  다시 소셜 로그인  
            else if (itemData["result"].ToString() == "0")
            {
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
            }
            else
            {
                Page_StandBy.instance.Hide();

                mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
                // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
        }
        else
        {
            Page_StandBy.instance.Hide();
			
            mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
            // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
        }
	}

    /// <summary>
    /// Receive_s the result lite login. //소셜 로그인 처리 
    /// </summary>
    public void Receive_ResultLiteLogin()
    {
        // Resends whichever request was pending before the session ended, using the same choice as
        // ClickRetry_FromPopup.
        if (m_bGetAccessKey == true)
        {
            this.CallServer_RequestChargeData();
        }
        else
        {
            if (m_bNodata == false)
            {
                this.CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
            else
            {
                this.CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
        }
    }

    /// <summary>
    /// Clicks the retry from popup. //재시도 함수 
    /// </summary>
    private void ClickRetry_FromPopup()
    {
        // Moving the popup to x = 4000 takes it off screen.
        mObj_ServerCallErrorPopup.transform.position = new Vector3(4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);

        if (m_bGetAccessKey == true)
        {
            this.CallServer_RequestChargeData();
        }
        else
        {
            if (m_bNodata == false)
            {
                this.CallServer_RequestChargeResultData(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
            else
            {
                this.CallServer_RequestChargeResultData_RE(m_sSelectItem, m_sAccessKey, m_sResultCD);
            }
        }
    }

    /// <summary>
    /// Clicks the cancel from popup. //시도 하지 않을경우 
    /// </summary>
    private void ClickCancel_FromPopup()
    {
        mObj_ServerCallErrorPopup.transform.position = new Vector3(4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
    }

    public void ClickOK_FromPopup()
    {
        mObj_ServerCallOKPopup.transform.position = new Vector3(4000, mObj_ServerCallOKPopup.transform.position.y, mObj_ServerCallOKPopup.transform.position.z);
    }


    //코인체크 
    //---------------------------------------------------------------------------------------
    //				코인 체크
    //---------------------------------------------------------------------------------------
	public	void	RecvCheckServerResult(string sState)
    {
		// "F" or "C" ends the purchase and shows the result popup with 0 added crystals.
		if (sState == "F" || sState == "C")
		{
        	Page_StandBy.instance.Hide();
			ItemResultCon.ShowPop(0, sState);
		}
		else
		{
	        Page_StandBy.instance.Show();
			
			// Each query counts toward the limit of 5 checked in Receive_RequestCHResultData.
			m_nCheckCount++;
			
			// Every branch sends the MD5 of the access key; DCN and UC also send their SDK order
			// number.
			string md5Passwd = GameManager.instance.Md5Sum(m_sAccessKey);
	
			if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			{
	        	ServerManager.instance.SCall_RequestResult_CH91_n(md5Passwd, this.gameObject, "Receive_RequestCHResultData");
			}
			else if((CMDefineData.IapState == CMDefineData.IAP_STATE.DCN))
			{
				string DCNmd5Passwd = DownJoyEventListener.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_DCN_n(DCNmd5Passwd, md5Passwd, this.gameObject, "Receive_RequestCHResultData");
			}
			else if((CMDefineData.IapState == CMDefineData.IAP_STATE.UC))
			{
		        string UCmd5Passwd = UCGameSdk.instance.m_sOrderNumber;
				ServerManager.instance.SCall_RequestResult_UC_n(UCmd5Passwd, md5Passwd, this.gameObject, "Receive_RequestCHResultData");
			}
            else if ((CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU))
            {
                ServerManager.instance.SCall_RequestResult_BAIDU_n(md5Passwd, this.gameObject, "Receive_RequestCHResultData");
            }
		}
    }

    /// <summary>
    /// Does not query at once. It arms Update's 10 s wait, after which
    /// RecvCheckServerResult(string.Empty) sends the query.
    /// </summary>
    public void CallServer_CHResultData()
    {
        Page_StandBy.instance.Show();

        m_bCheckServerResult = true;
        m_fWaitResultTime = 0f;
    }

	private void Receive_RequestCHResultData(string result)
    {
		// The raw reply is logged before any parsing.
		GameManager.instance.WriteLog("Receive_RequestCHResultData Game : " + result);
		
        if (result != string.Empty)
        {
            JsonData itemData = JsonMapper.ToObject(result);

            //에러 아닐경우
            if (itemData["result"].ToString() == "1")
            {
                string sState = itemData["chg_state"].ToString().Trim();

                // "R" means still pending. While the count is 1 to 4, polling waits 10 s and
                // queries again; the fifth "R" shows a popup instead.
                if(sState == "R")
                {
                    if (m_nCheckCount >= 5)
                    {
                        Page_StandBy.instance.Hide();
                        mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92294), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
                    }
                    else
                    {
                        this.CallServer_CHResultData();
                    }
                    return;
                }

                // Stops the poll so Update does not query again after a final state.
                m_bCheckServerResult = false;
                m_fWaitResultTime = 0f;

				Page_StandBy.instance.Hide();
				
				m_bGetAccessKey	= false;
				
				GameManager.instance.m_bPaymentWait = false;
				
				dbAccess		c_DataBase;
				c_DataBase = dbAccess.instance;
			
				// 로컬 DB도 업데이트
				if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
				{
                    c_DataBase.UpdatePaymentInfo(m_sAccessKey, sState);
				}
				else if((CMDefineData.IapState == CMDefineData.IAP_STATE.DCN))
				{
                    c_DataBase.UpdatePaymentInfo(DownJoyEventListener.instance.m_sOrderNumber, sState);
				}
				else if((CMDefineData.IapState == CMDefineData.IAP_STATE.UC))
				{
                    c_DataBase.UpdatePaymentInfo(UCGameSdk.instance.m_sOrderNumber, sState);
				}
                else if ((CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU))
                {
                    c_DataBase.UpdatePaymentInfo(m_sAccessKey, sState);
                }

				//에러 아닐경우  크리스탈정보 업데이트	
                int nCrystal = CMFunction.GetJsonStringToInt(itemData["crystal_value"].ToString().Trim());
                int nAddCrystal = CMFunction.GetJsonStringToInt(itemData["add_crystal_value"].ToString().Trim());

                if (nCrystal > 0)
                {
                    CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
                    PlayerPanelControl.instance.SetPlayerInfo();
                }

                if (sState != "X")
                {
                    ItemResultCon.ShowPop(nAddCrystal, sState);
                }
            }
            // 0은 세션이 종료됨  다시 소셜 로그인  
            else if (itemData["result"].ToString() == "0")
            {
                // After re-login, ClickRetry_CheckResultPopup resumes polling.
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "ClickRetry_CheckResultPopup");
            }
            else if (itemData["result"].ToString() == string.Empty)
            {
                Page_StandBy.instance.Hide();

                // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
            }
            else
            {
                Page_StandBy.instance.Hide();

                // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
            }
        }
        else
        {
			Page_StandBy.instance.Hide();
			
            // 서버 정보를 가져오지 못했습니다. 다시 시도하시겠습니까?
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_CheckResultPopup", "ClickCancel_CheckResultPopup");
        }
    }

    /// <summary>
    /// Clicks the retry from popup. //재시도 함수 
    /// </summary>
    private void ClickRetry_CheckResultPopup()
    {
        // The count is reset only at the limit, so a retry after five checks gets five more, while
        // a retry below the limit keeps counting.
        if (m_nCheckCount >= 5)
        {
            m_nCheckCount = 0;
        }

        this.CallServer_CHResultData();
    }

    /// <summary>
    /// Clicks the cancel from popup. //시도 하지 않을경우 
    /// </summary>
    private void ClickCancel_CheckResultPopup()
    {
        // Resetting the count without re-arming the poll ends checking for this purchase.
        m_nCheckCount = 0;
    }
}

/*
 * Confirms and performs a paid inventory extension. SetInvenExtend fills the text from the "IN_EX"
 * shop good. After the 0.4 second close animation, Yes either calls the server when the player has
 * crystals or hands off to crystal purchase. Receive_GoodsResultData applies the reply to CMData
 * and the player panel. Failures are covered by a 30 second timer in Update, an error popup with
 * retry and cancel callbacks, and a lite re-login. Whichever of ShopInvenExtendCon or InvenWarring
 * is set decides where control returns.
 */
using UnityEngine;
using LitJson;

public class MenuInvenExtendPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
			
		}
		
		// Accumulates frame time since the server call. Once 30 seconds pass without a reply
		// (about 1800 frames at 60 fps), the wait stops and the retry popup opens.
		if(m_bStartTimeOutCheck == true)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}
	
	public UILabel YesBTN;
	public UILabel NoBTN;
	public UILabel Contents;
	public UILabel ContentsBG;
	
	public bool m_bShow = false;
	
	public ShopInvenExtendControl ShopInvenExtendCon;
	public InventoryWarringPop InvenWarring;
	
	/// <summary>
	/// Shop good looked up by SetInvenExtend. Both server calls are skipped while it is null.
	/// </summary>
	private GoodClass MyGood;
	
	public Obj_Popup mObj_ServerCallErrorPopup;
	public GameObject MainAni;
	/// <summary>
	/// When true, HidePop asks the caller to show the crystal-purchase popup instead of animating
	/// out.
	/// </summary>
	private bool m_bShowCrystalBuy = false;
	
	// 에러 체크 
	private float m_fStartTimeOutTime = 0;
	private bool m_bStartTimeOutCheck = false;
	private float m_fTimeOutTimeLimit = 30.0f;
	
	/// <summary>
	/// Selects what retries send. False repeats SCall_UseInvenExtend, and true sends
	/// SCall_GameItemRE. Timeouts, empty replies and empty result codes set it true.
	/// </summary>
	private bool m_bNodata = false;
	public float WaitUIPosX = 750;
	
	
	public void SetInvenExtend()
	{
		m_bShow = true;
		
		m_bShowCrystalBuy = false;
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		MyGood = ShopManager.instance.GetGoodItem("IN_EX");
		if(MyGood == null)
		{
		}
		
		// MyGood is dereferenced here, so the "IN_EX" good must exist. The lines show the crystal
		// cost, the extension amount, and the current maximum inventory in parentheses.
		Contents.text = string.Format(CMData.instance.GetText(92012), MyGood.m_nGD_Crystal.ToString()) + "\n" + string.Format(CMData.instance.GetText(92033), MyGood.m_nGD_Value.ToString()) + "\n" +  "(" + CMData.instance.GetText(92034) + " " + CMData.instance.mPlayerInfo.m_nMaxHeroInven.ToString() + CMData.instance.GetText(90059) + ")";
		ContentsBG.text = Contents.text;
	}
	
	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		HidePop();
	}
	
	public void BackInvenExtend()
	{
		m_bShow = false;
		Invoke("BackInvenExtendStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void BackInvenExtendStart()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("ClickYesStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickYesStart()
	{
		m_bShow = false;
		// This is only a local check that the balance is above zero. The server can still reply
		// -11, which leads to the same crystal-purchase path.
		if(CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			m_bShowCrystalBuy = true;
			HidePop();
		}
	}
	
	public void ShowPop()
	{
		m_bShow = true;
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
	}
	
	private void HidePop()
	{
		m_bShow = false;
		// In the crystal-purchase case the popup is not moved here and stays where it is while the
		// caller shows its crystal popup.
		if(m_bShowCrystalBuy == false)
		{
			Invoke("HidePopStart", 0.4f);
			MainAni.animation.Play("DisAppear_scaleMax1.1");
		}
		else
		{
			// The two references are checked independently, so if both are set, both show their
			// crystal popup.
			if(ShopInvenExtendCon != null)
			{
				ShopInvenExtendCon.ShowCrystalPop();
			}
			
			if(InvenWarring != null)
			{
				InvenWarring.ShowCrystalPop();
			}
		}
	}
	
	private void HidePopStart()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		
		if(m_bShowCrystalBuy == false)
		{
			if(ShopInvenExtendCon != null)
			{
				ShopInvenExtendCon.ClickBack();
			}
			else if(InvenWarring != null)
			{
				InvenWarring.SetInventoryWarring();
			}
		}
	}
	
	// 서버 완 체크 
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = true;
	}
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0;
		m_bStartTimeOutCheck = false;
	}
	
	private void RetryPopupCall()
	{
		m_bNodata = true;
		Page_StandBy.instance.Hide();
		// The last two arguments are names of methods on this object that the error popup calls
		// back for retry and cancel.
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}

	private void CallServer_GoodsUseData()
	{
		if(MyGood != null)
		{
			m_bNodata = false;
			// The timer starts before the request, so a reply that never arrives still leads to
			// the retry popup.
			StartTimeOut(30.0f);
			Page_StandBy.instance.Show();
			ServerManager.instance.SCall_UseInvenExtend(gameObject, "Receive_GoodsResultData");
		}
	}
	
	private void CallServer_GoodsUseDataRE()
	{
		if(MyGood != null)
		{
			m_bNodata = true;
			StartTimeOut(30.0f);
			Page_StandBy.instance.Show();
			ServerManager.instance.SCall_GameItemRE(gameObject, "Receive_GoodsResultData");
		}
	}
	
	
	/// <summary>
	/// Callback for both server calls. Result "1" stores the new crystal balance and inventory
	/// size. "0" logs in again and repeats. "-13" hands off to MaxInvenOverPop. "-11" goes to
	/// crystal purchase. Empty or any other result shows the retry popup.
	/// </summary>
	private void Receive_GoodsResultData(string result)
	{
		StopTimeOut();
		
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			
			if(jsonData["result"].ToString() == "1")
			{
				int nCrystal = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_crystal"].ToString().Trim());
				int nHeroInven = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["inven_size"].ToString().Trim());
				Page_StandBy.instance.Hide();
				
				// 변경한다.
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", nCrystal);
				CMData.instance.mPlayerInfo.m_nMaxHeroInven = nHeroInven;
				CMData.instance.UpdateMember_intValue("INVEN_SIZE", nHeroInven);
				
				PlayerPanelControl.instance.SetPlayerInfo();
				
				if(ShopInvenExtendCon != null)
				{
					ShopInvenExtendCon.m_bGoInven = true;
					ShopInvenExtendCon.ClickBack();
				}
				else if(InvenWarring != null)
				{
					InvenWarring.GoInven();
				}
			}
			else if(jsonData["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}
			else if(jsonData["result"].ToString() == "-13")
			{
				// 인벤한계 
				Page_StandBy.instance.Hide();
				if(ShopInvenExtendCon != null)
				{
					MaxInvenOverPop.instance.ShowPop(true);
				}
				else if(InvenWarring != null)
				{
					MaxInvenOverPop.instance.ShowPop(false);
				}
			}
			else if(jsonData["result"].ToString() == string.Empty)
			{
				m_bNodata = true;
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
			else if(jsonData["result"].ToString() == "-11")
			{
				Page_StandBy.instance.Hide();
				// 크리스탈 부족 
				m_bShowCrystalBuy = true;
				HidePop();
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
	
	/// <summary>
	/// Runs after the lite login started for result "0" and repeats whichever call m_bNodata
	/// selects.
	/// </summary>
	private void Receive_ResultLiteLogin()
	{
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseDataRE();
		}
	}
	
	private void ClickRetry_FromPopup()
	{
		if(m_bNodata == false)
		{
			CallServer_GoodsUseData();
		}
		else
		{
			CallServer_GoodsUseDataRE();
		}
	}

	/// <summary>
	/// Cancel closes with the current m_bShowCrystalBuy. When that is false, the popup animates out
	/// and control returns to the caller.
	/// </summary>
	private void ClickCancel_FromPopup()
	{
		HidePop();
	}
	
	
}

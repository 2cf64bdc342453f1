/*
 * Confirms and performs a paid mana refill through the server. SetManaRecu fills the text from the
 * "M_REC" good and adds a first line when opened from the party boss panel. After 0.4 seconds, Yes
 * either calls the server when crystals are above zero or asks the caller to show crystal
 * purchase. Failures are handled by a 30 second timeout in Update, an error popup with retry and
 * cancel callbacks, and a lite re-login. Where both are checked, ShopManaRecuCon takes precedence
 * over PartyBossCon.
 */
using UnityEngine;
using LitJson;

public class MenuManaRecuPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
			
		}
		
		// Counts time since StartTimeOut. Once the limit passes without a reply, it stops the
		// timer and shows the retry popup.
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
	
	public ShopManaRecuControl ShopManaRecuCon;
	public PartyBossPanelControl PartyBossCon;
	
	/// <summary>
	/// Shop good looked up by SetManaRecu. Both server calls are skipped while it is null.
	/// </summary>
	private GoodClass MyGood;
	public Obj_Popup mObj_ServerCallErrorPopup;
	public GameObject MainAni;
	
	private bool m_bShowCrystalBuy = false;
	
	// 에러 체크 
	private float m_fStartTimeOutTime = 0;
	private bool m_bStartTimeOutCheck = false;
	private float m_fTimeOutTimeLimit = 30.0f;
	
	/// <summary>
	/// Selects what retries send. False repeats SCall_UseManaCharge, and true sends
	/// SCall_GameItemRE. Timeouts, empty replies and empty result codes set it true.
	/// </summary>
	private bool m_bNodata = false;
	public float WaitUIPosX = 750;
	
	
	public void SetManaRecu()
	{
		m_bShow = true;
		m_bShowCrystalBuy = false;
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		MyGood = ShopManager.instance.GetGoodItem("M_REC");
		if(MyGood == null)
		{
		}
		
		string sss = string.Empty;
		// Only the party boss version gets the extra line, built from text 90090 with the [e]
		// particle chosen by its final consonant.
		if(PartyBossCon != null)
		{
			string sIGoWord1 = CMData.instance.GetText(90090);
			string sIGoWord = CMFunction.IsHangul_Jongsung(sIGoWord1, CMData.instance.GetText(90070), CMData.instance.GetText(90069)) + " ";
			string manaRecu1 = string.Format(CMData.instance.GetText(92014), CMData.instance.GetText(90090));
			sss = manaRecu1.Replace("[e]", sIGoWord) + "\n";
		}
		// MyGood is dereferenced here, so the "M_REC" good must exist in ShopManager.
		Contents.text = sss + string.Format(CMData.instance.GetText(92012), MyGood.m_nGD_Crystal.ToString()) + "\n" + CMData.instance.GetText(92032);
		ContentsBG.text = Contents.text;
	}
	
	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		HidePop();
	}
	
	public void BackManaRecu()
	{
		m_bShow = false;
		Invoke("BackManaRecuStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void BackManaRecuStart()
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
		// A balance above zero only permits the request. The server can still reply -11 and send
		// the player to crystal purchase.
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
	
	private void ShowPop()
	{
		m_bShow = true;
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// In crystal-purchase mode the popup is not moved and only the caller is told. Otherwise it
	/// animates out, and HidePopStart moves it off screen 0.4 seconds later.
	/// </summary>
	private void HidePop()
	{
		m_bShow = false;
		if(m_bShowCrystalBuy == false)
		{
			Invoke("HidePopStart", 0.4f);
			MainAni.animation.Play("DisAppear_scaleMax1.1");
		}
		else
		{
			
			if(ShopManaRecuCon != null)
			{
				ShopManaRecuCon.ShowCrystalPop();
			}
			else if(PartyBossCon != null)
			{
				PartyBossCon.ShowBuyCrystalPop();
			}
		}
	}
	
	private void HidePopStart()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		
		if(m_bShowCrystalBuy == false)
		{
			// Only the shop screen is returned to. For the party boss panel, the popup just moves
			// off screen.
			if(ShopManaRecuCon != null)
			{
				ShopManaRecuCon.ClickBack();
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
			ServerManager.instance.SCall_UseManaCharge(gameObject, "Receive_GoodsResultData");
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
	/// Result "1" stores the new crystal and mana values in the player info and member data, then
	/// refreshes the mana display. "0" logs in again and repeats. "-11" goes to crystal purchase.
	/// Empty or any other result shows the retry popup.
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
				int nMana = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_mana"].ToString().Trim());
				
				Page_StandBy.instance.Hide();
				
				// 변경한다.
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = nCrystal;
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", nCrystal);
				CMData.instance.mPlayerInfo.m_nCurrentMana = nMana;
				CMData.instance.UpdateMember_intValue("CURR_MANA", nMana);
				
				PlayerPanelControl.instance.SetIncMana();
				
				// From the party boss panel, the popup closes through HidePop. It animates out
				// unless m_bShowCrystalBuy was set by an earlier zero-balance or -11 path.
				if(ShopManaRecuCon != null)
				{
					ShopManaRecuCon.ClickBack();
				}
				else if(PartyBossCon != null)
				{
					// 팝업을 닫아준다.
					HidePop();
				}
			}
			else if(jsonData["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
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
	/// Cancel closes through HidePop using the current m_bShowCrystalBuy.
	/// </summary>
	private void ClickCancel_FromPopup()
	{
		HidePop();
	}
	
	
}

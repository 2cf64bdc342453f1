/*
 * Confirmation popup for a crystal charge item looked up by charge number. ShowPop writes the
 * crystal-count message and the price, with a currency suffix chosen by the IAP store state. Yes
 * asks ShopCrystalBuyControl to set up the item, and both buttons close after the 0.4 second
 * animation.
 */
using UnityEngine;
using LitJson;

public class MenuItemBuyPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			
			
		}
	}

	public bool m_bShow = false;

	public GameObject MainAni;
	public UILabel Contents;
	public UILabel ContentsBG;
	public UILabel PriceText;
	public UILabel PriceTextBG;

	public float WaitUIPosX = 750;

	public static MenuItemBuyPop s_instance = null;
	public static MenuItemBuyPop instance
	{
		get
		{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType(typeof(MenuItemBuyPop)) as MenuItemBuyPop;
				if ( null == s_instance )
				{
					Debug.Log("Fail to get MenuItemBuyPop Manager Instance");
				}
			}
			
			return s_instance;
		}
	}

	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void ClickYesBTN()
	{
		// 결재를 진행한다.
		SoundManager.instance.PlaySound("ClickNormal", false);
		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
		
		// SetItemSetting runs at once, while the popup is still animating and before the delayed
		// HidePop.
		ShopCrystalBuyControl.instance.SetItemSetting();
	}

	public void ShowPop(string sChargeNo)
	{
		GameManager.instance.WriteLog("5");
		// An item must exist for sChargeNo, and its m_sPrice must be a plain integer string,
		// because int.Parse throws otherwise.
		ShopClass MyItem = ShopManager.instance.GetShopItem(sChargeNo);
		
		
		string sChargeCrystal = string.Format(CMData.instance.GetText(90107), MyItem.m_nCrystalCount.ToString());
		string sIGoWord = CMData.instance.GetText(90048) + " " + sChargeCrystal;
		// The particle is chosen by whether the last syllable of the combined crystal word has a
		// final consonant, and it replaces [r] in the message.
		string sIGoWord1 = CMFunction.IsHangul_Jongsung(sIGoWord, CMData.instance.GetText(90072), CMData.instance.GetText(90071)) + " ";
		string sCrystal = string.Format(CMData.instance.GetText(92015), sIGoWord);
		
		Contents.text = sCrystal.Replace("[r]", sIGoWord1);
		ContentsBG.text = sCrystal.Replace("[r]", sIGoWord1);

		int nPrice = int.Parse(MyItem.m_sPrice);
		
		string ssTT = string.Empty;
		// The DCN branch and the default both use text 92291; only CHA91 uses 92290.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			ssTT = CMData.instance.GetText(92290);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{
			ssTT = CMData.instance.GetText(92291);
		}
		else
		{
			ssTT = CMData.instance.GetText(92291);
		}
		
		PriceText.text = GameManager.instance.GetNumToString(nPrice) + ssTT;
		PriceTextBG.text = PriceText.text;
		
		m_bShow = true;
		transform.position = new Vector3(0.0f, transform.position.y, transform.position.z);
		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public void HidePop()
	{
		m_bShow = false;
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
}

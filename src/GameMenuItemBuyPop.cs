/*
 * Confirmation popup for buying a shop crystal item. ShowPop looks up the item by charge number,
 * builds the message and a price with a currency suffix, then activates the popup and slides it to
 * x 0. Yes and No both play the disappear clip and hide the popup 0.4 s later. Yes also calls
 * GameCrystalShopCon.SetItemSetting right away, without waiting for the hide.
 */
using UnityEngine;
using System;

public class GameMenuItemBuyPop : MonoBehaviour
{
	public bool		m_bShow = false;

	public GameObject	 	 MainAni;
	
	public UILabel 				Contents;
	public UILabel 				ContentsBG;

	public GameCrystalShopPop 	GameCrystalShopCon;

	public UILabel 				PriceText;
	public UILabel 				PriceTextBG;

	//화면 밖 UI 좌표
	public float			WaitUIPosX = 750;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if( Input.GetKeyDown(KeyCode.Escape) == true )
		{
		}
	}
	
	public void ClickNoBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
	}
	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		Invoke("HidePop", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");	
		GameCrystalShopCon.SetItemSetting();
	}

	/// <summary>
	/// sChargeNo must match a shop item: the lookup result's fields are read with no null check, so
	/// a null return throws here.
	/// </summary>
	public void ShowPop( string sChargeNo )
	{
		ShopClass shop = ShopManager.instance.GetShopItem(sChargeNo);

		string strCrystal = string.Format(CMData.instance.GetText(90107), shop.m_nCrystalCount.ToString());
		string strCrystalName = CMData.instance.GetText(90048) + " " + strCrystal;

		string strHave = "";
		// IsHangul_Jongsung receives the crystal name plus texts 90072 and 90071 and returns one
		// of them; with a trailing space added, that result replaces the "[r]" marker in the
		// message.
		string strJongsung = CMFunction.IsHangul_Jongsung(strCrystalName, CMData.instance.GetText(90072), CMData.instance.GetText(90071));
		strHave = strJongsung + " ";

		string strContents = string.Format(CMData.instance.GetText(92015), strCrystalName);
		
		Contents.text = strContents.Replace("[r]", strHave);
		ContentsBG.text = strContents.Replace("[r]", strHave);

		// m_sPrice must be a plain integer string; int.Parse throws FormatException on anything
		// else, such as "1,000".
		int price = int.Parse(shop.m_sPrice);
		string strWon = string.Empty;
		// Only CHA91 uses text 92290; DCN and every other state use 92291.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			strWon = CMData.instance.GetText(92290);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{
			strWon = CMData.instance.GetText(92291);
		}
		else
		{
			strWon = CMData.instance.GetText(92291);
		}

		PriceText.text = GameManager.instance.GetNumToString(price) + strWon;
		PriceTextBG.text = PriceText.text;

		m_bShow = true;
		this.gameObject.SetActiveRecursively(true);
		transform.position = new Vector3(0, transform.position.y, transform.position.z);		
		MainAni.animation.Play("Appear_scaleMax1.1");
	}

	public void HidePop()
	{
		m_bShow = false;
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
		gameObject.SetActiveRecursively(false);
	}
}

/*
 * Asks whether to go buy crystals and is shared by several screens. The answer goes to whichever
 * caller reference is set. Yes and No both wait 0.4 seconds for the close animation before acting.
 */
using UnityEngine;

public class MenuCrystalBuyPop : MonoBehaviour 
{

	void Start () 
	{
	}
	
	void Update () 
	{
	}

	public UILabel YesBTN;
	public UILabel NoBTN;
	public UILabel Contents;
	public UILabel ContentsBG;
	
	public ShopInvenExtendControl ShopInvenExtendCon;
	public ShopManaRecuControl ShopManaRecuCon;
	public InventoryWarringPop InvenWarring;
	public PartyBossPanelControl PartyBossCon;

	public GameObject MainAni;
	
	public bool m_bShow = false;
	
	/// <summary>
	/// Hidden X position. HidePop sets it on the world position, not the local one.
	/// </summary>
	public float WaitUIPosX = 750;
	
	public void ClickNoBTN()
	{
		m_bShow = false;
		SoundManager.instance.PlaySound("ClickNormal", false);

		Invoke("ClickNoStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	public void BackCrystal()
	{
		m_bShow = false;
		Invoke("BackCrystalStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void BackCrystalStart()
	{
		HidePop();
	}
	
	private void ClickNoStart()
	{
	
		// Only the first non-null reference in this order is notified: shop inventory extend, shop
		// mana recovery, inventory warning, then party boss.
		if(ShopInvenExtendCon != null)
		{
			ShopInvenExtendCon.ClickBack();
		}
		else if(ShopManaRecuCon != null)
		{
			ShopManaRecuCon.ClickBack();
		}
		else if(InvenWarring != null)
		{
			InvenWarring.SetInventoryWarring();
		}
		else if(PartyBossCon != null)
		{
			PartyBossCon.ClickBack();
		}
	
	}

	
	public void ClickYesBTN()
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		Invoke("ClickYesStart", 0.4f);
		MainAni.animation.Play("DisAppear_scaleMax1.1");
	}
	
	/// <summary>
	/// Yes sets the caller's m_bGoBuyCrystal before ClickBack so the caller can go on to crystal
	/// purchase. Only the party boss branch moves this popup off screen itself.
	/// </summary>
	private void ClickYesStart()
	{
		if(ShopInvenExtendCon != null)
		{
			ShopInvenExtendCon.m_bGoBuyCrystal = true;
			ShopInvenExtendCon.ClickBack();
		}
		else if(ShopManaRecuCon != null)
		{
			ShopManaRecuCon.m_bGoBuyCrystal = true;
			ShopManaRecuCon.ClickBack();
		}
		else if(InvenWarring != null)
		{
			InvenWarring.GoBuyCrystal();
		}
		else if(PartyBossCon != null)
		{
			HidePop();
			PartyBossCon.m_bGoBuyCrystal = true;
			PartyBossCon.ClickBack();
		}
	}
	
	public void ShowPop()
	{
		m_bShow = true;
			
		MainAni.animation.Play("Appear_scaleMax1.1");
		
		string sIGoWord = CMData.instance.GetText(90048);
		
		// Both particles are chosen by whether the last Hangul syllable of the word has a final
		// consonant. They replace the [e] and [r] placeholders in the two formatted lines.
		string sIGoWord_e = CMFunction.IsHangul_Jongsung(sIGoWord, CMData.instance.GetText(90070), CMData.instance.GetText(90069)) + " ";
		
		string sCrystal = string.Format(CMData.instance.GetText(92014), sIGoWord);
		
		string sCrystal_r = CMFunction.IsHangul_Jongsung(sIGoWord, CMData.instance.GetText(90072), CMData.instance.GetText(90071)) + " ";
		
		sCrystal = sCrystal.Replace("[e]", sIGoWord_e);
		
		string sCrystal1GO = string.Format(CMData.instance.GetText(92015), sIGoWord);
		sCrystal1GO = sCrystal1GO.Replace("[r]", sCrystal_r);
		
		Contents.text = sCrystal + "\n" + sCrystal1GO;
		ContentsBG.text = Contents.text;
	}
	
	private void HidePop()
	{
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);
	}
}

/*
 * Shows a message about lacking crystals with a Yes and a No button. Start builds the two-line
 * message once by inserting the text 90048 into two format texts. It fills the [e] and [r]
 * placeholders with a particle that IsHangul_Jongsung chooses from two given texts depending on
 * that word. Yes opens the crystal purchase popup, while No returns to the continue menu and hides
 * this popup.
 */
using UnityEngine;

public class GameCrystalPop : MonoBehaviour 
{

	public UISprite LockScreen;
	
	public UILabel Contents;
	public UILabel ContentsBG;
	
	public GameObject	MainAni;
	
	// Use this for initialization
	void Start() 
	{
		LockScreen.alpha = 0.5f;
		
		string sParam			= CMData.instance.GetText( 90048 );
		// Picks one of the two given particle texts for sParam and adds a trailing space before it
		// replaces [e] below.
		string sParam1			= CMFunction.IsHangul_Jongsung( sParam, CMData.instance.GetText( 90070 ), CMData.instance.GetText( 90069 ) )+" ";
		string sText1			= string.Format( CMData.instance.GetText( 92014 ), sParam );
		
		string sParam2			= CMFunction.IsHangul_Jongsung( sParam, CMData.instance.GetText( 90072 ), CMData.instance.GetText( 90071 ) )+" ";
		string sText2			= string.Format( CMData.instance.GetText( 92015 ), sParam );
		Contents.text = sText1.Replace("[e]", sParam1)+"\n"+ sText2.Replace("[r]", sParam2);
		ContentsBG.text = Contents.text;
	}	
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void ClickYesBTN( GameObject obj )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		GameUIManager.instance.ShowCrystalBuyPop();
	}
	
	public void ClickNoBTN( GameObject obj )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		// The continue menu is shown first, then this popup is hidden.
		GameUIManager.instance.ShowContinueMenu();
		GameUIManager.instance.HideCrysalPop();
	}
}

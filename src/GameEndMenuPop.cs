/*
 * Shows an end-of-game prompt over a half-transparent lock screen with two CMData texts; yes
 * quick-starts a game with "L" and no opens the continue menu.
 */
using UnityEngine;

public class GameEndMenuPop : MonoBehaviour {
	public UISprite		LockScreen;
	public UILabel		StageInfo,Contents;
	public UILabel		StageInfoBG,ContentsBG;
	public GameObject	MainAni;

	// Use this for initialization
	void Start () {
		LockScreen.alpha		= 0.5f;
		
		Contents.text	= CMData.instance.GetText(92007) + "\n" + CMData.instance.GetText(92008);
		ContentsBG.text 		= Contents.text;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ClickYesBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		
		GameUIManager.instance.QuickGame("L");
	}
	
	public void ClickNoBTN(GameObject obj)
	{
        SoundManager.instance.PlaySound("ClickNormal", false);
		
		GameUIManager.instance.ShowContinueMenu();
	}
}

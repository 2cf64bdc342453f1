/*
 * Confirmation popup with a title and message. Show fills them either for PVP or for the current
 * dungeon stage, and plays the appear clip. Yes passes "C" to GameUIManager.QuickGame; No plays
 * the disappear clip and returns to the main menu.
 */
using UnityEngine;

public class GameQuickMenuPop : MonoBehaviour {

	public UISprite LockScreen;

	public UILabel StageInfo;
	public UILabel Contents;

	public UILabel StageInfoBG;
	public UILabel ContentsBG;

	public	GameObject	 MainAni;
		
	// Use this for initialization
	void Start (){
		LockScreen.alpha = 0.5f;
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	public void Show()
	{
		if(GameManager.instance.m_bPVPMode == true)
		{
			StageInfo.text = CMData.instance.GetText(100408);
			StageInfoBG.text = StageInfo.text;
	
			Contents.text = CMData.instance.GetText(100418);
			ContentsBG.text = Contents.text;
		}
		else
		{
			// The title reuses the stage text already shown on the dungeon's menu area, prefixed
			// with "Stage ".
			StageInfo.text = "Stage " + mg_dungeon.instance.MenuAreaCon.StageText.text;
			StageInfoBG.text = StageInfo.text;

			Contents.text = CMData.instance.GetText(92007) + "\n" + CMData.instance.GetText(92008);
			ContentsBG.text = Contents.text;
		}

		MainAni.animation.Play("Appear_scaleMax1.1");
	}
	
	public void ClickYesBTN(GameObject obj)
	{		
		SoundManager.instance.PlaySound("ClickNormal");

		// This path neither animates the popup out nor moves it; control passes straight to
		// QuickGame.
		GameUIManager.instance.QuickGame("C");
	}
	
	public void ClickNoBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal");

		MainAni.animation.Play("DisAppear_scaleMax1.1");	
		GameUIManager.instance.BackMainMenu();
	}
}

/*
 * Stage clear popup that shows one randomly picked message in both labels, plays voice clip
 * voice016, and sends its single button to GameUIManager.QuickGameResult.
 */
using UnityEngine;
using System;

public class GameStageClearPop : MonoBehaviour {
	
	public UISprite LockScreen;
	
	public UILabel Contents;
	public UILabel ContentsBG;

	public	GameObject	MainAni;

	// Use this for initialization
	void Start (){
		LockScreen.alpha = 0;
	}
	
	// Update is called once per frame
	void Update (){
	}

	public void ClickYesBTN(GameObject obj)
	{		
		SoundManager.instance.PlaySound("ClickNormal");
		
		GameUIManager.instance.QuickGameResult();
	}

	public void SetStageClearPop()
	{
		// The integer form of Random.Range excludes its upper bound, so the text id is one of the
		// 30 values from 92240 to 92269.
		int nRamdom = UnityEngine.Random.Range(92240, 92270);
		Contents.text = CMData.instance.GetText(nRamdom);
		ContentsBG.text = Contents.text;
		string strVoice = "voice016";
		VoiceManager.instance.PlaySound(strVoice);
	}
}

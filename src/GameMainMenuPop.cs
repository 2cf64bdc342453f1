/*
 * Drives an in-game options menu with four on/off pairs (background music, sound effects, auto
 * skill, help) plus Continue and Quick buttons. SettingOption reads the current values from
 * SoundManager, GameManager and CMDefineData, paints the labels and sprites from them, and clears
 * m_bChangeOption. Each click handler writes its new value straight into that shared state,
 * repaints its own pair and sets the flag. ClickContinueBTN and ClickQuickBTB save through
 * dbAccess.UpdateOption only when the flag is set. Only SettingOption clears the flag, so a menu
 * opened without calling it keeps a true flag from earlier.
 */
using UnityEngine;

public class GameMainMenuPop : MonoBehaviour {

	public UISprite LockScreen;

	public UILabel StageInfo;
	public UILabel AutoSkilltext;
	public UILabel AutoSkillOntext;
	public UILabel AutoSkillOfftext;
	public UILabel BGtext;
	public UILabel BGOntext;
	public UILabel BGOfftext;
	public UILabel Effecttext;
	public UILabel EffectOntext;
	public UILabel EffectOfftext;

	public UILabel StageInfoBG;
	public UILabel AutoSkilltextBG;
	public UILabel AutoSkillOntextBG;
	public UILabel AutoSkillOfftextBG;
	public UILabel BGtextBG;
	public UILabel BGOntextBG;
	public UILabel BGOfftextBG;
	public UILabel EffecttextBG;
	public UILabel EffectOntextBG;
	public UILabel EffectOfftextBG;

	public UISprite BG_ON_BTN;
	public UISprite BG_OFF_BTN;
	public UISprite Effect_ON_BTN;
	public UISprite Effect_OFF_BTN;
	public UISprite AutoSkill_ON_BTN;
	public UISprite AutoSkill_OFF_BTN;

	public UILabel Helptext;
	public UILabel HelpOntext;
	public UILabel HelpOfftext;

	public UILabel HelptextBG;
	public UILabel HelpOntextBG;
	public UILabel HelpOfftextBG;

	public UISprite Help_ON_BTN;
	public UISprite Help_OFF_BTN;
	
	public UILabel QuickBTNText;
	public UILabel QuickBTNTextBG;

	public	GameObject	 MainAni;

	/// <summary>
	/// Set by every toggle handler and cleared only in SettingOption; while true, leaving through
	/// Continue or Quick writes the options to storage.
	/// </summary>
	private bool m_bChangeOption = false;

	// Use this for initialization
	void Awake () {
	}

	void Start () {
		// The lock sprite starts at half opacity.
		LockScreen.alpha = 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Call when the menu opens. In the on state the ON label is white, the OFF label gets the
	/// other tint, the ON button uses the popup_btn_off sprite and the OFF button uses
	/// popup_btn_on. The off state swaps all four of these.
	/// </summary>
	public void SettingOption()
	{		

		if(GameManager.instance.m_bPVPMode == true)
		{
			QuickBTNText.text = CMData.instance.GetText(100419);
		}
		else
		{
			QuickBTNText.text = CMData.instance.GetText(91022);
		}
		// The BG label mirrors whichever caption the PVP check chose.
		QuickBTNTextBG.text = QuickBTNText.text;

		// Clearing the flag here means a freshly opened menu has nothing to save until a toggle is
		// clicked.
		m_bChangeOption = false;

		if(SoundManager.instance.m_bPlaySoundBG == true)
		{
			BGOntext.color = new Color(1f,1f,1f,1f);
			BGOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			BG_ON_BTN.spriteName = "popup_btn_off";
			BG_OFF_BTN.spriteName = "popup_btn_on";
		}
		else
		{
			BGOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			BGOfftext.color = new Color(1f,1f,1f,1f);
			BG_ON_BTN.spriteName = "popup_btn_on";
			BG_OFF_BTN.spriteName = "popup_btn_off";
		}

		if(SoundManager.instance.m_bPlaySoundEffect == true)
		{
			EffectOntext.color = new Color(1f,1f,1f,1f);
			EffectOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			Effect_ON_BTN.spriteName = "popup_btn_off";
			Effect_OFF_BTN.spriteName = "popup_btn_on";
		}
		else
		{
			EffectOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			EffectOfftext.color = new Color(1f,1f,1f,1f);
			Effect_ON_BTN.spriteName = "popup_btn_on";
			Effect_OFF_BTN.spriteName = "popup_btn_off";
		}

		if(GameManager.instance.m_bAutoSkill == true)
		{
			AutoSkillOntext.color = new Color(1f,1f,1f,1f);
			AutoSkillOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			AutoSkill_ON_BTN.spriteName = "popup_btn_off";
			AutoSkill_OFF_BTN.spriteName = "popup_btn_on";
		}
		else
		{
			AutoSkillOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			AutoSkillOfftext.color = new Color(1f,1f,1f,1f);
			AutoSkill_ON_BTN.spriteName = "popup_btn_on";
			AutoSkill_OFF_BTN.spriteName = "popup_btn_off";
		}		

		// Help is stored as the string "Y"; any other value, including "N" or null, paints the off
		// state.
		if(CMDefineData.OPT_Menu_tuto == "Y")
		{
			HelpOntext.color = new Color(1f,1f,1f,1f);
			HelpOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			Help_ON_BTN.spriteName = "popup_btn_off";
			Help_OFF_BTN.spriteName = "popup_btn_on";
		}
		else
		{
			HelpOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
			HelpOfftext.color = new Color(1f,1f,1f,1f);
			Help_ON_BTN.spriteName = "popup_btn_on";
			Help_OFF_BTN.spriteName = "popup_btn_off";
		}		
	}

	public void ClickContinueBTN(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal");
		
		// Options are written only when something was toggled since SettingOption; the menu is
		// hidden either way.
		if(m_bChangeOption == true)
		{
			dbAccess dbAccessCon = dbAccess.instance;
			dbAccessCon.UpdateOption();
		}
		
		GameUIManager.instance.HideMainMenu();
	}

	public void ClickQuickBTB(GameObject obj)
	{
		SoundManager.instance.PlaySound("ClickNormal");
		
		// Same save rule as Continue, but this opens the quick popup instead of hiding the menu.
		if(m_bChangeOption == true)
		{
			dbAccess dbAccessCon = dbAccess.instance;
			dbAccessCon.UpdateOption();
		}
		
		GameUIManager.instance.ShowQuickPop();
	}

	/// <summary>
	/// Turns music on and starts the track that fits the stage. Example: stage 10 of a max of 10
	/// plays bg_boss, while stage 3 of 10 plays bgm_battle.
	/// </summary>
	public void ClickBGON()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		BGOntext.color = new Color(1f,1f,1f,1f);
		BGOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		BG_ON_BTN.spriteName = "popup_btn_off";
		BG_OFF_BTN.spriteName = "popup_btn_on";
		SoundManager.instance.m_bPlaySoundBG = true;

		//Boss Stage
		if(mg_dungeon.instance.NowStageNum == mg_dungeon.instance.MaxStageNum)
		{
			SoundManager.instance.PlayBGSound("bg_boss", true);
		}
		else
		{
			SoundManager.instance.PlayBGSound("bgm_battle", true);
		}	

		m_bChangeOption = true;
	}

	/// <summary>
	/// Mirrors ClickBGON: the same stage comparison picks which track name is passed to
	/// StopBGSound.
	/// </summary>
	public void ClickBGOFF()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		BGOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		BGOfftext.color = new Color(1f,1f,1f,1f);
		BG_ON_BTN.spriteName = "popup_btn_on";
		BG_OFF_BTN.spriteName = "popup_btn_off";
		SoundManager.instance.m_bPlaySoundBG = false;

		//Boss Stage
		if(mg_dungeon.instance.NowStageNum == mg_dungeon.instance.MaxStageNum)
		{
			SoundManager.instance.StopBGSound("bg_boss");
		}
		else
		{
			SoundManager.instance.StopBGSound("bgm_battle");
		}		

		m_bChangeOption = true;
	}

	/// <summary>
	/// The click sound here is played after m_bPlaySoundEffect has already been set to true.
	/// </summary>
	public void ClickEffectON()
	{
		EffectOntext.color = new Color(1f,1f,1f,1f);
		EffectOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		Effect_ON_BTN.spriteName = "popup_btn_off";
		Effect_OFF_BTN.spriteName = "popup_btn_on";
		SoundManager.instance.m_bPlaySoundEffect = true;
		SoundManager.instance.PlaySound("ClickNormal");

		m_bChangeOption = true;
	}

	/// <summary>
	/// This handler plays no click sound.
	/// </summary>
	public void ClickEffectOFF()
	{
		EffectOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		EffectOfftext.color = new Color(1f,1f,1f,1f);
		Effect_ON_BTN.spriteName = "popup_btn_on";
		Effect_OFF_BTN.spriteName = "popup_btn_off";
		SoundManager.instance.m_bPlaySoundEffect = false;

		m_bChangeOption = true;
	}

	/// <summary>
	/// Writes the shared GameManager.m_bAutoSkill at once; storing it waits for the Continue or
	/// Quick path.
	/// </summary>
	public void ClickAutoSkillON()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		AutoSkillOntext.color = new Color(1f,1f,1f,1f);
		AutoSkillOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		AutoSkill_ON_BTN.spriteName = "popup_btn_off";
		AutoSkill_OFF_BTN.spriteName = "popup_btn_on";
		GameManager.instance.m_bAutoSkill = true;

		m_bChangeOption = true;
	}

	public void ClickAutoSkillOFF()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		AutoSkillOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		AutoSkillOfftext.color = new Color(1f,1f,1f,1f);
		AutoSkill_ON_BTN.spriteName = "popup_btn_on";
		AutoSkill_OFF_BTN.spriteName = "popup_btn_off";
		GameManager.instance.m_bAutoSkill = false;

		m_bChangeOption = true;
	}

	/// <summary>
	/// Writes "Y" into the static CMDefineData.OPT_Menu_tuto, the same value SettingOption reads
	/// when painting.
	/// </summary>
	public void ClickHelpON()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		HelpOntext.color = new Color(1f,1f,1f,1f);
		HelpOfftext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		Help_ON_BTN.spriteName = "popup_btn_off";
		Help_OFF_BTN.spriteName = "popup_btn_on";
		CMDefineData.OPT_Menu_tuto = "Y";

		m_bChangeOption = true;
	}

	/// <summary>
	/// Writes "N"; SettingOption treats any value other than "Y" as off.
	/// </summary>
	public void ClickHelpOFF()
	{
		SoundManager.instance.PlaySound("ClickNormal");

		HelpOntext.color = new Color(0.537254901961f,0.576470588235f,0.615686274510f,1f);
		HelpOfftext.color = new Color(1f,1f,1f,1f);
		Help_ON_BTN.spriteName = "popup_btn_on";
		Help_OFF_BTN.spriteName = "popup_btn_off";
		CMDefineData.OPT_Menu_tuto = "N";

		m_bChangeOption = true;
	}
}

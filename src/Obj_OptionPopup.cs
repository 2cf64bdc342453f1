/*
 * Settings popup for background music, effect sound, auto skill and help. ShowOptionPopup takes a
 * snapshot of the current values and lights the matching side of each on/off pair. Every toggle
 * click writes its setting straight into SoundManager, GameManager or CMDefineData, so changes act
 * while the popup is open. ClickOk saves the options through dbAccess and ClickCancel writes the
 * snapshot back. Both then play the disappear animation, whose end sends the chosen callback name
 * to the target.
 */
using UnityEngine;

public class Obj_OptionPopup : MonoBehaviour
{
	public Controller_Button				mbtn_BGM_on;
	public Controller_Button				mbtn_BGM_off;
	
	public Controller_Button				mbtn_EffectM_on;
	public Controller_Button				mbtn_EffectM_off;
	
	public Controller_Button				mbtn_AutoSkill_on;
	public Controller_Button				mbtn_AutoSkill_off;	
	
	public Controller_Button				mbtn_Help_on;
	public Controller_Button				mbtn_Help_off;	
	
	public Controller_DisAppearAni			mObjParant_AppearAni;
	
	private GameObject						mFunctionTarget;
	private string							mFunctionName_Ok;
	private string							mFunctionName_Cancel;
	
	/// <summary>
	/// Values at the moment the popup opened, written only by ShowOptionPopup; ClickCancel restores
	/// the settings from them.
	/// </summary>
	private bool							mStatus_BGM;
	private bool							mStatus_Effect;
	private bool							mStatus_Skill;
	private bool							mStatus_Help;

	private string							mReturnFunctionName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowOptionPopup( GameObject ftarget, string fname_clickok, string fname_clickcancel )
	{
		gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);

		mFunctionTarget = ftarget;
		mFunctionName_Ok = fname_clickok;
		mFunctionName_Cancel = fname_clickcancel;

		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");

		mStatus_BGM = SoundManager.instance.m_bPlaySoundBG;
		mStatus_Effect = SoundManager.instance.m_bPlaySoundEffect;
		mStatus_Skill = GameManager.instance.m_bAutoSkill;
		// Only the exact string "Y" counts as on; any other value reads as off.
		mStatus_Help = CMDefineData.OPT_Menu_tuto == "Y" ? true : false;

		// Each pair calls SetActive on one side and Init on the other, so the two sides of a pair
		// never both get SetActive.
		if( mStatus_BGM )
		{
			mbtn_BGM_on.SetActive();
			mbtn_BGM_off.Init();
		}
		else
		{
			mbtn_BGM_on.Init();
			mbtn_BGM_off.SetActive();
		}
		
		if( mStatus_Effect )
		{
			mbtn_EffectM_on.SetActive();
			mbtn_EffectM_off.Init();
		}
		else
		{
			mbtn_EffectM_on.Init();
			mbtn_EffectM_off.SetActive();
		}
		
		if( mStatus_Skill )
		{
			mbtn_AutoSkill_on.SetActive();
			mbtn_AutoSkill_off.Init();
		}
		else
		{
			mbtn_AutoSkill_on.Init();
			mbtn_AutoSkill_off.SetActive();
		}
	}
	
	/// <summary>
	/// Closes without a callback, because clearing the target makes DisAppearAni_end skip
	/// SendMessage. Stopping the running animation first lets the disappear animation start even
	/// while the appear animation is still playing.
	/// </summary>
	public void HideOptionPopup()
	{
		mFunctionTarget = null;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Stop();
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickBGM_On( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_BGM_on.SetActive();
		mbtn_BGM_off.Init();
		
		SoundManager.instance.m_bPlaySoundBG = true;
		// The flag is updated first, so ReservePlaySound_BGM starts or stops the lobby music
		// immediately to match.
		ReservePlaySound_BGM();
	}
	
	private void ClickBGM_Off( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_BGM_on.Init();
		mbtn_BGM_off.SetActive();		
	
		SoundManager.instance.m_bPlaySoundBG = false;
		ReservePlaySound_BGM();
	}
	
	private void ClickEffectM_On( string param )
	{
		// Unlike the other toggles, the effect flag is written before the click sound is played.
		SoundManager.instance.m_bPlaySoundEffect = true;
		
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_EffectM_on.SetActive();
		mbtn_EffectM_off.Init();
	}
	
	private void ClickEffectM_Off( string param )
	{
		SoundManager.instance.m_bPlaySoundEffect = false;
		
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_EffectM_on.Init();
		mbtn_EffectM_off.SetActive();		
	}
	
	private void ClickAutoSkill_On( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_AutoSkill_on.SetActive();
		mbtn_AutoSkill_off.Init();
		
		GameManager.instance.m_bAutoSkill = true;
	}
	
	private void ClickAutoSkill_Off( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_AutoSkill_on.Init();
		mbtn_AutoSkill_off.SetActive();		

		GameManager.instance.m_bAutoSkill = false;
	}

	private void ClickHelp_On( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_Help_on.SetActive();
		mbtn_Help_off.Init();
		
		CMDefineData.OPT_Menu_tuto = "Y";
	}
	
	private void ClickHelp_Off( string param )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mbtn_Help_on.Init();
		mbtn_Help_off.SetActive();		
	
		CMDefineData.OPT_Menu_tuto = "N";
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		// The settings are already live from the toggle clicks; OK only saves them and selects the
		// OK callback.
		dbAccess.instance.UpdateOption();
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		mReturnFunctionName = mFunctionName_Ok;
	}
	
	private void ClickCancel()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		SoundManager.instance.m_bPlaySoundBG = mStatus_BGM;
		SoundManager.instance.m_bPlaySoundEffect = mStatus_Effect;
		
		GameManager.instance.m_bAutoSkill = mStatus_Skill;
		
		// Help is written back as "Y" or "N" from the snapshot, so a value other than these two
		// when the popup opened comes back as "N".
		if( mStatus_Help )
		{
			CMDefineData.OPT_Menu_tuto = "Y";
		}
		else
		{
			CMDefineData.OPT_Menu_tuto = "N";
		}
		
		// Plays or stops the lobby music to match the restored BGM flag.
		ReservePlaySound_BGM();
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		mReturnFunctionName = mFunctionName_Cancel;
	}
	
	private void ReservePlaySound_BGM()
	{
		if( SoundManager.instance.m_bPlaySoundBG )
		{
			SoundManager.instance.PlayBGSound( "bgm_lobby", true );
		}
		else
		{
			SoundManager.instance.StopBGSound( "bgm_lobby" );
		}
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		
		// Sends no argument; the name is whichever of OK or Cancel was clicked.
		if( mFunctionTarget != null && mReturnFunctionName != string.Empty )
		{
			mFunctionTarget.SendMessage( mReturnFunctionName );
		}
	}
}

/*
 * Shows the level-up result panel. SetLeveUp copies any larger mana or friend limits from
 * ResultDataManager into CMData, shows the matching labels, moves the panel to x 0 and plays the
 * level-up animation. Update waits for that animation to finish, then SetMana fills mana to max,
 * tweens the gauge full and tells PlayerPanelControl. While the gauge grows, Update reads its
 * scale back into the mana label and calls PlayerPanelControl.SetPlayerInfo once it reaches max.
 * HideLeveUp moves the panel back to WaitUIPosX.
 */
using UnityEngine;

public class ResultLevelUpControl : MonoBehaviour
{
	public UILabel Text_ManaRecup ;
	public UILabel Text_Friend ;
	public UILabel Text_ManaValue ;

    public UILabel Text_ManaRecupBG ;
	public UILabel Text_FriendBG ;
	public UILabel Text_ManaValueBG ;
	
	public UISlicedSprite GageBar ;
	public GameObject LevelUpAniOBJ ;
	
	/// <summary>
	/// X position the panel goes to when hidden.
	/// </summary>
	public float WaitUIPosX = 900 ;	
	/// <summary>
	/// Gauge x scale that stands for full mana.
	/// </summary>
	public float GageBarMax = 448 ;
	
	bool m_bAni = false ;
	
	int m_nCurrMana ;
	int m_nMaxMana ;
	
	bool m_bManaAni = false ;
	
	float m_fMoveGage = 0 ;
	bool m_bStopSound = false ;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// m_bAni stays set from SetLeveUp until the animation stops playing, and SetMana runs only
		// then.
		if(m_bAni == true) 
		{
			if(LevelUpAniOBJ.animation.isPlaying == false) 
			{
				SetMana() ;
				LevelUpAniOBJ.SetActiveRecursively(false) ;
				
				m_bAni = false ;
			}
		}
		
		if(m_bManaAni == true) 
		{
			// Turns gauge width back into mana. Example: GageBarMax 448, scale 224 and max 60 give
			// 30.
			float result = (GageBar.gameObject.transform.localScale.x / GageBarMax) * m_nMaxMana ;
			
			// When the tween reaches full width, the final text is shown and the status panel is
			// redrawn once, from the mana that SetMana already set to max.
			if(result < m_nMaxMana)
			{
				Text_ManaValue.text =((int)result).ToString() + " / " + m_nMaxMana.ToString() ;
				Text_ManaValueBG.text = Text_ManaValue.text ;				
			}
			else
			{
				Text_ManaValue.text = m_nMaxMana.ToString() + " / " + m_nMaxMana.ToString() ;
				Text_ManaValueBG.text = Text_ManaValue.text ;
				
				PlayerPanelControl.instance.SetPlayerInfo() ;
				
				m_bManaAni = false ;
			}
		}

        if (m_bStopSound == true)
        {
            if (GageBar.gameObject.transform.localScale.x >= m_fMoveGage)
			{
				m_bStopSound = false ;
			}
		}
	}
	
	public void SetLeveUp()
	{
		
		Text_ManaRecup.gameObject.SetActiveRecursively(false) ;
		Text_ManaRecupBG.gameObject.SetActiveRecursively(false) ;
		
		// Each limit label is shown only when the result raises it; the CMData limit is then set
		// to the result value.
		if( CMData.instance.mPlayerInfo.m_nMaxMana < ResultDataManager.instance.m_ResultData.m_nFinalMaxMana)
		{
			Text_ManaRecup.gameObject.SetActiveRecursively(true) ;
			Text_ManaRecupBG.gameObject.SetActiveRecursively(true) ;
			
			int nIncMana = ResultDataManager.instance.m_ResultData.m_nFinalMaxMana - CMData.instance.mPlayerInfo.m_nMaxMana ;
			CMData.instance.mPlayerInfo.m_nMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana + nIncMana ;
			
			// Text ids 92010 and 92011 are format strings that take the increase as their only
			// argument.
			Text_ManaRecup.text = string.Format(CMData.instance.GetText(92010), nIncMana.ToString()) ;
			Text_ManaRecupBG.text = Text_ManaRecup.text ;
		}
		
		Text_Friend.gameObject.SetActiveRecursively(false) ;
		Text_FriendBG.gameObject.SetActiveRecursively(false) ;
		
		if(CMData.instance.mPlayerInfo.m_nMaxFriendInven < ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount)
		{
			Text_Friend.gameObject.SetActiveRecursively(true) ;
			Text_FriendBG.gameObject.SetActiveRecursively(true) ;
			
			int nIncFrd = ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount - CMData.instance.mPlayerInfo.m_nMaxFriendInven ;
			CMData.instance.mPlayerInfo.m_nMaxFriendInven = CMData.instance.mPlayerInfo.m_nMaxFriendInven + nIncFrd ;
			
			Text_Friend.text = string.Format(CMData.instance.GetText(92011), nIncFrd.ToString()) ;
			Text_FriendBG.text = Text_Friend.text ;
			
		}
		
		transform.position = new Vector3(0, transform.position.y, transform.position.z) ;
		LevelUpAniOBJ.SetActiveRecursively(true) ;
		
		LevelUpAniOBJ.animation.Stop();
		LevelUpAniOBJ.animation.Play();
		
		m_bAni = true ;
		
		m_nCurrMana = CMData.instance.mPlayerInfo.m_nCurrentMana ;
		m_nMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana ;

		// The gauge starts at the old mana against the new max, so the fill that follows shows the
		// whole regain.
		float result = ((float)m_nCurrMana / (float)m_nMaxMana) * GageBarMax ;
				
		GageBar.gameObject.transform.localScale = new Vector3(result, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z ) ;
		
		Text_ManaValue.text = m_nCurrMana.ToString() + " / " + m_nMaxMana.ToString() ;
		Text_ManaValueBG.text = Text_ManaValue.text ;
	}
	
	public void HideLeveUp()
	{		
		transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z) ;
	}
	
	/// <summary>
	/// Runs once the level-up animation ends. It sets mana to max in CMData, so a later
	/// SetPlayerInfo shows a full pool.
	/// </summary>
	void SetMana()
	{
		// With nonzero max mana this is GageBarMax, a full gauge.
		float result = ((float)m_nMaxMana / (float)m_nMaxMana) * GageBarMax ;
		
		m_fMoveGage = result ;
		
		iTween.ScaleTo(GageBar.gameObject, iTween.Hash("scale", new Vector3(m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z), "time", .7f,"easetype", iTween.EaseType.easeInSine));
				
		PlayerPanelControl.instance.SetIncMana() ;
		
		CMData.instance.mPlayerInfo.m_nCurrentMana = CMData.instance.mPlayerInfo.m_nMaxMana ;
		
		m_bManaAni = true ;
		
		SoundManager.instance.PlaySound("Chr_purchase", false);
		
		m_bStopSound = true ;
	}
}

/*
 * Drives the player status panel: name, level, gold, crystal, mail and friend counts, and the mana
 * and experience gauges, whose widths are set as an x scale against MaxManaGageScale and
 * MaxExpGageScale. SetPlayerInfo redraws everything from CMData.instance.mPlayerInfo, and the
 * other public methods change only one gauge, mostly through iTween scale tweens. SetMana starts a
 * spend: it saves the starting and the charged mana in fields, and Update then counts the mana
 * label down by one per tick. SetIncMana and SetIncExp tween gauges toward values set elsewhere,
 * SetIncExp using the target stored by SetIncExpData.
 */
using UnityEngine;

public class PlayerPanelControl:MonoBehaviour
{
    static public PlayerPanelControl s_instance = null;
    /// <summary>
    /// Finds the scene's PlayerPanelControl on first use and caches it; if none exists it logs and
    /// returns null, and it searches again on the next access.
    /// </summary>
    static public PlayerPanelControl instance
    {
        get {
            if (null == s_instance) {
                s_instance = GameObject.FindObjectOfType(typeof(PlayerPanelControl)) as PlayerPanelControl;
                if (null == s_instance) {
                    Debug.Log ("Fail to get PlayerPanelControl Manager Instance");
                }
            }
            return s_instance;
        }
    }
	
	public UISlicedSprite ManaGageBar ;
	public UISlicedSprite ExpGageBar ;
	
	public float MaxManaGageScale;
	public float MaxExpGageScale;

    public UILabel ManaTimeText;
    public UILabel ManaTimeTextBG;
	
	public MultiLanguageLabel mManaTxt;
	
	private float m_fCurrentMana;
	private float m_fMaxMana;
		
	private bool m_bIncMana;
	private bool m_bDecMana;
	
	private int m_nCostMana;
	private bool m_bTiming;
	
	public UILabel LevelText ;
    public UILabel NameText;
    public MultiLanguageLabel mExpTxt ;
    public UILabel LevelTextBG ;
    public UILabel NameTextBG ;
	
	private float m_fMoveExpGage;
	private float m_fManaIncTime = 0.0f;
	public float m_fTimeDelay = 50.0f;
	private int m_nDummyCount;
	
    public MultiLanguageLabel mlb_NewMail;
    public MultiLanguageLabel mlb_NewFriend;

    public GameObject mimg_VIPicon;

    public MultiLanguageLabel mlb_Gold;
    public MultiLanguageLabel mlb_Crystal;
	
	void Start()
	{
	}
	
	public void SetPlayerInfo()
	{
		NameText.text		= CMData.instance.mPlayerInfo.m_sNickName ;
        NameTextBG.text = NameText.text;
		LevelText.text		= "Lv " +  CMData.instance.mPlayerInfo.m_nLV.ToString();
        LevelTextBG.text = LevelText.text;
		
        mlb_Gold.SetText_String(CMData.instance.mPlayerInfo.m_nCurrentGold.ToString());
		mlb_Crystal.SetText_String(CMData.instance.mPlayerInfo.m_nCurrentCrystal.ToString());

		Debug.Log(CMData.instance.mPlayerInfo.m_nCurrentMana.ToString());
		
		mManaTxt.SetText_String(CMData.instance.mPlayerInfo.m_nCurrentMana.ToString() + "/" + CMData.instance.mPlayerInfo.m_nMaxMana.ToString());
		
        if (CMData.instance.mPlayerInfo.m_nCurrentMana < CMData.instance.mPlayerInfo.m_nMaxMana)
        {
        }
        else
        {
            HideTimer();
        }
		
		
		// The level's exp table supplies the exp at which this level starts (m_nNEED_EXP) and the
		// exp at which it ends (m_nMAX_EXP).
		ExpTableClass mExpTable = ExptableManager.instance.GetExpTable(CMData.instance.mPlayerInfo.m_nLV);
		
		m_fMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana;	
		int nCurrExp = CMData.instance.mPlayerInfo.m_nCurrentExp;	
		int nMinExp = mExpTable.m_nNEED_EXP;
		int nMaxExp = mExpTable.m_nMAX_EXP;
		
		int nChangeCurrentExp = nCurrExp - nMinExp;
		// This works out to nMaxExp - nMinExp, the width of the level. Example: need 100, max 300,
		// current 160 gives 60 of 200, so the bar is 0.3 of MaxExpGageScale.
		int nNextLevelExp = nMaxExp - nCurrExp  + nChangeCurrentExp;	
		
		float percent = ((float)nChangeCurrentExp / (float)(nNextLevelExp + 1))*100.0f;
		
		if(percent >= 99.9f)
		{
			percent = 99.9f;
		}
		
		float result = ((float)nChangeCurrentExp / (float)nNextLevelExp) * MaxExpGageScale;
		 		
		ExpGageBar.transform.localScale = new Vector3(result, ExpGageBar.transform.localScale.y, ExpGageBar.transform.localScale.z);
		 
		// The mana bar is set at once here, with no tween, to current/max of the full scale.
		ManaGageBar.transform.localScale = new Vector3(((float)CMData.instance.mPlayerInfo.m_nCurrentMana / (float)CMData.instance.mPlayerInfo.m_nMaxMana) * MaxManaGageScale , ManaGageBar.transform.localScale.y, ManaGageBar.transform.localScale.z );

        // A full pool hides the regeneration countdown labels.
        if (CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            ManaTimeText.gameObject.SetActiveRecursively(false);
            ManaTimeTextBG.gameObject.SetActiveRecursively(false);
        }

        mlb_NewMail.SetText_String(CMData.instance.mNewGiftMailCount.ToString());
        mlb_NewFriend.SetText_String(CMData.instance.mNewFriendRequestCount.ToString());

        if (CMData.instance.mPlayerInfo.m_sOrderType == "V")
        {
            NameText.gameObject.transform.localPosition = new Vector3(-327, 572, -10);
            NameTextBG.gameObject.transform.localPosition = new Vector3(-325, 572, -10);
        }
        else
        {
            NameText.gameObject.transform.localPosition = new Vector3(-327, 572, -10);
            NameTextBG.gameObject.transform.localPosition = new Vector3(-325, 572, -10);
        }
	}

    /// <summary>
    /// Only formats the text; the minutes and seconds come from the caller.
    /// </summary>
    public void SetGameTimer(string min, string sec)
    {
        ManaTimeText.text = min + " : " + sec;
        ManaTimeTextBG.text = ManaTimeText.text;
    }
	
	public void SetManaValue(string sMana)
	{
			// The label shows the caller's string, which may differ from the stored mana, while
			// the bar below follows CMData's current mana.
			mManaTxt.SetText_String( sMana + " / " + CMData.instance.mPlayerInfo.m_nMaxMana.ToString());
			
				float result = ((float)CMData.instance.mPlayerInfo.m_nCurrentMana / (float)CMData.instance.mPlayerInfo.m_nMaxMana) * MaxManaGageScale;
		
				iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(result, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z), "time", .5f,"easetype", iTween.EaseType.easeInSine));
				
	}
	
    /// <summary>
    /// Clears m_bTiming, so the next SetMana calls UIManager.instance.SetEndTime again.
    /// </summary>
    public void HideTimer()
    {
        m_bTiming = false;

        ManaTimeText.gameObject.SetActiveRecursively(false);
        ManaTimeTextBG.gameObject.SetActiveRecursively(false);
    }

	/// <summary>
	/// Counts the mana label down after SetMana, one point per tick, using the fields SetMana set.
	/// </summary>
	void Update()
	{
		if(m_bDecMana)
		{
			m_fManaIncTime += Time.deltaTime;
			
			// The timer resets on each tick, so there is at most one step per frame even when a
			// frame is longer than 0.01 s.
			if(m_fManaIncTime >= 0.01f)
			{
				m_fManaIncTime = 0.0f;
				
				m_nDummyCount ++;
				
				// A cost of N takes N decrements and then one more tick to stop; a cost of 0 stops
				// on the first tick.
				if(m_nDummyCount > m_nCostMana)
				{
					// 움직임 멈추기 
					m_fManaIncTime = 0.0f;
					m_nDummyCount = 0;
					
					m_bDecMana = false;
				}
				else
				{
					m_fCurrentMana --;
					
					mManaTxt.SetText_String(m_fCurrentMana.ToString() + " / " +((int)m_fMaxMana).ToString());
				}	
			}
		}
	}	
	
	public void LevelupExpGagebar()
	{
        ExpGageBar.transform.localScale = new Vector3(0, ExpGageBar.transform.localScale.y, ExpGageBar.transform.localScale.z );
	}

	/// <summary>
	/// Only stores the target width; nothing moves until SetIncExp runs.
	/// </summary>
	public void SetIncExpData(float fCurrNum, float fMaxNum)
	{
		m_fMoveExpGage = (fCurrNum / fMaxNum) * MaxExpGageScale;
	}
	
	public void SetIncExp()
	{
        iTween.ScaleTo(ExpGageBar.gameObject, iTween.Hash("scale", new Vector3(m_fMoveExpGage, ExpGageBar.gameObject.transform.localScale.y, ExpGageBar.gameObject.transform.localScale.z), "time", .5f, "easetype", iTween.EaseType.easeInSine));
	
	}
	
	public void SetIncMana()
	{
		SoundManager.instance.PlaySound("Chr_purchase", false);
		
		// With nonzero max mana the ratio is 1, so the bar tweens to the full MaxManaGageScale.
		float result = (m_fMaxMana / m_fMaxMana) * MaxManaGageScale;
				
		iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(result, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z), "time", .7f,"easetype", iTween.EaseType.easeInSine));
				
		
	}
	
	/// <summary>
	/// Reads mana from CMData but does not write it back; only the label, the bar and the countdown
	/// state change here.
	/// </summary>
	public void SetMana(int nCostMana)
	{	
        // Mana below max means the countdown is already running; at full, it is started below.
        if (CMData.instance.mPlayerInfo.m_nCurrentMana >= CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            m_bTiming = false;
        }
        else
        {
            m_bTiming = true;
        }
		
		// Resets the counter held on UIManager for each spend.
		UIManager.instance.m_fCount = 0.0f;
		
		
		m_fCurrentMana = CMData.instance.mPlayerInfo.m_nCurrentMana;	
		m_fMaxMana = CMData.instance.mPlayerInfo.m_nMaxMana;
		
		
		int nDiff = 0;
		// This caps the charge at the mana on hand. Example: mana 5 and cost 8 give nDiff 3, so
		// m_nCostMana is 5 and mana ends at 0.
		if((m_fCurrentMana - (float)nCostMana) <= 0)
		{
			nDiff = (int)(nCostMana - (int)m_fCurrentMana);
		}
		
		m_nCostMana = nCostMana - nDiff;
		m_fManaIncTime = 0.0f;
		m_nDummyCount = 0;
		m_bDecMana = true;
		
		if(m_bTiming == false)
		{
			UIManager.instance.SetEndTime();
			m_bTiming = true;			
		}
		
		// The label jumps to the final value here, and Update then overwrites it with values
		// counting down from the starting mana.
		int nCurrMana = CMData.instance.mPlayerInfo.m_nCurrentMana - m_nCostMana;
		
		mManaTxt.SetText_String(nCurrMana.ToString() + " / " + CMData.instance.mPlayerInfo.m_nMaxMana.ToString());
		
        // The countdown shows unless the mana left after the charge equals max.
        if (CMData.instance.mPlayerInfo.m_nCurrentMana - m_nCostMana != CMData.instance.mPlayerInfo.m_nMaxMana)
        {
            ManaTimeText.gameObject.SetActiveRecursively(true);
            ManaTimeTextBG.gameObject.SetActiveRecursively(true);
        }
        else
        {
            ManaTimeText.gameObject.SetActiveRecursively(false);
            ManaTimeTextBG.gameObject.SetActiveRecursively(false);
        }
		
		// The bar tweens over 2 seconds to the mana left after the capped charge.
		float result = ((m_fCurrentMana - m_nCostMana) / m_fMaxMana) * MaxManaGageScale;
		
		iTween.ScaleTo(ManaGageBar.gameObject, iTween.Hash("scale", new Vector3(result, ManaGageBar.gameObject.transform.localScale.y, ManaGageBar.gameObject.transform.localScale.z), "time", 2.0f,"easetype", iTween.EaseType.easeInSine));
				

	}
}

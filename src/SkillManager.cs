/*
 * Stores normal and leader skill definitions in two lists and turns each skill's effect value and
 * calculation option into battle numbers, display values and localized descriptions. Most formulas
 * divide the effect value by a per-type divisor field, taken either directly or through
 * GetSkillProbability. A calculation option of 0 usually means the effect value is used as a flat
 * amount. A non-zero option is either matched against an attribute, HP percent or combo count, or
 * passed to GetSkillOpt to pick a base value from the hero, the dungeon player area or the enemy.
 * Skills must be added with SetNormalSkill or SetLeaderSkill before the lookups or
 * SetHeroSkillLevel can find them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {
    
    /// <summary>
    /// Only stored and exposed through bUseLeaderSkill and bUseMercSkill; nothing in this class
    /// reads these flags.
    /// </summary>
    private bool m_bUseLeaderSkill;
    private bool m_bUseMercSkill;
    /// <summary>
    /// Lookups scan these lists in insertion order, so when IDs are duplicated the earliest added
    /// entry wins.
    /// </summary>
    private List<SkillClass> m_NormalSkillList = new List<SkillClass>();
    private List<SkillClass> m_LeaderSkillList = new List<SkillClass>();

    /// <summary>
    /// Per-type divisors for the effect formulas. As public MonoBehaviour fields they are
    /// serialized by Unity, so values set in the Inspector replace these initializers. Most are
    /// 100, which makes an effect value of 150 mean 1.5, while AC04 uses 1000, so 250 means 0.25. A
    /// divisor of zero makes the float divisions return infinity or NaN.
    /// </summary>
    public int AT01_Probability = 100;
    public int AT02_Probability = 100;
    public int AT03_Probability = 100;
    public int AT04_Probability = 100;
    public int AR01_Probability = 100;
    public int AC01_Probability = 100;
    public int AC03_Probability = 100;
    public int AC04_Probability = 1000;
    public int AC05_Probability = 100;
    /// <summary>
    /// AC06 is used as a multiplier rather than a divisor: GetTypeNormalValue multiplies the
    /// calculation option by it.
    /// </summary>
    public int AC06_Probability = 2;
    public int AT10_Probability = 100;
    public int AT11_Probability = 100;
    public int AT12_Probability = 100;
    public int AT14_Probability = 100;
    public int AT15_Probability = 100;
    public int AT16_Probability = 100;
    public int AT17_Probability = 100;
    public int AT18_Probability = 100;
    public int AT19_Probability = 100;
    public int AT20_Probability = 100;
    public int AT21_Probability = 100;

    /// <summary>
    /// Divisors for the leader skill types; LS07 uses 1000 where the others use 100.
    /// </summary>
    public int LS01_Probability = 100;
    public int LS02_Probability = 100;
    public int LS03_Probability = 100;
    public int LS04_Probability = 100;
    public int LS05_Probability = 100;
    public int LS06_Probability = 100;
    public int LS07_Probability = 1000;
    public int LS10_Probability = 100;
    public int LS11_Probability = 100;
    public int LS12_Probability = 100;
    public int LS13_Probability = 100;
    public int LS14_Probability = 100;
    public int LS15_Probability = 100;
    public int LS16_Probability = 100;
    #region 글로벌 접속용 시스템
	public static SkillManager s_instance = null;

    public static SkillManager instance
    {
        get
        {
            if (null == s_instance)
            {
                // Same lazy lookup as the shop manager: the result is cached after the first
                // successful FindObjectOfType, otherwise the failure is logged and null is
                // returned.
                s_instance = FindObjectOfType(typeof(SkillManager)) as SkillManager;

                if (s_instance == null)
                    Debug.Log("Fail to get SkillManager Manager Instance");
            }
            return s_instance;
        }
    }
	#endregion
    public bool bUseLeaderSkill
    {
        get
        {
            return m_bUseLeaderSkill;
        }
        set
        {
            m_bUseLeaderSkill = value;
        }
    }
    public bool bUseMercSkill
    {
        get
        {
            return m_bUseMercSkill;
        }
        set
        {
            m_bUseMercSkill = value;
        }
    }
    

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void ClearSkillList()
    {
        // Empties both lists, so GetNormalSkill, GetLeaderSkill and SetHeroSkillLevel find nothing
        // until skills are added again.
        m_NormalSkillList.Clear();
        m_LeaderSkillList.Clear();
    }
    /// <summary>
    /// Appends without checking for an existing ID.
    /// </summary>
    public void SetNormalSkill(SkillClass skill)
    {
        m_NormalSkillList.Add(skill);
    }
    public void SetLeaderSkill(SkillClass skill)
    {
        m_LeaderSkillList.Add(skill);
    }
    public SkillClass GetNormalSkill(int nID)
    {
        // Returns the first entry with a matching ID, or null when there is none, so callers must
        // check for null.
        for (int i = 0; i < m_NormalSkillList.Count; i++)
        {
            if (m_NormalSkillList[i].m_nSkillID == nID)
            {
                return m_NormalSkillList[i];
            }
        }
        return null;
    }
    public SkillClass GetLeaderSkill(int nID)
    {
        for (int i = 0; i < m_LeaderSkillList.Count; i++)
        {
            if (m_LeaderSkillList[i].m_nSkillID == nID)
            {
                return m_LeaderSkillList[i];
            }
        }
        return null;
    }
    public float GetTypeNormalValue(SkillClass skill)
    {
        // Types without a case, plus AR02 and AC02, which only break, return 0.
        float fValue = 0.0f;
        switch (skill.m_sSkillType)
        {
            case "AT01":
                // Option 0 reports the raw effect value. Otherwise the effect is scaled, so effect
                // 150 with AT01_Probability 100 gives 1.5.
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT01_Probability;
                }
                break;
            case "AT02":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT02_Probability;
                }
                break;
            case "AT03":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT03_Probability;
                }
                break;
            case "AT04":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT04_Probability;
                }
                break;
            case "AR01":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AR01_Probability;
                }
                break;
            case "AR02":
                break;
            case "AC01":
                // AC01 always divides and ignores the option.
                fValue = (float)skill.m_nSkillEffectValue / (float)AC01_Probability;
                break;
            case "AC02":
                break;
            case "AC03":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AC03_Probability;
                }
                break;
            case "AC04":
                // AC04 always divides too; with the default 1000, effect 250 gives 0.25.
                fValue = (float)skill.m_nSkillEffectValue / (float)AC04_Probability;
                break;
            case "AC05":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AC05_Probability;
                }
                break;
            case "AC06":
                // The test is reversed from the other cases. A non-zero option is multiplied by
                // AC06_Probability, so option 3 gives 6 with the default of 2, while option 0
                // returns the effect value.
                if(skill.m_nSkillCalculateOption != 0)
                {
                    fValue = (float)skill.m_nSkillCalculateOption * (float)AC06_Probability;
                }
                else
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                break;
            case "AT10":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT10_Probability;
                }
                break;
            case "AT11":
                if (skill.m_nSkillCalculateOption == 0)
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                else
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)AT11_Probability;
                }
                break;
            case "AT12":
                // AT12 and AT15 scale the calculation option instead of the effect value, so
                // option 20 over 100 gives 0.2.
                fValue = (float)skill.m_nSkillCalculateOption / (float)AT12_Probability;
                break;
            case "AT13":
                // AT13 returns the raw effect value and has no divisor field.
                fValue = (float)skill.m_nSkillEffectValue;
                break;
            case "AT14":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT14_Probability;
                break;
            case "AT15":
                fValue = (float)skill.m_nSkillCalculateOption / (float)AT15_Probability;
                break;
            case "AT16":
                // AT16 returns the option unscaled.
                fValue = (float)skill.m_nSkillCalculateOption;
                break;
            case "AT17":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT17_Probability;
                break;
            case "AT18":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT18_Probability;
                break;
            case "AT19":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT19_Probability;
                break;
            case "AT20":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT20_Probability;
                break;
            case "AT21":
                fValue = (float)skill.m_nSkillEffectValue / (float)AT21_Probability;
                break;
        }
        return fValue;
    }
    public float GetTypeLeaderValue(SkillClass skill)
    {
        // Leader types without a case return 0.
        float fValue = 0.0f;
        switch (skill.m_sSkillType)
        {
            case "LS01":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS01_Probability;
                break;
            case "LS02":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS02_Probability;
                break;
            case "LS03":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS03_Probability;
                break;
            case "LS04":
                // LS04 and LS05 divide only when the option is non-zero; with option 0 the raw
                // effect value is returned.
                if (skill.m_nSkillCalculateOption != 0)
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)LS04_Probability;
                }
                else
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                break;
            case "LS05":
                if (skill.m_nSkillCalculateOption != 0)
                {
                    fValue = (float)skill.m_nSkillEffectValue / (float)LS05_Probability;
                }
                else
                {
                    fValue = skill.m_nSkillEffectValue;
                }
                break;
            case "LS06":
                // LS06 is never scaled.
                fValue = skill.m_nSkillEffectValue;
                break;
            case "LS07":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS07_Probability;
                break;
            case "LS10":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS10_Probability;
                break;
            case "LS11":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS11_Probability;
                break;
            case "LS12":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS12_Probability;
                break;
            case "LS13":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS13_Probability;
                break;
            case "LS14":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS14_Probability;
                break;
            case "LS15":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS15_Probability;
                break;
            case "LS16":
                fValue = (float)skill.m_nSkillEffectValue / (float)LS16_Probability;
                break;
        }
        return fValue;
    }
    public int GetNormalSkillTurn(int nID)
    {
        // Returns the base m_nSkillTurn of the first skill with this ID, or -1 when no skill
        // matches.
        for (int i = 0; i < m_NormalSkillList.Count; i++)
        {
            if (m_NormalSkillList[i].m_nSkillID == nID)
            {
                return m_NormalSkillList[i].m_nSkillTurn;
            }
        }
        return -1;
    }
    /// <summary>
    /// Fills both lists with fixed sample skills: 22 normal skills from SkillClass.TestSkill with
    /// indices 0 to 21, and 9 leader skills from TestLeaderSkill with indices 0 to 8. It appends to
    /// whatever is already stored and does not clear first.
    /// </summary>
    void TestSettingSkill()
    {
        for (int i = 0; i < 22; i++)
        {
            SkillClass skill = new SkillClass();
            skill.TestSkill(i);
            m_NormalSkillList.Add(skill);
        }
    
        for (int i = 0; i < 9; i++)
        {
            SkillClass skill = new SkillClass();
            skill.TestLeaderSkill(i);
            m_LeaderSkillList.Add(skill);
        }
    }
    
    public void SkillUseHpRecup(SkillClass skill, HeroClass hero)
    {
        int nTotalHP = 0;
        // Option 0 heals a flat effect value. Otherwise the base value picked by GetSkillOpt is
        // scaled by effect/AR01_Probability, and the hero's m_fAddAttHeal bonus is added on top.
        if (skill.m_nSkillCalculateOption == 0)
        {
            nTotalHP = skill.m_nSkillEffectValue;
        }
        else
        {
            int nHP = GetSkillOpt(skill.m_nSkillCalculateOption, hero, null, 0);
            float nNewValue = nHP * ((float)skill.m_nSkillEffectValue / (float)AR01_Probability);
            // Example: base 1000, effect 30 and divisor 100 give 300; with m_fAddAttHeal 0.1 from
            // SetHeroSkillLevel the bonus is 30, for a total of 330. The bonus is truncated
            // separately from the base part.
            int nAddNewValue = (int)((float)nNewValue * hero.m_fAddAttHeal);
            nTotalHP = (int)nNewValue + nAddNewValue;
        }
        // The heal text is shown first, and then the same amount is applied to the player area.
        mg_dungeon.instance.PlayerArea.SetHealOnecText(nTotalHP);
        mg_dungeon.instance.PlayerArea.SetHeal(nTotalHP);
    }
    public void SkillUseFullHpRecup()
    {
        // Both health values are truncated to int before subtracting, so the heal restores the
        // missing amount in whole points. At full health the difference is 0 and nothing is shown
        // or applied.
        int nTotalHP = (int)mg_dungeon.instance.PlayerArea.fMaxHealth- (int)mg_dungeon.instance.PlayerArea.fCurrentHealth;
        if (nTotalHP > 0)
        {
            mg_dungeon.instance.PlayerArea.SetHealOnecText(nTotalHP);
            mg_dungeon.instance.PlayerArea.SetHeal(nTotalHP);
        }
        
    }
    public void SetEnemyTurn(SkillClass skill, HeroClass enemy)
    {
        // Option 0 adds the effect value as a flat amount to the enemy's current attack turn
        // counter.
        if (skill.m_nSkillCalculateOption == 0)
        {
            enemy.m_nEnemyCurrentATKTurn += skill.m_nSkillEffectValue;
        }
        else
        {
            enemy.m_nEnemyCurrentATKTurn += enemy.m_nEnemyCurrentATKTurn * (int)GetSkillProbability(skill);
        }
    }
    public int GetHealRecp(SkillClass skill,HeroClass hero)
    {
        int nTotalHP = 0;
        // Same shape as SkillUseHpRecup, but divided by LS04_Probability and without the
        // m_fAddAttHeal bonus. The result is returned instead of applied.
        if (skill.m_nSkillCalculateOption == 0)
        {
            nTotalHP = skill.m_nSkillEffectValue;
        }
        else
        {
            int nHP = GetSkillOpt(skill.m_nSkillCalculateOption, hero, null, 0);
            float nNewValue = nHP * ((float)skill.m_nSkillEffectValue / (float)LS04_Probability);
            nTotalHP = (int)nNewValue;
        }
        return nTotalHP;
    }
    public long GetTurnDamage(SkillClass skill, HeroClass hero)
    {
        float nDamage = 0;
        // Example: ATK 500, effect 20 and LS16_Probability 100 give 100; any fraction is dropped
        // by the cast to long.
        nDamage = hero.GetHeroATK() * ((float)skill.m_nSkillEffectValue / (float)LS16_Probability);
        return (long)nDamage;
  
    }
    public int GetAddAttackDamage(SkillClass skill, HeroClass hero, HeroClass enemy)
    {
        int nTotalDamage = 0;
        // Option 0 gives flat damage. Otherwise the enemy is passed to GetSkillOpt so enemy-side
        // options resolve, and the base value is scaled by effect/LS05_Probability.
        if (skill.m_nSkillCalculateOption == 0)
        {
           nTotalDamage = skill.m_nSkillEffectValue;
        }
        else
        {
            int nDamage = GetSkillOpt(skill.m_nSkillCalculateOption, hero, enemy, 0);
            float nNewValue = nDamage * ((float)skill.m_nSkillEffectValue / (float)LS05_Probability);
            nTotalDamage = (int)nNewValue;
        }
        return nTotalDamage;
    }
    public int GetATTDamageDecValue(SkillClass skill, int nAtt, int nDamage)
    {
        float nFilterDamage = (float)nDamage;
        // Applies when the attribute matches the option, or to every attribute when the option is
        // 5; any other attribute returns the damage unchanged. The damage is multiplied, not
        // reduced by a share, so damage 200 with effect 70 and divisor 100 gives 140.
        if (nAtt == skill.m_nSkillCalculateOption)
        {
            //감소
            nFilterDamage = nDamage * ((float)skill.m_nSkillEffectValue / (float)LS03_Probability);
            
        }
        else if (skill.m_nSkillCalculateOption == 5)
        {
            //감소
            nFilterDamage = nDamage * ((float)skill.m_nSkillEffectValue / (float)LS03_Probability);
        }
        
        return (int)nFilterDamage;
    }
    public int GettHPDamageDecValue(SkillClass skill, int nHPper, int nDamage)
    {
        float nFilterDamage = (float)nDamage;
        // Unlike LS03, this subtracts the scaled share. When nHPper is at or above the option,
        // damage 200 with effect 30 and LS10_Probability 100 loses 60 and returns 140.
        if (nHPper >= skill.m_nSkillCalculateOption)
        {
            float nNewDamage = nDamage * ((float)skill.m_nSkillEffectValue / (float)LS10_Probability);
            nFilterDamage = nDamage - nNewDamage;
        }
        return (int)nFilterDamage;
    }
    public int GetAttAtkUpgrade(SkillClass skill, int nAtt, int nATK)
    {
        float nTypeValue = (float)nATK;
        // Uses the same matching rule as GetATTDamageDecValue: a matching attribute or option 5
        // applies the LS01 multiplier, so ATK 400 with effect 150 gives 600. Each branch writes
        // the calculation to the log through GameManager.
        if (skill.m_nSkillCalculateOption == nAtt)
        {
            nTypeValue = (nATK * ((float)skill.m_nSkillEffectValue / (float)LS01_Probability));
            GameManager.instance.WriteLog("AttAtkUpgrade 1 = " + nTypeValue + " = " + nATK + " * " + skill.m_nSkillEffectValue + " / " + LS01_Probability);
        }
        else if (skill.m_nSkillCalculateOption == 5)
        {
            nTypeValue = (nATK * ((float)skill.m_nSkillEffectValue / (float)LS01_Probability));
            GameManager.instance.WriteLog("AttAtkUpgrade 2 = " + nTypeValue + " = " + nATK + " * " + skill.m_nSkillEffectValue + " / " + LS01_Probability);
        }
        return (int)nTypeValue;
    }
    public int GetHPDownAtkUpgrade(SkillClass skill, int nHPper, int nATK)
    {
        float nTypeValue = (float)nATK;
        // Applies at or below the HP threshold, the opposite of GetHPUpAtkUpgrade. For example,
        // nHPper 20 with option 30, effect 200 and divisor 100 doubles ATK.
        if (nHPper <= skill.m_nSkillCalculateOption)
        {
            nTypeValue = nATK * ((float)skill.m_nSkillEffectValue / (float)LS11_Probability);
        }
        return (int)nTypeValue;
    }
    public int GetHPUpAtkUpgrade(SkillClass skill, int nHPper, int nATK)
    {
        float nTypeValue = (float)nATK;
        if (nHPper >= skill.m_nSkillCalculateOption)
        {
            nTypeValue = nATK * ((float)skill.m_nSkillEffectValue / (float)LS13_Probability);
        }
        return (int)nTypeValue;
    }
    public int GetComboAtkUpgrade(SkillClass skill, int nCombo, int nATK)
    {
        float nTypeValue = (float)nATK;
        // Applies once the combo count reaches the option; the log line records the inputs and the
        // resulting multiplier.
        if (nCombo >= skill.m_nSkillCalculateOption)
        {
            nTypeValue = nATK * ((float)skill.m_nSkillEffectValue / (float)LS14_Probability);
            GameManager.instance.WriteLog("LS14 : nCombo : " + nCombo.ToString() + " Option : " + skill.m_nSkillCalculateOption+ " ATK : " + nATK.ToString() + " = " + nATK.ToString() + " * " + ((float)skill.m_nSkillEffectValue / (float)LS14_Probability).ToString() + " = " + nTypeValue);
        }
        return (int)nTypeValue;
    }
    public int GetTypeAtkUpgrade(SkillClass skill, int nType, int nATK)
    {
        float nTypeValue = (float)nATK;
        // Mirrors GetAttAtkUpgrade, using nType and LS02_Probability, and also accepts option 5
        // for every type.
        if (skill.m_nSkillCalculateOption == nType)
        {
            nTypeValue = nATK * ((float)skill.m_nSkillEffectValue / (float)LS02_Probability);
        }
        else if (skill.m_nSkillCalculateOption == 5)
        {
            nTypeValue = nATK * ((float)skill.m_nSkillEffectValue / (float)LS02_Probability);
        }
        return (int)nTypeValue;
    }

    public int GetSkillOpt(int nOpt, HeroClass Leader, HeroClass Enemy, int nDamage)
    {
        // Resolves an option code to a base value. Codes 100 to 103 read the leader's stats, 200
        // and 203 read the dungeon state, and 300 to 305 read the enemy. Enemy cases return 0 when
        // Enemy is null, but Leader must not be null for the 100 range. Unknown codes return -1,
        // which callers scale like any other base value, so a positive effect gives a negative
        // result.
        switch (nOpt)
        {
            case 100: return Leader.GetHeroHP();
            case 101: return Leader.GetHeroATK();
            case 102: return Leader.m_nDEF;
            case 103: return Leader.GetHeroREC();

            case 200: return (int)mg_dungeon.instance.PlayerArea.fCurrentHealth;
            case 203: return mg_dungeon.instance.nPlayerRecup;

            case 300: return Enemy != null ? Enemy.GetEnemyHP() : 0;
            case 301: return Enemy != null ? Enemy.GetEnemyATK() : 0;
            case 302: return Enemy != null ? Enemy.GetEnemyDEF() : 0;
            // Code 304 returns the nDamage argument; every call in this class passes 0.
            case 304: return Enemy != null ? nDamage : 0;
            case 305: return Enemy != null ? Enemy.m_nEnemyCurrentATKTurn:0;
            default: return -1;
        }
    }
    public int GetNormalAttackDamage(SkillClass skill,HeroClass hero, HeroClass enemy)
    {
        int nTotalDamage = 0;
        // Option 0 gives flat damage; otherwise the divisor comes from GetSkillProbability for the
        // skill's type.
        if (skill.m_nSkillCalculateOption == 0)
        {
            nTotalDamage = skill.m_nSkillEffectValue;
        }
        else
        {
            int nOptValue = GetSkillOpt(skill.m_nSkillCalculateOption, hero, enemy, 0);
            UnityEngine.Debug.Log("nOptValue : " + nOptValue + " , m_nSkillEffectValue : " + skill.m_nSkillEffectValue);
            // Example: an option value of 800 with effect 25 and divisor 100 gives 200.
            float nNewValue = nOptValue * (skill.m_nSkillEffectValue / (float)GetSkillProbability(skill));
            nTotalDamage = (int)nNewValue;
        }
        
        return nTotalDamage;
    }

    public int GetAT11DecDamage(SkillClass skill, HeroClass hero, HeroClass enemy)
    {
        // Takes a share of the enemy's current HP: 2000 HP with effect 10 over 100 gives 200. The
        // PvP overload below does the same with a PvPEnemyControl.
        float fDamage = (enemy.m_nCurrentEnemyHP * (skill.m_nSkillEffectValue / (float)GetSkillProbability(skill)));
        return (int)fDamage;
    }
    public int GetAT11DecDamage_PVP(SkillClass skill, HeroClass hero, PvPEnemyControl enemy)
    {
        float fDamage = (enemy.m_nCurrentEnemyHP * (skill.m_nSkillEffectValue / (float)GetSkillProbability(skill)));
        return (int)fDamage;
    }

    public float GetAT12DecHP(SkillClass skill)
    {
        float fHealValue = 0;
        // The int option is divided by a float, so this is real division: option 20 over 100 gives
        // 0.2.
        fHealValue = skill.m_nSkillCalculateOption / GetSkillProbability(skill);
        return fHealValue;
    }
    public float GetAT21DecHP(SkillClass skill)
    {
        float fHealValue = 0;
        fHealValue = skill.m_nSkillEffectValue / GetSkillProbability(skill);
        return fHealValue;
    }
    public int GetAT12Damage(SkillClass skill, HeroClass hero)
    {
        float fHealValue = 0;
        fHealValue = skill.m_nSkillCalculateOption / GetSkillProbability(skill);
        // Multiplies the player's current health by two ratios, option/divisor and effect/divisor.
        // For example, health 1000, option 20, effect 50 and divisor 100 give 1000 × 0.2 × 0.5 =
        // 100.
        float fDamage = mg_dungeon.instance.PlayerArea.fCurrentHealth * fHealValue * (skill.m_nSkillEffectValue / GetSkillProbability(skill));

        return (int)fDamage;
    }
    public int GetReflrectAttackDamage(SkillClass skill, int nDamage)
    {
        // Returns the share of the incoming damage set by effect/LS15_Probability, so 300 damage
        // with effect 40 gives 120.
        float fDamage = nDamage * ((float)skill.m_nSkillEffectValue / (float)LS15_Probability);
        return (int)fDamage;
    }
    public float GetSkillProbability(SkillClass skill)
    {
        // Maps a normal skill type to its divisor field. AR02, AC02, AT13, every leader type and
        // any unknown type return 0.
        float fReturn = 0;
        switch (skill.m_sSkillType)
        {
            case "AT01":
                fReturn = AT01_Probability;
                break;
            case "AT02":
                fReturn = AT02_Probability;
                break;
            case "AT03":
                fReturn = AT03_Probability;
                break;
            case "AT04":
                fReturn = AT04_Probability;
                break;
            case "AR01":
                fReturn = AR01_Probability;
                break;
            case "AR02":
                break;
            case "AC01":
                fReturn = AC01_Probability;
                break;
            case "AC02":
                break;
            case "AC03":
                fReturn = AC03_Probability;
                break;
            case "AC04":
                fReturn = AC04_Probability;
                break;
            case "AC05":
                fReturn = AC05_Probability;
                break;
            case "AC06":
                fReturn = AC06_Probability;
                break;
            case "AT10":
                fReturn = AT10_Probability;
                break;
            case "AT11":
                fReturn = AT11_Probability;
                break;
            case "AT12":
                fReturn = AT12_Probability;
                break;
            case "AT14":
                fReturn = AT14_Probability;
                break;
            case "AT15":
                fReturn = AT15_Probability;
                break;
            case "AT16":
                fReturn = AT16_Probability;
                break;
            case "AT17":
                fReturn = AT17_Probability;
                break;
            case "AT18":
                fReturn = AT18_Probability;
                break;
            case "AT19":
                fReturn = AT19_Probability;
                break;
            case "AT20":
                fReturn = AT20_Probability;
                break;
            case "AT21":
                fReturn = AT21_Probability;
                break;
        }

        return fReturn;
    }
    public string GetSkillContents(HeroClass hero, SkillClass skill)
    {
        // Each case looks up the localized template for m_nSkillContentsSQ through CMData.
        // Depending on the type and option, it fills the placeholders with fixed texts, the value
        // from GetTypeNormalValue or the hero's attribute name. Types without a case return an
        // empty string.
        string sSkillComments = string.Empty;
        switch (skill.m_sSkillType)
        {
            case "AT01":
                // A non-zero option passes three arguments: a fixed text, the scaled value and the
                // attribute name. Option 0 passes only the attribute name, so each skill's
                // template must match the branch its option selects.
                if (skill.m_nSkillCalculateOption != 0)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(91012),
                        GetTypeNormalValue(skill).ToString(),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText(hero.m_sAtt)));
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText(hero.m_sAtt)));
                }
                break;
            case "AT02":
                if (skill.m_nSkillCalculateOption != 0)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ), GetTypeNormalValue(skill).ToString());
                }
                else
                {
                    sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                }
                break;
            case "AT03":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT04":
                if (skill.m_nSkillCalculateOption != 0)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(91012),
                        GetTypeNormalValue(skill).ToString(),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText(hero.m_sAtt)));
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText(hero.m_sAtt)));
                }
                break;
            case "AR01":
                if (skill.m_nSkillCalculateOption != 0)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(91014),
                        GetTypeNormalValue(skill).ToString());
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ), GetTypeNormalValue(skill).ToString());
                }
                break;
            case "AR02":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AC01":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AC02":
                if (skill.m_nSkillCalculateOption != 0)
                {
                    // AC02 treats both the option and the effect value as keys into GameManager's
                    // name text lookup rather than as numbers.
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText_int(skill.m_nSkillCalculateOption)),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText_int(skill.m_nSkillEffectValue)));
                }
                else
                {
                    sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                }
                break;
            case "AC03":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AC04":
                sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ), GetTypeNormalValue(skill).ToString());
                break;
            case "AC05":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AC06":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;


            case "AT10":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT11":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT12":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT13":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT14":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT15":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT16":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT17":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT18":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT19":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT20":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "AT21":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
        }

        return sSkillComments;
    }
    public string GetLeaderSkillContents(HeroClass hero, SkillClass skill)
    {
        // Follows the same pattern for leader types, with values from GetTypeLeaderValue; unknown
        // types give an empty string.
        string sSkillComments = string.Empty;
        switch (skill.m_sSkillType)
        {
            case "LS01":
                // Option 5 fills in only the value; any other option also inserts the attribute
                // name looked up from the option.
                if (skill.m_nSkillCalculateOption == 5)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        GetTypeLeaderValue(skill).ToString());
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText_int(skill.m_nSkillCalculateOption)),
                        GetTypeLeaderValue(skill).ToString());
                }
                break;
            case "LS02":
                // Option 14 fills in the value; any other option inserts the type name looked up
                // from the option, without a value.
                if (skill.m_nSkillCalculateOption == 14)
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        GetTypeLeaderValue(skill).ToString());
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntTypeText_int(skill.m_nSkillCalculateOption)));
                }
                break;
            case "LS03":
                if(skill.m_nSkillCalculateOption == 5)
                {
                    sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                }
                else
                {
                    // 공격타입
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        CMData.instance.GetText(GameManager.instance.GetIntNameText_int(skill.m_nSkillCalculateOption)));
                }
               
                break;
            case "LS04":
                // The test is reversed from LS01: the value is formatted in only when the option
                // is 0, which matches GetTypeLeaderValue returning the raw effect value in that
                // case.
                if (skill.m_nSkillCalculateOption != 0)
                {
                    sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                }
                else
                {
                    sSkillComments = string.Format(CMData.instance.GetText(skill.m_nSkillContentsSQ),
                        GetTypeLeaderValue(skill).ToString());
                }
                break;
            case "LS05":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS06":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS07":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS10":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS11":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS12":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS13":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS14":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS15":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;
            case "LS16":
                sSkillComments = CMData.instance.GetText(skill.m_nSkillContentsSQ);
                break;

        }
        return sSkillComments;
    }
    public void SetHeroSkillLevel(HeroClass hero)
    {
        // Looks up the hero's normal skill by m_nSkillIndex. It returns early if the skill is
        // missing, its reward code is "N", or the code is anything other than TD, TU or BU, and in
        // those cases it leaves any earlier bonus fields unchanged.
        SkillClass skill = GetNormalSkill(hero.m_nSkillIndex);
        if (skill == null)
            return;
        if (skill.m_sSkillLvUpReward == "N")
            return;
        if (skill.m_sSkillLvUpReward == "TD")
        {
            // The bonus grows by one per level above 1, so level 1 gives 0 and level 4 gives 3.
            hero.m_nAddSkillTurn = hero.m_nSkillLV * 1 - 1;
        }
        else if (skill.m_sSkillLvUpReward == "TU")
        {
            hero.m_nAddContinueTurn = hero.m_nSkillLV * 1 - 1;
        }
        else if (skill.m_sSkillLvUpReward == "BU")
        {
            // Level 1 gives 0 and each further level adds 0.05, so level 3 gives 0.1;
            // SkillUseHpRecup adds this fraction of the heal as a bonus.
            hero.m_fAddAttHeal = (hero.m_nSkillLV * 0.05f) - 0.05f;
        }
    }
}

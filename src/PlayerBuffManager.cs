/*
 * Tracks buff and debuff entries, identified by skill type codes, in lists that callers own, and
 * turns them into combat numbers. Entries are added or refreshed, aged once per
 * CheckDeleteBuffList call, and after changes the icon rows on the player area or enemy are
 * redrawn by list index, so icon slot i reflects entry i. Query methods scan a list for one type
 * and sum flat or SkillManager-scaled values. CheckUseBuffList must run before the attack-list
 * readers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerBuffManager: MonoBehaviour {
	public static PlayerBuffManager s_instance = null;
	/// <summary>
	/// Lazily finds the scene's PlayerBuffManager on first access and caches it; if none exists it
	/// logs and returns null, and the next access searches again.
	/// </summary>
	public static PlayerBuffManager instance {
		get {
			if (null == s_instance) {
				s_instance = FindObjectOfType (typeof(PlayerBuffManager)) as PlayerBuffManager;
				if (null == s_instance) {
					Debug.Log ("Fail to get PlayerBuffManager Manager Instance");
				}
			}
			return s_instance;
		}
	}
	
	#region Monobehavior functions
	void Awake () {
		// Awake does not set s_instance, so caching happens only through the instance getter.
		DontDestroyOnLoad (this);
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	#endregion
	
	/// <summary>
	/// Filled only by CheckUseBuffList with the AT01 and AT04 entries of the list it was given;
	/// GetAttackBuffCount and AttackBuffList read it by index.
	/// </summary>
	private List<BuffDebuffClass> m_AttackBuffList = new List<BuffDebuffClass> ();
	
	/// <summary>
	/// Always appends a new entry, without the same-hero or same-type checks of AddBuff, then
	/// redraws every icon slot from index 0. When isPlayer is false Enemy is used without a null
	/// check, so it must be supplied.
	/// </summary>
	public void LoadSettingBuff(HeroClass hero, SkillClass skill, 
	                            List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy,
	                            int nDotTurn) {
		BuffDebuffClass buffDebuff = new BuffDebuffClass ();
		buffDebuff.SetBuffDebuff (hero, skill);
		buffDebuff.m_nBuffDebuffTurn = nDotTurn;
		BuffDebuffList.Add (buffDebuff);		
		
		if (isPlayer) {
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				mg_dungeon.instance.PlayerArea.SettingBuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		} else {
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				Enemy.SettingDebuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		}
	}
	
	/// <summary>
	/// Applies a buff or debuff in one of three ways: refresh the duration of every entry from the
	/// same hero, overwrite an existing AT02 or AT10 entry from another hero, or append a new
	/// entry; then redraws icon slots by index without clearing them first.
	/// </summary>
	public void AddBuff (HeroClass hero, SkillClass skill, 
	                     List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy,
	                     PvPEnemyControl PVPEnemy) {		
		bool bAddBuffDebuff = false;
		if (BuffDebuffList.Count > 0) {
			for (int i = 0; i < BuffDebuffList.Count; i++) {
					if (BuffDebuffList [i].m_classHero.m_nMyHeroSQ == hero.m_nMyHeroSQ) {
						bAddBuffDebuff = true;
						// The duration comes from the stored entry's own skill and hero, not from
						// the skill argument; e.g. continue turn 3 plus add-continue 1 gives 4
						// turns.
						BuffDebuffList [i].m_nBuffDebuffTurn = BuffDebuffList [i].m_classSkill.m_nSkillContinueTurn 
							+ BuffDebuffList [i].m_classHero.m_nAddContinueTurn;
					}
			}
			
			// Only AT02 and AT10 replace an entry of the same type instead of stacking; every
			// other type falls through and appends.
			if(!bAddBuffDebuff) {
				bool bCoverin = false;
				if (skill.m_sSkillType == "AT02") {
					for (int i = 0; i < BuffDebuffList.Count; i++) {
						if (BuffDebuffList [i].m_classSkill.m_sSkillType == skill.m_sSkillType) {
							bCoverin = true;
							BuffDebuffList[i].SetBuffDebuff(hero,skill);
						}
					}
				} else if (skill.m_sSkillType == "AT10") {
					for (int i = 0; i < BuffDebuffList.Count; i++) {
						if (BuffDebuffList [i].m_classSkill.m_sSkillType == skill.m_sSkillType) {
							bCoverin = true;
							BuffDebuffList[i].SetBuffDebuff(hero,skill);
						}
					}
				}
				if(!bCoverin)
				{
					BuffDebuffClass buffDebuff = new BuffDebuffClass ();
					buffDebuff.SetBuffDebuff (hero, skill);
					BuffDebuffList.Add (buffDebuff);		
				}
			}
		} else {
			BuffDebuffClass buffDebuff = new BuffDebuffClass ();
			buffDebuff.SetBuffDebuff (hero, skill);
			BuffDebuffList.Add (buffDebuff);		
		}
		
		if (isPlayer) {
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				mg_dungeon.instance.PlayerArea.SettingBuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		} else {
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				if(Enemy != null)	Enemy.SettingDebuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
				if(PVPEnemy != null)	PVPEnemy.SettingDebuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		}
	}
	
	/// <summary>
	/// Ages each entry by one call and drops expired ones; icons are cleared and rebuilt only when
	/// something was removed, so slot numbers match the shifted list.
	/// </summary>
	public void CheckDeleteBuffList (List<BuffDebuffClass> BuffDebuffList, bool isPlayer, EnemyControl Enemy) {
		if (BuffDebuffList.Count == 0)
			return;
		
		bool bClearBuffDebuff = false;
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			BuffDebuffList [i].m_nBuffDebuffTurn--;	
			// AC04 expires one step earlier: with 3 turns it survives the first call (2) and is
			// removed on the second (1), while another type with 3 turns lasts until its third
			// call.
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AC04") {
				if(BuffDebuffList[i].m_nBuffDebuffTurn <= 1) {
					BuffDebuffList.RemoveAt(i);
					// Steps back so the element shifted into slot i is also decremented; e.g.
					// [A:1, B:3] removes A, then B becomes 2 at the same index.
					i--;
					bClearBuffDebuff = true;
				}
			}
			else {
				if (BuffDebuffList [i].m_nBuffDebuffTurn <= 0) {
					BuffDebuffList.RemoveAt (i);
					i--;
					bClearBuffDebuff = true;	
				}
			}
		}
		
		if (isPlayer && bClearBuffDebuff) {
			mg_dungeon.instance.PlayerArea.ClearBuffList ();
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				mg_dungeon.instance.PlayerArea.SettingBuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		} else {
			// Also reached when isPlayer is true but nothing expired, where it does nothing; Enemy
			// is dereferenced only after a removal.
			if (bClearBuffDebuff) { 
				Enemy.ClearDebuffList ();
				for (int i = 0; i < BuffDebuffList.Count; i++) {
					Enemy.SettingDebuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
				}
			}
		}
	}
	
	public int GetAttackBuffCount () {
		return m_AttackBuffList.Count;	
	}
	
	/// <summary>
	/// nIndex must be below GetAttackBuffCount from the latest CheckUseBuffList call.
	/// </summary>
	public void AttackBuffList(int nIndex) {
		mg_dungeon.instance.SettingAttack (m_AttackBuffList [nIndex].m_classHero, m_AttackBuffList[nIndex].m_classSkill);
	}
	
	/// <summary>
	/// Sums AC01 entries: with a positive calculate option, the GetSkillOpt value for the enemy
	/// times effect / AC01_Probability, otherwise the flat effect value. E.g. option value 200,
	/// effect 30, probability 100 adds 60.
	/// </summary>
	public int GetDamageDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		float nValue = 0;
		int nNB = 0;
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList [i].m_classSkill.m_sSkillType == "AC01") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					int nAddValue2 = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy, 0);
					nValue += nAddValue2 * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AC01_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
				// nNB is overwritten per AC01 entry, so the last entry's hero multiplier applies
				// to the whole running total; flat 10 and 20 with a last multiplier 0.5 give 30 +
				// 15 = 45.
				nNB = (int)(nValue * BuffDebuffList[i].m_classHero.m_fAddAttHeal);
			}
		}
		
		return (int)nValue + nNB;
	}
	
	public int GetRecvDamageInc(List<BuffDebuffClass> BuffDebuffList, int nDamage) {
		float nValue = (float)(nDamage);
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList [i].m_classSkill.m_sSkillType == "AT20") {
				// Multiplies rather than adds, so entries compound: damage 100 with two AT20
				// entries of effect 150 over probability 100 gives 225; with none, damage comes
				// back unchanged.
				nValue *= (float)BuffDebuffList [i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT20_Probability;
			}
		}
		
		return (int)nValue;
	}
	
	public int GetAT2021IncAttack (List <BuffDebuffClass> BuffDebuffList, int nDamage) {
		float nValue = (float)(nDamage);
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT20" || BuffDebuffList[i].m_classSkill.m_sSkillType == "AT21") {
				// Uses the calculate option, not the effect value, as the numerator, and divides
				// by AT20_Probability for AT21 entries too.
				nValue *= (float)BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption / (float)SkillManager.instance.AT20_Probability;
			}
		}
		
		return (int)nValue;
	}
	
	public int GetAT21HPDec (List <BuffDebuffClass> BuffDebuffList) {
		float nValue = 0;
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList [i].m_classSkill.m_sSkillType == "AT21") {
				// Based on the player area's maximum health whichever side the list belongs to;
				// e.g. 1000 max HP, effect 5, probability 100 gives 50.
				nValue += mg_dungeon.instance.PlayerArea.fMaxHealth * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT21_Probability);
			}
		}
		
		return (int)nValue;
	}
	
	public bool GetDamageGuard(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList [i].m_classSkill.m_sSkillType == "AT16") {
				// Option 5 guards against every enemy; any other option guards only when its
				// attribute string from GetStrAtt equals enemy.m_sAtt. The first matching AT16
				// entry ends the scan.
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption != 5) {
					if(GameManager.instance.GetStrAtt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption) == enemy.m_sAtt)
						return true;
				} else {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Same shape as GetDamageDec, but GetSkillOpt gets the buff's own hero rather than the enemy,
	/// and the last AR01 hero's multiplier again applies to the full total.
	/// </summary>
	public int GetAddHeal(List<BuffDebuffClass> BuffDebuffList) {
		float nValue = 0;
		int nNB = 0;
		
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AR01") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					int nAddValue = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, BuffDebuffList[i].m_classHero, null, 0);
					nValue += nAddValue * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AR01_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}				
				nNB = (int)(nValue * BuffDebuffList[i].m_classHero.m_fAddAttHeal);
			}
		}
		return (int)nValue + nNB;
	}
	
	public bool CheckUseBuffList(List<BuffDebuffClass> BuffDebuffList) {
		bool bResult = false;
		
		m_AttackBuffList.Clear();
		
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT01" || BuffDebuffList[i].m_classSkill.m_sSkillType == "AT04") {
				m_AttackBuffList.Add(BuffDebuffList[i]);
				bResult = true;
			} else if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AC04") {
				// AC04 adds no attack entry and does not change the return value; outside raid
				// puzzles its normal value is added to the puzzle's first delay on every call
				// rather than replacing it.
				if(CMData.instance.mPuzzle_DungeonRaid)
					continue;
				
				mg_puzzle_cross.instance.fFirstDelayTime += SkillManager.instance.GetTypeNormalValue(BuffDebuffList[i].m_classSkill);
			}
		}
		return bResult;
	}
	
	/// <summary>
	/// Plain sum of AC05 values, flat or scaled by AC05_Probability, with no hero multiplier.
	/// </summary>
	public int GetEnemyATKDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC05") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					int nAddValue = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy, 0);
					nValue += nAddValue * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AC05_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
			}
		}
		return (int)nValue;		
	}
	
	/// <summary>
	/// Like GetEnemyATKDec, but for AC03 and AC03_Probability.
	/// </summary>
	public int GetEnemyDEFDec(List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList[i].m_classSkill.m_sSkillType == "AC03") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					int nAddValue = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, null, enemy, 0);
					nValue += nAddValue * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AC03_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
			}
		}
		return (int)nValue;		
	}
	
	public int CheckHPDECDuff (List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT02") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					// Passes both the buff's hero and the enemy to GetSkillOpt, unlike the AC
					// checks that pass only the enemy.
					int nAddValue = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, BuffDebuffList[i].m_classHero, enemy, 0);
					nValue += nAddValue * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT02_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
			}
		}
		return (int)nValue;
	}
	
	public int CheckAT10Debuff (List<BuffDebuffClass> BuffDebuffList, HeroClass enemy) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT10") {
				// Scales the casting hero's ATK as read at call time; e.g. ATK 500, effect 20,
				// probability 100 gives 100.
				nValue += (BuffDebuffList[i].m_classHero.GetHeroATK() * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT10_Probability));
			}
		}
		return (int)nValue;
	}
	
	/// <summary>
	/// Same aging and redraw as CheckDeleteBuffList, but for a PvP enemy.
	/// </summary>
	public void CheckDeleteBuffList_PVP (List<BuffDebuffClass> BuffDebuffList, bool isPlayer, PvPEnemyControl Enemy) {
		if (BuffDebuffList.Count == 0)
			return;
		
		bool bClearBuffDebuff = false;
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			BuffDebuffList [i].m_nBuffDebuffTurn--;
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AC04") {
				if(BuffDebuffList[i].m_nBuffDebuffTurn <= 1) {
					BuffDebuffList.RemoveAt(i);
					i--;
					bClearBuffDebuff = true;
				}
			}
			else {
				if (BuffDebuffList [i].m_nBuffDebuffTurn <= 0) {
					BuffDebuffList.RemoveAt (i);
					i--;
					bClearBuffDebuff = true;	
				}
			}
		}
		
		if (isPlayer && bClearBuffDebuff) {
			mg_dungeon.instance.PlayerArea.ClearBuffList ();
			for (int i = 0; i < BuffDebuffList.Count; i++) {
				mg_dungeon.instance.PlayerArea.SettingBuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
			}
		} else {
			if (bClearBuffDebuff) { 
				Enemy.ClearDebuffList ();
				for (int i = 0; i < BuffDebuffList.Count; i++) {
					Enemy.SettingDebuffList (BuffDebuffList [i].m_classSkill.m_sSkillType, i);	
				}
			}
		}
	}
	
	public int GetDamageDec_PVP (List<BuffDebuffClass> BuffDebuffList, PvPEnemyControl enemy) {
		float nValue = 0;
		int nNB = 0;
		for (int i = 0; i < BuffDebuffList.Count; i++) {
			if (BuffDebuffList [i].m_classSkill.m_sSkillType == "AC01") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					//계산식은 하나 적용중.
					int nAddValue2 = enemy.m_classEnemy.m_nAttack;
					nValue += nAddValue2 * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AC01_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
				nNB = (int)(nValue * BuffDebuffList[i].m_classHero.m_fAddAttHeal);
			}
		}
		
		return (int)nValue + nNB;
	}
	
	public int CheckHPDECDuff_PVP (List<BuffDebuffClass> BuffDebuffList) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT02") {
				if(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption > 0) {
					// Passes null where CheckHPDECDuff passes the enemy.
					int nAddValue = SkillManager.instance.GetSkillOpt(BuffDebuffList[i].m_classSkill.m_nSkillCalculateOption, BuffDebuffList[i].m_classHero, null, 0);
					nValue += nAddValue * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT02_Probability);
				} else {
					nValue += BuffDebuffList[i].m_classSkill.m_nSkillEffectValue;
				}
			}
		}
		return (int)nValue;
	}
	
	public int CheckAT10Debuff_PVP (List<BuffDebuffClass> BuffDebuffList) {
		float nValue = 0;
		for(int i = 0; i < BuffDebuffList.Count; i++) {
			if(BuffDebuffList[i].m_classSkill.m_sSkillType == "AT10") {
				nValue += (BuffDebuffList[i].m_classHero.GetHeroATK() * ((float)BuffDebuffList[i].m_classSkill.m_nSkillEffectValue / (float)SkillManager.instance.AT10_Probability));
			}
		}
		return (int)nValue;
	}	
}

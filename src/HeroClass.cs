using System.Reflection;

/// <summary>
/// One hero: a hero the player holds (a TBMB_HERO row joined with its TBSH_HERO row), a hero of the
/// hero table, an enemy of a stage, a helper or a PvP slot. Filled column by column by
/// InventoryManager and from the server's answers; the battle keeps its turn and HP state here.
/// </summary>
public class HeroClass
{
	// TBMB_HERO: the hero held.
	public long m_nMyHeroSQ;			// MHRO_SQ, 0 = empty slot
	public int m_nLV;
	public int m_nMaxLV;
	public int m_nCurrentExp;
	public int m_nMaxExp;
	public int m_nSkillLV;
	public int m_nCost;
	public int m_nMaxSocket;
	public int m_nUseSocketHero;
	public long m_nSocket1_HeroSQ;
	public long m_nSocket2_HeroSQ;
	public long m_nSocket3_HeroSQ;
	public long m_nSocket4_HeroSQ;
	public long m_nSocket5_HeroSQ;
	public int m_nSellCost;
	public int m_nHP;					// CURR_HP: the stat at the current level
	public int m_nATK;
	public int m_nRecup;
	public int m_nDEF;
	public int m_nAddHP;				// AD_HP: added on top of the level's stat
	public int m_nAddATK;
	public int m_nAddRecup;
	public string m_sHeroCurrStatus = string.Empty;	// U, K (locked) or S
	public bool m_bNewHero;
	public bool m_bBongIn;				// locked (CURR_STATE K)
	public int m_UnkownStep;			// collection-book step: 0 unknown, 1 battled, 2 owned

	// TBSH_HERO: the hero table.
	public int m_nHeroSQ;
	public string m_sHeroID = string.Empty;
	public string m_sHeroName = string.Empty;
	public int m_nHeroNameSQ;
	public int m_nSeachNum;
	public string m_sAtt = string.Empty;	// F, W, T, L, D
	public int m_nClassLV;
	public string m_sTribeType = string.Empty;
	public string m_sTendencyType = string.Empty;
	public int m_nContentSQ;
	public int m_nSkillIndex;
	public int m_nLeaderSkillIndex;
	public string m_sLvUpTypeNo = string.Empty;
	public int m_nLvUpMixExp;
	public int m_nLvUpMixCost;
	public int m_nEvolution1_HeroSQ;
	public int m_nEvolution2_HeroSQ;
	public int m_nEvolution3_HeroSQ;
	public int m_nEvolution4_HeroSQ;
	public int m_nEvolution5_HeroSQ;
	public int m_nEvolutionSQ;
	public int m_nEvolutionCost;
	public int m_nEnchatCost;
	public string m_sSex = string.Empty;
	public int m_nEnemyATKTurn;
	public string m_sEnemySizeType = string.Empty;
	public string m_sAtlasName = string.Empty;
	public string m_sThumbnailAtlas = string.Empty;
	public int m_nDefaultHP;			// BSC_HP: the stat at level 1
	public int m_nDefaultATK;
	public int m_nDefaultRecup;
	public int m_nDefaultMaxHP;			// MAX_HP: the stat at the max level
	public int m_nDefaultMaxATK;
	public int m_nDefaultMaxRecup;

	// A stage's enemy.
	public int m_nStageNo;
	public string m_sDropYN = string.Empty;	// N, G (gold) or H (hero)
	public int m_nDropGold;
	public int m_nTMP_SQ;

	// A helper from another member.
	public string m_sMemCD = string.Empty;
	public string m_sFriendName = string.Empty;
	public string m_sFriendType = string.Empty;
	public int m_nHelpCount;
	public int m_nUserLevel;
	public string m_sVIPOrderType = string.Empty;

	// The battle.
	public long m_nCurrentEnemyHP;
	public int m_nEnemyCurrentATKTurn;
	public bool m_bEnemyDie;
	public int m_nCurrentATK;
	public int m_nCurrentSkillTurn;
	public int m_nSkillUseTurn;
	public int m_nAddSkillTurn;
	public int m_nAddContinueTurn;
	public int m_nComboCount;
	public bool m_bAllAttack;
	public float m_fAddAttHeal;

	public int GetHeroHP() { return m_nHP + m_nAddHP; }
	public int GetHeroATK() { return m_nATK + m_nAddATK; }
	public int GetHeroREC() { return m_nRecup + m_nAddRecup; }

	public int GetEnemyHP() { return m_nHP; }
	public int GetEnemyATK() { return m_nATK; }
	public int GetEnemyDEF() { return m_nDEF; }

	public object Copy()
	{
		return MemberwiseClone();
	}

	// The slot keeps its object: every value is taken from the other hero.
	public void SetHero(HeroClass hero)
	{
		foreach (FieldInfo field in typeof(HeroClass).GetFields())
			field.SetValue(this, field.GetValue(hero));
	}

	// An empty slot.
	public void HeroInit()
	{
		SetHero(new HeroClass());
	}

	// The sender of a mail from the game's operators: the admin frame.
	public void CreateGM()
	{
		HeroInit();
		m_sHeroID = "gm";
		m_sAtt = "G";
		m_sThumbnailAtlas = "ThumbnailAtlas2";
		m_UnkownStep = 2;
	}

	// A helper for trying the helper list without a server.
	public void TestMerce1()
	{
		HeroInit();
		m_nMyHeroSQ = 1;
		m_nHeroSQ = 1;
		m_nLV = 1;
		m_sAtt = "F";
		m_sFriendType = "O";
		m_sFriendName = "Test";
		m_nUserLevel = 1;
	}
}

/*
 * Field-only types with no methods. EnemyInfo, EnemyDebuffList and PartySkillInfo are records that
 * GameData collects in lists, and EnemyDebuffList is used for both enemy debuffs and player buffs.
 * The list fields start null, so whoever fills a GameData must create them before adding entries.
 */
using System.Collections.Generic;

public class EnemyInfo {
	public int m_nEnemyIndex;
	public int m_nEnemyCurrentTurn;
	public int m_nEnemyCurrentHP;
	public float m_fEnemyPosX;
	public float m_fEnemyPosY;
	public float m_fEnemyPosZ;
}

public class EnemyDebuffList {
	public int m_nEnemyIndex;
	public long m_nMyHeroSQ;
	public int m_nDotTurn;
}

public class PartySkillInfo {
	public long m_nMyHeroSQ;
	public int m_nCurrentSkillTurn;
}

public class GameData {
	public string m_strGameState;
	public int m_nStageNB;
	public bool m_bFeverMode;
	public int m_nFeverAtt;
	public int m_nGetRune;
	public int m_nGetGold;
	public int m_nTutoStep;
	public List<EnemyInfo> m_EnemyInfo;
	public List<EnemyDebuffList> m_EnemyDebuffInfo;
	public int m_nPlayerHP;
	public List<EnemyDebuffList> m_PlayerBuffInfo;
	public List<PartySkillInfo> m_PartySkillInfo;
	// AT14 Damage Work
	public bool m_bAT14TurnPass;
	public float m_fAT14TurnPassVal;
	// AT17 Damage Work
	public bool m_bAT17TurnAtt;
	public int m_nAT17TurnAttOpt;
	public float m_fAT17TurnAttVal;
}

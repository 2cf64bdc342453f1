/// <summary>
/// Holds final level, experience, mana, quest, gold and crystal values; Init resets each of its ten
/// fields to zero.
/// </summary>
public class ResultData {
	 public int m_nFinalLV;
	 public int m_nFinalExp;
	 public int m_nFinalMaxExp;
	 public int m_nFinalMaxMana;
	 public int m_nFinalQuestRank;
	 public int m_nFinalMissionSQ;
	 public int m_nFinalQuestSQ;
	 public int m_nFinalMaxFndCount;
	 public int m_nFinalGold;
	 public int m_nFinalCrystal;
	
	public ResultData() {}
	
	/// <summary>
	/// Gives the same all-zero state as a new instance.
	/// </summary>
	public void Init() {
		m_nFinalLV = 0;
		m_nFinalExp = 0;
		m_nFinalMaxExp = 0;
		m_nFinalMaxMana = 0;
		m_nFinalQuestRank = 0;
		m_nFinalMissionSQ = 0;
		m_nFinalQuestSQ = 0;
		m_nFinalMaxFndCount = 0;
		m_nFinalGold = 0;
		m_nFinalCrystal = 0;
	}
}

/// <summary>
/// Holds battle counters and a mission-clear string; Init puts every field back to the values a new
/// instance starts with.
/// </summary>
public class BattleData {
	public int m_nClearQuestCount;
	public string m_sMissionClear = string.Empty;
	public int m_nBT_Crystal;
	public int m_nBT_Gold;
	public int m_nBT_Exp;
	
	public BattleData() {}
	
	public void Init() {
		m_nClearQuestCount = 0;
		m_sMissionClear = string.Empty;
		m_nBT_Crystal = 0;
		m_nBT_Gold = 0;
		m_nBT_Exp = 0;
	}
}

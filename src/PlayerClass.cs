/// <summary>
/// The member who is logged in (CMData.mPlayerInfo): the server's mem_data, kept as the menus and
/// the battle read and change it.
/// </summary>
public class PlayerClass
{
	public string m_sUserCode = string.Empty;		// mem_cd
	public string m_sNickName = string.Empty;
	public int m_nLV;								// mem_exp_sq
	public int m_nCurrentExp;
	public int m_nMaxExp;
	public int m_nCurrentGold;
	public int m_nCurrentCrystal;
	public int m_nHonorPoint;
	public int m_nCurrentMana;
	public int m_nMaxMana;
	public string m_ManaChangeTime = string.Empty;	// mana_chan_dttm: when mana last changed
	public int m_nMaxHeroInven;
	public int m_nMaxFriendInven;
	public int m_nQuestRank;
	public int m_nCurrentClearMission;
	public int m_nCurrentClearStage;
	public int mTutorialStep_Basic;
	public int mTutorialStep_PVP;
	public int mTutorialStep_Evolve;
	public int m_nMainCharSQ;
	public int m_nCurrSlotCount;
	public long m_nPartySlot1_HeroMSQ;				// the deck: the leader and four more
	public long m_nPartySlot2_HeroMSQ;
	public long m_nPartySlot3_HeroMSQ;
	public long m_nPartySlot4_HeroMSQ;
	public long m_nPartySlot5_HeroMSQ;
	public int m_nAverageCost;
	public int m_nAverageAttackDamage;
	public bool m_isRecomm;
	public bool m_isReview;
	public string m_sMemType = "N";
	public string m_sOrderType = "G";
}

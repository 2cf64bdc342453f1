/// <summary>
/// The PvP opponent (PVPEnemyManager): the member's en_info and the five heroes of its deck.
/// </summary>
public class cPVPEnemyPlayer
{
	public string m_sNickName = string.Empty;
	public int m_nLevel;
	public int m_nMainCharNB;
	public int m_nAttack;
	public int m_nTotalHealth;
	public string m_sAtt1 = string.Empty;
	public string m_sAtt2 = string.Empty;
	public string m_sAtt3 = string.Empty;
	public string m_sAtt4 = string.Empty;
	public string m_sAtt5 = string.Empty;
	public string m_sDeck1Thum = string.Empty;
	public string m_sDeck2Thum = string.Empty;
	public string m_sDeck3Thum = string.Empty;
	public string m_sDeck4Thum = string.Empty;
	public string m_sDeck5Thum = string.Empty;
}

/*
 * Holds one cPVPEnemyPlayer record for the current PVP opponent. The record is created in Start,
 * handed out by reference through GetPVPEnemy, and reset field by field by ClearEnemyInfo.
 */
using UnityEngine;

public class PVPEnemyManager : MonoBehaviour {

	private cPVPEnemyPlayer m_classPVPEnemy;

	public static PVPEnemyManager s_instance = null;
	
	public static PVPEnemyManager instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(PVPEnemyManager)) as PVPEnemyManager;
				if(s_instance == null)
				{
					Debug.Log("Fail to get PVPEnemyManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	// Use this for initialization
	void Start () {
		// Until Start runs the record is null, so GetPVPEnemy returns null and ClearEnemyInfo has
		// no object to reset.
		m_classPVPEnemy = new cPVPEnemyPlayer();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public cPVPEnemyPlayer		GetPVPEnemy()
	{
		return m_classPVPEnemy;
	}

	/// <summary>
	/// Resets the same object in place, so a caller holding the reference from GetPVPEnemy sees the
	/// zeroed numbers and empty strings.
	/// </summary>
	public void ClearEnemyInfo()
	{
		m_classPVPEnemy.m_nAttack = 0;
		m_classPVPEnemy.m_nLevel = 0;
		m_classPVPEnemy.m_nMainCharNB = 0;
		m_classPVPEnemy.m_nTotalHealth = 0;
		m_classPVPEnemy.m_sNickName = string.Empty;
		m_classPVPEnemy.m_sAtt1 = string.Empty;
		m_classPVPEnemy.m_sAtt2 = string.Empty;
		m_classPVPEnemy.m_sAtt3 = string.Empty;
		m_classPVPEnemy.m_sAtt4 = string.Empty;
		m_classPVPEnemy.m_sAtt5 = string.Empty;
		m_classPVPEnemy.m_sDeck1Thum = string.Empty;
		m_classPVPEnemy.m_sDeck2Thum = string.Empty;
		m_classPVPEnemy.m_sDeck3Thum = string.Empty;
		m_classPVPEnemy.m_sDeck4Thum = string.Empty;
		m_classPVPEnemy.m_sDeck5Thum = string.Empty;
	}
}

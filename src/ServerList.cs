using UnityEngine;

public class ServerList
{
	public int m_nServerIndex;
	public string m_sServerName;
	public string m_sServerAddr;
}

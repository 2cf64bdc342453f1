using UnityEngine;

/// <summary>
/// One server entry. m_nServerIndex is matched against the clicked button's name.
/// </summary>
public class ServerList
{
	public int m_nServerIndex;
	public string m_sServerName;
	public string m_sServerAddr;
	// The server's patch folder, where its version, patch list and downloads are found.
	public string m_sPatchPath;
}

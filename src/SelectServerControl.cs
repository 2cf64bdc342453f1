/*
 * Fetches the channel list, builds one button per channel, and on a click stores the chosen
 * server's address and patch paths before starting the login for the current store build. Start
 * calls CallServerList, which starts a 30 second timeout and asks ServerListManager to deliver the
 * reply to recvServerList by name; Update counts the timeout and recvServerList stops it. An error
 * result, an empty reply or a timeout all lead to ErrorPopup, whose buttons call back into
 * ClickRetry_FromPopup and ClickCancel_FromPopup. m_listServerList keeps the parsed channels so
 * the click handler can find them by index.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SelectServerControl:MonoBehaviour
{	
	//서버 리스트 system 스크립트
	public ServerListBTNControl ServerListPrefab;
	public GameObject ServerListDragPanel;
	private Vector3 ServerListButtonPos = new Vector3(0.0f,0.0f,-10.0f);
	/// <summary>
	/// Seconds elapsed since StartTimeOut; it only advances while m_bStartTimeOutCheck is true.
	/// </summary>
	private float m_fStartTimeOutTime = 0.0f;
	private bool m_bStartTimeOutCheck = false;
	private float m_fTimeOutTimeLimit = 30.0f;
	private List<ServerList> m_listServerList = new List<ServerList>();
	public GameObject TopIcon;

	// Use this for initialization
	void Start()
	{
		// TopIcon is shown for CHA91 and hidden for the three other listed states; for any other
		// state it is left as the scene set it.
		if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			TopIcon.SetActiveRecursively(true);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{			
			TopIcon.SetActiveRecursively(false);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{			
			TopIcon.SetActiveRecursively(false);
		}
		else if(CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
		{			
			TopIcon.SetActiveRecursively(false);
		}
		CallServerList();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_bStartTimeOutCheck == true) {
			m_fStartTimeOutTime += Time.deltaTime;
			
			// At 60 frames per second the limit of 30 is reached after about 1800 frames; the
			// check is stopped first so the retry popup appears once.
			if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit) {
				StopTimeOut ();
				RetryPopupCall();
			}
		}
	}
	
	private void CallServerList()
	{
		StartTimeOut(30.0f);
		LoadingPop.instance.Show();
		// The reply arrives by SendMessage to the method named "recvServerList" on this object, so
		// that string must match the method below.
		ServerListManager.instance.SCall_RecvServerList(gameObject, "recvServerList");
	}
	
	public void recvServerList(string result)
	{
		LoadingPop.instance.Hide();
		
		// Stopping the timer here keeps Update from raising a retry popup after the reply has been
		// handled.
		StopTimeOut();
		
		// ServerListManager passes string.Empty when the request failed, which leads to the retry
		// popup at the end.
		if(result != string.Empty)
		{
			JsonData recisteninfo = JsonMapper.ToObject(result);
			
			if (recisteninfo["result"].ToString() == "1")
			{
				if(m_listServerList.Count > 0)
				{
					m_listServerList.RemoveRange(0, m_listServerList.Count-1);
				}
				m_listServerList.Clear();

				// With no channels the loop below does not run, so only the error popup is shown.
				if(recisteninfo["ch_list"].Count <= 0)
				{
					ErrorPopup.instance.ShowPopup(gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
				}
				
				for(int i=0 ; i<recisteninfo["ch_list"].Count ; i++)
				{
					ServerList setinfo = new ServerList();
					
					int nServerIndex = 0;
					// A blank idx becomes server index 0.
					if(recisteninfo["ch_list"][i]["idx"].ToString().Trim() != string.Empty)
					{
						nServerIndex = int.Parse(recisteninfo["ch_list"][i]["idx"].ToString().Trim());
					}
					
					setinfo.m_nServerIndex = nServerIndex;
					setinfo.m_sServerName = recisteninfo["ch_list"][i]["ch_nm"].ToString().Trim();
					setinfo.m_sServerAddr = recisteninfo["ch_list"][i]["ch_ip"].ToString().Trim();
					
					string sAssetName= string.Empty;
					
					// sAssetName selects the store's asset bundle folder; for any state not listed
					// it stays empty and the paths join patch_ip straight to the file names.
					if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
					{
						if (CMDefineData.OsType == CMDefineData.OS_TYPE.APPLE)
							sAssetName = "/IOS91ComAssetbundle/";
						else
							sAssetName = "/91ComAssetbundle/";
					}
					else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
					{
						sAssetName = "/DCNAssetbundle/";
					}
					else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
					{
						sAssetName = "/UCAssetbundle/";
					}
					else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
					{
						sAssetName = "/BAIDUAssetbundle/";
					}
					
					// These three paths are rewritten on every pass, so after the loop they point
					// at the last channel's patch folder until ClickSelectServer sets the chosen
					// one.
					DownLoadAssetBudle.instance.WebServerVersionPath = recisteninfo["ch_list"][i]["patch_ip"].ToString().Trim() + sAssetName + "version.html";
					DownLoadAssetBudle.instance.WebServerPatchListPath = recisteninfo["ch_list"][i]["patch_ip"].ToString().Trim() + sAssetName + "PatchList.txt";
					DownLoadAssetBudle.instance.WebServerDownLoadPath = recisteninfo["ch_list"][i]["patch_ip"].ToString().Trim() + sAssetName + "download/";
					
					
					ServerListBTNControl obj = Instantiate(ServerListPrefab, ServerListButtonPos, transform.rotation) as ServerListBTNControl;
					obj.transform.parent = ServerListDragPanel.transform;
					// The button is named with the server index; ClickSelectServer parses the name
					// back to find the entry, so it must stay a plain integer.
					obj.name = setinfo.m_nServerIndex.ToString();
					// Buttons stack 90 units apart downward: the third channel (i = 2) sits at y
					// -180.
					obj.transform.localPosition = new Vector3(ServerListButtonPos.x, ServerListButtonPos.y- (i*90), ServerListButtonPos.z);
					obj.ServerNameText.text = setinfo.m_sServerName;
					obj.ServerNameTextBG.text = setinfo.m_sServerName;

					UIButtonMessage tempmsg = (UIButtonMessage)obj.GetComponent("UIButtonMessage");
					// UIButtonMessage sends the click to ClickSelectServer on this object, passing
					// the button's GameObject.
					tempmsg.target = gameObject;
					tempmsg.functionName = "ClickSelectServer";
					
					// Two channels or fewer leave every button's drag disabled; three or more
					// enable it on each.
					if(recisteninfo["ch_list"].Count <= 2)
					{
						UIDragPanelContents dragcontent = (UIDragPanelContents)obj.GetComponent("UIDragPanelContents");
						dragcontent.enabled = false;
					}
					else
					{
						UIDragPanelContents dragcontent = (UIDragPanelContents)obj.GetComponent("UIDragPanelContents");
						dragcontent.enabled = true;
					}					
					
					// Kept with the entry so a later click can rebuild the three download paths
					// for that server.
					setinfo.m_sPatchPath = recisteninfo["ch_list"][i]["patch_ip"].ToString().Trim() + sAssetName;
					m_listServerList.Add(setinfo);
				}
			}
			else
			{
				// Any result other than "1" shows the same retry or cancel popup.
				string sErrorCode = recisteninfo["msg"].ToString().Trim();
				ErrorPopup.instance.ShowPopup(gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			RetryPopupCall();
		}
	}
	
	public void ClickSelectServer(GameObject obj)
	{
		Debug.Log("Click : " + obj.name);
		// If several entries share this index the first one in the list is used; with no match the
		// address and paths keep their previous values.
		int nJoinServerIndex = int.Parse(obj.name);
		
		GameManager.instance.m_nCurrentJoinServerIndex = nJoinServerIndex;
		for(int i=0 ; i<m_listServerList.Count ; i++)
		{
			if(m_listServerList[i].m_nServerIndex == nJoinServerIndex)
			{
				GameManager.instance.m_sSelectServerAddr = m_listServerList[i].m_sServerAddr;
				DownLoadAssetBudle.instance.WebServerVersionPath = m_listServerList[i].m_sPatchPath + "version.html";
				DownLoadAssetBudle.instance.WebServerPatchListPath = m_listServerList[i].m_sPatchPath + "PatchList.txt";
				DownLoadAssetBudle.instance.WebServerDownLoadPath = m_listServerList[i].m_sPatchPath + "download/";
				break;
			}
		}
		
		// The panel is hidden before login starts; when m_bNormalLogin is true nothing more
		// happens here.
		this.gameObject.SetActiveRecursively(false);
		Debug.Log(GameManager.instance.m_bNormalLogin);
		if(GameManager.instance.m_bNormalLogin == false)
		{				
			// Each store build starts its own SDK login behind the loading popup; CHA91 on Apple
			// calls NormalLogin, on other systems CheckVersion.
			if(CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
			{
				LoadingPop.instance.Show();
				if(CMDefineData.OsType == CMDefineData.OS_TYPE.APPLE)
				{	API91COMEventListener.instance.NormalLogin();	}
				else 
				{	API91COMEventListener.instance.CheckVersion();	}
			}
			else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
			{
				LoadingPop.instance.Show();
				DownJoyEventListener.instance.Login();
			}
			else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
			{
				LoadingPop.instance.Show();
				UCGameSdk.instance.UCInitLogin();	
			}
			else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
			{
				LoadingPop.instance.Show();
				BaiduEventListener.instance.NormalLogin();	
			}
		}
	}
	
	private void StartTimeOut(float fTimeLimit)
	{
		// Restarts the count from zero each time, so a retry gets the full limit again.
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}
	
	private void RetryPopupCall()
	{
		LoadingPop.instance.Hide();
		ErrorPopup.instance.ShowPopup(gameObject, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	
	private void ClickRetry_FromPopup()
	{
		// Called by name from ErrorPopup's retry button; the request is rerun with a fresh timeout
		// and loading popup.
		CallServerList();
	}
	
	private void ClickCancel_FromPopup()
	{
		Application.Quit();
	}
}

/*
 * Sends the game's HTTP POST requests with Unity's WWW class and hands each reply back by name.
 * Each SCall method builds a WWWForm, creates the WWW and starts SReceive_CommonFunction, which
 * waits for the request, then calls SendMessage on the target with the reply text, or with
 * string.Empty if the request failed. The channel list comes from mUseURL; every other request
 * goes to GameManager.m_sSelectServerAddr, so a server must be chosen first. session_ident holds
 * header values, and SReceive_SaveSesseion stores the session cookie in it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net;

public class ServerListManager : MonoBehaviour
{
	
	/// <summary>
	/// Base address of the channel list server; only SCall_RecvServerList uses it.
	/// </summary>
	public string mUseURL = "http://203.0.113.10";
	static ServerListManager s_instance = null;
	
	public static ServerListManager instance{
		get{
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(ServerListManager)) as ServerListManager;
				if(null == s_instance){
					Debug.Log("Fail to get ServerListManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	string mSessionID = string.Empty;
	
	WWWForm mform;
	WWW www;
	
	Hashtable session_ident;
	
	GameObject mSendObject;
	string mSendFunction;
		
	void OnApplicationQuit()
	{
		// Clearing the static field makes the next lookup search the scene again instead of
		// reusing this object.
		s_instance = null;
	}
	
	void Awake()
	{
		mform = new WWWForm();
		mform.AddField("dummy", 0);
		
		session_ident = new Hashtable();
		// session_ident ends up as the header table of a one-field form, replacing the empty table
		// made on the line above.
		session_ident = mform.headers;
	}
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	public IEnumerator SReceive_SaveSesseion(WWW ServerCallObj, GameObject ftarget, string fname)
	{
		// Yielding a WWW suspends the coroutine until the download finishes or fails.
		yield return ServerCallObj;
		StopCoroutine("SReceive_SaveSesseion");
		
		Debug.Log("cookie : " + ServerCallObj.responseHeaders);
		GameManager.instance.WriteLog("SReceive -> Txt : " + ServerCallObj.text);

		
		if (ServerCallObj.error == null)
		{
			GameManager.instance.WriteLog("cookie received");

			// Keeps only the part before the first semicolon, so "sid=abc; path=/" becomes
			// "sid=abc". A successful reply must carry a SET-COOKIE header, since the dictionary
			// lookup throws without it.
			session_ident["Cookie"] = ServerCallObj.responseHeaders["SET-COOKIE"].Split(';')[0];
			
			// With a null target the reply is dropped on both paths.
			if (ftarget != null)
			{
				ftarget.SendMessage(fname, ServerCallObj.text);
			}
			
		}
		else if (ftarget != null)
		{
			// Failure is reported as an empty string, which callers such as recvServerList check
			// for.
			ftarget.SendMessage(fname, string.Empty);
		}			
		
	}
	
	public IEnumerator SReceive_CommonFunction(WWW ServerCallObj, GameObject ftarget, string fname)
	{
		yield return ServerCallObj;
		StopCoroutine("SReceive_CommonFunction");

		GameManager.instance.WriteLog("SReceive -> Txt : " + ServerCallObj.text);

		if (ServerCallObj.error == null)
		{
			
			if (ftarget != null)
			{
				GameManager.instance.WriteLog("SReceive_CommonFunction!!! " + ServerCallObj.text + " == " + fname);
				
				// SendMessage calls the method by its string name on the target's components;
				// fname must name a method that takes one string.
				ftarget.SendMessage(fname, ServerCallObj.text);
			}
		}
		else if (ftarget != null)
		{
			GameManager.instance.WriteLog("SReceive_CommonFunction!!!  == " + fname);
			ftarget.SendMessage(fname, string.Empty);
		}
		GameManager.instance.WriteLog("SReceive_CommonFunction!!!  Complete!!!!");
	}

	public void SCall_RecvServerList(GameObject ftarget, string fname)
	{
		string myURL = mUseURL + "/channel_list.php";

		WWWForm myForm = new WWWForm();
		
		// market_id is the enum name of the store state, such as "UC".
		myForm.AddField("market_id", CMDefineData.IapState.ToString());
		WWW myWWW = new WWW(myURL , myForm);
		
		GameManager.instance.WriteLog("SCall_RecvServerList  ");
		StartCoroutine(SReceive_CommonFunction(myWWW, ftarget, fname));
	}

	public void SCall_MemCheck(string memuin, GameObject ftarget, string fname)
	{
		// Relies on m_sSelectServerAddr having been set by ClickSelectServer.
		string myURL = GameManager.instance.m_sSelectServerAddr + "/join_part/mem_check.php";

		WWWForm myForm = new WWWForm();
		
		// Sends the device's unique identifier as mem_uid alongside memuin and the store state.
		myForm.AddField("mem_uid", SystemInfo.deviceUniqueIdentifier);
		myForm.AddField("mem_uin", memuin);
		myForm.AddField("market_id", CMDefineData.IapState.ToString());

		WWW myWWW = new WWW(myURL , myForm);
		
		GameManager.instance.WriteLog("SCall_MemCheck  : " + SystemInfo.deviceUniqueIdentifier + " , " + memuin + " , " + CMDefineData.IapState.ToString());
		StartCoroutine(SReceive_CommonFunction(myWWW, ftarget, fname));
	}

	public void SCall_ChangeMemberType(GameObject ftarget, string fname)
	{   
		string myURL = GameManager.instance.m_sSelectServerAddr + "/join_part/change_mem_type.php";

		WWWForm myForm = new WWWForm();
		
		if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
		{
			// The old user number and the device identifier are sent as MD5 sums, while the new
			// user number is sent as is.
			myForm.AddField("mem_uin_en", GameManager.instance.Md5Sum(API91COMEventListener.instance.m_sLoginUin));
			myForm.AddField("new_mem_uin", API91COMEventListener.instance.m_sNewLoginUin);
			myForm.AddField("mem_uid", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));
			
			GameManager.instance.WriteLog("SCall_ChangeMemberType mem_uin_en : " 
						+ GameManager.instance.Md5Sum(API91COMEventListener.instance.m_sLoginUin) + ", new_mem_uin : " + API91COMEventListener.instance.m_sNewLoginUin);
		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
		{
			myForm.AddField("mem_uin_en", GameManager.instance.Md5Sum(DownJoyEventListener.instance.m_sLoginUin));
			myForm.AddField("new_mem_uin", DownJoyEventListener.instance.m_sNewLoginUin);
			myForm.AddField("mem_uid", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));

			GameManager.instance.WriteLog("SCall_ChangeMemberType mem_uin_en : " 
						+ GameManager.instance.Md5Sum(DownJoyEventListener.instance.m_sLoginUin) + ", new_mem_uin : " + DownJoyEventListener.instance.m_sNewLoginUin);

		}
		else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
		{
			myForm.AddField("mem_uin_en", GameManager.instance.Md5Sum(UCGameSdk.instance.m_sLoginUin));
			myForm.AddField("new_mem_uin", UCGameSdk.instance.m_sNewLoginUin);
			myForm.AddField("mem_uid", GameManager.instance.Md5Sum(SystemInfo.deviceUniqueIdentifier));

			GameManager.instance.WriteLog("SCall_ChangeMemberType mem_uin_en : " 
						+ GameManager.instance.Md5Sum(UCGameSdk.instance.m_sLoginUin) + ", new_mem_uin : " + UCGameSdk.instance.m_sNewLoginUin);
		}
		

		// Posts the form's bytes; for a store state other than the three above no fields were
		// added before this.
		WWW myWWW = new WWW(myURL , myForm.data);
		
		StartCoroutine(SReceive_CommonFunction(myWWW, ftarget, fname));
	}

	public void SCall_LoginCheck_UC(string sid, GameObject ftarget, string fname)
	{
		string myURL = GameManager.instance.m_sSelectServerAddr + "/join_part/check_uc.php";
		
		WWWForm myForm = new WWWForm();

		// Passes the caller's sid as c_sid to the selected server's check page.
		myForm.AddField("c_sid", sid);
		WWW myWWW = new WWW(myURL , myForm);
		GameManager.instance.WriteLog("SCall_LoginCheck_UC  ");
		StartCoroutine(SReceive_CommonFunction(myWWW, ftarget, fname));
	}	
}

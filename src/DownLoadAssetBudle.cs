using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Talks to the patch host that the selected channel names: the app and patch versions
/// (version.html), the patch list (PatchList.txt) and its files (download/), and the asset bundles
/// whose atlases and objects the scenes use. Each answer goes to the method its caller names.
/// </summary>
public class DownLoadAssetBudle : MonoBehaviour
{
	[HideInInspector] public string WebServerVersionPath = string.Empty;
	[HideInInspector] public string WebServerPatchListPath = string.Empty;
	[HideInInspector] public string WebServerDownLoadPath = string.Empty;

	[HideInInspector] public string m_sAppVersion = "0";
	[HideInInspector] public string m_sPatchVersion = "0";
	public List<ResourceDB> m_PatchListInfo = new List<ResourceDB>();

	// The bundles loaded so far, each as the object made from it, by bundle name.
	private IDictionary<string, GameObject> m_LoadBundleList = new Dictionary<string, GameObject>();

	private static DownLoadAssetBudle s_instance = null;
	public static DownLoadAssetBudle instance
	{
		get
		{
			if (null == s_instance)
			{
				s_instance = FindObjectOfType(typeof(DownLoadAssetBudle)) as DownLoadAssetBudle;
				if (null == s_instance)
				{
					Debug.Log("Fail to get DownLoadAssetBudle Manager Instance");
				}
			}
			return s_instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// version.html holds the app version on its first line and the patch version on its second.
	/// </summary>
	public void GetServerVersion()
	{
		StartCoroutine(LoadServerVersion());
	}

	IEnumerator LoadServerVersion()
	{
		WWW www = new WWW(WebServerVersionPath);
		yield return www;

		if (www.error != null)
		{
			ShowLoadError("GetServerVersion", www.error);
			yield break;
		}
		string[] lines = www.text.Split('\n');
		m_sAppVersion = lines[0].Trim();
		m_sPatchVersion = lines.Length > 1 ? lines[1].Trim() : m_sPatchVersion;
		LoadingControl.instance.ReceiveCheckAppVersion();
	}

	/// <summary>
	/// PatchList.txt holds a line per file: "version,download name;resource name,first load".
	/// </summary>
	public void GetPatchList()
	{
		StartCoroutine(LoadPatchList());
	}

	IEnumerator LoadPatchList()
	{
		WWW www = new WWW(WebServerPatchListPath);
		yield return www;

		if (www.error != null)
		{
			ShowLoadError("GetPatchList", www.error);
			yield break;
		}
		m_PatchListInfo.Clear();
		foreach (string line in www.text.Split('\n'))
		{
			string[] fields = line.Trim().Split(',');
			if (fields.Length < 3)
				continue;
			ResourceDB info = new ResourceDB();
			info.m_sVersion = fields[0].Trim();
			info.m_sFileName = fields[1].Trim();
			info.m_sFirstLoad = fields[2].Trim();
			m_PatchListInfo.Add(info);
		}
		LoadingControl.instance.SetPatchList();
	}

	/// <summary>
	/// The file is fetched by its download name and kept in the data folder's assetbundle/ under
	/// its resource name, where LoadingControl loads the bundles from.
	/// </summary>
	public void DownLoadFile(string sFileName)
	{
		StartCoroutine(LoadPatchFile(sFileName.Split(';')));
	}

	IEnumerator LoadPatchFile(string[] names)
	{
		WWW www = new WWW(WebServerDownLoadPath + names[0]);
		yield return www;

		if (www.error != null)
		{
			ShowLoadError("DownLoadFile " + names[0], www.error);
			yield break;
		}
		string folder = Application.dataPath + "/assetbundle/";
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(folder + names[1], www.bytes);

		LoadingControl.instance.PluseRealDownCount();
		LoadingControl.instance.NextCheckFile();
	}

	private void ShowLoadError(string sStep, string sError)
	{
		LoadingControl.instance.Text_contents.text = "Download Error! Restart the Game!";
		LoadingControl.instance.Text_contentsBG.text = LoadingControl.instance.Text_contents.text;
		GameManager.instance.WriteLog(sStep + " error : " + sError);
	}

	// A user interface atlas, unloaded by ResetUnload when its page is done with it.
	public void LoadAtlas(string sName, GameObject ftarget, string fname)
	{
		StartCoroutine(LoadBundle(sName, ftarget, fname, false));
	}

	// A hero's atlas, for the battle and the hero pages.
	public void ResourceLoadAtlas(string sName, GameObject ftarget, string fname)
	{
		StartCoroutine(LoadBundle(sName, ftarget, fname, false));
	}

	// The thumbnails and the sound and voice managers, kept for the whole game.
	public void ThumbnailLoadAtlas(string sName, GameObject ftarget, string fname)
	{
		StartCoroutine(LoadBundle(sName, ftarget, fname, true));
	}

	/// <summary>
	/// Fetches sName.unity3d from the patch host's download folder once, makes its object (named as
	/// the bundle, so GameObject.Find reaches it) and then sends fname to ftarget.
	/// </summary>
	IEnumerator LoadBundle(string sName, GameObject ftarget, string fname, bool bKeep)
	{
		if (!m_LoadBundleList.ContainsKey(sName) || m_LoadBundleList[sName] == null)
		{
			WWW www = new WWW(WebServerDownLoadPath + sName + ".unity3d");
			yield return www;

			if (www.assetBundle == null)
			{
				GameManager.instance.WriteLog("LoadBundle " + sName + " error : " + www.error);
				yield break;
			}
			GameObject oData = www.assetBundle.Load(sName, typeof(GameObject)) as GameObject;
			GameObject mObject = (GameObject)Instantiate(oData);
			mObject.name = sName;
			if (bKeep)
				DontDestroyOnLoad(mObject);
			m_LoadBundleList[sName] = mObject;
		}
		if (ftarget != null)
			ftarget.SendMessage(fname);
	}

	public UIAtlas GetAtlas(string sName)
	{
		if (m_LoadBundleList.ContainsKey(sName) && m_LoadBundleList[sName] != null)
			return m_LoadBundleList[sName].GetComponent<UIAtlas>();
		return null;
	}

	public void ResetUnload(string sName)
	{
		if (m_LoadBundleList.ContainsKey(sName))
		{
			Destroy(m_LoadBundleList[sName]);
			m_LoadBundleList.Remove(sName);
		}
	}
}

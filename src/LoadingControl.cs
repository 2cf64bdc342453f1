/*
 * Runs the startup sequence of the loading scene. Once the player taps start and is logged in, it
 * reads the bundled app version and compares it with the server's. It then compares the local
 * patch version with the server's and either offers a patch download or loads resources. Patch
 * entries are walked one at a time through DownLoadAssetBudle, and resources are loaded one file
 * at a time. First-load bundles are instantiated and then detected by name in Update. Four atlas
 * loads are then chained by callback names, the menu scene is loaded additively, and MainOBJ is
 * destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One row of the resource list, or of the patch list with the version that brought it. A
/// first-load flag of "Y" means the bundle is loaded and instantiated at startup.
/// </summary>
public class ResourceDB
{
    public string m_sVersion;
    public string m_sFileName;
    public string m_sFirstLoad;
    /// <summary>
    /// Set by CheckLoadResource once an object named after the file is found in the scene.
    /// </summary>
    public bool m_bLoadComplete;
}


public class LoadingControl : MonoBehaviour {
    /// <summary>
    /// Text file holding the app version as a decimal number, read from a platform-specific
    /// location by GetClientAppVersion.
    /// </summary>
    const string AppVerName = "APPVERSION.txt";

    public string m_sClientAppVersion = string.Empty;
    public string m_sClientPatchVersion = string.Empty;
    /// <summary>
    /// Read after dbAccess calls; LoadResource walks it by m_nResourceListCount and
    /// CheckResourceList clears it before each lookup.
    /// </summary>
    public List<ResourceDB> m_ResourceList = new List<ResourceDB>();

    bool m_bFirstClick = false;

    public GameObject StartImg;

    WWW loadClientAppVer;
    List<AssetBundle> assetBundlelist = new List<AssetBundle>();

    /// <summary>
    /// Index of the current entry in the downloader's patch list; within this class only
    /// NextCheckFile advances it.
    /// </summary>
    int m_nPatchListCount = 0;
    /// <summary>
    /// Index of the next resource for LoadResource and the numerator of its gauge.
    /// </summary>
    int m_nResourceListCount = 0;
    /// <summary>
    /// While true, Update calls CheckLoadResource every frame.
    /// </summary>
    bool m_bLoading = false;
    public float           GageBarSize;

    public UILabel           Text_contents;
    public UILabel           Text_contentsBG;
    public UISlicedSprite    Gagebar;
    public UISlicedSprite GagebarBG;        // 참고할 게이지바

    public NewAppVersionPopControl NewAppCon;
    public NewDownloadDataPopControl NewDownCon;

    public static LoadingControl    s_instance = null;
    public static LoadingControl instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(LoadingControl)) as LoadingControl;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get LoadingControl Manager Instance");
                }
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Set when LoadResource has passed the last entry; CheckLoadResource needs it before
    /// finishing.
    /// </summary>
    bool m_bResourceLoadEnd = false;
    bool m_bCreateSound = false;
    bool m_bCreateThum = false;

    /// <summary>
    /// First-load entries found in the scene so far, compared against m_nMaxLoadResourceCount
    /// counted in LoadResourceListDB.
    /// </summary>
    int m_nLoadResourceCount = 0;
    int m_nMaxLoadResourceCount = 0;
    /// <summary>
    /// Patch entries newer than the client version, and those counted as actually downloaded; their
    /// ratio sets the gauge during patching.
    /// </summary>
    int m_nMaxPatchListCount = 0;
    int m_nRealPatchListCount = 0;

    /// <summary>
    /// Set by LoadMenuScene; Update polls it and clears it once the scene has loaded.
    /// </summary>
    AsyncOperation asyncOperation;

    public GameObject MainOBJ;

    bool m_bStartGame = false;

	// Use this for initialization
	void Awake () {
        // The loading-scene flag stays set until ClickStart clears it.
        GameManager.instance.m_bLoadingScene = true;
        GameManager.instance.WriteLogSetting();
        dbAccess dbAPI = dbAccess.instance;
        StartCoroutine(dbAPI.OpenDB("SHDB.db", true));
	}
	
	// Update is called once per frame
	void Update () {
        // Escape, which is also the Android back key, opens the exit popup at any stage of
        // loading.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LoadExitPop.instance.ShowPop();
        }

        if(m_bLoading)
            CheckLoadResource();

        if (asyncOperation != null)
        {
            // When the additive menu load finishes, the popup shown by StartGame is hidden, server
            // data is set up and MainOBJ is destroyed; clearing asyncOperation first makes this
            // run once.
            if (asyncOperation.isDone)
            {
                asyncOperation = null;
                LoadingPop.instance.Hide();

                ServerManager.instance.InitServerData();

                Destroy(MainOBJ);
            }
        }
	}

    public GameObject ChangeAccountBTN;
    [HideInInspector]
    public bool m_bChangeAccountClick = false;

    

    public UILabel Version;
    public UISprite IntroImg;

    void Start()
    {
        Version.text = GameManager.instance.m_strVersion;

        Text_contents.gameObject.SetActiveRecursively(false);
        Text_contentsBG.gameObject.SetActiveRecursively(false);

        GagebarBG.gameObject.SetActiveRecursively(false);

        Gagebar.transform.localScale = new Vector3(0, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
        Gagebar.gameObject.SetActiveRecursively(false);

        IntroImg.spriteName = "intro";

        // The change-account button is shown for CHA91, hidden for DCN, UC and BAIDU, and left as
        // placed for other states; BAIDU also switches the intro image.
        if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
        {
            ChangeAccountBTN.gameObject.SetActiveRecursively(true);
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
        {
            ChangeAccountBTN.gameObject.SetActiveRecursively(false);
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
        {
            ChangeAccountBTN.gameObject.SetActiveRecursively(false);
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
        {
            IntroImg.spriteName = "intro02";
            ChangeAccountBTN.gameObject.SetActiveRecursively(false);
        }
    }

    public void ClickStart()
    {
        GameManager.instance.m_bLoadingScene = false;
        // isLogin ends true for a normal login, for a listed SDK whose login id is non-empty, and
        // for any other IAP state.
        bool isLogin = false;

        if (GameManager.instance.m_bNormalLogin)
            isLogin = true;

        if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
        {
            if (API91COMEventListener.instance.m_sLoginUin.Length > 0)
            {
                isLogin = true;
            }
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
        {
            if (DownJoyEventListener.instance.m_sLoginUin.Length > 0)
            {
                isLogin = true;
            }
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
        {
            if (UCGameSdk.instance.m_sLoginUin.Length > 0)
            {
                isLogin = true;
            }
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
        {
            if (BaiduEventListener.instance.m_sLoginUin.Length > 0)
            {
                isLogin = true;
            }
        }
        else
        {
            isLogin = true;
        }

        // When logged in, the start controls are hidden and the version checks begin; otherwise
        // the loading popup is shown and the SDK's login is started.
        if (isLogin)
        {
            ChangeAccountBTN.SetActiveRecursively(false);
            StartImg.SetActiveRecursively(false);
            CheckServerVersion();
        }
        else
        {
            if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
            {
                LoadingPop.instance.Show();
                API91COMEventListener.instance.NormalLogin();
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
            {
                LoadingPop.instance.Show();
                DownJoyEventListener.instance.Login();
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
            {
                LoadingPop.instance.Show();
                UCGameSdk.instance.login(false, string.Empty);
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
            {
                LoadingPop.instance.Show();
                BaiduEventListener.instance.NormalLogin();
            }
        }
    }

    public void ClickChangeAccount()
    {
        // A normal login has no account to change, so nothing happens.
        if (GameManager.instance.m_bNormalLogin)
            return;

        m_bChangeAccountClick = true;
        if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
        {
            if (API91COMEventListener.instance.m_sLoginUin.Length > 0)
            {
                // In state "G" the change is requested with this object and "ClickChangeAccount"
                // as the callback, so this method can run again from there; in other states the
                // platform screen opens.
                if (API91COMEventListener.instance.m_sLoginState == "G")
                {
                    LoadingPop.instance.Show();

                    API91COMEventListener.instance.ChangeAccountLogin(gameObject, "ClickChangeAccount");
                }
                else
                {
                    API91COMEventListener.instance.LDNdEnterPlatform();
                }
            }
            else
            {
                API91COMEventListener.instance.ChangeLogin();
            }
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
        {
            // DCN changes account by logging out and in again, with the listener told it is an
            // account change.
            DownJoyEventListener.instance.m_bClickChangeAccount = true;
            DownJoyEventListener.instance.Logout();
            DownJoyEventListener.instance.Login();
        }
    }

    void CheckServerVersion()
    {
        Text_contents.gameObject.SetActiveRecursively(true);
        Text_contentsBG.gameObject.SetActiveRecursively(true);

        Text_contents.text = "Checking App Version....";
        Text_contentsBG.text = Text_contents.text;
        // GetClientAppVersion reads the file and then hands over to the downloader's server
        // version request.
        StartCoroutine(GetClientAppVersion());
    }

    void CheckPatchVersion()
    {
        Text_contents.text = "Checking Patch Version....";
        Text_contentsBG.text = Text_contents.text;
        GameManager.instance.WriteLog("Checking Patch Version....");
        dbAccess dbAPI = dbAccess.instance;
        // m_sClientPatchVersion is read right after this call; float.Parse throws if it is empty
        // or not a number.
        dbAPI.GetPatchVersion();

        float clientver = float.Parse(m_sClientPatchVersion);
        float serverver = float.Parse(DownLoadAssetBudle.instance.m_sPatchVersion);

        GameManager.instance.WriteLog("Client Patch Ver : " + clientver + " Server Patch Ver : " + serverver);

        // 패치 데이터 다운로드
        if (clientver < serverver)
        {
            // Versions compare as decimals, e.g. client 1.2 and server 1.3 offer the download,
            // while an equal or higher client goes straight to loading resources.
            NewDownCon.SetContents();
        }
        else
        {
            LoadResourceListDB();
        }
    }

    public void GetPatchList()
    {
        GagebarBG.gameObject.SetActiveRecursively(true);
        Gagebar.gameObject.SetActiveRecursively(true);

        Text_contents.text = "File Load";
        Text_contentsBG.text = Text_contents.text;
        // Turns the gauge on and asks the downloader for the patch list.
        DownLoadAssetBudle.instance.GetPatchList();
    }

    public void SetPatchList()
    {
        // Resets the walk and counts entries newer than the client, e.g. client 1.2 with entries
        // 1.1, 1.3 and 1.4 gives a maximum of 2.
        m_nPatchListCount = 0;

        m_nMaxPatchListCount = 0;
        m_nRealPatchListCount = 0;

        float clientver = float.Parse(m_sClientPatchVersion);

        for (int i = 0; i < DownLoadAssetBudle.instance.m_PatchListInfo.Count; i++)
        {
            float serverver = float.Parse(DownLoadAssetBudle.instance.m_PatchListInfo[i].m_sVersion);
            if (clientver < serverver)
            {
                m_nMaxPatchListCount++;
                GameManager.instance.WriteLog(serverver + "   " + m_nMaxPatchListCount);
            }
        }

        CheckingListDown();
    }

    void LoadResourceListDB()
    {
        dbAccess dbAPI = dbAccess.instance;
        // The loop below reads m_ResourceList as it stands after this call.
        dbAPI.GetResourceList();

        Text_contents.gameObject.SetActiveRecursively(true);
        Text_contentsBG.gameObject.SetActiveRecursively(true);

        GagebarBG.gameObject.SetActiveRecursively(true);
        Gagebar.gameObject.SetActiveRecursively(true);
        Gagebar.transform.localScale = new Vector3(0, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);


        m_nResourceListCount = 0;
        m_bLoading = true;

        m_nLoadResourceCount = 0;
        // Counts the entries marked "Y", the ones CheckLoadResource waits for.
        for (int i = 0; i < m_ResourceList.Count; i++)
        {
            if (m_ResourceList[i].m_sFirstLoad == "Y")
                m_nMaxLoadResourceCount++;
        }

        // Starts the chained load; m_bLoading is already set, so Update starts polling.
        LoadResource();
    }

    void CheckLoadResource()
    {
        // Each frame, an unfinished first-load entry is marked done once GameObject.Find sees an
        // object named after the file stem, e.g. "Hero.unity3d" looks for "Hero".
        for (int i = 0; i < m_ResourceList.Count; i++)
        {
            if (m_ResourceList[i].m_sFirstLoad == "Y" && !m_ResourceList[i].m_bLoadComplete )
            {
                string[] sFileName = m_ResourceList[i].m_sFileName.Split('.');
                GameObject obj = GameObject.Find(sFileName[0]);

                if (obj != null)
                {
                    m_ResourceList[i].m_bLoadComplete = true;
                    m_nLoadResourceCount++;
                }
            }
        }

        // Finishes only after every entry was processed and the found count reached the expected
        // count; then polling stops, the database closes and the atlas chain starts.
        if (m_bResourceLoadEnd && m_nLoadResourceCount >= m_nMaxLoadResourceCount)
        {
            m_bLoading = false;
            dbAccess dbAPI = dbAccess.instance;
            dbAPI.CloseDB();
            StartGame();
        }
    }

    void CheckingListDown()
    {
        // Past the last entry: the gauge is reset, the server patch version is stored and
        // resources are loaded.
        if (m_nPatchListCount >= DownLoadAssetBudle.instance.m_PatchListInfo.Count)
        {
            Gagebar.transform.localScale = new Vector3(0, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
            DownloadComplete();
            return;
        }

        float clientver = float.Parse(m_sClientPatchVersion);
        float serverver = float.Parse(DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sVersion);

        if (clientver < serverver)
        {
            Text_contents.text = "Download.....";
            Text_contentsBG.text = Text_contents.text;
            // Gauge width is downloads done over downloads expected times GageBarSize, e.g. 1 of 4
            // with size 400 gives 100.
            float setsize = (float)m_nRealPatchListCount / (float)m_nMaxPatchListCount * GageBarSize;
            Gagebar.transform.localScale = new Vector3(setsize, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);
            // The walk pauses here and continues only when NextCheckFile is called, which also
            // moves to the next entry.
            DownLoadAssetBudle.instance.DownLoadFile(DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFileName);
            
        }
        else
        {
            // Entries not newer than the client are not downloaded, but they are still looked up
            // in the resource list.
            NextCheckFile();
        }
    }

    public void PluseRealDownCount()
    {
        // Counts one actual download for the gauge ratio.
        m_nRealPatchListCount++;
    }

    void DownloadComplete()
    {
        // 패치 버전 변경
        dbAccess dbAPI = dbAccess.instance;
        // Stored only after the whole list was walked, so an interrupted walk leaves the old
        // version in the database.
        dbAPI.UpdatePatchVersion(DownLoadAssetBudle.instance.m_sPatchVersion);
        LoadResourceListDB();
    }

    public void NextCheckFile()
    {
        // The second ';'-separated part of the entry name is the resource file name, e.g.
        // "x;Hero.unity3d" gives "Hero.unity3d"; a name without ';' throws.
        string[] subfile = DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFileName.Split(';');

        CheckResourceList(subfile[1]);

        m_nPatchListCount++;
        CheckingListDown();
    }

    void CheckResourceList(string filename)
    {
        // Clears the list before the database lookup for this one file with the entry's first-load
        // flag.
        m_ResourceList.Clear();
        dbAccess dbAPI = dbAccess.instance;
        dbAPI.GetResourceName(filename, DownLoadAssetBudle.instance.m_PatchListInfo[m_nPatchListCount].m_sFirstLoad);
    }

    IEnumerator GetClientAppVersion()
    {
        // Picks the path of the bundled version file per platform; on any other platform
        // loadClientAppVer stays null and the error text is shown.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            loadClientAppVer = new WWW("file://" + Application.dataPath + "/../" + AppVerName);
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            loadClientAppVer = new WWW("file://" + Application.dataPath + "/Plugins/Android/assets/" + AppVerName);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            loadClientAppVer = new WWW("jar:file://" + Application.dataPath + "!/assets/" + AppVerName);
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            loadClientAppVer = new WWW("file://" + Application.dataPath + "/Plugins/" + AppVerName);
        }

        // Yielding the WWW waits until the read is done; yielding null waits one frame.
        yield return loadClientAppVer;

        if (loadClientAppVer != null)
        {
            // The trimmed text is the client app version that ReceiveCheckAppVersion parses.
            m_sClientAppVersion = loadClientAppVer.text.Trim();
            loadClientAppVer.Dispose();
            loadClientAppVer = null;
            DownLoadAssetBudle.instance.GetServerVersion();
        }
        else
        {
            Text_contents.text = "App Version Error! Restart the Game!";
            Text_contentsBG.text = Text_contents.text;
            GameManager.instance.WriteLog("Get Client App Version" + (loadClientAppVer != null ? loadClientAppVer.error : string.Empty));
        }
    }

    public void ReceiveCheckAppVersion()
    {
        // Both sides are parsed as floats; a client lower than the server opens the new-app popup
        // and stops here, otherwise the patch check runs.
        float clientver = float.Parse(m_sClientAppVersion);
        float serverver = float.Parse(DownLoadAssetBudle.instance.m_sAppVersion);

        Text_contents.text = "App Version Checking....";
        Text_contentsBG.text = Text_contents.text;
        if (clientver < serverver)
        {
            NewAppCon.SetContents();
            return;
        }
        else
        {
            // 레소스 확인
            CheckPatchVersion();
        }
    }

    void LoadResource()
    {

        // Past the last entry, the text is cleared and m_bResourceLoadEnd is set so
        // CheckLoadResource can finish.
        if (m_nResourceListCount >= m_ResourceList.Count)
        {
            Text_contents.text = "";
            Text_contentsBG.text = "";
            m_bResourceLoadEnd = true;
            return;
        }

        // Gauge width is entries done over all entries times GageBarSize, e.g. 3 of 10 with size
        // 400 gives 120.
        float setsize = (float)m_nResourceListCount/(float)m_ResourceList.Count*GageBarSize;
        Gagebar.transform.localScale = new Vector3(setsize, Gagebar.transform.localScale.y, Gagebar.transform.localScale.z);


        string[] sFileName = m_ResourceList[m_nResourceListCount].m_sFileName.Split('.');

        Text_contents.text = "Resource Load : " + sFileName[0];
        Text_contentsBG.text = Text_contents.text;
        Debug.Log(Text_contents.text);
        // LoadFile calls LoadResource again after each file, so files load one after another.
        StartCoroutine(LoadFile(m_ResourceList[m_nResourceListCount].m_sFileName, m_ResourceList[m_nResourceListCount].m_sFirstLoad));
    }

    IEnumerator LoadFile(string filename, string FstLoad)
    {
        string filepath = "";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Path of the downloaded bundle per platform; Android reads from persistentDataPath.
            filepath = "file://" + Application.dataPath + "/../../Documents/" + filename;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor || 
            Application.platform == RuntimePlatform.OSXEditor)
        {
            filepath = "file://" + Application.dataPath + "/assetbundle/" + filename;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            filepath = "file://" + Application.persistentDataPath + "/" + filename;
        }
        
        // Entries not marked "Y" are skipped without loading and the chain moves on.
        if (FstLoad != "Y")
        {
            m_nResourceListCount++;
            LoadResource();
            yield break;
        }

        WWW Download = new WWW(filepath);

        yield return Download;
        
        if (Download.assetBundle != null)
        {
            string[] tmpname = filename.Split('.');
            // Loads the GameObject named after the file stem, instantiates it at the origin and
            // renames it to the stem so CheckLoadResource can find it.
            GameObject oData = Download.assetBundle.Load(tmpname[0], typeof(GameObject)) as GameObject;
            if (FstLoad == "Y")
            {
                GameObject mObject = (GameObject)Instantiate(oData, Vector3.zero, new Quaternion(0f, 0f, 0f, 0f));
                mObject.name = tmpname[0];
            }

            // The WWW is disposed after instantiation, and then the chain moves to the next entry.
            Download.Dispose();
            Download = null;

            m_nResourceListCount++;
            LoadResource();
        }
        else
        {
            // On a failed bundle the chain stops here: the index is not advanced and no further
            // file is loaded.
            Text_contents.text = "File Load Error! Restart the Game!";
            Text_contentsBG.text = Text_contents.text;
            GameManager.instance.WriteLog("Load File download.error : "+ Download.error);
        }
    }

    void StartGame()
    {
        m_bStartGame = true;
        LoadingPop.instance.Show();
        // Each atlas load gets this object and the name of the next step: SoundManager,
        // VoiceManager, ThumbnailAtlas, ThumbnailAtlas2, then LoadMenuScene.
        DownLoadAssetBudle.instance.ThumbnailLoadAtlas("SoundManager", gameObject, "NextVoiceLoad");
    }

    public void NextVoiceLoad()
    {
        DownLoadAssetBudle.instance.ThumbnailLoadAtlas("VoiceManager", gameObject, "NextFirstThumbnailLoad");
    }

    public void NextFirstThumbnailLoad()
    {
        DownLoadAssetBudle.instance.ThumbnailLoadAtlas("ThumbnailAtlas", gameObject, "NextSecondThumbnailLoad");
    }
    
    public void NextSecondThumbnailLoad()
    {
        DownLoadAssetBudle.instance.ThumbnailLoadAtlas("ThumbnailAtlas2", gameObject, "LoadMenuScene");
    }

    public void LoadMenuScene()
    {


        CMData.instance.SetDataInit();
        // The scene is loaded additively, so this scene stays until Update sees the operation done
        // and destroys MainOBJ.
        asyncOperation = Application.LoadLevelAdditiveAsync("MenuScene");
    }
}

/*
 * A persistent singleton MonoBehaviour that holds game-wide settings and helpers: optional file
 * logging, lookups for attribute and type codes, string hashing and symmetric encryption,
 * PlayerPrefs access, and reference counts for atlases loaded from asset bundles. Scene changes
 * run through Update. LoadGameUI or CreateGameScene starts an async load of "GameScene" and sets a
 * flag, and once that operation is done Update clears the flag and calls CreateGameUI.
 * CreateGameUI loads each enemy's atlas in turn through a callback chain between LoadResource and
 * RecvLoadData, and after the last enemy it calls SetGameUI to build the UI and start the game.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data;

/// <summary>
/// 게임의 전체 정보를 가지고 있다.
/// 로칼 저장과 셋팅등을 처리한다.
/// </summary>
public class GameManager : MonoBehaviour
{
	public bool m_bNormalLogin = false;	// 일반 로그인하면 True.
	/// <summary>
	/// When true, WriteLogSetting opens a timestamped log file and WriteLog copies each message
	/// into it.
	/// </summary>
	public bool m_bFileLog = false;
	/// <summary>
	/// In PC mode, Awake sets the server address and calls WriteLogSetting, and DestoryAtlas and
	/// DeleteAllAtlas skip unloading the asset bundle.
	/// </summary>
	public bool m_bPCVersion = false;
    public string m_strVersion;

    string description;
	List<string[]> MenuTextList;
	/// <summary>
	/// Base64Incoding and Base64Decoding both derive their key and IV from this value, so changing
	/// it makes strings already encrypted with it unreadable.
	/// </summary>
	private const string SavePassword = "w0e2b7w8x8l1c4l1w3f5a9k";
	private PlayerClass m_classPlayer;

	public UIFont LineFont;
	public UIFont NolineFont;
	public UIFont ShadowFont;
	public UIFont mUIFont_4000 = null;
	public UIFont mUIFont_7000 = null;
	public bool m_bAutoSkill = false;

	public StreamWriter FileWrite;
	public string m_sSelectServerAddr;	/// Play인경우 서버를 지정할 수 있게 한다.

	[HideInInspector] public bool m_bPaymentWait = false;
	[HideInInspector] public int m_nCurrentJoinServerIndex = 0;	// 서버 접속시 자동 정보.
	private bool m_bCreateGameUI = false;
	private bool m_bCreateLoadScene = false;
	/// <summary>
	/// A single operation shared by the three flags checked in Update; whichever flag is set when
	/// it reports isDone decides what runs next.
	/// </summary>
	private AsyncOperation asyncOperation;
	/// <summary>
	/// Set by LoadGameUI; SetGameUI saves it through SaveLoadManager only when it is not empty.
	/// </summary>
	private string m_strBattleData = string.Empty;

	// 사용한 AssetBundle을 담아 놓는다.
	// AssetBundle의 Atlas 수치를 저장한다.
	public IDictionary<string, UnityEngine.Object> m_AssetBundleList = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// A per-name reference count. LoadAtlas adds one, DestoryAtlas subtracts one and unloads the
	/// bundle when the count reaches zero.
	/// </summary>
	public IDictionary<string, int> m_LoadAtlasCount = new Dictionary<string, int>();
	[HideInInspector] public bool m_bLoadingScene = true;
	private bool m_bClearResouce = false;
	[HideInInspector] public bool m_bPVPMode = false;
	
#region Battle Resource Load
	/// <summary>
	/// Index into the enemy list of the next atlas that the CreateGameUI chain will load.
	/// </summary>
	private int m_nLoadResourceCount = 0;
	/// <summary>
	/// Atlas names already requested in the current chain, so an atlas shared by several enemies is
	/// downloaded only once.
	/// </summary>
	private List<string> LoadResourceDummyList = new List<string>();
#endregion
	
	public static GameManager s_instance = null;
	/// <summary>
	/// Looks the object up in the scene on first use; if none exists it logs and returns null.
	/// OnApplicationQuit clears the cached reference.
	/// </summary>
	public static GameManager instance {
		get {
			if( null == s_instance ) {
				s_instance = FindObjectOfType(typeof(GameManager) ) as GameManager;
				if( null == s_instance ) {
					Debug.Log( "Fail to get GameManager Manager Instance" );
				}
			}
			return s_instance;
		}
	}
	
	public PlayerClass classPlayer {
		get { return m_classPlayer; }
	}

	void OnApplicationQuit() 
	{
        // The SDK logout call is chosen by CMDefineData.IapState, and only when the player did not
        // use the normal login; other states do nothing.
        if (!m_bNormalLogin)
        {
            if (CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91)
            {
                API91COMEventListener.instance.LogOut();
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.DCN)
            {
                DownJoyEventListener.instance.Logout();
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.UC)
            {
                UCGameSdk.instance.exitSDK();
            }
            else if (CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU)
            {
                BaiduEventListener.instance.LogOut();
            }
        }

		s_instance = null;
		// Writes a closing line and closes the log only if logging was enabled and a writer was
		// opened.
		if(m_bFileLog && FileWrite != null){
			FileWrite.WriteLine("End Log!!!!!");
			FileWrite.Close();
		}
	}

	void Awake()
	{
		// The object must survive scene loads so that Update can still see the GameScene async
		// load finish and run the next step.
		DontDestroyOnLoad(this);		
		Application.targetFrameRate = 60;

        // Overwrites the platform and store state on every start, whatever was set before.
        CMDefineData.OsType = CMDefineData.OS_TYPE.GOOGLE;
        CMDefineData.IapState = CMDefineData.IAP_STATE.BAIDU;

		if(m_bPCVersion){
			m_sSelectServerAddr = "http://203.0.113.10";
			instance.WriteLogSetting();
		}
	}
	
	public void WriteLogSetting(){
		if(m_bFileLog){
			// The date and time parts are joined without zero padding, so the length of the name
			// varies with the time.
			string sLogName = DateTime.Now.Year.ToString()+DateTime.Now.Month.ToString()+DateTime.Now.Day.ToString()+DateTime.Now.Hour.ToString()+DateTime.Now.Minute.ToString()+DateTime.Now.Second.ToString();
			string strFileName = string.Empty;
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor){
				strFileName = Application.dataPath+"/"+sLogName+"_FileLig.txt";
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				strFileName = Application.persistentDataPath+"/"+sLogName+"_FileLig.txt";
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{	// iTune Music Backup을 방지 하기 위해서 여기에 저장 하자.
				strFileName = Application.dataPath + "/../../Documents/" + sLogName+"_FileLig.txt";
			}
			
			// This only creates the file. The StreamWriter below opens the same path without
			// appending, which replaces the single-space content.
			Byte[] info = new UTF8Encoding(true).GetBytes(" ");
			File.WriteAllBytes(strFileName, info);			
			FileWrite = new StreamWriter(strFileName);
			FileWrite.WriteLine(sLogName+" : Start Write Log!!!!!");
			FileWrite.WriteLine("UUID : "+SystemInfo.deviceUniqueIdentifier);
			FileWrite.Flush();
		}
	}

	/// <summary>
	/// Every message goes to the Unity console; it goes to the file only when logging is on and
	/// WriteLogSetting has opened the writer.
	/// </summary>
	public void WriteLog(string sLog){
		Debug.Log(sLog);
		if(m_bFileLog && FileWrite != null){
			string sTime = System.DateTime.Now.ToString();
			FileWrite.WriteLine(sTime+" : "+sLog);
			FileWrite.Flush();
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Escape calls ShowPop(false) on the quick menu popup, but only when a PageManager exists
		// and the current page is one of the main tab pages.
		if( Input.GetKeyDown(KeyCode.Escape) == true && PageManager.instance != null && GetMainBtnGroup() == true ){
			MenuQuickMenuPop.instance.ShowPop(false);
		}		

		// Each branch nulls asyncOperation before acting, so a finished load is handled once. The
		// two CreateGameScene branches start another GameScene load and set m_bCreateGameUI, so
		// the following completion reaches CreateGameUI.
		if(m_bCreateGameUI && asyncOperation != null && asyncOperation.isDone){
			asyncOperation = null;
			m_bCreateGameUI = false;
			CreateGameUI();
		}

		if(m_bCreateLoadScene && asyncOperation != null && asyncOperation.isDone){// 최초 실행시.
			asyncOperation = null;
			m_bCreateLoadScene = false;
			CreateGameScene();
		}

		if(m_bClearResouce && asyncOperation != null && asyncOperation.isDone){
			asyncOperation = null;
			m_bClearResouce = false;
			CreateGameScene();
		}
	}

	/// <summary>
	/// Returns true only for the nine listed main-tab page names; any other page returns false.
	/// </summary>
	bool GetMainBtnGroup(){
		if(PageManager.instance.mNowPageName == "gomainpage_home")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_play")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_hero")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_shop")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_gacha")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_etc")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_pvp")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_mail")
			return true;
		else if(PageManager.instance.mNowPageName == "gomainpage_friend")
			return true;
return false;
	}
	public string GetNumToString(int nNum){
		// Adds group separators, for example 1234567 becomes "1,234,567" and 0 becomes "0". The
		// separator character follows the current culture.
		string sReturn = string.Format("{0:#,##0}", nNum);
		return sReturn;
	}

	public string GetAttFrame(string sNum){
		string sReturn = string.Empty;
		// An unrecognised code returns an empty string.
		if(sNum == "F")			sReturn = "frame_fire";
		else if(sNum == "W")	sReturn = "frame_water";
		else if(sNum == "T")	sReturn = "frame_tree";
		else if(sNum == "L")	sReturn = "frame_light";
		else if(sNum == "D")	sReturn = "frame_dark";
		return sReturn;
	}

	public int RandomAttIndex(){
		// The upper bound of the integer Range is exclusive, so the result is 1 to 5.
		int nReturn = UnityEngine.Random.Range(1, 6);
		return nReturn;
	}

	/// <summary>
	/// Searches by GameObject name and returns null if no object has that name or it has no UIAtlas
	/// component.
	/// </summary>
	public UIAtlas GetAtlasName(string name){
        GameObject obj = GameObject.Find(name);
		if(obj != null){
			UIAtlas uiAtlas = obj.GetComponent("UIAtlas") as UIAtlas;
			if(uiAtlas != null){
				return uiAtlas;
			}
		}
		return null;
	}
    
    /// <summary>
    /// The MD5 of the UTF-8 bytes becomes 32 lowercase hex characters, and that text is passed
    /// through chk_sha1, so the return value is a 40-character SHA-1 hex string and not the MD5
    /// itself.
    /// </summary>
    public string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
 
        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
 
        // Convert the hash bytes to a string (base 16)
        string hashString = string.Empty;
        for (int i = 0; i < hashBytes.Length; i++)
        {
        	hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return chk_sha1(hashString.PadLeft(32, '0'));
    }

	public int GetIntAtt(string sAtt){
		int nAtt = 0;

		// The codes F, W, T, L and D map to 0 through 4, and anything else maps to 5. GetStrAtt
		// reverses only 0 through 4, so 5 comes back as "6" and not as the original code.
		switch(sAtt){
		case "F":
			nAtt = 0;
			break;
		case "W":
			nAtt = 1;
			break;
		case "T":
			nAtt = 2;
			break;
		case "L":
			nAtt = 3;
			break;
		case "D":
			nAtt = 4;
			break;
		default:
			nAtt = 5;
			break;
		}

		return nAtt;
	}

	public string GetStrAtt(int nAtt){
		string sAtt = string.Empty;
		
		switch(nAtt){
		case 0:
			sAtt = "F";
			break;
		case 1:
			sAtt = "W";
			break;
		case 2:
			sAtt = "T";
			break;
		case 3:
			sAtt = "L";
			break;
		case 4:
			sAtt = "D";
			break;
		default:
			sAtt = "6";
			break;
		}
		
		return sAtt;
	}

	/// <summary>
	/// Any type not listed returns 0.
	/// </summary>
	public int GetIntType(string sType){
		int nType = 0;
		
		switch(sType){
		case "ATK":
			nType = 10;
			break;
		case "HP":
			nType = 11;
			break;
		case "REC":
			nType = 12;
			break;
		case "EX":
			nType = 13;
			break;
		}
		
		return nType;
	}

	/// <summary>
	/// Any unknown size key returns a zero vector.
	/// </summary>
	public Vector2 GetImageSize(string sType){
		Vector2 VEC = new Vector2(0f, 0f);

		switch(sType){
		case "T1":
			VEC.x = 623f;
			VEC.y = 450f;
		break;
		case "T2":
			VEC.x = 311f;
			VEC.y = 450f;
			break;
		case "T3":
			VEC.x = 207f;
			VEC.y = 390f;
			break;
		case "T4":
			VEC.x = 103f;
			VEC.y = 240f;
			break;
		}
		
		return VEC;
	}

	/// <summary>
	/// Returns the same text ids as GetIntNameText_int at the index GetIntAtt gives, for example
	/// "W" gives 1 and then 90020. Unknown codes give 91014.
	/// </summary>
	public int GetIntNameText(string sAtt){
		int nAtt = 0;
		
		switch(sAtt){
		case "F":
			nAtt = 90019;
			break;
		case "W":
			nAtt = 90020;
			break;
		case "T":
			nAtt = 90021;
			break;
		case "L":
			nAtt = 90022;
			break;
		case "D":
			nAtt = 90023;
			break;
		default:
			nAtt = 91014;
			break;
		}
		
		return nAtt;
	}

	public int GetIntNameText_int(int sAtt){
		int nAtt = 0;
		
		switch(sAtt){
		case 0:
			nAtt = 90019;
			break;
		case 1:
			nAtt = 90020;
			break;
		case 2:
			nAtt = 90021;
			break;
		case 3:
			nAtt = 90022;
			break;
		case 4:
			nAtt = 90023;
			break;
		default:
			nAtt = 91014;
			break;
		}
		
		return nAtt;
	}

	/// <summary>
	/// Takes the codes produced by GetIntType, 10 to 13; any other value returns 0.
	/// </summary>
	public int GetIntTypeText_int(int type){
		int nType = 0;
		
		switch(type){
		case 10:
			nType = 91012;
			break;
		case 11:
			nType = 91013;
			break;
		case 12:
			nType = 91014;
			break;
		case 13:
			nType = 90024;
			break;
		}
		
		return nType;
	}


	public string chk_sha1(string pwd )
	{
		// The fixed prefix and suffix are added before hashing, so the result differs from a plain
		// SHA-1 of pwd.
		string input = "ks"+pwd+"su";
		
		string result = string.Empty;
		string asciiString = string.Empty;
		
		// Hash the password
		SHA1 sha = SHA1.Create();
		ASCIIEncoding encoder = new ASCIIEncoding();
		byte[] combined = encoder.GetBytes(input);
		
		// The SHA1 hash is computed.
		byte[] tmpStrSource = sha.ComputeHash(combined);
		
		foreach(byte b in tmpStrSource){
            // The "X" format drops leading zeros, so a byte of 0x0A gives "a", which is padded to
            // "0a". This keeps every byte at two characters.
            asciiString = b.ToString("X").ToLower();
            result += (asciiString.Length == 1 ? "0" : "") + asciiString;
		}
		
		// Return the string
		return result;
	}

	/// <summary>
	/// The count goes up even when GetAtlas returns null, so each call must be matched by a
	/// DestoryAtlas call.
	/// </summary>
	public UIAtlas LoadAtlas(string sName){	// AssetBundle 목록에서 불러와서 Atlas를 불러낸다.
		UIAtlas uiAtlas = null;
		uiAtlas = DownLoadAssetBudle.instance.GetAtlas(sName);
		if(m_LoadAtlasCount.ContainsKey(sName)){
			m_LoadAtlasCount[sName] ++;
		}
		else{
			m_LoadAtlasCount.Add(sName, 1);
		}
		return uiAtlas;
	}


	public void DestoryAtlas(string sName)
	{
		// Names with no count are ignored. At zero the entry is removed, so the next LoadAtlas for
		// that name starts counting again at 1.
		if(m_LoadAtlasCount.ContainsKey(sName)){
			Debug.Log("ContainsKey : "+sName);
			m_LoadAtlasCount[sName] --;
			if(m_LoadAtlasCount[sName] <= 0){
				if(!m_bPCVersion) DownLoadAssetBudle.instance.ResetUnload(sName);
				if(m_LoadAtlasCount.ContainsKey(sName)){
					m_LoadAtlasCount.Remove(sName);
				}
			}
		}
	}

	/// <summary>
	/// Unloads every counted atlas whatever its count is, then empties the table.
	/// </summary>
	public void DeleteAllAtlas(){	// 전투 종료 후에 만 처리 할것.
		foreach(KeyValuePair<string,int> sKey in m_LoadAtlasCount){
			if(!m_bPCVersion) DownLoadAssetBudle.instance.ResetUnload(sKey.Key);
		}
		m_LoadAtlasCount.Clear();
	}

	public long GetTimeStamp(){
        // Returns local-time ticks, counted in 100-nanosecond units.
        return System.DateTime.Now.Ticks;
	}

	public int GetMillisecondTime(){
		DateTime Now = System.DateTime.Now;
		// The parts are joined without padding, for example 9:05:07.042 gives "95742". The largest
		// possible value, 235959999, fits in an int.
		string sTime = Now.Hour.ToString()+Now.Minute.ToString()+Now.Second.ToString()+Now.Millisecond.ToString();
		int sReturn = Int32.Parse(sTime);
		return sReturn;
	}

	public string Base64Incoding(string InputText){
		// Empty input is returned unchanged. The text is encoded as UTF-16, and the salt is the
		// ASCII digits of the password's length. The first 32 derived bytes form the key and the
		// next 16 the IV, and the ciphertext is returned as Base64.
		if(InputText.Length <= 0){
			return InputText;
		}

		byte[] EncryptPassword = null;
		byte[] InputBytes = null;
		MemoryStream memStream = null;
		CryptoStream cryptoStream = null;
		RijndaelManaged Cipher = null;
		PasswordDeriveBytes EncryptKey = null;
		ICryptoTransform Encryptor = null;
		Cipher = new RijndaelManaged();
		InputBytes = Encoding.Unicode.GetBytes(InputText);
		EncryptPassword = Encoding.ASCII.GetBytes(SavePassword.Length.ToString());
		EncryptKey = new PasswordDeriveBytes(SavePassword, EncryptPassword);
		Encryptor = Cipher.CreateEncryptor(EncryptKey.GetBytes(32), EncryptKey.GetBytes(16));
		memStream = new MemoryStream();
		cryptoStream = new CryptoStream(memStream, Encryptor, CryptoStreamMode.Write);
		cryptoStream.Write(InputBytes, 0, InputBytes.Length);
		cryptoStream.FlushFinalBlock();
		Byte[] EncryptArray = memStream.ToArray();
		memStream.Close();
		cryptoStream.Close();
		string strRet = Convert.ToBase64String(EncryptArray); 
		return strRet;
	}

	public string Base64Decoding(string InputText){
		if(InputText.Length <= 0){
			return InputText;
		}
	
		byte[] EncryptArray = null;
		byte[] DecryptPassword = null;
		byte[] TempBytes = null;
		MemoryStream memStream = null;
		CryptoStream cryptoStream = null;
		RijndaelManaged Cipher = null;
		PasswordDeriveBytes EncryptKey = null;
		ICryptoTransform Decryptor = null;
		int DecryptDataCount = 0;
		Cipher = new RijndaelManaged();
		// Reverses Base64Incoding step by step: Base64-decodes the input, derives the same key and
		// IV, decrypts, and reads the bytes back as UTF-16.
		EncryptArray = Convert.FromBase64String(InputText);
		DecryptPassword = Encoding.ASCII.GetBytes(SavePassword.Length.ToString());
		EncryptKey = new PasswordDeriveBytes(SavePassword, DecryptPassword);
		Decryptor = Cipher.CreateDecryptor(EncryptKey.GetBytes(32), EncryptKey.GetBytes(16));
		memStream = new MemoryStream(EncryptArray);
		cryptoStream = new CryptoStream(memStream, Decryptor, CryptoStreamMode.Read);
		// The buffer is sized to the ciphertext length because the padded ciphertext is never
		// shorter than the plaintext. One Read may return only part of the data, so it is read
		// until the stream ends; DecryptDataCount then trims off the unused tail.
		TempBytes = new Byte[EncryptArray.Length];
		int nReadCount;
		while((nReadCount = cryptoStream.Read(TempBytes, DecryptDataCount, TempBytes.Length - DecryptDataCount)) > 0)
			DecryptDataCount += nReadCount;
		memStream.Close();
		cryptoStream.Close();
		string strRet = Encoding.Unicode.GetString(TempBytes, 0, DecryptDataCount);
		return strRet;
	}

	// Key-Save
	public void SavePrefsforString(string key, string value){
		PlayerPrefs.SetString(key, value);
	}
	
	// Key-Value
	public string LoadPrefsforString(string key){
		// A key that was never saved returns PlayerPrefs' default, an empty string.
		return PlayerPrefs.GetString(key);
	}

	public string GetCurrentMissionQuest(){
		string sQuest = string.Empty;
		// The result looks like "(mission-quest text)"; for example mission 3 and quest 7 give
		// "(3-7 " followed by text 90120 and ")".
		int nQuest = MissionQuestManager.instance.GetQuestNo(CMData.instance.mPlayerInfo.m_nCurrentClearStage);
		sQuest = "("+CMData.instance.mPlayerInfo.m_nCurrentClearMission.ToString()+"-"+nQuest.ToString()+" "+CMData.instance.GetText(90120)+")";
		return sQuest;
	}

    /// <summary>
    /// The object is moved far off screen before Destroy, which takes effect later in the frame.
    /// CreateGameUI is scheduled after 2 seconds even when no MenuUI object is found.
    /// </summary>
    private void DestroyMenuUI()
    {
        GameObject obj = GameObject.Find("MenuUI");
        if (obj != null)
        {
            obj.transform.position = new Vector3(3000f, 3000f, 0f);
            Destroy(obj.gameObject);
            m_bCreateGameUI = true;
            System.GC.Collect();
        }
        Invoke("CreateGameUI", 2.0f);
    }

    private void CreateGameUI()
    {
		// Resets the counter and the requested-name list so the chain starts again from the first
		// enemy.
		m_nLoadResourceCount = 0;
		LoadResourceDummyList.Clear();
		LoadResource();
    }
	
	private void SetGameUI(){
		GameUIManager.instance.InitGameUI();
		// The value 1, 2 or 3 picks which prefab is loaded; the copy is created only when the
		// named object is missing, and it is parked at x 3000.
		if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1){		// 메인용 오브젝트 셋팅.
			GameObject outCharacter = GameObject.Find("MainChar_mini");
			if(outCharacter == null) {
				outCharacter = ((GameObject)Instantiate(Resources.Load("objMainChar_1", typeof(GameObject))));
				outCharacter.name = "game_mini_set";
				outCharacter.transform.position = new Vector3(3000, 0, 0);
			}
		}
		else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2){	// 3.01 변경
			GameObject outCharacter = GameObject.Find("MainChar_kai");
			if(outCharacter == null) {
				outCharacter = ((GameObject)Instantiate(Resources.Load("objMainChar_2", typeof(GameObject))));
				outCharacter.name = "game_kai_set";
				outCharacter.transform.position = new Vector3(3000, 0, 0);
			}
		}
		else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3){
			GameObject outCharacter = GameObject.Find("MainChar_aria");
			if(outCharacter == null) {
				outCharacter = ((GameObject)Instantiate(Resources.Load("objMainChar_3", typeof(GameObject))));
				outCharacter.name = "game_aria_set";
				outCharacter.transform.position = new Vector3(3000, 0, 0);
			}
		}
		if(m_strBattleData != string.Empty && m_strBattleData.Length > 0){	// 디버깅 상황에서 모든 정보 받은 상태인 경우.
			SaveLoadManager.instance.SaveBattleData(m_strBattleData);
		}
		UIManager.instance.GameStart();
	}

	/// <summary>
	/// The entry point for a battle: it stores the data and starts the scene load, and Update calls
	/// CreateGameUI when the load finishes.
	/// </summary>
	public void LoadGameUI(string strBattleData){
		m_strBattleData = strBattleData;
		m_bCreateGameUI = true;
		asyncOperation = Application.LoadLevelAsync("GameScene");
	}

	private void CreateGameScene(){
		m_bCreateGameUI = true;
		System.GC.Collect();
		asyncOperation = Application.LoadLevelAsync("GameScene");
	}

    public void writeStringToFile(string str, string filename)
    {
        string path = filename;
		// FileMode.Create overwrites any existing file at the path.
		FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
		StreamWriter sw = new StreamWriter(file);
		sw.Write(str);
		sw.Close();
        file.Close();
    }

    /// <summary>
    /// Returns null when the file does not exist.
    /// </summary>
    public string readStringFromFile(string filename)
    {
        string path = filename;
        if (File.Exists(path))
        {
			FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
			StreamReader sr = new StreamReader(file);
            string str = null;
            str = sr.ReadToEnd();
            sr.Close();
            file.Close();
            return str;
        }
        else
        {
            return null;
        }
    }

    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of dataPath and then its last folder, and puts the
            // file under Documents in the folder that is left.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            // Puts the file in the parent folder of persistentDataPath and not inside it.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
	
	private void LoadResource(){
		List<HeroClass> enemylist = EnemyManager.instance.GetEnemyList();
		
		// The chain stops here once every enemy has been handled, and then builds the UI.
		if(m_nLoadResourceCount >= enemylist.Count){
			SetGameUI();
		}
		else{
			// An atlas already requested in this chain skips the download and goes straight to
			// RecvLoadData, which still adds to its reference count.
			if(LoadResourceDummyList.Contains(enemylist[m_nLoadResourceCount].m_sAtlasName)){
				RecvLoadData();
			}
			else{
				LoadResourceDummyList.Add(enemylist[m_nLoadResourceCount].m_sAtlasName);
				// The load runs asynchronously. This object and the method name "RecvLoadData" are
				// passed as the callback target, so renaming that method would break the chain.
				DownLoadAssetBudle.instance.ResourceLoadAtlas(enemylist[m_nLoadResourceCount].m_sAtlasName, gameObject, "RecvLoadData");
			}
		}
	}

	public void RecvLoadData(){
		List<HeroClass> enemylist = EnemyManager.instance.GetEnemyList();
		// Counts one load per enemy, so an atlas shared by three enemies reaches a count of 3.
		// Then it advances the index and goes back to LoadResource.
		instance.LoadAtlas(enemylist[m_nLoadResourceCount].m_sAtlasName);
		m_nLoadResourceCount ++;
		LoadResource();
	}
}

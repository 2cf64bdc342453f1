/*
 * Saves an in-progress dungeon run and restores it after a restart, using a Unity singleton that
 * survives scene loads. During play, SetBubbleData collects board entries and SaveBubbleData turns
 * them, together with dungeon, enemy and party state, into a hand-built JSON string. That string
 * and the board go to Base64 text files through UpdateGameData, to a SQLite row through
 * UpdateStageClearData, or to both. SaveBattleData stores the party and the server's battle JSON
 * in the same row and sets STATE to 'Y'. On resume, LoadSaveState reads that flag, and
 * LoadBattleData rebuilds the party, stages, enemies and results before LoadGameData checks the
 * files and falls back to the row's copies. OpenDB must succeed before any query, because every
 * query uses the one shared connection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;
using LitJson;

/// <summary>
/// Persistent manager that owns the save database connection and the serialize, write, read and
/// validate steps for both save formats.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
	/// <summary>
	/// Cached singleton reference, filled lazily by the accessor and cleared in OnApplicationQuit.
	/// </summary>
	private static SaveLoadManager s_instance = null;

	/// <summary>
	/// Lazy singleton accessor; the first call searches the scene, and later calls return the
	/// cached reference.
	/// </summary>
	public static SaveLoadManager instance
	{
		get 
		{
			if (null == s_instance)
			{
				// FindObjectOfType scans loaded objects, so this lookup only succeeds once a
				// SaveLoadManager exists in a scene; until then the accessor returns null after
				// logging.
				s_instance = FindObjectOfType(typeof(SaveLoadManager)) as SaveLoadManager;

				if( null == s_instance )
				{
					Debug.Log("Fail to get SaveLoadManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	private const string m_strBubbleString		= "bubbledata";
	private const string m_strGameString		= "gamedata";
	/// <summary>
	/// Accumulates board entries as "att.bubble;" pairs between saves; UpdateGameData and
	/// UpdateStageClearData empty it after writing.
	/// </summary>
	private string m_strSaveBubbleData			= string.Empty;
	private string m_StrSaveGameData			= string.Empty;

	/// <summary>
	/// Decoded PARTY_DATA JSON from the database row, filled by LoadBattleData and parsed by
	/// SetPartySetting.
	/// </summary>
	private string m_strPartyData				= string.Empty;
	/// <summary>
	/// Raw battle JSON; SaveBattleData sets it before encoding, and LoadBattleData sets it from the
	/// row before SetBattleSetting parses it.
	/// </summary>
	private string m_strBattleData				= string.Empty;

	/// <summary>
	/// Decoded contents of the two save files; LoadGameData may replace them with the database
	/// copies when validation fails.
	/// </summary>
	public string m_strUseBubbleData			= string.Empty;
	public string m_strUseGameData				= string.Empty;

	/// <summary>
	/// Decoded BUBBLE_DATA and GAME_DATA from the database row, used by LoadGameData as the
	/// fallback copies; they are only filled if LoadBattleData ran first.
	/// </summary>
	public string m_strUseBubbleDataDB			= string.Empty;
	public string m_strUseGameDataDB			= string.Empty;


	/// <summary>
	/// SQLite connection string built from the resolved file path in ConnectDB.
	/// </summary>
	private string connection;

    /// <summary>
    /// Shared connection, last command and last reader; each BasicQuery replaces the command and
    /// reader, so only one query result can be in use at a time.
    /// </summary>
    private IDbConnection dbcon;
    private IDbCommand dbcmd;
    private IDataReader reader;
	private StringBuilder builder;
	private IDbTransaction transaction;


	/// <summary>
	/// Mirrors the STATE column: true when LoadSaveState read 'Y', and set false by UpdateGameEnd.
	/// </summary>
	public bool m_bLoadGame				= false;

	/// <summary>
	/// Error flag for a load; SetPartySetting and SetBattleSetting set it on any exception, and
	/// LoadBattleData resets it at the start and returns it.
	/// </summary>
	private bool m_bWrongData			= false;

	/// <summary>
	/// Target that CheckGameData fills with the restored dungeon state.
	/// </summary>
	public GameData m_GameData			= new GameData();

	/// <summary>
	/// Position in the enemy list for the atlas-loading chain driven by LoadResource and
	/// RecvLoadData.
	/// </summary>
	private int m_nLoadResourceCount	= 0;

	/// <summary>
	/// Atlas names already requested, so enemies that share an atlas trigger one download.
	/// </summary>
	private List<string> LoadResourceDummyList	= new List<string>();

	public Transform GameUITarget;

	private GameObject mLoginGameOBJ;

	/// <summary>
	/// Set when a save file is missing or when neither the file nor the database copy passes
	/// validation.
	/// </summary>
	public bool m_bNoGameData			= false;

	/// <summary>
	/// Set when the game data came from the database copy rather than the file.
	/// </summary>
	public bool m_bNextStage			= false;



	/// <summary>
	/// Closes the connection before exit and drops the cached reference, so any later accessor call
	/// searches the scene again.
	/// </summary>
	void OnApplicationQuit()
	{
		CloseDB();

		s_instance = null;
	}

	void Awake()
	{
		// Keeps this object, and with it the open connection and cached load state, alive across
		// scene changes.
		DontDestroyOnLoad(this);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}



	/// <summary>
	/// Resolves the database file name against a per-platform folder and opens it; only iOS, the
	/// macOS and Windows editors, the Windows player and Android are handled, and on any other
	/// platform the path stays empty.
	/// </summary>
	public void OpenDB (string p)
	{
		string filepath = string.Empty;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS, data lives two levels above the app's data path, in the Documents folder.
			filepath = Application.dataPath + "/../../Documents/" + p;
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			filepath = Application.dataPath + "/" + p;
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			filepath = Application.persistentDataPath + "/" + p;
		}

		// When the file is not there, no connection is opened; nothing in this class creates the
		// database file, so it must exist beforehand.
		if(!File.Exists(filepath))
		{
		}
		else
		{
			ConnectDB(filepath);
		}
	}


	private void ConnectDB (string filepath)
	{
		// Mono.Data.Sqlite accepts this "URI=file:" form of connection string.
		connection = "URI=file:" + filepath;

		dbcon = new SqliteConnection(connection);
		dbcon.Open();
	}

	/// <summary>
	/// Drops the reader reference, disposes the last command and closes the connection; both must
	/// already exist, so this needs at least one earlier BasicQuery on an open connection.
	/// </summary>
	public void CloseDB ()
	{
		// cleanup
		reader = null;
		
		dbcmd.Dispose();	
		dbcmd = null;

		dbcon.Close();	
		dbcon = null;
	}

    /// <summary>
    /// Creates a fresh command on the shared connection, stores it in dbcmd and runs it with
    /// ExecuteReader, which also carries out UPDATE statements. The caller must close the returned
    /// reader before the next query.
    /// </summary>
    public IDataReader BasicQuery (string query)
	{
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;

		reader = dbcmd.ExecuteReader();

		return reader;
	}




	/// <summary>
	/// Appends one board entry; for example, (3, 7) appends "3.7;". Entries keep accumulating until
	/// a write clears the buffer.
	/// </summary>
	public void SetBubbleData (int nAtt, int nSBubble)
	{
		m_strSaveBubbleData += nAtt.ToString() + "." + nSBubble.ToString() + ";";
	}



	/// <summary>
	/// Builds the game-state JSON by string concatenation, with every value stored as a quoted
	/// string, and routes the result to file and/or database storage depending on isClearStage and
	/// sGameState. CheckGameData is the reader for this layout, so a key added or renamed here must
	/// be changed there too.
	/// </summary>
	public void SaveBubbleData	(int nStageNB, bool bFeverMode, int m_nFeverAtt, int nRune, int nGold, string sGameState, int nTutoStep, bool isClearStage)
	{
		string SaveBubbleData	= string.Empty;

		// Drops the trailing ';' so the split count matches the entry count, for example
		// "3.7;1.2;" becomes "3.7;1.2"; an empty buffer stays empty.
		if (m_strSaveBubbleData.Length > 0)
			SaveBubbleData	= m_strSaveBubbleData.Substring(0, m_strSaveBubbleData.Length - 1);


		string strGameData	= string.Empty;

		// Stamps the current ResultCode as GameCD, so CheckGameData can reject data that belongs
		// to a different battle.
		strGameData += "{\"GameCD\":\"" + ResultDataManager.instance.ResultCode + "\",";


		strGameData += "\"GameState\":\"" + sGameState + "\",";

		strGameData += "\"StageNB\":\""	+ nStageNB.ToString() + "\",";

		// Booleans are written as "1" or "0"; the reader treats any positive number as true.
		if(bFeverMode)
		{
			strGameData += "\"FeverMode\":\"" + "1" + "\",";
		}
		else
		{
			strGameData += "\"FeverMode\":\"" + "0" + "\",";
		}

		strGameData += "\"FeverAtt\":\"" + m_nFeverAtt.ToString() + "\",";

		strGameData += "\"GetRune\":\"" + nRune.ToString() + "\",";
		strGameData += "\"GetGold\":\"" + nGold.ToString() + "\",";

		// The AT14 flag and its value are always written as a pair; when the flag is off the value
		// is written as 0, so both keys exist either way.
		if(mg_dungeon.instance.m_bAT14TurnPass)
		{
			strGameData += "\"AT14TurnPass\":\"" + "1" + "\",";

			strGameData += "\"AT14TurnPassVal\":\"" + mg_dungeon.instance.m_fAT14TurnPassVal.ToString() + "\",";
		}
		else
		{
			strGameData += "\"AT14TurnPass\":\"" + "0" + "\",";

			strGameData += "\"AT14TurnPassVal\":\"" + 0 + "\",";
		}

		// Same pairing for AT17, which writes its option and value together with the flag.
		if(mg_dungeon.instance.m_bAT17TurnAtt)
		{
			strGameData += "\"AT17TurnAtt\":\"" + "1" + "\",";

			strGameData += "\"AT17TurnAttOpt\":\"" + mg_dungeon.instance.m_nAT17TurnAttOpt.ToString() + "\",";

			strGameData += "\"AT17TurnAttVal\":\"" + mg_dungeon.instance.m_fAT17TurnAttVal.ToString() + "\",";
		}
		else
		{
			strGameData += "\"AT17TurnAtt\":\"" + "0" + "\",";

			strGameData += "\"AT17TurnAttOpt\":\"" + 0 + "\",";

			strGameData += "\"AT17TurnAttVal\":\"" + 0 + "\",";
		}




		// Enemy array; when the stage is cleared it is written empty, as "[]".
		strGameData += "\"Enemy_data\":[";

		List<EnemyControl> EnemyControlList	= mg_dungeon.instance.GetListEnemyOBJ();

		if(!isClearStage)
		{
			// EnemyIndex records each enemy's position in the list returned by GetListEnemyOBJ,
			// together with its turn counter, HP and world position.
			for(int i = 0;i < EnemyControlList.Count;i++)
			{
				strGameData += "{\"EnemyIndex\":\"" 				+ i + "\",";
				strGameData += "\"EnemyCurrentTurn\":\"" 			+ EnemyControlList[i].m_classEnemy.m_nEnemyCurrentATKTurn + "\",";
				strGameData += "\"EnemyCurrentHP\":\"" 				+ EnemyControlList[i].m_classEnemy.m_nCurrentEnemyHP + "\",";
				strGameData += "\"EnemyPosX\":\"" 					+ EnemyControlList[i].transform.position.x + "\",";
				strGameData += "\"EnemyPosY\":\"" 					+ EnemyControlList[i].transform.position.y + "\",";
				strGameData += "\"EnemyPosZ\":\"" 					+ EnemyControlList[i].transform.position.z + "\"}";

				// A comma goes only between elements; for 3 enemies, commas follow indices 0 and
				// 1.
				if(i < EnemyControlList.Count - 1) strGameData += ",";
			}
		}
		strGameData += "],";
		


		// Debuff entries are written only for enemies whose HP is above 0. Each entry ends with a
		// comma, and the last comma is cut afterwards, so two entries give "{...},{...}".
		strGameData += "\"Enemy_Debuffdata\":[";
		if(!isClearStage)
		{
			string strEnemyBuff		= string.Empty;

			for(int i = 0;i < EnemyControlList.Count;i++)
			{
				if(EnemyControlList[i].m_classEnemy.m_nCurrentEnemyHP > 0)
				{
					for(int j = 0;j < EnemyControlList[i].m_EnemyDebuffList.Count;j++)
					{
						strEnemyBuff += "{\"EnemyIndex\":\"" 		+ i + "\",";
						strEnemyBuff += "\"MyHeroSQ\":\"" 			+ EnemyControlList[i].m_EnemyDebuffList[j].m_classHero.m_nMyHeroSQ + "\",";
						strEnemyBuff += "\"BuffDebuffTurn\":\"" 	+ EnemyControlList[i].m_EnemyDebuffList[j].m_nBuffDebuffTurn + "\"},";
					}
				}
			}

			if(strEnemyBuff.Length > 0) strGameData += strEnemyBuff.Substring(0, strEnemyBuff.Length - 1);
		}
		strGameData += "],";

		// The cast drops the fraction of the float health, for example 57.9 becomes 57.
		int nPlayerHP	= (int)mg_dungeon.instance.PlayerArea.fCurrentHealth;
		strGameData += "\"PlayerHP\":\""	+ nPlayerHP.ToString() + "\",";
		


		// Party slots with MyHeroSQ 0 count as empty and are skipped, so the skill array can be
		// shorter than the party list.
		strGameData += "\"Player_SkillInfo\":[";
		List<HeroClass> TempPartyList		= PartyManager.instance.GetPartyList();
		string strSkillInfo		= string.Empty;
		for(int i = 0;i < TempPartyList.Count;i++)
		{
			if(TempPartyList[i].m_nMyHeroSQ != 0)
			{
				strSkillInfo += "{\"MyHeroSQ\":\"" 			+ TempPartyList[i].m_nMyHeroSQ + "\",";
				strSkillInfo += "\"SkillTurn\":\"" 			+ TempPartyList[i].m_nCurrentSkillTurn + "\"},";
			}
		}
		if(strSkillInfo.Length > 0) strGameData += strSkillInfo.Substring(0, strSkillInfo.Length - 1);
		strGameData += "],";


		// Player buffs are saved as hero sequence and remaining turn pairs, with the same
		// trailing-comma trimming.
		strGameData += "\"Player_Buffdata\":[";
		string strPlayerBuff		= string.Empty;
		for(int i = 0;i < mg_dungeon.instance.m_PlayerBuffList.Count;i++)
		{
			strPlayerBuff += "{\"MyHeroSQ\":\"" 			+ mg_dungeon.instance.m_PlayerBuffList[i].m_classHero.m_nMyHeroSQ + "\",";
			strPlayerBuff += "\"BuffDebuffTurn\":\"" 		+ mg_dungeon.instance.m_PlayerBuffList[i].m_nBuffDebuffTurn + "\"},";

		}
		if(strPlayerBuff.Length > 0) strGameData += strPlayerBuff.Substring(0, strPlayerBuff.Length - 1);
		strGameData += "],";


		// TutoStep is the last key and closes the root object.
		strGameData += "\"TutoStep\":\"" + nTutoStep.ToString() + "\"}";

		// In-progress saves go to the files, and also to the database when the state is anything
		// other than "ING". Cleared stages go only to the database. For example, isClearStage
		// false with "OVR" writes both, while isClearStage true writes only the database row.
		if(!isClearStage)
		{
			UpdateGameData(SaveBubbleData, strGameData);

			if(sGameState != "ING")
				UpdateStageClearData(SaveBubbleData, strGameData);
		}
		else
		{
			UpdateStageClearData(SaveBubbleData, strGameData);
		}
	}



	/// <summary>
	/// Parses saved game JSON into m_GameData. It returns false on a GameCD mismatch or on any
	/// exception in the outer block. Fields assigned before a failure keep their new values, so
	/// m_GameData can be left partly updated.
	/// </summary>
	bool CheckGameData(string sData)
	{
		try
		{


			// A malformed string or a missing required key throws, the outer catch handles it, and
			// the method reports invalid data.
			JsonData Jsonobj_success = JsonMapper.ToObject(sData);

			//게임 코드가 다르다.
			if(Jsonobj_success["GameCD"].ToString().Trim() != ResultDataManager.instance.ResultCode)
			{
				return false;
			}
			
			// Game state is read first because CheckBubbleData later relies on it ("OVR" relaxes
			// the board check).
			m_GameData.m_strGameState 			= Jsonobj_success["GameState"].ToString().Trim();

			m_GameData.m_nStageNB 				= CMFunction.GetJsonStringToInt(Jsonobj_success["StageNB"].ToString().Trim());


			
			int nFeverModeCheck		= CMFunction.GetJsonStringToInt(Jsonobj_success["FeverMode"].ToString().Trim());
			
			// Any positive stored value turns fever mode on; 0 or a negative value turns it off.
			if(nFeverModeCheck > 0)
			{
				m_GameData.m_bFeverMode	= true;
			}
			else
			{
				m_GameData.m_bFeverMode	= false;
			}

			m_GameData.m_nFeverAtt 				= CMFunction.GetJsonStringToInt(Jsonobj_success["FeverAtt"].ToString().Trim());
			m_GameData.m_nGetRune 				= CMFunction.GetJsonStringToInt(Jsonobj_success["GetRune"].ToString().Trim());
			m_GameData.m_nGetGold 				= CMFunction.GetJsonStringToInt(Jsonobj_success["GetGold"].ToString().Trim());
			m_GameData.m_nTutoStep				= CMFunction.GetJsonStringToInt(Jsonobj_success["TutoStep"].ToString().Trim());


			// The inner try lets data without the AT14/AT17 keys still load; values assigned
			// before an exception here are kept, and later fields keep their previous values.
			try
			{
				int nAT14TurnPass		= CMFunction.GetJsonStringToInt(Jsonobj_success["AT14TurnPass"].ToString().Trim());
				
				if(nAT14TurnPass > 0)
				{
					m_GameData.m_bAT14TurnPass	= true;
					
					m_GameData.m_fAT14TurnPassVal 				= float.Parse(Jsonobj_success["AT14TurnPassVal"].ToString().Trim());
				}
				else
				{
					m_GameData.m_bAT14TurnPass	= false;
					
					m_GameData.m_fAT14TurnPassVal 				= 0;
				}



				int nAT17TurnAtt		= CMFunction.GetJsonStringToInt(Jsonobj_success["AT17TurnAtt"].ToString().Trim());
				
				if(nAT17TurnAtt > 0)
				{
					m_GameData.m_bAT17TurnAtt	= true;

					m_GameData.m_nAT17TurnAttOpt 				= CMFunction.GetJsonStringToInt(Jsonobj_success["AT17TurnAttOpt"].ToString().Trim());

					m_GameData.m_fAT17TurnAttVal 				= float.Parse(Jsonobj_success["AT17TurnAttVal"].ToString().Trim());
				}
				else
				{
					m_GameData.m_bAT17TurnAtt	= false;
					
					m_GameData.m_nAT17TurnAttOpt 				= 0;
					
					m_GameData.m_fAT17TurnAttVal 				= 0;
				}
			}
			catch
			{
			}
			


			// Each list is replaced with a new one before it is filled, so repeated loads do not
			// add to earlier results.
			m_GameData.m_EnemyInfo				= new List<EnemyInfo>();
			for(int i = 0;i < Jsonobj_success["Enemy_data"].Count;i++)
			{
				EnemyInfo tempEnemyInfo				= new EnemyInfo();

				tempEnemyInfo.m_nEnemyIndex 		= CMFunction.GetJsonStringToInt(Jsonobj_success["Enemy_data"][i]["EnemyIndex"].ToString().Trim());
				tempEnemyInfo.m_nEnemyCurrentTurn 	= CMFunction.GetJsonStringToInt(Jsonobj_success["Enemy_data"][i]["EnemyCurrentTurn"].ToString().Trim());
				tempEnemyInfo.m_nEnemyCurrentHP 	= CMFunction.GetJsonStringToInt(Jsonobj_success["Enemy_data"][i]["EnemyCurrentHP"].ToString().Trim());
				tempEnemyInfo.m_fEnemyPosX 			= float.Parse(Jsonobj_success["Enemy_data"][i]["EnemyPosX"].ToString().Trim());
				tempEnemyInfo.m_fEnemyPosY 			= float.Parse(Jsonobj_success["Enemy_data"][i]["EnemyPosY"].ToString().Trim());
				tempEnemyInfo.m_fEnemyPosZ 			= float.Parse(Jsonobj_success["Enemy_data"][i]["EnemyPosZ"].ToString().Trim());

				Debug.Log(tempEnemyInfo.m_nEnemyIndex + " === " + tempEnemyInfo.m_nEnemyCurrentTurn + " === " + tempEnemyInfo.m_nEnemyCurrentHP);

				m_GameData.m_EnemyInfo.Add(tempEnemyInfo);
			}

			m_GameData.m_EnemyDebuffInfo		= new List<EnemyDebuffList>();
			for(int i = 0;i < Jsonobj_success["Enemy_Debuffdata"].Count;i++)
			{
				EnemyDebuffList tempEnemyDebuffList					= new EnemyDebuffList();
				
				tempEnemyDebuffList.m_nEnemyIndex 		= CMFunction.GetJsonStringToInt(Jsonobj_success["Enemy_Debuffdata"][i]["EnemyIndex"].ToString().Trim());
				// Hero sequences are read as long here, while the enemy index and turn count are
				// read as int.
				tempEnemyDebuffList.m_nMyHeroSQ 		= CMFunction.GetJsonStringToLong(Jsonobj_success["Enemy_Debuffdata"][i]["MyHeroSQ"].ToString().Trim());
				// BuffDebuffTurn from the save is stored in m_nDotTurn.
				tempEnemyDebuffList.m_nDotTurn 			= CMFunction.GetJsonStringToInt(Jsonobj_success["Enemy_Debuffdata"][i]["BuffDebuffTurn"].ToString().Trim());

				m_GameData.m_EnemyDebuffInfo.Add(tempEnemyDebuffList);
			}

			// Player HP was saved already truncated to an int.
			m_GameData.m_nPlayerHP 				= CMFunction.GetJsonStringToInt(Jsonobj_success["PlayerHP"].ToString().Trim());

			m_GameData.m_PartySkillInfo			= new List<PartySkillInfo>();
			for(int i = 0;i < Jsonobj_success["Player_SkillInfo"].Count;i++)
			{
				PartySkillInfo tempSkillInfo						= new PartySkillInfo();
				
				tempSkillInfo.m_nMyHeroSQ 				= CMFunction.GetJsonStringToLong(Jsonobj_success["Player_SkillInfo"][i]["MyHeroSQ"].ToString().Trim());
				tempSkillInfo.m_nCurrentSkillTurn 		= CMFunction.GetJsonStringToInt(Jsonobj_success["Player_SkillInfo"][i]["SkillTurn"].ToString().Trim());

				m_GameData.m_PartySkillInfo.Add(tempSkillInfo);
			}

			// Player buffs reuse the EnemyDebuffList type, with its enemy index left unset.
			m_GameData.m_PlayerBuffInfo			= new List<EnemyDebuffList>();
			for(int i = 0;i < Jsonobj_success["Player_Buffdata"].Count;i++)
			{
				EnemyDebuffList tempBuffInfo						= new EnemyDebuffList();
				
				tempBuffInfo.m_nMyHeroSQ 				= CMFunction.GetJsonStringToLong(Jsonobj_success["Player_Buffdata"][i]["MyHeroSQ"].ToString().Trim());
				tempBuffInfo.m_nDotTurn 				= CMFunction.GetJsonStringToInt(Jsonobj_success["Player_Buffdata"][i]["BuffDebuffTurn"].ToString().Trim());

				m_GameData.m_PlayerBuffInfo.Add(tempBuffInfo);
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks the board by splitting on ';' and requiring exactly 30 pieces, unless the
	/// already-loaded game state is "OVR". Thirty entries joined with the trailing ';' removed give
	/// 30 pieces. An empty string gives 1 piece and fails. This reads m_GameData, so CheckGameData
	/// must run first.
	/// </summary>
	bool CheckBubbleData(string sData)
	{
		string[] BubbleData 			= sData.Split(';');
		
		if(m_GameData.m_strGameState != "OVR" && BubbleData.Length != 30)
		{
			return false;
		}
		return true;
	}








	/// <summary>
	/// Reads, decodes and validates GameData.txt, then BubbleData.txt, from the platform folder.
	/// When a file's contents fail their check, it uses the database copies that LoadBattleData
	/// loaded, so this must run after that query.
	/// </summary>
	void LoadGameData()
	{
		string GameDataPath							= string.Empty;
				
		// Same platform set as OpenDB, checked in a different order; any other platform leaves the
		// path empty, and File.Exists then reports it missing.
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			GameDataPath = Application.dataPath + "/" + "GameData.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			GameDataPath = Application.persistentDataPath + "/" + "GameData.txt";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameDataPath = Application.dataPath + "/../../Documents/" + "GameData.txt";
		}
		
		// A missing game file marks the save as unusable, and no database fallback is tried for
		// it.
		if (!File.Exists(GameDataPath))
		{
			m_bNoGameData	= true;
		}
		else
		{
			// The reader detects a byte-order mark; the writer uses UTF-8, and the stored Base64
			// text is plain ASCII.
			StreamReader GameTextReader				= new StreamReader(GameDataPath, System.Text.Encoding.Default, true);
			
			m_strUseGameData			= GameManager.instance.Base64Decoding(GameTextReader.ReadToEnd().ToString().Trim());

			GameTextReader.Close();

			// Fallback: if the file data fails, try the database copy; if that also fails, the
			// save counts as unusable.
			if(!CheckGameData(m_strUseGameData))
			{
				if(!CheckGameData(m_strUseGameDataDB))
				{
					m_bNoGameData	= true;
				}
				else
				{
					// The database copy replaces the file copy, and m_bNextStage records that this
					// happened.
					m_strUseGameData	= m_strUseGameDataDB;
					
					m_bNextStage		= true;
				}
			}
		}

		string BubbleDataPath						= string.Empty;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			BubbleDataPath = Application.dataPath + "/" + "BubbleData.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			BubbleDataPath = Application.persistentDataPath + "/" + "BubbleData.txt";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			BubbleDataPath = Application.dataPath + "/../../Documents/" + "BubbleData.txt";
		}

		// A missing bubble file also marks the save as unusable.
		if (!File.Exists(BubbleDataPath))
		{
			m_bNoGameData	= true;
		}
		else
		{
			StreamReader BubbleTextReader			= new StreamReader(BubbleDataPath, System.Text.Encoding.Default, true);
			
			m_strUseBubbleData			= GameManager.instance.Base64Decoding(BubbleTextReader.ReadToEnd().ToString().Trim());

			BubbleTextReader.Close();

			// The board is checked only while the save still counts as usable; otherwise
			// m_strUseBubbleData keeps the decoded file text unchecked.
			if(!m_bNoGameData && !CheckBubbleData(m_strUseBubbleData))
			{
				if(!CheckBubbleData(m_strUseBubbleDataDB))
				{
					m_bNoGameData	= true;
				}
				else
				{
					// The database board replaces the file board only when it passes the 30-entry
					// check.
					m_strUseBubbleData	= m_strUseBubbleDataDB;
				}
			}
		}
	}



	/// <summary>
	/// Base64-encodes both strings and writes them to every row of TBMB_SAVEDATA, since the UPDATE
	/// has no WHERE clause; this is the copy LoadGameData falls back to.
	/// </summary>
	void UpdateStageClearData(string sBubbleData, string strGameData)
	{
		string strTempBubbleData		= GameManager.instance.Base64Incoding(sBubbleData);
		string strTempGameData			= GameManager.instance.Base64Incoding(strGameData);
		
		string query = "UPDATE TBMB_SAVEDATA SET "
			+ "BUBBLE_DATA='" + strTempBubbleData + "', "
			+ "GAME_DATA='" + strTempGameData + "'";
		Debug.Log( "Query : " + query);
		
		Debug.Log("UpdateStageClearData Update -> db connect");
        // An UPDATE returns no rows; the reader is closed at once, which frees the connection for
        // the next query.
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);
		
		BasicReader.Close();
		
		// Clears the board buffer so the next save starts from an empty board.
		m_strSaveBubbleData					= string.Empty;
	}

	// 게임 데이터 업데이트
	void UpdateGameData(string sBubbleData, string strGameData)
	{
		// Overwrites BubbleData.txt and then GameData.txt with the Base64 text. FileMode.Create
		// truncates any existing file, so each save replaces the previous one entirely, and the
		// board buffer is cleared at the end.
		string BubbleFilePath						= string.Empty;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			BubbleFilePath = Application.dataPath + "/" + "BubbleData.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			BubbleFilePath = Application.persistentDataPath + "/" + "BubbleData.txt";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			BubbleFilePath = Application.dataPath + "/../../Documents/" + "BubbleData.txt";
		}
		
		// The bubble file is written and closed before the game file is opened; if writing the
		// game file fails, the two files hold data from different saves.
		FileStream BubbleDataFile						= new FileStream(BubbleFilePath, FileMode.Create , FileAccess.Write);
		StreamWriter BubbleDataStreamWriter				= new StreamWriter(BubbleDataFile, System.Text.Encoding.UTF8);
		
		string strTempBubbleData		= GameManager.instance.Base64Incoding(sBubbleData);
		
		BubbleDataStreamWriter.Write(strTempBubbleData);
		BubbleDataStreamWriter.Flush();
		BubbleDataStreamWriter.Close();

		string GameFilePath						= string.Empty;
		
		if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
		{
			GameFilePath = Application.dataPath + "/" + "GameData.txt";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			GameFilePath = Application.persistentDataPath + "/" + "GameData.txt";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			GameFilePath = Application.dataPath + "/../../Documents/" + "GameData.txt";
		}
		
		
		FileStream GameDataFile						= new FileStream(GameFilePath, FileMode.Create , FileAccess.Write);
		StreamWriter GameDataStreamWriter			= new StreamWriter(GameDataFile, System.Text.Encoding.UTF8);
		
		string strTempGameData		= GameManager.instance.Base64Incoding(strGameData);
		
		GameDataStreamWriter.Write(strTempGameData);
		GameDataStreamWriter.Flush();
		GameDataStreamWriter.Close();
		m_strSaveBubbleData			= string.Empty;
	}

	/// <summary>
	/// Stores the battle JSON, serializes every party slot (including empty ones) into a party_data
	/// array, and writes both to the database row with STATE set to 'Y'.
	/// </summary>
	public void SaveBattleData(string battledata)
	{
		List<HeroClass> TempPartyList		= PartyManager.instance.GetPartyList();


		m_strBattleData						= battledata;


		// The array is assembled as prefix, items and suffix; an empty party gives
		// {"party_data":[]}.
		string strPartyData					= "{\"party_data\":[";
		string strParty2					= "]}";
		string strParty					= string.Empty;

		for(int i = 0;i < TempPartyList.Count;i++)
		{
			strParty += "{\"MyHeroSQ\":\"" 			+ TempPartyList[i].m_nMyHeroSQ + "\",";
			strParty += "\"HeroSQ\":\"" 			+ TempPartyList[i].m_nHeroSQ + "\",";
			strParty += "\"HeroID\":\"" 	+ TempPartyList[i].m_sHeroID + "\",";
			strParty += "\"LV\":\"" 		+ TempPartyList[i].m_nLV + "\",";
			strParty += "\"AddHP\":\"" 		+ TempPartyList[i].m_nAddHP + "\",";
			strParty += "\"AddATK\":\"" 	+ TempPartyList[i].m_nAddATK + "\",";
			strParty += "\"AddRecup\":\"" 	+ TempPartyList[i].m_nAddRecup + "\",";
			strParty += "\"SkillLV\":\"" 	+ TempPartyList[i].m_nSkillLV + "\",";
			strParty += "\"HeroNameSQ\":\"" + TempPartyList[i].m_nHeroNameSQ + "\",";
			strParty += "\"Att\":\"" 		+ TempPartyList[i].m_sAtt + "\",";
			strParty += "\"ClassLV\":\"" 	+ TempPartyList[i].m_nClassLV + "\",";
			strParty += "\"TribeType\":\"" 	+ TempPartyList[i].m_sTribeType + "\",";
			strParty += "\"TendencyType\":\"" 	+ TempPartyList[i].m_sTendencyType + "\",";
			strParty += "\"ContentSQ\":\"" 	+ TempPartyList[i].m_nContentSQ + "\",";
			strParty += "\"SkillIndex\":\"" 	+ TempPartyList[i].m_nSkillIndex + "\",";
			strParty += "\"LeaderSkillIndex\":\"" 	+ TempPartyList[i].m_nLeaderSkillIndex + "\",";
			strParty += "\"HP\":\"" 	+ TempPartyList[i].m_nHP + "\",";
			strParty += "\"ATK\":\"" 	+ TempPartyList[i].m_nATK + "\",";
			strParty += "\"Recup\":\"" 	+ TempPartyList[i].m_nRecup + "\",";
			strParty += "\"DEF\":\"" 	+ TempPartyList[i].m_nDEF + "\",";
			strParty += "\"HelpCount\":\"" 	+ TempPartyList[i].m_nHelpCount + "\",";
			strParty += "\"FriendType\":\"" + TempPartyList[i].m_sFriendType + "\",";
			strParty += "\"FriendName\":\"" + TempPartyList[i].m_sFriendName + "\",";
			strParty += "\"UserLevel\":\"" 	+ TempPartyList[i].m_nUserLevel + "\",";
			strParty += "\"ThumbnailAtlas\":\"" 	+ TempPartyList[i].m_sThumbnailAtlas + "\",";
			strParty += "\"MemCD\":\"" 		+ TempPartyList[i].m_sMemCD + "\"}";

			if(i < TempPartyList.Count - 1) strParty += ",";
		}

		// Writing empty strings replaces both save files with the encoding of empty input, so
		// board or dungeon state from an earlier run is not loaded from the files.
		UpdateGameData(string.Empty, string.Empty);

		UpdateBattleData(strPartyData + strParty + strParty2);
	}




	/// <summary>
	/// Base64-encodes the party and battle JSON and marks the row as resumable with STATE 'Y', also
	/// saving the mission and quest numbers selected in UIManager.
	/// </summary>
	void UpdateBattleData(string strParty)
	{

		string strTempParty			= GameManager.instance.Base64Incoding(strParty);
		string strTempBattle		= GameManager.instance.Base64Incoding(m_strBattleData);

   		string query = "UPDATE TBMB_SAVEDATA SET "
			+ "STATE='Y', " 
			+ "MIS_SQ=" + UIManager.instance.m_nSelectMissionNum + ", "  
			+ "QST_SQ=" + UIManager.instance.m_nSelectQuestNum + ", "  
			+ "PARTY_DATA='" + strTempParty + "', "  
			+ "BATTLE_DATA='" + strTempBattle + "'";
		Debug.Log( "Query : " + query );
        
        Debug.Log("UpdateBattleData Update -> db connect");
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);
        
		BasicReader.Close();
	}

	

	/// <summary>
	/// Resets every save column: STATE 'N', numbers set to 0, and each text column emptied.
	/// </summary>
	public void ClearDB()
	{
		string query = "UPDATE TBMB_SAVEDATA SET "
			+ "STATE='N', "
			+ "MIS_SQ=0" + ", " 
			+ "QST_SQ=0" + ", "
			+ "PARTY_DATA='', "
			+ "BATTLE_DATA='', "
			+ "BUBBLE_DATA='', "
			+ "GAME_DATA = ''";
		Debug.Log( "Query : " + query );
		
		Debug.Log("Clear SaveDB -> db connect");
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);

		BasicReader.Close();
	}

	/// <summary>
	/// Clears the in-memory flag and sets STATE to 'N' but keeps the other columns, so the stored
	/// data remains while LoadSaveState reports nothing to resume.
	/// </summary>
	public void UpdateGameEnd ()
	{
		m_bLoadGame							= false;

		string query = "UPDATE TBMB_SAVEDATA SET "
	    	+ "STATE='N'"; 
		Debug.Log( "Query : " + query );
		
		Debug.Log("UpdateGameEnd Update -> db connect");
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);

		BasicReader.Close();
	}

	/// <summary>
	/// Reads STATE from the first row and returns whether it equals 'Y' after trimming. With no
	/// row, m_bLoadGame keeps its previous value.
	/// </summary>
	public bool LoadSaveState ()
	{
		string query = "SELECT STATE FROM TBMB_SAVEDATA";
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);
		
		if (BasicReader.Read())
		{
			string loadState = BasicReader.GetString(0).ToString().Trim();
			if(loadState == "Y")
			{
				m_bLoadGame 			= true;
			}
			else
			{
				m_bLoadGame				= false;
			}
		}
		
		Debug.Log ("Success LoadSaveState!");
        BasicReader.Close();

		return m_bLoadGame;
	}
	
	/// <summary>
	/// Restores a saved run in a fixed order: read the row, rebuild the party, apply the battle
	/// data (which sets ResultCode), then load and check the game files against that ResultCode.
	/// The result is true when something failed, the reverse of a success flag.
	/// </summary>
	public bool LoadBattleData()
	{
		m_bWrongData 						= false;

		string query = "SELECT MIS_SQ, "
			+ "QST_SQ, "
			+ "PARTY_DATA, "
			+ "BATTLE_DATA, "
			+ "BUBBLE_DATA, "
			+ "GAME_DATA FROM TBMB_SAVEDATA";
        IDataReader BasicReader				= SaveLoadManager.instance.BasicQuery(query);
		
		// With no row, the UIManager numbers and the decoded strings keep whatever values they
		// held before.
		if (BasicReader.Read())
		{
			UIManager.instance.m_nSelectMissionNum 			= BasicReader.GetInt32(0);
			UIManager.instance.m_nSelectQuestNum 			= BasicReader.GetInt32(1);
			m_strPartyData 									= GameManager.instance.Base64Decoding(BasicReader.GetString(2).ToString().Trim());
			m_strBattleData 								= GameManager.instance.Base64Decoding(BasicReader.GetString(3).ToString().Trim());
			m_strUseBubbleDataDB							= GameManager.instance.Base64Decoding(BasicReader.GetString(4).ToString().Trim());
			m_strUseGameDataDB								= GameManager.instance.Base64Decoding(BasicReader.GetString(5).ToString().Trim());


			Debug.Log("m_strUseGameDataDB" + m_strUseGameDataDB);
		}

		Debug.Log ("Success LoadBattleData!");
        BasicReader.Close();

		// SetBattleSetting must run before LoadGameData, because CheckGameData compares each
		// save's GameCD with the ResultCode that SetBattleSetting assigns from bt_uuid.
		SetPartySetting();
		SetBattleSetting();

		LoadGameData();

		// Mission and quest lists are requested only when party and battle parsing both succeeded;
		// LoadGameData's result does not affect this.
		if(!m_bWrongData)
		{
			dbAccess cDBAccess		= dbAccess.instance;
			
			cDBAccess.GetMyMissionList();
			cDBAccess.GetMyQuestList(UIManager.instance.m_nSelectMissionNum);
		}

		return m_bWrongData;
	}

	/// <summary>
	/// Overwrites the existing party objects in place, matched by index; a party_data array shorter
	/// than the list, or any missing key, throws and sets m_bWrongData, leaving earlier slots
	/// already changed.
	/// </summary>
	void SetPartySetting()
	{
		try
		{
			JsonData Jsonobj_success = JsonMapper.ToObject(m_strPartyData);

			List<HeroClass> TempPartyList		= PartyManager.instance.GetPartyList();
			
			for(int i = 0;i < TempPartyList.Count;i++)
			{
				TempPartyList[i].m_nMyHeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["MyHeroSQ"].ToString().Trim());
				TempPartyList[i].m_nHeroSQ			= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["HeroSQ"].ToString().Trim());
				TempPartyList[i].m_sHeroID			= Jsonobj_success["party_data"][i]["HeroID"].ToString().Trim();
				TempPartyList[i].m_nLV				= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["LV"].ToString().Trim());
				TempPartyList[i].m_nAddHP			= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["AddHP"].ToString().Trim());
				TempPartyList[i].m_nAddATK			= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["AddATK"].ToString().Trim());
				TempPartyList[i].m_nAddRecup		= CMFunction.GetJsonStringToInt(Jsonobj_success["party_data"][i]["AddRecup"].ToString().Trim());
				TempPartyList[i].m_nSkillLV			= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["SkillLV"].ToString().Trim());
				TempPartyList[i].m_nHeroNameSQ		= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["HeroNameSQ"].ToString().Trim());
				TempPartyList[i].m_sAtt				= Jsonobj_success["party_data"][i]["Att"].ToString().Trim();
				TempPartyList[i].m_nClassLV			= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["ClassLV"].ToString().Trim());
				TempPartyList[i].m_sTribeType		= Jsonobj_success["party_data"][i]["TribeType"].ToString().Trim();
				TempPartyList[i].m_sTendencyType	= Jsonobj_success["party_data"][i]["TendencyType"].ToString().Trim();
				TempPartyList[i].m_nContentSQ		= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["ContentSQ"].ToString().Trim());
				TempPartyList[i].m_nSkillIndex		= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["SkillIndex"].ToString().Trim());
				TempPartyList[i].m_nLeaderSkillIndex= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["LeaderSkillIndex"].ToString().Trim());
				TempPartyList[i].m_nHP				= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["HP"].ToString().Trim());
				TempPartyList[i].m_nATK				= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["ATK"].ToString().Trim());
				TempPartyList[i].m_nRecup			= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["Recup"].ToString().Trim());
				TempPartyList[i].m_nDEF				= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["DEF"].ToString().Trim());
				TempPartyList[i].m_nHelpCount		= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["HelpCount"].ToString().Trim());
				TempPartyList[i].m_sFriendType		= Jsonobj_success["party_data"][i]["FriendType"].ToString().Trim();
				TempPartyList[i].m_sFriendName		= Jsonobj_success["party_data"][i]["FriendName"].ToString().Trim();
				TempPartyList[i].m_nUserLevel		= CMFunction.GetJsonStringToInt( Jsonobj_success["party_data"][i]["UserLevel"].ToString().Trim());
				TempPartyList[i].m_sMemCD			= Jsonobj_success["party_data"][i]["MemCD"].ToString().Trim();
				TempPartyList[i].m_sThumbnailAtlas	= Jsonobj_success["party_data"][i]["ThumbnailAtlas"].ToString().Trim();
			}
		}
		catch
		{
			m_bWrongData							= true;
		}
	}

	/// <summary>
	/// Rebuilds the battle from the saved server JSON, only when its result field is "1". It sets
	/// up the party (fixed tutorial data or skill parameters from fighter_data), ResultCode,
	/// stages, enemies, battle totals, player results and dropped heroes. Any exception stops it
	/// and sets m_bWrongData.
	/// </summary>
	void SetBattleSetting()
	{


		try
		{
			JsonData Jsonobj_success = JsonMapper.ToObject(m_strBattleData);

			if(Jsonobj_success["result"].ToString() == "1")
			{
				dbAccess cDBAccess				= dbAccess.instance;
				
				List<HeroClass> MyPartyList		= PartyManager.instance.GetPartyList();


				// Tutorial case: the option flag is "Y" and the selection is mission 1, quest 1.
				// The party list must have at least six slots here, because slots 0 to 5 are
				// overwritten.
				if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
				{
					// The player's main character code picks the fixed data for slots 0 to 2; any
					// code other than 1, 2 or 3 leaves those slots as loaded.
					if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
					{
						// 주인공(스펙타)
						MyPartyList[0].m_nMyHeroSQ		= 1;
						MyPartyList[0].m_nHeroSQ		= 1;
						MyPartyList[0].m_sHeroID		= "F021_01_T3";
						MyPartyList[0].m_nHeroNameSQ	= 100000;
						MyPartyList[0].m_sAtt			= "F";
						MyPartyList[0].m_nClassLV		= 2;
						MyPartyList[0].m_nSkillIndex	= 1;
						MyPartyList[0].m_nLeaderSkillIndex = 0;
						MyPartyList[0].m_nSkillLV		= 1;
						MyPartyList[0].m_nHP			= 65;
						MyPartyList[0].m_nATK			= 42;
						MyPartyList[0].m_nRecup			= 11;
						MyPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[1].m_nMyHeroSQ		= 2;
						MyPartyList[1].m_nHeroSQ		= 53;
						MyPartyList[1].m_sHeroID		= "W001_01_T4";
						MyPartyList[1].m_nHeroNameSQ	= 100052;
						MyPartyList[1].m_sAtt			= "W";
						MyPartyList[1].m_nClassLV		= 1;
						MyPartyList[1].m_nSkillIndex	= 0;
						MyPartyList[1].m_nLeaderSkillIndex = 0;
						MyPartyList[1].m_nSkillLV		= 0;
						MyPartyList[1].m_nHP			= 71;
						MyPartyList[1].m_nATK			= 36;
						MyPartyList[1].m_nRecup			= 11;
						MyPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[2].m_nMyHeroSQ		= 3;
						MyPartyList[2].m_nHeroSQ		= 55;
						MyPartyList[2].m_sHeroID		= "T001_01_T4";
						MyPartyList[2].m_nHeroNameSQ	= 100054;
						MyPartyList[2].m_sAtt			= "T";
						MyPartyList[2].m_nClassLV		= 1;
						MyPartyList[2].m_nSkillIndex	= 0;
						MyPartyList[2].m_nLeaderSkillIndex = 0;
						MyPartyList[2].m_nSkillLV		= 0;
						MyPartyList[2].m_nHP			= 71;
						MyPartyList[2].m_nATK			= 36;
						MyPartyList[2].m_nRecup			= 11;
						MyPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
					{
						// 주인공(아라윈)
						MyPartyList[0].m_nMyHeroSQ		= 1;
						MyPartyList[0].m_nHeroSQ		= 11;
						MyPartyList[0].m_sHeroID		= "W023_01_T3";
						MyPartyList[0].m_nHeroNameSQ	= 100010;
						MyPartyList[0].m_sAtt			= "W";
						MyPartyList[0].m_nClassLV		= 2;
						MyPartyList[0].m_nSkillIndex	= 2;
						MyPartyList[0].m_nLeaderSkillIndex = 69;
						MyPartyList[0].m_nSkillLV		= 1;
						MyPartyList[0].m_nHP			= 62;
						MyPartyList[0].m_nATK			= 42;
						MyPartyList[0].m_nRecup			= 11;
						MyPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[1].m_nMyHeroSQ		= 2;
						MyPartyList[1].m_nHeroSQ		= 51;
						MyPartyList[1].m_sHeroID		= "F001_01_T4";
						MyPartyList[1].m_nHeroNameSQ	= 100050;
						MyPartyList[1].m_sAtt			= "F";
						MyPartyList[1].m_nClassLV		= 1;
						MyPartyList[1].m_nSkillIndex	= 0;
						MyPartyList[1].m_nLeaderSkillIndex = 0;
						MyPartyList[1].m_nSkillLV		= 0;
						MyPartyList[1].m_nHP			= 39;
						MyPartyList[1].m_nATK			= 42;
						MyPartyList[1].m_nRecup			= 9;
						MyPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[2].m_nMyHeroSQ		= 3;
						MyPartyList[2].m_nHeroSQ		= 55;
						MyPartyList[2].m_sHeroID		= "T001_01_T4";
						MyPartyList[2].m_nHeroNameSQ	= 100054;
						MyPartyList[2].m_sAtt			= "T";
						MyPartyList[2].m_nClassLV		= 1;
						MyPartyList[2].m_nSkillIndex	= 0;
						MyPartyList[2].m_nLeaderSkillIndex = 0;
						MyPartyList[2].m_nSkillLV		= 0;
						MyPartyList[2].m_nHP			= 71;
						MyPartyList[2].m_nATK			= 36;
						MyPartyList[2].m_nRecup			= 11;
						MyPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					else if(CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
					{
						// 주인공(케르스스)
						MyPartyList[0].m_nMyHeroSQ		= 1;
						MyPartyList[0].m_nHeroSQ		= 178;
						MyPartyList[0].m_sHeroID		= "T045_01_T4";
						MyPartyList[0].m_nHeroNameSQ	= 100177;
						MyPartyList[0].m_sAtt			= "T";
						MyPartyList[0].m_nClassLV		= 2;
						MyPartyList[0].m_nSkillIndex	= 3;
						MyPartyList[0].m_nLeaderSkillIndex = 0;
						MyPartyList[0].m_nSkillLV		= 1;
						MyPartyList[0].m_nHP			= 62;
						MyPartyList[0].m_nATK			= 42;
						MyPartyList[0].m_nRecup			= 11;
						MyPartyList[0].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[1].m_nMyHeroSQ		= 2;
						MyPartyList[1].m_nHeroSQ		= 51;
						MyPartyList[1].m_sHeroID		= "F001_01_T4";
						MyPartyList[1].m_nHeroNameSQ	= 100050;
						MyPartyList[1].m_sAtt			= "F";
						MyPartyList[1].m_nClassLV		= 1;
						MyPartyList[1].m_nSkillIndex	= 0;
						MyPartyList[1].m_nLeaderSkillIndex = 0;
						MyPartyList[1].m_nSkillLV		= 0;
						MyPartyList[1].m_nHP			= 39;
						MyPartyList[1].m_nATK			= 42;
						MyPartyList[1].m_nRecup			= 9;
						MyPartyList[1].m_sThumbnailAtlas = "ThumbnailAtlas";
						
						MyPartyList[2].m_nMyHeroSQ		= 3;
						MyPartyList[2].m_nHeroSQ		= 53;
						MyPartyList[2].m_sHeroID		= "W001_01_T4";
						MyPartyList[2].m_nHeroNameSQ	= 100052;
						MyPartyList[2].m_sAtt			= "W";
						MyPartyList[2].m_nClassLV		= 1;
						MyPartyList[2].m_nSkillIndex	= 0;
						MyPartyList[2].m_nLeaderSkillIndex = 0;
						MyPartyList[2].m_nSkillLV		= 0;
						MyPartyList[2].m_nHP			= 71;
						MyPartyList[2].m_nATK			= 36;
						MyPartyList[2].m_nRecup			= 11;
						MyPartyList[2].m_sThumbnailAtlas = "ThumbnailAtlas";
					}
					
					// Slots 3 to 5 get the same fixed data whichever main character was chosen.
					MyPartyList[3].m_nMyHeroSQ		= 4;
					MyPartyList[3].m_nHeroSQ		= 57;
					MyPartyList[3].m_sHeroID		= "L001_01_T4";
					MyPartyList[3].m_nHeroNameSQ	= 100056;
					MyPartyList[3].m_sAtt			= "L";
					MyPartyList[3].m_nClassLV		= 1;
					MyPartyList[3].m_nSkillIndex	= 0;
					MyPartyList[3].m_nLeaderSkillIndex = 0;
					MyPartyList[3].m_nSkillLV		= 0;
					MyPartyList[3].m_nHP			= 93;
					MyPartyList[3].m_nATK			= 93;
					MyPartyList[3].m_nRecup			= 10;
					MyPartyList[3].m_sThumbnailAtlas = "ThumbnailAtlas";
					
					MyPartyList[4].m_nMyHeroSQ		= 4;
					MyPartyList[4].m_nHeroSQ		= 59;
					MyPartyList[4].m_sHeroID		= "D001_01_T4";
					MyPartyList[4].m_nHeroNameSQ	= 100058;
					MyPartyList[4].m_sAtt			= "D";
					MyPartyList[4].m_nClassLV		= 1;
					MyPartyList[4].m_nSkillIndex	= 0;
					MyPartyList[4].m_nLeaderSkillIndex = 0;
					MyPartyList[4].m_nSkillLV		= 0;
					MyPartyList[4].m_nHP			= 41;
					MyPartyList[4].m_nATK			= 43;
					MyPartyList[4].m_nRecup			= 8;
					MyPartyList[4].m_sThumbnailAtlas = "ThumbnailAtlas";
					
					MyPartyList[5].m_nMyHeroSQ		= 5;
					MyPartyList[5].m_nHeroSQ		= 1;
					MyPartyList[5].m_sHeroID		= "F021_01_T3";
					MyPartyList[5].m_nHeroNameSQ	= 100000;
					MyPartyList[5].m_sAtt			= "F";
					MyPartyList[5].m_nClassLV		= 2;
					MyPartyList[5].m_nSkillIndex	= 1;
					MyPartyList[5].m_nLeaderSkillIndex = 0;
					MyPartyList[5].m_nSkillLV		= 1;
					MyPartyList[5].m_nHP			= 65;
					MyPartyList[5].m_nATK			= 42;
					MyPartyList[5].m_nRecup			= 11;
					// Slot 5 takes the current player's user code as its MemCD.
					MyPartyList[5].m_sMemCD			= CMData.instance.mPlayerInfo.m_sUserCode;
					MyPartyList[5].m_sThumbnailAtlas = "ThumbnailAtlas";

				}
				else
				{
					#region 프렌드 정보
					// Leader slot: looks up the saved hero sequence in fighter_data and copies
					// both normal and leader skill parameters into the SkillClass objects returned
					// by SkillManager, changing those objects in place.
					int nSK_SQ = CMFunction.GetJsonStringToInt(Jsonobj_success["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());
					
					if(nSK_SQ != 0)
					{
						// Linear search that stops at the first matching mhro_sq; with no match,
						// the skill values stay unchanged.
						for(int i = 0;i < Jsonobj_success["fighter_data"].Count;i++)
						{
							if(nSK_SQ == CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								// Only a positive skill index has a skill to update; 0 means the
								// slot has none.
								if(MyPartyList[0].m_nSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetNormalSkill(MyPartyList[0].m_nSkillIndex);

									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType			= Jsonobj_success["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}

								if(MyPartyList[0].m_nLeaderSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetLeaderSkill(MyPartyList[0].m_nLeaderSkillIndex);

									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["ldr_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType		= Jsonobj_success["fighter_data"][i]["ldr_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["ldr_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["ldr_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["ldr_skl_dot_turn"].ToString().Trim());
									}
								}

								break;
							}
						}
					}
					#endregion
					
					#region 서포트1 정보
					// Support slots 1 to 4 repeat the pattern with normal skills only; a stored
					// sequence of 0 clears the slot's MyHeroSQ, which SaveBubbleData then treats
					// as an empty slot.
					int SK_SQ = CMFunction.GetJsonStringToInt(Jsonobj_success["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
					if(SK_SQ != 0)
					{
						for(int i = 0;i < Jsonobj_success["fighter_data"].Count;i++)
						{
							if(SK_SQ == CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								if(MyPartyList[1].m_nSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetNormalSkill(MyPartyList[1].m_nSkillIndex);
									
									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType			= Jsonobj_success["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						// MyHeroSQ 0 marks the slot as empty.
						MyPartyList[1].m_nMyHeroSQ		= 0;
					}
					#endregion
					
					#region 서포트2 정보
					SK_SQ = CMFunction.GetJsonStringToInt(Jsonobj_success["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
					if(SK_SQ != 0)
					{
						for(int i = 0;i < Jsonobj_success["fighter_data"].Count;i++)
						{
							if(SK_SQ == CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								if(MyPartyList[2].m_nSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetNormalSkill(MyPartyList[2].m_nSkillIndex);
									
									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType			= Jsonobj_success["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						MyPartyList[2].m_nMyHeroSQ		= 0;
					}
					#endregion
					
					#region 서포트3 정보
					SK_SQ = CMFunction.GetJsonStringToInt(Jsonobj_success["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
					if(SK_SQ != 0)
					{
						for(int i = 0;i < Jsonobj_success["fighter_data"].Count;i++)
						{
							if(SK_SQ == CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								if(MyPartyList[3].m_nSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetNormalSkill(MyPartyList[3].m_nSkillIndex);
									
									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType			= Jsonobj_success["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						MyPartyList[3].m_nMyHeroSQ		= 0;
					}
					#endregion
					
					#region 서포트4 정보
					SK_SQ = CMFunction.GetJsonStringToInt(Jsonobj_success["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
					if(SK_SQ != 0)
					{
						for(int i = 0;i < Jsonobj_success["fighter_data"].Count;i++)
						{
							if(SK_SQ == CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["mhro_sq"].ToString().Trim()))
							{
								if(MyPartyList[4].m_nSkillIndex > 0)
								{
									SkillClass LeaderSkill	= SkillManager.instance.GetNormalSkill(MyPartyList[4].m_nSkillIndex);
									
									if(LeaderSkill != null)
									{
										LeaderSkill.m_nSkillTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_turn"].ToString().Trim());
										LeaderSkill.m_sSkillType			= Jsonobj_success["fighter_data"][i]["bsc_skl_type"].ToString().Trim();
										LeaderSkill.m_nSkillCalculateOption	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_cal_op"].ToString().Trim());
										LeaderSkill.m_nSkillEffectValue		= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_efct_val"].ToString().Trim());
										LeaderSkill.m_nSkillContinueTurn	= CMFunction.GetJsonStringToInt(Jsonobj_success["fighter_data"][i]["bsc_skl_dot_turn"].ToString().Trim());
									}
								}
								
								break;
							}
						}
					}
					else
					{
						MyPartyList[4].m_nMyHeroSQ		= 0;
					}
					#endregion
				}
				
				// bt_uuid becomes ResultCode, the value SaveBubbleData writes as GameCD and
				// CheckGameData compares against.
				ResultDataManager.instance.ResultCode	= Jsonobj_success["bt_uuid"].ToString().Trim();
				ResultDataManager.instance.m_nMercRewrdPoint = CMFunction.GetJsonStringToInt(Jsonobj_success["qst_data"]["hs_rewrd_point"].ToString().Trim());
				
				#region 스테이지 정보
				// The stage list is emptied first so stages from an earlier battle do not remain.
				MissionQuestManager.instance.ClearStageList();
				for(int i = 0;i < Jsonobj_success["stg_data"].Count;i++)
				{
					StageClass tempStage				= new StageClass();

					tempStage.m_nStageNB				= CMFunction.GetJsonStringToInt(Jsonobj_success["stg_data"][i]["stg_no"].ToString().Trim());
					tempStage.m_sBoss					= Jsonobj_success["stg_data"][i]["boss_yn"].ToString().Trim();
					tempStage.m_nAppearEnemy			= CMFunction.GetJsonStringToInt(Jsonobj_success["stg_data"][i]["appr_hro_cnt"].ToString().Trim());
					tempStage.m_nDropGold				= CMFunction.GetJsonStringToInt(Jsonobj_success["stg_data"][i]["drop_gold"].ToString().Trim());
					tempStage.m_nKillGold				= CMFunction.GetJsonStringToInt(Jsonobj_success["stg_data"][i]["hro_kill_gold"].ToString().Trim());
					tempStage.m_sStageBG				= Jsonobj_success["stg_data"][i]["stg_bg"].ToString().Trim();

					MissionQuestManager.instance.AddStage(tempStage);
				}
				#endregion
				
				#region 전투 캐릭터 정보
				// Each enemy is parsed into a temporary object, then copied onto a template hero
				// fetched by HeroSQ; if no template is found, that enemy is left out of the enemy
				// list.
				EnemyManager.instance.ClearEnemyList();
				for(int i = 0;i < Jsonobj_success["hero_data"].Count;i++)
				{
					HeroClass tempEnemy					= new HeroClass();

					tempEnemy.m_nStageNo				= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["stg_no"].ToString().Trim());
					tempEnemy.m_nHeroSQ					= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["hro_sq"].ToString().Trim());
					tempEnemy.m_nLV						= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["curr_lv"].ToString().Trim());
					tempEnemy.m_sDropYN					= Jsonobj_success["hero_data"][i]["drop_state"].ToString().Trim();
					tempEnemy.m_nDropGold				= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["drop_gold"].ToString().Trim());
					tempEnemy.m_sHeroID					= Jsonobj_success["hero_data"][i]["hro_id"].ToString().Trim();
					tempEnemy.m_nHeroNameSQ				= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["hro_nm_sq"].ToString().Trim());
					tempEnemy.m_sAtt					= Jsonobj_success["hero_data"][i]["attr_cd_no"].ToString().Trim();
					tempEnemy.m_nClassLV				= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["cls_lv_no"].ToString().Trim());
					tempEnemy.m_sTribeType				= Jsonobj_success["hero_data"][i]["tribe_type_no"].ToString().Trim();
					tempEnemy.m_sTendencyType			= Jsonobj_success["hero_data"][i]["cls_type_no"].ToString().Trim();
					tempEnemy.m_sSex					= Jsonobj_success["hero_data"][i]["hro_sex"].ToString().Trim();
					tempEnemy.m_nEnemyATKTurn			= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["atk_turn"].ToString().Trim());
					tempEnemy.m_sEnemySizeType			= Jsonobj_success["hero_data"][i]["enmy_pos"].ToString().Trim();
					tempEnemy.m_sAtlasName				= Jsonobj_success["hero_data"][i]["atlas_nm"].ToString().Trim();
					tempEnemy.m_nHP						= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["curr_hp"].ToString().Trim());
					tempEnemy.m_nATK					= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["curr_atk"].ToString().Trim());
					tempEnemy.m_nRecup					= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["curr_heal"].ToString().Trim());
					tempEnemy.m_nDEF					= CMFunction.GetJsonStringToInt(Jsonobj_success["hero_data"][i]["curr_def"].ToString().Trim());

					HeroClass VirtualEnemy	= InventoryManager.instance.DBLoad_VirtualHero_One(tempEnemy.m_nHeroSQ);

					if(VirtualEnemy != null)
					{
						VirtualEnemy.m_nStageNo				= tempEnemy.m_nStageNo;
						VirtualEnemy.m_nHeroSQ				= tempEnemy.m_nHeroSQ;
						VirtualEnemy.m_sDropYN				= tempEnemy.m_sDropYN;
						VirtualEnemy.m_nDropGold			= tempEnemy.m_nDropGold;
						VirtualEnemy.m_nLV					= tempEnemy.m_nLV;
						VirtualEnemy.m_sHeroID				= tempEnemy.m_sHeroID;
						VirtualEnemy.m_nHeroNameSQ			= tempEnemy.m_nHeroNameSQ;
						VirtualEnemy.m_sAtt					= tempEnemy.m_sAtt;
						VirtualEnemy.m_nClassLV				= tempEnemy.m_nClassLV;
						VirtualEnemy.m_sTribeType			= tempEnemy.m_sTribeType;
						VirtualEnemy.m_sTendencyType		= tempEnemy.m_sTendencyType;
						VirtualEnemy.m_sSex					= tempEnemy.m_sSex;
						VirtualEnemy.m_nEnemyATKTurn		= tempEnemy.m_nEnemyATKTurn;
						VirtualEnemy.m_sEnemySizeType		= tempEnemy.m_sEnemySizeType;
						VirtualEnemy.m_sAtlasName			= tempEnemy.m_sAtlasName;
						VirtualEnemy.m_nHP					= tempEnemy.m_nHP;
						VirtualEnemy.m_nATK					= tempEnemy.m_nATK;
						VirtualEnemy.m_nRecup				= tempEnemy.m_nRecup;
						VirtualEnemy.m_nDEF					= tempEnemy.m_nDEF;

						// Tutorial scaling uses integer division, for example HP 100 becomes 33,
						// ATK 45 becomes 22 and DEF 7 becomes 3.
						if(CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1)
						{
							VirtualEnemy.m_nHP				= tempEnemy.m_nHP / 3;
							VirtualEnemy.m_nATK				= tempEnemy.m_nATK / 2;
							VirtualEnemy.m_nDEF				= tempEnemy.m_nDEF / 2;
						}

						EnemyManager.instance.AddEnemyList(VirtualEnemy);
					}
				}
				#endregion
				
				#region 전투 관련
				// Init runs before assignment so that values from a previous battle do not remain
				// in fields this JSON does not set.
				ResultDataManager.instance.m_BattleData.Init();
				ResultDataManager.instance.m_BattleData.m_nClearQuestCount	= CMFunction.GetJsonStringToInt(Jsonobj_success["battle_data"]["clr_qst_cnt"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_sMissionClear		= Jsonobj_success["battle_data"]["mission_clear"].ToString().Trim();
				ResultDataManager.instance.m_BattleData.m_nBT_Gold			= CMFunction.GetJsonStringToInt(Jsonobj_success["battle_data"]["bt_gold"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Crystal		= CMFunction.GetJsonStringToInt(Jsonobj_success["battle_data"]["bt_crystal"].ToString().Trim());
				ResultDataManager.instance.m_BattleData.m_nBT_Exp			= CMFunction.GetJsonStringToInt(Jsonobj_success["battle_data"]["bt_exp"].ToString().Trim());
				#endregion
				#region 퀘스트 실행 결과
				ResultDataManager.instance.m_ResultData.Init();
				ResultDataManager.instance.m_ResultData.m_nFinalLV			= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_exp_sq"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalExp			= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxExp		= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["curr_max_exp"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxMana		= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["max_mana"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestRank	= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_curr_rank"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ	= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_curr_mis"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_curr_qst"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount	= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["max_fnd_cnt"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalGold		= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_gold"].ToString().Trim());
				ResultDataManager.instance.m_ResultData.m_nFinalCrystal		= CMFunction.GetJsonStringToInt(Jsonobj_success["mem_result_data"]["mem_crystal"].ToString().Trim());
				#endregion
				
				#region 캐릭터 경험치 실행 결과
				// Dropped heroes use the same template-copy pattern, are flagged as new, and are
				// skipped when no template exists.
				ResultDataManager.instance.ClearDropHero();
				for(int i = 0;i < Jsonobj_success["thero_result_data"].Count;i++)
				{
					HeroClass tempDropHero	= new HeroClass();
					
					tempDropHero.m_nTMP_SQ				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["thro_sq"].ToString().Trim());
					tempDropHero.m_nHeroSQ				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["hro_sq"].ToString().Trim());
					tempDropHero.m_sHeroID				= Jsonobj_success["thero_result_data"][i]["hro_id"].ToString().Trim();
					tempDropHero.m_sHeroName			= Jsonobj_success["thero_result_data"][i]["hro_nm"].ToString().Trim();
					tempDropHero.m_sLvUpTypeNo			= Jsonobj_success["thero_result_data"][i]["lv_up_type_no"].ToString().Trim();
					tempDropHero.m_nLV					= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_lv"].ToString().Trim());
					tempDropHero.m_nMaxLV				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["max_lv"].ToString().Trim());
					tempDropHero.m_nCurrentExp			= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_exp"].ToString().Trim());
					tempDropHero.m_nMaxExp				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["max_exp"].ToString().Trim());
					tempDropHero.m_nSkillLV				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_skl_lv"].ToString().Trim());
					tempDropHero.m_nCost				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_cost"].ToString().Trim());
					tempDropHero.m_nMaxSocket			= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_cnt"].ToString().Trim());
					tempDropHero.m_nSocket1_HeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_1_mhro_sq"].ToString().Trim());
					tempDropHero.m_nSocket2_HeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_2_mhro_sq"].ToString().Trim());
					tempDropHero.m_nSocket3_HeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_3_mhro_sq"].ToString().Trim());
					tempDropHero.m_nSocket4_HeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_4_mhro_sq"].ToString().Trim());
					tempDropHero.m_nSocket5_HeroSQ		= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sok_5_mhro_sq"].ToString().Trim());
					tempDropHero.m_nSellCost			= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["sell_money"].ToString().Trim());
					tempDropHero.m_nHP			    	= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_hp"].ToString().Trim());
					tempDropHero.m_nATK					= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_atk"].ToString().Trim());
					tempDropHero.m_nRecup				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["curr_heal"].ToString().Trim());
					tempDropHero.m_nAddHP				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["ad_hp"].ToString().Trim());
					tempDropHero.m_nAddATK				= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["ad_atk"].ToString().Trim());
					tempDropHero.m_nAddRecup			= CMFunction.GetJsonStringToInt(Jsonobj_success["thero_result_data"][i]["ad_heal"].ToString().Trim());

					HeroClass VirtualHero	= InventoryManager.instance.DBLoad_VirtualHero_One(tempDropHero.m_nHeroSQ);

					if(VirtualHero != null)
					{
						VirtualHero.m_nTMP_SQ 				= tempDropHero.m_nTMP_SQ;
						VirtualHero.m_nHeroSQ				= tempDropHero.m_nHeroSQ;
						VirtualHero.m_sHeroID				= tempDropHero.m_sHeroID;
						VirtualHero.m_sHeroName				= tempDropHero.m_sHeroName;
						VirtualHero.m_sLvUpTypeNo			= tempDropHero.m_sLvUpTypeNo;
						VirtualHero.m_nLV					= tempDropHero.m_nLV;
						VirtualHero.m_nMaxLV 				= tempDropHero.m_nMaxLV;
						VirtualHero.m_nCurrentExp			= tempDropHero.m_nCurrentExp;
						VirtualHero.m_nMaxExp				= tempDropHero.m_nMaxExp;
						VirtualHero.m_nSkillLV 				= tempDropHero.m_nSkillLV;
						VirtualHero.m_nCost 				= tempDropHero.m_nCost;
						VirtualHero.m_nMaxSocket			= tempDropHero.m_nMaxSocket;
						VirtualHero.m_nSocket1_HeroSQ 		= tempDropHero.m_nSocket1_HeroSQ;
						VirtualHero.m_nSocket2_HeroSQ 		= tempDropHero.m_nSocket2_HeroSQ;
						VirtualHero.m_nSocket3_HeroSQ 		= tempDropHero.m_nSocket3_HeroSQ;
						VirtualHero.m_nSocket4_HeroSQ 		= tempDropHero.m_nSocket4_HeroSQ;
						VirtualHero.m_nSocket5_HeroSQ 		= tempDropHero.m_nSocket5_HeroSQ;
						VirtualHero.m_nSellCost 			= tempDropHero.m_nSellCost;
						VirtualHero.m_nHP 					= tempDropHero.m_nHP;
						VirtualHero.m_nATK 					= tempDropHero.m_nATK;
						VirtualHero.m_nRecup 				= tempDropHero.m_nRecup;
						VirtualHero.m_nAddHP 				= tempDropHero.m_nAddHP;
						VirtualHero.m_nAddATK 				= tempDropHero.m_nAddATK;
						VirtualHero.m_nAddRecup 			= tempDropHero.m_nAddRecup;

						VirtualHero.m_bNewHero 				= true;


						ResultDataManager.instance.AddDropHero(VirtualHero);
					}
				}
				#endregion
			}
		}
		catch
		{
			// Steps completed before the failing one remain applied, for example the stage list,
			// even though the load is reported as wrong.
			m_bWrongData							= true;
		}
	}
	


	/// <summary>
	/// Stores the login object and asks GameManager to load the game UI.
	/// </summary>
	public void LoadGame (GameObject LoginObject)
	{
		mLoginGameOBJ			= LoginObject;

		GameManager.instance.LoadGameUI("");
	}

	/// <summary>
	/// Loads one enemy atlas per step and continues through RecvLoadData until every enemy has been
	/// handled, then loads the game UI. With atlases A, A, B, it downloads A, continues straight
	/// away for the second A, downloads B, and finally loads the UI.
	/// </summary>
	void LoadResource ()
	{
		List<HeroClass> EnemyList	= EnemyManager.instance.GetEnemyList();

		if(m_nLoadResourceCount >= EnemyList.Count)
		{
			GameManager.instance.LoadGameUI("");
			return;
		}

		// An atlas that was already requested continues the chain directly, without waiting for a
		// download.
		if(LoadResourceDummyList.Contains(EnemyList[m_nLoadResourceCount].m_sAtlasName))
		{
			RecvLoadData();
		}
		else
		{
			LoadResourceDummyList.Add(EnemyList[m_nLoadResourceCount].m_sAtlasName);

			// The callback is named by a string and sent to this gameObject, so renaming
			// RecvLoadData breaks the chain.
			DownLoadAssetBudle.instance.ResourceLoadAtlas (EnemyList[m_nLoadResourceCount].m_sAtlasName, gameObject, "RecvLoadData");
		}
	}
	/// <summary>
	/// Completion callback that registers the current enemy's atlas, advances the counter and
	/// starts the next step; it also runs directly for atlases that are already loaded, so
	/// LoadAtlas can be called for the same name more than once.
	/// </summary>
	public void RecvLoadData ()
	{
		List<HeroClass> EnemyList	= EnemyManager.instance.GetEnemyList();

		GameManager.instance.LoadAtlas(EnemyList[m_nLoadResourceCount].m_sAtlasName);
		m_nLoadResourceCount++;

		LoadResource();
	}
}

/*
 * Makes sure an SQLite database file sits in a writable folder for the platform, copying the
 * bundled copy there if it is missing, then opens it and can attach a second database named SHD.
 * The read methods run fixed SELECTs against SHD tables and hand each row to the matching manager
 * singleton. The other methods read and write the local progress, options, resource, payment and
 * member tables. Every statement goes through BasicQuery or BasicParamQuery, which replace the
 * shared dbcmd and reader fields. OpenDB must have connected before any other call, since dbcon is
 * only assigned in ConnectDB.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using System.Data;
using System.Text;


/// <summary>
/// MonoBehaviour reached through the static instance property; all queries share the single
/// connection it opens.
/// </summary>
public class dbAccess : MonoBehaviour
{ // db access class
	/// <summary>
	/// Connection string built in ConnectDB as "URI=file:" plus the database path.
	/// </summary>
	private string connection;
    /// <summary>
    /// The one open connection: null until ConnectDB runs and set back to null by CloseDB.
    /// </summary>
    private IDbConnection dbcon;
	/// <summary>
	/// Command of the latest query; each query method overwrites it, and BeginTransaction attaches
	/// to whichever command is current.
	/// </summary>
	private IDbCommand dbcmd;
	/// <summary>
	/// Reader of the latest query; methods that keep their own local reader point at this same
	/// object, and CloseDB closes whatever is left here.
	/// </summary>
	private IDataReader reader;
	private StringBuilder builder;
	/// <summary>
	/// At most one transaction is held; BeginTransaction reuses it if set and EndTransaction clears
	/// it.
	/// </summary>
	private IDbTransaction transaction;

	/// <summary>
	/// Cached scene instance, filled lazily by the instance getter.
	/// </summary>
	public static dbAccess s_instance = null;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static dbAccess instance
	{
		// The first access searches the scene. When no dbAccess exists it logs and returns null,
		// and the search repeats on the next access because the cache stays null.
		get
		{
			if ( null == s_instance )
			{
				s_instance = (dbAccess)FindObjectOfType(typeof(dbAccess));
				
				if ( null == s_instance )
				{
					Debug.Log("Fail to get dbAccess Manager Instance");
				}				
			}
			
			return s_instance;
		}
	}

	void Start()
    {
    }

	//DB 열기
	public IEnumerator OpenDB(string p, bool isFirst){

		// Writable target path per platform, e.g. on Android persistentDataPath + "/" + p; the OSX
		// player goes two folders above the data path into Documents.
		string filepath = string.Empty;
		
		if(Application.platform==RuntimePlatform.OSXPlayer)
			filepath = Application.dataPath+"/../../Documents/"+p;
		else if(Application.platform==RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.OSXEditor||Application.platform==RuntimePlatform.WindowsEditor)
			filepath = Application.dataPath+"/" + p;
		else if(Application.platform==RuntimePlatform.IPhonePlayer||Application.platform==RuntimePlatform.Android)
			filepath = Application.persistentDataPath+"/"+p;

		GameManager.instance.WriteLog("Application.platform : "+ Application.platform);
		
		// Copies only when the file is missing, so a database already holding local progress is
		// never overwritten on later starts.
		if(!File.Exists(filepath))
		{
			// The source is the bundled copy. Android reads it through a jar:file URL into the
			// APK's assets, the OSX player reads from one folder above the data path, and other
			// platforms read from streamingAssetsPath.
			WWW loadDB = null;
			
			if(Application.platform==RuntimePlatform.OSXPlayer)
			{
				loadDB = new WWW("file://" + Application.dataPath+"/../" + p);
			}
			else if(Application.platform==RuntimePlatform.Android)
			{
				loadDB = new WWW("jar:file://" + Application.dataPath + "!/assets/" + p);
			}
			else
			{
				loadDB = new WWW("file://" + Application.streamingAssetsPath + "/" + p);
			}
			GameManager.instance.WriteLog("Application.platform : "+ Application.platform);
			
			if(loadDB!=null)
			{
				// Waits across frames until the read finishes. Being an iterator, OpenDB runs
				// nothing unless it is enumerated, e.g. by StartCoroutine; when the file already
				// exists it connects on the first step without yielding.
				yield return loadDB;
				
				if(string.IsNullOrEmpty(loadDB.error))
					File.WriteAllBytes(filepath, loadDB.bytes);
				else
				{
					// No file is left behind, so the next start copies the database again.
					GameManager.instance.WriteLog("Load DB error : " + loadDB.error);
					// ConnectDB is skipped here, so dbcon stays null and later queries throw until
					// OpenDB succeeds.
					yield break;
				}
			}
			else
			{
				GameManager.instance.WriteLog("No File!!!!!");
			}
		}
		
		ConnectDB(filepath, isFirst);
		
	}
	
	//DB 접속
	void ConnectDB(string filepath, bool isFirst)
	{
		// Mono.Data.Sqlite URI form, e.g. "URI=file:/data/app/game.db".
		connection = "URI=file:"+filepath;
		
		dbcon = new SqliteConnection(connection);
		dbcon.Open();

		// Passing isFirst true leaves SHD unattached, so every SHD.* read (missions, quests,
		// skills, shop, goods, exp) needs a connection opened with isFirst false.
		if(!isFirst)
		{
			string strQuery = string.Empty;
			
			// SHDB_DATA.db is expected in the same folder OpenDB copies into; this method does not
			// copy it, and SQLite's ATTACH creates an empty file if none exists, leaving the SHD
			// tables absent.
			if(Application.platform==RuntimePlatform.OSXPlayer)
				strQuery = "ATTACH DATABASE '" + Application.dataPath + "/../../Documents/SHDB_DATA.db' AS SHD";
			else if(Application.platform==RuntimePlatform.WindowsPlayer||Application.platform==RuntimePlatform.OSXEditor||Application.platform==RuntimePlatform.WindowsEditor)
				strQuery = "ATTACH DATABASE '" + Application.dataPath + "/SHDB_DATA.db' AS SHD";
			else if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
				strQuery = "ATTACH DATABASE '" + Application.persistentDataPath + "/SHDB_DATA.db' AS SHD";
			
			// Its reader is left open in the reader field until the next query replaces it.
			BasicQuery(strQuery);
		}
	}
	
	
	//DB 닫기
	public void CloseDB()
	{	
		// Assumes at least one query has run since opening, because reader and dbcmd are
		// dereferenced without null checks.
		reader.Close();
		reader = null;
		dbcmd.Dispose();
		dbcmd = null;
		// After this, OpenDB must run again before any query.
		dbcon.Close();
		dbcon = null;
	}
	//Query
	public IDataReader BasicQuery(string query)
	{
		// Each call creates a new command and replaces both fields. The caller owns the returned
		// reader and closes it. INSERT, UPDATE, DELETE and ATTACH also go through ExecuteReader:
		// the statement runs at once and the reader just has no rows.
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		reader = dbcmd.ExecuteReader();

	
		return reader;
	}

	// Query with values bound as @p0, @p1, ...
	private IDataReader BasicParamQuery(string query, params object[] values)
	{
		// Values bind positionally, e.g. ("... VALUES (@p0,@p1)", "a.png", "Y") binds @p0="a.png"
		// and @p1="Y".
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = query;
		for(int i = 0; i < values.Length; i++)
		{
			IDbDataParameter param = dbcmd.CreateParameter();
			param.ParameterName = "@p" + i;
			// Every value is bound as text, so a null becomes an empty string rather than SQL
			// NULL, and an int such as 2 is bound as "2", stored according to the column's SQLite
			// type affinity.
			param.Value = Convert.ToString(values[i]) ?? string.Empty;
			dbcmd.Parameters.Add(param);
		}
		reader = dbcmd.ExecuteReader();

		return reader;
	}
	
	/// <summary>
	/// col and colType pair by index, e.g. ("T", {"A","B"}, {"INT","TEXT"}) builds "CREATE TABLE
	/// T(A INT, B TEXT)". An empty col or shorter colType throws before the try. A failing
	/// statement, such as an existing table, is logged and returns false.
	/// </summary>
	public bool CreateTable(string name, string[] col, string[] colType)
	{
		StringBuilder tBuilder = new StringBuilder();
		tBuilder.Append("CREATE TABLE " + name + "(" + col[0] + " " + colType[0]);
		for(int i = 1; i < col.Length; i++)
		{
			tBuilder.Append(", " + col[i] + " " + colType[i]);
		}
		tBuilder.Append(")");
		try
		{
			dbcmd = dbcon.CreateCommand();
			dbcmd.CommandText = tBuilder.ToString();
			reader = dbcmd.ExecuteReader();
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Inserts the into single.
	/// </summary>
	/// <returns>The into single.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="colName">Col name.</param>
	/// <param name="value">Value.</param>
	public int InsertIntoSingle(string tableName, string colName, string value)
	{
		// value is inlined verbatim, so text must carry its own quotes, e.g. "'abc'"; returns 1 on
		// success, 0 if execution throws.
		StringBuilder tBuilder = new StringBuilder();
		tBuilder.Append("INSERT INTO "+tableName+"("+colName+") VALUES ("+value+")");
		try
		{
			dbcmd = dbcon.CreateCommand();
			dbcmd.CommandText = tBuilder.ToString();
			reader = dbcmd.ExecuteReader();
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e);
			return 0;
		}
		return 1;
	}
	
	/// <summary>
	/// The value loop is bounded by col.Length: extra values are ignored and too few throw
	/// IndexOutOfRange outside the try. For example, col {"A","B"} and values {"1","'x'"} give
	/// "INSERT INTO T(A, B) VALUES (1, 'x')".
	/// </summary>
	public int InsertIntoSpecific(string tableName, string[] col, string[] values)
	{
		StringBuilder tBuilder = new StringBuilder();
		tBuilder.Append("INSERT INTO "+tableName+"("+col[0]);
		for(int i = 1; i < col.Length; i++)
		{
			tBuilder.Append(", "+col[i]);
		}
		tBuilder.Append(") VALUES ("+values[0]);
		for(int i = 1; i < col.Length; i++)
		{
			tBuilder.Append(", "+values[i]);
		}
		tBuilder.Append(")");
		
		try
		{
			dbcmd = dbcon.CreateCommand();
			dbcmd.CommandText = tBuilder.ToString();
			reader = dbcmd.ExecuteReader();
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e);
			return 0;
		}
		return 1;
	}
	
	/// <summary>
	/// Values fill the table's columns in schema order; a count mismatch makes SQLite fail, which
	/// returns 0.
	/// </summary>
	public int InsertInto(string tableName, string[] values)
	{
		StringBuilder tBuilder = new StringBuilder();
		tBuilder.Append("INSERT INTO "+tableName+" VALUES ("+values[0]);
		for(int i = 1; i < values.Length; i++)
		{
			tBuilder.Append(", "+values[i]);
		}
		tBuilder.Append(")");
		try
		{
			dbcmd = dbcon.CreateCommand();
			dbcmd.CommandText = tBuilder.ToString();
			reader = dbcmd.ExecuteReader();
		}
		catch(Exception e)
		{
			UnityEngine.Debug.Log(e);
			return 0;
		}
		return 1;
	}
	
	//검색
	public ArrayList SingleSelectWhere(string tableName,string itemToSelect, string wCol, string wPar, string wValue)
	{
		StringBuilder tBuilder = new StringBuilder();
		// Parts are joined with no spaces, so wPar carries the operator and wValue its own quotes,
		// e.g. "ID", "=", "3" gives "... WHERE ID=3".
		tBuilder.Append("SELECT " + itemToSelect + " FROM " + tableName + " WHERE " + wCol + wPar + wValue);
		
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = tBuilder.ToString();
		
		reader = dbcmd.ExecuteReader();
		
		
		ArrayList tArray = new ArrayList();

		// Each row becomes a string[] of FieldCount entries read with GetString. The reader is not
		// closed here and stays in the field until the next query or CloseDB.
		while(reader.Read()){
			int i = 0;
			string[] temp = new string[reader.FieldCount];
			for(;i < reader.FieldCount; i++)
			{
				temp[i] = reader.GetString(i);
			}
			tArray.Add(temp);
		}
		
		return tArray;
	}
	
	public List<string[]> SingleSelectAll(string tableName,string itemToSelect, string wCol)
	{
		StringBuilder tBuilder = new StringBuilder();
		// Selects every row with no filter and returns them in the same string[] form as
		// SingleSelectWhere.
		tBuilder.Append("SELECT "+itemToSelect+" FROM "+tableName);
		
		dbcmd = dbcon.CreateCommand();
		dbcmd.CommandText = tBuilder.ToString();
		
		reader = dbcmd.ExecuteReader();
		
		
		List<string[]> tList = new List<string[]>();
		
		while(reader.Read()){
			int i = 0;
			string[] temp = new string[reader.FieldCount];
			for(;i < reader.FieldCount; i++)
			{
				temp[i] = reader.GetString(i);
			}
			tList.Add(temp);
		}
		
		return tList;
	}

	// Update is called once per frame
	void Update () {
	
	}

	#region same

	public void GetMissionList()
	{
		// SELECT column order matches the reader indexes below, so adding or moving a column means
		// changing both. No clear call is made on the mission list before adding.
		string strQuery = "SELECT MIS_SQ, MIS_NO, MIS_NM_SQ, MIS_TYPE, QST_CNT, OPEN_YN, REWRD_CRYSTAL, REWRD_GOLD, MIS_THUM FROM SHD.TBSH_MISSION";

		// The local reader and the field are the same object; closing it here also closes the
		// field's reader.
		IDataReader reader = BasicQuery(strQuery);

		while(reader.Read())
		{
			MissionClass newMission = new MissionClass();

			newMission.m_nMIS_SQ = reader.GetInt32(0);
			newMission.m_nMIS_NO = reader.GetInt32(1);
			newMission.m_nNameSQ = reader.GetInt32(2);
			// Trim strips padding from fixed-width text codes before they are compared elsewhere.
			newMission.m_sType = reader.GetString(3).ToString().Trim();
			newMission.m_nQuestCount = reader.GetInt32(4);
			newMission.m_sIsOpen = reader.GetString(5).ToString().Trim();
			newMission.m_nBonusCrystal = reader.GetInt32(6);
			newMission.m_nBonusGold = reader.GetInt32(7);
			newMission.m_sMissionTagID = reader.GetString(8).ToString().Trim();

			MissionQuestManager.instance.AddMission(newMission);
		}

		reader.Close();
	}

	public void GetQuestList()
	{
		// Index 4 (QST_ATTR) fills m_sType and index 5 (QST_RULE_OP) fills m_sRule; like missions,
		// quests are appended without a prior clear.
		string strQuery = "SELECT QST_SQ, MIS_SQ, QST_NO,  QST_NM_SQ, QST_ATTR, QST_RULE_OP, ENTER_MANA, QST_RANK, STG_CNT, REWRD_CRYSTAL, REWRD_GOLD, REWRD_EXP, HS_REWRD_POINT, QST_OPEN_YN FROM SHD.TBSH_QUEST";

		IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            QuestClass newQuest = new QuestClass();

            newQuest.m_nQST_SQ = reader.GetInt32(0);
            newQuest.m_nMIS_SQ = reader.GetInt32(1);
            newQuest.m_nQST_NO = reader.GetInt32(2);
            newQuest.m_nNameSQ = reader.GetInt32(3);
            newQuest.m_sType = reader.GetString(4).ToString().Trim();
            newQuest.m_sRule = reader.GetString(5).ToString().Trim();
            newQuest.m_nUseMana = reader.GetInt32(6);
            newQuest.m_nQST_RANK = reader.GetInt32(7);
            newQuest.m_nStageCount = reader.GetInt32(8);
            newQuest.m_nBonusCrystal = reader.GetInt32(9);
            newQuest.m_nBonusGold = reader.GetInt32(10);
            newQuest.m_nREWRD_EXP = reader.GetInt32(11);
            newQuest.m_nHS_REWRD_POINT = reader.GetInt32(12);
            newQuest.m_sQST_OPEN_YN = reader.GetString(13).ToString().Trim();

            MissionQuestManager.instance.AddQuest(newQuest);
        }

        reader.Close();
	}

    public void GetSkillList()
    {
        string strQuery = "SELECT SKL_SQ, SKL_NM_SQ, SKL_CTGR, SKL_MAX_LV, LV_UP_REWRD, SKL_TURN, SKL_TYPE, SKL_CAL_OP, SKL_EFCT_VAL, SKL_DOT_TURN, SKL_CMT_SQ FROM SHD.TBSH_SKILL";

        // The skill list is cleared first, so reloading replaces rather than appends.
        SkillManager.instance.ClearSkillList();

        IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            SkillClass newSkill = new SkillClass();

            newSkill.m_nSkillID = reader.GetInt32(0);
            newSkill.m_nSkillNameSQ = reader.GetInt32(1);
            newSkill.m_sSkillGroup = reader.GetString(2).ToString().Trim();

            newSkill.m_nMaxSkillLv = reader.GetInt32(3);
            newSkill.m_sSkillLvUpReward = reader.GetString(4).ToString().Trim();

            newSkill.m_nSkillTurn = reader.GetInt32(5);
            newSkill.m_sSkillType = reader.GetString(6).ToString().Trim();
            newSkill.m_nSkillCalculateOption = reader.GetInt32(7);
            newSkill.m_nSkillEffectValue = reader.GetInt32(8);

            newSkill.m_nSkillContinueTurn = reader.GetInt32(9);
            newSkill.m_nSkillContentsSQ = reader.GetInt32(10);

            // Only categories "AS" and "LS" are routed; a row with any other category is read and
            // then dropped.
            if (newSkill.m_sSkillGroup == "AS")
            {
                SkillManager.instance.SetNormalSkill(newSkill);
            }
            else if (newSkill.m_sSkillGroup == "LS")
            {
                SkillManager.instance.SetLeaderSkill(newSkill);
            }

        }

        reader.Close();
    }

    public void GetShopList()
    {
        string strQuery;

        string strIapMarketCode = string.Empty;

        // Any other IAP state leaves the code empty, and the query then matches only rows whose
        // MARKET_ID is ''.
        if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_GOOGLE)
        {
            strIapMarketCode = "G";
        }
        else if (CMDefineData.IapState == CMDefineData.IAP_STATE.IAP_TSTORE)
        {
            strIapMarketCode = "T";
        }

        // ORDER BY CRYSTAL_CNT makes items arrive in ascending crystal count.
        strQuery = "SELECT CHG_ID, CHG_NM_SQ, CHG_PRICE, CRYSTAL_CNT FROM SHD.TBSH_CHARGE WHERE MARKET_ID = '" + strIapMarketCode + "' ORDER BY CRYSTAL_CNT";
 
        ShopManager.instance.ClearShopList();

        IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            ShopClass newShop = new ShopClass();

            newShop.m_sCHG_SQ = reader.GetString(0).ToString().Trim();
            newShop.m_nCHG_NM_SQ = reader.GetInt32(1);
            newShop.m_sPrice = reader.GetString(2).ToString().Trim();
            newShop.m_nCrystalCount = reader.GetInt32(3);

            ShopManager.instance.AddShopItem(newShop); 
        }

        reader.Close();
    }

    public void GetGoodList()
    {
        string strQuery = "SELECT GD_SQ, GD_CD, GD_NM_SQ, GD_CRYSTAL, GD_VALUE, GD_POINT FROM SHD.TBSH_GOODS";

        ShopManager.instance.GetGoodList();

        IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            GoodClass newGood = new GoodClass();
            
            newGood.m_nGD_SQ = reader.GetInt32(0);
            newGood.m_sGD_CD = reader.GetString(1).ToString().Trim(); 
            newGood.m_nGD_NM_SQ = reader.GetInt32(2); 
            newGood.m_nGD_Crystal = reader.GetInt32(3);
            newGood.m_nGD_Value = reader.GetInt32(4);
            newGood.m_nGD_Point = reader.GetInt32(5);

            ShopManager.instance.AddGoodItem(newGood);
        }

        reader.Close();
    }

    public void GetExpTable()
    {
        string strQuery = "SELECT EXP_SQ, NEED_EXP, MAX_EXP, MAX_MANA, MAX_FND_DECK FROM SHD.TBSH_EXP";

        // Cleared first; rows are added in the order SQLite returns them.
        ExptableManager.instance.ClearExpTable();

        IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            ExpTableClass newExpTable = new ExpTableClass();

            newExpTable.m_nEXP_SQ = reader.GetInt32(0);
            newExpTable.m_nNEED_EXP = reader.GetInt32(1); 
            newExpTable.m_nMAX_EXP = reader.GetInt32(2); 
            newExpTable.m_nMAX_MANA = reader.GetInt32(3); 
            newExpTable.m_nMAX_FND_DECK = reader.GetInt32(4);

            ExptableManager.instance.AddExpTable(newExpTable);
        }
        reader.Close();
    }

	#endregion same

	#region User Table

	public void BattleDataUpdate(QuestClass quest)
	{      
		// 미션 단위
		string strQuery = "SELECT MIS_SQ FROM TBMB_MISSION WHERE MIS_SQ=" + quest.m_nMIS_SQ;
		IDataReader reader = BasicQuery(strQuery);

		// This outer reader stays open while the nested statements run and is only closed near the
		// end.
		if(reader.Read())
		{   
			strQuery = "UPDATE TBMB_MISSION SET MIS_START_DTTM=datetime('now'), UPT_DTTM=datetime('now') WHERE MIS_SQ=" + quest.m_nMIS_SQ;
			IDataReader reader1 = BasicQuery(strQuery);
			reader1.Close();

			strQuery = "SELECT QST_SQ FROM TBMB_QUEST WHERE QST_SQ=" + quest.m_nQST_SQ;
			IDataReader reader2 = BasicQuery(strQuery);

			if(reader2.Read())  // 도전 퀘스트 
			{
				UpdateQuest(quest);
			}
			else // 처음 도전 퀘스트
			{
                InsertMyQuest(quest);
			}

			reader2.Close();
		}
		else  // 처음 도전 미션
		{
            // Only MIS_SQ is set, because InsertMyMission reads nothing else from the mission.
            MissionClass newMission = new MissionClass();
            newMission.m_nMIS_SQ = quest.m_nMIS_SQ;
            InsertMyMission(newMission);
            InsertMyQuest(quest);
		}

		GameManager.instance.WriteLog("Success My Missino Select!");

        reader.Close();

		// Reloads the in-memory progress lists so they reflect the rows just written.
		GetMyMissionList();
		GetMyQuestList(quest.m_nMIS_SQ);
	}

	
	public void InsertMyMission(MissionClass mission)
	{
		// State 'ING' with start and insert times set to SQLite's datetime('now'), which is UTC.
		string strQuery = "INSERT INTO TBMB_MISSION ( MIS_SQ, MIS_STATE, MIS_START_DTTM, INS_DTTM ) VALUES (" 
		+ mission.m_nMIS_SQ + ", 'ING', datetime('now'), datetime('now'))";

		IDataReader reader2 = BasicQuery(strQuery);

		reader2.Close();
	}

	public void InsertMyQuest(QuestClass quest)
	{
		string strQuery = "INSERT INTO TBMB_QUEST ( MIS_SQ, QST_SQ, QST_STATE, QST_START_DTTM, INS_DTTM ) VALUES (" 
			+ quest.m_nMIS_SQ + ", " + quest.m_nQST_SQ +", 'ING', datetime('now'), datetime('now'))";
		Debug.Log("QuestQuery : " + strQuery);

		Debug.Log("Quest Insert -> db connect");
		IDataReader reader2 = BasicQuery(strQuery);

		reader2.Close();
	}

	public void UpdateQuest(QuestClass quest)
	{
		// Only timestamps change; QST_STATE is left as is, so a quest already 'CLR' stays cleared
		// when replayed.
		string strQuery = "UPDATE TBMB_QUEST SET QST_START_DTTM=datetime('now'), UPT_DTTM=datetime('now') WHERE QST_SQ=" + quest.m_nQST_SQ;

		Debug.Log("QuestQuery : " + strQuery);

		Debug.Log("Quest Update -> db connect");
		IDataReader reader2 = BasicQuery(strQuery);

		reader2.Close();
	}



	public void GetMyMissionList()
	{
        string strQuery = "SELECT MIS_SQ, MIS_STATE FROM TBMB_MISSION";

        // Cleared before reading, so the manager mirrors TBMB_MISSION exactly.
        MissionQuestManager.instance.ClearMyMissionList();

        IDataReader reader = BasicQuery(strQuery);

		while(reader.Read())
		{
            MyMissionClass myMission = new MyMissionClass();

            myMission.m_nMIS_SQ = reader.GetInt32(0);
            myMission.m_sState = reader.GetString(1).ToString().Trim();

            MissionQuestManager.instance.AddMyMissionList(myMission);
		}

		Debug.Log("Success GetMyMissionList!");

		reader.Close();
	}

    
	public void GetMyQuestList(int nMissionSQ)
	{
        // Loads quest rows for all missions, not just one.
        string strQuery = "SELECT MIS_SQ, QST_SQ, QST_STATE FROM TBMB_QUEST";

        MissionQuestManager.instance.ClearMyQuestList();

        IDataReader reader = BasicQuery(strQuery);

        while (reader.Read())
        {
            MyQuestClass myQuest = new MyQuestClass();

            myQuest.m_nMIS_SQ = reader.GetInt32(0);
            myQuest.m_nQST_SQ = reader.GetInt32(1);
            myQuest.m_sState = reader.GetString(2).ToString().Trim();
           
            MissionQuestManager.instance.AddMyQuestList(myQuest);
        }

		Debug.Log("Success GetMyQuestList!");
		
		reader.Close();
	}


	public void GetOption()
	{
		// Only the first row is read. "Y" turns a flag on and any other value turns it off; with
		// no row, nothing changes.
		string strQuery = "SELECT OP_SQ, BG_SOUND, EFFECT_SOUND, AUTO_SKILL , MENU_TUTO, GAME_TUTO FROM TBMB_OPTION";
		IDataReader reader1 = BasicQuery(strQuery);
		
		if(reader1.Read())
		{
			string BgSound = reader1.GetString(1).ToString().Trim();
			
			if(BgSound=="Y")
			{
				SoundManager.instance.m_bPlaySoundBG = true;
			}
			else
			{
				SoundManager.instance.m_bPlaySoundBG = false;
			}

			string EffectSound = reader1.GetString(2).ToString().Trim();
			
			
			if(EffectSound=="Y")
			{
				SoundManager.instance.m_bPlaySoundEffect = true;
			}
			else
			{
				SoundManager.instance.m_bPlaySoundEffect = false;
			}

			string AutoSkill = reader1.GetString(3).ToString().Trim();
			
			
			if(AutoSkill=="Y")
			{
				GameManager.instance.m_bAutoSkill = true;
			}
			else
			{
				GameManager.instance.m_bAutoSkill = false;
			}			

			// Tutorial progress is kept as the raw trimmed string for UpdateOption and
			// UpdateGameTutoOption to write back.
			CMDefineData.OPT_Menu_tuto = reader1.GetString(4).ToString().Trim();
			CMDefineData.OPT_Game_tuto = reader1.GetString(5).ToString().Trim();
		}
		
		Debug.Log("Success GetOption!");
		
		reader1.Close();
	}

	public void UpdateOption()
	{
		// Inverse of GetOption: each flag is written as "Y" or "N". The UPDATE has no WHERE, so
		// every option row is set.
		string bgSound = "N";
		if(SoundManager.instance.m_bPlaySoundBG)
		{
			bgSound = "Y";
		}

		string effectSound = "N";
		if(SoundManager.instance.m_bPlaySoundEffect)
		{
			effectSound = "Y";
		}

		string autoSkill = "N";
		if(GameManager.instance.m_bAutoSkill)
		{
			autoSkill = "Y";
		}		

		// The flags are fixed letters and are inlined; the tutorial string is bound as @p0.
		string strQuery = "UPDATE TBMB_OPTION SET BG_SOUND='" + bgSound + "', EFFECT_SOUND='" + effectSound + "', AUTO_SKILL='" + autoSkill + "', MENU_TUTO=@p0";
		
		Debug.Log("Query : " + strQuery);
		
		Debug.Log("UpdateOption Update -> db connect");
		IDataReader reader = BasicParamQuery(strQuery, CMDefineData.OPT_Menu_tuto);
		reader.Close();
		
	}

	public void UpdateGameTutoOption()
	{
		// Writes back CMDefineData.OPT_Game_tuto to every option row.
		string strQuery = "UPDATE TBMB_OPTION SET GAME_TUTO=@p0";
		
		Debug.Log("Query : " + strQuery);
		
		Debug.Log("UpdateGameTutoOption Update -> db connect");
		IDataReader reader = BasicParamQuery(strQuery, CMDefineData.OPT_Game_tuto);
		reader.Close();
	}
	
	#endregion User Table
	
	#region Result scene Funtion

	public void UpdateResultData()
	{
        // Adds battle crystals to the in-memory total before writing, e.g. 100 + 20 stores 120;
        // running this twice for one battle would add them twice.
        CMData.instance.mPlayerInfo.m_nCurrentCrystal += ResultDataManager.instance.m_BattleData.m_nBT_Crystal;

		// No WHERE clause, so every TBMB_MEMBER row receives these values.
		string strQuery = "UPDATE TBMB_MEMBER SET MEM_GOLD=" + ResultDataManager.instance.m_ResultData.m_nFinalGold + ", MEM_CRYSTAL=" + CMData.instance.mPlayerInfo.m_nCurrentCrystal + ", MEM_EXP_SQ=" + ResultDataManager.instance.m_ResultData.m_nFinalLV + ", MEM_EXP=" + ResultDataManager.instance.m_ResultData.m_nFinalExp + ", CURR_MAX_EXP=" + ResultDataManager.instance.m_ResultData.m_nFinalMaxExp + ", MAX_MANA=" + ResultDataManager.instance.m_ResultData.m_nFinalMaxMana + ", MEM_CURR_RANK=" + ResultDataManager.instance.m_ResultData.m_nFinalQuestRank + ", MEM_CURR_MIS=" + ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ + ", MEM_CURR_QST=" + ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ+ ", MAX_FND_CNT=" + ResultDataManager.instance.m_ResultData.m_nFinalMaxFndCount;
		Debug.Log("Query : " + strQuery);


		Debug.Log("UpdateResultData Update -> db connect");
		IDataReader reader2 = BasicQuery(strQuery);

		reader2.Close();

		// Dropped heroes are inserted inside one transaction; entries whose m_nMyHeroSQ is 0 or
		// less are skipped.
		if(ResultDataManager.instance.m_ListDropHero.Count > 0)
		{
			// BeginTransaction needs a non-null dbcmd; here that is the member update command just
			// run.
			BeginTransaction();
			for(int i = 0 ; i < ResultDataManager.instance.m_ListDropHero.Count ; i++)
			{
				if(ResultDataManager.instance.m_ListDropHero[i].m_nMyHeroSQ > 0L)
				{
					InsertDropHero(ResultDataManager.instance.m_ListDropHero[i]);
				}
			}
			EndTransaction();
		}

	}

	public void BeginTransaction()
	{
		// Starts a transaction on dbcon only if none is held; a second call reuses it.
		if(transaction == null)
		{
			transaction = dbcon.BeginTransaction();
		}
		dbcmd.Transaction = transaction;
		Debug.Log("BeginTransaction");
	}

	public void EndTransaction()
	{
		try
		{
			// Must follow BeginTransaction. If the commit throws, the transaction is rolled back,
			// the server is asked to roll back heroes and a popup is shown.
			transaction.Commit();
			Debug.Log("Success Transaction Commit!");
		}
		catch
		{
			transaction.Rollback();
			ServerManager.instance.SCall_RollBackHero(null, string.Empty);
			DBRollBackPop.instance.ShowPop();
			Debug.Log("Transaction Rollback!!");
		}

		// Cleared on both paths so the next BeginTransaction starts a fresh transaction.
		if(transaction != null)
		{
			transaction = null;
		}
	}

	public void InsertDropHero(HeroClass Drop)
	{
		string strQuery = "";

		// INSERT OR REPLACE overwrites a row that conflicts on a unique key. Numbers are inlined,
		// and the hero ID, name and level-up type bind as @p0 to @p2 in that order. The trailing
		// constants fill CURR_STATE 'U', NEW_YN 'Y', INS_DTTM now and USE_YN 'Y'.
		strQuery = "INSERT OR REPLACE INTO TBMB_HERO (MHRO_SQ, HRO_SQ, HRO_ID, HRO_NM, LV_UP_TYPE_NO, CURR_LV, MAX_LV, CURR_EXP, MAX_EXP, CURR_SKL_LV, CURR_COST, SOK_CNT, CURR_SOK_CNT, SOK_1_MHRO_SQ, SOK_2_MHRO_SQ, SOK_3_MHRO_SQ, SOK_4_MHRO_SQ, SOK_5_MHRO_SQ, SELL_MONEY, CURR_HP, CURR_ATK, CURR_HEAL, AD_HP, AD_ATK, AD_HEAL, CURR_STATE, NEW_YN, INS_DTTM, USE_YN) VALUES ("
			+ Drop.m_nMyHeroSQ + ", "+ Drop.m_nHeroSQ + ", @p0, @p1, @p2, "+ Drop.m_nLV + ", "+ Drop.m_nMaxLV + ", "+ Drop.m_nCurrentExp + ", "+ Drop.m_nMaxExp + ", "+ Drop.m_nSkillLV + ", "+ Drop.m_nCost + ", "+ Drop.m_nMaxSocket + ", "+ Drop.m_nUseSocketHero + ", "+ Drop.m_nSocket1_HeroSQ + ", "+ Drop.m_nSocket2_HeroSQ + ", "+ Drop.m_nSocket3_HeroSQ  + ", "+ Drop.m_nSocket4_HeroSQ + ", "+ Drop.m_nSocket5_HeroSQ + ", "+ Drop.m_nSellCost + ", "+ Drop.m_nHP + ", "+ Drop.m_nATK + ", "+ Drop.m_nRecup + ", "+ Drop.m_nAddHP + ", "+ Drop.m_nAddATK + ", "+ Drop.m_nAddRecup
			+ ", 'U', 'Y', datetime('now'), 'Y' )";


		Debug.Log("quary : " + strQuery);

		Debug.Log("InsertDropHero -> db connect");
		IDataReader reader2 = BasicParamQuery(strQuery, Drop.m_sHeroID, Drop.m_sHeroName, Drop.m_sLvUpTypeNo);
		
		reader2.Close();
	}
	#endregion Result Funtion

	#region Quest Result Funtion


	public void UpdateQuestResult(int nQuestSQ)
	{   
		// The quest is marked cleared, then the mission is found through UIManager's selected
		// mission number rather than through nQuestSQ.
		string strQuery = "UPDATE TBMB_QUEST SET QST_STATE='CLR', QST_CLEAR_DTTM=datetime('now'), UPT_DTTM=datetime('now') WHERE QST_SQ=" + nQuestSQ;
		
		Debug.Log("QuestQuery : " + strQuery);

		Debug.Log("Quest Update -> db connect");
		IDataReader reader2 = BasicQuery(strQuery);
		
		reader2.Close();

		
		// 미션 클리어 확인 
		MissionClass mission = new MissionClass(); 
		mission = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);

		MyMissionClass myMission = new MyMissionClass();
		myMission = MissionQuestManager.instance.GetMyMission(UIManager.instance.m_nSelectMissionNum);

		int nClearQuestCount = MissionQuestManager.instance.GetClearQuestCount(mission.m_nMIS_SQ);

		Debug.Log("nClearQuestCount : " + nClearQuestCount + " === " + mission.m_nQuestCount);

        // For example, a mission with m_nQuestCount 5, five cleared quests and state "ING" is
        // marked cleared once; its state is no longer "ING" afterwards.
        if ( myMission.m_sState == "ING" && mission.m_nQuestCount == nClearQuestCount)
		{
			UpdateMissionResult(UIManager.instance.m_nSelectMissionNum);
			MissionQuestManager.instance.AddMissionDummy();
		}
	}


	public void UpdateMissionResult(int nMissionSQ)
	{   
		// Sets state 'CLR' and stamps clear and update times with the current UTC time.
		string strQuery = "UPDATE TBMB_MISSION SET MIS_STATE='CLR', MIS_CLEAR_DTTM=datetime('now'), UPT_DTTM=datetime('now') WHERE MIS_SQ=" + nMissionSQ;
		
		Debug.Log("QuestQuery : " + strQuery);

		Debug.Log("Mission Update -> db connect");
		IDataReader reader2 = BasicQuery(strQuery);
		
		reader2.Close();
	}

	public void UpdateUseManaChangeDTTM(string dttm)
	{
		// dttm is bound as text into every member row.
		string strQuery = "UPDATE TBMB_MEMBER SET MANA_CHAN_DTTM=@p0";
		
		Debug.Log("Query : " + strQuery);
		
		Debug.Log("UpdateUseManaChangeDTTM Update -> db connect");
		IDataReader reader = BasicParamQuery(strQuery, dttm);
		reader.Close();
	}

	#endregion Quest Result Funtion


	#region 예외 처리 함수

	public void DeleteAllMyMission()
	{
		// Removes every local mission row.
		string strQuery = "Delete from TBMB_MISSION";
		IDataReader reader2 = BasicQuery(strQuery);
		reader2.Close();
	}
	
	public void DeleteAllMyQuest()
	{
		// Removes every local quest row.
		string strQuery = "Delete from TBMB_QUEST";
		IDataReader reader2 = BasicQuery(strQuery);
		reader2.Close();
	}

		
	public void InsertEmainLoginMyMission(MyMissionClass mission)
	{
		// Unlike InsertMyMission, state and all four timestamps come from the passed object and
		// bind as text in @p0 to @p4 order.
		string strQuery = "INSERT INTO TBMB_MISSION ( MIS_SQ, MIS_STATE, MIS_START_DTTM, MIS_CLEAR_DTTM, INS_DTTM, UPT_DTTM ) VALUES (" 
			+ mission.m_nMIS_SQ + ", @p0, @p1, @p2, @p3, @p4)";
        Debug.Log("Email Login MyMission : " + strQuery);
		IDataReader reader2 = BasicParamQuery(strQuery, mission.m_sState, mission.mis_start_dttm, mission.mis_clear_dttm, mission.ins_dttm, mission.upt_dttm);
        reader2.Close();
	}
	
	public void InsertEmainLoginMyQuest(MyQuestClass quest)
	{
		// Same binding order as the mission version: state, start, clear, insert and update times.
		string strQuery = "INSERT INTO TBMB_QUEST ( MIS_SQ, QST_SQ, QST_STATE, QST_START_DTTM, QST_CLEAR_DTTM, INS_DTTM, UPT_DTTM ) VALUES (" 
			+ quest.m_nMIS_SQ + ", " + quest.m_nQST_SQ +", @p0, @p1, @p2, @p3, @p4)";
		
		Debug.Log("Email Login MyQuest : " + strQuery);

		IDataReader reader2 = BasicParamQuery(strQuery, quest.m_sState, quest.qst_start_dttm, quest.qst_clear_dttm, quest.ins_dttm, quest.upt_dttm);
        reader2.Close();
	}


	public void GetPatchVersion()
	{
		string strQuery = "SELECT PATCH_VERSION FROM TBMB_OPTION";

		IDataReader reader = BasicQuery(strQuery);

		// Only the first row is used; with no row, the client patch version is left unchanged.
		if(reader.Read())
		{
			LoadingControl.instance.m_sClientPatchVersion = reader.GetString(0).ToString().Trim();
		}

		Debug.Log("Success GetPatchVersion!");

		reader.Close();
	}


	public void GetResourceName(string filename, string Fst_Load)
	{
		string strQuery = "SELECT FILE_NAME FROM TBMB_LOAD_RESOURCE_LIST WHERE FILE_NAME=@p0";
		// The name is inserted only when no row already has it, so repeated calls don't duplicate
		// entries; the lookup reader stays open during the insert.
		IDataReader reader = BasicParamQuery(strQuery, filename);

		if(!reader.Read())
        {
			string strInsertQuery = "INSERT INTO TBMB_LOAD_RESOURCE_LIST ( FILE_NAME , Fst_Load ) VALUES (@p0,@p1)";
			Debug.Log("Resource Insert : " + strInsertQuery);
			IDataReader reader2 = BasicParamQuery(strInsertQuery, filename, Fst_Load);
			reader2.Close();
        }


		Debug.Log("Success GetResourceName! "+ filename);

		reader.Close();
	}

	
	// 리소스 다 받으면 버전 업데이트 한다. 
	public void UpdatePatchVersion(string sVersion)
	{
		// Sets the patch version on every option row.
		string strQuery = "UPDATE TBMB_OPTION SET PATCH_VERSION=@p0";

		Debug.Log("Query : " + strQuery);
		
		Debug.Log("UpdatePatchVersion Update -> db connect");
		IDataReader reader = BasicParamQuery(strQuery, sVersion);
		reader.Close();
	}

	
	// 리소스 리스트 다운받는 곳 
	public void GetResourceList()
	{
		string strQuery = "SELECT FILE_NAME, Fst_Load FROM TBMB_LOAD_RESOURCE_LIST";
		
		// Entries are appended to LoadingControl's list without clearing it, each marked as not
		// yet loaded.
		IDataReader reader = BasicQuery(strQuery);
		
		while(reader.Read())
		{
            ResourceDB newResource = new ResourceDB();

			newResource.m_sFileName = reader.GetString(0).ToString().Trim();
			newResource.m_sFirstLoad = reader.GetString(1).ToString().Trim();
			newResource.m_bLoadComplete = false;
			
			LoadingControl.instance.m_ResourceList.Add(newResource);
		}

		Debug.Log("Success GetResourceList!");

		reader.Close();		

	}


	// payment Table 


	public void InsertPaymentInfo(string sMem_uin, string sPM_id, string sServerKey)
	{
		// New payments start in state 'R'. GetPaymentInfo returns only 'R' rows, so
		// UpdatePaymentInfo to another state removes a payment from that list.
		string strQuery = "INSERT INTO TBMB_PAYMENT ( MEM_UIN, PM_ID, PM_STATE, SERVER_KEY ) VALUES (@p0, @p1, 'R', @p2)";
		GameManager.instance.WriteLog("InsertPaymentInfo : " + strQuery);
		IDataReader reader2 = BasicParamQuery(strQuery, sMem_uin, sPM_id, sServerKey);
		reader2.Close();
	}
	
	public void UpdatePaymentInfo(string sPM_id, string sState)
	{
		string strQuery = "UPDATE TBMB_PAYMENT SET PM_STATE=@p0 WHERE PM_ID=@p1";
		GameManager.instance.WriteLog("UpdatePaymentInfo : " + strQuery);
		IDataReader reader2 = BasicParamQuery(strQuery, sState, sPM_id);
		reader2.Close();
	}

	public void GetPaymentInfo(string sMem_uin)
	{
		string strQuery = "SELECT PM_ID, SERVER_KEY FROM TBMB_PAYMENT WHERE PM_STATE='R' " 
				+ "  AND MEM_UIN =@p0"; 

		// Both the member ID and the state filter limit the rows returned.
		IDataReader reader = BasicParamQuery(strQuery, sMem_uin);

		GameManager.instance.WriteLog("GetPaymentInfo : " + strQuery);

		// The list is cleared and then refilled with (PM_ID, SERVER_KEY) pairs.
		PaymentManager.instance.ClearList();

		while(reader.Read())
        {
			GameManager.instance.WriteLog("PM_ID : " + reader.GetString(0).ToString().Trim());
			PaymentManager.instance.AddList(reader.GetString(0).ToString().Trim(),reader.GetString(1).ToString().Trim());
        }
		
		Debug.Log("Success GetPaymentInfo!");
		
		reader.Close();	

	}

	//마지막 접속 서버 번호
	public int GetLastJoinServer()
	{
		string strQuery = "SELECT CHANNEL_IDX FROM TBMB_OPTION";

		// Returns 0 when the option table has no row.
		int iResult = 0;

		IDataReader reader = BasicQuery(strQuery);
		
		if(reader.Read())
		{
			iResult = reader.GetInt32(0);
		}
		
		Debug.Log("Success GetLastJoinServer!");
		
		reader.Close();

		return iResult;
	}

	// The channel whose member data the device now holds, which GetLastJoinServer reads.
	public void UpdateLastJoinServer(int channelIndex)
	{
		// The int is bound as text, e.g. 2 as "2", and every option row is updated.
		IDataReader reader = BasicParamQuery("UPDATE TBMB_OPTION SET CHANNEL_IDX=@p0", channelIndex);
		reader.Close();
	}
	#endregion

}

/*
 * Keeps one long-lived store of the signed-in player's state. It holds a text table loaded from
 * the local database, a PlayerClass and cMainCharacter in memory, and a local TBMB_MEMBER row that
 * follows the server's JSON replies. SetDataInit must run first, because it builds the text
 * dictionary and the objects that every later method writes into. Each server-response handler
 * parses the mem_data object with LitJson, writes it to TBMB_MEMBER through dbAccess.BasicQuery,
 * and copies the same values into mPlayerInfo. It then asks UIManager and PlayerPanelControl to
 * refresh. Party slots are held twice: the saved deck in mPlayerInfo, and a reserve copy that
 * callers may edit and that every load or save resets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LitJson;
using System;

/// <summary>
/// Meant to sit on one scene object, reached through the static instance accessor, with Awake
/// keeping that object alive across scene changes.
/// </summary>
public class CMData : MonoBehaviour
{
	/// <summary>
	/// Maps each TXT_SQ to its trimmed TXT_STR. It stays null until SetDataInit builds it, and
	/// GetText checks for that null.
	/// </summary>
	IDictionary<int,string> mtxtLanguge;	
	/// <summary>
	/// Created in SetDataInit. The handlers below dereference it without a null check, so calling
	/// any of them before SetDataInit throws a NullReferenceException.
	/// </summary>
	public PlayerClass mPlayerInfo;
	/// <summary>
	/// Created in SetDataInit and filled only by LoadMainCharInfo, which copies fields from the
	/// character master row.
	/// </summary>
	public cMainCharacter mMainCharInfo;

	public int mNewGiftMailCount;
	public int mNewFriendRequestCount;
	public int mAppear_cnt;
	public bool misFistHelpView;
	public bool mPuzzle_DungeonRaid;

	//Party deck 저장용
	private long mReserveMSQ_Party1;
	/// <summary>
	/// Reserve copy of party slots 1 to 5. SetReservePartyHeroMSQ changes only these fields, so
	/// they can differ from the mPlayerInfo slots until the next load or save copies the saved
	/// slots back over them.
	/// </summary>
	private long mReserveMSQ_Party2;
	private long mReserveMSQ_Party3;
	private long mReserveMSQ_Party4;
	private long mReserveMSQ_Party5;

	/// <summary>
	/// Both notice lists are created empty in SetDataInit. Nothing in this class reads them or
	/// their index fields.
	/// </summary>
	public ArrayList mNoticeList;
	public int mNoticeList_index;
	public ArrayList mMini_NoticeList;
	public int mMini_NoticeList_index;
	
	/// <summary>
	/// Cached result of the lookup below. It is public, so assigning it directly bypasses the scene
	/// search.
	/// </summary>
	public static CMData s_instance = null;
	public static CMData instance{
		get{
			if(null == s_instance){
				// Runs only while the cache is null, so every call that finds no CMData searches
				// the loaded objects again.
				s_instance = UnityEngine.Object.FindObjectOfType(typeof(CMData)) as CMData;
				if(null == s_instance){
					// On a miss the accessor logs and still returns null, so callers must handle a
					// null instance.
					Debug.Log("Fail to get UIManager Manager Instance");
				}
			}
			return s_instance;
		}
	}	
	void Awake(){
		// Keeps this object through scene loads, so the cached s_instance and the player data it
		// holds stay valid after a scene change.
		DontDestroyOnLoad(this);
	}
	
	public void SetDataInit(){
		Debug.Log("SystemInfo.graphicsDeviceID == " + SystemInfo.graphicsDeviceID + " == " +SystemInfo.graphicsDeviceName);
		// A fresh dictionary on each call replaces all earlier texts. A second call also replaces
		// mPlayerInfo, mMainCharInfo and both notice lists further down.
		mtxtLanguge = new Dictionary<int, string>();
		
		string query = string.Empty;
		query = "select TXT_SQ, TXT_STR from SHD.TBSH_TXT";

		dbAccess db = dbAccess.instance;
		// StartCoroutine runs OpenDB only up to its first yield and then returns. The query on the
		// next lines is issued at once, so it relies on the connection already being usable at
		// that point.
		StartCoroutine(db.OpenDB("SHDB.db", false));

		IDataReader dataReader = db.BasicQuery(query);
		Debug.Log("db data load");
		while(dataReader.Read()){
			// Dictionary.Add throws ArgumentException on a repeated TXT_SQ. That would stop the
			// load before the reader is closed and before the objects below are created.
			mtxtLanguge.Add(dataReader.GetInt32(0), dataReader.GetString(1).Trim());
		}
		Debug.Log("db data load - end");
		// The reader is closed before any other query runs on the same dbAccess.
		dataReader.Close();

		// These objects must exist before any handler below runs, since the handlers write
		// straight into them.
		mPlayerInfo = new PlayerClass();
		GameManager.instance.WriteLog("init mplayer!!!");
		mMainCharInfo = new cMainCharacter();
		mNoticeList = new ArrayList();
		mMini_NoticeList = new ArrayList();
	}

	public string GetText(int index){
		// With no table loaded or no matching key, the caller gets a marker string instead, e.g.
		// index 42 gives "Txt Error : 42".
		if(mtxtLanguge != null && mtxtLanguge.ContainsKey(index)){
			return mtxtLanguge[index];
		}
		return "Txt Error : " + index;
	}

	/// <summary>
	/// Turns a JSON value into text that can sit inside single quotes in SQL by doubling each
	/// quote, e.g. O'Neil becomes O''Neil. A null value gives an empty string, so the column
	/// receives ''.
	/// </summary>
	private static string SqlText(JsonData value){
		return value == null ? string.Empty : value.ToString().Replace("'", "''");
	}

	/// <summary>
	/// Replaces the local member row with the server's mem_data, mirrors it into mPlayerInfo, then
	/// syncs the clock and refreshes the player panel. The JSON must hold every key read below
	/// except mem_type, which is the only key guarded with ContainsKey for the SQL. A missing key
	/// fails partway through the method.
	/// </summary>
	public void InsertMember(string data){
		string query = string.Empty;
		
		// insert 전에 기존 정보 모두 삭제 
		query = "DELETE FROM TBMB_MEMBER";

		dbAccess db = dbAccess.instance;
		// Clearing the table first leaves exactly the one row inserted below. Every UPDATE in this
		// class has no WHERE clause, so they all rely on that single row.
		IDataReader dataReader = db.BasicQuery(query);
		Debug.Log("insert count : " + dataReader.FieldCount);
		dataReader.Close();

		// Parsing happens after the DELETE, so data that fails to parse leaves TBMB_MEMBER empty.
		JsonData jsonData = JsonMapper.ToObject(data);

		// Thirty columns are listed, and the VALUES list must follow the same order. Five of them
		// (MEM_CD, MEM_NNM, MANA_CHAN_DTTM, MEM_TYPE, RECOMM_YN) go through SqlText inside quotes.
		// The rest are numbers from CMFunction written without quotes, using the long helper for
		// the five slot columns.
		query = "INSERT INTO TBMB_MEMBER ( " +
						"MEM_CD, " + 
						"MEM_NNM, " + 
						"MEM_GOLD, " + 
						"MEM_CRYSTAL, " + 
						"MEM_EXP_SQ, " + 
						"MEM_EXP, " + 
						"CURR_MAX_EXP, " + 
						"CURR_MANA, " + 
						"MAX_MANA, " + 
						"MANA_CHAN_DTTM, " + 
						"HONOR_POINT, " + 
						"INVEN_SIZE, " + 
						"MEM_CURR_RANK, " + 
						"MEM_CURR_MIS, " + 
						"MEM_CURR_QST, " + 
						"MAX_FND_CNT, " + 
						"MEM_TYPE, " + 
						"BSC_PREC_STEP, " + 
						"PVP_PREC_STEP, " + 
						"EVO_PREC_STEP, " + 
						"CHAR_SQ, " + 
						"CURR_SLOT_CNT, " + 
						"SLOT_LD_MHRO_SQ, " + 
						"SLOT_MHRO_2_SQ, " + 
						"SLOT_MHRO_3_SQ, " + 
						"SLOT_MHRO_4_SQ, " + 
						"SLOT_MHRO_5_SQ, " + 
						"AVR_COST, " + 
						"AVR_ATK, " + 
						"RECOMM_YN " + 
					") " + 
					" VALUES ('" + 
						SqlText(jsonData["mem_data"]["mem_cd"]) + "', '" +
						SqlText(jsonData["mem_data"]["mem_nnm"]) + "', " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_gold"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_crystal"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_max_exp"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_mana"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_mana"].ToString()) + ", '" +
						SqlText(jsonData["mem_data"]["mana_chan_dttm"]) + "', " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["honor_point"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["inven_size"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_rank"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_mis"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_qst"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_fnd_cnt"].ToString()) + ", '" +
						SqlText(jsonData["mem_data"].ContainsKey("mem_type") ? jsonData["mem_data"]["mem_type"] : null) + "', " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["bsc_prec_step"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["pvp_prec_step"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["evo_prec_step"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString()) + ", " +
						CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString()) + "," +
						CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString()) + ", " +
						CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_atk"].ToString()) + ", '" +
						SqlText(jsonData["mem_data"]["recomm_yn"]) + "' " +
					" )";

		Debug.Log("InsertMember -> quary : " + query);
		// The INSERT runs before mPlayerInfo is touched, so a failure here leaves the in-memory
		// player unchanged.
		dataReader = db.BasicQuery(query);
		dataReader.Close();

		// From here the same mem_data values are copied into mPlayerInfo. m_sUserCode is set only
		// in this method; AutoLoginSuccess_SetPlayerInfo keeps whatever value was set here.
		mPlayerInfo.m_sUserCode = jsonData["mem_data"]["mem_cd"].ToString();
		mPlayerInfo.m_sNickName = jsonData["mem_data"]["mem_nnm"].ToString();
		mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_gold"].ToString());
		mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_crystal"].ToString());
		// The mem_exp_sq value, stored as MEM_EXP_SQ, is what becomes the player's m_nLV.
		mPlayerInfo.m_nLV = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp_sq"].ToString());
		mPlayerInfo.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp"].ToString());
		mPlayerInfo.m_nMaxExp = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_max_exp"].ToString());
		mPlayerInfo.m_nCurrentMana = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_mana"].ToString());
		mPlayerInfo.m_nMaxMana = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_mana"].ToString());
		mPlayerInfo.m_ManaChangeTime = jsonData["mem_data"]["mana_chan_dttm"].ToString();
		mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["honor_point"].ToString());
		mPlayerInfo.m_nMaxHeroInven = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["inven_size"].ToString());
		mPlayerInfo.m_nQuestRank = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_rank"].ToString());
		mPlayerInfo.m_nCurrentClearMission = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_mis"].ToString());
		mPlayerInfo.m_nCurrentClearStage = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_qst"].ToString());
		mPlayerInfo.m_nMaxFriendInven = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_fnd_cnt"].ToString());
		mPlayerInfo.mTutorialStep_Basic = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["bsc_prec_step"].ToString());
		mPlayerInfo.mTutorialStep_PVP = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["pvp_prec_step"].ToString());
		mPlayerInfo.mTutorialStep_Evolve = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["evo_prec_step"].ToString());
		mPlayerInfo.m_nMainCharSQ = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString());
		mPlayerInfo.m_nCurrSlotCount = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString());
		mPlayerInfo.m_nPartySlot1_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString());
		mPlayerInfo.m_nPartySlot2_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString());
		mPlayerInfo.m_nPartySlot3_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString());
		mPlayerInfo.m_nPartySlot4_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString());
		mPlayerInfo.m_nPartySlot5_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString());
		// 파티 저장용 - 초기
		mReserveMSQ_Party1 = mPlayerInfo.m_nPartySlot1_HeroMSQ;
		// Loading the member resets the reserve deck to match the saved slots, discarding any
		// unsaved reserve edits.
		mReserveMSQ_Party2 = mPlayerInfo.m_nPartySlot2_HeroMSQ;
		mReserveMSQ_Party3 = mPlayerInfo.m_nPartySlot3_HeroMSQ;
		mReserveMSQ_Party4 = mPlayerInfo.m_nPartySlot4_HeroMSQ;
		mReserveMSQ_Party5 = mPlayerInfo.m_nPartySlot5_HeroMSQ;

		mPlayerInfo.m_nAverageCost = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString());
		mPlayerInfo.m_nAverageAttackDamage = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_atk"].ToString());

		// Only the exact string "Y" gives true. "y", "N" or an empty value all give false.
		mPlayerInfo.m_isRecomm = ((jsonData["mem_data"]["recomm_yn"].ToString()== "Y")? true : false);
		// review_yn is kept only in memory and has no TBMB_MEMBER column in the INSERT above.
		mPlayerInfo.m_isReview = ((jsonData["mem_data"]["review_yn"].ToString()== "Y")? true : false);

		// The server time is synced before StartTimeControl runs below, so the timer starts from
		// the server's clock.
		UIManager.instance.SyncServerTime(jsonData["mem_data"]["server_dttm"].ToString().Trim());
		// If reading mem_type or order_type throws, the exception is swallowed. With no defaults
		// set in this method, the fields keep their earlier values. If only order_type fails,
		// m_sMemType is already updated.
		try{
			mPlayerInfo.m_sMemType = jsonData["mem_data"]["mem_type"].ToString().Trim();
			mPlayerInfo.m_sOrderType = jsonData["mem_data"]["order_type"].ToString().Trim();
		}catch(Exception){
		}

		// Runs after all mPlayerInfo fields are set, so the panel refresh shows the new values.
		UIManager.instance.StartTimeControl();
		PlayerPanelControl.instance.SetPlayerInfo();
	}

	/// <summary>
	/// Refreshes the in-memory player and the existing TBMB_MEMBER row from a login reply. Unlike
	/// InsertMember, it does not delete or insert rows, so with an empty table the UPDATE changes
	/// nothing.
	/// </summary>
	public void AutoLoginSuccess_SetPlayerInfo(string data){
		dbAccess db = dbAccess.instance;
		JsonData jsonData = JsonMapper.ToObject(data);

		// m_sUserCode is not read here; the value left by InsertMember stays in place.
		mPlayerInfo.m_sNickName = jsonData["mem_data"]["mem_nnm"].ToString();
		mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_gold"].ToString());
		mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_crystal"].ToString());
		mPlayerInfo.m_nLV = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp_sq"].ToString());
		mPlayerInfo.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp"].ToString());
		mPlayerInfo.m_nMaxExp = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_max_exp"].ToString());
		mPlayerInfo.m_nCurrentMana = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_mana"].ToString());
		mPlayerInfo.m_nMaxMana = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_mana"].ToString());
		mPlayerInfo.m_ManaChangeTime = jsonData["mem_data"]["mana_chan_dttm"].ToString();
		mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["honor_point"].ToString());
		mPlayerInfo.m_nMaxHeroInven = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["inven_size"].ToString());
		mPlayerInfo.m_nQuestRank = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_rank"].ToString());
		mPlayerInfo.m_nCurrentClearMission = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_mis"].ToString());
		mPlayerInfo.m_nCurrentClearStage = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_qst"].ToString());
		mPlayerInfo.m_nMaxFriendInven = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_fnd_cnt"].ToString());
		mPlayerInfo.mTutorialStep_Basic = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["bsc_prec_step"].ToString());
		mPlayerInfo.mTutorialStep_PVP = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["pvp_prec_step"].ToString());
		mPlayerInfo.mTutorialStep_Evolve = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["evo_prec_step"].ToString());
		mPlayerInfo.m_nMainCharSQ = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString());
		mPlayerInfo.m_nCurrSlotCount = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString());
		mPlayerInfo.m_nPartySlot1_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString());
		mPlayerInfo.m_nPartySlot2_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString());
		mPlayerInfo.m_nPartySlot3_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString());
		mPlayerInfo.m_nPartySlot4_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString());
		mPlayerInfo.m_nPartySlot5_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString());
		// 파티 저장용 - 초기
		mReserveMSQ_Party1 = mPlayerInfo.m_nPartySlot1_HeroMSQ;
		mReserveMSQ_Party2 = mPlayerInfo.m_nPartySlot2_HeroMSQ;
		mReserveMSQ_Party3 = mPlayerInfo.m_nPartySlot3_HeroMSQ;
		mReserveMSQ_Party4 = mPlayerInfo.m_nPartySlot4_HeroMSQ;
		mReserveMSQ_Party5 = mPlayerInfo.m_nPartySlot5_HeroMSQ;

		mPlayerInfo.m_nAverageCost = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString());
		mPlayerInfo.m_nAverageAttackDamage = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_atk"].ToString());
		mPlayerInfo.m_isRecomm = ((jsonData["mem_data"]["recomm_yn"].ToString()== "Y")? true : false);
		mPlayerInfo.m_isReview = ((jsonData["mem_data"]["review_yn"].ToString()== "Y")? true : false);

		UIManager.instance.SyncServerTime(jsonData["mem_data"]["server_dttm"].ToString().Trim());
		// These defaults hold when the try block below throws before assigning. For example, a
		// reply without order_type keeps "G" while mem_type still takes the server value.
		mPlayerInfo.m_sMemType = "N";
		mPlayerInfo.m_sOrderType = "G";
		try{
			mPlayerInfo.m_sMemType = jsonData["mem_data"]["mem_type"].ToString().Trim();
			mPlayerInfo.m_sOrderType = jsonData["mem_data"]["order_type"].ToString().Trim();
		}catch(Exception){
		}

		string query = string.Empty;

		// Without a WHERE clause the UPDATE sets every row, which after InsertMember is the one
		// member row. MEM_CD is left untouched.
		query = "UPDATE TBMB_MEMBER SET MEM_NNM='" + SqlText(jsonData["mem_data"]["mem_nnm"]) + "', " +
						"MEM_GOLD=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_gold"].ToString()) + ", " + 
						"MEM_CRYSTAL=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_crystal"].ToString()) + ", " + 
						"MEM_EXP_SQ=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp_sq"].ToString()) + ", " + 
						"MEM_EXP=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_exp"].ToString()) + ", " + 
						"CURR_MAX_EXP=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_max_exp"].ToString()) + ", " + 
						"CURR_MANA=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_mana"].ToString()) + ", " + 
						"MAX_MANA=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_mana"].ToString()) + ", " + 
						"MANA_CHAN_DTTM='" + SqlText(jsonData["mem_data"]["mana_chan_dttm"]) + "', " + 
						"HONOR_POINT=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["honor_point"].ToString()) + ", " + 
						"INVEN_SIZE=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["inven_size"].ToString()) + ", " +
						"MEM_CURR_RANK=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_rank"].ToString()) + ", " +
						"MEM_CURR_MIS=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_mis"].ToString()) + ", " +
						"MEM_CURR_QST=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["mem_curr_qst"].ToString()) + ", " +
						"MAX_FND_CNT=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["max_fnd_cnt"].ToString()) + ", " +
						"MEM_TYPE='" + SqlText(jsonData["mem_data"].ContainsKey("mem_type") ? jsonData["mem_data"]["mem_type"] : null) + "', " +
						"BSC_PREC_STEP=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["bsc_prec_step"].ToString()) + ", " +
						"PVP_PREC_STEP=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["pvp_prec_step"].ToString()) + ", " +
						"EVO_PREC_STEP=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["evo_prec_step"].ToString()) + ", " +
						"CHAR_SQ=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString()) + ", " +
						"CURR_SLOT_CNT=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString()) + ", " +
						"SLOT_LD_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString()) + ", " +
						"SLOT_MHRO_2_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString()) + ", " +
						"SLOT_MHRO_3_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString()) + ", " +
						"SLOT_MHRO_4_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString()) + ", " +
						"SLOT_MHRO_5_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString()) + ", " +
						"AVR_COST=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString()) + ", " +
						"AVR_ATK=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_atk"].ToString()) + ", " +
						"RECOMM_YN='" + SqlText(jsonData["mem_data"]["recomm_yn"]) + "'";
		
		Debug.Log("quary : " + query);
		
		Debug.Log("AutoLoginSuccess_SetPlayerInfo -> db connect");
		db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		Debug.Log("insert count : " + dataReader.FieldCount);
		dataReader.Close();

		//메인 캐릭터 선택 되어 있는지 확인
		if(mPlayerInfo.m_nMainCharSQ != 0){
			// A character SQ of 0 skips the master lookup, so mMainCharInfo keeps whatever it held
			// before.
			LoadMainCharInfo(mPlayerInfo.m_nMainCharSQ);
		}

		Debug.Log(mPlayerInfo.m_sNickName);

		// Same refresh order as InsertMember: the clock has been synced first, and the panel reads
		// the updated mPlayerInfo.
		UIManager.instance.StartTimeControl();
		PlayerPanelControl.instance.SetPlayerInfo();
	}

	//캐릭터 선택에 대한 정보 갱신 
	public void MainCharSelectSuccess_SetPlayerInfo(string data){
		// Handles the reply to a main-character choice. It updates only the character, slot count,
		// average and party-slot columns, then reloads the character's master data.
		JsonData jsonData = JsonMapper.ToObject(data);

		string query = string.Empty;

		// AVR_ATK is filled from the curr_atk key here, while InsertMember and
		// AutoLoginSuccess_SetPlayerInfo read avr_atk. The JSON must therefore carry curr_atk for
		// this call.
		query = "UPDATE TBMB_MEMBER SET " +
						"CHAR_SQ=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString()) + ", " +
						"CURR_SLOT_CNT=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString()) + ", " +
						"AVR_COST=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString()) + ", " +
						"AVR_ATK=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_atk"].ToString()) + ", " +
						"SLOT_LD_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString()) + ", " +
						"SLOT_MHRO_2_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString()) + ", " +
						"SLOT_MHRO_3_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString()) + ", " +
						"SLOT_MHRO_4_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString()) + ", " +
						"SLOT_MHRO_5_SQ=" + CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString());
		
		Debug.Log("quary : " + query);
		
		Debug.Log("AutoLoginSuccess_SetPlayerInfo -> db connect");
		dbAccess db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		Debug.Log("insert count : " + dataReader.FieldCount);
		dataReader.Close();

		// Trim is applied before the numeric conversion here, unlike the other handlers, which
		// convert the raw string.
		int majincharSQ = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["char_sq"].ToString().Trim());
		mPlayerInfo.m_nMainCharSQ = majincharSQ;

		mPlayerInfo.m_nPartySlot1_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_ld_mhro_sq"].ToString().Trim());
		mPlayerInfo.m_nPartySlot2_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_2_sq"].ToString().Trim());
		mPlayerInfo.m_nPartySlot3_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_3_sq"].ToString().Trim());
		mPlayerInfo.m_nPartySlot4_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_4_sq"].ToString().Trim());
		mPlayerInfo.m_nPartySlot5_HeroMSQ = CMFunction.GetJsonStringToLong(jsonData["mem_data"]["slot_mhro_5_sq"].ToString().Trim());
		// 파티 저장용 - 초기
		mReserveMSQ_Party1 = mPlayerInfo.m_nPartySlot1_HeroMSQ;
		mReserveMSQ_Party2 = mPlayerInfo.m_nPartySlot2_HeroMSQ;
		mReserveMSQ_Party3 = mPlayerInfo.m_nPartySlot3_HeroMSQ;
		mReserveMSQ_Party4 = mPlayerInfo.m_nPartySlot4_HeroMSQ;
		mReserveMSQ_Party5 = mPlayerInfo.m_nPartySlot5_HeroMSQ;

		mPlayerInfo.m_nAverageCost = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString().Trim());
		// m_nAverageAttackDamage also takes curr_atk, matching the AVR_ATK column written above.
		mPlayerInfo.m_nAverageAttackDamage = CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_atk"].ToString().Trim());

		// Unlike AutoLoginSuccess_SetPlayerInfo, this calls LoadMainCharInfo even for SQ 0. When
		// no master row matches, mMainCharInfo keeps its previous values.
		LoadMainCharInfo(majincharSQ);
		UIManager.instance.StartTimeControl();
		PlayerPanelControl.instance.SetPlayerInfo();
	}

	//Character master로 부터 sprite name , chracter name SQ, attr 를 가져온다 
	public void LoadMainCharInfo(int maincharsq){
		string query = string.Empty;
		// maincharsq is an int, so the concatenation yields a plain numeric literal, e.g. 1203
		// gives WHERE CHAR_SQ=1203.
		query = "SELECT CHAR_SQ, CHAR_NM_SQ, CHAR_ATTR_NM, ATLAS_NM FROM SHD.TBSH_CHARACTER WHERE CHAR_SQ=" + maincharsq;
		Debug.Log("quary : " + query);
		dbAccess db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		// Only the first matching row is read. No match leaves every field of mMainCharInfo
		// unchanged.
		if(dataReader.Read()){
			mMainCharInfo.m_nCharSQ = dataReader.GetInt32(0);
			mMainCharInfo.m_nCharName_txtSQ = dataReader.GetInt32(1);
			mMainCharInfo.m_sCharAtt = dataReader.GetString(2);
			mMainCharInfo.m_sAtralName = dataReader.GetString(3);
			// ATLAS_NM fills both the atlas name and the sprite name, so both fields always hold
			// the same string after a load.
			mMainCharInfo.m_sSpriteName = dataReader.GetString(3);
		}
		dataReader.Close();
	}

	//파티 저장
	public void SavePartyMember(string data, long MSQ_deck1, long MSQ_deck2, long MSQ_deck3, long MSQ_deck4, long MSQ_deck5){
		// Saves the deck passed by the caller and takes only the slot count and the cost and
		// attack averages from the server JSON. The JSON must hold curr_slot_cnt, avr_cost and
		// avr_atk, or parsing fails before the UPDATE.
		JsonData jsonData = JsonMapper.ToObject(data);
		string query = string.Empty;

		// The slot values are long arguments, so they are written as numbers. A 0 argument writes
		// 0 to that slot column.
		query = "UPDATE TBMB_MEMBER SET " + 
						"SLOT_LD_MHRO_SQ=" + MSQ_deck1 + ", " +
						"SLOT_MHRO_2_SQ=" + MSQ_deck2 + ", " +
						"SLOT_MHRO_3_SQ=" + MSQ_deck3 + ", " +
						"SLOT_MHRO_4_SQ=" + MSQ_deck4 + ", " +
						"SLOT_MHRO_5_SQ=" + MSQ_deck5 + ", " +
						"CURR_SLOT_CNT=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["curr_slot_cnt"].ToString()) + ", " +
						"AVR_COST=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_cost"].ToString()) + ", " +
						"AVR_ATK=" + CMFunction.GetJsonStringToInt(jsonData["mem_data"]["avr_atk"].ToString()) ;
						
		Debug.Log("quary : " + query);
		
		Debug.Log("SavePartyMember -> db connect");
		dbAccess db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		dataReader.Close();

		// mPlayerInfo's slot count and averages are not updated here; only the TBMB_MEMBER row
		// receives them.
		mPlayerInfo.m_nPartySlot1_HeroMSQ = MSQ_deck1;
		mPlayerInfo.m_nPartySlot2_HeroMSQ = MSQ_deck2;
		mPlayerInfo.m_nPartySlot3_HeroMSQ = MSQ_deck3;
		mPlayerInfo.m_nPartySlot4_HeroMSQ = MSQ_deck4;
		mPlayerInfo.m_nPartySlot5_HeroMSQ = MSQ_deck5;
		// 파티 저장용
		mReserveMSQ_Party1 = mPlayerInfo.m_nPartySlot1_HeroMSQ;
		mReserveMSQ_Party2 = mPlayerInfo.m_nPartySlot2_HeroMSQ;
		mReserveMSQ_Party3 = mPlayerInfo.m_nPartySlot3_HeroMSQ;
		mReserveMSQ_Party4 = mPlayerInfo.m_nPartySlot4_HeroMSQ;
		mReserveMSQ_Party5 = mPlayerInfo.m_nPartySlot5_HeroMSQ;
	}

	/// <summary>
	/// Writes only the five slot columns with no JSON input, then sets both the saved and reserve
	/// slots to the same values. The counts and averages in TBMB_MEMBER and mPlayerInfo stay as
	/// they were.
	/// </summary>
	public void SavePartyMember_fromEvolve(long MSQ_deck1, long MSQ_deck2, long MSQ_deck3, long MSQ_deck4, long MSQ_deck5){
		string query = string.Empty;
		
		// No WHERE clause, so like the other updates it changes the single member row.
		query = "UPDATE TBMB_MEMBER SET " + 
						"SLOT_LD_MHRO_SQ=" + MSQ_deck1 + ", " +
						"SLOT_MHRO_2_SQ=" + MSQ_deck2 + ", " +
						"SLOT_MHRO_3_SQ=" + MSQ_deck3 + ", " +
						"SLOT_MHRO_4_SQ=" + MSQ_deck4 + ", " +
						"SLOT_MHRO_5_SQ=" + MSQ_deck5 ;
						
		Debug.Log("quary : " + query);
		
		Debug.Log("SavePartyMember -> db connect");
		dbAccess db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		dataReader.Close();
		Debug.Log("===================================");
		Debug.Log("evolve before deck1 " + MSQ_deck1);
		Debug.Log("evolve before deck1 " + MSQ_deck2);
		Debug.Log("evolve before deck1 " + MSQ_deck3);
		Debug.Log("evolve before deck1 " + MSQ_deck4);
		Debug.Log("evolve before deck1 " + MSQ_deck5);
		// Memory is updated after the UPDATE reader closes, matching the order used by
		// SavePartyMember.
		mPlayerInfo.m_nPartySlot1_HeroMSQ = MSQ_deck1;
		mPlayerInfo.m_nPartySlot2_HeroMSQ = MSQ_deck2;
		mPlayerInfo.m_nPartySlot3_HeroMSQ = MSQ_deck3;
		mPlayerInfo.m_nPartySlot4_HeroMSQ = MSQ_deck4;
		mPlayerInfo.m_nPartySlot5_HeroMSQ = MSQ_deck5;
		// 파티 저장용
		mReserveMSQ_Party1 = mPlayerInfo.m_nPartySlot1_HeroMSQ;
		mReserveMSQ_Party2 = mPlayerInfo.m_nPartySlot2_HeroMSQ;
		mReserveMSQ_Party3 = mPlayerInfo.m_nPartySlot3_HeroMSQ;
		mReserveMSQ_Party4 = mPlayerInfo.m_nPartySlot4_HeroMSQ;
		mReserveMSQ_Party5 = mPlayerInfo.m_nPartySlot5_HeroMSQ;
	}

	public string GetPlayerUserCode(){
		return mPlayerInfo.m_sUserCode;
	}

	public int GetMaxInventoryNum(){
		return mPlayerInfo.m_nMaxHeroInven;
	}

	/// <summary>
	/// Slots are numbered 1 to 5. Any other index, e.g. 0 or 6, logs an error and returns 0, so a
	/// caller cannot tell it apart from a slot that holds 0.
	/// </summary>
	public long GetDeckHeroMSQ(int deckindex){
		switch(deckindex){
			case 1: return mPlayerInfo.m_nPartySlot1_HeroMSQ;
			case 2: return mPlayerInfo.m_nPartySlot2_HeroMSQ;
			case 3: return mPlayerInfo.m_nPartySlot3_HeroMSQ;
			case 4: return mPlayerInfo.m_nPartySlot4_HeroMSQ;
			case 5: return mPlayerInfo.m_nPartySlot5_HeroMSQ;
			default:
				Debug.Log("Error DeckIndex : " + deckindex);
				return 0;
		}
	}

	/// <summary>
	/// Changes only the reserve copy; nothing is written to TBMB_MEMBER or mPlayerInfo. An index
	/// outside 1 to 5 is logged and ignored.
	/// </summary>
	public void SetReservePartyHeroMSQ(int deckindex, long msq){
		switch(deckindex){
			case 1: mReserveMSQ_Party1 = msq; break;
			case 2: mReserveMSQ_Party2 = msq; break;
			case 3: mReserveMSQ_Party3 = msq; break;
			case 4: mReserveMSQ_Party4 = msq; break;
			case 5: mReserveMSQ_Party5 = msq; break;
			default:
				Debug.Log("Error DeckIndex : " + deckindex);
				break;
		}
	}

	/// <summary>
	/// Reads back the reserve copy with the same 1-to-5 numbering as GetDeckHeroMSQ, returning 0
	/// for any other index.
	/// </summary>
	public long GetReservePartyHeroMSQ(int deckindex){
		switch(deckindex){
			case 1: return mReserveMSQ_Party1;
			case 2: return mReserveMSQ_Party2;
			case 3: return mReserveMSQ_Party3;
			case 4: return mReserveMSQ_Party4;
			case 5: return mReserveMSQ_Party5;
			default:
				Debug.Log("Error DeckIndex : " + deckindex);
				return 0;
		}
	}

	public int GetPlayerCurrGold(){
		return mPlayerInfo.m_nCurrentGold;
	}

	/// <summary>
	/// Reads and writes mPlayerInfo only, so setting it does not change the MEM_CURR_RANK column.
	/// UpdateMember_intValue is the path that also persists the value.
	/// </summary>
	public int mPlayerQuestRank{
		get{return mPlayerInfo.m_nQuestRank;}
		set{mPlayerInfo.m_nQuestRank = value;}
	}

	/// <summary>
	/// Like mPlayerQuestRank, this changes only memory; MEM_CURR_MIS in TBMB_MEMBER keeps its old
	/// value.
	/// </summary>
	public int mPlayerMissionRank{
		get{return mPlayerInfo.m_nCurrentClearMission;}
		set{mPlayerInfo.m_nCurrentClearMission = value;}
	}

	/// <summary>
	/// Sets one integer column of the member row and, for six known column names, the matching
	/// mPlayerInfo field. For example, ("MEM_GOLD", 500) runs UPDATE TBMB_MEMBER SET MEM_GOLD=500
	/// and sets m_nCurrentGold to 500.
	/// </summary>
	public void UpdateMember_intValue(string updatefield, int val){
		string query = string.Empty;

		query = "UPDATE TBMB_MEMBER SET ";
		// updatefield is inserted as the column name, so it must be a real TBMB_MEMBER column. An
		// unknown name makes BasicQuery run an invalid statement.
		query += updatefield + "=" + val;
		Debug.Log("quary : " + query);
		Debug.Log("LevelUp -> db connect");
		dbAccess db = dbAccess.instance;
		IDataReader dataReader = db.BasicQuery(query);
		dataReader.Close();

		// The comparisons are exact and case-sensitive. Any other name, such as "MEM_EXP" or
		// "mem_gold", changes the database only and leaves mPlayerInfo unchanged.
		if(updatefield == "MEM_CRYSTAL"){ //크리스탈
			mPlayerInfo.m_nCurrentCrystal = val;
		}else if(updatefield == "HONOR_POINT"){
			mPlayerInfo.m_nHonorPoint = val;
		}else if(updatefield == "MEM_GOLD"){
			mPlayerInfo.m_nCurrentGold = val;
		}else if(updatefield == "INVEN_SIZE"){
			mPlayerInfo.m_nMaxHeroInven = val;
		}else if(updatefield == "CURR_MANA"){
			mPlayerInfo.m_nCurrentMana = val;
		}else if(updatefield == "MEM_CURR_RANK"){
			mPlayerInfo.m_nQuestRank = val;
		}

		// Unlike the handlers above, this checks for a missing panel, so it can run while no
		// PlayerPanelControl is present.
		if(PlayerPanelControl.instance != null)
			PlayerPanelControl.instance.SetPlayerInfo();
	}
}

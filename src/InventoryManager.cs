/*
 * Keeps the player's owned heroes in two places that must agree: the local SQLite table TBMB_HERO,
 * and the in-memory dictionary mHoldHeroList keyed by the per-copy id MHRO_SQ. JSON from the
 * server is parsed with LitJson and turned into SQL strings, which run through the dbAccess
 * singleton. Afterwards the dictionary is either rebuilt from the database (InsertHero,
 * DBLoad_HoldHeroList) or patched field by field (UpdateHero, HeroLevelUp, status and "new"
 * flags). Catalog heroes and gallery pages are read from the master table SHD.TBSH_HERO and joined
 * with TBMB_DOGAM. The owned list is sorted for display with deck heroes from CMData placed first,
 * then handed to PageManager. Awake must run before any method that touches the dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LitJson;

/// <summary>
/// A scene component used as a singleton: other code reaches it through instance, and Awake keeps
/// it alive across scene loads.
/// </summary>
public class InventoryManager : MonoBehaviour {
	/// <summary>
	/// Cached result of the first successful lookup in instance; it stays null until a lookup finds
	/// a live InventoryManager.
	/// </summary>
	static public InventoryManager s_instance = null;

	/// <summary>
	/// Capacity value for the m_ListInventory side list; it is written only by InitInven.
	/// </summary>
	private int m_nMaxInvenCount;
	/// <summary>
	/// Owned heroes keyed by MHRO_SQ (the id of one owned copy). It is null until Awake runs, so
	/// every method that reads or writes it requires Awake to have run first.
	/// </summary>
	private IDictionary<long, HeroClass> mHoldHeroList;
	/// <summary>
	/// Holds two different counts depending on who wrote it last. DBLoad_HoldHeroList stores the
	/// number of joined rows read, duplicates included. Refresh_HeroListBox stores the number of
	/// entries it handed to the page, deck entries included.
	/// </summary>
	public int mHoldHeroListCount_Now;

	private List<HeroClass> m_ListInventory = new List<HeroClass>(); // 게임에서 가지고 있는 유저의 영웅 리스트

	/// <summary>
	/// Lazy singleton accessor: the first call searches the loaded scenes, and later calls reuse
	/// the cached reference.
	/// </summary>
	static public InventoryManager instance {
		get {
			// FindObjectOfType is only called while nothing is cached. If no InventoryManager
			// exists, the failure is logged and null is returned, so callers get null rather than
			// an exception.
			if (s_instance == null) {
				s_instance = FindObjectOfType(typeof(InventoryManager)) as InventoryManager;
				if(s_instance == null) Debug.Log("Fail to get InventoryManager Manager Instance");
			}
			return s_instance;
		}
	}

	// Use this for initialization
	void Awake()
	{
		// The dictionary is created here and nowhere else. A second Awake on the same object would
		// replace it with an empty one and drop every cached hero.
		mHoldHeroList = new Dictionary<long, HeroClass>();
		// Keeps this object, and with it the hero cache, when a new scene loads. The cache
		// therefore outlives the scene that created it.
		DontDestroyOnLoad(this);
	}

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// Makes a value usable inside a single-quoted SQL literal by doubling each quote: O'Neil
	/// becomes O''Neil. A null value yields an empty string, so the literal becomes ''.
	/// </summary>
	private static string EscapeSql(object value)
	{
		if(value == null) return string.Empty;
		return value.ToString().Replace("'", "''");
	}

	/// <summary>
	/// Writes heroes from a server response into TBMB_HERO, marks their catalog ids in TBMB_DOGAM,
	/// and finally rebuilds the whole cache from the database. "hero_data" may be either an array
	/// of heroes or a single hero object, and each shape has its own branch.
	/// </summary>
	public void InsertHero(string data)
	{
		dbAccess DBA = dbAccess.instance;
		Debug.Log(data);
		JsonData jd = JsonMapper.ToObject(data);
		Debug.Log("hero count : " + jd["hero_data"].Count);
		// The array branch writes every hero inside one transaction and then marks every catalog
		// id inside a second one. The SQL for each hero is built from that hero's own JSON entry.
		if(jd["hero_data"].IsArray == true) {
			DBA.BeginTransaction();
			for(int i = 0; i < jd["hero_data"].Count; i++) {
				string Quary = string.Empty;
				// INSERT OR REPLACE makes a row whose key already exists be overwritten rather
				// than fail, so resending a hero updates it. The VALUES list must stay in the same
				// order as the column list; text columns are wrapped in quotes and passed through
				// EscapeSql.
				Quary = "INSERT OR REPLACE INTO TBMB_HERO " +
					"(MHRO_SQ, HRO_SQ, HRO_ID, HRO_NM, LV_UP_TYPE_NO, CURR_LV, MAX_LV, CURR_EXP, MAX_EXP, " +
					"CURR_SKL_LV, CURR_COST, SOK_CNT, CURR_SOK_CNT, SOK_1_MHRO_SQ, SOK_2_MHRO_SQ, SOK_3_MHRO_SQ, SOK_4_MHRO_SQ, SOK_5_MHRO_SQ, SELL_MONEY, CURR_HP, CURR_ATK, CURR_HEAL, AD_HP, AD_ATK, AD_HEAL, CURR_STATE, NEW_YN, USE_YN) " +
					"VALUES (" +
					CMFunction.GetJsonStringToLong(jd["hero_data"][i]["mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["hro_sq"].ToString()) + ", '" +
					EscapeSql(jd["hero_data"][i]["hro_id"].ToString()) + "', '" +
					EscapeSql(jd["hero_data"][i]["hro_nm"].ToString()) + "', '" +
					EscapeSql(jd["hero_data"][i]["lv_up_type_no"].ToString()) + "', " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_exp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_exp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_skl_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_cost"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_cnt"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_sok_cnt"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_1_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_2_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_3_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_4_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_5_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sell_money"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_hp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_atk"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_heal"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_hp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_atk"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_heal"].ToString()) + ", '" +
					EscapeSql(jd["hero_data"][i]["curr_state"]) + "', '" +
					EscapeSql(jd["hero_data"][i]["new_yn"]) + "', '" +
					EscapeSql(jd["hero_data"][i]["use_yn"]) + "' )";
				Debug.Log("quary : " + Quary);
				Debug.Log("PartnerCharSetting -> db connect");
				// The statement returns no rows, but each reader from BasicQuery is closed at once
				// before the next query is issued.
				IDataReader idr = DBA.BasicQuery(Quary);
				idr.Close();
			}
			DBA.EndTransaction();

			// A separate transaction for the TBMB_DOGAM writes. It runs only after all TBMB_HERO
			// rows have been written and the first transaction has ended.
			DBA.BeginTransaction();
			for(int i = 0; i < jd["hero_data"].Count; i++) {
				int herosq = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["hro_sq"].ToString());
				// Level 2 is the value passed for every received hero. InsertDogam keeps an
				// existing level above 1 and otherwise stores this 2.
				InsertDogam(herosq, 2);
			}
			DBA.EndTransaction();
		} else {
			string Quary = string.Empty;
			// The single-object form also writes INS_DTTM from the JSON, and sets both UPT_DTTM
			// and DEL_DTTM to SQLite's datetime('now'). The array form leaves these three columns
			// out.
			Quary = "INSERT OR REPLACE INTO TBMB_HERO " +
					"(MHRO_SQ, HRO_SQ, HRO_ID, HRO_NM, LV_UP_TYPE_NO, CURR_LV, MAX_LV, CURR_EXP, MAX_EXP, " +
					"CURR_SKL_LV, CURR_COST, SOK_CNT, CURR_SOK_CNT, SOK_1_MHRO_SQ, SOK_2_MHRO_SQ, SOK_3_MHRO_SQ, SOK_4_MHRO_SQ, SOK_5_MHRO_SQ, SELL_MONEY, CURR_HP, CURR_ATK, CURR_HEAL, AD_HP, AD_ATK, AD_HEAL, CURR_STATE, NEW_YN, INS_DTTM, UPT_DTTM, DEL_DTTM, USE_YN) " +
					"VALUES (" +
					CMFunction.GetJsonStringToLong(jd["hero_data"]["mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["hro_sq"].ToString()) + ", '" +
					EscapeSql(jd["hero_data"]["hro_id"].ToString()) + "', '" +
					EscapeSql(jd["hero_data"]["hro_nm"].ToString()) + "', '" +
					EscapeSql(jd["hero_data"]["lv_up_type_no"].ToString()) + "', " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["max_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_exp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["max_exp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_skl_lv"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_cost"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_cnt"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_sok_cnt"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_1_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_2_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_3_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_4_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_5_mhro_sq"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["sell_money"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_hp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_atk"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_heal"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_hp"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_atk"].ToString()) + ", " +
					CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_heal"].ToString()) + ", '" +
					EscapeSql(jd["hero_data"]["curr_state"]) + "', '" +
					EscapeSql(jd["hero_data"]["new_yn"]) + "', '" +
					EscapeSql(jd["hero_data"]["ins_dttm"]) + "', datetime('now'), datetime('now'), '" +
					EscapeSql(jd["hero_data"]["use_yn"]) + "' )";
			Debug.Log("quary : " + Quary);
			Debug.Log("PartnerCharSetting -> db connect");
			IDataReader idr = DBA.BasicQuery(Quary);
			idr.Close();

			int herosq = CMFunction.GetJsonStringToInt(jd["hero_data"]["hro_sq"].ToString());
			InsertDogam(herosq, 2);
		}
		// Runs after either branch, so the cache always reflects the database after an insert,
		// including its join with the master table.
		DBLoad_HoldHeroList();
	}

	/// <summary>
	/// Applies a partial update, one per hero entry, both to TBMB_HERO and to the cached HeroClass
	/// of the same MHRO_SQ. The cache is patched in place rather than reloaded. Nothing happens
	/// unless the raw text contains "hero_data".
	/// </summary>
	public void UpdateHero(string data)
	{
		dbAccess DBA = dbAccess.instance;
		Debug.Log(data);
		JsonData jd = JsonMapper.ToObject(data);
		// This test searches the raw JSON text, not the parsed keys. Any occurrence of "hero_data"
		// anywhere in the text passes it.
		if(data.Contains("hero_data") == true) {
			Debug.Log("hero count : " + jd["hero_data"].Count);

			if(jd["hero_data"].IsArray == true) {
				DBA.BeginTransaction();
				for(int i = 0; i < jd["hero_data"].Count; i++) {
					string Quary = string.Empty;
					Quary = "UPDATE TBMB_HERO SET ";
					// HRO_SQ is checked with ContainsKey on the item itself. The text "hro_sq"
					// also appears inside "mhro_sq", which every item carries, so a search of the
					// raw text would always succeed.
					if(jd["hero_data"][i].ContainsKey("hro_sq") == true) Quary += " HRO_SQ=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["hro_sq"].ToString()) + ",";
					// This test and the similar ones below search the whole raw JSON string. A
					// field is therefore written for every item whenever any item in the payload
					// names it.
					if(data.Contains("hro_id") == true) Quary += " HRO_ID='" + EscapeSql(jd["hero_data"][i]["hro_id"]) + "',";
					if(data.Contains("hro_nm") == true) Quary += " HRO_NM='" + EscapeSql(jd["hero_data"][i]["hro_nm"]) + "',";
					if(data.Contains("lv_up_type_no") == true) Quary += " LV_UP_TYPE_NO='" + EscapeSql(jd["hero_data"][i]["lv_up_type_no"]) + "',";
					if(data.Contains("curr_lv") == true) Quary += " CURR_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_lv"].ToString()) + ",";
					if(data.Contains("max_lv") == true) Quary += " MAX_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_lv"].ToString()) + ",";
					if(data.Contains("curr_exp") == true) Quary += " CURR_EXP=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_exp"].ToString()) + ",";
					if(data.Contains("max_exp") == true) Quary += " MAX_EXP=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_exp"].ToString()) + ",";
					if(data.Contains("curr_skl_lv") == true) Quary += " CURR_SKL_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_skl_lv"].ToString()) + ",";
					if(data.Contains("curr_cost") == true) Quary += " CURR_COST=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_cost"].ToString()) + ",";
					// Same reasoning as for HRO_SQ: the text "sok_cnt" also appears inside
					// "curr_sok_cnt", so presence is checked on the item's own keys.
					if(jd["hero_data"][i].ContainsKey("sok_cnt") == true) Quary += " SOK_CNT=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_cnt"].ToString()) + ",";
					if(data.Contains("curr_sok_cnt") == true) Quary += " CURR_SOK_CNT=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_sok_cnt"].ToString()) + ",";
					if(data.Contains("sok_1_mhro_sq") == true) Quary += " SOK_1_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["sok_1_mhro_sq"].ToString()) + ",";
					if(data.Contains("sok_2_mhro_sq") == true) Quary += " SOK_2_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["sok_2_mhro_sq"].ToString()) + ",";
					if(data.Contains("sok_3_mhro_sq") == true) Quary += " SOK_3_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["sok_3_mhro_sq"].ToString()) + ",";
					if(data.Contains("sok_4_mhro_sq") == true) Quary += " SOK_4_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["sok_4_mhro_sq"].ToString()) + ",";
					if(data.Contains("sok_5_mhro_sq") == true) Quary += " SOK_5_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["sok_5_mhro_sq"].ToString()) + ",";
					if(data.Contains("sell_money") == true) Quary += " SELL_MONEY=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sell_money"].ToString()) + ",";
					if(data.Contains("curr_hp") == true) Quary += " CURR_HP=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_hp"].ToString()) + ",";
					if(data.Contains("curr_atk") == true) Quary += " CURR_ATK=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_atk"].ToString()) + ",";
					if(data.Contains("curr_heal") == true) Quary += " CURR_HEAL=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_heal"].ToString()) + ",";
					if(data.Contains("ad_hp") == true) Quary += " AD_HP=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_hp"].ToString()) + ",";
					if(data.Contains("ad_atk") == true) Quary += " AD_ATK=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_atk"].ToString()) + ",";
					if(data.Contains("ad_heal") == true) Quary += " AD_HEAL=" + CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_heal"].ToString()) + ",";
					// Removes the last character, which is the comma after the final SET
					// assignment. This needs at least one field to have been appended; otherwise
					// the space after SET is removed instead.
					Quary = Quary.Substring(0, Quary.Length - 1);
					// The row is matched on MHRO_SQ, which is read as a long. With no matching row
					// the update simply changes nothing.
					Quary = Quary + " WHERE MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"][i]["mhro_sq"].ToString());
					Debug.Log("quary : " + Quary);
					Debug.Log("PartnerCharSetting -> db connect");
					IDataReader idr = DBA.BasicQuery(Quary);
					idr.Close();

					// 영웅 리스트 업데이트
					long heromsq = CMFunction.GetJsonStringToLong(jd["hero_data"][i]["mhro_sq"].ToString());
					// Only heroes already in the cache are patched. A hero that exists in the
					// database but not in the cache is changed on disk only, until the next
					// DBLoad_HoldHeroList.
					if(mHoldHeroList.ContainsKey(heromsq) == true) {
						if(jd["hero_data"][i].ContainsKey("hro_sq") == true) mHoldHeroList[heromsq].m_nHeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["hro_sq"].ToString());
						if(data.Contains("hro_id") == true) mHoldHeroList[heromsq].m_sHeroID = jd["hero_data"][i]["hro_id"].ToString();
						if(data.Contains("hro_nm") == true) mHoldHeroList[heromsq].m_sHeroName = jd["hero_data"][i]["hro_nm"].ToString();
						if(data.Contains("lv_up_type_no") == true) mHoldHeroList[heromsq].m_sLvUpTypeNo = jd["hero_data"][i]["lv_up_type_no"].ToString();
						if(data.Contains("curr_lv") == true) mHoldHeroList[heromsq].m_nLV = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_lv"].ToString());
						if(data.Contains("max_lv") == true) mHoldHeroList[heromsq].m_nMaxLV = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_lv"].ToString());
						if(data.Contains("curr_exp") == true) mHoldHeroList[heromsq].m_nCurrentExp = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_exp"].ToString());
						if(data.Contains("max_exp") == true) mHoldHeroList[heromsq].m_nMaxExp = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["max_exp"].ToString());
						if(data.Contains("curr_skl_lv") == true) mHoldHeroList[heromsq].m_nSkillLV = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_skl_lv"].ToString());
						if(data.Contains("curr_cost") == true) mHoldHeroList[heromsq].m_nCost = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_cost"].ToString());
						if(jd["hero_data"][i].ContainsKey("sok_cnt") == true) mHoldHeroList[heromsq].m_nMaxSocket = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_cnt"].ToString());
						if(data.Contains("curr_sok_cnt") == true) mHoldHeroList[heromsq].m_nUseSocketHero = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_sok_cnt"].ToString());
						if(data.Contains("sok_1_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket1_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_1_mhro_sq"].ToString());
						if(data.Contains("sok_2_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket2_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_2_mhro_sq"].ToString());
						if(data.Contains("sok_3_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket3_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_3_mhro_sq"].ToString());
						if(data.Contains("sok_4_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket4_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_4_mhro_sq"].ToString());
						if(data.Contains("sok_5_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket5_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sok_5_mhro_sq"].ToString());
						if(data.Contains("sell_money") == true) mHoldHeroList[heromsq].m_nSellCost = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["sell_money"].ToString());
						if(data.Contains("curr_hp") == true) mHoldHeroList[heromsq].m_nHP = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_hp"].ToString());
						if(data.Contains("curr_atk") == true) mHoldHeroList[heromsq].m_nATK = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_atk"].ToString());
						if(data.Contains("curr_heal") == true) mHoldHeroList[heromsq].m_nRecup = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["curr_heal"].ToString());
						if(data.Contains("ad_hp") == true) mHoldHeroList[heromsq].m_nAddHP = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_hp"].ToString());
						if(data.Contains("ad_atk") == true) mHoldHeroList[heromsq].m_nAddATK = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_atk"].ToString());
						if(data.Contains("ad_heal") == true) mHoldHeroList[heromsq].m_nAddRecup = CMFunction.GetJsonStringToInt(jd["hero_data"][i]["ad_heal"].ToString());
					}
					else {
					}
				}
				// Ends the single transaction that wraps all of the per-item UPDATEs of the array
				// form.
				DBA.EndTransaction();
			}
			else {
				// The single-object form runs one UPDATE without BeginTransaction. Its field rules
				// match the array form, but are read directly from "hero_data".
				string Quary = string.Empty;
				Quary = "UPDATE TBMB_HERO SET ";
				if(jd["hero_data"].ContainsKey("hro_sq") == true) Quary += " HRO_SQ=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["hro_sq"].ToString()) + ",";
				if(data.Contains("hro_id") == true) Quary += " HRO_ID='" + EscapeSql(jd["hero_data"]["hro_id"]) + "',";
				if(data.Contains("hro_nm") == true) Quary += " HRO_NM='" + EscapeSql(jd["hero_data"]["hro_nm"]) + "',";
				if(data.Contains("lv_up_type_no") == true) Quary += " LV_UP_TYPE_NO='" + EscapeSql(jd["hero_data"]["lv_up_type_no"]) + "',";
				if(data.Contains("curr_lv") == true) Quary += " CURR_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_lv"].ToString()) + ",";
				if(data.Contains("max_lv") == true) Quary += " MAX_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["max_lv"].ToString()) + ",";
				if(data.Contains("curr_exp") == true) Quary += " CURR_EXP=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_exp"].ToString()) + ",";
				if(data.Contains("max_exp") == true) Quary += " MAX_EXP=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["max_exp"].ToString()) + ",";
				if(data.Contains("curr_skl_lv") == true) Quary += " CURR_SKL_LV=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_skl_lv"].ToString()) + ",";
				if(data.Contains("curr_cost") == true) Quary += " CURR_COST=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_cost"].ToString()) + ",";
				if(jd["hero_data"].ContainsKey("sok_cnt") == true) Quary += " SOK_CNT=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_cnt"].ToString()) + ",";
				if(data.Contains("curr_sok_cnt") == true) Quary += " CURR_SOK_CNT=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_sok_cnt"].ToString()) + ",";
				if(data.Contains("sok_1_mhro_sq") == true) Quary += " SOK_1_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["sok_1_mhro_sq"].ToString()) + ",";
				if(data.Contains("sok_2_mhro_sq") == true) Quary += " SOK_2_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["sok_2_mhro_sq"].ToString()) + ",";
				if(data.Contains("sok_3_mhro_sq") == true) Quary += " SOK_3_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["sok_3_mhro_sq"].ToString()) + ",";
				if(data.Contains("sok_4_mhro_sq") == true) Quary += " SOK_4_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["sok_4_mhro_sq"].ToString()) + ",";
				if(data.Contains("sok_5_mhro_sq") == true) Quary += " SOK_5_MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["sok_5_mhro_sq"].ToString()) + ",";
				if(data.Contains("sell_money") == true) Quary += " SELL_MONEY=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["sell_money"].ToString()) + ",";
				if(data.Contains("curr_hp") == true) Quary += " CURR_HP=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_hp"].ToString()) + ",";
				if(data.Contains("curr_atk") == true) Quary += " CURR_ATK=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_atk"].ToString()) + ",";
				if(data.Contains("curr_heal") == true) Quary += " CURR_HEAL=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_heal"].ToString()) + ",";
				if(data.Contains("ad_hp") == true) Quary += " AD_HP=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_hp"].ToString()) + ",";
				if(data.Contains("ad_atk") == true) Quary += " AD_ATK=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_atk"].ToString()) + ",";
				if(data.Contains("ad_heal") == true) Quary += " AD_HEAL=" + CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_heal"].ToString()) + ",";
				// As above: this strips the trailing comma of the last SET assignment.
				Quary = Quary.Substring(0, Quary.Length - 1);
				Quary = Quary + " WHERE MHRO_SQ=" + CMFunction.GetJsonStringToLong(jd["hero_data"]["mhro_sq"].ToString());
				Debug.Log("quary : " + Quary);
				Debug.Log("PartnerCharSetting -> db connect");
				IDataReader idr = DBA.BasicQuery(Quary);
				idr.Close();

				// 영웅 리스트 업데이트
				long heromsq = CMFunction.GetJsonStringToLong(jd["hero_data"]["mhro_sq"].ToString());
				// A cache miss is silently ignored, as in the array form.
				if(mHoldHeroList.ContainsKey(heromsq) == true) {
					if(jd["hero_data"].ContainsKey("hro_sq") == true) mHoldHeroList[heromsq].m_nHeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["hro_sq"].ToString());
					if(data.Contains("hro_id") == true) mHoldHeroList[heromsq].m_sHeroID = jd["hero_data"]["hro_id"].ToString();
					if(data.Contains("hro_nm") == true) mHoldHeroList[heromsq].m_sHeroName = jd["hero_data"]["hro_nm"].ToString();
					if(data.Contains("lv_up_type_no") == true) mHoldHeroList[heromsq].m_sLvUpTypeNo = jd["hero_data"]["lv_up_type_no"].ToString();
					if(data.Contains("curr_lv") == true) mHoldHeroList[heromsq].m_nLV = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_lv"].ToString());
					if(data.Contains("max_lv") == true) mHoldHeroList[heromsq].m_nMaxLV = CMFunction.GetJsonStringToInt(jd["hero_data"]["max_lv"].ToString());
					if(data.Contains("curr_exp") == true) mHoldHeroList[heromsq].m_nCurrentExp = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_exp"].ToString());
					if(data.Contains("max_exp") == true) mHoldHeroList[heromsq].m_nMaxExp = CMFunction.GetJsonStringToInt(jd["hero_data"]["max_exp"].ToString());
					if(data.Contains("curr_skl_lv") == true) mHoldHeroList[heromsq].m_nSkillLV = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_skl_lv"].ToString());
					if(data.Contains("curr_cost") == true) mHoldHeroList[heromsq].m_nCost = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_cost"].ToString());
					if(jd["hero_data"].ContainsKey("sok_cnt") == true) mHoldHeroList[heromsq].m_nMaxSocket = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_cnt"].ToString());
					if(data.Contains("curr_sok_cnt") == true) mHoldHeroList[heromsq].m_nUseSocketHero = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_sok_cnt"].ToString());
					if(data.Contains("sok_1_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket1_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_1_mhro_sq"].ToString());
					if(data.Contains("sok_2_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket2_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_2_mhro_sq"].ToString());
					if(data.Contains("sok_3_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket3_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_3_mhro_sq"].ToString());
					if(data.Contains("sok_4_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket4_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_4_mhro_sq"].ToString());
					if(data.Contains("sok_5_mhro_sq") == true) mHoldHeroList[heromsq].m_nSocket5_HeroSQ = CMFunction.GetJsonStringToInt(jd["hero_data"]["sok_5_mhro_sq"].ToString());
					if(data.Contains("sell_money") == true) mHoldHeroList[heromsq].m_nSellCost = CMFunction.GetJsonStringToInt(jd["hero_data"]["sell_money"].ToString());
					if(data.Contains("curr_hp") == true) mHoldHeroList[heromsq].m_nHP = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_hp"].ToString());
					if(data.Contains("curr_atk") == true) mHoldHeroList[heromsq].m_nATK = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_atk"].ToString());
					if(data.Contains("curr_heal") == true) mHoldHeroList[heromsq].m_nRecup = CMFunction.GetJsonStringToInt(jd["hero_data"]["curr_heal"].ToString());
					if(data.Contains("ad_hp") == true) mHoldHeroList[heromsq].m_nAddHP = CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_hp"].ToString());
					if(data.Contains("ad_atk") == true) mHoldHeroList[heromsq].m_nAddATK = CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_atk"].ToString());
					if(data.Contains("ad_heal") == true) mHoldHeroList[heromsq].m_nAddRecup = CMFunction.GetJsonStringToInt(jd["hero_data"]["ad_heal"].ToString());
				}
				else {
				}
			}
		}
	}

	/// <summary>
	/// Deletes the listed MHRO_SQ rows from TBMB_HERO and from the cache. A null list means delete
	/// every owned hero, while an empty list deletes nothing. In every case the hero list page is
	/// refreshed at the end.
	/// </summary>
	public void InHeroDelete(ArrayList deleteherolist)
	{
		string Quary = string.Empty;
		// A list of [101, 205] gives DELETE FROM TBMB_HERO WHERE MHRO_SQ IN (101,205). A comma
		// follows every id except the last one.
		if(deleteherolist != null && deleteherolist.Count > 0) {
			Quary = "DELETE FROM TBMB_HERO WHERE MHRO_SQ IN (";
			for(int i = 0; i < deleteherolist.Count; i++) {
				// Each element must be a boxed long. Unboxing a boxed int with (long) throws
				// InvalidCastException.
				Quary += ((long)deleteherolist[i]).ToString();
				if(i < deleteherolist.Count - 1) Quary += ",";
			}
			Quary += ")";
			Debug.Log("HeroDelete quary : " + Quary);

			dbAccess DBA = dbAccess.instance;
			IDataReader IDR = DBA.BasicQuery(Quary);
			IDR.Close();

			// The cache is updated only after the DELETE has run. Dictionary.Remove simply returns
			// false for ids that were not cached.
			for(int i = 0; i < deleteherolist.Count; i++) {
				mHoldHeroList.Remove((long)deleteherolist[i]);
			}
		}
		else if(deleteherolist == null) {
			// Reached only for a null list. It clears the whole table and then the whole cache.
			Quary = "DELETE FROM TBMB_HERO";
			Debug.Log("HeroDelete quary : " + Quary);

			dbAccess DBA = dbAccess.instance;
			IDataReader IDR = DBA.BasicQuery(Quary);
			IDR.Close();

			mHoldHeroList.Clear();
		}
		// Runs for null, empty and non-empty lists alike, so the UI is re-sorted and re-sent even
		// when nothing was deleted.
		Refresh_HeroListBox();
	}

	// 이 것들은 서버에서 내려오는 db상태를 업데이트 해주는 쿼리 문장들임
	// 인벤을 머라고 달아야 될 지 모르겠어
	// 어쨌든 이 것들은 자동으로 싱크 맞춰주면서 뭐 모자란거 채워주는 거임
	public void ServerSyncProccess_DeleteNotinHero(string delhero)
	{
		// The argument is a ready comma-separated id list pasted into NOT IN. Every local row
		// whose MHRO_SQ is absent from it is deleted. The cache is left as it is.
		string Quary = "DELETE FROM TBMB_HERO WHERE MHRO_SQ NOT IN (" + delhero + ")";
		Debug.Log("quaryData : " + Quary);

		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();
	}

	/// <summary>
	/// Runs one UPDATE per server entry inside a single transaction. The text of each entry's "key"
	/// member is pasted verbatim as the SET clause, for example CURR_LV=5, CURR_EXP=10, and the row
	/// is matched on "mhro_sq". The cache is not touched.
	/// </summary>
	public void ServerSyncProccess_UpdateHero(JsonData jsontext)
	{
		dbAccess DBA = dbAccess.instance;
		DBA.BeginTransaction();
		string Quary = string.Empty;
		
		for(int i = 0; i < jsontext["hero_data"].Count; i++)
		{
			Quary = "UPDATE TBMB_HERO SET " + jsontext["hero_data"][i]["key"] + " WHERE MHRO_SQ=" + CMFunction.GetJsonStringToLong(jsontext["hero_data"][i]["mhro_sq"].ToString());
			Debug.Log("quaryData : " + Quary);
			
			IDataReader IDR = DBA.BasicQuery(Quary);
			IDR.Close();
		}
		DBA.EndTransaction();
	}

	/// <summary>
	/// Returns, as a comma list, the server ids from tmpList that have no row in TBMB_HERO. For
	/// example, local rows {1, 2} and tmpList ["1","3","4"] give "3,4". When every id is present
	/// locally the result is an empty string.
	/// </summary>
	public string ServerSyncProccess_SearchNoHero(string[] tmpList)
	{
		string Quary = "SELECT MHRO_SQ FROM TBMB_HERO";

		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);

		IDictionary<long, long> tmpDic = new Dictionary<long, long>();
		// Loads every local MHRO_SQ into a dictionary so that each server id can be checked with
		// one lookup.
		while(IDR.Read())
		{
			tmpDic.Add(IDR.GetInt64(0), IDR.GetInt64(0));
		}
		IDR.Close();
		
		string delhero = string.Empty;
		
		for(int i = 0; i < tmpList.Length; i++)
		{
			// Server ids are parsed with GetJsonStringToLong before the lookup, and the parsed
			// value (not the raw string) is what gets appended.
			if(!tmpDic.ContainsKey(CMFunction.GetJsonStringToLong(tmpList[i])))
			{
				Debug.Log("!tmpDic.ContainsKey : " + tmpList[i]);
				delhero = delhero + CMFunction.GetJsonStringToLong(tmpList[i]);
				delhero = delhero + ",";
			}
		}
		// Drops the trailing comma. It is skipped when nothing was appended, so an empty result
		// stays empty.
		if(delhero!=string.Empty) delhero = delhero.Substring(0, delhero.Length - 1);
		return delhero;
	}

	/// <summary>
	/// Applies a level-up result from the server's "rhero_data" to the base hero in the cache and
	/// in TBMB_HERO. It then deletes the consumed material heroes. If the base hero is not cached,
	/// nothing is written and error number 101 is recorded instead.
	/// </summary>
	public void HeroLevelUp(string data, long baseheromsq, long mfuelmsq1, long mfuelmsq2, long mfuelmsq3, long mfuelmsq4, long mfuelmsq5)
	{
		JsonData jd = JsonMapper.ToObject(data);
		string Quary = string.Empty;

		// The cache is checked first: a base hero missing from the cache blocks the database
		// update too, not only the cache update.
		if(mHoldHeroList.ContainsKey(baseheromsq) == true) {
			mHoldHeroList[baseheromsq].m_nLV = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_lv"].ToString());
			mHoldHeroList[baseheromsq].m_nCurrentExp = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_exp"].ToString());
			mHoldHeroList[baseheromsq].m_nMaxExp = CMFunction.GetJsonStringToInt(jd["rhero_data"]["max_exp"].ToString());
			mHoldHeroList[baseheromsq].m_nHP = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_hp"].ToString());
			mHoldHeroList[baseheromsq].m_nATK = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_atk"].ToString());
			mHoldHeroList[baseheromsq].m_nRecup = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_heal"].ToString());
			mHoldHeroList[baseheromsq].m_nSkillLV = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_skl_lv"].ToString());
			mHoldHeroList[baseheromsq].m_nCost = CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_cost"].ToString());
			// Writes the same eight values that were just put into the cache, so the row and the
			// cached object end up matching.
			Quary = "UPDATE TBMB_HERO SET CURR_LV=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_lv"].ToString()) + ", CURR_EXP=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_exp"].ToString()) + ", MAX_EXP=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["max_exp"].ToString()) + ", CURR_HP=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_hp"].ToString()) + ", CURR_ATK=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_atk"].ToString()) + ", CURR_HEAL=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_heal"].ToString()) + ", CURR_SKL_LV=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_skl_lv"].ToString()) + ", CURR_COST=" + CMFunction.GetJsonStringToInt(jd["rhero_data"]["curr_cost"].ToString()) + " WHERE MHRO_SQ=" + baseheromsq;
			Debug.Log("quary : " + Quary);
			Debug.Log("LevelUp -> db connect");
			
			dbAccess DBA = dbAccess.instance;
			IDataReader IDR = DBA.BasicQuery(Quary);
			IDR.Close();

			// 영웅삭제 부르기, 근데 실패하면 문제 되는뎅
			ArrayList deleteheromsqlist = new ArrayList();
			// Material ids of 0 or below mean an empty slot and are left out. If all five are
			// empty, the list is empty and InHeroDelete deletes nothing but still refreshes the
			// list page.
			if(mfuelmsq1 > 0) deleteheromsqlist.Add(mfuelmsq1);
			if(mfuelmsq2 > 0) deleteheromsqlist.Add(mfuelmsq2);
			if(mfuelmsq3 > 0) deleteheromsqlist.Add(mfuelmsq3);
			if(mfuelmsq4 > 0) deleteheromsqlist.Add(mfuelmsq4);
			if(mfuelmsq5 > 0) deleteheromsqlist.Add(mfuelmsq5);
			InHeroDelete(deleteheromsqlist);
		}
		else {
			Debug.LogWarning("Hero Not Found(levelup) : " + baseheromsq);
			// CMDefineData.CM_SYSTEM_ERROR_NUM is set so that other code can see this failure. It
			// is not thrown.
			CMDefineData.CM_SYSTEM_ERROR_NUM = 101;
		}
	}

	/// <summary>
	/// Returns, for each level in [startlevel, endlevel] of the given level-up type, MAX_EXP minus
	/// NEED_EXP from the SHD.TBSH_EXP_HERO table. When startlevel is 0, a 0 is put in front of
	/// those values.
	/// </summary>
	public ArrayList GetLevelUpEXPList(string type, int startlevel, int endlevel)
	{
		string Quary = string.Empty;
		// The type is inserted as a quoted literal through EscapeSql, and both level bounds are
		// inclusive.
		Quary = "SELECT (MAX_EXP - NEED_EXP) AS 'LEVEL_GAB' FROM SHD.TBSH_EXP_HERO WHERE LV_UP_TYPE_NO='" + EscapeSql(type) + "' AND HRO_LV_NO>=" + startlevel + " AND HRO_LV_NO<=" + endlevel;
		Debug.Log("GetLevelUpTabel quary : " + Quary);
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		ArrayList retHero = new ArrayList();
		// The 0 is added before any rows are read, so it is always the first element for a start
		// level of 0. For example, the range 0..3 gives [0, then the rows for levels 1 to 3 as
		// they exist].
		if(startlevel == 0) retHero.Add(0);
		while(IDR.Read())
		{
			retHero.Add(IDR.GetInt32(0));
		}
		IDR.Close();
		return retHero;
	}

	/// <summary>
	/// Rebuilds the cache from scratch by joining each owned row with its master row on HRO_SQ. An
	/// owned hero whose HRO_SQ has no row in SHD.TBSH_HERO is not loaded.
	/// </summary>
	public void DBLoad_HoldHeroList()
	{
		string Quary = string.Empty;
		// Each GetInt32, GetInt64 and GetString call below reads by position in this SELECT list.
		// Adding or reordering a column means shifting every index after it.
		Quary = "SELECT MH.MHRO_SQ, MH.HRO_SQ, SH.HRO_ID, MH.CURR_LV, MH.MAX_LV, MH.CURR_EXP, MH.MAX_EXP, MH.CURR_SKL_LV, MH.CURR_COST, MH.SOK_CNT, " +
				"MH.SOK_1_MHRO_SQ, MH.SOK_2_MHRO_SQ, MH.SOK_3_MHRO_SQ, MH.SOK_4_MHRO_SQ, MH.SOK_5_MHRO_SQ, MH.SELL_MONEY, " +
				"MH.AD_HP, MH.AD_ATK, MH.AD_HEAL, MH.CURR_HP, MH.CURR_ATK, MH.CURR_HEAL, MH.CURR_STATE, MH.NEW_YN, " +
				"SH.HRO_NM_SQ, SH.HRO_OD, SH.ATTR_CD_NO, SH.CLS_LV_NO, SH.TRIBE_TYPE_NO, SH.CLS_TYPE_NO, SH.HRO_CMT_SQ, SH.BSC_SKL_SQ, SH.LDR_SKL_SQ, " +
				"SH.LV_UP_TYPE_NO, SH.LV_UP_MAX, SH.LV_UP_MIX_EXP, SH.LV_UP_MIX_MONEY, SH.SACRI_HRO_1_SQ, SH.SACRI_HRO_2_SQ, SH.SACRI_HRO_3_SQ, SH.SACRI_HRO_4_SQ, SH.SACRI_HRO_5_SQ, " +
				"SH.CHNG_HRO_SQ, SH.EVOLVE_GOLD, SH.SOK_INS_GOLD, SH.HRO_SEX, SH.ATK_TURN, SH.ENMY_POS, SH.ATLAS_NM, " +
				"SH.BSC_HP, SH.BSC_ATK, SH.BSC_HEAL, SH.MAX_HP, SH.MAX_ATK, SH.MAX_HEAL, SH.THUMB_ATLAS " +
				"FROM TBMB_HERO MH, SHD.TBSH_HERO SH " +
				" WHERE MH.HRO_SQ = SH.HRO_SQ";
		Debug.Log("quary : " + Quary);
		Debug.Log("PartnerCharSetting -> db connect");
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);

		// The cache is cleared only after the query has been issued, just before rows are read
		// into it.
		mHoldHeroList.Clear();
		int count = 0;
		while(IDR.Read())
		{
			count++;
			HeroClass hero = new HeroClass();
			hero.m_nMyHeroSQ = IDR.GetInt64(0);
			hero.m_nHeroSQ = IDR.GetInt32(1);
			hero.m_sHeroID = IDR.GetString(2);
			hero.m_nLV = IDR.GetInt32(3);
			hero.m_nMaxLV = IDR.GetInt32(4);
			hero.m_nCurrentExp = IDR.GetInt32(5);
			hero.m_nMaxExp = IDR.GetInt32(6);
			hero.m_nSkillLV = IDR.GetInt32(7);
			hero.m_nCost = IDR.GetInt32(8);
			hero.m_nMaxSocket = IDR.GetInt32(9);
			hero.m_nSocket1_HeroSQ = IDR.GetInt64(10);
			hero.m_nSocket2_HeroSQ = IDR.GetInt64(11);
			hero.m_nSocket3_HeroSQ = IDR.GetInt64(12);
			hero.m_nSocket4_HeroSQ = IDR.GetInt64(13);
			hero.m_nSocket5_HeroSQ = IDR.GetInt64(14);
			hero.m_nSellCost = IDR.GetInt32(15);
			hero.m_nAddHP = IDR.GetInt32(16);
			hero.m_nAddATK = IDR.GetInt32(17);
			hero.m_nAddRecup = IDR.GetInt32(18);
			hero.m_nHP = IDR.GetInt32(19);
			hero.m_nATK = IDR.GetInt32(20);
			hero.m_nRecup = IDR.GetInt32(21);
			hero.m_sHeroCurrStatus = IDR.GetString(22);
			// The status letter "K" is the only value that sets m_bBongIn; UpdateHeroStatus writes
			// "K" or "U".
			hero.m_bBongIn = (hero.m_sHeroCurrStatus=="K") ? true : false;
			// NEW_YN "Y" marks a hero as new; ResetNew_AllHero and ResetNew_OneHero later write
			// "N".
			hero.m_bNewHero = (IDR.GetString(23) == "Y") ? true : false;
			hero.m_nHeroNameSQ = IDR.GetInt32(24);
			hero.m_nSeachNum = IDR.GetInt32(25);
			// Every owned hero gets step 2, the same level that InsertHero stores through
			// InsertDogam. This is fixed here, not read from TBMB_DOGAM.
			hero.m_UnkownStep = 2;
			hero.m_sAtt = IDR.GetString(26);
			hero.m_nClassLV = IDR.GetInt32(27);
			hero.m_sTribeType = IDR.GetString(28);
			hero.m_sTendencyType = IDR.GetString(29);
			hero.m_nContentSQ = IDR.GetInt32(30);
			hero.m_nSkillIndex = IDR.GetInt32(31);
			hero.m_nLeaderSkillIndex = IDR.GetInt32(32);
			hero.m_sLvUpTypeNo = IDR.GetString(33);

			// Column 34 (SH.LV_UP_MAX) is not read, so the indices jump from 33 to 35.
			hero.m_nLvUpMixExp = IDR.GetInt32(35);
			hero.m_nLvUpMixCost = IDR.GetInt32(36);
			hero.m_nEvolution1_HeroSQ = IDR.GetInt32(37);
			hero.m_nEvolution2_HeroSQ = IDR.GetInt32(38);
			hero.m_nEvolution3_HeroSQ = IDR.GetInt32(39);
			hero.m_nEvolution4_HeroSQ = IDR.GetInt32(40);
			hero.m_nEvolution5_HeroSQ = IDR.GetInt32(41);
			hero.m_nEvolutionSQ = IDR.GetInt32(42);
			hero.m_nEvolutionCost = IDR.GetInt32(43);
			hero.m_nEnchatCost = IDR.GetInt32(44);
			hero.m_sSex = IDR.GetString(45);
			hero.m_nEnemyATKTurn = IDR.GetInt32(46);
			hero.m_sEnemySizeType = IDR.GetString(47);
			hero.m_sAtlasName = IDR.GetString(48);

			hero.m_nDefaultHP = IDR.GetInt32(49);
			hero.m_nDefaultATK = IDR.GetInt32(50);
			hero.m_nDefaultRecup = IDR.GetInt32(51);
			hero.m_nDefaultMaxHP = IDR.GetInt32(52);
			hero.m_nDefaultMaxATK = IDR.GetInt32(53);
			hero.m_nDefaultMaxRecup = IDR.GetInt32(54);
			// Trim removes surrounding whitespace from the thumbnail atlas name.
			hero.m_sThumbnailAtlas = IDR.GetString(55).Trim();

			// The first row for an MHRO_SQ wins. A later duplicate is only logged, although it
			// still counts toward count.
			if(mHoldHeroList.ContainsKey(hero.m_nMyHeroSQ) == false) {
				mHoldHeroList.Add(hero.m_nMyHeroSQ, hero);
			}
			else {
				Debug.Log("holdhero Msq overlap : " + hero.m_nMyHeroSQ);
			}
		}
		IDR.Close();
		// Stores the number of joined rows read, which can exceed the cached count when there are
		// duplicates.
		mHoldHeroListCount_Now = count;
	}

	/// <summary>
	/// Builds one catalog hero for each HRO_SQ in wantlist, read only from master data. Level,
	/// experience, sockets and bonuses are set to their starting values, and MyHeroSQ is 0 to mark
	/// that no copy is owned. Row order follows the query, not wantlist.
	/// </summary>
	public ArrayList DBLoad_VirtualHeroList(ArrayList wantlist)
	{
		string bquary = string.Empty;

		bquary = "SELECT SH.HRO_SQ, SH.HRO_ID, SH.LV_UP_MAX, HRO_COST, SELL_GOLD, SH.BSC_HP, BSC_ATK, BSC_HEAL, " +
				"SH.HRO_NM_SQ, SH.HRO_OD, SH.ATTR_CD_NO, SH.CLS_LV_NO, SH.TRIBE_TYPE_NO, SH.CLS_TYPE_NO, SH.HRO_CMT_SQ, SH.BSC_SKL_SQ, SH.LDR_SKL_SQ, " +
				"SH.LV_UP_TYPE_NO, SH.LV_UP_MAX, SH.LV_UP_MIX_EXP, SH.LV_UP_MIX_MONEY, SH.SACRI_HRO_1_SQ, SH.SACRI_HRO_2_SQ, SH.SACRI_HRO_3_SQ, SH.SACRI_HRO_4_SQ, SH.SACRI_HRO_5_SQ, " +
				"SH.CHNG_HRO_SQ, SH.EVOLVE_GOLD, SH.SOK_INS_GOLD, SH.HRO_SEX, SH.ATK_TURN, SH.ENMY_POS, SH.ATLAS_NM, " +
				"IFNULL(SEH.NEED_EXP, 0), IFNULL(MD.DG_LV, 0), SH.BSC_HP, SH.BSC_ATK, SH.BSC_HEAL, SH.MAX_HP, SH.MAX_ATK, SH.MAX_HEAL, SH.THUMB_ATLAS " +
				"FROM SHD.TBSH_HERO SH LEFT JOIN SHD.TBSH_EXP_HERO SEH ON (SH.LV_UP_TYPE_NO=SEH.LV_UP_TYPE_NO AND SEH.HRO_LV_NO=1) " +
				"LEFT JOIN TBMB_DOGAM MD ON SH.HRO_SQ=MD.HRO_SQ WHERE ";
		// Produces SH.HRO_SQ=a or SH.HRO_SQ=b after WHERE. Elements must be boxed ints, and the
		// list must not be empty, or the statement ends at WHERE.
		for(int i = 0; i < wantlist.Count; i++) {
			bquary += " SH.HRO_SQ=" + (int)wantlist[i];
			if(i < wantlist.Count - 1) {
				bquary += " or";
			}
		}
		Debug.Log("quary : " + bquary);
		Debug.Log("DBLoad_VirtualHeroList -> db connect");
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(bquary);

		ArrayList retHero = new ArrayList();
		while(IDR.Read())
		{
			HeroClass hero = new HeroClass();
			// 0 as MyHeroSQ sets these objects apart from owned heroes, whose id comes from
			// MHRO_SQ.
			hero.m_nMyHeroSQ = 0;
			hero.m_nHeroSQ = IDR.GetInt32(0);
			hero.m_sHeroID = IDR.GetString(1);
			hero.m_nLV = 1;
			hero.m_nMaxLV = IDR.GetInt32(2);
			hero.m_nCurrentExp = 0;
			hero.m_nSkillLV = 1;
			hero.m_nCost = IDR.GetInt32(3);
			hero.m_nMaxSocket = 0;
			hero.m_nSocket1_HeroSQ = 0;
			hero.m_nSocket2_HeroSQ = 0;
			hero.m_nSocket3_HeroSQ = 0;
			hero.m_nSocket4_HeroSQ = 0;
			hero.m_nSocket5_HeroSQ = 0;
			hero.m_nSellCost = IDR.GetInt32(4);
			hero.m_nAddHP = 0;
			hero.m_nAddATK = 0;
			hero.m_nAddRecup = 0;
			hero.m_nHP = IDR.GetInt32(5);
			hero.m_nATK = IDR.GetInt32(6);
			hero.m_nRecup = IDR.GetInt32(7);
			hero.m_sHeroCurrStatus = string.Empty;
			hero.m_bBongIn = false;
			hero.m_bNewHero = false;
			hero.m_nHeroNameSQ = IDR.GetInt32(8);
			hero.m_nSeachNum = IDR.GetInt32(9);
			hero.m_sAtt = IDR.GetString(10);
			hero.m_nClassLV = IDR.GetInt32(11);
			hero.m_sTribeType = IDR.GetString(12);
			hero.m_sTendencyType = IDR.GetString(13);
			hero.m_nContentSQ = IDR.GetInt32(14);
			hero.m_nSkillIndex = IDR.GetInt32(15);
			hero.m_nLeaderSkillIndex = IDR.GetInt32(16);
			hero.m_sLvUpTypeNo = IDR.GetString(17);

			// Column 18 is SH.LV_UP_MAX again, the same column as index 2, so this second write
			// leaves the value unchanged.
			hero.m_nMaxLV = IDR.GetInt32(18);
			hero.m_nLvUpMixExp = IDR.GetInt32(19);
			hero.m_nLvUpMixCost = IDR.GetInt32(20);
			hero.m_nEvolution1_HeroSQ = IDR.GetInt32(21);
			hero.m_nEvolution2_HeroSQ = IDR.GetInt32(22);
			hero.m_nEvolution3_HeroSQ = IDR.GetInt32(23);
			hero.m_nEvolution4_HeroSQ = IDR.GetInt32(24);
			hero.m_nEvolution5_HeroSQ = IDR.GetInt32(25);
			hero.m_nEvolutionSQ = IDR.GetInt32(26);
			hero.m_nEvolutionCost = IDR.GetInt32(27);
			hero.m_nEnchatCost = IDR.GetInt32(28);
			hero.m_sSex = IDR.GetString(29);
			hero.m_nEnemyATKTurn = IDR.GetInt32(30);
			hero.m_sEnemySizeType = IDR.GetString(31);
		hero.m_sAtlasName = IDR.GetString(32);
			// NEED_EXP of the level-1 row for this hero's level-up type, or 0 through IFNULL when
			// no such row exists.
			hero.m_nMaxExp = IDR.GetInt32(33);
			// DG_LV from TBMB_DOGAM, or 0 when the hero has no entry there. The owned-hero load
			// fixes this at 2 instead.
			hero.m_UnkownStep = IDR.GetInt32(34);
			hero.m_nDefaultHP = IDR.GetInt32(35);
			hero.m_nDefaultATK = IDR.GetInt32(36);
			hero.m_nDefaultRecup = IDR.GetInt32(37);
			hero.m_nDefaultMaxHP = IDR.GetInt32(38);
			hero.m_nDefaultMaxATK = IDR.GetInt32(39);
			hero.m_nDefaultMaxRecup = IDR.GetInt32(40);
			hero.m_sThumbnailAtlas = IDR.GetString(41).Trim();
			retHero.Add(hero);
		}
		IDR.Close();
		return retHero;
	}

	/// <summary>
	/// Same query and column mapping as DBLoad_VirtualHeroList, but for one HRO_SQ.
	/// </summary>
	public HeroClass DBLoad_VirtualHero_One(int herosq)
	{
		string bquary = string.Empty;
		bquary = "SELECT SH.HRO_SQ, SH.HRO_ID, SH.LV_UP_MAX, HRO_COST, SELL_GOLD, SH.BSC_HP, BSC_ATK, BSC_HEAL, " +
				"SH.HRO_NM_SQ, SH.HRO_OD, SH.ATTR_CD_NO, SH.CLS_LV_NO, SH.TRIBE_TYPE_NO, SH.CLS_TYPE_NO, SH.HRO_CMT_SQ, SH.BSC_SKL_SQ, SH.LDR_SKL_SQ, " +
				"SH.LV_UP_TYPE_NO, SH.LV_UP_MAX, SH.LV_UP_MIX_EXP, SH.LV_UP_MIX_MONEY, SH.SACRI_HRO_1_SQ, SH.SACRI_HRO_2_SQ, SH.SACRI_HRO_3_SQ, SH.SACRI_HRO_4_SQ, SH.SACRI_HRO_5_SQ, " +
				"SH.CHNG_HRO_SQ, SH.EVOLVE_GOLD, SH.SOK_INS_GOLD, SH.HRO_SEX, SH.ATK_TURN, SH.ENMY_POS, SH.ATLAS_NM, " +
				"IFNULL(SEH.NEED_EXP, 0), IFNULL(MD.DG_LV, 0), SH.BSC_HP, SH.BSC_ATK, SH.BSC_HEAL, SH.MAX_HP, SH.MAX_ATK, SH.MAX_HEAL, SH.THUMB_ATLAS " +
				"FROM SHD.TBSH_HERO SH LEFT JOIN SHD.TBSH_EXP_HERO SEH ON (SH.LV_UP_TYPE_NO=SEH.LV_UP_TYPE_NO AND SEH.HRO_LV_NO=1) " +
				"LEFT JOIN TBMB_DOGAM MD ON SH.HRO_SQ=MD.HRO_SQ WHERE SH.HRO_SQ=" + herosq;
		Debug.Log("quary : " + bquary);
		Debug.Log("DBLoad_VirtualHeroList -> db connect");
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(bquary);

		// Created before the read, so when no row matches, the caller gets a HeroClass with only
		// its constructor defaults instead of null.
		HeroClass hero = new HeroClass();
		if(IDR.Read() == true) {
			hero.m_nMyHeroSQ = 0;
			hero.m_nHeroSQ = IDR.GetInt32(0);
			hero.m_sHeroID = IDR.GetString(1);
			hero.m_nLV = 1;
			hero.m_nMaxLV = IDR.GetInt32(2);
			hero.m_nCurrentExp = 0;
			hero.m_nSkillLV = 1;
			hero.m_nCost = IDR.GetInt32(3);
			hero.m_nMaxSocket = 0;
			hero.m_nSocket1_HeroSQ = 0;
			hero.m_nSocket2_HeroSQ = 0;
			hero.m_nSocket3_HeroSQ = 0;
			hero.m_nSocket4_HeroSQ = 0;
			hero.m_nSocket5_HeroSQ = 0;
			hero.m_nSellCost = IDR.GetInt32(4);
			hero.m_nAddHP = 0;
			hero.m_nAddATK = 0;
			hero.m_nAddRecup = 0;
			hero.m_nHP = IDR.GetInt32(5);
			hero.m_nATK = IDR.GetInt32(6);
			hero.m_nRecup = IDR.GetInt32(7);
			hero.m_sHeroCurrStatus = string.Empty;
			hero.m_bBongIn = false;
			hero.m_bNewHero = false;
			hero.m_nHeroNameSQ = IDR.GetInt32(8);
			hero.m_nSeachNum = IDR.GetInt32(9);
			hero.m_sAtt = IDR.GetString(10);
			hero.m_nClassLV = IDR.GetInt32(11);
			hero.m_sTribeType = IDR.GetString(12);
			hero.m_sTendencyType = IDR.GetString(13);
			hero.m_nContentSQ = IDR.GetInt32(14);
			hero.m_nSkillIndex = IDR.GetInt32(15);
			hero.m_nLeaderSkillIndex = IDR.GetInt32(16);
			hero.m_sLvUpTypeNo = IDR.GetString(17);
			hero.m_nMaxLV = IDR.GetInt32(18);
			hero.m_nLvUpMixExp = IDR.GetInt32(19);
			hero.m_nLvUpMixCost = IDR.GetInt32(20);
			hero.m_nEvolution1_HeroSQ = IDR.GetInt32(21);
			hero.m_nEvolution2_HeroSQ = IDR.GetInt32(22);
			hero.m_nEvolution3_HeroSQ = IDR.GetInt32(23);
			hero.m_nEvolution4_HeroSQ = IDR.GetInt32(24);
			hero.m_nEvolution5_HeroSQ = IDR.GetInt32(25);
			hero.m_nEvolutionSQ = IDR.GetInt32(26);
			hero.m_nEvolutionCost = IDR.GetInt32(27);
			hero.m_nEnchatCost = IDR.GetInt32(28);
			hero.m_sSex = IDR.GetString(29);
			hero.m_nEnemyATKTurn = IDR.GetInt32(30);
			hero.m_sEnemySizeType = IDR.GetString(31);
		hero.m_sAtlasName = IDR.GetString(32);
			hero.m_nMaxExp = IDR.GetInt32(33);
			hero.m_UnkownStep = IDR.GetInt32(34);
			hero.m_nDefaultHP = IDR.GetInt32(35);
			hero.m_nDefaultATK = IDR.GetInt32(36);
			hero.m_nDefaultRecup = IDR.GetInt32(37);
			hero.m_nDefaultMaxHP = IDR.GetInt32(38);
			hero.m_nDefaultMaxATK = IDR.GetInt32(39);
			hero.m_nDefaultMaxRecup = IDR.GetInt32(40);
			hero.m_sThumbnailAtlas = IDR.GetString(41).Trim();
		}
		else {
		}
		IDR.Close();
		return hero;
	}

	/// <summary>
	/// Returns one page of 25 catalog heroes in HRO_OD order, each with its TBMB_DOGAM level. The
	/// fields are mapped as in DBLoad_VirtualHeroList, except for column 33.
	/// </summary>
	public ArrayList DBLoad_GalleryList(int pagenum)
	{
		string bquary = string.Empty;
		// Pages start at 1: page 1 gives offset 0, and page 3 gives 25 × 2 = 50, so SQLite's LIMIT
		// 50, 25 returns rows 51 to 75.
		int startnum = (25 * (pagenum - 1));
		int getnum = 25;

		// Column 33 here is MAX_EXP - NEED_EXP + 1 of the level-1 row, where the virtual loaders
		// use IFNULL(NEED_EXP, 0).
		bquary = "SELECT SH.HRO_SQ, SH.HRO_ID, SH.LV_UP_MAX, HRO_COST, SELL_GOLD, SH.BSC_HP, BSC_ATK, BSC_HEAL, " +
				"SH.HRO_NM_SQ, SH.HRO_OD, SH.ATTR_CD_NO, SH.CLS_LV_NO, SH.TRIBE_TYPE_NO, SH.CLS_TYPE_NO, SH.HRO_CMT_SQ, SH.BSC_SKL_SQ, SH.LDR_SKL_SQ, " +
				"SH.LV_UP_TYPE_NO, SH.LV_UP_MAX, SH.LV_UP_MIX_EXP, SH.LV_UP_MIX_MONEY, SH.SACRI_HRO_1_SQ, SH.SACRI_HRO_2_SQ, SH.SACRI_HRO_3_SQ, SH.SACRI_HRO_4_SQ, SH.SACRI_HRO_5_SQ, " +
				"SH.CHNG_HRO_SQ, SH.EVOLVE_GOLD, SH.SOK_INS_GOLD, SH.HRO_SEX, SH.ATK_TURN, SH.ENMY_POS, SH.ATLAS_NM, " +
				"(SEH.MAX_EXP-SEH.NEED_EXP+1), IFNULL(MD.DG_LV, 0), SH.BSC_HP, SH.BSC_ATK, SH.BSC_HEAL, SH.MAX_HP, SH.MAX_ATK, SH.MAX_HEAL, SH.THUMB_ATLAS " +
				"FROM SHD.TBSH_HERO SH LEFT JOIN SHD.TBSH_EXP_HERO SEH ON (SH.LV_UP_TYPE_NO=SEH.LV_UP_TYPE_NO AND SEH.HRO_LV_NO=1) " +
				"LEFT JOIN TBMB_DOGAM MD ON SH.HRO_SQ=MD.HRO_SQ ORDER BY SH.HRO_OD "+
				" LIMIT " + startnum + ", " + getnum;
		Debug.Log("quary : " + bquary);
		Debug.Log("DBLoad_DogamList -> db connect");
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(bquary);

		ArrayList retHero = new ArrayList();
		while(IDR.Read())
		{
			HeroClass hero = new HeroClass();
			hero.m_nMyHeroSQ = 0;
			hero.m_nHeroSQ = IDR.GetInt32(0);
			hero.m_sHeroID = IDR.GetString(1);
			hero.m_nLV = 1;
			hero.m_nMaxLV = IDR.GetInt32(2);
			hero.m_nCurrentExp = 0;
			hero.m_nSkillLV = 1;
			hero.m_nCost = IDR.GetInt32(3);
			hero.m_nMaxSocket = 0;
			hero.m_nSocket1_HeroSQ = 0;
			hero.m_nSocket2_HeroSQ = 0;
			hero.m_nSocket3_HeroSQ = 0;
			hero.m_nSocket4_HeroSQ = 0;
			hero.m_nSocket5_HeroSQ = 0;
			hero.m_nSellCost = IDR.GetInt32(4);
			hero.m_nAddHP = 0;
			hero.m_nAddATK = 0;
			hero.m_nAddRecup = 0;
			hero.m_nHP = IDR.GetInt32(5);
			hero.m_nATK = IDR.GetInt32(6);
			hero.m_nRecup = IDR.GetInt32(7);
			hero.m_sHeroCurrStatus = string.Empty;
			hero.m_bBongIn = false;
			hero.m_bNewHero = false;
			hero.m_nHeroNameSQ = IDR.GetInt32(8);
			hero.m_nSeachNum = IDR.GetInt32(9);
			hero.m_sAtt = IDR.GetString(10);
			hero.m_nClassLV = IDR.GetInt32(11);
			hero.m_sTribeType = IDR.GetString(12);
			hero.m_sTendencyType = IDR.GetString(13);
			hero.m_nContentSQ = IDR.GetInt32(14);
			hero.m_nSkillIndex = IDR.GetInt32(15);
			hero.m_nLeaderSkillIndex = IDR.GetInt32(16);
			hero.m_sLvUpTypeNo = IDR.GetString(17);
			hero.m_nMaxLV = IDR.GetInt32(18);
			hero.m_nLvUpMixExp = IDR.GetInt32(19);
			hero.m_nLvUpMixCost = IDR.GetInt32(20);
			hero.m_nEvolution1_HeroSQ = IDR.GetInt32(21);
			hero.m_nEvolution2_HeroSQ = IDR.GetInt32(22);
			hero.m_nEvolution3_HeroSQ = IDR.GetInt32(23);
			hero.m_nEvolution4_HeroSQ = IDR.GetInt32(24);
			hero.m_nEvolution5_HeroSQ = IDR.GetInt32(25);
			hero.m_nEvolutionSQ = IDR.GetInt32(26);
			hero.m_nEvolutionCost = IDR.GetInt32(27);
			hero.m_nEnchatCost = IDR.GetInt32(28);
			hero.m_sSex = IDR.GetString(29);
			hero.m_nEnemyATKTurn = IDR.GetInt32(30);
			hero.m_sEnemySizeType = IDR.GetString(31);
			hero.m_sAtlasName = IDR.GetString(32);
			hero.m_nMaxExp = IDR.GetInt32(33);
			hero.m_UnkownStep = IDR.GetInt32(34);
			hero.m_nDefaultHP = IDR.GetInt32(35);
			hero.m_nDefaultATK = IDR.GetInt32(36);
			hero.m_nDefaultRecup = IDR.GetInt32(37);
			hero.m_nDefaultMaxHP = IDR.GetInt32(38);
			hero.m_nDefaultMaxATK = IDR.GetInt32(39);
			hero.m_nDefaultMaxRecup = IDR.GetInt32(40);
			hero.m_sThumbnailAtlas = IDR.GetString(41).Trim();
			retHero.Add(hero);
		}
		IDR.Close();
		return retHero;
	}

	/// <summary>
	/// Clears the "new" flag on every row of TBMB_HERO and on every cached hero, so GetNewHeroCount
	/// returns 0 afterwards.
	/// </summary>
	public void ResetNew_AllHero()
	{
		string Quary = string.Empty;
		Quary = "UPDATE TBMB_HERO SET NEW_YN='N'";
		
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();

		foreach(KeyValuePair<long, HeroClass> a_Pair in mHoldHeroList) {
			a_Pair.Value.m_bNewHero = false;
		}
	}

	/// <summary>
	/// Clears the "new" flag of one hero in the database and then in the cache.
	/// </summary>
	public void ResetNew_OneHero(long heromsq)
	{
		string Quary = string.Empty;
		Quary = "UPDATE TBMB_HERO SET NEW_YN='N' WHERE MHRO_SQ=" + heromsq;
		
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();

		// The indexer throws KeyNotFoundException when heromsq is not cached, and by then the
		// UPDATE has already run.
		mHoldHeroList[heromsq].m_bNewHero = false;
	}

	/// <summary>
	/// Counts flagged heroes in the cache only, so it reflects the last load or reset rather than a
	/// fresh database read.
	/// </summary>
	public int GetNewHeroCount()
	{
		int count = 0;
		foreach(KeyValuePair<long, HeroClass> a_Pair in mHoldHeroList) {
			if(a_Pair.Value.m_bNewHero == true) count++;
		}
		return count;
	}

	/// <summary>
	/// Sets CURR_STATE to "K" (bongin true) or "U" (false) for every listed MHRO_SQ, then mirrors
	/// both the letter and m_bBongIn into the cached heroes.
	/// </summary>
	public void UpdateHeroStatus(ArrayList heroMSQlist, bool bongin)
	{
		string Quary = string.Empty;
		Quary = "UPDATE TBMB_HERO SET";
		if(bongin == true) Quary += " CURR_STATE='K' WHERE";
		else Quary += " CURR_STATE='U' WHERE";
		// The list gives WHERE MHRO_SQ=a or MHRO_SQ=b. Elements must be boxed longs, and an empty
		// list would leave the statement ending at WHERE.
		for(int i = 0; i < heroMSQlist.Count; i++) {
			Quary += " MHRO_SQ=" + (long)heroMSQlist[i];
			if(i < heroMSQlist.Count - 1) {
				Quary += " or";
			}
		}
		Debug.Log("quary : " + Quary);
		Debug.Log("DBLoad_VirtualHeroList -> db connect");
		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();

		// Ids that are not cached are skipped, so those heroes change only on disk.
		for(int i = 0; i < heroMSQlist.Count; i++) {
			if(mHoldHeroList.ContainsKey((long)heroMSQlist[i]) == true) {
				mHoldHeroList[(long)heroMSQlist[i]].m_sHeroCurrStatus = bongin ? "K" : "U";
				mHoldHeroList[(long)heroMSQlist[i]].m_bBongIn = bongin;
			}
		}
	}

	/// <summary>
	/// Upserts one TBMB_DOGAM row, keeping an existing level above 1 and otherwise storing
	/// unkownlevel.
	/// </summary>
	public void InsertDogam(long herosq, int unkownlevel)
	{
		dbAccess DBA = dbAccess.instance;
		string Quary = string.Empty;

		// The CASE picks the stored level only when it exceeds 1. For example, stored 3 with new 2
		// keeps 3; stored 1 with new 2 writes 2; no stored row writes 2; stored 2 with new 5 keeps
		// 2.
		Quary = "INSERT OR REPLACE INTO TBMB_DOGAM (HRO_SQ, DG_LV) " +
			"SELECT A.HRO_SQ AS HRO_SQ, CASE WHEN IFNULL(B.DG_LV,0) > 1 THEN B.DG_LV ELSE A.DG_LV END AS DG_LV " +
			"FROM ( SELECT " + herosq + " AS HRO_SQ, " + unkownlevel + " AS DG_LV) A " +
			"LEFT JOIN (SELECT HRO_SQ, DG_LV FROM TBMB_DOGAM WHERE HRO_SQ = " + herosq + " ) B " +
			"ON A.[HRO_SQ] = B.[HRO_SQ] ";

		Debug.Log("InsertDogam : " + Quary);
		Debug.Log("InsertDogam -> db connect");
		IDataReader ret = DBA.BasicQuery(Quary);
		ret.Close();
	}

	/// <summary>
	/// True when TBMB_DOGAM has at least one row for herosq; only the first read is used.
	/// </summary>
	public bool DBLoad_IsDogam(int herosq)
	{
		string Quary = string.Empty;
		Quary = "SELECT * FROM TBMB_DOGAM WHERE HRO_SQ = " + herosq;

		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		bool result = false;
		if(IDR.Read() == true) {
			result = true;
		}
		IDR.Close();
		return result;
	}

	public void InitInven()
	{
		// The capacity is fixed at 10 each time this is called.
		m_nMaxInvenCount = 10;
	}

	/// <summary>
	/// Overwrites the hero's MyHeroSQ with test and appends it to m_ListInventory, a list kept
	/// apart from mHoldHeroList and the database.
	/// </summary>
	public void AddInven(HeroClass hero, int test)
	{
		hero.m_nMyHeroSQ = test;

		m_ListInventory.Add(hero);
	}
	/// <summary>
	/// Returns the live list, so changes made by callers change this manager's list too.
	/// </summary>
	public List<HeroClass> GetInvenList()
	{
		return m_ListInventory;
	}

	/// <summary>
	/// Re-sorts the cached heroes, records how many entries were produced, and passes them to
	/// PageManager for display.
	/// </summary>
	public void Refresh_HeroListBox()
	{
		ArrayList heroarray = GetHeroList_Sort();
		// The count includes the deck entries that GetHeroList_Sort put at the front.
		mHoldHeroListCount_Now = heroarray.Count;
		PageManager.instance.PageInit_SettingHeroList(heroarray);
	}

	/// <summary>
	/// Returns what Copy gives for the cached hero, so callers do not receive the cached instance
	/// itself. An unknown id is logged and yields null.
	/// </summary>
	public HeroClass GetHero_one(long heromsq)
	{
		if (mHoldHeroList.ContainsKey(heromsq) == true)
		{
			return (HeroClass)mHoldHeroList[heromsq].Copy();
		}
		Debug.Log("Inventory Manager HeroSQ Error !!\nHeroSQ : " + heromsq);
		return null;
	}

	/// <summary>
	/// Finds a hero by catalog id HRO_SQ rather than by owned-copy id. It returns the cached
	/// instance itself, so changes to it change the cache. When several copies share a catalog id,
	/// which one is returned depends on dictionary enumeration order.
	/// </summary>
	public HeroClass GetHero_one_CheckHeroSQ(int herosq)
	{
		foreach(KeyValuePair<long, HeroClass> a_Pair in mHoldHeroList) {
			if(a_Pair.Value.m_nHeroSQ == herosq) {
				return a_Pair.Value;
			}
		}
		return null;
	}

	public ArrayList GetHero_list(string mode)
	{
		if(mode == "party")
		{
			
		}

		return null;
	}

	/// <summary>
	/// Returns a copy of the first cached hero with catalog id herosq that can serve as evolution
	/// material, or null if none can. A hero qualifies when it is in none of deck slots 1 to 5, is
	/// not flagged bongin, has a status other than "S", and is not in reserveherolist.
	/// </summary>
	public HeroClass GetCopyHero_EvolveFuel(int herosq, ArrayList reserveherolist)
	{
		ArrayList copymsqlist = new ArrayList();
		foreach(KeyValuePair<long, HeroClass> a_Pair in mHoldHeroList) {
			if(	//덱에 없는놈
				a_Pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(1) &&
				a_Pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(2) &&
				a_Pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(3) &&
				a_Pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(4) &&
				a_Pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(5) &&
				//퇴장상태가 아닌놈
				a_Pair.Value.m_bBongIn == false &&
				a_Pair.Value.m_sHeroCurrStatus != "S" &&
				//같은 번호의 영웅인놈
				a_Pair.Value.m_nHeroSQ == herosq)
			{
				bool copy = true;
				// reserveherolist holds owned-copy ids already claimed; its elements must be boxed
				// longs. A match skips this hero and moves on to the next candidate.
				for(int i = 0; i < reserveherolist.Count; i++) {
					if((long)reserveherolist[i] == a_Pair.Value.m_nMyHeroSQ) {
						copy = false;
						break;
					}
				}
				if(copy == true) {
					return (HeroClass)a_Pair.Value.Copy();
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Collects cached heroes that could evolve now because every material slot can be filled.
	/// Heroes with status "S", tendency "SRC", or an m_nEvolutionSQ of 0 are left out.
	/// </summary>
	public ArrayList GetHeroList_EvolveFuelFullAlarm()
	{
		ArrayList retarray = new ArrayList();
		foreach(KeyValuePair<long, HeroClass> a_pair in mHoldHeroList) {
			if(a_pair.Value.m_sHeroCurrStatus != "S" &&
				a_pair.Value.m_sTendencyType != "SRC" &&
				a_pair.Value.m_nEvolutionSQ != 0) //종탑노예 진화 대상 아닌거, // 진화 아닌거는 종탑노예 빼줌
			{
				// This reserve list is new and stays empty, so each slot is checked on its own.
				// Two slots that need the same catalog id are both met by one owned copy.
				ArrayList tmpcopymsqlist = new ArrayList();
				// A slot id of 0 means the slot needs no material. Any nonzero slot with no
				// eligible owned hero ends this hero's check through continue, which moves on to
				// the next hero.
				if(a_pair.Value.m_nEvolution1_HeroSQ != 0) {
					HeroClass result = instance.GetCopyHero_EvolveFuel(a_pair.Value.m_nEvolution1_HeroSQ, tmpcopymsqlist);
					if(result == null) continue;
				}
				if(a_pair.Value.m_nEvolution2_HeroSQ != 0) {
					HeroClass result = instance.GetCopyHero_EvolveFuel(a_pair.Value.m_nEvolution2_HeroSQ, tmpcopymsqlist);
					if(result == null) continue;
				}
				if(a_pair.Value.m_nEvolution3_HeroSQ != 0) {
					HeroClass result = instance.GetCopyHero_EvolveFuel(a_pair.Value.m_nEvolution3_HeroSQ, tmpcopymsqlist);
					if(result == null) continue;
				}
				if(a_pair.Value.m_nEvolution4_HeroSQ != 0) {
					HeroClass result = instance.GetCopyHero_EvolveFuel(a_pair.Value.m_nEvolution4_HeroSQ, tmpcopymsqlist);
					if(result == null) continue;
				}
				if(a_pair.Value.m_nEvolution5_HeroSQ != 0) {
					HeroClass result = instance.GetCopyHero_EvolveFuel(a_pair.Value.m_nEvolution5_HeroSQ, tmpcopymsqlist);
					if(result == null) continue;
				}
				// 아래 까지 왔다는 것은 재료가 충분하다는 것임
				retarray.Add(a_pair.Value);
			}
		}
		return retarray;
	}

	/// <summary>
	/// Adds to the cache only, not to TBMB_HERO. Dictionary.Add throws ArgumentException if the
	/// MHRO_SQ is already present.
	/// </summary>
	public void AddDropHero(HeroClass Drop)
	{
		// 중복 부분 검사 로직이 없어 받는 쪽에서 추가 해줘야됨
		mHoldHeroList.Add(Drop.m_nMyHeroSQ, Drop);
	}

	/// <summary>
	/// Builds the display order: all non-deck heroes sorted by CMDefineData.CM_SortType, with the
	/// deck heroes in front in slot order 1 to 5.
	/// </summary>
	public ArrayList GetHeroList_Sort()
	{
		ArrayList retarrylist = new ArrayList();
		List<HeroClass> sortlist = new List<HeroClass>();
		foreach(KeyValuePair<long, HeroClass> a_pair in mHoldHeroList) {
			// Deck heroes are held back here and added at the end, so they are not sorted with the
			// rest.
			if( a_pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(1) &&
				a_pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(2) &&
				a_pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(3) &&
				a_pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(4) &&
				a_pair.Value.m_nMyHeroSQ != CMData.instance.GetDeckHeroMSQ(5)
				) {
				sortlist.Add(a_pair.Value);
			}
		}
		
		// 0 sorts by attribute, 1 by attack, 2 by HP, 3 by heal and 4 by level. Any other value
		// leaves dictionary order. List.Sort is not stable, so equal keys may come out in any
		// order.
		if(CMDefineData.CM_SortType == 0) {
			sortlist.Sort(SortType_Attribute);
		}
		else if(CMDefineData.CM_SortType == 1) {
			sortlist.Sort(SortType_AttackPower);
		}
		else if(CMDefineData.CM_SortType == 2) {
			sortlist.Sort(SortType_HP);
		}
		else if(CMDefineData.CM_SortType == 3) {
			sortlist.Sort(SortType_Heal);
		}
		else if(CMDefineData.CM_SortType == 4) {
			sortlist.Sort(SortType_Level);
		}

		// Slots are inserted at index 0 from 5 down to 1, so slot 1 ends up first. For example,
		// slot 1 = 10, slot 2 empty and slot 3 = 30 give [hero 10, hero 30, sorted rest]. Ids of 0
		// or below are skipped.
		long herofindsq = 0;
		herofindsq = CMData.instance.GetDeckHeroMSQ(5);
		if(herofindsq > 0) {
			// The deck entries come from GetHero_one, so they are Copy results, and a deck id
			// missing from the cache adds a null entry.
			sortlist.Insert(0, GetHero_one(herofindsq));
		}
		herofindsq = 0;
		herofindsq = CMData.instance.GetDeckHeroMSQ(4);
		if(herofindsq > 0) {
			sortlist.Insert(0, GetHero_one(herofindsq));
		}
		herofindsq = 0;
		herofindsq = CMData.instance.GetDeckHeroMSQ(3);
		if(herofindsq > 0) {
			sortlist.Insert(0, GetHero_one(herofindsq));
		}
		herofindsq = 0;
		herofindsq = CMData.instance.GetDeckHeroMSQ(2);
		if(herofindsq > 0) {
			sortlist.Insert(0, GetHero_one(herofindsq));
		}
		herofindsq = 0;
		herofindsq = CMData.instance.GetDeckHeroMSQ(1);
		if(herofindsq > 0) {
			sortlist.Insert(0, GetHero_one(herofindsq));
		}

		// Copies into an ArrayList, the type PageManager.PageInit_SettingHeroList receives here.
		for(int i = 0; i < sortlist.Count; i++)
		{
			retarrylist.Add(sortlist[i]);
		}
		return retarrylist;
	}

	/// <summary>
	/// Ranks attributes T=1, W=2, L=3, D=4, F=5, and any other letter 0. Because the comparison is
	/// reversed, F heroes come first and unknown letters last.
	/// </summary>
	private int SortType_Attribute(HeroClass m1, HeroClass m2) {
		HeroClass a = m1;
		HeroClass b = m2;

		int Aatt = 0;
		if(a.m_sAtt == "T") Aatt = 1;
		else if(a.m_sAtt == "W") Aatt = 2;
		else if(a.m_sAtt == "L") Aatt = 3;
		else if(a.m_sAtt == "D") Aatt = 4;
		else if(a.m_sAtt == "F") Aatt = 5;
		int Batt = 0;
		if(b.m_sAtt == "T") Batt = 1;
		else if(b.m_sAtt == "W") Batt = 2;
		else if(b.m_sAtt == "L") Batt = 3;
		else if(b.m_sAtt == "D") Batt = 4;
		else if(b.m_sAtt == "F") Batt = 5;

		// Returns 1 when a ranks lower, -1 when it ranks higher, and 0 when equal, which gives
		// descending order. For example, a=W(2) and b=D(4) returns 1, so D sorts before W.
		if(Aatt <= Batt) {
			return Aatt == Batt ? 0 : 1;
		} else {
			return -1;
		}
	}
	/// <summary>
	/// Descending by GetHeroATK: a=50 and b=80 returns 1, so the 80-attack hero is placed first.
	/// </summary>
	private int SortType_AttackPower(HeroClass m1, HeroClass m2)
	{
		HeroClass a = m1;
		HeroClass b = m2;

		if(a.GetHeroATK() <= b.GetHeroATK()) {
			return a.GetHeroATK() == b.GetHeroATK() ? 0 : 1;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Descending by GetHeroHP, with the same 1, -1, 0 pattern as the attack comparer.
	/// </summary>
	private int SortType_HP(HeroClass m1, HeroClass m2)
	{
		HeroClass a = m1;
		HeroClass b = m2;
		
		if(a.GetHeroHP() <= b.GetHeroHP()) {
			return a.GetHeroHP() == b.GetHeroHP() ? 0 : 1;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Descending by GetHeroREC, with the same pattern.
	/// </summary>
	private int SortType_Heal(HeroClass m1, HeroClass m2)
	{
		HeroClass a = m1;
		HeroClass b = m2;
		
		if(a.GetHeroREC() <= b.GetHeroREC()) {
			return a.GetHeroREC() == b.GetHeroREC() ? 0 : 1;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Descending by m_nLV: a hero at level 30 is placed before one at level 12.
	/// </summary>
	private int SortType_Level(HeroClass m1, HeroClass m2)
	{
		HeroClass a = m1;
		HeroClass b = m2;
		
		if(a.m_nLV <= b.m_nLV) {
			return a.m_nLV == b.m_nLV ? 0 : 1;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// Removes every row of TBMB_DOGAM. Catalog loads afterwards report a DG_LV of 0 for every hero
	/// until InsertDogam runs again.
	/// </summary>
	public void DeleteAllDogam()
	{
		string Quary = "Delete from TBMB_DOGAM";

		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();
	}

	/// <summary>
	/// Removes every row of TBMB_MAILBOX. It is not linked to any state held by this class.
	/// </summary>
	public void DeleteAllEmail()
	{
		string Quary = "Delete from TBMB_MAILBOX";

		dbAccess DBA = dbAccess.instance;
		IDataReader IDR = DBA.BasicQuery(Quary);
		IDR.Close();
	}
}

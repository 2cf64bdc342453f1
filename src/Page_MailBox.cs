/*
 * Runs the mail and gift box screens. It fetches mail from the server, copies plain mail into the
 * local TBMB_MAILBOX table and into the in-memory mData_MailList, and builds one list button per
 * mail under a list parent that is created fresh for each screen. Server requests go through
 * ServerManager with the name of a callback method on this GameObject, and the misServerCall flag
 * gates them. Each Receive_ handler branches on the JSON "result" code: 1 is success, 0 starts a
 * re-login, -11 or empty and -201 get their own popups, and anything else shows an error popup.
 * Changing screens takes two steps: SeaneInOutAni stores the target in mMenuName and slides the
 * objects out, then SeanOutAniEnd destroys them and calls ChangePage. mReserve_DeleteMailsq and
 * mReserve_ObjListIndex carry the chosen mail from a click handler through the request to its
 * callback.
 */
using System.Data;      // IDataReader
using UnityEngine;
using System.Collections;
using LitJson;

/*========================================
 * 우편함, 선물함 컨트롤러
 =========================================*/
public class Page_MailBox : MonoBehaviour
{
	/// <summary>
	/// Cache behind the instance accessor; filled on first access.
	/// </summary>
	private static Page_MailBox s_instance = null;
	/// <summary>
	/// Returns the cached component. On first use it looks up the first Page_MailBox in the scene.
	/// If none exists it logs and returns null, and the lookup runs again on the next access.
	/// </summary>
	public static Page_MailBox instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(Page_MailBox)) as Page_MailBox;
				if (s_instance == null)
				{
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}

			return s_instance;
		}
	}

	/// <summary>
	/// Plain mail known to this page, one Mail per entry. GetMailData rebuilds it from the local
	/// table, InsertMail appends to it, and In_MailDelete and MailDeleteAll remove from it. When
	/// the plain list is built, entry i becomes the button with index i.
	/// </summary>
	private ArrayList mData_MailList	= new ArrayList();
	/// <summary>
	/// Target screen for the next ChangePage call. SeaneInOutAni sets it and ChangePage resets it
	/// to empty. Values such as "mailbox", "giftbox", "giftbox_popup", "title" and the
	/// "gomainpage_" names are matched there.
	/// </summary>
	private string mMenuName		= null;
	/// <summary>
	/// Container that each ShowMenu_ method creates fresh. List buttons and empty-list labels are
	/// parented to it, so destroying it removes them. The Receive_ handlers read null here as a
	/// sign that the screen has already been torn down.
	/// </summary>
	private GameObject mObjListParent	= null;
	/// <summary>
	/// List-button GameObjects in display order. A button's position here must equal the index it
	/// reports through GetBtnIndex, because the delete and take-gift callbacks destroy
	/// mObjList[mReserve_ObjListIndex].
	/// </summary>
	private ArrayList mObjList			= null;
	/// <summary>
	/// Gift list background that ShowMenu_GiftMailList creates; the all-receive and close buttons
	/// are its children. SeanOutAniEnd destroys it.
	/// </summary>
	private GameObject mimg_GiftListBG	= null;
	private Controller_Button mBtn_GiftAllReceive = null;
	private Controller_Button mBtn_GiftPopupClose = null;
	/// <summary>
	/// Page title object. Its presence decides whether SeaneInOutAni animates or goes straight to
	/// ChangePage, and the title's tween is the one whose completion ends the animation.
	/// </summary>
	private GameObject mObj_PageTitle 	= null;
	public GameObject mObj_ListParent	= null;
	public Obj_MailListBtn mObj_MailListBtnPrefab	= null;
	public GameObject mObj_PageNumInfo	= null;
	/// <summary>
	/// The popups below are set in the inspector. Their ShowPopup calls take names of methods in
	/// this class, such as CallServer_MailList or Click_ClosePopup, as button actions.
	/// </summary>
	public Obj_Popup mObj_ErrorPopup_retrycancel	= null;
	public Obj_Popup mObj_WaitingPopup_ok			= null;
	public Obj_Popup mObj_ConfirmPopup_yesno		= null;
	public UILabel mlb_PageNum_Previous				= null;
	public UILabel mlb_PageNum_Now					= null;
	public UILabel mlb_PageNum_Next					= null;
	public GameObject mObj_PrePage					= null;
	public GameObject mObj_Title					= null;
	/// <summary>
	/// Shows a mail's contents and, after receiving gifts, the server's mail_msg text.
	/// </summary>
	public Obj_MailPopup mObj_MailPopup	= null;

	private ArrayList mBtnObjectList		= null;

	private string mPageMode;

	private GameObject mPrePageObjPointer	= null;
	public Page_Gacha mPageGacha			= null;
	/// <summary>
	/// Set just before a request is sent and cleared first thing in the matching callback. While it
	/// is true, the guarded CallServer_ methods return at once, so a repeated tap does not send a
	/// second request.
	/// </summary>
	private bool misServerCall				= false;
	/// <summary>
	/// True from SeaneInOutAni until the title's tween calls SeanInAniEnd or SeanOutAniEnd; public
	/// so other code can check it.
	/// </summary>
	public bool mIsAni = false;

	/// <summary>
	/// Mail number, or comma-separated numbers, chosen by MailDelete, TakeGift or
	/// Click_GiftAllReceive. The CallServer_ methods send it, and on delete success In_MailDelete
	/// removes it locally.
	/// </summary>
	string mReserve_DeleteMailsq		= null;
	/// <summary>
	/// Index in mObjList of the button acted on; the success callbacks destroy that entry and
	/// renumber the rest.
	/// </summary>
	int mReserve_ObjListIndex			= 0;
	
	/// <summary>
	/// The two lists are created here rather than at declaration, so they exist before any
	/// ShowMenu_ method adds to them.
	/// </summary>
	void Awake()
	{
		mBtnObjectList	= new ArrayList();
		mObjList 		= new ArrayList();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Makes a JSON value fit inside a single-quoted SQL literal by doubling each quote, so O'Neil
	/// becomes O''Neil. Null gives an empty string. The caller writes the surrounding quotes.
	/// </summary>
	private static string SqlText(JsonData value)
	{
		return value == null ? string.Empty : value.ToString().Replace("'", "''");
	}

	/// <summary>
	/// Returns the value's own text when it parses as a floating-point number in invariant culture,
	/// for example "12" or "3.5". Otherwise it returns the bare word NULL, so a missing or
	/// non-numeric field becomes an SQL NULL.
	/// </summary>
	private static string SqlNumber(JsonData value)
	{
		double number;
		if (value != null && double.TryParse(value.ToString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
			return value.ToString();
		return "NULL";
	}

	/// <summary>
	/// Splits on commas, keeps each entry that parses as an int after trimming, and rejoins them
	/// with commas. For example, " 3, x,7" gives "3,7". Null or empty input gives an empty string.
	/// </summary>
	private static string GetSafeIdList(string ids)
	{
		string safeList = "";
		if (string.IsNullOrEmpty(ids))
			return safeList;

		string[] parts = ids.Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			int id;
			if (int.TryParse(parts[i].Trim(), out id))
				safeList += (safeList.Length > 0 ? "," : "") + id;
		}
		return safeList;
	}

	/// <summary>
	/// Parses a server response and, when it carries mail_data, writes each mail into TBMB_MAILBOX
	/// and appends a matching Mail to mData_MailList. INSERT OR REPLACE overwrites any row that has
	/// the same key. mail_data may be an array of mails or a single object, and each shape has its
	/// own branch.
	/// </summary>
	private void InsertMail(string result)
	{
		JsonData jsonResult = JsonMapper.ToObject(result);

		if (result != string.Empty)
		{
			dbAccess db = dbAccess.instance;
			string sqlQuery = "";
			
			// This is a plain substring test on the raw text: any occurrence of mail_data anywhere
			// in the response passes it.
			if(result.Contains("mail_data"))
			{
				if(jsonResult["mail_data"].IsArray == true)
				{
					// All rows of an array are written in one transaction, which EndTransaction
					// closes after the loop.
					db.BeginTransaction();
					
					for (int i = 0; i < jsonResult["mail_data"].Count; i++)
					{
						// The column list and the value list must stay in the same order. READ_YN
						// is always inserted as 'N'. AD_HP, AD_ATK and AD_HEAL are not in this
						// statement, and GetMailData turns null values in those columns into 0.
						sqlQuery =	"INSERT OR REPLACE INTO TBMB_MAILBOX ( MAIL_SQ, MAIL_TYPE, SEND_TYPE, MAIL_SUBJECT, MAIL_CONTENT, GIFT_CRYSTAL, GIFT_GOLD, "
								+	"GIFT_POINT, GIFT_HRO_SQ, SEND_MEM_CD, SEND_MEM_NNM, SEND_MEM_EXP_SQ, LDR_HRO_SQ, CURR_LV, CURR_EXP, MAX_EXP, CURR_SKL_LV, "
								+	"CURR_COST, CURR_HP, CURR_ATK, CURR_HEAL, READ_YN, SEND_DTTM ) "
								+	"VALUES ( "
								+	SqlNumber(jsonResult["mail_data"][i]["mail_sq"]) + ", '"
								+	SqlText(jsonResult["mail_data"][i]["mail_type"]) + "', '"
								+	SqlText(jsonResult["mail_data"][i]["send_type"]) + "', '"
								+	SqlText(jsonResult["mail_data"][i]["mail_subject"]) + "', '"
								+	SqlText(jsonResult["mail_data"][i]["mail_content"]) + "', "
								+	SqlNumber(jsonResult["mail_data"][i]["gift_crystal"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["gift_gold"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["gift_point"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["gift_hro_sq"]) + ", '"
								+	SqlText(jsonResult["mail_data"][i]["mem_cd"]) + "', '"
								+	SqlText(jsonResult["mail_data"][i]["mem_nnm"]) + "', "
								+	SqlNumber(jsonResult["mail_data"][i]["mem_exp_sq"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["hro_sq"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_lv"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_exp"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["max_exp"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_skl_lv"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_cost"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_hp"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_atk"]) + ", "
								+	SqlNumber(jsonResult["mail_data"][i]["curr_heal"]) + ", "
								+	"'N', "
								+	"'" + SqlText(jsonResult["mail_data"][i]["send_dttm"]) + "')";

						Debug.Log("InsertMail quary : " + sqlQuery);

						// The reader is closed at once; an insert yields no rows to read.
						IDataReader reader = db.BasicQuery(sqlQuery);
						reader.Close();

						// Builds the in-memory copy from the same JSON fields. Numbers go through
						// CMFunction.GetJsonStringToInt rather than through the SQL text.
						Mail mail = new Mail();

						mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mail_sq"].ToString());
						mail.mMail_Type = jsonResult["mail_data"][i]["mail_type"].ToString();
						mail.mSend_Type = jsonResult["mail_data"][i]["send_type"].ToString();
						mail.mMail_Subject = jsonResult["mail_data"][i]["mail_subject"].ToString();
						mail.mMail_Content = jsonResult["mail_data"][i]["mail_content"].ToString();
						mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_crystal"].ToString());
						mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_gold"].ToString());
						mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_point"].ToString());
						mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_hro_sq"].ToString());
						mail.mSend_Mem_CD = jsonResult["mail_data"][i]["mem_cd"].ToString();
						mail.mSend_Mem_Nnm = jsonResult["mail_data"][i]["mem_nnm"].ToString();
						mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mem_exp_sq"].ToString());
						mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["hro_sq"].ToString());
						mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_lv"].ToString());
						mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_exp"].ToString());
						mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["max_exp"].ToString());
						mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_skl_lv"].ToString());
						mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_cost"].ToString());
						mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_hp"].ToString());
						mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_atk"].ToString());
						mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_heal"].ToString());
						mail.mMailRead = "N";
						mail.mMailReceiveDTTM = jsonResult["mail_data"][i]["send_dttm"].ToString();

						Debug.Log("-------- order : " + jsonResult["mail_data"][i]["order_type"].ToString());
						
						mData_MailList.Add(mail);
					}
					
					db.EndTransaction();
				}
				else
				{
					// Same statement for a response whose mail_data is a single object; no
					// transaction is opened here.
					sqlQuery =	"INSERT OR REPLACE INTO TBMB_MAILBOX ( MAIL_SQ, MAIL_TYPE, SEND_TYPE, MAIL_SUBJECT, MAIL_CONTENT, GIFT_CRYSTAL, GIFT_GOLD, "
							+	"GIFT_POINT, GIFT_HRO_SQ, SEND_MEM_CD, SEND_MEM_NNM, SEND_MEM_EXP_SQ, LDR_HRO_SQ, CURR_LV, CURR_EXP, MAX_EXP, CURR_SKL_LV, "
							+	"CURR_COST, CURR_HP, CURR_ATK, CURR_HEAL, READ_YN, SEND_DTTM ) "
							+	"VALUES ( "
							+	SqlNumber(jsonResult["mail_data"]["mail_sq"]) + ", '"
							+	SqlText(jsonResult["mail_data"]["mail_type"]) + "', '"
							+	SqlText(jsonResult["mail_data"]["send_type"]) + "', '"
							+	SqlText(jsonResult["mail_data"]["mail_subject"]) + "', '"
							+	SqlText(jsonResult["mail_data"]["mail_content"]) + "', "
							+	SqlNumber(jsonResult["mail_data"]["gift_crystal"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["gift_gold"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["gift_point"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["gift_hro_sq"]) + ", '"
							+	SqlText(jsonResult["mail_data"]["mem_cd"]) + "', '"
							+	SqlText(jsonResult["mail_data"]["mem_nnm"]) + "', "
							+	SqlNumber(jsonResult["mail_data"]["mem_exp_sq"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["hro_sq"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_lv"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_exp"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["max_exp"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_skl_lv"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_cost"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_hp"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_atk"]) + ", "
							+	SqlNumber(jsonResult["mail_data"]["curr_heal"]) + ", "
							+	"'N', "
							+	"'" + SqlText(jsonResult["mail_data"]["send_dttm"]) + "')";
					
					Debug.Log("InsertMail quary : " + sqlQuery);

					IDataReader reader = db.BasicQuery(sqlQuery);
					reader.Close();
					
					Mail mail = new Mail();
					
					mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["mail_sq"].ToString());
					mail.mMail_Type = jsonResult["mail_data"]["mail_type"].ToString();
					mail.mSend_Type = jsonResult["mail_data"]["send_type"].ToString();
					mail.mMail_Subject = jsonResult["mail_data"]["mail_subject"].ToString();
					mail.mMail_Content = jsonResult["mail_data"]["mail_content"].ToString();
					mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["gift_crystal"].ToString());
					mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["gift_gold"].ToString());
					mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["gift_point"].ToString());
					mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["gift_hro_sq"].ToString());
					mail.mSend_Mem_CD = jsonResult["mail_data"]["mem_cd"].ToString();
					mail.mSend_Mem_Nnm = jsonResult["mail_data"]["mem_nnm"].ToString();
					mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["mem_exp_sq"].ToString());
					mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["hro_sq"].ToString());
					mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_lv"].ToString());
					mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_exp"].ToString());
					mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["max_exp"].ToString());
					mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_skl_lv"].ToString());
					mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_cost"].ToString());
					mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_hp"].ToString());
					mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_atk"].ToString());
					mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["curr_heal"].ToString());
					// Only this single-object branch copies the ad_ stat fields into the Mail.
					mail.mLeader_Ad_HP = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["ad_hp"].ToString());
					mail.mLeader_Ad_ATK = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["ad_atk"].ToString());
					mail.mLeader_Ad_Heal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"]["ad_heal"].ToString());
					mail.mMailRead = "N";
					mail.mMailReceiveDTTM = jsonResult["mail_data"]["send_dttm"].ToString();
					
					mData_MailList.Add(mail);
				}
			}
		}
	}

	/* DB에서 메일 리스트요구*/
	public void GetMailData()
	{
		// Rebuilds mData_MailList from the local table. The list is cleared first, so afterwards
		// it holds exactly the table's rows.
		mData_MailList.Clear();

		dbAccess db = dbAccess.instance;
		string sqlQuery = "";
		
		// The GetInt32 and GetString ordinals below depend on this column order; insert any new
		// column at the end or shift every index.
		sqlQuery	= "SELECT MAIL_SQ, MAIL_TYPE, SEND_TYPE, MAIL_SUBJECT, MAIL_CONTENT, GIFT_CRYSTAL, GIFT_GOLD, GIFT_POINT, GIFT_HRO_SQ, SEND_MEM_CD, "
					+ "SEND_MEM_NNM, SEND_MEM_EXP_SQ, LDR_HRO_SQ, CURR_LV, CURR_EXP, MAX_EXP, CURR_SKL_LV, CURR_COST, CURR_HP, CURR_ATK, CURR_HEAL, AD_HP, AD_ATK, AD_HEAL, "
					+ "READ_YN, SEND_DTTM FROM TBMB_MAILBOX ";

		Debug.Log("GetMailData : " + sqlQuery);
		
		Debug.Log("GetMailData -> db connect");

		IDataReader reader = db.BasicQuery(sqlQuery);

		while(reader.Read())
		{
			Debug.Log("while (reader.Read()) {" + reader.ToString());

			Mail mail = new Mail();

			mail.mMail_SQ = reader.GetInt32(0);
			mail.mMail_Type = reader.GetString(1);
			mail.mSend_Type = reader.GetString(2);
			mail.mMail_Subject = reader.GetString(3);
			mail.mMail_Content = reader.GetString(4);
			mail.mGift_Crystal = reader.GetInt32(5);
			mail.mGift_Gold = reader.GetInt32(6);
			mail.mGift_Point = reader.GetInt32(7);
			mail.mGift_HRO_SQ = reader.GetInt32(8);
			mail.mSend_Mem_CD = reader.GetString(9);
			mail.mSend_Mem_Nnm = reader.GetString(10);
			mail.mSend_Mem_Exp_SQ = reader.GetInt32(11);
			mail.mLeader_HRO_SQ = reader.GetInt32(12);
			mail.mLeader_Curr_Lv = reader.GetInt32(13);
			mail.mLeader_Curr_Exp = reader.GetInt32(14);
			mail.mLeader_Max_Exp = reader.GetInt32(15);
			mail.mLeader_Curr_Skill_lv = reader.GetInt32(16);
			mail.mLeader_Curr_Cost = reader.GetInt32(17);
			mail.mLeader_Curr_HP = reader.GetInt32(18);
			mail.mLeader_Curr_ATK = reader.GetInt32(19);
			mail.mLeader_Curr_Heal = reader.GetInt32(20);
			// The three AD columns may be null because InsertMail does not write them; a null
			// reads as 0.
			mail.mLeader_Ad_HP = reader.IsDBNull(21) ? 0 : reader.GetInt32(21);
			mail.mLeader_Ad_ATK = reader.IsDBNull(22) ? 0 : reader.GetInt32(22);
			mail.mLeader_Ad_Heal = reader.IsDBNull(23) ? 0 : reader.GetInt32(23);
			mail.mMailRead = reader.GetString(24);
			mail.mMailReceiveDTTM = reader.GetString(25);

			mData_MailList.Add(mail);

		}
		reader.Close();
	}

	// db mail delete
	public void In_MailDelete(string mailsq)
	{
		// Deletes the given comma-separated mail numbers from the table, then removes matching
		// entries from mData_MailList. The SQL IN list is built through GetSafeIdList. In memory,
		// each entry is parsed as an int and compared with mMail_SQ, and the search stops at the
		// first match, so one entry removes at most one Mail.
		string sqlQuery = "";

		sqlQuery	= "DELETE FROM TBMB_MAILBOX WHERE MAIL_SQ IN (" + GetSafeIdList(mailsq) + ")";
		
		dbAccess db = dbAccess.instance;
		
		IDataReader reader = db.BasicQuery(sqlQuery);

		reader.Close();

		string[] mailsqstr = mailsq.Split(',');

		for ( int i = 0; i < mailsqstr.Length; i ++ )
		{
			for (int j = 0; j < mData_MailList.Count; j++)
			{
				if(((Mail)mData_MailList[j]).mMail_SQ == int.Parse(mailsqstr[i]))
				{
					mData_MailList.RemoveAt(j);

					break;
				}
			}
		}
	}

	// db mail delete ALL
	public void MailDeleteAll(string mailsq)
	{
		// Empties the whole mailbox table and the in-memory list; no WHERE clause is applied.
		string sqlQuery = "";

		sqlQuery	= "DELETE FROM TBMB_MAILBOX";

		dbAccess db = dbAccess.instance;

		IDataReader reader = db.BasicQuery(sqlQuery);
		
		reader.Close();

		mData_MailList.Clear();
	}

	private int GetNormalMailCount()
	{
		// Counts entries whose mSend_Type is anything other than "T"; GetGiftMailCount counts the
		// rest, so the two sum to mData_MailList.Count.
		int reCount = 0;
		
		for (int i = 0; i < mData_MailList.Count; i++)
		{
			if(((Mail)mData_MailList[i]).mSend_Type != "T")
				reCount++;
		}

		return reCount;
	}

	private int GetGiftMailCount()
	{
		int reCount = 0;
		
		for (int i = 0; i < mData_MailList.Count; i ++)
		{
			if(((Mail)mData_MailList[i]).mSend_Type == "T")
				reCount++;
		}

		return reCount;
	}

	public void ChangePage()
	{
		// Runs after an out-animation or directly from SeaneInOutAni and acts on mMenuName. Both
		// "title" and "gomainpage_mail" rebuild this page's title screen. The other "gomainpage_"
		// names hand over to other pages' singletons.
		if(mMenuName == "mailbox")
		{
			ShowMenu_NormalMailList();
		}
		else if(mMenuName == "giftbox")
		{
			ShowMenu_GiftMailList(false);
		}
		else if(mMenuName == "giftbox_popup")
		{
			ShowMenu_GiftMailList(true);
		}
		else if(mMenuName == "title")
		{
			ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{
			// 스페셜미션/일반미션 분기
			if( UIManager.instance.m_bCurrentSpecialMission == true )
				SpecialMissionListPanelControl.instance.ShowMission();
			else
				MissionListPanelControl.instance.ShowMission();
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if(mMenuName == "gomainpage_pvp")
		{
			Page_PvP.instance.ShowTitle();
		}
		else if(mMenuName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if(mMenuName == "gomainpage_gacha")
		{
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if(mMenuName == "gomainpage_etc")
		{
			Page_ETC.instance.ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_mail")
		{
			ShowMenu_Title();
		}		
		else if(mMenuName == "gomainpage_friend")
		{
			Page_FriendList.instance.SetMenu("title");
		}		
		
		// Cleared after the dispatch, so a later callback that checks mMenuName does not repeat
		// the switch. An unmatched name is simply cleared.
		mMenuName		= string.Empty;
	}
	
	/// <summary>
	/// Row position for the plain mail list: x 0, y = 315 - 145 * count. Row 0 sits at 315 and row
	/// 2 at 25.
	/// </summary>
	private Vector3 GetPos(int count)
	{
		int distance	= 145;
		
		Vector3 standPos	= new Vector3(0.0f, 315.0f, 0.0f);

		return new Vector3(standPos.x, standPos.y - (count * distance), 0.0f);
	}
	
	public void ShowMenu_Title()
	{
		// Rebuilds the title screen. Any earlier title and list parent are destroyed first, so
		// repeated calls do not stack objects.
		if(mObj_PageTitle != null)
			Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);

		// The title is created at x -750. The in-animation moves it to x 0 (x is 0 and x * -1 is
		// still 0), and the out-animation moves it back to -750.
		mObj_PageTitle	 = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-750.0f, 440.0f, 0.0f);
		Obj_PageTitle pageTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		// The first SetTitle argument is false here, while the list screens pass true together
		// with the Click_GoMailTitle target.
		pageTitle.SetTitle(false, CMData.instance.GetText(112), null, string.Empty, null);
		
		
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		UIPanel panel = mObjListParent.GetComponent<UIPanel>();
		// NGUI clip area centred at (0, -30), 750 wide and 830 tall.
		panel.clipRange = new Vector4(0.0f, -30.0f, 750.0f, 830.0f);
		UIDraggablePanel dragPanel = mObjListParent.GetComponent<UIDraggablePanel>();
		// Dragging is turned off because this screen holds a single button.
		dragPanel.enabled = false;

		GameObject createObj;

		createObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)));
		Obj_CommonBtn commonButton = createObj.GetComponent<Obj_CommonBtn>();
		commonButton.gameObject.transform.parent = mObjListParent.transform;
		Vector3 pos = GetPos(0);
		// The button starts at x 750, off to the right; SeaneInOutAni slides it to x 0.
		commonButton.gameObject.transform.localPosition = new Vector3(750.0f, pos.y, pos.z);
		int count = CMData.instance.mNewGiftMailCount;
		// The button label shows CMData's new gift mail count, and a click calls Click_GiftList on
		// this GameObject.
		commonButton.SettingBtnInfo(CMData.instance.GetText(91068), true, count.ToString(), false, string.Empty, gameObject, "Click_GiftList", null);
		// Registering the button in mObjList is what makes SeaneInOutAni move it.
		mObjList.Add(createObj);

		SeaneInOutAni(true, string.Empty);
	}

	private void Clik_NormalMailList()
	{
		// Slides out with "mailbox" as the target; ChangePage then calls ShowMenu_NormalMailList.
		SeaneInOutAni(false, "mailbox");
	}

	private void Click_GiftList()
	{
		// Slides out with "giftbox" as the target; ChangePage then opens the gift list in its
		// non-popup form.
		SeaneInOutAni(false, "giftbox");
	}

	private void ShowMenu_NormalMailList()
	{
		// Builds the plain mail screen with a title that returns to the mail title and a list
		// parent. CallServer_MailList then fills the list.
		if(mObj_PageTitle != null)
			Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		mObj_PageTitle	 = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-750.0f, 440.0f, -5.0f);
		Obj_PageTitle pageTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		pageTitle.SetTitle(true, CMData.instance.GetText(112), gameObject, "Click_GoMailTitle", null);
		
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		UIPanel panel = mObjListParent.GetComponent<UIPanel>();
		// Same clip area as the title screen.
		panel.clipRange = new Vector4(0.0f, -30.0f, 750.0f, 830.0f);

		CallServer_MailList();
	}
	
	/*일반우편함 호출*/
	private void CallServer_MailList()
	{
		// Tops the list up to ten from the server. With 3 mails already held it requests 7. With
		// 10 or more it sends no request and builds buttons straight from mData_MailList.
		int count = 10 - mData_MailList.Count;

		if(count > 0)
		{
			//여기시 서버호출
			Page_StandBy.instance.Show();
			if(misServerCall == true)
				return;
			// Set before the request, so further calls made before Receive_MailList runs return
			// early.
			misServerCall = true;
			ServerManager.instance.SCall_MailList(count, gameObject, "Receive_MailList");
		}
		else
		{
			//db에서 읽어 올 필요가 없다.
			Debug.Log("============================= mail obj create");
			for(int i = 0; i < mData_MailList.Count; i++)
			{
				GameObject createObj;
				
				createObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn", typeof(GameObject)));
				createObj.transform.parent = mObjListParent.transform;
				// These rows are created at x 0; the in-animation also targets x 0, so they do not
				// visibly slide.
				createObj.transform.localPosition = GetPos(i);
				Obj_MailListBtn mailbtn = createObj.GetComponent<Obj_MailListBtn>();
				// Index i links the button to both mData_MailList[i] and mObjList[i].
				mailbtn.SettingMailListButton(i, (Mail)mData_MailList[i], gameObject);
				mObjList.Add(createObj);
			}
			
			SeaneInOutAni(true, string.Empty);
		}
	}
	
	/// <summary>
	/// Callback for the mail-list request. If the list parent has already been destroyed, it only
	/// performs any pending page change. On result 1 it stores the returned mail through InsertMail
	/// and builds a button for every Mail in mData_MailList, including mail held before the call,
	/// then slides them in.
	/// </summary>
	private void Receive_MailList(string result)
	{
		misServerCall = false;
		Page_StandBy.instance.Hide();
	
		Debug.Log("===============================");
		Debug.Log("Receive_MailList : " + result);

		// mObjListParent is null here when SeanOutAniEnd ran while the request was pending;
		// building rows then would have nowhere to attach.
		if(mObjListParent == null)
		{
			if(mMenuName != string.Empty)
			{
				ChangePage();
			}
			
			return;
		}
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")
			{
				InsertMail(result);
				
				for(int i = 0; i < mData_MailList.Count; i++)
				{
					GameObject createObj;
					createObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn", typeof(GameObject)));
					createObj.transform.parent = mObjListParent.transform;
					createObj.transform.localPosition = GetPos(i);

					// Any UIPanel on the new button is removed, leaving the list parent's panel
					// with the clip range set earlier.
					if(createObj.GetComponent<UIPanel>() != null)
					{
						Destroy(createObj.GetComponent<UIPanel>());
					}
					
					Obj_MailListBtn mailbtn = createObj.GetComponent<Obj_MailListBtn>();
					mailbtn.SettingMailListButton(i, (Mail)mData_MailList[i], gameObject);
					mObjList.Add(createObj);
				}
				
				// Label text 92207 is shown only when no mail exists at all after the insert.
				if(mData_MailList.Count == 0)
				{
					MultiLanguageLabel EmptyLabel = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
					EmptyLabel.transform.parent = mObjListParent.transform;
					EmptyLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
					EmptyLabel.SetFontSize(32);
					EmptyLabel.SetText_String(CMData.instance.GetText(92207));
				}
				
				SeaneInOutAni(true, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "0")
			{
				// Result 0 starts a re-login; the mail list is not requested again afterwards.
				CallServer_ReLogin();
			}
			else if(jsonResult["result"].ToString() == "-11" || jsonResult["result"].ToString() == string.Empty)
			{
				// This popup's confirm action is StartSceneOutAni, unlike the generic error branch
				// below, which only closes.
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "StartSceneOutAni", string.Empty, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				//여기에 에러메시지
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			// An empty response shows a retry or cancel popup; retry calls CallServer_MailList
			// again, which re-evaluates how many mails to request.
			mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_MailList", "Click_ClosePopup");
		}
	}

	/*토큰 키값 재요청 함수*/
	private void CallServer_ReLogin()
	{
		// Not gated by misServerCall. Page_StandBy is shown and a lite login is requested with
		// Receive_ReLogin as the callback.
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
	}
	
	//토큰 키값 재요청 결과
	private void Receive_ReLogin()
	{
		// Runs after the re-login call without looking at any result and always shows the text
		// 92062 popup; the request that returned result 0 is not repeated.
		Page_StandBy.instance.Hide();
		
		//여기에 에러메시지
		mObj_WaitingPopup_ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
	}

	/*일반우편을 읽는다.*/
	private void MailRead(GameObject obj)
	{
		// Records the button's index in mReserve_ObjListIndex and opens the mail popup with the
		// button's contents, with no callback target.
		Obj_MailListBtn mailparam = obj.GetComponent<Obj_MailListBtn>();

		int mailsq = mailparam.GetMailSQ();
		string mailtype = mailparam.GetMailType();
		string mailsendtype = mailparam.GetMailSendType();
		mReserve_ObjListIndex = mailparam.GetBtnIndex();
		string mailsubject = mailparam.GetMailContents();

		Debug.Log("mail contents : " + mailsubject);

		mObj_MailPopup.ShowMailReadPopup(mailparam.GetMailContents(), null, string.Empty, null);
	}

	/*일반우편을 삭제한다.*/
	private void MailDelete(GameObject obj)
	{
		// Stores the mail number and button index, then asks yes or no. Yes calls
		// CallServer_MailDelete, which reads the stored values.
		Obj_MailListBtn mailparam = obj.GetComponent<Obj_MailListBtn>();

		mReserve_DeleteMailsq = mailparam.GetMailSQ().ToString();
		mReserve_ObjListIndex = mailparam.GetBtnIndex();

		mObj_ConfirmPopup_yesno.ShowPopup(CMData.instance.GetText(92206), gameObject, "CallServer_MailDelete", "Click_ClosePopup", string.Empty, string.Empty, string.Empty);
	}

	private void CallServer_MailDelete()
	{
		// A request already in flight makes this a no-op, and the stored mail number stays as set.
		if(misServerCall == true)
			return;
		
		misServerCall = true;
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_MailDelete(mReserve_DeleteMailsq, gameObject, "Receive_MailDelete");
	}

	private void Receive_MailDelete(string result)
	{
		// Callback for the delete request. On success the local copy is updated, the button is
		// destroyed, and the remaining rows are renumbered.
		misServerCall = false;
		Page_StandBy.instance.Hide();
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")
			{
				// The table row and memory entry are removed before InsertMail, so mail returned
				// in this response is appended after the deletion.
				In_MailDelete(mReserve_DeleteMailsq);
				InsertMail(result);

				// The button at the stored index is destroyed and removed from mObjList; the index
				// stays valid only while no other change has reordered the list.
				Destroy(((GameObject)mObjList[mReserve_ObjListIndex]).gameObject);
				mObjList.RemoveAt(mReserve_ObjListIndex);
				
				// Closes the gap. Deleting index 1 of 4 moves the old rows 2 and 3 to GetPos(1)
				// and GetPos(2) and renumbers them 1 and 2, keeping button index equal to list
				// position.
				for (int i = 0; i < mObjList.Count; i++)
				{
					Obj_MailListBtn mailbtnPram = ((GameObject)mObjList[i]).GetComponent<Obj_MailListBtn>();
					((GameObject)mObjList[i]).gameObject.transform.localPosition = GetPos(i);
					mailbtnPram.ChangeIndex(i);
				}

				if(mData_MailList.Count == 0)
				{
					// An emptied list triggers a fresh fetch; with zero mails held,
					// CallServer_MailList asks for 10.
					CallServer_MailList();
				}
			}
			else if(jsonResult["result"].ToString() == "0")
			{
				CallServer_ReLogin();
			}
			else if(jsonResult["result"].ToString() == "-11" || jsonResult["result"].ToString() == string.Empty)
			{
				// Here the -11 or empty branch only closes the popup, while the list and gift
				// callbacks route it to StartSceneOutAni.
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				//여기에 에러메시지
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			//여기에 에러메시지
			mObj_WaitingPopup_ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
		}
	}

	public void ShowMenu_GiftMailList(bool popup)
	{
		// Builds the gift screen. With popup true, the title is scaled to zero so it is not
		// visible, and the close button calls Click_GiftPopupClose instead of returning to the
		// mail title.
		if(mObj_PageTitle != null)
			Destroy(mObj_PageTitle);
		
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		mObj_PageTitle	 = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-750.0f, 440.0f, -5.0f);
		Obj_PageTitle pageTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		pageTitle.SetTitle(true, CMData.instance.GetText(91068), gameObject, "Click_GoMailTitle", null);
		
		if(popup == true)
		{
			// A zero scale keeps the title object present, so SeaneInOutAni still animates it and
			// fires its end callbacks.
			mObj_PageTitle.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		}
		
		mObjListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObjListParent.transform.parent = gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		UIPanel panel = mObjListParent.GetComponent<UIPanel>();
		// A smaller clip area than the plain list: centred at (0, -19), 750 wide and 560 tall, to
		// fit inside the gift background.
		panel.clipRange = new Vector4(0.0f, -19.0f, 750.0f, 560.0f);
		
		mimg_GiftListBG = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/pGiftMailPopup", typeof(GameObject)));
		mimg_GiftListBG.transform.parent = gameObject.transform;
		// z 10 puts the background behind the list rows at z 1.
		mimg_GiftListBG.transform.localPosition = new Vector3(0.0f, 0.0f, 10.0f);

		// All Receive
		Controller_Button allReceiveBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		
		allReceiveBtn.transform.parent = mimg_GiftListBG.transform;
		allReceiveBtn.transform.localPosition = new Vector3(-132.0f, -351.0f, -10.0f);
		allReceiveBtn.SetLabelFontSize(40);
		allReceiveBtn.SetButtonInfo(CMData.instance.GetText(91067), 260f, 92f, false, "popup_btn_on", "popup_btn_over", "popup_btn_over", true);
		// All-receive calls Click_GiftAllReceive, which collects every listed gift.
		allReceiveBtn.SetButtonFunction(gameObject, "Click_GiftAllReceive", string.Empty, string.Empty, string.Empty);

		// Close
		Controller_Button closeBtn = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
		
		closeBtn.transform.parent = mimg_GiftListBG.transform;
		closeBtn.transform.localPosition = new Vector3(127.0f, -351.0f, -10.0f);
		closeBtn.SetLabelFontSize(40);
		closeBtn.SetButtonInfo(CMData.instance.GetText(91005), 260f, 92f, false, "popup_btn_on", "popup_btn_over", "popup_btn_over", true);

		if(popup == true)
		{
			closeBtn.SetButtonFunction(gameObject, "Click_GiftPopupClose", string.Empty, string.Empty, string.Empty);			
		}
		else
		{
			closeBtn.SetButtonFunction(gameObject, "Click_GoMailTitle", string.Empty, string.Empty, string.Empty);
		}

		// The gift list is always fetched from the server; gifts are not kept in the local table.
		CallServer_GiftList();
	}
	
	private void CallServer_GiftList()
	{
		// A request already in flight makes this a no-op.
		if(misServerCall == true)
			return;
		
		misServerCall = true;
		Page_StandBy.instance.Show();
		// The first argument is sent as 0 for every gift list request.
		ServerManager.instance.SCall_GiftMailList(0, gameObject, "Receive_GiftList");
	}
	
	private void Receive_GiftList(string result)
	{
		// Callback for the gift list. Gift mail is not written to the table or to mData_MailList;
		// each button is built straight from the JSON. Buttons slide in only when at least one
		// gift exists.
		misServerCall = false;
		Page_StandBy.instance.Hide();
		
		Debug.Log("===============================");
		Debug.Log("Receive_GiftList : " + result);
		
		if(mObjListParent == null)
		{
			if(mMenuName != string.Empty)
			{
				ChangePage();
			}
			
			return;
		}
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")
			{
				// An empty mail_data array shows the empty-list label; no slide-in runs in that
				// case.
				if(jsonResult["mail_data"].Count == 0)
				{
					MultiLanguageLabel EmptyLabel = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
					EmptyLabel.transform.parent = mObjListParent.transform;
					EmptyLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
					EmptyLabel.SetFontSize(32);
					EmptyLabel.SetText_String(CMData.instance.GetText(92207));
				}
				else
				{

					for(int i = 0; i < jsonResult["mail_data"].Count; i++)
					{
						Mail mail = new Mail();
						
						mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mail_sq"].ToString());
						mail.mMail_Type = jsonResult["mail_data"][i]["mail_type"].ToString();
						mail.mSend_Type = jsonResult["mail_data"][i]["send_type"].ToString();
						mail.mMail_Subject = jsonResult["mail_data"][i]["mail_subject"].ToString();
						mail.mMail_Content = jsonResult["mail_data"][i]["mail_content"].ToString();
						mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_crystal"].ToString());
						mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_gold"].ToString());
						mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_point"].ToString());
						mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_hro_sq"].ToString());
						mail.mSend_Mem_CD = jsonResult["mail_data"][i]["mem_cd"].ToString();
						mail.mSend_Mem_Nnm = jsonResult["mail_data"][i]["mem_nnm"].ToString();
						mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mem_exp_sq"].ToString());
						mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["hro_sq"].ToString());
						mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_lv"].ToString());
						mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_exp"].ToString());
						mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["max_exp"].ToString());
						mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_skl_lv"].ToString());
						mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_cost"].ToString());
						mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_hp"].ToString());
						mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_atk"].ToString());
						mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_heal"].ToString());
						mail.mMailRead = "N";
						mail.mMailReceiveDTTM = jsonResult["mail_data"][i]["send_dttm"].ToString();
						
						
						GameObject createObj;
						createObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn", typeof(GameObject)));
						createObj.transform.parent = mObjListParent.transform;
						// Gift rows start at x 750 and use 138 spacing from y 188, not GetPos: row
						// 0 is at 188, row 1 at 50, row 2 at -88.
						createObj.transform.localPosition = new Vector3(750.0f, 188.0f - (i * 138), 1.0f);
						Obj_MailListBtn mailbtn = createObj.GetComponent<Obj_MailListBtn>();
						// Only the button keeps this Mail; it is not added to any list here.
						mailbtn.SettingMailListButton(i, mail, gameObject);

						if(createObj.GetComponent<UIPanel>() != null)
						{
							Destroy(createObj.GetComponent<UIPanel>());
						}
						
						mObjList.Add(createObj);
					}
						
					SeaneInOutAni(true, string.Empty);
				}
			}
			else if(jsonResult["result"].ToString() == "0")
			{
				CallServer_ReLogin();
			}
			else if(jsonResult["result"].ToString() == "-11" || jsonResult["result"].ToString() == string.Empty)
			{
				// The -11 or empty branch confirms into StartSceneOutAni, as in Receive_MailList.
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "StartSceneOutAni", string.Empty, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				//여기에 에러메시지
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			// Retry calls the gift list call again.
			mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_GiftList", "Click_ClosePopup");
		}
	}

	/*선물함을 받는다.*/
	private void TakeGift(GameObject obj)
	{
		// Stores the gift's mail number and button index and requests the gift at once, with no
		// confirmation step.
		Obj_MailListBtn mailparam = obj.GetComponent<Obj_MailListBtn>();
		
		int mailsq = mailparam.GetMailSQ();
		string mailtype = mailparam.GetMailType();
		string mailsendtype = mailparam.GetMailSendType();
		string mailsubject = mailparam.GetMailContents();
		
		Debug.Log("mail contents : " + mailsubject);
		
		// CallServer_GiftReceiveOne reads this stored value, so it must be set before the call.
		mReserve_DeleteMailsq = mailsq.ToString();
		mReserve_ObjListIndex = mailparam.GetBtnIndex();

		CallServer_GiftReceiveOne();
	}
	
	/// <summary>
	/// Skipped while misServerCall is set; the stored values then stay for a later attempt.
	/// </summary>
	private void CallServer_GiftReceiveOne()
	{
		if(misServerCall == true)
			return;
		
		misServerCall = true;
		Page_StandBy.instance.Show();
		// SReceive_GiftReceiveOne is named here as the callback.
		ServerManager.instance.SCall_TakeGiftOne(mReserve_DeleteMailsq, gameObject, "SReceive_GiftReceiveOne");
	}
	
	private void SReceive_GiftReceiveOne(string result)
	{
		// Callback for taking one gift. On success it applies the rewards to the inventory and
		// member values, removes the button, and then updates the main-screen counters.
		misServerCall = false;
		Page_StandBy.instance.Hide();
		
		Debug.Log("===============================");
		Debug.Log("Receive_GiftList : " + result);
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")
			{
				// InsertHero receives the whole response text and reads any hero data from it.
				InventoryManager.instance.InsertHero(result);
				
				// Gold, crystal and honor totals are replaced with the server's rmem_data values
				// rather than adjusted locally.
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["mem_gold"].ToString()));
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["mem_crystal"].ToString()));
				CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["honor_point"].ToString()));

				// The taken gift's button is removed by its stored index.
				Destroy(((GameObject)mObjList[mReserve_ObjListIndex]).gameObject);
				mObjList.RemoveAt(mReserve_ObjListIndex);
				
				for (int i = 0; i < mObjList.Count; i++)
				{
					Obj_MailListBtn mailbtnPram = ((GameObject)mObjList[i]).GetComponent<Obj_MailListBtn>();
					((GameObject)mObjList[i]).gameObject.transform.localPosition = new Vector3(0.0f, 188.0f - (i * 138), 1.0f);
					mailbtnPram.ChangeIndex(i);
				}

				// The server's mail_msg text is shown in the mail popup, with Click_ClosePopup as
				// its action.
				mObj_MailPopup.ShowMailReadPopup(jsonResult["mail_msg"].ToString(), gameObject, "Click_ClosePopup", null);
				
				// The new gift and friend request counts come from t_mail_cnt and f_mail_cnt;
				// Refresh_MainBtnInfo then redraws the main buttons with them.
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jsonResult["t_mail_cnt"].ToString().Trim());
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jsonResult["f_mail_cnt"].ToString().Trim());
				
				PageManager.instance.Refresh_MainBtnInfo();
				
			}
			else if(jsonResult["result"].ToString() == "0")
			{
				CallServer_ReLogin();
			}
			else if(jsonResult["result"].ToString() == "-11" || jsonResult["result"].ToString() == string.Empty)
			{
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "StartSceneOutAni", string.Empty, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				//여기에 에러메시지
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			//여기에 에러메시지
			mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_MailList", "Click_ClosePopup");
		}
	}

	private void Click_GiftAllReceive()
	{
		// Builds "12,15,20," from every listed button and then drops the last comma. With no
		// buttons the string stays empty and no request is sent.
		mReserve_DeleteMailsq = "";
		
		for (int i = 0; i < mObjList.Count; i++)
		{
			Obj_MailListBtn mailparam = ((GameObject)mObjList[i]).GetComponent<Obj_MailListBtn>();
			
			mReserve_DeleteMailsq = mReserve_DeleteMailsq + mailparam.GetMailSQ() + ",";
		}
		
		// Zero buttons, including the empty-list case, end here before any request.
		if(mReserve_DeleteMailsq.Length == 0)
			return;

		// Removes the trailing comma: "12,15," becomes "12,15".
		mReserve_DeleteMailsq = mReserve_DeleteMailsq.Substring(0, mReserve_DeleteMailsq.Length - 1);
		
		Debug.Log("gift all receive mailsq : " + mReserve_DeleteMailsq);
		
		CallServer_GiftAllReceive();
	}

	private void CallServer_GiftAllReceive()
	{
		// Skipped while misServerCall is set.
		if(misServerCall == true)
			return;
		
		misServerCall = true;
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_TakeGift(mReserve_DeleteMailsq, gameObject, "SReceive_GiftAllReceive");
	}

	private void SReceive_GiftAllReceive(string result)
	{
		// Callback for receiving all gifts. It first checks that the list parent still exists. On
		// success it replaces every button with the mail_data returned, updates the counts and
		// totals, and shows the server message.
		misServerCall = false;
		Page_StandBy.instance.Hide();
		
		Debug.Log("===============================");
		Debug.Log("Receive_GiftList : " + result);
		
		if(mObjListParent == null)
		{
			if(mMenuName != string.Empty)
			{
				ChangePage();
			}
			
			return;
		}
		
		if(result != string.Empty)
		{
			JsonData jsonResult = JsonMapper.ToObject(result);
			
			if(jsonResult["result"].ToString() == "1")
			{
				// Every current button is destroyed before the list is rebuilt from the response.
				for (int i = 0; i < mObjList.Count; i++)
				{
					Destroy(((GameObject)mObjList[i]).gameObject);
				}
				
				mObjList.Clear();
				
				// A plain text search; when mail_data is absent the list is left with no buttons
				// and no empty-list label.
				if(result.IndexOf("mail_data") >= 0)
				{
					if(jsonResult["mail_data"].Count == 0)
					{
						MultiLanguageLabel EmptyLabel = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
						EmptyLabel.transform.parent = mObjListParent.transform;
						EmptyLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
						EmptyLabel.SetFontSize(32);
						EmptyLabel.SetText_String(CMData.instance.GetText(92207));
					}
					else
					{
						for(int i = 0; i < jsonResult["mail_data"].Count; i++)
						{
							Mail mail = new Mail();
							
							mail.mMail_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mail_sq"].ToString());
							mail.mMail_Type = jsonResult["mail_data"][i]["mail_type"].ToString();
							mail.mSend_Type = jsonResult["mail_data"][i]["send_type"].ToString();
							mail.mMail_Subject = jsonResult["mail_data"][i]["mail_subject"].ToString();
							mail.mMail_Content = jsonResult["mail_data"][i]["mail_content"].ToString();
							mail.mGift_Crystal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_crystal"].ToString());
							mail.mGift_Gold = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_gold"].ToString());
							mail.mGift_Point = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_point"].ToString());
							mail.mGift_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["gift_hro_sq"].ToString());
							mail.mSend_Mem_CD = jsonResult["mail_data"][i]["mem_cd"].ToString();
							mail.mSend_Mem_Nnm = jsonResult["mail_data"][i]["mem_nnm"].ToString();
							mail.mSend_Mem_Exp_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["mem_exp_sq"].ToString());
							mail.mLeader_HRO_SQ = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["hro_sq"].ToString());
							mail.mLeader_Curr_Lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_lv"].ToString());
							mail.mLeader_Curr_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_exp"].ToString());
							mail.mLeader_Max_Exp = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["max_exp"].ToString());
							mail.mLeader_Curr_Skill_lv = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_skl_lv"].ToString());
							mail.mLeader_Curr_Cost = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_cost"].ToString());
							mail.mLeader_Curr_HP = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_hp"].ToString());
							mail.mLeader_Curr_ATK = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_atk"].ToString());
							mail.mLeader_Curr_Heal = CMFunction.GetJsonStringToInt(jsonResult["mail_data"][i]["curr_heal"].ToString());
							mail.mMailRead = "N";
							mail.mMailReceiveDTTM = jsonResult["mail_data"][i]["send_dttm"].ToString();
							
							
							GameObject createObj;
							createObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_MailBox/Obj_MailListbtn", typeof(GameObject)));
							createObj.transform.parent = mObjListParent.transform;
							// The new rows use the same 750 start and 138 spacing as
							// Receive_GiftList.
							createObj.transform.localPosition = new Vector3(750.0f, 188.0f - (i * 138), 1.0f);
							Obj_MailListBtn mailbtn = createObj.GetComponent<Obj_MailListBtn>();
							mailbtn.SettingMailListButton(i, mail, gameObject);
							mObjList.Add(createObj);
						}

						// Slides in only when rows were built.
						SeaneInOutAni(true, string.Empty);
					}
				}
				
				// The counters and main buttons are refreshed before the popup and the reward
				// updates below; this order does not depend on whether mail_data was present.
				CMData.instance.mNewGiftMailCount = CMFunction.GetJsonStringToInt(jsonResult["t_mail_cnt"].ToString().Trim());
				CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(jsonResult["f_mail_cnt"].ToString().Trim());
				
				PageManager.instance.Refresh_MainBtnInfo();
				
				mObj_MailPopup.ShowMailReadPopup(jsonResult["mail_msg"].ToString(), gameObject, "Click_ClosePopup", null);
				
				
				// Heroes and the three member totals are applied from the same response, as in the
				// single-gift callback.
				InventoryManager.instance.InsertHero(result);
				
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["mem_gold"].ToString()));
				CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["mem_crystal"].ToString()));
				CMData.instance.UpdateMember_intValue("HONOR_POINT", CMFunction.GetJsonStringToInt(jsonResult["rmem_data"]["honor_point"].ToString()));
			}
			else if(jsonResult["result"].ToString() == "0")
			{
				CallServer_ReLogin();
			}
			else if(jsonResult["result"].ToString() == "-11" || jsonResult["result"].ToString() == string.Empty)
			{
				// The -11 or empty branch confirms into StartSceneOutAni here as well.
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "StartSceneOutAni", string.Empty, string.Empty);
			}
			else if(jsonResult["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jsonResult["msg"].ToString().Trim());
			}
			else
			{
				//여기에 에러메시지
				mObj_WaitingPopup_ok.ShowPopup(jsonResult["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "Click_ClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			//여기에 에러메시지
			mObj_ErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_MailList", "Click_ClosePopup");
		}
	}

	private void Click_GiftPopupClose()
	{
		// Slides out with an empty target, so SeanOutAniEnd tears the screen down and ChangePage
		// is not called.
		SeaneInOutAni(false, string.Empty);
	}
	
	private void Click_GoMailTitle()
	{
		// Slides out, and ChangePage then rebuilds the mail title screen.
		SeaneInOutAni(false, "title");
	}

	public void SeaneInOutAni(bool isIn, string pagename)
	{
		// Target x for the list rows: 0 when sliding in, 750 when sliding out. The title goes to
		// the negated value, 0 or -750.
		float x = 0f;
		if(isIn == false)
			x = 750.0f;

		mIsAni = true;

		// Stored before any tween starts, so the end callback or the branch below can read it.
		mMenuName = pagename;
		
		// With no title there is nothing to animate, and a set target goes straight to ChangePage.
		// With an empty target nothing happens here.
		if(mObj_PageTitle == null)
		{
			if(mMenuName != string.Empty)
			{
				ChangePage();
			}
		}
		else
		{
			// Each row takes 0.2 s with a delay of 0.1 s per position, giving 0, 0.1 and 0.2 s for
			// three rows. Each row keeps its own y and z, and the tweens ignore the time scale.
			for(int i = 0; i < mObjList.Count; i++)
				iTween.MoveTo((GameObject)mObjList[i], iTween.Hash("islocal", true, "position", new Vector3(x, ((GameObject)mObjList[i]).transform.localPosition.y, ((GameObject)mObjList[i]).transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "delay", i * 0.1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
			// Only the title's tween has an oncomplete, so SeanInAniEnd or SeanOutAniEnd fires
			// once, 0.2 s after the start.
			if(isIn == true)
				iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(x * (-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject));
			else
				iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(x * (-1), mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanOutAniEnd", "oncompletetarget", gameObject));
		}
	}

	private void SeanInAniEnd()
	{
		// The in-animation ends with nothing torn down.
		mIsAni = false;
	}
	
	private void SeanOutAniEnd()
	{
		// Tears down the title, the list parent and the gift background, then opens the stored
		// target screen if there is one.
		mIsAni = false;
		Destroy(mObj_PageTitle);
		// Set to null explicitly, so SeaneInOutAni's null check sees the title as gone within this
		// same frame.
		mObj_PageTitle = null;
		if(mObjListParent != null)
			Destroy(mObjListParent);
		
		// The buttons are children of the list parent and go with it; this step drops their
		// references.
		mObjList.Clear();

		// The gift background exists only after a gift screen was shown; on other screens this is
		// null and skipped.
		if(mimg_GiftListBG != null)
			Destroy(mimg_GiftListBG);
		
		// This is the second half of a screen change, where the target stored by SeaneInOutAni is
		// opened.
		if(mMenuName != string.Empty)
		{
			ChangePage();
		}
	}
	
	/// <summary>
	/// Empty; popups get its name as their close or cancel action, so choosing that button has no
	/// further effect on this page.
	/// </summary>
	private void Click_ClosePopup() {	}
}

/*
 * Keeps in-memory tables of missions, quests, stages and the player's own mission and quest
 * records, and answers lookups with linear scans that return the first match or a fallback value.
 * InsertMyMissionQuestInfo parses a JSON payload, hands each player record to dbAccess, then
 * empties the mission and quest tables and calls dbAccess for both lists. The Get...List methods
 * copy filtered missions or quests into a caller's list. The Set...Count methods count with the
 * same filters to size the two panel controls that SettGameObject locates in the scene.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class MissionQuestManager : MonoBehaviour {
	/// <summary>
	/// Master mission table; it is private, so outside code reaches it only through GetMissionList,
	/// GetMission, AddMission and the filtered list methods.
	/// </summary>
	private List<MissionClass>		m_listMissionList = new List<MissionClass>();
	public	List<QuestClass>		m_listQuest = new List<QuestClass>();
	public	List<StageClass>		m_listStage = new List<StageClass>();
	public	List<MyMissionClass>	m_listMyMission = new List<MyMissionClass>();
	public	List<MyQuestClass>		m_listMyQuest = new List<MyQuestClass>();
	public	List<EventMissionClass>	m_listEventMission = new List<EventMissionClass>();
	public	List<SpecialMissionClass>	m_listSpecialMission = new List<SpecialMissionClass>();
	
	public static MissionQuestManager s_instance = null;
	
	public static MissionQuestManager instance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(MissionQuestManager)) as MissionQuestManager;
				if(s_instance == null)
				{
					Debug.Log("Fail to get MissionQuestManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	void Awake() 
	{
		// Keeps the manager and its tables alive across scene loads.
		DontDestroyOnLoad (this);
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public List<QuestClass> GetQuestList()
	{
		return m_listQuest;
	}
	
	public List<MissionClass> GetMissionList()
	{
		return m_listMissionList;
	}
	
	public void ClearMyMissionList()
	{
		m_listMyMission.Clear ();
	}

	public void ClearMyQuestList()
	{
		m_listMyQuest.Clear ();
	}

	public void ClearEventMission()
	{
		m_listEventMission.Clear ();
	}

	public void AddEventMission(EventMissionClass eventmission)
	{
			m_listEventMission.Add( eventmission);
	}

	/// <summary>
	/// Returns the first event mission whose m_nMisSQ matches, or null when none does; later
	/// entries with the same number are never returned.
	/// </summary>
	public EventMissionClass GetEventMission(int nMissionSQ)
	{
		for ( int i = 0; i < m_listEventMission.Count; ++i)
		{
			if ( m_listEventMission[i].m_nMisSQ == nMissionSQ)
				return m_listEventMission[i];
		}
		return null;
	}
	
	public void ClearSpecialMission()
	{
		m_listSpecialMission.Clear ();
	}
	
	public void AddSpecialMission(SpecialMissionClass specialmission)
	{
		m_listSpecialMission.Add( specialmission);
	}
	
	public SpecialMissionClass GetSPMission(int nMissionSQ)
	{
		for ( int i = 0; i < m_listSpecialMission.Count; ++i)
		{
			if ( m_listSpecialMission[i].m_nMisSQ == nMissionSQ)
				return m_listSpecialMission[i];
		}
		return null;
	}
	
	public void AddMyMissionList(MyMissionClass mMission)
	{
		m_listMyMission.Add (mMission);
	}

	public void AddMyQuestList(MyQuestClass mQuest)
	{
		m_listMyQuest.Add (mQuest);
	}

	/// <summary>
	/// Collects every quest of the mission in table order and returns the last one. If quests A, B
	/// and C of mission 7 were added in that order, the result is C. Returns null when the table is
	/// empty or no quest belongs to the mission.
	/// </summary>
	public QuestClass GetMyLastQuest(int nSelectMission)
	{
		List<QuestClass> ListMyLastQuest = new List<QuestClass>();
		ListMyLastQuest.Clear ();
		
		if ( m_listQuest.Count > 0)
		{
			for ( int i = 0; i < m_listQuest.Count; i ++)
			{
				if ( nSelectMission == m_listQuest[i].m_nMIS_SQ)
				{
					ListMyLastQuest.Add(m_listQuest[i]);
				}
			}
			if ( ListMyLastQuest.Count > 0)
			{
				return ListMyLastQuest[ListMyLastQuest.Count - 1];
			}
		}
		return null;
	}
	
	public MyMissionClass GetMyMission(int nMissionSQ)
	{
		for ( int i = 0; i < m_listMyMission.Count; ++i)
		{
			if ( m_listMyMission[i].m_nMIS_SQ == nMissionSQ)
				return m_listMyMission[i];
		}
		return null;
	}
	
	public MyQuestClass GetMyQuest(int nQuestSQ)
	{
		for ( int i = 0; i < m_listMyQuest.Count; ++i)
		{
			if ( m_listMyQuest[i].m_nQST_SQ == nQuestSQ)
				return m_listMyQuest[i];
		}
		return null;
	}
	
	/// <summary>
	/// Counts the player's quest records for the mission whose state is exactly "CLR"; other
	/// states, or records of other missions, add nothing, and an empty table gives 0.
	/// </summary>
	public int GetClearQuestCount(int nMissionSQ)
	{
		int nClearQuestCount = 0;
		
		for ( int i = 0; i < m_listMyQuest.Count; ++i)
		{
			if ( m_listMyQuest[i].m_nMIS_SQ == nMissionSQ)
			{
				if ( m_listMyQuest[i].m_sState == "CLR")
					nClearQuestCount ++;
			}
		}
		return nClearQuestCount;
	}
	
	public void ClearStageList()
	{
		m_listStage.Clear ();
	}
	
	public MissionClass GetMission(int nSQ)
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_nMIS_SQ == nSQ)
				return m_listMissionList[i];
		}
		return null;
	}

	public QuestClass GetQuest(int nSQ)
	{
		for ( int i = 0; i < m_listQuest.Count; ++i)
		{
			if ( m_listQuest[i].m_nQST_SQ == nSQ)
				return m_listQuest[i];
		}
		return null;
	}
	
	/// <summary>
	/// Scratch counter for SetMissionCount; it is reset to 0 at the end of that call.
	/// </summary>
	public int m_nMissionCount;
	public MissionListPanelControl MissionListControl;
	/// <summary>
	/// Appends to the caller's list without clearing it: every open normal mission whose number is
	/// no higher than the player's mission rank. It then sorts the whole list by descending number.
	/// With rank 5, missions numbered 3, 5 and 6 yield 5, 3.
	/// </summary>
	public void GetNormalMissionList(List<MissionClass> MissionList)
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "N" && CMData.instance.mPlayerMissionRank >= m_listMissionList[i].m_nMIS_NO)
			{
				MissionList.Add(m_listMissionList[i]);
			}
		}

		MissionList.Sort(SortMissionList);
	}
	
	public int m_nSpecialMissionCount;
	public SpecialMissionListPanelControl SpecialMissionListControl;
	/// <summary>
	/// Same as the normal list but for type S missions, with no rank check, also sorted highest
	/// number first.
	/// </summary>
	public void GetSpecialMissionList(List<MissionClass> MissionList)
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "S")
			{
				MissionList.Add(m_listMissionList[i]);
			}
		}
		MissionList.Sort(SortMissionList);
	}

	/// <summary>
	/// Counts with the same filter as GetNormalMissionList, so the panel gets one dummy entry per
	/// listed mission, then chains into the special count. MissionListControl and
	/// SpecialMissionListControl must already be assigned, for example by SettGameObject.
	/// </summary>
	public void SetMissionCount()
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "N" && CMData.instance.mPlayerMissionRank >= m_listMissionList[i].m_nMIS_NO)
			{
				m_nMissionCount ++;
			}
		}
		MissionListControl.CreateDummyList(m_nMissionCount);
		
		// Reset so the next call counts from zero instead of adding to the previous total.
		m_nMissionCount = 0;
		
		SetSpecialMissionCount ();
	}
	
	public void SetSpecialMissionCount()
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "S")
			{
				m_nSpecialMissionCount ++;
			}
		}
		SpecialMissionListControl.CreateDummyList(m_nSpecialMissionCount);
		
		m_nSpecialMissionCount = 0;
	}

	public void AddMissionDummy()
	{
		MissionListControl.AddDummy ();
	}
	
	/// <summary>
	/// Comparison for List.Sort that orders missions by m_nMIS_NO from highest to lowest. Comparing
	/// 4 with 2 returns -1, so 4 comes first. Equal numbers return 0, and List.Sort does not keep
	/// their original order.
	/// </summary>
	int SortMissionList(MissionClass m1, MissionClass m2)
	{
		MissionClass mis1 = (MissionClass)m1;
		MissionClass mis2 = (MissionClass)m2;
		
		if ( mis1.m_nMIS_NO > mis2.m_nMIS_NO)
			return - 1;
		else if ( mis1.m_nMIS_NO < mis2.m_nMIS_NO)
			return 1;
		else
			return 0;
	}

	/// <summary>
	/// Collects open tutorial missions in table order; unlike the other two lists, this one is not
	/// sorted.
	/// </summary>
	public void GetTutorialMissionList(List<MissionClass> MissionList)
	{
		for ( int i = 0; i < m_listMissionList.Count; ++i)
		{
			if ( m_listMissionList[i].m_sIsOpen == "Y" && m_listMissionList[i].m_sType == "T")
			{
				MissionList.Add(m_listMissionList[i]);
			}
		}
	}
	
	public void AddMission(MissionClass mission)
	{
		m_listMissionList.Add(mission);
	}

	public void AddQuest(QuestClass quest)
	{
		m_listQuest.Add (quest);
	}
	
	public void AddStage(StageClass stage)
	{
		m_listStage.Add (stage);
	}

	/// <summary>
	/// Returns the kill gold of the first stage with this number, or 0 when the stage is not in the
	/// table, so a missing stage looks the same as one that awards no gold.
	/// </summary>
	public int GetKillGold(int nStage)
	{
		for ( int i = 0; i < m_listStage.Count; ++i)
		{
			if ( m_listStage[i].m_nStageNB == nStage)
			{
				return m_listStage[i].m_nKillGold;
			}
		}
		return 0;
	}
	
	public int GetDropGold(int nStage)
	{
		for ( int i = 0; i < m_listStage.Count; ++i)
		{
			if ( m_listStage[i].m_nStageNB == nStage)
			{
				return m_listStage[i].m_nDropGold;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Adds open quests of the given mission sequence whose required rank the player's quest rank
	/// meets. It then sorts them by quest number, highest first.
	/// </summary>
	public void GetQuestSetting(List<QuestClass> listQuest, int nMissionNum)
	{
		for ( int i = 0; i < m_listQuest.Count; ++ i)
		{
			if ( m_listQuest[i].m_nMIS_SQ == nMissionNum 
			    	&& m_listQuest[i].m_sQST_OPEN_YN == "Y" 
				    && CMData.instance.mPlayerQuestRank >= m_listQuest[i].m_nQST_RANK)
			{
				listQuest.Add (m_listQuest[i]);
			}
		}
		listQuest.Sort(SortQuestList);
	}
	
	int SortQuestList(QuestClass q1, QuestClass q2)
	{
		QuestClass quest1 = (QuestClass)q1;
		QuestClass quest2 = (QuestClass)q2;
		
		if ( quest1.m_nQST_NO > quest2.m_nQST_NO)
			return - 1;
		else if ( quest1.m_nQST_NO < quest2.m_nQST_NO)
			return 1;
		else
			return 0;
	}
	
	/// <summary>
	/// Returns -1 for an unknown quest sequence, so 0 means a known quest with no stages.
	/// </summary>
	public int GetStageCount(int nQuestNum)
	{
		for ( int i = 0; i < m_listQuest.Count; ++i)
		{
			if ( m_listQuest[i].m_nQST_SQ == nQuestNum)
			{
				return m_listQuest[i].m_nStageCount;
			}
		}
		
		return -1;
	}
	
	/// <summary>
	/// A stage counts as a boss stage when its m_sBoss text is anything other than "0", including
	/// an empty string.
	/// </summary>
	public bool CheckBoss(int nStageNo)
	{
		for ( int i = 0; i < m_listStage.Count; ++i)
		{
			if ( m_listStage[i].m_nStageNB == nStageNo && m_listStage[i].m_sBoss != "0" )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Takes the first boss stage in table order and passes its stage number to EnemyManager;
	/// returns null when no stage is marked.
	/// </summary>
	public HeroClass GetBoss()
	{
		for ( int i = 0; i < m_listStage.Count; ++i)
		{
			if ( m_listStage[i].m_sBoss != "0" )
			{
				return EnemyManager.instance.GetBoss(m_listStage[i].m_nStageNB);
			}
		}
		return null;
	}
	
	/// <summary>
	/// Expects an object with "mis_data" and "qst_data" arrays. Sequence fields are converted
	/// through CMFunction.GetJsonStringToInt, the rest are copied as strings, and each record is
	/// then passed to dbAccess.
	/// </summary>
	public void InsertMyMissionQuestInfo(string data)
	{
		dbAccess dba = dbAccess.instance;

		JsonData jdata = JsonMapper.ToObject (data);

		for(int i = 0 ; i < jdata["mis_data"].Count; i++)
		{
			MyMissionClass mymission = new MyMissionClass ();
			mymission.m_nMIS_SQ = CMFunction.GetJsonStringToInt(jdata["mis_data"][i]["mis_sq"].ToString());
			mymission.m_sState = jdata["mis_data"][i]["mis_state"].ToString();
			mymission.mis_start_dttm = jdata["mis_data"][i]["mis_start_dttm"].ToString();
			mymission.mis_clear_dttm = jdata["mis_data"][i]["mis_clear_dttm"].ToString();
			mymission.ins_dttm = jdata["mis_data"][i]["ins_dttm"].ToString();
			mymission.upt_dttm = jdata["mis_data"][i]["upt_dttm"].ToString();
			
			dba.InsertEmainLoginMyMission(mymission);

		}
		
		for(int i = 0 ; i < jdata["qst_data"].Count; i++)
		{
			MyQuestClass myquest = new MyQuestClass ();
			myquest.m_nMIS_SQ = CMFunction.GetJsonStringToInt(jdata["qst_data"][i]["mis_sq"].ToString());
			myquest.m_nQST_SQ = CMFunction.GetJsonStringToInt(jdata["qst_data"][i]["qst_sq"].ToString());
			myquest.m_sState = jdata["qst_data"][i]["qst_state"].ToString();
			myquest.qst_start_dttm = jdata["qst_data"][i]["qst_start_dttm"].ToString();
			myquest.qst_clear_dttm = jdata["qst_data"][i]["qst_clear_dttm"].ToString();
			myquest.ins_dttm = jdata["qst_data"][i]["ins_dttm"].ToString();
			myquest.upt_dttm = jdata["qst_data"][i]["upt_dttm"].ToString();
			
			dba.InsertEmainLoginMyQuest(myquest);
		}
		
		// Entries loaded before this call are dropped before GetMissionList and GetQuestList run.
		m_listMissionList.Clear ();
		m_listQuest.Clear ();
		
		dba.GetMissionList ();
		dba.GetQuestList ();

	}

	/// <summary>
	/// Maps a quest sequence to its quest number, giving 0 when the sequence is unknown.
	/// </summary>
	public int GetQuestNo(int nSQ)
	{
		for ( int i = 0; i < m_listQuest.Count; ++i)
		{
			if ( m_listQuest[i].m_nQST_SQ == nSQ)
				return m_listQuest[i].m_nQST_NO;
		}
		return 0;
	}

	/// <summary>
	/// Assigns each panel reference only while it is still null, by finding the named scene object
	/// and taking its component; references set earlier are kept.
	/// </summary>
	public void SettGameObject()
	{
		if ( MissionListControl == null)
		{
			GameObject MissionList = GameObject.Find("1.Mission-List");
			MissionListControl = MissionList.GetComponent("MissionListPanelControl") as MissionListPanelControl;
			
		}
		
		if ( SpecialMissionListControl == null)
		{
			GameObject SpecialMissionList = GameObject.Find("1.Mission-List-Special");
			SpecialMissionListControl = SpecialMissionList.GetComponent("SpecialMissionListPanelControl") as SpecialMissionListPanelControl;
			
		}
	}
}

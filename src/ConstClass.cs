using UnityEngine;

public class MissionClass
	{
    	public int m_nMIS_SQ;			//미션일련번호
        public int m_nMIS_NO;			//미션번호
        public int m_nNameSQ;			//미션명 문자열일련
        public string m_sType;			//미션타입;0:일반미션,1:이벤트,2:특수미션,3:2nd미션,4:3rd미션,9:완료미션
        public int m_nQuestCount;		//퀘스트갯수
        public string m_sIsOpen;
        public int m_nBonusGold;		//완료시 보상골드기본
        public int m_nBonusCrystal;		//완료시 보상크리스탈기본
        public int m_nUseMana;			//마나사용량
        /// <summary>
        /// A value of 0 means the mission ends after a single run instead of repeating.
        /// </summary>
        public int m_nRule;				//기타조건 (자동완료 1loop,10, 반복회차단위해 nRule=0일경우 1회 종료)
        public bool m_bFirstEnter;		//첫입장 Check
        public System.DateTime m_DEventStartDate;
        public System.DateTime m_DEventEndDate;
        public string m_sMissionTagID;

    	public MissionClass()
    		{}
    	
    	public void SetMission( MissionClass mission )
    	{
    		// Copies every field, including the event window, first-enter flag and tag id, so the
    		// target becomes a full duplicate of the source. A null source throws before any field
    		// is written.
    		this.m_nMIS_SQ		= mission.m_nMIS_SQ;	
    		this.m_nMIS_NO		= mission.m_nMIS_NO;
    		this.m_nNameSQ		= mission.m_nNameSQ;	
    		this.m_sType		= mission.m_sType;	
    		this.m_nQuestCount 	= mission.m_nQuestCount;	
    		this.m_sIsOpen 		= mission.m_sIsOpen;	
    		this.m_nBonusGold	= mission.m_nBonusGold;	
    		this.m_nBonusCrystal= mission.m_nBonusCrystal;	
    		this.m_nUseMana		= mission.m_nUseMana;	
    		this.m_nRule		= mission.m_nRule;	
            this.m_DEventStartDate = mission.m_DEventStartDate;
            this.m_DEventEndDate = mission.m_DEventEndDate;
            this.m_bFirstEnter = mission.m_bFirstEnter;
            this.m_sMissionTagID = mission.m_sMissionTagID;
    	}
	
    	/// <summary>
    	/// Resets for reuse but leaves m_nMIS_NO, m_sIsOpen, the event dates and m_sMissionTagID
    	/// untouched. Callers that reuse an instance keep those old values unless they set them
    	/// again.
    	/// </summary>
    	public void InitMission()
    	{
    		this.m_nMIS_SQ	    = 0;	
    		this.m_nNameSQ		= 0;	
    		this.m_sType		= string.Empty;	
    		this.m_nQuestCount	= 0;	
    		this.m_nBonusGold	= 0;	
    		this.m_nBonusCrystal= 0;	
    		this.m_nUseMana		= 0;	
    		this.m_nRule		= 0;	
    		// A reset mission counts as not yet entered, so m_bFirstEnter goes back to true rather
    		// than false.
    		this.m_bFirstEnter	= true;	
    	}
    	
    	/// <summary>
    	/// Test fill as a type "1" mission with one quest, no rewards or mana cost, and already
    	/// entered.
    	/// </summary>
    	public void TestSet1()
    	{
    		this.m_nMIS_SQ	    = 1;	
    		this.m_nNameSQ		= 0;	
    		this.m_sType		= "1";	
    		this.m_nQuestCount	= 1;	
    		this.m_nBonusGold	= 0;	
    		this.m_nBonusCrystal= 0;	
    		this.m_nUseMana		= 0;	
    		this.m_nRule		= 0;	
			this.m_bFirstEnter	= false;
    	}
    		
	}
	
	
	

public class QuestClass
	{
    	public int m_nQST_SQ;			//퀘스트일련
    	public int m_nMIS_SQ;			//미션일련
    	public int m_nQST_NO;			//퀘스트번호
    	public int m_nNameSQ;			//퀘스트명 문자열일련
    	public string m_sType;			//퀘스트타입;A:일반.S:혼돈
    	public string m_sRule;			//클리어조건;Stage Clear 시 퀘스트 클리어
    	public int m_nUseMana;			//마나사용량
		public int m_nQST_RANK;			//퀘스트랭킹
    	public int m_nStageCount;       //스테이지 갯수
        public int m_nBonusCrystal;    //완료 보상 크리스탈 기본
        public int m_nBonusGold;       //완료 보상 골드 기본
        public int m_nREWRD_EXP;       //완료 보상 경험치 
        public int m_nHS_REWRD_POINT;  //완료 보상 하임스톤 기본
        public string m_sQST_OPEN_YN;  // queset Open 여부

    	public QuestClass()
    		{}
    	
    	/// <summary>
    	/// Copies only the sequence, name, type, rule, mana and gold/crystal bonuses and stage
    	/// count. m_nMIS_SQ, m_nQST_NO, rank, exp, heimstone reward and the open flag keep the
    	/// target's old values.
    	/// </summary>
    	public void SetQuest( QuestClass quest )
    	{
    		this.m_nQST_SQ = quest.m_nQST_SQ;				
    		this.m_nNameSQ = quest.m_nNameSQ;					
    		this.m_sType = quest.m_sType;						
    		this.m_sRule =  quest.m_sRule;						
    		this.m_nUseMana = quest.m_nUseMana;					
    		this.m_nBonusGold = quest.m_nBonusGold;				
    		this.m_nBonusCrystal = quest.m_nBonusCrystal;
    	    this.m_nStageCount = quest.m_nStageCount;		
    	}
    	
    	/// <summary>
    	/// Test fill with 3 stages, matching the three StageClass test fills.
    	/// </summary>
    	public void test1()
    	{
    		this.m_nQST_SQ = 1;				
    		this.m_nNameSQ = 0;					
    		this.m_sType = "1";						
    		this.m_sRule =  "1";						
    		this.m_nUseMana = 1;					
    		this.m_nBonusGold = 1;				
    		this.m_nBonusCrystal = 1;
    	    this.m_nStageCount = 3;
    	}
	}
	
	
	
public class StageClass
	{
    	public int m_nSTG_SQ;			//스테이지일련
    	public int m_nMIS_SQ;
    	public int m_nQST_SQ;
    	public int m_nStageNB;			//스테이지순번 - 스테이지의배경및 이동방식이달라짐.
        public string m_sBoss;			//boss등장여부 Y/N - 보스시에남은적표시제외
        /// <summary>
        /// When this is 0, no enemy appears and the stage goes straight to rewards.
        /// </summary>
        public int m_nAppearEnemy;		//등장몬스터수, 0이면 등장없이 보상처리.- 총하나의미션마다 유닛이최대4개
        public int m_nDropGold;			//골드획득보상량
    	public int m_nKillGold;			//킬별 골드 획득 보상량
        public string m_sStageBG;		//stage시작시띄울flash
        
    	public StageClass()
    		{}
    	
    	/// <summary>
    	/// Copies only stage order, boss flag and enemy count. Sequence ids, gold rewards and the
    	/// background keep the target's old values.
    	/// </summary>
    	public void SetStage( StageClass stage )
    	{
    		this.m_nStageNB		= stage.m_nStageNB;	
    		this.m_sBoss 		= stage.m_sBoss;	
    		this.m_nAppearEnemy 	= stage.m_nAppearEnemy;	
    	}
    	
    	/// <summary>
    	/// Test fill for the first of three stages: 5 enemies and no boss.
    	/// </summary>
    	public void test1()
    	{
    		this.m_nStageNB		= 1;	
    		this.m_sBoss 		= "N";	
    		this.m_nAppearEnemy 	= 5;	
    	}    	
    	
    	public void test2()
    	{
    		this.m_nStageNB		= 2;	
    		this.m_sBoss 		= "N";	
    		this.m_nAppearEnemy 	= 3;	
    	}

    	/// <summary>
    	/// The last test stage is the boss stage, with a single enemy and boss set to "Y".
    	/// </summary>
    	public void test3()
    	{
    		this.m_nStageNB		= 3;	
    		this.m_sBoss 		= "Y";	
    		this.m_nAppearEnemy 	= 1;	
    	}
    	
	}	
	
	
public class MyMissionClass
	{
		public int m_nMIS_SQ;		//미션일련
		/// <summary>
		/// The state is stored as a string digit, so comparisons must use "1"/"2" and not ints.
		/// </summary>
		public string m_sState;		//state: 0.상태없음(여기선표시x), 1.진행중, 2.완료
		public string mis_start_dttm;//시작일시
		public string mis_clear_dttm;//성공일시
		public string ins_dttm;		//등록일시
    	public string upt_dttm;		//변경일시
    	
    	public MyMissionClass()
    		{}
    	
    	
	}
	
	public class MyQuestClass
	{
		public int m_nMIS_SQ;		//미션일련
		public int m_nQST_SQ;		//퀘스트일련
		public string m_sState;		//state:  0.결과표시(진행도,보상등)-없을시미실행(done표시않함-bar가안참), 1.진행중, 2.완료
		public string qst_start_dttm;//시작일시 - 시작버튼을누르는순간
		public string qst_clear_dttm;//성공일시 - 성공버튼을누르는순간
		public string ins_dttm;		//등록일시
    	public string upt_dttm;		//변경일시
    	
    	public MyQuestClass()
    		{}
	}
	
	public class SpecialMissionClass
	{
		/// <summary>
		/// Times are kept as strings in the format they arrive in. Parse them before comparing.
		/// </summary>
		public string m_sCurrTime;	//현재시각
		public int m_nMisSQ;		//미션일련
		public string m_sOpenTime;		//미션입장시각
		public string m_sCloseTime;		//미션입장제한시각
		/// <summary>
		/// The same remaining time is kept both as a number and as the string m_sRemain_cd.
		/// </summary>
		public int m_nRemain_time;	//미션입력잔여시간
		public string m_sRemain_cd;	//미션입력잔여시간
		
		public SpecialMissionClass() {}
	}
	
	public class EventMissionClass
	{
		public int m_nMisSQ;		//미션일련
		public int m_nEvt_nm_sq;
		public int m_nEvt_Crystal;  //크리스탈 보상률
        public int m_nEvt_Gold;     //골드 보상률
        public int m_nEnterMana;    //마나사용
        public int m_nEvt_gold_rate; //마나 비례 획득 골드 비율
        public int m_nEvt_exp_rate;  //마나 비례 획득 경험치 비율
        public int m_nEvt_drop_rate; //마나 비례 드랍률 비율
        public string m_sRule;       //조건
        /// <summary>
        /// Holds the same remaining time that m_sRemain_cd stores as text.
        /// </summary>
        public int m_nRemain_time;  //종료까지 남은시간
        public string m_sEndTime;     //이벤트 종료 시간
        public string m_sRemain_cd;  //종료까지 남은시간

		public EventMissionClass()
		{}
	}

/*
 * Runs the battle side of a puzzle-driven dungeon in Unity. It builds party buttons and enemies
 * for each stage, and turns the bubble bursts the puzzle reports (EndBubbleMove, BubbleBurst,
 * EndBubbleBurst) into pending attack per hero. It then plays out hero attacks, damage over time,
 * enemy strikes and buff attacks before handing control back to the puzzle. Progress is a state
 * machine in mDStatus that Update polls every frame; timed steps are chained through
 * SetNextWorkReserve, which parks the machine in WAIT and later calls a method by name through
 * SendMessage. Enemy objects and party buttons are named by spawn index and party slot, and most
 * methods parse those names back into indices into EnemyListOBJ and listParty. PVP mode swaps the
 * enemy list for one PvPEnemyControl, the DungeonRaid flag swaps mg_puzzle_cross for
 * Puzzle_DungeonRaid, and StartDungeon restores a saved run from SaveLoadManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Pairs an attribute number (m_nAtt) with a count. CalMyArmyBBangTuigiSBubble matches m_nAtt
/// against GameManager.GetIntAtt of a hero's attribute letter, and ReadyGame empties the
/// m_SbubbleList that holds these entries at the start of every turn.
/// </summary>
public struct SBubbleList
{
  public int m_nAtt;
  public int m_nCount;
}

//---class--------------------------------------------------
public class mg_dungeon : MonoBehaviour {
  /// <summary>
  /// Phases of one battle, stored in mDStatus through SetStatus. Update has per-frame work only for
  /// CREATEENEMY, READY, RT_BBANGTUIGI, RT_MYARMYATTACK, RT_ENEMYATTACK, BUFFATTACK and
  /// RT_GAME_END_EFFECT. The other values only mark where the flow stands while it waits on a
  /// reserved call, the puzzle or another object. Every SetNextWorkReserve call sets WAIT.
  /// </summary>
  public enum DSTATUS
  {
    INIT=0,         // 초기화
    SHOWSTAGEINFO,  // 스테이지 정보 보여주기
    CREATEENEMY,    // 적 생성하기
    READY,          // 준비상태
    WAIT,           // 알림 처리 대기
    BREAKEPUZZLE,   // 퍼즐 깨기
    RT_BBANGTUIGI,  // 빵 터지기 에니매이션
    RT_MYARMYATTACK, // 우리편 공격
    RT_DIEENEMYCLEAR,// 우리편 공격후 죽은 적 분류
    RT_ENEMYATTACK, //  적편 공격
    ROUNDOFFTURN,   // 공격 턴 마감 작업
    BUFFATTACK,   // 버프 공격
    RT_NEXTSTAGE,   // 다음 스테이지 처리

    RT_GAME_END_EFFECT, // 게임 종료 이펙트 돌리기

    RT_GAME_END_EXIT 
  }

  /// <summary>
  /// Tick length of Ani_DamageBBangtuigi. The first 0.5 s tick applies the combo multiplier and the
  /// second ends the phase, so RT_BBANGTUIGI lasts about one second.
  /// </summary>
  private const float mDefaultBBangTuigiTime= 0.5f;
  private const int MaxAllAttackCount = 6;

  /// <summary>
  /// Background pieces animated by PlayDungeonCamPlay and retextured by SettingBackground; both
  /// leave them alone while mBGTest_light is unassigned. mBGTest_scale must carry its own
  /// TweenColor, which is fetched with GetComponent on every stage start.
  /// </summary>
  public GameObject mBGTest;
  public TweenColor mBGTest_light;
  public UISprite mBGTest_original;
  public UISprite mBGTest_scale;

  /// <summary>
  /// Atlas pool for SettingBackground, which points both background sprites at one of these
  /// according to the map's attribute letter.
  /// </summary>
  public UIAtlas mBGAtlas_B; // 배경 대체
  public UIAtlas mBGAtlas_R; // 배경 대체
  public UIAtlas mBGAtlas_G; // 배경 대체
  public UIAtlas mBGAtlas_V; // 배경 대체
  public UIAtlas mBGAtlas_Y; // 배경 대체

  /// <summary>
  /// Current phase. Update tests it in independent if blocks in a fixed order, so a method that
  /// changes the phase inside one block can let a later block run in the same frame. For example,
  /// the last enemy spawn in CREATEENEMY sets READY, and the READY input block runs before the
  /// frame ends.
  /// </summary>
  public  mg_dungeon.DSTATUS  mDStatus = mg_dungeon.DSTATUS.INIT;

  // 다음 업무 시간 대기에 사용
  private float     mNowBBangTuigiTime;
  private float     mEnemyPosGap = 200.0f;
  /// <summary>
  /// Queue of combo text objects; DeleteBBangTuigiText removes them oldest first.
  /// </summary>
  private ArrayList mBBangTuigiText = new ArrayList();
  /// <summary>
  /// Number of bursts in the current puzzle move. BubbleBurst increments it; EndBubbleMove,
  /// StartEnemyAttack, CheckNextStage and init reset it. It picks the combo sound and text, scales
  /// attack and heal in CalMyArmyBBangTuigiDamage, and is the combo count LS14 reads in
  /// GetLeaderSkillAtt.
  /// </summary>
  private int       mBBangTuigiCount = 0;

  /// <summary>
  /// One-based stage counter. init sets it to 1 or to the saved stage, CheckNextStage increments
  /// it, and a value above m_nMaxStage means the last stage has been cleared.
  /// </summary>
  private int       mNowStageNum;

  public Twinkle_Txt mTxtNowStage;

  // 아군 공격 순서에 정보
  private	List<PartyPlayerControl> PartyListOBJ = new List<PartyPlayerControl>();	//파티에 오브젝트 리스트
  /// <summary>
  /// Horizontal step between party buttons in CreateMyArmy; from slot 4 onward each step is 20
  /// wider. With PartyBTNPos.x at 0 the six slots sit at 0, 116, 232, 348, 464 and 600.
  /// </summary>
  private float	SpaceBTNWidth = 116.0f;
  /// <summary>
  /// Local position of the first party button under PlayerArea; every button shares its y.
  /// </summary>
  public Vector3 PartyBTNPos = new Vector3(0,180,1);

  /// <summary>
  /// Tick timer shared by RT_MYARMYATTACK (0.1 s, set in StartMyArmyAttack) and BUFFATTACK (0.2 s,
  /// set in CheckEndGame). Each phase resets it on entry, and only one phase is active at a time.
  /// </summary>
  private float mMaxMyArmyAttackTimeGap;
  private float mNowMyArmyAttackTimeGap;

  //적 생성 시간 
  private float mMaxEnemyCreateTime;
  /// <summary>
  /// Accumulates time in CREATEENEMY; one enemy is spawned each time it reaches mMaxEnemyCreateTime
  /// (0.1 s from StartEnemyCreate).
  /// </summary>
  private float mNowEnemyCreateTime;

  /// <summary>
  /// Gap between enemy strikes in RT_ENEMYATTACK, 0.5 s from StartEnemyAttack. CallAttackToMyArmy
  /// sets the current value to the maximum to skip the wait for an enemy that has nothing to strike
  /// with.
  /// </summary>
  private float mMaxEnemyAttackTimeGap;
  private float mNowEnemyAttackTimeGap;

  private int   mMyArmyMaxCommonHP;
  private int   mMyArmyNowCommonHP;

  private int mGetMoney = 0;

  /// <summary>
  /// One pending delayed call. SetNextWorkReserve fills these fields, Update counts
  /// mNowNextWorkTime up to mMaxNextWorkTime, and ApplyNextWork clears them before sending. A
  /// second reservation made before the first fires replaces it.
  /// </summary>
  private bool       mNextWorkReserve = false;
  private float      mMaxNextWorkTime = 0;
  private float      mNowNextWorkTime = 0;
  private string     mNextWorkFunctionName;
  private object     mNextWorkFunctionData;

  /// <summary>
  /// Prefab cloned for every projectile: hero-to-enemy hits, enemy-to-player hits, burst-to-hero
  /// balls and hero-to-player balls.
  /// </summary>
  public battle_MoveBomb   mBaseBombPrefab;
  public Twinkle_Txt       mBaseTwinkleTxtPrifab;
  /// <summary>
  /// Z plane forced onto the start and end point of every projectile and onto combo text, keeping
  /// all effects at one depth.
  /// </summary>
  public float             mBaseEffectObjectPos_Z = -100.0f;

  private	List<MissionClass>		listMissionList = new List<MissionClass>();		//미션리스트	
  /// <summary>
  /// Spawned enemies in spawn order. Each object's name is its spawn index as a string, and code
  /// throughout parses the name and also uses it as a list position. Both agree while the list is
  /// filled in index order, as CallCreateEnemy_one and LoadEnemy do.
  /// </summary>
  private	List<EnemyControl>		EnemyListOBJ = new List<EnemyControl>();		//적리스트
  /// <summary>
  /// Hero data by party slot, from PartyManager. Slot 0 supplies m_classLeaderSkill and slot 5
  /// supplies m_classMercSkill. Empty slots have m_nMyHeroSQ 0 and get no button.
  /// </summary>
  private	List<HeroClass>			listParty = new List<HeroClass>();				//파티리스트
  public	GameObject				mainMenu;
  /// <summary>
  /// Player side of the battle: health, heals, hit handling and the positions that hero projectiles
  /// start from.
  /// </summary>
  public      PlayerAreaControl PlayerArea;					//플레이어 영역

	/// <summary>
	/// Stage count of the selected quest, set in init for non-PVP runs only.
	/// </summary>
	private int 					m_nMaxStage;					//최대 스테이지 수	
  /// <summary>
  /// Running x offset for the next enemy in CallCreateEnemy_one, reset to 0 by StartEnemyCreate.
  /// </summary>
  private float                 m_EnemyfWidth;					//적의 폭
  /// <summary>
  /// Enemies created so far in this stage; it is also the name given to the next one. SetEnemyInfo
  /// resets it.
  /// </summary>
  private int                   m_nEnemyListCount;				//적들의 수

  public EnemyControl           EnemyOBJ;						//적 오브젝트 프리팹
  public GameObject             EnemyAreaOBJ;					//적의 구역

  public PartyPlayerControl  PartyPlayerPrefabs;				//파티 원들의 프리팹
  
  /// <summary>
  /// Index into EnemyAttackList of the next enemy to strike; Update advances it after each
  /// CallAttackToMyArmy call.
  /// </summary>
  private int 					m_nEnemyAttackCount = 0;		//적 공격 수
  /// <summary>
  /// Party totals from PartyManager, set once per run in SetCommonMyArmyInfo; m_nPlayerRecup is the
  /// base for heal-bubble amounts in CalTotalHeal.
  /// </summary>
  private int						m_nPlayerDef = 0;				//적들의 공격에 대한 방어량
  private int 					m_nPlayerRecup = 0;				//방어량에 의한 회복량
  /// <summary>
  /// Set on the first damaging enemy strike of a round and cleared by CalEnemyAttackDamage.
  /// </summary>
  private bool 				    m_bStartEnemyAttack = false;	//적이 공격하는가?
  /// <summary>
  /// Living enemies whose turn countdown reached zero this round, rebuilt by CalEnemyAttackDamage;
  /// Update walks it one entry per 0.5 s tick.
  /// </summary>
  private List<EnemyControl> 	EnemyAttackList = new List<EnemyControl>();	//적 공격 리스트

  private int 					m_nMissionNum = 0;				//미션 수
  private int						m_nQuestNum = 0;				//퀘스트 수

  /// <summary>
  /// Heal gathered from heal bubbles during this move. CalMyArmyBBangTuigiDamage scales it by the
  /// combo and adds skill heals, and CallAttackToEnemy applies it once and zeroes it. EndBubbleMove
  /// resets it.
  /// </summary>
  private int						m_nFinalRecup = 0;				//최종 회복량
  public MenuAreaControl	MenuAreaCon;

  /// <summary>
  /// Gold won this run. It is shown on both money labels and restored from a save.
  /// </summary>
  public int m_nGetMoney;
  /// <summary>
  /// Drop material count, raised by one per SetGetRune call.
  /// </summary>
  public int m_nGetRune = 0;

  public GameObject DungeonCam;
  public tk2dSprite DropItemOBJ;

  public Transform EnemyPos;

  /// <summary>
  /// Timer for the two two-second phases of RT_GAME_END_EFFECT; loading a CLR save presets it to 2
  /// so the first wait is skipped.
  /// </summary>
  private float m_fGameEndTime = 0.0f;
  /// <summary>
  /// Set when a stage is cleared. Update waits one second, then builds the next stage's enemies and
  /// runs StageSetting.
  /// </summary>
  private bool m_bStageEnd = false;
  private float m_fStageEndTime = 0.0f;

  /// <summary>
  /// Set when the player runs out of health. Update then runs the PVP loss path or the two-phase
  /// game-over screen; the click branch and CallAttackToMyArmy also check it.
  /// </summary>
  public bool    m_bGameOver = false;
  /// <summary>
  /// Name index of the enemy the player targeted, or -1 for automatic targeting. It is cleared when
  /// that enemy dies or is clicked again.
  /// </summary>
  private int 	m_nSelectEnemy = -1;

  /// <summary>
  /// Tracks whether m_nSelectEnemy is set; passed to SetTarget to draw or clear the marker.
  /// </summary>
  private bool	m_bSelectEnemy = false;
  private bool	m_bComboEnd = false;

  public GameObject GameOverOBJ;
  public GameObject StageClearOBJ;

  /// <summary>
  /// Time in the game-over sequence: two seconds until the game-over screen, then four more until
  /// the continue menu.
  /// </summary>
  private float m_fGameOverTermTime = 0;
  /// <summary>
  /// True in the second game-over phase, after GameOverOBJ is shown.
  /// </summary>
  private bool m_bPlayGameOverAni = false;

  /// <summary>
  /// Switches RT_GAME_END_EFFECT from its first phase (show the clear screen) to its second (exit).
  /// </summary>
  private bool m_bPlayStageClearAni = false;

  /// <summary>
  /// While true, Update launches a burst of fireworks every 0.5 s; init and DungeonAllReset turn it
  /// off.
  /// </summary>
  private bool m_bStartFireWork = false;
  private float m_fFireWorkTermTime;
  public FireWorkControl FireWorkAOBJ;

  public GameObject BossStageAni;

  /// <summary>
  /// Leader skills read in SetArmyInfo from party slots 0 and 5; many steps of the battle switch on
  /// their m_sSkillType code.
  /// </summary>
  private SkillClass m_classLeaderSkill;
  private SkillClass m_classMercSkill;

  /// <summary>
  /// True while a skill info panel opened by a party button press is shown; the next mouse release
  /// hides it.
  /// </summary>
  private bool m_nShowSkillInfo;
  /// <summary>
  /// Set by StartSkill; Update consumes it by calling UseSkill for m_SelectHero.
  /// </summary>
  private bool m_bUseSkillEffect = false;

  /// <summary>
  /// Index of the next attack buff applied in BUFFATTACK.
  /// </summary>
  private int m_nBuffAttackCount;

  /// <summary>
  /// Buffs on the player side. They are loaded from saves, filled by AddBuff in UseSkill and aged
  /// by CheckDeleteBuffList in EndTurn.
  /// </summary>
  public List<BuffDebuffClass> m_PlayerBuffList = new List<BuffDebuffClass>();

	//index, count
  private List<SBubbleList>  m_SbubbleList = new List<SBubbleList>();

  /// <summary>
  /// Reset in ReadyGame together with the bubble list.
  /// </summary>
  private int m_nSBubbleBBungCount;

  /// <summary>
  /// Alternates on each Ani_DamageBBangtuigi tick: false means the next tick applies the combo
  /// multiplier, true means it ends the phase.
  /// </summary>
  private bool m_bBBangTuigiEnd;

  /// <summary>
  /// Set when a skill is auto-used from a party button; it blocks further presses until the mouse
  /// is released.
  /// </summary>
  private bool m_bUseSkill;

  /// <summary>
  /// Hero whose skill UseSkill applies when m_bUseSkillEffect is handled.
  /// </summary>
  private HeroClass m_SelectHero = new HeroClass();

  public tk2dAnimatedSprite DungeonCamEffect;

  /// <summary>
  /// Fever state, restored from a save and switched off at the start of each enemy phase. While it
  /// is on, SetAttack and SetPVPAttack use m_nFeverAtt as the attacker's attribute.
  /// </summary>
  public bool m_bFeverMode;

  public int m_nFeverAtt;

  /// <summary>
  /// True from UseSkillEffect until m_fSkillActiveTimeLimit has passed. It blocks party button
  /// presses, and when it ends progress is saved and the puzzle's alpha is restored.
  /// </summary>
  public bool m_bSkillActive;
  private float m_fSkillActiveTime;
  private float m_fSkillActiveTimeLimit = 1.5f;

  /// <summary>
  /// Combo banners spawned by CreateBBangTuigiText at exactly 3, 6, 9 and 12 bursts.
  /// </summary>
  public GameObject mTxtComboEffect_Good;
  public GameObject mTxtComboEffect_Greate;
  public GameObject mTxtComboEffect_Perfect;
  public GameObject mTxtComboEffect_Excellent;

  /// <summary>
  /// Drops StageSetting expects this stage; Update waits until this many registered items report
  /// m_bDroped before moving to the next stage.
  /// </summary>
  private int m_nItemDropCount;
  /// <summary>
  /// Set by CheckEnemyAllDie once every enemy is dead; Update then waits for the drops and a short
  /// delay before calling CheckNextStage.
  /// </summary>
  private bool m_bCheckNext;

  /// <summary>
  /// Drop boxes registered through AddDropItem; cleared when they are hidden or destroyed.
  /// </summary>
  private List<RuneBoxControl> DropItemList = new List<RuneBoxControl>();

  /// <summary>
  /// Delay between the drops landing and CheckNextStage.
  /// </summary>
  private float m_fEnemyDieDelayTime;
  private float m_fEnemyDieDelayTimeLimit = 0.5f;

  /// <summary>
  /// Both lists are emptied by init.
  /// </summary>
  private ArrayList mGetItem = new ArrayList();
  private ArrayList mReserveItem = new ArrayList();

  /// <summary>
  /// Grade of the hit being sent: SetAttack and SetPVPAttack set 0, skill paths set 1 or 2, and
  /// reflected hits set 1.
  /// </summary>
  public int m_nSkillAttackGrade;

  /// <summary>
  /// Start value for the lowest-HP searches in TargetToEnemy and SettingAttack; any living enemy
  /// with less current HP replaces it.
  /// </summary>
  public long CheckMaxHp = 9000000000000000000L;

  /// <summary>
  /// Shake targets. ShakeScreen looks up the CameraShake component on MainCamShake, which init
  /// fills from the object named UICamera when the field is unassigned.
  /// </summary>
  public GameObject MainCamShake;
  public CameraShake DungeonCamShake;

  public CameraShake GameUIShake;

  /// <summary>
  /// Limits ShakeScreen to one shake per UseSkill call.
  /// </summary>
  private bool m_bShkeScreen;

  /// <summary>
  /// Predicted player health during enemy strikes. It is taken from PlayerArea when RT_ENEMYATTACK
  /// starts and reduced by each strike's final damage as its projectile is sent, so death is
  /// decided before the hits land.
  /// </summary>
  private int m_nCurrentPlayerHealth;

  private string m_sTextText = "";

  /// <summary>
  /// Names of the enemies that struck this round, in strike order. CheckReflectDamage uses
  /// m_nAttackEnemyCount as the cursor that picks the enemy a reflection goes back to.
  /// </summary>
  private List<int> m_nAttackEnemyList = new List<int>();

  /// <summary>
  /// Set when a save in the OVR state was loaded, so the game-over sequence does not save OVR a
  /// second time.
  /// </summary>
  public bool m_bLoadData;

  private bool m_bOnceHeal;
  private int m_nAttackEnemyCount;

  /// <summary>
  /// AT14 state. UseSkill sets it, CalMyArmyBBangTuigiDamage multiplies combo attack by
  /// m_fAT14TurnPassVal, and CallAttackToEnemy or a move with no combo clears it.
  /// </summary>
  public bool m_bAT14TurnPass;
  public float m_fAT14TurnPassVal;

  /// <summary>
  /// AT17 state. UseSkill sets it, and CalMyArmyDamage multiplies bubble attack for heroes matching
  /// m_nAT17TurnAttOpt (5 means every hero). EndBBangTuigi or a move with no combo clears it.
  /// </summary>
  public bool m_bAT17TurnAtt;
  public int m_nAT17TurnAttOpt;
  public float m_fAT17TurnAttVal;

  public GameObject LoadScreen;			//로딩화면

  //PVP Enemy
  public PvPEnemyControl	PVPEnemyOBJ;
  /// <summary>
  /// Instance cloned from PVPEnemyOBJ by SetPVPEnemyInfo; every PVP path uses it in place of
  /// EnemyListOBJ.
  /// </summary>
  private PvPEnemyControl m_PvPEnemy;

  /// <summary>
  /// Predicted PVP enemy HP. StartMyArmyAttack seeds it, and each PVP hit subtracts from it,
  /// setting m_PvPEnemy.m_bDie as soon as it reaches zero or below.
  /// </summary>
  int	m_nPvPEnemyPreHP;

  //WinLose
  [HideInInspector]public bool	m_bPVPWinLose;
  public Obj_Popup		Popup_PvPWinLose;

  /// <summary>
  /// VS sprite shown by PlayPVPVS and destroyed one second later by DeleteVS.
  /// </summary>
  public GameObject PVPVSSpr;

  //Instance
  private static mg_dungeon s_instance = null;
  //---static-----------------------------------------------
  public static mg_dungeon instance
  {
    get
    {
      // Finds the scene's mg_dungeon on first use and caches it; returns null while none exists.
      if( null == s_instance)
      {
        s_instance = FindObjectOfType(typeof(mg_dungeon)) as mg_dungeon;
      }
      return s_instance;
    }
  }

  public int nPlayerRecup 	
  {
    get { return m_nPlayerRecup; }		
  }

  public int NowStageNum
  {
    get { return mNowStageNum; }
  }

  public int MaxStageNum
  {
    get { return m_nMaxStage; }
  }

  /// <summary>
  /// Returns the live list itself, not a copy, so callers see and can change the current enemies.
  /// </summary>
  public List<EnemyControl> GetListEnemyOBJ()
  {
    return EnemyListOBJ;
  }

  //---void-------------------------------------------------
  private void	Start()
  {
    // Hides the boss banner and activates one of the two puzzle objects according to the
    // DungeonRaid flag, deactivating the other.
    BossStageAni.SetActiveRecursively(false);
    if(CMData.instance.mPuzzle_DungeonRaid)
    {
      Debug.Log("mg_dungeon start 111===============");
      mg_puzzle_cross.instance.gameObject.SetActiveRecursively(false);
      Puzzle_DungeonRaid.instance.gameObject.SetActiveRecursively(true);
    }
    else
    {
      mg_puzzle_cross.instance.gameObject.SetActiveRecursively(true);
      Puzzle_DungeonRaid.instance.gameObject.SetActiveRecursively(false);
    }
  }

	//---void-------------------------------------------------
	private void	Update()
	{
		// Reserved delayed call. It runs first each frame, so a called method that sets a new
		// state is handled by the state blocks below in the same frame.
		if( true == mNextWorkReserve )
		{
			this.mNowNextWorkTime += Time.deltaTime;
			if( this.mNowNextWorkTime >= this.mMaxNextWorkTime)
			{
				ApplyNextWork();
			}
		}
		
		// Spawns one enemy per 0.1 s. CallCreateEnemy_one calls ReadyGame after the last one,
		// which leaves CREATEENEMY.
		if( this.mDStatus == DSTATUS.CREATEENEMY)
		{
			this.mNowEnemyCreateTime += Time.deltaTime;
			if( this.mNowEnemyCreateTime >= this.mMaxEnemyCreateTime )
			{
				this.mNowEnemyCreateTime = 0.0f;
				this.CallCreateEnemy_one();
			}			
		}
				
		// The combo phase keeps its own timer inside Ani_DamageBBangtuigi.
		if(this.mDStatus == DSTATUS.RT_BBANGTUIGI)
		{
			Ani_DamageBBangtuigi();
    }

    // One hero attacks per 0.1 s tick; CallAttackToEnemy ends the phase through EndMyArmyAttack
    // once no hero has attack left.
    if (this.mDStatus == DSTATUS.RT_MYARMYATTACK)
		{
      this.mNowMyArmyAttackTimeGap += Time.deltaTime;
      if (this.mNowMyArmyAttackTimeGap >= this.mMaxMyArmyAttackTimeGap)
      {
        this.mNowMyArmyAttackTimeGap = 0;

        // 이런식으로 우리편 공격하기
        CallAttackToEnemy();
      }
    }

		m_sTextText = mDStatus.ToString();
    if (this.mDStatus == DSTATUS.RT_ENEMYATTACK)
		{
      this.mNowEnemyAttackTimeGap += Time.deltaTime;
      // One enemy strikes per 0.5 s tick, and only while PlayerArea.m_bHitProcessEnd is false;
      // SetStateEnemyAttack clears that flag when the phase starts.
      if (this.mNowEnemyAttackTimeGap >= this.mMaxEnemyAttackTimeGap && !PlayerArea.m_bHitProcessEnd)
      {
        this.mNowEnemyAttackTimeGap = 0;

        // 이런식으로 적편 공격하기
        CallAttackToMyArmy(m_nEnemyAttackCount);
        m_nEnemyAttackCount++;

        // In PVP the single opponent strikes once; otherwise every entry of EnemyAttackList
        // strikes in order. ROUNDOFFTURN has no block in Update; EndEnemyTurn is the public entry
        // that reserves EndEnemyAttack to continue.
        if (GameManager.instance.m_bPVPMode)
        {
          SetStatus(DSTATUS.ROUNDOFFTURN);
        }
        else if (m_nEnemyAttackCount >= EnemyAttackList.Count)
        {
          SetStatus(DSTATUS.ROUNDOFFTURN);
        }
      }
    }

    // Clear sequence. Two seconds after entry it saves the CLR state (normal dungeon outside PVP),
    // plays the clear sound, shows StageClearOBJ and starts fireworks. Two seconds later it moves
    // to RT_GAME_END_EXIT and reports the clear to GameUIManager.
    if (this.mDStatus == DSTATUS.RT_GAME_END_EFFECT)
    {
      m_fGameEndTime += Time.deltaTime;

      if (!m_bPlayStageClearAni)
      {
        if (m_fGameEndTime >= 2.0f)
        {
          if (!CMData.instance.mPuzzle_DungeonRaid)
          {
            if (!GameManager.instance.m_bPVPMode)
            {
              mg_puzzle_cross.instance.SaveGameData("CLR", false);
            }
          }

          SoundManager.instance.StopSound("GameOver");
          SoundManager.instance.PlaySound("StageClear");

          StageClearOBJ.SetActiveRecursively(true);

          m_fGameEndTime = 0.0f;
          m_bPlayStageClearAni = true;
          m_bStartFireWork = true;
        }
      }
      else
      {
        if (m_fGameEndTime >= 2.0f)
        {
          SetStatus(DSTATUS.RT_GAME_END_EXIT);
          m_fGameEndTime = 0.0f;
          m_bPlayStageClearAni = false;

          GameUIManager.instance.StageClear();
        }
      }
    }

    // Builds the next stage one second after CheckNextStage or TutoNextStage set m_bStageEnd.
    if (m_bStageEnd)
    {
      m_fStageEndTime += Time.deltaTime;

      if (m_fStageEndTime >= 1.0f)
      {
        m_bStageEnd = false;
        m_fStageEndTime = 0.0f;

        SetEnemyInfo();
        StageSetting();
      }
    }

    // A PVP loss is reported after two seconds. Otherwise the first phase, after two seconds,
    // saves OVR unless this game over came from a loaded save, shows GameOverOBJ and starts the
    // game-over sound 0.5 s later through Invoke. The second phase, four seconds after that, opens
    // the continue menu.
    if (m_bGameOver)
    {
      m_fGameOverTermTime += Time.deltaTime;

      if (GameManager.instance.m_bPVPMode)
      {
        //2초후에 죽음
        if (m_fGameOverTermTime >= 2.0f)
        {
          m_bGameOver = false;

          m_fGameOverTermTime = 0.0f;

          ResultPVP(false);
        }
      }
      else
      {
        //2초후에 죽음
        if (!m_bPlayGameOverAni)
        {
          if (m_fGameOverTermTime >= 2.0f)
          {
            if (!m_bLoadData)
            {
              if (!CMData.instance.mPuzzle_DungeonRaid)
              {
                if (!GameManager.instance.m_bPVPMode)
                {
                  mg_puzzle_cross.instance.SaveGameData("OVR", false);
                }
              }
            }

            SoundManager.instance.StopSound("GameOver");
            m_bPlayGameOverAni = true;
            m_fGameOverTermTime = 0.0f;

            GameOverOBJ.SetActiveRecursively(true);
            Invoke("PlayGameOverSound", 0.5f);
          }
        }
        else
        {
          if (m_fGameOverTermTime >= 4.0f)
          {
            m_bPlayGameOverAni = false;

            m_bGameOver = false;
            m_fGameOverTermTime = 0.0f;

            GameUIManager.instance.ShowContinueMenu();
          }
        }
      }
    }

    // Every 0.5 s spawns 2 to 5 fireworks (Random.Range with int bounds excludes the upper bound)
    // at random screen positions, each with one of four colours and destroyed after one second.
    if (m_bStartFireWork)
    {
      m_fFireWorkTermTime += Time.deltaTime;

      if (m_fFireWorkTermTime >= 0.5f)
      {
        m_fFireWorkTermTime = 0.0f;

        //폭죽 만들기
        FireWorkControl FireWorkOBJ;

        int nRampCount = UnityEngine.Random.Range(2, 6);
        for (int i = 0; i < nRampCount; ++i)
        {
          int nRandomX = UnityEngine.Random.Range(0, 2);
          float nRandomPosX = UnityEngine.Random.Range(-375.0f, 375.0f);
          float nRandomPosY = UnityEngine.Random.Range(-640.0f, 640.0f);

          FireWorkOBJ = (FireWorkControl)Instantiate(FireWorkAOBJ);
          FireWorkOBJ.transform.position = new Vector3(nRandomPosX, nRandomPosY, 20.0f);

          int nRandomColor = UnityEngine.Random.Range(0, 4);
          if (nRandomColor == 0)
            FireWorkOBJ.PlayAni("firework_B");
          else if (nRandomColor == 1)
            FireWorkOBJ.PlayAni("firework_G");
          else if (nRandomColor == 2)
            FireWorkOBJ.PlayAni("firework_R");
          else
            FireWorkOBJ.PlayAni("firework_Y");

          UnityEngine.Object.DestroyObject(FireWorkOBJ.gameObject, 1.0f);
        }
      }
    }

    // bReady stays false with the DungeonRaid puzzle, so this block handles party button presses
    // only for mg_puzzle_cross.
    bool bReady = false;
    if (!CMData.instance.mPuzzle_DungeonRaid)
    {
      bReady = mg_puzzle_cross.instance.m_bReady;
    }

    if (this.mDStatus == DSTATUS.READY && bReady && !this.m_bGameOver)
		{
			// Input is polled every frame while the button is held, not only on the press;
			// m_bUseSkill blocks a repeated auto-use until release.
			if(Input.GetMouseButton(0))
			{
				int nTutoStep = 0;

        if (!CMData.instance.mPuzzle_DungeonRaid)
        {
          nTutoStep = mg_puzzle_cross.instance.m_nTutoStep;
        }

        // Tutorial lock: in the first quest of the first mission with the tutorial option on,
        // presses are ignored until tutorial step 22, except at step 19.
        if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 && UIManager.instance.m_nSelectQuestNum == 1 && nTutoStep < 22 && nTutoStep != 19)
				{	
					return;
				}
				else
				{
          bool bClickDown = false;
          if (!CMData.instance.mPuzzle_DungeonRaid)
          {
            bClickDown = mg_puzzle_cross.instance.m_bClickDown;
          }

          // Presses count only with no popup open, no skill in use or playing, no stage transition
          // pending and no puzzle drag in progress.
          if (!GameUIManager.instance.bShowPop && !m_bUseSkill && !m_bSkillActive && 
            !m_bStageEnd && !m_bCheckNext && !bClickDown)
					{

						//사용자 클릭 했나?
						for(int i=0; i<PartyListOBJ.Count; i++)
						{							
							if(PartyListOBJ[i].m_bClick)
							{
								// Button names are party slot numbers set in CreateMyArmy, so the
								// parsed name indexes listParty.
								int nIndex = int.Parse(PartyListOBJ[i].name);

								// Skill index 0 means the hero has no active skill. That case, and
								// a skill whose counter is still below its use turn, only shows
								// the info panel.
								if(listParty[nIndex].m_nSkillIndex != 0)
								{
									if(listParty[nIndex].m_nCurrentSkillTurn >= listParty[nIndex].m_nSkillUseTurn)
									{
                    // In PVP the listed skill types cannot be cast from here and show info
                    // instead; the others either open the use prompt or, with auto skill on, fire
                    // at once.
                    if (GameManager.instance.m_bPVPMode)
                    {
                      SkillClass classSkill = SkillManager.instance.GetNormalSkill(listParty[nIndex].m_nSkillIndex);

                      if (classSkill != null)
                      {
                        if (classSkill.m_sSkillType == "AC06" || classSkill.m_sSkillType == "AC01" || 
                          classSkill.m_sSkillType == "AC03" || classSkill.m_sSkillType == "AC05" || classSkill.m_sSkillType == "AT16")
                        {
                          m_nShowSkillInfo = true;
                          GameUIManager.instance.ShowSkillInfo(listParty[nIndex]);
                        }
                        else
                        {
                          if (!GameManager.instance.m_bAutoSkill)
                          {
                            GameUIManager.instance.ShowUseSkill(listParty[nIndex]);
                          }
                          else
                          {
                            m_bUseSkill = true;
                            UseSkillEffect(listParty[nIndex]);
                          }
                        }
                      }
                    }
                    else
                    {
                      SkillClass classSkill = SkillManager.instance.GetNormalSkill(listParty[nIndex].m_nSkillIndex);

                      if (classSkill != null)
                      {
                        // Outside PVP, an AC06 skill does nothing while any living enemy already
                        // carries its turn increase (CheckTurnIncSkill); every other skill goes to
                        // the prompt or fires with auto skill.
                        if (classSkill.m_sSkillType == "AC06" && CheckTurnIncSkill())
                        {
                        }
                        else
                        {
                          if (!GameManager.instance.m_bAutoSkill)
                          {
                            GameUIManager.instance.ShowUseSkill(listParty[nIndex]);
                          }
                          else
                          {
                            m_bUseSkill = true;
                            UseSkillEffect(listParty[nIndex]);
                          }
                        }
                      }
                    }

									}
									else
									{
										m_nShowSkillInfo = true;
										GameUIManager.instance.ShowSkillInfo(listParty[nIndex]);
									}
								}
								else
								{
									m_nShowSkillInfo = true;
									GameUIManager.instance.ShowSkillInfo(listParty[nIndex]);
								}
							}
						}
					}
				}					
			}

      // Releasing the mouse hides any skill info panel the press opened.
      if (m_nShowSkillInfo && Input.GetMouseButtonUp(0))
      {
        m_nShowSkillInfo = false;

        GameUIManager.instance.HideSkillInfo();
      }

      // Release re-arms auto-use for the next press.
      if (Input.GetMouseButtonUp(0) && m_bUseSkill)
      {
        m_bUseSkill = false;
      }			
    }

		// Buff attack phase entered from CheckEndGame: one attack buff fires per 0.2 s tick, and
		// after the last one EndTurn returns control to the puzzle.
		if (this.mDStatus == DSTATUS.BUFFATTACK)
		{
			this.mNowMyArmyAttackTimeGap += Time.deltaTime;
			if (this.mNowMyArmyAttackTimeGap >= this.mMaxMyArmyAttackTimeGap)
			{
				this.mNowMyArmyAttackTimeGap = 0;
				
				//버프 공격
				PlayerBuffManager.instance.AttackBuffList(m_nBuffAttackCount);
				m_nBuffAttackCount++;

				if (m_nBuffAttackCount >= PlayerBuffManager.instance.GetAttackBuffCount())
				{
					EndTurn();
				}
			}
		}

    // Applies the skill StartSkill queued. When the press came through the READY block above, this
    // runs in the same frame.
    if (m_bUseSkillEffect)
    {
      int i = GetHeroListIndex(m_SelectHero);

      m_bUseSkillEffect = false;

      if (m_SelectHero != null)
      {
        UseSkill(m_SelectHero);
      }
    }

    // Ends the skill's on-screen time. After the limit chosen in UseSkillEffect, it saves
    // in-progress state (mg_puzzle_cross outside PVP) and restores the puzzle's alpha.
    if (m_bSkillActive)
    {
      m_fSkillActiveTime += Time.deltaTime;

      if (m_fSkillActiveTime >= m_fSkillActiveTimeLimit)
      {
        m_fSkillActiveTime = 0.0f;

        m_bSkillActive = false;

        if (!CMData.instance.mPuzzle_DungeonRaid)
        {
          if (!GameManager.instance.m_bPVPMode)
          {
            mg_puzzle_cross.instance.SaveGameData("ING", false);
          }

          mg_puzzle_cross.instance.SetAlpha(false);
        }
      }
    }

    // Stage-end wait. Once CheckEnemyAllDie has set m_bCheckNext and at least m_nItemDropCount
    // drops report landed, it waits m_fEnemyDieDelayTimeLimit (0.5 s) and calls CheckNextStage.
    // With two expected drops nothing happens until the second reports m_bDroped; with none
    // expected only the delay applies.
    if (this.m_bCheckNext && m_nItemDropCount <= GetEnemyDropCount())
		{
      m_fEnemyDieDelayTime += Time.deltaTime;
      if (m_fEnemyDieDelayTime >= m_fEnemyDieDelayTimeLimit)
      {
        m_fEnemyDieDelayTime = 0.0f;
        m_bCheckNext = false;

        CheckNextStage();
      }
    }
  }

  /// <summary>
  /// True when any living enemy already has the turn-increase mark that AC06 sets;
  /// CallAttackToMyArmy clears the mark after that enemy strikes.
  /// </summary>
  private bool CheckTurnIncSkill()
  {
    for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
    {
      if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
        !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie && EnemyListOBJ[ii].GetTurnInc())
      {
        return true;
      }
    }

    return false;
  }

  private void PlayGameOverSound()
  {
    SoundManager.instance.PlaySound("GameOver");
  }

  /// <summary>
  /// Counts registered drop items whose m_bDroped flag is set, for comparison with m_nItemDropCount
  /// in Update.
  /// </summary>
  private int GetEnemyDropCount()
  {
    int nDropCount = 0;

    for (int i = 0; i < DropItemList.Count; ++i)
    {
      if (DropItemList[i].m_bDroped)
        nDropCount++;
    }

    return nDropCount;
  }

  public void PlayStageClearLight()
  {
  }

	//---void-------------------------------------------------
	//	적의 숫자를 얻어온다.
	public  int			GetEnemyAttackCount()
  {
    // Size of the current round's attacker list; it stays 0 until CalEnemyAttackDamage has run.
    return EnemyAttackList.Count;
  }

	//---void-------------------------------------------------
	//	적의 공격 턴이 끝난 경우의 처리
	public	void		EndEnemyTurn()
	{		
		// 공격 시간 주기		
		SetNextWorkReserve(0.0f, "EndEnemyAttack", null);
	}

	/// <summary>
	/// Resets one run's state before StartDungeon rebuilds the party and enemies. It covers camera
	/// and effects, drops, mission data, fever and puzzle flags and leftover enemy and party
	/// objects, then sets stage, gold and runes from a save or from defaults. It ends with
	/// ResetNextWork so no delayed call left from an earlier run can fire.
	/// </summary>
	private void init()
	{
    m_bFeverMode = false;

    // ShakeScreen reads this object, so an unassigned field is filled by looking the camera up by
    // name.
    if (MainCamShake == null)
    {
      MainCamShake = GameObject.Find("UICamera");
    }

    if (DungeonCam != null)
    {
      DungeonCam.SetActiveRecursively(true);
    }

    if (DungeonCam != null)
    {
      DungeonCam.animation.Stop();
    }

    if (DungeonCamEffect != null)
    {
      DungeonCamEffect.gameObject.SetActiveRecursively(false);
    }

    m_bCheckNext = false;
    m_nItemDropCount = 0;

    DropItemList.Clear();

    // Mission, quest and stage count exist only outside PVP. A PVP run picks the map from the
    // opponent's first attribute and leaves m_nMaxStage as it was.
    if (!GameManager.instance.m_bPVPMode)
		{
			listMissionList = MissionQuestManager.instance.GetMissionList();

			m_nMissionNum = UIManager.instance.m_nSelectMissionNum;
			m_nQuestNum = UIManager.instance.m_nSelectQuestNum;

			QuestClass classQuest = MissionQuestManager.instance.GetQuest(m_nQuestNum);

      Debug.Log(classQuest.m_sType);

			GameUIManager.instance.SettingMap(classQuest.m_sType);

			m_nMaxStage = classQuest.m_nStageCount;
		}
    else
    {
      cPVPEnemyPlayer classPVPEnemy = PVPEnemyManager.instance.GetPVPEnemy();

      GameUIManager.instance.SettingMap(classPVPEnemy.m_sAtt1);
    }

    PlayerArea.ClearBuffList();

    PlayerArea.ResetFeverMode();

    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      // Clears the continue flag so the first ReadyGame applies its turn-start HP drain.
      mg_puzzle_cross.instance.m_bContinue = false;
    }

    m_fFireWorkTermTime = 0;
		m_bStartFireWork = false;

		m_bPlayGameOverAni = false;

		GameOverOBJ.SetActiveRecursively(false);
		StageClearOBJ.SetActiveRecursively(false);

    m_nSelectEnemy = -1;
    m_bSelectEnemy = false;

    m_bGameOver = false;

    m_fGameEndTime = 0.0f;

    SetStatus(DSTATUS.INIT);

    // Destroys enemy and party objects left from a previous run before the lists are cleared.
    if (EnemyListOBJ.Count > 0)
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
      }
    }

    EnemyListOBJ.Clear();

		if(PartyListOBJ.Count > 0)
		{
      for(int i=0;i<PartyListOBJ.Count;i++)
      {
        UnityEngine.Object.DestroyObject(PartyListOBJ[i].gameObject);
      }
		}

		PartyListOBJ.Clear();

		// Restores saved stage, gold, runes, fever mode and pending AT14/AT17 effects when a load
		// was requested and data exists. The stage label is clamped, so a save at stage 6 of 5
		// shows 5/5.
		if( true == SaveLoadManager.instance.m_bLoadGame )
		{
			if( SaveLoadManager.instance.m_strUseGameData.Length > 0 && SaveLoadManager.instance.m_bNoGameData == false )
			{		
				mNowStageNum = SaveLoadManager.instance.m_GameData.m_nStageNB;			
				m_nGetMoney = SaveLoadManager.instance.m_GameData.m_nGetGold;
				m_nGetRune = SaveLoadManager.instance.m_GameData.m_nGetRune;				

				string stagetext = string.Empty;

				if (mNowStageNum > m_nMaxStage)
				{
				  stagetext = m_nMaxStage + "/" + m_nMaxStage;
				}
				else
				{
				  stagetext = mNowStageNum + "/" + m_nMaxStage;
				}

        MenuAreaCon.StageText.text = stagetext;
        MenuAreaCon.StageTextBG.text = stagetext;
        MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
        MenuAreaCon.MoneyTextBG.text = m_nGetMoney.ToString();
        MenuAreaCon.RuenText.text = m_nGetRune.ToString();
        MenuAreaCon.RuenTextBG.text = m_nGetRune.ToString();

        m_bFeverMode = SaveLoadManager.instance.m_GameData.m_bFeverMode;
        m_nFeverAtt = SaveLoadManager.instance.m_GameData.m_nFeverAtt;

        if (m_bFeverMode)
        {
          PlayerArea.SetFeverMode(true);
        }

        m_bAT14TurnPass = SaveLoadManager.instance.m_GameData.m_bAT14TurnPass;
        m_fAT14TurnPassVal = SaveLoadManager.instance.m_GameData.m_fAT14TurnPassVal;

        m_bAT17TurnAtt = SaveLoadManager.instance.m_GameData.m_bAT17TurnAtt;
        m_nAT17TurnAttOpt = SaveLoadManager.instance.m_GameData.m_nAT17TurnAttOpt;
        m_fAT17TurnAttVal = SaveLoadManager.instance.m_GameData.m_fAT17TurnAttVal;
      }
			else
			{
				// A load was requested but no data exists: same defaults as a fresh run.
				MenuAreaCon.StageText.text = "";
				MenuAreaCon.MoneyText.text = "0";
				MenuAreaCon.RuenText.text = "0";

        MenuAreaCon.StageTextBG.text = "";
        MenuAreaCon.MoneyTextBG.text = "0";
        MenuAreaCon.RuenTextBG.text = "0";

				mNowStageNum = 1;

				m_nGetMoney = 0;
				m_nGetRune = 0;
			}
		}
		else
		{
			MenuAreaCon.StageText.text = "";
			MenuAreaCon.MoneyText.text = "0";
			MenuAreaCon.RuenText.text = "0";

      MenuAreaCon.StageTextBG.text = "";
      MenuAreaCon.MoneyTextBG.text = "0";
      MenuAreaCon.RuenTextBG.text = "0";

      mNowStageNum = 1;

			m_nGetMoney = 0;
			m_nGetRune = 0;
		}

		// 이전 정보 삭제
		mBBangTuigiCount = 0;
	
		// Party totals are rebuilt later by SetCommonMyArmyInfo.
		m_nPlayerDef = 0;
		m_nPlayerRecup = 0;
		mGetMoney = 0;

		// RemoveRange over the whole count empties both lists.
		mGetItem.RemoveRange(0, mGetItem.Count);
		mReserveItem.RemoveRange(0, mReserveItem.Count);

		ResetNextWork();

		// 버프 삭제
		m_PlayerBuffList.Clear();
  }

  public void AddDropItem(RuneBoxControl item)
  {
    DropItemList.Add(item);
  }

  public void HideDropItem()
  {
    if (DropItemList.Count <= 0)
      return;

    for (int i = 0; i < DropItemList.Count; ++i)
    {
      DropItemList[i].HideStart(mNowStageNum);
    }

    DropItemList.Clear();
  }

  private void DestroyItem()
  {
    if (DropItemList.Count <= 0)
      return;

    for (int i = 0; i < DropItemList.Count; ++i)
    {
      DropItemList[i].DestroyItem();
    }

    DropItemList.Clear();
  }

  public void ShowLoading()
	{
		// 화면에 로딩 화면 보여준다.
		LoadScreen.gameObject.SetActiveRecursively( true );		
	}

	//---void-------------------------------------------------
	//	Start Dungeon
	public void		StartDungeon()
	{		
		// Starts a run in a fixed order. init resets state, listParty is then fetched for
		// SetArmyInfo and SetCommonMyArmyInfo, enemies or the PVP opponent come next, the puzzle
		// is started, and only then is saved state applied on top. Without a saved game nothing
		// here starts the first stage; SetStageTextSetting is the public entry that runs
		// StageSetting.
		LoadScreen.gameObject.SetActiveRecursively( false );

		SoundManager.instance.PlayBGSound("bgm_battle", true);

		PlayerArea.SetMainChar();

		init();		

		listParty = PartyManager.instance.GetPartyList();

    SetArmyInfo();
    SetCommonMyArmyInfo();
    if (GameManager.instance.m_bPVPMode)
    {
      SetPVPEnemyInfo();
    }
    else
    {
      SetEnemyInfo();
    }

    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      mg_puzzle_cross.instance.StartInit();
    }

    // Both string arguments of Show are fixed lists. Outside PVP the first is chosen by the
    // quest's rule code, and an unknown code gets the full list.
    if (GameManager.instance.m_bPVPMode)
    {
      if (CMData.instance.mPuzzle_DungeonRaid)
      {
        Puzzle_DungeonRaid.instance.SetUserBubbleColor("Y,B,G,R,P,H");
        Puzzle_DungeonRaid.instance.StartPuzzle(this.gameObject);
      }
      else
      {
        mg_puzzle_cross.instance.Show("1,2,3,4,5", "1,2,3,4,5,6");
      }
    }
    else
    {
      QuestClass classQuset = MissionQuestManager.instance.GetQuest(UIManager.instance.m_nSelectQuestNum);

      if (CMData.instance.mPuzzle_DungeonRaid)
      {
        Puzzle_DungeonRaid.instance.SetUserBubbleColor("Y,B,G,R,P,H");
        Puzzle_DungeonRaid.instance.StartPuzzle(this.gameObject);
      }
      else if (classQuset.m_sRule == "ARQ01")
      {
        mg_puzzle_cross.instance.Show("1,2,3,6", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ02")
      {
        mg_puzzle_cross.instance.Show("1,2,3,4,5", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ03")
      {
        mg_puzzle_cross.instance.Show("1,2,3", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ11")
      {
        mg_puzzle_cross.instance.Show("2,3,4,5,6", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ12")
      {
        mg_puzzle_cross.instance.Show("1,3,4,5,6", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ13")
      {
        mg_puzzle_cross.instance.Show("1,2,4,5,6", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ14")
      {
        mg_puzzle_cross.instance.Show("1,2,3,5,6", "1,2,3,4,5,6");
      }
      else if (classQuset.m_sRule == "ARQ15")
      {
        mg_puzzle_cross.instance.Show("1,2,3,4,6", "1,2,3,4,5,6");
      }
      else
      {
        mg_puzzle_cross.instance.Show("1,2,3,4,5,6", "1,2,3,4,5,6");
      }
    }

    // Saved state. OVR marks a loaded game over with its timer preset to 2 s, so Update shows the
    // game-over screen at once. CLR enters the clear sequence with its timer preset. Any other
    // state restores HP and skill counters, then either starts the next stage (m_bNextStage) or
    // rebuilds the saved enemies.
    if (SaveLoadManager.instance.m_bLoadGame && SaveLoadManager.instance.m_bNoGameData == false)
    {
      if (SaveLoadManager.instance.m_GameData.m_strGameState == "OVR")
      {
        m_bLoadData = true;

        m_bGameOver = true;
        m_fGameOverTermTime = 2.0f;

        PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
        LoadPlayerInfo();

        LoadEnemy();
      }
      else if (SaveLoadManager.instance.m_GameData.m_strGameState == "CLR")
      {
        mDStatus = DSTATUS.RT_GAME_END_EFFECT;
        m_fGameEndTime = 2.0f;

        PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
        LoadPlayerInfo();
      }
      else
      {
        PlayerArea.LoadSetHeal(SaveLoadManager.instance.m_GameData.m_nPlayerHP);
        LoadPlayerInfo();

        if (SaveLoadManager.instance.m_bNextStage)
        {
          StageSetting();
        }
        else
        {
          LoadEnemy();
        }
      }
    }
  }

  /// <summary>
  /// Restores each hero's skill counter from the save by matching m_nMyHeroSQ, lights the
  /// full-skill effect on heroes already ready, and rebuilds player buffs with their remaining
  /// turns. It needs PartyListOBJ to exist, so it runs after CreateMyArmy.
  /// </summary>
  private void LoadPlayerInfo()
  {
    for (int i = 0; i < listParty.Count; ++i)
    {
      if (listParty[i].m_nMyHeroSQ != 0)
      {
        for (int j = 0; j < SaveLoadManager.instance.m_GameData.m_PartySkillInfo.Count; ++j)
        {
          if (listParty[i].m_nMyHeroSQ == SaveLoadManager.instance.m_GameData.m_PartySkillInfo[j].m_nMyHeroSQ)
          {
            listParty[i].m_nCurrentSkillTurn = SaveLoadManager.instance.m_GameData.m_PartySkillInfo[j].m_nCurrentSkillTurn;

            if (listParty[i].m_nCurrentSkillTurn >= (listParty[i].m_nSkillUseTurn))
            {
              // Party slot i is mapped to its button through the button name.
              int nIndex = GetPartyOBJListIndex(i.ToString());

              PartyListOBJ[nIndex].ShowFullSkillEff();
            }
          }
        }
      }
    }

    for (int i = 0; i < SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo.Count; ++i)
    {
      HeroClass hero = PartyManager.instance.GetHeroIndex(SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo[i].m_nMyHeroSQ);
      SkillClass classSkill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

      PlayerBuffManager.instance.LoadSettingBuff(hero, classSkill, m_PlayerBuffList, true, null, 
        SaveLoadManager.instance.m_GameData.m_PlayerBuffInfo[i].m_nDotTurn);
    }
  }

  /// <summary>
  /// Rebuilds the current stage's enemies from EnemyManager, with HP, turn counters and positions
  /// from the save. m_EnemyInfo entries and m_EnemyDebuffInfo's m_nEnemyIndex follow the same order
  /// as EnemyManager's list. Enemies saved at zero HP are marked dead, get their drop reloaded and
  /// are counted in m_nDieCount.
  /// </summary>
  private void LoadEnemy()
  {
    for (int i = 0; i < EnemyManager.instance.CurrentEnemyCount(); i++)
    {
      HeroClass tempHero = EnemyManager.instance.GetEnterEnemy(i);

      EnemyControl	EnemyOBJ_SF;

      EnemyOBJ_SF = (EnemyControl)Instantiate(EnemyOBJ);
      EnemyOBJ_SF.CharImg.atlas = DownLoadAssetBudle.instance.GetAtlas(tempHero.m_sAtlasName);
      EnemyOBJ_SF.CharImg.spriteName = tempHero.m_sHeroID;

      tempHero.m_nEnemyCurrentATKTurn = SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_nEnemyCurrentTurn;
      tempHero.m_nCurrentEnemyHP = SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_nEnemyCurrentHP;

      EnemyOBJ_SF.SetSize(tempHero, true);
      EnemyOBJ_SF.transform.parent = EnemyAreaOBJ.transform;
      // Named by index, like newly spawned enemies, so the name parsing elsewhere works for loaded
      // enemies too.
      EnemyOBJ_SF.transform.name = i.ToString();

      EnemyOBJ_SF.transform.position = new Vector3(SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosX, 
        SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosY, SaveLoadManager.instance.m_GameData.m_EnemyInfo[i].m_fEnemyPosZ);

      UIButtonMessage EnemyBTN_ButtonMessage;
      // Clicks on the enemy reach ClickEnemy on this object through UIButtonMessage.
      EnemyBTN_ButtonMessage = EnemyOBJ_SF.GetComponent("UIButtonMessage") as UIButtonMessage;
      EnemyBTN_ButtonMessage.target = gameObject;
      EnemyBTN_ButtonMessage.functionName = "ClickEnemy";

      EnemyListOBJ.Add(EnemyOBJ_SF);

      if (EnemyOBJ_SF.m_classEnemy.m_nCurrentEnemyHP <= 0)
      {
        EnemyOBJ_SF.m_classEnemy.m_bEnemyDie = true;
        EnemyOBJ_SF.SetDie(true);

        EnemyOBJ_SF.LoadItemDrop(tempHero, i);

        EnemyManager.instance.m_nDieCount++;
      }
      else
      {
        // Debuffs are rebuilt only for living enemies.
        for (int j = 0; j < SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo.Count; ++j)
        {
          if (i == SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nEnemyIndex)
          {
            HeroClass hero = PartyManager.instance.GetHeroIndex(SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nMyHeroSQ);

            SkillClass classSkill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

            PlayerBuffManager.instance.LoadSettingBuff(hero, classSkill, EnemyOBJ_SF.m_EnemyDebuffList, false, EnemyOBJ_SF, 
              SaveLoadManager.instance.m_GameData.m_EnemyDebuffInfo[j].m_nDotTurn);
          }
        }
      }
    }
    
    // If every saved enemy is dead the stage-clear path starts; otherwise the turn resumes, except
    // in an OVR save, where the game-over sequence takes over.
    if (EnemyManager.instance.m_nDieCount >= EnemyManager.instance.CurrentEnemyCount())
    {
      CheckEnemyAllDie(true);
    }
    else
    {
      if (SaveLoadManager.instance.m_GameData.m_strGameState != "OVR")
      {
        ReadyGame();
      }
    }
  }

	//---void-------------------------------------------------
	//	적 아군 스테이지 처리하기
	public	void		SetStageTextSetting()
	{
		StageSetting();
	}

	//---void-------------------------------------------------
	//	아군 개체 정보 만들기
	public	void		SetArmyInfo()
	{
    // Reads both leader skills before CheckLS12 uses them and before CreateMyArmy builds buttons;
    // PlayerArea health is set last, after CheckLS12 has changed hero HP. listParty must hold at
    // least six entries because slot 5 is read.
    m_classLeaderSkill = SkillManager.instance.GetLeaderSkill(listParty[0].m_nLeaderSkillIndex);
    m_classMercSkill = SkillManager.instance.GetLeaderSkill(listParty[5].m_nLeaderSkillIndex);

    CheckLS12();

		CreateMyArmy();		
    PlayerArea.SetHealth(PartyManager.instance.GetTotalHealth());
	}

  //---void-------------------------------------------------
  //	아군 스테이지 시작시 세팅
  private  void		CheckLS12()
  {
    // LS12 scales hero HP by m_nSkillEffectValue / LS12_Probability: with option 5 for every
    // filled slot, otherwise only for heroes whose attribute letter matches the option. HP 1000
    // with effect 150 and a constant of 100 gives 1500. The leader loop stops at MaxParty (one
    // fewer in PVP); the m_classMercSkill loop walks all of listParty.
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS12")
    {
      //hp 적용
      string strAtt = GameManager.instance.GetStrAtt(m_classLeaderSkill.m_nSkillCalculateOption);

      int nMaxParty = PartyManager.instance.MaxParty;

      if (GameManager.instance.m_bPVPMode)
      {
        nMaxParty = PartyManager.instance.MaxParty - 1;
      }

      for (int i = 0; i < nMaxParty; ++i)
      {
        if (m_classLeaderSkill.m_nSkillCalculateOption != 5)
        {
          if (listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_sAtt == strAtt)
          {
            float fHp = listParty[i].m_nHP * (((float)m_classLeaderSkill.m_nSkillEffectValue) / ((float)SkillManager.instance.LS12_Probability));
            listParty[i].m_nHP = (int)fHp;
          }
        }
        else
        {
          if (listParty[i].m_nMyHeroSQ != 0)
          {
            float fHp = listParty[i].m_nHP * (((float)m_classLeaderSkill.m_nSkillEffectValue) / ((float)SkillManager.instance.LS12_Probability));
            listParty[i].m_nHP = (int)fHp;
          }
        }
      }
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS12")
    {
      string strAtt2 = GameManager.instance.GetStrAtt(m_classMercSkill.m_nSkillCalculateOption);

      for (int i = 0; i < listParty.Count; ++i)
      {
        if (m_classMercSkill.m_nSkillCalculateOption != 5)
        {
          if (listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_sAtt == strAtt2)
          {
            float fHp = listParty[i].m_nHP * (((float)m_classMercSkill.m_nSkillEffectValue) / ((float)SkillManager.instance.LS12_Probability));
            listParty[i].m_nHP = (int)fHp;
          }
        }
        else
        {
          if (listParty[i].m_nMyHeroSQ != 0)
          {
            float fHp = listParty[i].m_nHP * (((float)m_classMercSkill.m_nSkillEffectValue) / ((float)SkillManager.instance.LS12_Probability));
            listParty[i].m_nHP = (int)fHp;
          }
        }
      }
    }
  }

	//---void-------------------------------------------------
	//	공통 아군 개체 정보 만들기
	private void		SetCommonMyArmyInfo()
	{		
    // Party defence and heal totals for this run, then leader skill effects that apply from the
    // start.
    m_nPlayerDef = PartyManager.instance.GetTotalDefense();
    m_nPlayerRecup = PartyManager.instance.GetTotalHeal();

    CheckStartLeaderSkill();
  }

  //---void-------------------------------------------------
  //	리더 스킬 체크
  private void		CheckStartLeaderSkill()
  {
    // LS07 feeds mg_puzzle_cross.fAddLeaderSkillDelayTime: the leader's value is assigned,
    // replacing any earlier value, then the slot-5 skill's value is added. DungeonRaid runs skip
    // this.
    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS07")
      {
        mg_puzzle_cross.instance.fAddLeaderSkillDelayTime = SkillManager.instance.GetTypeLeaderValue(m_classLeaderSkill);
      }

      if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS07")
      {
        mg_puzzle_cross.instance.fAddLeaderSkillDelayTime += SkillManager.instance.GetTypeLeaderValue(m_classMercSkill);
      }
    }
  }

  //---void-------------------------------------------------
  //	아군 생성하기
  private void		CreateMyArmy()
	{
		// Creates one button per filled party slot (PVP leaves out the last slot), names it by
		// slot and resets the hero's skill and attack counters. It advances the x position for
		// every slot, filled or not, so each button keeps its slot's position.
		float startpos = PartyBTNPos.x;
		float fChangePosY = 0;
		//	리더와 용병을 위한 카운트
		int nCount = 0;

    int nMaxParty = PartyManager.instance.MaxParty;

    if (GameManager.instance.m_bPVPMode)
    {
      nMaxParty = PartyManager.instance.MaxParty - 1;
    }
		//id를 받는다.

    Debug.Log("1");
		for(int i=0; i< nMaxParty ; ++i)
		{
      Debug.Log(listParty[i].m_nMyHeroSQ);
			if( listParty[i].m_nMyHeroSQ != 0 )
			{
        SkillManager.instance.SetHeroSkillLevel(listParty[i]);
				//버튼 동적 생성
				PartyPlayerControl temp = (PartyPlayerControl)Instantiate(PartyPlayerPrefabs);
				
				PartyListOBJ.Add(temp);

				//이름은 파티번호 [파티원 번호,파티주카드, 작은 카드]				
				PartyListOBJ[nCount].transform.parent = PlayerArea.transform;

				PartyListOBJ[nCount].transform.localPosition = new Vector3(startpos, PartyBTNPos.y-fChangePosY, 0.0f);				
				
				// Naming by slot number lets later code map a button back to listParty.
				PartyListOBJ[nCount].name = i.ToString();
				
				PartyListOBJ[nCount].SetPlayer(listParty[i]);

				listParty[i].m_nCurrentSkillTurn = 0;

				// Use turn is the skill's base turn minus the hero's reduction, floored at 1: base
				// 5 with reduction 2 gives 3, with reduction 6 gives 1.
				int nTurn = SkillManager.instance.GetNormalSkillTurn(listParty[i].m_nSkillIndex) - listParty[i].m_nAddSkillTurn;
				if (nTurn < 1)
				{
					nTurn = 1;
				}
				listParty[i].m_nSkillUseTurn = nTurn;

				listParty[i].m_nCurrentATK = 0;

				++nCount;				
			}

      if (i >= 4)
      {
        startpos += (SpaceBTNWidth + 20);
      }
      else
      {
        startpos += (SpaceBTNWidth);
      }
		}
	}

	//---void-------------------------------------------------
	public	void	SetEnemyInfo()
	{
		// Destroys the previous stage's enemy objects and has EnemyManager set up this stage's
		// roster. Enemies are spawned later one at a time in CREATEENEMY, so the create counter
		// restarts at 0.
		EnemyManager.instance.InitEnterEnemy();

    if (EnemyListOBJ.Count > 0)
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
      }
    }

    EnemyListOBJ.Clear();
    
    EnemyManager.instance.SetStageEnemy(mNowStageNum);
		m_nEnemyListCount = 0;
	}

	// 현재 시간 대기 예약
	private void SetNextWorkReserve( float ttime, string functionname, object data)
	{
		// Puts the machine in WAIT, which no Update block acts on, and queues functionname to run
		// after ttime seconds; a ttime of 0 fires on the next Update. The name is sent with
		// SendMessage, so target methods such as StartEnemyAttack or EndEnemyAttack are reached
		// only through these strings and must keep their names.
		SetStatus(DSTATUS.WAIT);
		mNextWorkReserve = true;
		mMaxNextWorkTime = ttime;
		mNowNextWorkTime = 0.0f;
		mNextWorkFunctionName = functionname;
		mNextWorkFunctionData = data;
	}

	private void ResetNextWork()
	{
		mNextWorkReserve = false;
		mMaxNextWorkTime = 0;
		mNowNextWorkTime = 0.0f;
		mNextWorkFunctionName = string.Empty;
		mNextWorkFunctionData = null;
	}

	// 예약하였던 업무 처리하기
	private void ApplyNextWork()
	{
		// Copies the queued call before clearing the queue, so the method it runs can reserve the
		// next step without that reservation being wiped afterwards. SendMessage reaches private
		// methods of this GameObject's components by name.
		string functioncall = mNextWorkFunctionName;
		object  functiondata = mNextWorkFunctionData;

		ResetNextWork();

		if( null == mNextWorkFunctionData )
		{
			SendMessage( functioncall );
		}
		else
		{
			SendMessage( functioncall, functiondata );
		}
	}

	// 아다리들 처리하기
	private void SetStatus( mg_dungeon.DSTATUS dst )
	{
		// Main write point for the phase; StartDungeon and CheckEndGame also assign mDStatus
		// directly.
		mDStatus = dst;
	}

  private void StageSetting()
  {
    // Starts a stage: drop count for the stage-end wait, boss sound and music on boss stages,
    // camera and background animation, then either the PVP entrance or the stage banner that leads
    // to enemy creation.
    m_nItemDropCount = EnemyManager.instance.GetDropCount(mNowStageNum);

    if (MissionQuestManager.instance.CheckBoss(mNowStageNum))
    {
      SoundManager.instance.PlaySound("bossstart");
      SoundManager.instance.PlayBGSound("bg_boss", true);
    }

    SoundManager.instance.PlaySound("StageStart");

    PlayDungeonCamPlay();

    if (GameManager.instance.m_bPVPMode)
    {
      MovePVPEnemyArea();
    }
    else
    {
      m_nItemDropCount = EnemyManager.instance.GetDropCount(mNowStageNum);

      ShowNowStageInfo();
    }
  }

  public void SettingBackground(string sMapType)
  {
    // Maps the map's attribute letter to a background atlas. F and M share the R atlas, and
    // unknown letters leave the sprites as they are.
    if (mBGTest_light != null)
    {
      switch (sMapType)
      {
        case "F":
          mBGTest_scale.atlas = mBGAtlas_R;
          mBGTest_original.atlas = mBGAtlas_R;
          break;
        case "W":
          mBGTest_scale.atlas = mBGAtlas_B;
          mBGTest_original.atlas = mBGAtlas_B;
          break;
        case "T":
          mBGTest_scale.atlas = mBGAtlas_G;
          mBGTest_original.atlas = mBGAtlas_G;
          break;
        case "L":
          mBGTest_scale.atlas = mBGAtlas_Y;
          mBGTest_original.atlas = mBGAtlas_Y;
          break;
        case "D":
          mBGTest_scale.atlas = mBGAtlas_V;
          mBGTest_original.atlas = mBGAtlas_V;
          break;
        case "M":
          mBGTest_scale.atlas = mBGAtlas_R;
          mBGTest_original.atlas = mBGAtlas_R;
          break;
      }
    }
  }

  private void PlayDungeonCamPlay()
  {
    // Restarts the camera and background animations. The colour tweens are set back to white and
    // reset before being enabled, so each stage starts from the same colour.
    if (DungeonCamEffect != null)
    {
      DungeonCamEffect.gameObject.SetActiveRecursively(true);
    }

    if (DungeonCam != null)
    {
      DungeonCam.animation.Play();
    }

    if (DungeonCamEffect != null)
    {
      DungeonCamEffect.Play();
    }

    if (DungeonCamEffect != null)
    {
      DungeonCamEffect.gameObject.animation.Play();
    }

    if (null != mBGTest_light)
    {
      mBGTest_light.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
      mBGTest_light.Reset();
      mBGTest_light.enabled = true;

      TweenColor BackTween_Color = mBGTest_scale.GetComponent<TweenColor>();

      BackTween_Color.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
      BackTween_Color.Reset();
      BackTween_Color.enabled = true;

      mBGTest.animation.Stop();
      mBGTest.animation.Play();
    }
  }

  private void ShowNowStageInfo()
  {
    // Shows the stage label (for example 3/10), then either the boss banner on boss stages or a
    // faded stage text. Half a second later EndShowStageInfo starts enemy creation.
    string stagetext = mNowStageNum + "/" + m_nMaxStage;

    MenuAreaCon.StageText.text = stagetext;
    MenuAreaCon.StageTextBG.text = MenuAreaCon.StageText.text;

    if (MissionQuestManager.instance.CheckBoss(mNowStageNum))
    {
      BossStageAni.SetActiveRecursively(true);
    }
    else
    {
      mTxtNowStage.FaidInTxt(stagetext + " Stage", "^7", 0.5f);
    }

    SetNextWorkReserve(0.5f, "EndShowStageInfo", null);
  }

  //---void-------------------------------------------------
  //	적 생성 시작하기
  private void		EndShowStageInfo()
	{
		StartEnemyCreate();
	}

	//---void-------------------------------------------------
	//	시간차 적 생성하기
	private void		StartEnemyCreate()
	{
		// Arms the CREATEENEMY timer at 0.1 s and resets the x offset, so the row is laid out from
		// its left end.
		mMaxEnemyCreateTime = 0.1f;
		mNowEnemyCreateTime = 0.0f;
		m_EnemyfWidth = 0.0f;
		SetStatus(DSTATUS.CREATEENEMY);
	}

  //---void-------------------------------------------------
  //	생성된 여러 적 위치 잡기
  private void		CallCreateEnemy_one()
	{			
		// Spawns the next enemy of the roster, laid out left to right and centred on x 0. With a
		// total width of 600 the first enemy starts at -300 + 0 + 60 = -240; if its image is 200
		// wide the next starts at -300 + 200 + 60 = -40. Each is then shifted by half its image
		// width minus half its sprite scale, and raised by half its sprite height above EnemyPos.
		HeroClass tempHero = EnemyManager.instance.GetEnterEnemy(m_nEnemyListCount);

    float ftWidth = EnemyManager.instance.GetTotalWidth();
    float  ftWidth_half = ftWidth / 2.0f;

    EnemyControl EnemyOBJ_Actual;

    EnemyOBJ_Actual = (EnemyControl)Instantiate(EnemyOBJ, new Vector3(-ftWidth_half + m_EnemyfWidth + 60.0f, 0.0f, 550.0f), Quaternion.identity);

    EnemyOBJ_Actual.CharImg.atlas = DownLoadAssetBudle.instance.GetAtlas(tempHero.m_sAtlasName);
    EnemyOBJ_Actual.CharImg.spriteName = tempHero.m_sHeroID;

    EnemyOBJ_Actual.SetSize(tempHero, false);
    EnemyOBJ_Actual.transform.parent = EnemyAreaOBJ.transform;
    EnemyOBJ_Actual.transform.name = m_nEnemyListCount.ToString();

    Vector2 image_size = GameManager.instance.GetImageSize(tempHero.m_sEnemySizeType);

    float fposx = EnemyOBJ_Actual.transform.position.x + image_size.x / 2 - EnemyOBJ_Actual.CharImg.transform.localScale.x / 2;

    EnemyOBJ_Actual.transform.position = new Vector3(fposx, EnemyPos.position.y + (EnemyOBJ_Actual.CharImg.transform.localScale.y / 2), EnemyOBJ_Actual.transform.position.z);

    UIButtonMessage EnemyBTN_ButtonMessage;
    EnemyBTN_ButtonMessage = EnemyOBJ_Actual.GetComponent("UIButtonMessage") as UIButtonMessage;
    EnemyBTN_ButtonMessage.target = gameObject;
    EnemyBTN_ButtonMessage.functionName = "ClickEnemy";

    EnemyListOBJ.Add(EnemyOBJ_Actual);
		
		m_EnemyfWidth += image_size.x;
		m_nEnemyListCount++;

    SoundManager.instance.PlaySound("EnemyShow");

    // 몇개를 만들어야 되는가?
    if (m_nEnemyListCount < EnemyManager.instance.CurrentEnemyCount())
    {
      // Returns until every enemy of the roster exists; the last spawn starts the turn with
      // ReadyGame.
      return;
    }

    ReadyGame();
  }

  //---void-------------------------------------------------
  //	적 클릭한 경우 처리
  public void ClickEnemy(GameObject obj)
  {
    // 조건 검사
    int nSelectEnemyIndex = int.Parse(obj.name);

    // The clicked object's name is its enemy index. With mg_puzzle_cross, clicks on dead enemies
    // or while the puzzle is not in PMV_READY are ignored. The first click selects, clicking the
    // same enemy again deselects, and clicking another enemy moves the target marker.
    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      if (EnemyListOBJ[nSelectEnemyIndex].m_classEnemy.m_nCurrentEnemyHP <= 0
      || mg_puzzle_cross.instance.GetPMVStatus() != mg_puzzle_cross.PMV_STATUS.PMV_READY)
        return;
    }

    if (m_nSelectEnemy == -1)
    {
      m_bSelectEnemy = true;
      m_nSelectEnemy = nSelectEnemyIndex;
    }
    else
    {
      // Check First Select Enemy Click
      if (m_nSelectEnemy == nSelectEnemyIndex) // 해지
      {
        EnemyListOBJ[m_nSelectEnemy].SetTarget(false);
        m_nSelectEnemy = -1;
        m_bSelectEnemy = false;
      }
      else // 바꾸기
      {
        EnemyListOBJ[m_nSelectEnemy].SetTarget(false);

        m_nSelectEnemy = nSelectEnemyIndex;
        m_bSelectEnemy = true;
      }
    }

    SoundManager.instance.PlaySound("ClickNormal");

    EnemyListOBJ[nSelectEnemyIndex].SetTarget(m_bSelectEnemy);
  }

  //---void-------------------------------------------------
  //	게임 준비 처리하기
  public	void ReadyGame()
	{
    // Returns control to the player for a new move: READY state, puzzle ready, the turn-start HP
    // drain from AT21 buffs (skipped once after a continue), cleared all-attack flags and an empty
    // bubble list. When the drain would leave no health, game over is triggered, but the drain is
    // still applied.
    System.GC.Collect();

    SetStatus(DSTATUS.READY);

    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      mg_puzzle_cross.instance.SetAlpha(false);
      mg_puzzle_cross.instance.PuzzleReady();

      if (mg_puzzle_cross.instance.m_bContinue == false)
      {
        float ft_decHp = PlayerBuffManager.instance.GetAT21HPDec(m_PlayerBuffList);
        if (ft_decHp > 0)
        {
          if (PlayerArea.fCurrentHealth - ft_decHp <= 0.0f)
          {
            mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
            m_bGameOver = true;

            System.GC.Collect();

            mg_puzzle_cross.instance.GameOver();
          }

          PlayerArea.DecHP((int)ft_decHp, "F");
        }
      }
      else
      {
        mg_puzzle_cross.instance.m_bContinue = false;
      }      
    }

    for (int ii = 0; ii < PartyListOBJ.Count; ++ii)
    {
      int ii_index = int.Parse(PartyListOBJ[ii].name);

      listParty[ii_index].m_bAllAttack = false;
    }

    m_SbubbleList.Clear();
    m_nSBubbleBBungCount = 0;
  }

	//---void-------------------------------------------------
	//	버블 배치 끝.
	public void EndBubbleMove()
	{		
		// Called when the bubbles settle; a new move counts bursts and heal from zero.
		SetStatus(DSTATUS.BREAKEPUZZLE);
		mBBangTuigiCount = 0;

		m_nFinalRecup = 0;
  }

  //---void-------------------------------------------------
  //	버블 깨짐처리
  public void BubbleBurst(ComboResult result, Vector3 vec, int nXindex, int nSpecial)
	{		
		// Each burst raises the combo count, plays the combo sound numbered by it (capped at 10,
		// so burst 12 plays Puzzle_combo_A_10), shows combo feedback and adds the burst's attack
		// to matching heroes.
		mBBangTuigiCount++;

		if( mBBangTuigiCount >= 1 )
		{
		  string strSoundComboCul = string.Empty;

      if (mBBangTuigiCount >= 10)
      {
        strSoundComboCul = "Puzzle_combo_A_10";
      }
      else
      {
        strSoundComboCul = "Puzzle_combo_A_" + mBBangTuigiCount.ToString();
      }

      SoundManager.instance.PlaySound(strSoundComboCul);
    }

		CreateBBangTuigiText(vec);

    CalMyArmyDamage(result, vec, nXindex);
	}

  private void PlayerTurnEnd()
  {
    // Ends a move that had no combo attack. It adds LS04 and buff heals, then either runs the LS05
    // bonus attack through EndBBangTuigi or starts the enemy phase at once. It is called for a
    // move with no combo and by the AT14 skill.
    GameManager.instance.WriteLog("PlayerTurnEnd !");
    int nHealRecp = 0;
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS04")
    {
      nHealRecp = SkillManager.instance.GetHealRecp(m_classLeaderSkill, listParty[0]);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS04")
    {
      nHealRecp += SkillManager.instance.GetHealRecp(m_classMercSkill, listParty[5]);
    }
    GameManager.instance.WriteLog("PlayerTurnEnd Leader Skill Check End!");
    int nNewHeal = PlayerBuffManager.instance.GetAddHeal(m_PlayerBuffList);
    nHealRecp += nNewHeal;
    if (nHealRecp > 0)
    {
      PlayerArea.SetHealOnecText(nHealRecp);
      PlayerArea.SetHeal(nHealRecp);
    }
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS05")
    {
      EndBBangTuigi();
    }
    else if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS05")
    {
      EndBBangTuigi();
    }
    else
    {
      GameManager.instance.WriteLog("StartEnemyAttack !");
      // 적 공격 시작하기
      SetNextWorkReserve(0.0f, "StartEnemyAttack", null);
    }
  }

	//---void-------------------------------------------------
	//	버블 깨짐처리후 이동
	public	void EndBubbleBurst( int nCombo )
	{
		//콤보가 없는 경우
		if(nCombo == 0)
		{
			// A move with no combo plays a voice line, cancels pending AT14 and AT17 effects and
			// goes to PlayerTurnEnd; any combo waits 0.3 s before the combo phase.
			VoiceManager.instance.PlaySound("voice003");

      if (m_bAT14TurnPass || m_bAT17TurnAtt)
      {
        m_bAT14TurnPass = false;
        m_fAT14TurnPassVal = 0.0f;
        m_bAT17TurnAtt = false;
        m_fAT17TurnAttVal = 0.0f;
        m_nAT17TurnAttOpt = 0;

        PlayerArea.SetOverAttackMode(false);
      }
      
      PlayerTurnEnd();
		}
		else
		{
			SetNextWorkReserve(0.3f, "StartBBangTuigi", null);
		}
	}

	//---void-------------------------------------------------
	//	빵 터지기 애니메이션 시작
	private	void	StartBBangTuigi()
	{
		// Enters RT_BBANGTUIGI with a fresh 0.5 s tick timer.
		SetStatus(DSTATUS.RT_BBANGTUIGI);
    	
		m_bComboEnd = false;
		mNowBBangTuigiTime = 0.0f;
	}

	//---void-------------------------------------------------
	//	빵 터지기 에니메이션에 동기화 처리
	private	void	Ani_DamageBBangtuigi()
	{
		// Two ticks of 0.5 s: the first applies the combo multiplier with leader and buff bonuses,
		// the second calls EndBBangTuigi. The toggle ends back at false, ready for the next move.
		mNowBBangTuigiTime += Time.deltaTime;
		
		if (mNowBBangTuigiTime >= mDefaultBBangTuigiTime)
		{
			mNowBBangTuigiTime = 0.0f;
      		
			if (!m_bBBangTuigiEnd)
			{
				// 빵 터지기
				CalMyArmyBBangTuigiDamage(mBBangTuigiCount);
				
				m_bBBangTuigiEnd = true;
			}
			else
			{
				m_bBBangTuigiEnd = false;
				EndBBangTuigi();
			}
		}
	}

	//---void-------------------------------------------------
	//	빵 터지기 처리
	private	void	EndBBangTuigi()
	{		
    // AT17 ends here because its multiplier was already applied to each burst. The hero attack
    // phase is reserved with no delay, and in fever mode a voice plays if any hero has attack to
    // deliver.
    if (m_bAT17TurnAtt)
    {
      m_bAT17TurnAtt = false;
      m_nAT17TurnAttOpt = 0;
      m_fAT17TurnAttVal = 0.0f;
    }

    SetNextWorkReserve(0.0f, "StartMyArmyAttack", null);

    if (m_bFeverMode)
    {
      bool bFeverShow = false;

      for (int i = 0; i < PartyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(PartyListOBJ[i].name);

        if (listParty[nIndex].m_nCurrentATK > 0)
        {
          bFeverShow = true;
          break;
        }
      }

      if (bFeverShow)
      {
        VoiceManager.instance.PlaySound("voice015");
      }
    }
  }

	//---void-------------------------------------------------
	//	내 군대 공격 시작
	private void StartMyArmyAttack()
	{
    // Seeds the predicted PVP HP from the real HP, then lets Update deliver hero attacks one per
    // 0.1 s.
    if (GameManager.instance.m_bPVPMode)
    {
      m_nPvPEnemyPreHP = m_PvPEnemy.m_nCurrentEnemyHP;
    }

    SetStatus(DSTATUS.RT_MYARMYATTACK);
		mMaxMyArmyAttackTimeGap = 0.1f;
    mNowMyArmyAttackTimeGap = 0.0f;
  }

	// 아군 공격로직이 종료되면
	private void EndMyArmyAttack()
	{
    // Runs after the last hero attack. It clears leftover attack numbers, then delays the enemy
    // phase by one second if a damage-over-time or AT10 effect will tick or an LS16 skill is
    // active, so those numbers can play first; otherwise the enemy phase starts at once.
    GameManager.instance.WriteLog("EndMyArmyAttack !!");

    ResetPlayerWindow();

    //죽은 적들 정리
    SetStatus(DSTATUS.RT_DIEENEMYCLEAR);

    bool bDot = false;

    if (GameManager.instance.m_bPVPMode)
    {
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        long nDotDamage = PlayerBuffManager.instance.CheckHPDECDuff_PVP(m_PvPEnemy.m_EnemyDebuffList);

        long nAT10Damage = PlayerBuffManager.instance.CheckAT10Debuff_PVP(m_PvPEnemy.m_EnemyDebuffList);

        if (nDotDamage > 0 || nAT10Damage > 0)
        {
          bDot = true;
        }
      }
    }
    else
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 &&
          !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
        {
          long nDotDamage = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          long nAT10Damage = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          if (nDotDamage > 0 || nAT10Damage > 0)
          {
            bDot = true;
            break;
          }
        }
      }
    }

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS16")
    {
      bDot = true;
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS16")
    {
      bDot = true;
    }

    GameManager.instance.WriteLog("EndMyArmyAttack Leader Skill Check End!!");

    if (bDot)
    {
      GameManager.instance.WriteLog("EndMyArmyAttack is Dot!!! StartEnemyAttack!!");
      SetNextWorkReserve(1.0f, "StartEnemyAttack", null);
    }
    else
    {
      GameManager.instance.WriteLog("EndMyArmyAttack StartEnemyAttack!!");
      SetNextWorkReserve(0.0f, "StartEnemyAttack", null);
    }		
	}

  public void CheckEnemyAllDie(bool result)
  {
    // With result true, freezes mg_puzzle_cross and starts the stage-end wait in Update.
    if (result)
    {
      if (CMData.instance.mPuzzle_DungeonRaid)
      {
      }
      else
      {
        mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
      }

      m_bCheckNext = true;
    }
  }

  //---void-------------------------------------------------
  //	적 공격 시작하기
  private void StartEnemyAttack()
  {
    // Start of the enemy phase. Fever ends, over-attack mode is switched off unless AT14 or AT17
    // is pending, and counters reset. LS16 turn damage, damage over time and AT10 debuffs are then
    // applied and enemy debuffs aged; a PVP opponent that dies from them ends the method with
    // nothing scheduled.
    if (m_bFeverMode)
    {
      m_bFeverMode = false;
      PlayerArea.SetFeverMode(false);
    }

    if (GameManager.instance.m_bPVPMode)
    {
      Debug.Log("m_PvPEnemy.m_bDie : " + m_PvPEnemy.m_bDie);
      if (m_PvPEnemy.m_bDie)
      {
        return;
      }
    }

    if (!m_bAT14TurnPass && !m_bAT17TurnAtt && PlayerArea.m_bOverAttack)
    {
      PlayerArea.SetOverAttackMode(false);
    }

    mBBangTuigiCount = 0;
	  mMaxEnemyAttackTimeGap = 0.5f;
    mNowEnemyAttackTimeGap = 0.0f;

    m_nEnemyAttackCount = 0;

    // bDot only chooses between starting strikes now or one second later.
    bool bDot = false;

    if (GameManager.instance.m_bPVPMode)
    {
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        long nDotDamage = PlayerBuffManager.instance.CheckHPDECDuff(m_PvPEnemy.m_EnemyDebuffList, null);

        long nAT10Damage = PlayerBuffManager.instance.CheckHPDECDuff(m_PvPEnemy.m_EnemyDebuffList, null);

        if (nDotDamage > 0 || nAT10Damage > 0)
        {
          bDot = true;
        }
      }
    }
    else
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 &&
          !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
        {
          long nDotDamage = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          long nAT10Damage = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          if (nDotDamage > 0 || nAT10Damage > 0)
          {
            bDot = true;
            break;
          }
        }
      }
    }

    // LS16 deals turn damage computed from listParty[0] or listParty[5] in every enemy phase.
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS16")
    {
      bDot = true;

      long nValue = SkillManager.instance.GetTurnDamage(m_classLeaderSkill, listParty[0]);

      if (GameManager.instance.m_bPVPMode)
      {
        SetTurnAttack_PVP(nValue, m_classLeaderSkill.m_nSkillCalculateOption);
      }
      else
      {
        SetTurnAttack(nValue, m_classLeaderSkill.m_nSkillCalculateOption);
      }
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS16")
    {
      bDot = true;

      long nValue = SkillManager.instance.GetTurnDamage(m_classMercSkill, listParty[5]);

      SetTurnAttack(nValue, m_classMercSkill.m_nSkillCalculateOption);
    }

    CheckHpDecDeBuff();
    CheckAT10DeBuff();

    if (GameManager.instance.m_bPVPMode)
    {
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        PlayerBuffManager.instance.CheckDeleteBuffList_PVP(m_PvPEnemy.m_EnemyDebuffList, false, m_PvPEnemy);
      }
    }
    else
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 &&
  !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
        {
          PlayerBuffManager.instance.CheckDeleteBuffList(EnemyListOBJ[i].m_EnemyDebuffList, false, EnemyListOBJ[i]);
        }
      }
    }

    if (GameManager.instance.m_bPVPMode)
    {
      Debug.Log("m_PvPEnemy.m_bDie : " + m_PvPEnemy.m_bDie);
      if (m_PvPEnemy.m_bDie)
      {
        return;
      }
    }

    // Outside PVP, nothing more is scheduled here once the stage has ended, and with no enemy due
    // to strike the turn goes straight to EndEnemyAttack.
    if (GameManager.instance.m_bPVPMode)
    {
      if (bDot)
      {
        Invoke("SetStateEnemyAttack", 1.0f);
      }
      else
      {
        SetStateEnemyAttack();
      }      
    }
    else if (!EnemyManager.instance.isStageEnd())
    {
      bool bResult = CalEnemyAttackDamage();

      if (bResult)
      {
        if (bDot)
        {
          Invoke("SetStateEnemyAttack", 1.0f);
        }
        else
        {
          SetStateEnemyAttack();
        }
      }
      else
      {
        SetNextWorkReserve(0.0f, "EndEnemyAttack", null);
      }
    }
  }

  private void SetStateEnemyAttack()
  {
    // Snapshots player health for the damage prediction and clears the per-round attacker record
    // before Update starts delivering strikes.
    m_nCurrentPlayerHealth = (int)PlayerArea.fCurrentHealth;

    m_nAttackEnemyList.Clear();
    m_nAttackEnemyCount = 0;

    PlayerArea.m_bHitProcessEnd = false;

    SetStatus(DSTATUS.RT_ENEMYATTACK);
  }

	//---void-------------------------------------------------
	//	적의 공격이 끝난 시점
	private void EndEnemyAttack()
	{
		CheckEndGame();
	}

	//---void-------------------------------------------------
	//	진행여부 따라 끝내기
	public void	CheckEndGame()
	{
    // Game over stops the turn and informs the puzzle. Otherwise hero skill counters advance one
    // turn, and the turn either ends or first runs the player's attack buffs in BUFFATTACK.
    if (m_bGameOver)
    {
      System.GC.Collect();

      if (CMData.instance.mPuzzle_DungeonRaid)
      {
      }
      else
      {
        mg_puzzle_cross.instance.GameOver();
      }

      return;
    }

    // 우리편 공격 끝 처리하기
    MyArmySkillTurnUp();

    bool bCheckResult = PlayerBuffManager.instance.CheckUseBuffList(m_PlayerBuffList);

    if (!bCheckResult)
    {
      EndTurn();
    }
    else
    {
      //버프 공격
      m_nBuffAttackCount = 0;
      mNowMyArmyAttackTimeGap = 0.0f;
      mMaxMyArmyAttackTimeGap = 0.2f;

      mDStatus = DSTATUS.BUFFATTACK;
    }
	}

	private void EndTurn()
	{
	  // Ages player buffs and hands control back to the puzzle, unless the clear sequence is
	  // running or, outside PVP, the stage has ended.
	  if (mDStatus != DSTATUS.RT_GAME_END_EFFECT)
	  {
      PlayerBuffManager.instance.CheckDeleteBuffList(m_PlayerBuffList, true, null);

      if (GameManager.instance.m_bPVPMode)
      {
        ReadyGame();
      }
      else if (!EnemyManager.instance.isStageEnd())
      {
        // 다시 상태로 돌아가기
        ReadyGame();
      }
    }
	}

	//---void-------------------------------------------------
	//	속성 계산식
	private float	AttributeOffsetMultiple(string baseAttri, string targetAttri)
	{
		//	공격유리속성
		//	공격불리속성 = (1/2) 배 데미지
		//	공격유리속성	
		//	공격불리속성 = 2배 데미지

		//	물 > 불 > 나무 > 물 
		//	빛 > 어둠 > 빛

		//F < T < W < F
		//L > D > L

		if(baseAttri.Equals("F"))
		{
			if(targetAttri.Equals("W"))
			{
				return 0.5f;
			}

			if(targetAttri.Equals("T"))
			{
				return 2.0f;
			}

			// Normal
			return 1.0f;
		}

		if(baseAttri.Equals("W"))
		{
			if(targetAttri.Equals("T"))
			{
				return 0.5f;
			}

			if(targetAttri.Equals("F"))
			{
				return 2.0f;
			}
			// Normal
			return 1.0f;
		}

		if(baseAttri.Equals("T"))
		{
			if(targetAttri.Equals("W"))
			{
				return 2.0f;
			}

			if(targetAttri.Equals("F"))
			{
				return 0.5f;
			}
			// Normal
			return 1.0f;
		}

		if(baseAttri.Equals("L"))
		{
			if(targetAttri.Equals("D"))
			{
				return 2.0f;
			}

			// Normal
			return 1.0f;
		}

		if(baseAttri.Equals("D"))
		{
			if(targetAttri.Equals("L"))
			{
				return 2.0f;
			}
			// Normal
			return 1.0f;
		}

		// L and D have only a strong case; every other pair, including unknown codes, is neutral.
		return  1.0f;
	}

	// 수식 만들기
	// Formula : Total Damage Calculation = 공격력 +  공격력*25%*(콤보수-3) 

	//---int--------------------------------------------------
  //	수식에 따른 대미지 계산값 얻기
	private int		CalTotalDamage(int attackpower, int bubblecount)
	{
		// ATK + ATK x 25% x (bubbles - 3), truncated: ATK 100 with 3 bubbles gives 100, with 4
		// gives 125, with 5 gives 150.
		int damage;
		damage = (int)(attackpower + ((bubblecount - 3) * attackpower * 0.25f));

		return damage;
	}

	//---int--------------------------------------------------
	//	속성에 따른 대미지 계산값 얻기
	private int		CalOffsetDamage(int totaldamage, float offsetmultiple)
	{
		// Returns totaldamage x (1 - offsetmultiple), truncated: 100 with 0.5 gives 50.
		return (int)(totaldamage - (totaldamage*offsetmultiple));
	}

	//---int--------------------------------------------------
	//	수식에 따른 회복 계산값 얻기
	private int		CalTotalHeal(int PlayerRecup, int bubblecount )
	{
		int heal;
		// Same shape as CalTotalDamage for heal: recup 40 with 5 bubbles gives 40 + 2 x 40 x 0.25
		// = 60.
		heal = (int)(PlayerRecup + ((bubblecount - 3) * PlayerRecup * 0.25f));

		return heal;
	}

	// 아군 공격하기
  private	void CalMyArmyDamage(ComboResult result, Vector3 vec, int nXindex)
  {
    //공격되어지는 놈만 계산한다. 
    for (int i = 0; i < PartyListOBJ.Count; i++)
    {
      // mAttribute is one-based against GetStrAtt. Every hero button whose attribute matches gets
      // this burst's damage added to its pending attack, and a ball flies from the burst to the
      // button. ATK 100 with an AT17 value of 1.5 for all heroes (option 5) and 4 bubbles gives
      // (int)(150 + 150 x 0.25) = 187.
      string strAtt = GameManager.instance.GetStrAtt(result.mAttribute - 1);

      if (PartyListOBJ[i].sAtt == strAtt)
      {
        int nPartyIndex = int.Parse(PartyListOBJ[i].name);

        float fAttackPower = listParty[nPartyIndex].GetHeroATK();

        Debug.Log("TurnAttack!!!" + m_bAT17TurnAtt);

        if (m_bAT17TurnAtt)
        {
          if (m_nAT17TurnAttOpt == 5)
          {
            Debug.Log("TurnAttack!!!");

            fAttackPower *= m_fAT17TurnAttVal;
          }
          else if (PartyListOBJ[i].sAtt == GameManager.instance.GetStrAtt(m_nAT17TurnAttOpt))
          {
            fAttackPower *= m_fAT17TurnAttVal;
          }
        }

        int	nDamage = CalTotalDamage((int)fAttackPower, result.mBubbleCount); //3=default

        //POP 표시
        listParty[nPartyIndex].m_nCurrentATK += nDamage;

        listParty[nPartyIndex].m_nComboCount++;

        //각 케릭이 가지고 있는 콤보 수를 체크해서
        if (result.mBubbleCount >= 6)
        {
          // A burst of 6 or more bubbles turns the hero's attack into an all-enemy attack for this
          // move; the flag stays set through later smaller bursts until ReadyGame clears it.
          listParty[nPartyIndex].m_bAllAttack = true;
        }
        else if (!listParty[nPartyIndex].m_bAllAttack)
        {
          listParty[nPartyIndex].m_bAllAttack = false;
        }

        PartyListOBJ[i].ReserveAttackPower(listParty[nPartyIndex].m_nCurrentATK);

        // 공격하는 에니매이션
        ShotBall(vec, PartyListOBJ[i].transform.position, PartyListOBJ[i].sAtt, false, 0, true,
          PartyListOBJ[i].gameObject, "SetAttackPower", null, nXindex, nPartyIndex);
      }
    }

    //회복하는 에니매이션
    if (result.mAttribute == 6)
    {
      // Attribute 6 is the heal bubble. Heal accumulates across bursts, and the ball carries the
      // running total to PlayerArea's SetHealAni.
      m_nFinalRecup += CalTotalHeal(m_nPlayerRecup, result.mBubbleCount);

      ShotBall(vec, PlayerArea.transform.position, "6", false, 0, true, PlayerArea.gameObject,
        "SetHealAni", m_nFinalRecup, nXindex, 3);
    }
  }

  //---void-------------------------------------------------
  //	빵 터지기 계산
  private	void CalMyArmyBBangTuigiSBubble(SBubbleList mSbubbleList)
  {
    //공격되어지는 놈만 계산한다. 
    for (int i = 0; i < PartyListOBJ.Count; i++)
    {
      // Adds a quarter of the hero's ATK to the pending attack of every hero whose attribute
      // number matches the entry, and sends a ball toward the player.
      int nIndex = int.Parse(PartyListOBJ[i].name);

      if (GameManager.instance.GetIntAtt(listParty[nIndex].m_sAtt) == mSbubbleList.m_nAtt)
      {
        listParty[nIndex].m_nCurrentATK += (int)(listParty[nIndex].GetHeroATK() * 0.25f);

        PartyListOBJ[i].ShowBBangTuigiAni(listParty[nIndex].m_nCurrentATK);

        Vector3 vec2 = PlayerArea.GetPlayerPos();
        Vector3 vec = new Vector3(vec2.x, vec2.y, vec2.z);

        // 공격하는 에니매이션
        CharBall(PartyListOBJ[i].transform.position, vec, PartyListOBJ[i].sAtt, false, 0, false,
        null, string.Empty, null);
      }
    }
  }

  //---void-------------------------------------------------
	//	아군에게 빵 터지기에 따른 처리
	private	void	CalMyArmyBBangTuigiDamage(int BBangTuigiCount)
	{
    // Combo phase calculation. For a combo of N > 1 each hero's pending attack is scaled by 1 +
    // 0.25 x (N - 1), so 200 with N = 4 becomes 350; leader skills, GetAT2021IncAttack buffs and
    // AT14 then apply in that order. With N = 1 the same bonuses apply, but the number is redrawn
    // only if it changed.
    bool bFeverShow = false;

    for (int i = 0; i < PartyListOBJ.Count; i++)
    {
      int nIndex = int.Parse(PartyListOBJ[i].name);

      if (listParty[nIndex].m_nCurrentATK > 0)
      {
        bFeverShow = true;
        break;
      }
    }

    if (bFeverShow)
    {
      SoundManager.instance.PlaySound("number_count");
    }

		for (int i = 0; i < PartyListOBJ.Count; i++)
		{
			int nIndex = int.Parse(PartyListOBJ[i].name);
      
			if (listParty[nIndex].m_nCurrentATK > 0)
			{
				//평타 계산
				if (BBangTuigiCount > 1)
				{
					int nPlayerAtt = listParty[nIndex].m_nCurrentATK;
					float fRate = ((float)(BBangTuigiCount - 1) * 0.25f) + 1.0f;
					listParty[nIndex].m_nCurrentATK = (int)((float)nPlayerAtt * fRate);

					GameManager.instance.WriteLog("Normal Damage: " + listParty[nIndex].m_nCurrentATK);
                  
          int nNewPlayerAtt = GetLeaderSkillAtt(listParty[nIndex].m_nCurrentATK, listParty[nIndex]);
					listParty[nIndex].m_nCurrentATK = nNewPlayerAtt;

					GameManager.instance.WriteLog("Check LeaderSkill Inc: " + listParty[nIndex].m_nCurrentATK);

          listParty[nIndex].m_nCurrentATK = PlayerBuffManager.instance.GetAT2021IncAttack(m_PlayerBuffList, listParty[nIndex].m_nCurrentATK);

          GameManager.instance.WriteLog("Check AT2021IncAttack Inc: " + listParty[nIndex].m_nCurrentATK);

          if (m_bAT14TurnPass)
          {
            float fdamage = (float)listParty[nIndex].m_nCurrentATK * m_fAT14TurnPassVal;
            listParty[nIndex].m_nCurrentATK = (int)fdamage;

            GameManager.instance.WriteLog("Check AT14TurnPass Inc: " + listParty[nIndex].m_nCurrentATK);
          }

          PartyListOBJ[i].ShowBBangTuigiAni(listParty[nIndex].m_nCurrentATK);
				}
				else
				{
					int nPlayerAtt = listParty[nIndex].m_nCurrentATK;
					int nNewPlayerAtt = GetLeaderSkillAtt(listParty[nIndex].m_nCurrentATK, listParty[nIndex]);

					GameManager.instance.WriteLog("Check LeaderSkill Inc: " + nNewPlayerAtt);

          nNewPlayerAtt = PlayerBuffManager.instance.GetAT2021IncAttack(m_PlayerBuffList, nNewPlayerAtt);

          GameManager.instance.WriteLog("Check AT2021IncAttack Inc: " + nNewPlayerAtt);

          if (m_bAT14TurnPass)
          {
            float fdamage = (float)nNewPlayerAtt * m_fAT14TurnPassVal;

            nNewPlayerAtt = (int)fdamage;

            GameManager.instance.WriteLog("Check AT14TurnPass Inc: " + nNewPlayerAtt);
          }
          
          if (nPlayerAtt != nNewPlayerAtt)
					{
						listParty[nIndex].m_nCurrentATK = nNewPlayerAtt;

						GameManager.instance.WriteLog("listParty [nIndex].m_nCurrentATK : " + listParty[nIndex].m_nCurrentATK);

						PartyListOBJ[i].ShowBBangTuigiAni(listParty[nIndex].m_nCurrentATK);
					}
				}

        Vector3 vec2 = PlayerArea.GetPlayerPos();
        Vector3 vec = new Vector3(vec2.x, vec2.y, vec2.z);

        // 공격하는 에니매이션
        CharBall(PartyListOBJ[i].transform.position, vec, PartyListOBJ[i].sAtt, false, 0, false,
        null, string.Empty, null);
      }
		}

		//회복처리
		int nHealRecp = 0;
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS04")
    {
      nHealRecp = SkillManager.instance.GetHealRecp(m_classLeaderSkill, listParty[0]);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS04")
    {
      nHealRecp += SkillManager.instance.GetHealRecp(m_classMercSkill, listParty[5]);
    }

    int nNewHeal = PlayerBuffManager.instance.GetAddHeal(m_PlayerBuffList);

    nHealRecp += nNewHeal;

    // Heal: with a combo, 100 heal at N = 3 becomes 150 plus LS04 and buff heals; without heal
    // bubbles, only skill heals are shown, and only when positive.
    if (m_nFinalRecup > 0)
		{
      SoundManager.instance.PlaySound("number_count");

      if (BBangTuigiCount > 1)
			{
				float fRate = ((float)(BBangTuigiCount - 1) * 0.25f) + 1.0f;

				m_nFinalRecup = (int)((float)m_nFinalRecup * fRate);

        m_nFinalRecup += nHealRecp;

        PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
			}
			else
			{
				if (nHealRecp > 0)
				{
					m_nFinalRecup += nHealRecp;
					PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
				}
			}
    }
    else
    {
      if (nHealRecp > 0)
      {
        m_nFinalRecup += nHealRecp;
        PlayerArea.ShowBBangTuigiAni(m_nFinalRecup);
      }
    }    
  }

	// 적 체력에 따른 정렬
	private int SortEnemyHPList(HeroClass m1, HeroClass m2)
	{
		HeroClass one = m1;
		HeroClass two = m2;

		if(one.m_nCurrentEnemyHP > two.m_nCurrentEnemyHP)
			return 0;
		return -1;
	}

	private	int		TargetToEnemy(int armyindex)
	{
		// Automatic target: the living enemy with the least HP. On a tie it takes the one with the
		// smallest current attack countdown, the first found winning further ties. It returns a
		// name index, or -1 when no enemy is alive.
		int nTargetEnemyIndex = -1;

		long fEnemyMaxHP = CheckMaxHp;

		int fEmemyIndex = -1;

		bool bSameHP = false;

		//Find HP Min Enemy
		for(int i=0; i< EnemyListOBJ.Count; i++)
		{
			int nIndex = int.Parse(EnemyListOBJ[i].name);

			if(
				EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 
				&& 
        !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie
        &&
				(fEnemyMaxHP > EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP)
				)
			{
        fEnemyMaxHP = EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP;
				fEmemyIndex = nIndex;
      }
		}

    //체력이 가장 낮은 적을 찾은 경우
		if(fEmemyIndex != -1)
		{
			// 같은 체력에 대한 리스트 만들고
			List<int>	FindHP = new List<int>();	
			FindHP.Clear();

			for(int i=0; i< EnemyListOBJ.Count; i++)
			{
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if(
					EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 
					&&
          !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie
          && 
					fEnemyMaxHP == EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP
					)
				{
					FindHP.Add(nIndex);
        }
			}

			// A single lowest-HP enemy is returned at once.
			if(FindHP.Count == 1)
			{
				return FindHP[0];
			}
			//체력보다 턴의 수로 계산을 해본다.

			int nMaxTurn = 999;
			for(int i=0; i< FindHP.Count; i++)
			{
        // The tie-break indexes the list with the stored name index, relying on names matching
        // positions.
        int nTurnInfo = EnemyListOBJ[FindHP[i]].m_classEnemy.m_nEnemyCurrentATKTurn;

        if (nMaxTurn > nTurnInfo)
        {
          nMaxTurn = nTurnInfo;
          fEmemyIndex = FindHP[i];
        }
			}
			return fEmemyIndex;
		}

    // 체력체크 대상을 못찾은 경우
		for(int i=0; i< EnemyListOBJ.Count; i++)
		{
			// Reached only when no living enemy has HP below CheckMaxHp; returns the first living
			// one.
			int nIndex = int.Parse(EnemyListOBJ[i].name);
			
			if(
				EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 && 
        !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie
				)
			{
				nTargetEnemyIndex = nIndex;
				return nTargetEnemyIndex;
			}
		}

		return nTargetEnemyIndex;
	}

  //---void-------------------------------------------------
  //	아군이 콤보수에 따른 공격
  private void CallAttackToEnemy()
  {
    // Runs once per 0.1 s tick, with pending heal applied first. The first hero button with
    // pending attack fires, is zeroed and ends the tick, so heroes attack one per tick. After all
    // heroes, the leader's LS05 and then the slot-5 LS05 each add one tick of attacks on every
    // living enemy, guarded by SkillManager flags. A tick with nothing left calls EndMyArmyAttack
    // and resets those flags.
    GameManager.instance.WriteLog("CallAttackToEnemy!!!");

    bool bAllAttackEnd = true;

    //First Heal
    if (m_nFinalRecup > 0)
    {
      PlayerArea.SetHeal(m_nFinalRecup);
      m_nFinalRecup = 0;
    }

    //공격되어지는 놈만 계산한다. 
    for (int i = 0; i < PartyListOBJ.Count; i++)
    {
      int nPartyIndex = int.Parse(PartyListOBJ[i].name);

      // 공격자가 누군지 파악이 되고나면
      // 공격이 비교가 될것이다.
      if (listParty[nPartyIndex].m_nCurrentATK > 0)
      {
        if (GameManager.instance.m_bPVPMode)
        {
          if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
          {
            int nAttValue = listParty[nPartyIndex].m_nCurrentATK;

            SetPVPAttack(false, nPartyIndex, i, nAttValue);

            listParty[nPartyIndex].m_nCurrentATK = 0;
            PartyListOBJ[i].ShowBBangTuigiAni(0);

            bAllAttackEnd = false;

            break;
          }
        }
        else
        {
          // All-attack heroes hit every living enemy with their full pending attack.
          if (listParty[nPartyIndex].m_bAllAttack)
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              // 적의 위치에 따라 값 수정하기
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (
                EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
                !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                int fAttackPower = listParty[nPartyIndex].m_nCurrentATK;

                SetAttack(true, nPartyIndex, nIndex, i, ii, fAttackPower);
              }
            }
            listParty[nPartyIndex].m_nCurrentATK = 0;
            PartyListOBJ[i].ShowBBangTuigiAni(0);
            PartyListOBJ[i].HideWindEffect();

            bAllAttackEnd = false;

            break;
          }
          else
          {
            // 타겟을 고르기
            int nEnemyIndex = 0;
            // A player-selected enemy is used as is; otherwise TargetToEnemy picks one. With no
            // target the attack is discarded, and the tick still counts.
            if (m_nSelectEnemy != -1)
            {
              nEnemyIndex = m_nSelectEnemy;
            }
            else
            {
              nEnemyIndex = TargetToEnemy(i);
            }

            // 타겟이 없는 경우
            if (nEnemyIndex == -1)
            {
              listParty[nPartyIndex].m_nCurrentATK = 0;
              PartyListOBJ[i].ShowBBangTuigiAni(0);
              PartyListOBJ[i].HideWindEffect();

              bAllAttackEnd = false;
              break;
            }

            int fAttackPower = listParty[nPartyIndex].m_nCurrentATK;

            SetAttack(false, nPartyIndex, nEnemyIndex, i, nEnemyIndex, fAttackPower);

            listParty[nPartyIndex].m_nCurrentATK = 0;
            PartyListOBJ[i].ShowBBangTuigiAni(0);

            bAllAttackEnd = false;
            break;
          }          
        }
      }
    }

    //Added LeaderSkill Attack
    //LeaderSkill에 지정한 속성만큼 공격한다
    if (m_classLeaderSkill != null && bAllAttackEnd && !SkillManager.instance.bUseLeaderSkill)
    {
      if (m_classLeaderSkill.m_sSkillType == "LS05")
      {
        SkillManager.instance.bUseLeaderSkill = true;

        if (GameManager.instance.m_bPVPMode)
        {
          if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
          {
            int fAddAtk = SkillManager.instance.GetAddAttackDamage(m_classLeaderSkill, listParty[0], null);

            int fAddAtt = GetLeaderSkillAtt(fAddAtk, listParty[0]);

            int nPartyOBJIndex = GetPartyOBJListIndex("0");


            SetPVPAttack(false, 0, nPartyOBJIndex, fAddAtt);
          }
        }
        else
        {
          for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
          {
            // 적의 위치에 따라 값 수정하기
            int nIndex = int.Parse(EnemyListOBJ[ii].name);

            if (
              EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
              !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
            {
              int fAddAtk = SkillManager.instance.GetAddAttackDamage(m_classLeaderSkill, 
                listParty[0],
                EnemyListOBJ[ii].m_classEnemy);

              int fAddAtt = GetLeaderSkillAtt(fAddAtk, listParty[0]);

              int nPartyOBJIndex = GetPartyOBJListIndex("0");

              SetAttack(true, 0, nIndex, nPartyOBJIndex, ii, fAddAtt);
            }
          }
        }

        bAllAttackEnd = false;
      }
    }

    if (m_classMercSkill != null && bAllAttackEnd && !SkillManager.instance.bUseMercSkill)
    {
      if (m_classMercSkill.m_sSkillType == "LS05")
      {
        SkillManager.instance.bUseMercSkill = true;
        for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
        {
          // 적의 위치에 따라 값 수정하기
          int nIndex = int.Parse(EnemyListOBJ[ii].name);

          if (
            EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
            !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
          {
            int fAddAtk = SkillManager.instance.GetAddAttackDamage(m_classMercSkill, 
              listParty[5],
              EnemyListOBJ[ii].m_classEnemy);

            int fAddAtt = GetLeaderSkillAtt(fAddAtk, listParty[5]);

            int nPartyOBJIndex = GetPartyOBJListIndex("5");

            SetAttack(true, 5, nIndex, nPartyOBJIndex, ii, fAddAtt);
          }
        }

        bAllAttackEnd = false;
      }
    }

    // AT14 ends on the first tick, since its multiplier was already folded in during the combo
    // phase.
    if (m_bAT14TurnPass)
    {
      m_bAT14TurnPass = false;
      m_fAT14TurnPassVal = 0.0f;
    }

    GameManager.instance.WriteLog("CallAttackToEnemy!!! check :" + bAllAttackEnd);

    // 다 끝났나를 파악하기
    if (bAllAttackEnd == true)
    {
      GameManager.instance.WriteLog("CallAttackToEnemy!!! EndMyArmyAttack");
      PlayerArea.HideText();
      EndMyArmyAttack();

      SkillManager.instance.bUseLeaderSkill = false;
      SkillManager.instance.bUseMercSkill = false;
    }
    else
    {
      GameManager.instance.WriteLog("CallAttackToEnemy!!! CharAniAttack");
      // While attacks remain, the player character plays its attack animation each tick.
      PlayerArea.CharAniAttack();
    }
  }

  //---int---------------------------------------------------
  //	파티 오브젝트 리스트의 인덱스 구함
  private int GetPartyOBJListIndex(string strIndex)
	{
		// Finds the button whose name equals the slot string; returns -1 when that slot has no
		// button.
		for(int i=0; i<PartyListOBJ.Count; i++)
		{
			if(PartyListOBJ[i].name == strIndex)
			{
				return i;
			}
		}

    return -1;
  }

  //---int---------------------------------------------------
  //	적 오브젝트 리스트의 인덱스 구함
  public  int  GetEnemyOBJListIndex(int nIndex)
  {
    // Converts an enemy name index to its list position; returns -1 when absent.
    for (int i = 0; i < EnemyListOBJ.Count; i++)
    {
      if (EnemyListOBJ[i].name == nIndex.ToString())
      {
        return i;
      }
    }

    return -1;
  }

  //---int---------------------------------------------------
  //	리더 스킬에 의한 공격력 가중
  private int	GetLeaderSkillAtt(int nATK, HeroClass hero)
  {
    // Applies leader-skill attack bonuses in a fixed order, each feeding the next: leader LS01,
    // LS11, LS13, LS14, then the slot-5 skill's LS01, LS11, LS13, LS14, then leader LS02 and
    // slot-5 LS02. LS11 and LS13 read health as a whole percent (300 of 1000 gives 30); LS14 reads
    // the current combo count.
    int nAttk = nATK;

    float fHealthPer = 0.0f;
    fHealthPer = ((float)PlayerArea.fCurrentHealth / (float)PlayerArea.fMaxHealth) * 100.0f;

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS01")
    {
      nAttk = SkillManager.instance.GetAttAtkUpgrade(m_classLeaderSkill, GameManager.instance.GetIntAtt(hero.m_sAtt), nAttk);
    }

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS11")
    {
      nAttk = SkillManager.instance.GetHPDownAtkUpgrade(m_classLeaderSkill, (int)fHealthPer, nAttk);
    }

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS13")
    {
      nAttk = SkillManager.instance.GetHPUpAtkUpgrade(m_classLeaderSkill, (int)fHealthPer, nAttk);
    }

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS14")
    {
      nAttk = SkillManager.instance.GetComboAtkUpgrade(m_classLeaderSkill, mBBangTuigiCount, nAttk);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS01")
    {
      Debug.Log("1");
      nAttk = SkillManager.instance.GetAttAtkUpgrade(m_classMercSkill, GameManager.instance.GetIntAtt(hero.m_sAtt), nAttk);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS11")
    {
      Debug.Log("2");
      nAttk = SkillManager.instance.GetHPDownAtkUpgrade(m_classMercSkill, (int)fHealthPer, nAttk);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS13")
    {
      Debug.Log("3");
      nAttk = SkillManager.instance.GetHPUpAtkUpgrade(m_classMercSkill, (int)fHealthPer, nAttk);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS14")
    {
      Debug.Log("4");
      nAttk = SkillManager.instance.GetComboAtkUpgrade(m_classMercSkill, mBBangTuigiCount, nAttk);
    }

    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS02")
    {
      nAttk = SkillManager.instance.GetTypeAtkUpgrade(m_classLeaderSkill, GameManager.instance.GetIntType(hero.m_sTendencyType), nAttk);
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS02")
    {
      Debug.Log("5");
      nAttk = SkillManager.instance.GetTypeAtkUpgrade(m_classMercSkill, GameManager.instance.GetIntType(hero.m_sTendencyType), nAttk);
    }

    return nAttk;
  }

  private void SetAttack(bool bAllAtk, int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex,
    int nEnemyOBJTargetIndex, int nATK)
  {
    // Resolves one hero hit on an enemy. Fever replaces the attacker's attribute. Damage is ATK x
    // attribute multiplier minus defence (defence less DEF debuffs, floored at 0), at least 1, so
    // ATK 200 at 2.0 against defence 50 deals 350. HP is clamped at 0, the remaining HP travels
    // with the projectile to the enemy's Hit, and a killed enemy loses its attack and target
    // marker.
    m_nSkillAttackGrade = 0;

    int fAttackPower = nATK;

    // Fever Mode
    string strAtt = listParty[nPartyIndex].m_sAtt;

    if (m_bFeverMode)
    {
      strAtt = GameManager.instance.GetStrAtt(m_nFeverAtt);
    }

    // 피해 입는 대상의 속성도 비교할 것!
    float fattmulti = AttributeOffsetMultiple(strAtt, EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_sAtt);

    float fEnemyDef = 0.0f;

    if (fattmulti == 2.0f)
    {
      fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF();
    }
    else if (fattmulti == 0.5f)
    {
      fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF();
    }
    else
    {
      fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF();
    }

    int nBuffDefDec = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyOBJTargetIndex].m_EnemyDebuffList, EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy);
    fEnemyDef -= nBuffDefDec;

    if (fEnemyDef < 0.0f)
    {
      fEnemyDef = 0.0f;
    }

    int fAttack = 1;
    if (fEnemyDef < fAttackPower * fattmulti)
    {
      fAttack = (int)((fAttackPower * fattmulti) - fEnemyDef);
    }

    EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP -= fAttack;

    if (EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP = 0;
    }
    
    float fSizeW = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x / 2;
    float fSizeH = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.y / 2;

    //타격대상은 적이다.
    Vector3 vec = new Vector3(
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + fSizeW,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);

    Vector3 vec2 = PlayerArea.GetAttackPlayerPos();
    Vector3 vec3 = new Vector3(vec2.x, vec2.y, vec2.z);

    CreateAttackBall(EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_sEnemySizeType,
      vec3, vec, strAtt, true,
      fAttack, true, EnemyListOBJ[nEnemyOBJTargetIndex].gameObject, "Hit", EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP);

    PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

    Debug.Log("EnemyListOBJ [nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP = "
      + EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP + " == " + nEnemyOBJTargetIndex);

    if (EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentATK = 0;

      if (nEnemyIndex == m_nSelectEnemy)
      {
        m_nSelectEnemy = -1;
        m_bSelectEnemy = false;
      }

      EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
    }
  }

  //---void-------------------------------------------------
  //	Check Dot Debuff Damage
  private void	CheckHpDecDeBuff()
  {
    // Damage-over-time tick. In PVP the damage goes through m_PvPEnemy.Hit, and m_nPvPEnemyPreHP
    // serves only as scratch: set from real HP, reduced, then left at 0. Outside PVP, HP is
    // reduced directly and clamped at 0, Hit is also called with the value, and killed enemies
    // lose their attack and target marker.
    if (GameManager.instance.m_bPVPMode)
    {
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        long nValue = PlayerBuffManager.instance.CheckHPDECDuff_PVP(m_PvPEnemy.m_EnemyDebuffList);

        long nAT10Value = PlayerBuffManager.instance.CheckAT10Debuff_PVP(m_PvPEnemy.m_EnemyDebuffList);

        if (nValue > 0)
        {
          m_nPvPEnemyPreHP = m_PvPEnemy.m_nCurrentEnemyHP;

          int nDamage = (int)nValue;

          m_PvPEnemy.Hit(nDamage);

          m_PvPEnemy.PlayDebuffAni(nDamage, "D");

          m_nPvPEnemyPreHP -= nDamage;

          if (m_nPvPEnemyPreHP <= 0)
          {
            Debug.Log("Die!!!!!!!!!!!!!!!!!!!!!!");
            m_PvPEnemy.m_bDie = true;
          }

          m_nPvPEnemyPreHP = 0;
        }
      }
    }
    else
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 &&
          !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
        {
          long nValue = PlayerBuffManager.instance.CheckHPDECDuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          if (nValue > 0)
          {
            EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP -= nValue;

            if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP <= 0)
            {
              EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP = 0;
            }

            EnemyListOBJ[i].Hit(nValue);

            EnemyListOBJ[i].PlayDebuffAni((int)nValue, "D");

            float fSizeW = EnemyListOBJ[i].CharImg.transform.localScale.x / 2;
            float fSizeH = EnemyListOBJ[i].CharImg.transform.localScale.y / 2;

            if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP <= 0)
            {
              EnemyListOBJ[i].m_classEnemy.m_nCurrentATK = 0;

              if (nIndex == m_nSelectEnemy)
              {
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
              }

              EnemyListOBJ[i].SetTarget(false);
            }
          }
        }
      }
    }
  }

  //---void-------------------------------------------------
  //	Check AT10 Debuff
  private void CheckAT10DeBuff()
  {
    // Same flow as CheckHpDecDeBuff, for AT10 debuffs.
    if (GameManager.instance.m_bPVPMode)
    {
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        long nValue = PlayerBuffManager.instance.CheckAT10Debuff_PVP(m_PvPEnemy.m_EnemyDebuffList);

        if (nValue > 0)
        {
          m_nPvPEnemyPreHP = m_PvPEnemy.m_nCurrentEnemyHP;

          int nDamage = (int)nValue;

          m_PvPEnemy.Hit(nDamage);

          m_PvPEnemy.PlayDebuffAni(nDamage, "D");

          m_nPvPEnemyPreHP -= nDamage;

          if (m_nPvPEnemyPreHP <= 0)
          {
            Debug.Log("Die!!!!!!!!!!!!!!!!!!!!!!");
            m_PvPEnemy.m_bDie = true;
          }

          m_nPvPEnemyPreHP = 0;
        }
      }
    }
    else
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        int nIndex = int.Parse(EnemyListOBJ[i].name);

        if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
        {
          long nValue = PlayerBuffManager.instance.CheckAT10Debuff(EnemyListOBJ[i].m_EnemyDebuffList, EnemyListOBJ[i].m_classEnemy);

          if (nValue > 0)
          {
            EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP -= nValue;

            if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP <= 0)
            {
              EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP = 0;
            }

            EnemyListOBJ[i].Hit(nValue);

            EnemyListOBJ[i].PlayDebuffAni((int)nValue, "D");

            float fSizeW = EnemyListOBJ[i].CharImg.transform.localScale.x / 2;
            float fSizeH = EnemyListOBJ[i].CharImg.transform.localScale.y / 2;

            if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP <= 0)
            {
              EnemyListOBJ[i].m_classEnemy.m_nCurrentATK = 0;

              if (nIndex == m_nSelectEnemy)
              {
                m_nSelectEnemy = -1;
                m_bSelectEnemy = false;
              }

              EnemyListOBJ[i].SetTarget(false);
            }
          }
        }
      }
    }
  }

  //---void-------------------------------------------------
  //	스테이지 처리시 얻는 금액 계산
  public void SetGetMoney(int nCurrentStage)
  {
    // Adds the stage's gold reward and refreshes both money labels.
    m_nGetMoney += MissionQuestManager.instance.GetDropGold(nCurrentStage);
    MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
    MenuAreaCon.MoneyTextBG.text = MenuAreaCon.MoneyText.text;
  }

	//---void-------------------------------------------------
	//	몬스터 처치 골드
	public	void SetGetKillGold()
	{
		// Adds kill gold for the current stage and, with mg_puzzle_cross, saves in-progress state,
		// PVP included.
		m_nGetMoney += MissionQuestManager.instance.GetKillGold( mNowStageNum );		
		MenuAreaCon.MoneyText.text = m_nGetMoney.ToString();
		MenuAreaCon.MoneyTextBG.text = MenuAreaCon.MoneyText.text;

    if (!CMData.instance.mPuzzle_DungeonRaid)
    {
      mg_puzzle_cross.instance.SaveGameData("ING", false);
    }
	}

  //---void-------------------------------------------------
  //	드랍 재료 획득
  public void SetGetRune()
  {
    m_nGetRune += 1;					//얻어온 드랍재료
    MenuAreaCon.RuenText.text = m_nGetRune.ToString();
    MenuAreaCon.RuenTextBG.text = MenuAreaCon.RuenText.text;
  }

  //---void-------------------------------------------------
  //	플레이어 공격력 초기화
  public void ResetPlayerWindow()
  {
    // Zeroes any pending hero attack left after the attack phase and clears its display.
    for (int i = 0; i < PartyListOBJ.Count; i++)
    {
      int nIndex = int.Parse(PartyListOBJ[i].name);

      if (listParty[nIndex].m_nCurrentATK > 0)
      {
        listParty[nIndex].m_nCurrentATK = 0;

        PartyListOBJ[i].ShowBBangTuigiAni(0);
        PartyListOBJ[i].HideWindEffect();
      }
    }
  }

  //---void-------------------------------------------------
  //	우리편 순환주기 수정
  private void MyArmySkillTurnUp()
  {
    SkillTurnInc();
  }

  //---void-------------------------------------------------
  //	스킬 턴 인크리
  private void SkillTurnInc()
  {
    // Advances the skill counter of every filled slot by one (PVP leaves out the last slot). The
    // full-skill effect lights on the step that reaches the use turn: with a use turn of 3, the
    // step from 2 to 3 lights it. Counters keep growing past the use turn.
    int nMaxParty = PartyManager.instance.MaxParty;

    if (GameManager.instance.m_bPVPMode)
    {
      nMaxParty = PartyManager.instance.MaxParty - 1;
    }

    for (int i = 0; i < nMaxParty; i++)
    {
      if (listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_nSkillIndex != 0)
      {
        if (listParty[i].m_nCurrentSkillTurn >= listParty[i].m_nSkillUseTurn-1)
        {
          int nIndex = GetPartyOBJListIndex(i.ToString());
          PartyListOBJ[nIndex].ShowFullSkillEff();
          listParty[i].m_nCurrentSkillTurn++;
        }
        else
        {
          listParty[i].m_nCurrentSkillTurn++;
        }
      }
    }
  }

  //---void-------------------------------------------------
  //	적의 공격을 계산 처리
  private bool CalEnemyAttackDamage()
  {
    // Counts down every living enemy's attack turn and updates its display. Each living enemy at 0
    // or below is due: its current attack is set and it joins EnemyAttackList. An enemy at
    // countdown 1 becomes due this round. Returns false when nobody is due.
    EnemyAttackList.Clear();
    m_bStartEnemyAttack = false;

    int  fWarriorAttack = 0;
    for (int i = 0; i < EnemyListOBJ.Count; i++)
    {
      int nIndex = int.Parse(EnemyListOBJ[i].name);

      if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0)
      {
        EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn--;

        GameManager.instance.WriteLog("Enemy Turn Info : " + EnemyListOBJ[i].name +
          " = " + nIndex + " = " + EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn
          + " = " + EnemyListOBJ[i].m_classEnemy.m_nEnemyATKTurn);

        EnemyListOBJ[i].decreaseTurn(EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn);
      }

      if (EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn <= 0 &&
        EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0)
      {
        EnemyListOBJ[i].m_classEnemy.m_nCurrentATK = EnemyListOBJ[i].m_classEnemy.GetEnemyATK();

        EnemyAttackList.Add(EnemyListOBJ[i]);

        fWarriorAttack += EnemyListOBJ[i].m_classEnemy.GetEnemyATK();
      }
    }

    if (EnemyAttackList.Count <= 0)
    {
      return false;
    }

    return true;
  }

  //---void-------------------------------------------------
  //	적이 아군 공격
  private void CallAttackToMyArmy(int nEnemyAttackCount)
  {
    // Delivers one strike. PVP: the opponent's attack, raised by player buffs, reduced by a leader
    // LS10 and by the player's damage-decrease buffs, at least 1.
    if (GameManager.instance.m_bPVPMode)
    {
      if (!m_bStartEnemyAttack)
      {
        m_bStartEnemyAttack = true;
      }

      float fHealthPer = ((float)m_nCurrentPlayerHealth / PlayerArea.fMaxHealth) * 100.0f;

      float fEnemypositionXOffset = 0.0f;
      float fEnemypositionYOffset = 0.0f;

      //타격대상은 PC이다.
      Vector3 vec = new Vector3(m_PvPEnemy.EnemyAttackTarget.transform.position.x + fEnemypositionXOffset,
        m_PvPEnemy.EnemyAttackTarget.transform.position.y + fEnemypositionYOffset,
        m_PvPEnemy.EnemyAttackTarget.transform.position.z);

      int nPreAtt = m_PvPEnemy.m_classEnemy.m_nAttack;

      if (m_PlayerBuffList.Count > 0)
      {
        nPreAtt = PlayerBuffManager.instance.GetRecvDamageInc(m_PlayerBuffList, nPreAtt);
      }

      if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS10")
      {
        nPreAtt = SkillManager.instance.GettHPDamageDecValue(m_classLeaderSkill, (int)fHealthPer, nPreAtt);
      }

      int nDamageDec = 0;
      if (m_PlayerBuffList.Count > 0)
      {
        nDamageDec = PlayerBuffManager.instance.GetDamageDec_PVP(m_PlayerBuffList, m_PvPEnemy);
      }

      int nFinalDamage = nPreAtt - nDamageDec;

      if (nFinalDamage <= 0)
      {
        nFinalDamage = 1;
      }

      string vSendString = m_PvPEnemy.m_classEnemy.m_sAtt1 + "," + nFinalDamage;

      m_PvPEnemy.SetAttack();

      CreateEnemyAttackBall(vec, PlayerArea.transform.position,
        m_PvPEnemy.m_classEnemy.m_sAtt1,
        false, m_PvPEnemy.m_classEnemy.m_nAttack, true,
        PlayerArea.gameObject, "Hit", vSendString);

      m_nCurrentPlayerHealth -= nFinalDamage;

      // 죽었다고 생각을 해보자
      if (m_nCurrentPlayerHealth <= 0)
      {
        CheckUserDie((int)fHealthPer);
      }
     }
    else
    {
      // Outside PVP: the strike by EnemyAttackList[nEnemyAttackCount]. Once a game over has been
      // decided and predicted health is gone, the rest of the round is skipped.
      int nIndex = int.Parse(EnemyAttackList[nEnemyAttackCount].name);

      // 이미 공격하였으므로
      // 다음 처리에서 넘기기
      if (m_bGameOver && m_nCurrentPlayerHealth <= 0)
      {
        SetNextWorkReserve(0.0f, "EndEnemyAttack", null);
        return;
      }

      // 적 공격이 있는 경우
      if (EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_nCurrentATK > 0)
      {
        if (!m_bStartEnemyAttack)
        {
          m_bStartEnemyAttack = true;
        }

        // Damage chain: enemy ATK, raised by player buffs, then LS03 (by enemy attribute) or LS10
        // (by health percent before the strike) for the leader and then for the slot-5 skill,
        // minus the enemy's ATK debuffs and the player's damage-decrease buffs, at least 1; a
        // guard buff makes it 0. ATK 100 cut to 80 by LS03, with a debuff of 10 and a buff of 20,
        // gives 50.
        float fHealthPer = ((float)m_nCurrentPlayerHealth / PlayerArea.fMaxHealth) * 100.0f;

        float fSizeW = EnemyAttackList[nEnemyAttackCount].CharImg.transform.localScale.x / 2;
        float fSizeH = EnemyAttackList[nEnemyAttackCount].CharImg.transform.localScale.y / 2;

        //타격대상은 PC이다.
        Vector3 vec = new Vector3(EnemyAttackList[nEnemyAttackCount].transform.position.x + fSizeW,
          EnemyAttackList[nEnemyAttackCount].transform.position.y + fSizeH,
          EnemyAttackList[nEnemyAttackCount].transform.position.z);

        int nPreAtt = EnemyAttackList[nEnemyAttackCount].m_classEnemy.GetEnemyATK();

        if (m_PlayerBuffList.Count > 0)
        {
          nPreAtt = PlayerBuffManager.instance.GetRecvDamageInc(m_PlayerBuffList, nPreAtt);
        }

        if (!GameManager.instance.m_bPVPMode)
        {
          if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS03")
          {
            nPreAtt = SkillManager.instance.GetATTDamageDecValue(m_classLeaderSkill, GameManager.instance.GetIntAtt(EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_sAtt), nPreAtt);
          }
          else if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS10")
          {
            nPreAtt = SkillManager.instance.GettHPDamageDecValue(m_classLeaderSkill, (int)fHealthPer, nPreAtt);
          }

          if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS03")
          {
            nPreAtt = SkillManager.instance.GetATTDamageDecValue(m_classMercSkill, GameManager.instance.GetIntAtt(EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_sAtt), nPreAtt);
          }
          else if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS10")
          {
            nPreAtt = SkillManager.instance.GettHPDamageDecValue(m_classMercSkill, (int)fHealthPer, nPreAtt);
          }
        }

        int nEnemyBuffDec = 0;
        if (EnemyAttackList[nEnemyAttackCount].m_EnemyDebuffList.Count > 0)
        {
          nEnemyBuffDec = PlayerBuffManager.instance.GetEnemyATKDec(EnemyAttackList[nEnemyAttackCount].m_EnemyDebuffList, EnemyAttackList[nEnemyAttackCount].m_classEnemy);
        }

        //positive
        int nDamageDec = 0;
        if (m_PlayerBuffList.Count > 0)
        {
          nDamageDec = PlayerBuffManager.instance.GetDamageDec(m_PlayerBuffList, EnemyAttackList[nEnemyAttackCount].m_classEnemy);
        }

        int nFinalDamage = nPreAtt - nDamageDec - nEnemyBuffDec;

        if (nFinalDamage <= 0)
        {
          nFinalDamage = 1;
        }

        //negative
        if (m_PlayerBuffList.Count > 0 &&
          PlayerBuffManager.instance.GetDamageGuard(m_PlayerBuffList, EnemyAttackList[nEnemyAttackCount].m_classEnemy))
        {
          nFinalDamage = 0;
        }

        // The projectile carries "attribute,damage" to PlayerArea's Hit.
        string vSendString = EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_sAtt + "," + nFinalDamage;

        CreateEnemyAttackBall(vec, PlayerArea.transform.position, 
          EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_sAtt, 
          false, EnemyAttackList[nEnemyAttackCount].m_classEnemy.GetEnemyATK(), true, 
          PlayerArea.gameObject, "Hit", vSendString);

        // 현재 공격한 적을 담기
        m_nAttackEnemyList.Add(nIndex);

        // Predicted health drops now; reaching 0 runs CheckUserDie with the health percent from
        // before this strike.
        m_nCurrentPlayerHealth -= nFinalDamage;

        // 죽었다고 생각을 해보자
        if (m_nCurrentPlayerHealth <= 0)
        {
          CheckUserDie((int)fHealthPer);
        }

        // The striker's countdown restarts at its full turn count and its turn-increase mark is
        // cleared.
        EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_nEnemyCurrentATKTurn = EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_nEnemyATKTurn;

        EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_nCurrentATK = 0;    // Show Attack HIT Control use Code

        EnemyAttackList[nEnemyAttackCount].SetTurnInc(false);

        EnemyAttackList[nEnemyAttackCount].decreaseTurn(EnemyAttackList[nEnemyAttackCount].m_classEnemy.m_nEnemyCurrentATKTurn);
      }
      else
      {
        // An enemy with no attack, such as one killed earlier this round, is skipped: the gap is
        // set to its maximum so Update moves to the next attacker on the following frame.
        mNowEnemyAttackTimeGap = mMaxEnemyAttackTimeGap;
      }
    }
  }

  //---void-------------------------------------------------
  //	Check User Die
  private void	CheckUserDie(int nHPper)
  {
    // Decides death at zero predicted health. An LS06 skill whose option is at or below the health
    // percent before the hit grants a survival roll of Random.Range(1, LS06_Probability + 1), and
    // a roll below the effect value survives: with 100 and effect 30 that is rolls 1 to 29, 29 in
    // 100. A failed leader roll is retried with an eligible slot-5 LS06; any other outcome sets
    // m_bGameOver.
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS06" && m_classLeaderSkill.m_nSkillCalculateOption <= nHPper)
    {
      int nRandom = UnityEngine.Random.Range(1, (SkillManager.instance.LS06_Probability + 1));

      if (nRandom >= m_classLeaderSkill.m_nSkillEffectValue)
      {
        if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS06" && m_classMercSkill.m_nSkillCalculateOption <= nHPper)
        {
          int nRandomSub = UnityEngine.Random.Range(1, (SkillManager.instance.LS06_Probability + 1));

          if (nRandomSub >= m_classMercSkill.m_nSkillEffectValue)
          {
            m_bGameOver = true;
          }
        }
        else
        {
          m_bGameOver = true;
        }
      }
    }
    else if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS06" && m_classMercSkill.m_nSkillCalculateOption <= nHPper)
    {
      int nRandom = UnityEngine.Random.Range(1, (SkillManager.instance.LS06_Probability + 1));

      if (nRandom >= m_classMercSkill.m_nSkillEffectValue)
      {
        m_bGameOver = true;
      }
    }
    else
    {
      m_bGameOver = true;
    }
  }

  //---void-------------------------------------------------
  //	Check Next Stage
  private void CheckNextStage()
  {
    // 접수 초기화
    mBBangTuigiCount = 0;

    // Hides this stage's drops, moves to the next stage, and either starts the clear sequence
    // after the last stage or schedules the next stage build.
    HideDropItem();

    // 다음 단계로 진행
    mNowStageNum++;

    if (mNowStageNum > m_nMaxStage)
    {
      //마지막 동작표현
      if (CMData.instance.mPuzzle_DungeonRaid)
      {
        Puzzle_DungeonRaid.instance.SetStatus(Puzzle_DungeonRaid.PUZZLESTATUS.WAITE);
      }
      else
      {
        mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
      }

      SetStatus(DSTATUS.RT_GAME_END_EFFECT);

      // Clearing the first quest with the tutorial on switches the tutorial option off and stores
      // that in the database.
      if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1
        && UIManager.instance.m_nSelectQuestNum == 1)
      {
        Debug.Log("----------------********************************");
        CMData.instance.misFistHelpView = true;
        CMDefineData.OPT_Game_tuto = "N";
        dbAccess db = dbAccess.instance;
        db.UpdateGameTutoOption();
      }
    }
    else
    {
      // At tutorial steps 5, 15 and 19 the tutorial takes over and the next stage is not scheduled
      // here; TutoNextStage is the public entry that schedules it.
      if (CMDefineData.OPT_Game_tuto == "Y" && UIManager.instance.m_nSelectMissionNum == 1 &&
        UIManager.instance.m_nSelectQuestNum == 1)
      {
        if (!CMData.instance.mPuzzle_DungeonRaid)
        {
          if (mg_puzzle_cross.instance.m_nTutoStep == 5 ||
            mg_puzzle_cross.instance.m_nTutoStep == 15 ||
            mg_puzzle_cross.instance.m_nTutoStep == 19)
          {
            mg_puzzle_cross.instance.SetNextTuto();
            return;
          }
        }
      }

      // Update builds the next stage one second later; skill counters advance and in-progress
      // state is saved.
      m_bStageEnd = true;
      SkillTurnInc();

      if (!CMData.instance.mPuzzle_DungeonRaid)
      {
        if (!GameManager.instance.m_bPVPMode)
        {
          mg_puzzle_cross.instance.SaveGameData("ING", true);
        }
      }
    }
  }

  public void TutoActiveLeaderNormalSkill()
  {
    // Tutorial helper: fills the leader's skill counter and lights its button.
    listParty[0].m_nCurrentSkillTurn = listParty[0].m_nSkillUseTurn;

    int nIndex = GetPartyOBJListIndex("0");
    //수동버튼
    PartyListOBJ[nIndex].ShowFullSkillEff();
  }

  public void TutoNextStage()
  {
    // Tutorial path into the next stage: the same scheduling as CheckNextStage, without saving.
    m_bStageEnd = true;
    SkillTurnInc();
  }

  //---void--------------------------------------------------
	//	빵터진 텍스트 생성
	private void	CreateBBangTuigiText( Vector3 vec )
	{
    // Combo feedback for the current burst count: banners and voices at exactly 3, 6, 9 and 12, a
    // floating "N Combo" text at the other counts from 2 to 11, and nothing at 1 or at 13 and
    // above.
    vec.z = mBaseEffectObjectPos_Z;

    if (mBBangTuigiCount > 1)
    {
      if (mBBangTuigiCount == 3 || mBBangTuigiCount == 6 || mBBangTuigiCount == 9 || mBBangTuigiCount >= 12)
      {
        if (mBBangTuigiCount == 3)
        {
          VoiceManager.instance.PlaySound("voice004");

          GameObject gmImg = (GameObject)Instantiate(mTxtComboEffect_Good, new Vector3(0, 185, -50), Quaternion.identity);
          UnityEngine.Object.Destroy(gmImg, 1.0f);
        }
        else if (mBBangTuigiCount == 6)
        {
          VoiceManager.instance.PlaySound("voice005");

          GameObject gmImg = (GameObject)Instantiate(mTxtComboEffect_Greate, new Vector3(0, 185, -50), Quaternion.identity);
          UnityEngine.Object.Destroy(gmImg, 1.0f);
        }
        else if (mBBangTuigiCount == 9)
        {
          VoiceManager.instance.PlaySound("voice006");

          GameObject gmImg = (GameObject)Instantiate(mTxtComboEffect_Perfect, new Vector3(0, 185, -50), Quaternion.identity);
          UnityEngine.Object.Destroy(gmImg, 1.0f);
        }
        else if (mBBangTuigiCount == 12)
        {
          VoiceManager.instance.PlaySound("voice007");

          GameObject gmImg = (GameObject)Instantiate(mTxtComboEffect_Excellent, new Vector3(0, 185, -50), Quaternion.identity);
          UnityEngine.Object.Destroy(gmImg, 1.0f);
        }
        
      }
      else
      {
        Twinkle_Txt mTxtNowStage = (Twinkle_Txt)Instantiate(mBaseTwinkleTxtPrifab, EnemyPos.position, Quaternion.identity);
        mTxtNowStage.TwinkleTxt2(mBBangTuigiCount + " Combo", 1);
      }
    }
	}

	//---bool--------------------------------------------------
	//	빵터진 텍스트 삭제
	private	bool	DeleteBBangTuigiText()
	{
		// Removes the oldest combo text with its expand-out animation, playing the end sound for
		// the last one. Returns false when the queue is empty.
		if(mBBangTuigiText.Count <= 0)
		{
			return false;
		}
		
		if(mBBangTuigiText.Count == 1)
		{
			SoundManager.instance.PlaySound("BBangTuigiEnd");
		}
		else
		{
			SoundManager.instance.PlaySound("BBangTuigi");
		}

		((Twinkle_Txt)mBBangTuigiText[0]).ExpandOutObjectDelete();
		mBBangTuigiText.RemoveAt(0);
		return true;
	}

  //---void-------------------------------------------------
  //	공격하는 볼 생성
  private void CreateAttackBall(string sImgType, Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam)
  {
    // Projectile toward an enemy. It moves both ends onto the effect plane, plays the attribute's
    // sound and starts the ball with the enemy's size type and the target object, method name and
    // parameter to deliver.
    bpos.z = mBaseEffectObjectPos_Z;
    tpos.z = mBaseEffectObjectPos_Z;

    PlayeSoundAtt(attri);

    battle_MoveBomb Enemy_Attack;
    Enemy_Attack = (battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
    Enemy_Attack.StartBall2(sImgType, bpos, tpos, attri, bombani, power, usemsg, functionobj, functionname, functionparam);
  }

  private void PlayeSoundAtt(string attri)
  {
    // Sound 리소스 재생!!!
    if (attri.Equals("F"))
    {
      // Only F, W, T, L and D have a sound; other codes play nothing.
      SoundManager.instance.PlaySound("atk_fire");
    }
    else if (attri.Equals("W"))
    {
      SoundManager.instance.PlaySound("atk_water");
    }
    else if (attri.Equals("T"))
    {
      SoundManager.instance.PlaySound("atk_tree");
    }
    else if (attri.Equals("L"))
    {
      SoundManager.instance.PlaySound("atk_light");
    }
    else if (attri.Equals("D"))
    {
      SoundManager.instance.PlaySound("atk_dark");
    }
  }

  private void CreateEnemyAttackBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam)
  {
    // Projectile from an enemy to the player, started through StartBall3.
    bpos.z = mBaseEffectObjectPos_Z;
    tpos.z = mBaseEffectObjectPos_Z;

    PlayeSoundAtt(attri);

    battle_MoveBomb Enemy_Attack;
    Enemy_Attack = (battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
    Enemy_Attack.StartBall3(bpos, tpos, attri, bombani, power, usemsg, functionobj, functionname, functionparam);
  }

	//---void-------------------------------------------------
	//	볼 생성하기
	private void 	ShotBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam, int StartIndex, int EndIndex)
	{
    // Ball from a burst to a hero or the player; the burst's x index and the target index are
    // passed on to StartBall.
    bpos.z = mBaseEffectObjectPos_Z;
    tpos.z = mBaseEffectObjectPos_Z;

		battle_MoveBomb		MyArmy_Bomb;
		MyArmy_Bomb = (battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);
    MyArmy_Bomb.StartBall(bpos, tpos, attri, bombani, power, usemsg, functionobj, functionname, functionparam, StartIndex, EndIndex);
	}


  //---void-------------------------------------------------
  //	볼 생성하기
  private void CharBall(Vector3 bpos, Vector3 tpos, string attri, bool bombani, int power, bool usemsg, GameObject functionobj, string functionname, object functionparam)
  {
    // Ball from a hero button to the player during the combo phase, called with no message target.
    bpos.z = mBaseEffectObjectPos_Z;
    tpos.z = mBaseEffectObjectPos_Z;

    battle_MoveBomb Char_Attack;
    Char_Attack = (battle_MoveBomb)Instantiate(mBaseBombPrefab, bpos, Quaternion.identity);

    Char_Attack.CharBall(bpos, tpos, attri, bombani, power, usemsg, functionobj, functionname, functionparam);
  }


  //---void-------------------------------------------------
  //	Dungeon Clear
  private void DungeonClear()
  {
    DungeonAllReset();
  }

  //---던전 초기화---
  public void DungeonAllReset()
  {
    // Tears a run down: camera off, enemies and drops destroyed, fireworks and fever stopped,
    // result screens hidden, puzzle reset, then enemy and party objects destroyed.
    m_bFeverMode = false;

    if (DungeonCam != null)
    {
      DungeonCam.SetActiveRecursively(false);
    }

    EnemyManager.instance.DestoryEnemylist();

    DestroyItem();

    m_bStartFireWork = false;

    PlayerArea.ResetFeverMode();

    GameOverOBJ.SetActiveRecursively(false);
    StageClearOBJ.SetActiveRecursively(false);

    SoundManager.instance.StopSound("StageClear");

    if (CMData.instance.mPuzzle_DungeonRaid)
    {
      Puzzle_DungeonRaid.instance.ResetPuzzle();
    }
    else
    {
      mg_puzzle_cross.instance.ResetPuzzle();
    }

    if (EnemyListOBJ.Count > 0)
    {
      for (int i = 0; i < EnemyListOBJ.Count; i++)
      {
        UnityEngine.Object.DestroyObject(EnemyListOBJ[i].gameObject);
      }
    }

    EnemyListOBJ.Clear();

    if (PartyListOBJ.Count > 0)
    {
      for (int i = 0; i < PartyListOBJ.Count; i++)
      {
        UnityEngine.Object.DestroyObject(PartyListOBJ[i].gameObject);
      }
    }

    PartyListOBJ.Clear();    
  }

  public	void	UseSkillEffect(HeroClass hero)
  {
    // Starts a skill. It fades the puzzle, marks a skill as active and picks how long it stays
    // active: 2.5 s for the listed attack types when instant (continue turn 0), 1.0 s otherwise.
    // StartSkill queues UseSkill for the next pass of Update, and the hero's counter restarts at
    // 0.
    if (CMData.instance.mPuzzle_DungeonRaid)
    {
    }
    else
    {
      mg_puzzle_cross.instance.SetAlpha(true);
    }

    m_bSkillActive = true;

    SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

    if (Skill != null)
    {
      if (Skill.m_sSkillType == "AT01" || Skill.m_sSkillType == "AT02" || Skill.m_sSkillType == "AT03" ||
          Skill.m_sSkillType == "AT04" || Skill.m_sSkillType == "AT10" || Skill.m_sSkillType == "AT12" ||
          Skill.m_sSkillType == "AT15" || Skill.m_sSkillType == "AT18" || Skill.m_sSkillType == "AT19")
      {
        if (Skill.m_nSkillContinueTurn == 0)
        {
          m_fSkillActiveTimeLimit = 2.5f;
        }
        else
        {
          m_fSkillActiveTimeLimit = 1.0f;
        }
      }
      else
      {
        m_fSkillActiveTimeLimit = 1.0f;
      }
    }    

    m_SelectHero = hero;
    this.StartSkill(hero);

    //처리시작
    hero.m_nCurrentSkillTurn = 0;
  }

  public void StartSkill(HeroClass SkillHero) 
  {
    // Queues the skill and plays the caster's button effect; the caster's button is found by
    // m_nMyHeroSQ.
    m_bUseSkillEffect = true;

    int nBBangTuigo = GetHeroListIndex(SkillHero);

    PartyListOBJ[nBBangTuigo].ShowUseSkillEffect();    

    SoundManager.instance.PlaySound("Skill_Attack");
  }

  //호출은 USER를 구분 지어서 호출할 것!
  public  void  UseSkill(HeroClass hero)
  {      
    // Applies a skill by type. PVP branches act on m_PvPEnemy; otherwise skills hit every living
    // enemy or add a buff. Continue turn 0 means an instant effect, and any other value a buff or
    // debuff through AddBuff. Afterwards AC02 changes bubbles and the caster's full-skill effect
    // is hidden.
    m_bShkeScreen = false;
    
    SkillClass Skill = SkillManager.instance.GetNormalSkill(hero.m_nSkillIndex);

    if (Skill == null)
    {
      return;
    }

    switch (Skill.m_sSkillType)
    {
      // 적 공격.
      case "AT01":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            if (Skill.m_nSkillContinueTurn == 0)
            {
              SettingAttack(hero, Skill);
            }
            else
            {
              PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
            }
          }
        }
        break;

      case "AT02":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            if (Skill.m_nSkillContinueTurn == 0)
            {
              SettingAttack_PVP(hero, Skill);
            }
            else
            {
              if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
              {
                PlayerBuffManager.instance.AddBuff(hero, Skill, m_PvPEnemy.m_EnemyDebuffList, false, null, m_PvPEnemy);
              }
            }
          }
          else
          {
            if (Skill.m_nSkillContinueTurn == 0)
            {
              SettingAttack(hero, Skill);
            }
            else
            {
              for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
              {
                int nIndex = int.Parse(EnemyListOBJ[ii].name);

                if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
                  !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
                {
                  PlayerBuffManager.instance.AddBuff(hero, Skill, EnemyListOBJ[ii].m_EnemyDebuffList, false, EnemyListOBJ[ii], null);
                }
              }
            }
          }
        }
        break;

      case "AT03":
        {
          int nDamage = 0;

          if (GameManager.instance.m_bPVPMode)
          {
            if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
            {
              nDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, null);

              Debug.Log("nDamage 2 : " + nDamage);

              int nHeroIndex = GetHeroListNameIndex(hero);

              int nPartyIndex = GetHeroListIndex(hero);

              SetSkillAttack_PVP(nHeroIndex, nPartyIndex, nDamage);
            }
          }
          else
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                nDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, EnemyListOBJ[ii].m_classEnemy);

                int nDamage2 = nDamage;

                int nHeroIndex = GetHeroListNameIndex(hero);

                int nPartyIndex = GetHeroListIndex(hero);

                SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nDamage2, true, false);
              }
            }
          }
          

          // The heal uses the last damage computed above, so with several enemies it equals the
          // damage dealt to the last living one; nothing is healed at full health.
          if (PlayerArea.fCurrentHealth < PlayerArea.fMaxHealth)
          {
            PlayerArea.SetHealOnecText(nDamage);
            PlayerArea.SetHeal(nDamage);
          }
        }
        break;

      case "AT04":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            if (Skill.m_nSkillContinueTurn == 0)
            {
              SettingAttack(hero, Skill);
            }
            else
            {
              PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
            }
          }
        }
        break;

      // 회복력 100%
      case "AR01":
        {
          if (Skill.m_nSkillContinueTurn == 0)
          {
            SkillManager.instance.SkillUseHpRecup(Skill, hero);
          }
          else
          {
            PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
          }
        }
        break;

      // 힐 전체 최대 체력	
      case "AR02":
        {
          SkillManager.instance.SkillUseFullHpRecup();
        }
        break;

      // 만렙 까지 게이지가 10 감소한다.	
      case "AC01":
        {
          if (Skill.m_nSkillContinueTurn == 0)
          {
          }
          else
          {
            PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
          }
        }
        break;

      // 만렙 까지 게이지가 10 감소한다.	
      case "AC02":
        break;

      // 지속턴에 걸린 적 공격력 D턴 감소
      case "AC03":
        {
          if (Skill.m_nSkillContinueTurn == 0)
          {
          }
          else
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
                !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                PlayerBuffManager.instance.AddBuff(hero, Skill, EnemyListOBJ[ii].m_EnemyDebuffList, false, EnemyListOBJ[ii], null);
              }
            }
          }
        }
        break;

      // 선턴
      case "AC04":
        {
          // AC04 sets fFirstDelayTime on an instant cast and adds to it on a lasting one.
          if (Skill.m_nSkillContinueTurn == 0)
          {
            if (CMData.instance.mPuzzle_DungeonRaid)
            {
            }
            else
            {
              mg_puzzle_cross.instance.fFirstDelayTime = SkillManager.instance.GetTypeNormalValue(Skill);
            }
          }
          else
          {
            if (CMData.instance.mPuzzle_DungeonRaid)
            {
            }
            else
            {
              mg_puzzle_cross.instance.fFirstDelayTime += SkillManager.instance.GetTypeNormalValue(Skill);
            }
            PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
          }
        }
        break;

      // 적에게 공격하기
      case "AC05":
        {
          if (Skill.m_nSkillContinueTurn == 0)
          {
            
          }
          else
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
                !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                PlayerBuffManager.instance.AddBuff(hero, Skill, EnemyListOBJ[ii].m_EnemyDebuffList, false, EnemyListOBJ[ii], null);
              }
            }
          }
        }
        break;

      case "AC06":
        {
          // 적의 공격 턴이 증가 시킨다.
          for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
          {
            int nIndex = int.Parse(EnemyListOBJ[ii].name);

            if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
              !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
            {
              // AC06 raises each living enemy's countdown through SkillManager, marks the enemy
              // and redraws its countdown.
              SkillManager.instance.SetEnemyTurn(Skill, EnemyListOBJ[ii].m_classEnemy);

              EnemyListOBJ[ii].SetTurnInc(true);
              EnemyListOBJ[ii].decreaseTurn(EnemyListOBJ[ii].m_classEnemy.m_nEnemyCurrentATKTurn);
            }
          }
        }
        break;

      case "AT10":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
            {
              PlayerBuffManager.instance.AddBuff(hero, Skill, m_PvPEnemy.m_EnemyDebuffList, false, null, m_PvPEnemy);
            }
          }
          else
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 &&
                !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                PlayerBuffManager.instance.AddBuff(hero, Skill, EnemyListOBJ[ii].m_EnemyDebuffList, false, EnemyListOBJ[ii], null);
              }
            }
          }
        }
        break;

      case "AT11":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            SettingAttack(hero, Skill);
          }
        }
        break;

      case "AT12":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            SettingAttack(hero, Skill);
          }
        }
        break;

      case "AT13":
        {
          int nMaxParty = PartyManager.instance.MaxParty;
          if (GameManager.instance.m_bPVPMode)
          {
            nMaxParty = PartyManager.instance.MaxParty - 1;
          }
          
          for (int i = 0; i < nMaxParty; i++)
          {
            if (listParty[i].m_nMyHeroSQ != 0 && listParty[i].m_nSkillIndex != 0
              && hero.m_nMyHeroSQ != listParty[i].m_nMyHeroSQ)
            {
              // AT13 charges the other heroes' skills by the effect value, capped at their use
              // turn: use turn 5 at counter 2 with effect 2 gives 4, while effect 4 is capped at 5
              // and lights the effect.
              listParty[i].m_nCurrentSkillTurn += Skill.m_nSkillEffectValue;

              if (listParty[i].m_nSkillUseTurn <= listParty[i].m_nCurrentSkillTurn)
              {
                listParty[i].m_nCurrentSkillTurn = listParty[i].m_nSkillUseTurn;

                int nIndex = GetPartyOBJListIndex(i.ToString());
                
                PartyListOBJ[nIndex].ShowFullSkillEff();
              }
            }
          }
        }
        break;

      case "AT14":
        {
          m_bAT14TurnPass = true;

          // AT14 multiplier, for example effect 150 over a constant of 100 is 1.5. The move ends
          // at once: the puzzle waits and PlayerTurnEnd continues the turn.
          m_fAT14TurnPassVal = ((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT14_Probability);
          
          PlayerArea.SetOverAttackMode(true);
          
          if (CMData.instance.mPuzzle_DungeonRaid)
          {
            Puzzle_DungeonRaid.instance.SetStatus(Puzzle_DungeonRaid.PUZZLESTATUS.WAITE);
          }
          else
          {
            mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
          }

          PlayerTurnEnd();
        }
        break;

      case "AT15":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
            {
              // AT15 damage is ATK x calculate option / AT15_Probability; afterwards REC x effect
              // value / AT15_Probability is healed.
              float nAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillCalculateOption) / ((float)SkillManager.instance.AT15_Probability));
              
              Debug.Log("nDamage 2 : " + nAttk);

              int nHeroIndex = GetHeroListNameIndex(hero);

              int nPartyIndex = GetHeroListIndex(hero);

              SetSkillAttack_PVP(nHeroIndex, nPartyIndex, (int)nAttk);
            }
          }
          else
          {
            for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
            {
              int nIndex = int.Parse(EnemyListOBJ[ii].name);

              if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
              {
                float nAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillCalculateOption) / ((float)SkillManager.instance.AT15_Probability));

                int nHeroIndex = GetHeroListNameIndex(hero);

                int nPartyIndex = GetHeroListIndex(hero);

                SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, (int)nAttk, true, false);
              }
            }
          }

          float nRecover = hero.GetHeroREC() * (((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT15_Probability));

          PlayerArea.SetHealOnecText((int)nRecover);
          PlayerArea.SetHeal((int)nRecover);
        }
        break;

      // 지속
      case "AT16":
        {
          PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
        }
        break;

      case "AT17":
        {
          m_bAT17TurnAtt = true;

          // AT17 stores its multiplier and attribute option for the next combo, where
          // CalMyArmyDamage applies them.
          m_fAT17TurnAttVal = ((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT17_Probability);
          m_nAT17TurnAttOpt = Skill.m_nSkillCalculateOption;

          PlayerArea.SetOverAttackMode(true);
        }
        break;

      case "AT18":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            SettingAttack(hero, Skill);
          }
        }
        break;

      case "AT19":
        {
          if (GameManager.instance.m_bPVPMode)
          {
            SettingAttack_PVP(hero, Skill);
          }
          else
          {
            SettingAttack(hero, Skill);
          }
        }
        break;

      case "AT20":
        {
          PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
        }
        break;

      case "AT21":
        {
          // AT21 costs a fraction of maximum HP. If that would leave no health the game is over,
          // but the cost and the buff are still applied.
          float fDecHP = PlayerArea.fMaxHealth * SkillManager.instance.GetAT21DecHP(Skill);
          if (PlayerArea.fCurrentHealth - fDecHP <= 0.0f)
          {
            if (CMData.instance.mPuzzle_DungeonRaid)
            {
              Puzzle_DungeonRaid.instance.SetStatus(Puzzle_DungeonRaid.PUZZLESTATUS.WAITE);
            }
            else
            {
              mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
            }

            m_bGameOver = true;

            System.GC.Collect();

            if (CMData.instance.mPuzzle_DungeonRaid)
            {
              Puzzle_DungeonRaid.instance.GameOver();
            }
            else
            {
              mg_puzzle_cross.instance.GameOver();
            }
          }

          PlayerArea.DecHP((int)fDecHP, "F");
          
          PlayerBuffManager.instance.AddBuff(hero, Skill, m_PlayerBuffList, true, null, null);
        }
        break;
    }

    // AC02 changes bubbles after the switch: an effect value of 7 changes random bubbles by the
    // hero's attribute, and other values change the selected bubble kind.
    if (Skill.m_sSkillType == "AC02")
    {
      if (Skill.m_nSkillEffectValue != 7)
      {
        if (CMData.instance.mPuzzle_DungeonRaid)
        {
        }
        else
        {
          mg_puzzle_cross.instance.ChangeSelectBubble(Skill.m_nSkillCalculateOption, Skill.m_nSkillEffectValue);
        }
      }
      else
      {
        if (CMData.instance.mPuzzle_DungeonRaid)
        {
        }
        else
        {
          mg_puzzle_cross.instance.ChangeRandomBubble(hero.m_sAtt);
        }
      }      
    }

    // The caster's button loses its full-skill effect.
    int nHeroOBJIndex = GetHeroListIndex(hero);
    //스킬 내가 사용
    PartyListOBJ[nHeroOBJIndex].HideFullSkillEff();
  }

  private int GetHeroListIndex(HeroClass hero)
  {
    // Button position of the hero with the same m_nMyHeroSQ, or -1.
    for (int i = 0; i < PartyListOBJ.Count; ++i)
    {
      int nIndex = int.Parse(PartyListOBJ[i].name);

      if (listParty[nIndex].m_nMyHeroSQ == hero.m_nMyHeroSQ)
      {
        return i;
      }
    }

    return -1;
  }

  private int GetHeroListNameIndex(HeroClass hero)
  {
    // Party slot of the hero with the same m_nMyHeroSQ, read from the button name, or -1.
    for (int i = 0; i < PartyListOBJ.Count; ++i)
    {
      int nIndex = int.Parse(PartyListOBJ[i].name);

      if (listParty[nIndex].m_nMyHeroSQ == hero.m_nMyHeroSQ)
      {
        return nIndex;
      }
    }

    return -1;
  }

  //---void-------------------------------------------------
  //	Setting Attack
  public void	SettingAttack(HeroClass hero, SkillClass Skill)
  {
    // Skill attacks outside PVP. m_nSkillAttackGrade is 2 when the calculate option is non-zero,
    // else 1, and always 2 for AT12, AT18 and AT19. The last two SetSkillAttack arguments choose
    // attribute scaling and skipping defence: AT01, AT04, AT12 and AT18 use attribute and defence,
    // AT02 and AT11 ignore both, and AT19 uses attribute without defence.
    if (Skill.m_sSkillType == "AT01")
    {
      int fDamage = 0;

      for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
      {
        int nIndex = int.Parse(EnemyListOBJ[ii].name);

        if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
        {
          fDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, EnemyListOBJ[ii].m_classEnemy);

          int nDamage = fDamage;

          int nHeroIndex = GetHeroListNameIndex(hero);

          int nPartyIndex = GetHeroListIndex(hero);

          if (Skill.m_nSkillCalculateOption != 0)
          {
            m_nSkillAttackGrade = 2;
          }
          else
          {
            m_nSkillAttackGrade = 1;
          }

          SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nDamage, true, false);
        }
      }
    }
    else if (Skill.m_sSkillType == "AT02")
    {
      int fDamage = 0;

      for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
      {
        int nIndex = int.Parse(EnemyListOBJ[ii].name);

        if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
        {
          fDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, EnemyListOBJ[ii].m_classEnemy);

          int nDamage = fDamage;

          int nHeroIndex = GetHeroListNameIndex(hero);

          int nPartyIndex = GetHeroListIndex(hero);

          if (Skill.m_nSkillCalculateOption != 0)
          {
            m_nSkillAttackGrade = 2;
          }
          else
          {
            m_nSkillAttackGrade = 1;
          }

          SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nDamage, false, true);
        }
      }
    }
    else if (Skill.m_sSkillType == "AT04")
    {
      int nHeroIndex = GetHeroListNameIndex(hero);

      int nPartyIndex = GetHeroListIndex(hero);

      int nDamage = 0;

      nDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, null);

      // AT04 picks one target: the selected enemy; else the lowest-HP living enemy if it is
      // damaged; else the first living enemy with the best attribute multiplier, if that beats
      // 0.5; else the first living enemy. nTargetEnemyIndex holds a list position and is converted
      // with GetEnemyOBJListIndex, which matches names, so names and positions must agree.
      int nTargetEnemyIndex = 0;

      if (m_nSelectEnemy != -1)
      {
        nTargetEnemyIndex = m_nSelectEnemy;
      }
      else
      {
        bool bHpMin = false;
        bool bAttBetter = false;

        long fEnemyMaxHP = CheckMaxHp;

        int nMinEnemyIndex = -1;

        //Find HP Min Enemy
        for (int i = 0; i < EnemyListOBJ.Count; i++)
        {
          int nIndex = int.Parse(EnemyListOBJ[i].name);

          if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie &&
            (fEnemyMaxHP > EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP))
          {
            fEnemyMaxHP = EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP;
            nTargetEnemyIndex = i;
            nMinEnemyIndex = nIndex;
          }
        }

        if (nMinEnemyIndex != -1 && (EnemyListOBJ[nMinEnemyIndex].m_classEnemy.m_nCurrentEnemyHP < 
          EnemyListOBJ[nMinEnemyIndex].m_classEnemy.GetEnemyHP()))
        {
          bHpMin = true;
        }

        if (!bHpMin)
        {
          float fAttMin = 0.0f;
          for (int i = 0; i < EnemyListOBJ.Count; i++)
          {
            int nIndex = int.Parse(EnemyListOBJ[i].name);

            if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
            {
              float fAtt = AttributeOffsetMultiple(hero.m_sAtt, EnemyListOBJ[i].m_classEnemy.m_sAtt);

              if (fAttMin < fAtt)
              {
                fAttMin = fAtt;
                nTargetEnemyIndex = i;
              }
            }
          }

          if (fAttMin > 0.5f)
          {
            bAttBetter = true;
          }
        }

        if (!bHpMin && !bAttBetter)
        {
            for (int i = 0; i < EnemyListOBJ.Count; i++)
            {
              int nIndex = int.Parse(EnemyListOBJ[i].name);

              if (EnemyListOBJ[i].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[i].m_classEnemy.m_bEnemyDie)
              {
                nTargetEnemyIndex = i;
                break;
              }
            }
        }
      }

      int nDamage2 = nDamage;

      int nIndex2 = GetEnemyOBJListIndex(nTargetEnemyIndex);

      if (Skill.m_nSkillCalculateOption != 0)
      {
        m_nSkillAttackGrade = 2;
      }
      else
      {
        m_nSkillAttackGrade = 1;
      }

      SetSkillAttack(nHeroIndex, nTargetEnemyIndex, nPartyIndex, nIndex2, nDamage2, true, false);
    }
    else if (Skill.m_sSkillType == "AT11")
    {
      int fDamage = 0;

      for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
      {
        int nIndex = int.Parse(EnemyListOBJ[ii].name);

        if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
        {
          fDamage = SkillManager.instance.GetAT11DecDamage(Skill, hero, EnemyListOBJ[ii].m_classEnemy);

          int nDamage = fDamage;

          int nHeroIndex = GetHeroListNameIndex(hero);

          int nPartyIndex = GetHeroListIndex(hero);

          if (Skill.m_nSkillCalculateOption != 0)
          {
            m_nSkillAttackGrade = 2;
          }
          else
          {
            m_nSkillAttackGrade = 1;
          }

          SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nDamage, false, true);
        }
      }
    }
    else if (Skill.m_sSkillType == "AT12")
    {
      int fDamage = 0;

      // AT12 costs the given fraction of current HP. If that leaves nothing the game is over, and
      // the cost is applied either way.
      float fDecHp = PlayerArea.fCurrentHealth * SkillManager.instance.GetAT12DecHP(Skill);

      if (PlayerArea.fCurrentHealth - fDecHp > 0)
      {
        for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
        {
          int nIndex = int.Parse(EnemyListOBJ[ii].name);

          if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
          {
            fDamage = SkillManager.instance.GetAT12Damage(Skill, hero);

            int nDamage = fDamage;

            int nHeroIndex = GetHeroListNameIndex(hero);
            int nPartyIndex = GetHeroListIndex(hero);

            m_nSkillAttackGrade = 2;

            SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nDamage, true, false);
          }
        }
      }
      else
      {
        if (CMData.instance.mPuzzle_DungeonRaid)
        {
          Puzzle_DungeonRaid.instance.SetStatus(Puzzle_DungeonRaid.PUZZLESTATUS.WAITE);
        }
        else
        {
          mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
        }

        m_bGameOver = true;

        System.GC.Collect();

        if (CMData.instance.mPuzzle_DungeonRaid)
        {
          Puzzle_DungeonRaid.instance.GameOver();
        }
        else
        {
          mg_puzzle_cross.instance.GameOver();
        }
      }
      
      PlayerArea.DecHP((int)fDecHp, hero.m_sAtt);
    }
    else if (Skill.m_sSkillType == "AT18")
    {
      // AT18 rolls one damage for all enemies between ATK x option and ATK x effect over
      // AT18_Probability, both ends included: ATK 1000 with 80 and 120 over 100 gives 800 to 1200.
      float fMinAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillCalculateOption) / ((float)SkillManager.instance.AT18_Probability));
      float fMaxAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT18_Probability));

      int nAttk = UnityEngine.Random.Range((int)fMinAttk, (int)fMaxAttk + 1);
      
      for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
      {
        int nIndex = int.Parse(EnemyListOBJ[ii].name);

        if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
        {
          int nHeroIndex = GetHeroListNameIndex(hero);

          int nPartyIndex = GetHeroListIndex(hero);

          m_nSkillAttackGrade = 2;

          SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, nAttk, true, false);
        }
      }
    }
    else if (Skill.m_sSkillType == "AT19")
    {
      // AT19 deals ATK x effect / AT19_Probability to every living enemy.
      float fAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT19_Probability));
      
      for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
      {
        int nIndex = int.Parse(EnemyListOBJ[ii].name);

        if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
        {
          int nHeroIndex = GetHeroListNameIndex(hero);

          int nPartyIndex = GetHeroListIndex(hero);

          m_nSkillAttackGrade = 2;

          SetSkillAttack(nHeroIndex, nIndex, nPartyIndex, ii, (int)fAttk, true, true);
        }
      }
    }
  }

  private void SetSkillAttack(int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex,
    int nEnemyOBJTargetIndex, int nATK, bool isAttackAtt, bool isNoDef)
  {
    // Resolves one skill hit. Extra power is nATK times m_fAddAttHeal cut to a whole number, so
    // 1.7 counts as 1 and anything below 1 adds nothing. With attribute scaling, advantage halves
    // defence and disadvantage doubles it. Damage is (power - defence) x multiplier, at least 1:
    // power 300 against defence 100 with advantage gives (300 - 50) x 2 = 500.
    int fAttack2 = 0;

    fAttack2 = nATK * (int)listParty[nPartyIndex].m_fAddAttHeal;

    int fAttackPower = nATK + fAttack2;

    // 피해 입는 대상의 속성도 비교할 것!
    float fattmulti = 1.0f;
    if (isAttackAtt)
    {
      fattmulti = AttributeOffsetMultiple(listParty[nPartyIndex].m_sAtt, EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_sAtt);
    }

    float fEnemyDef = 0.0f;
    if (!isNoDef)
    {
      if (fattmulti == 2.0f)
      {
        fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF() * 0.5f;
      }
      else if (fattmulti == 0.5f)
      {
        fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF() * 2.0f;
      }
      else
      {
        fEnemyDef = EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.GetEnemyDEF();
      }
    }    

    // With isNoDef the defence stays 0, and the debuff subtraction cannot take it below the 0
    // floor.
    int nBuffDefDec = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyOBJTargetIndex].m_EnemyDebuffList, EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy);
    fEnemyDef -= nBuffDefDec;

    if (fEnemyDef < 0.0f)
    {
      fEnemyDef = 0.0f;
    }

    int nDamage = 1;
    if (fEnemyDef < fAttackPower)
    {
      nDamage = (int)((fAttackPower - fEnemyDef) * fattmulti);
    }

    EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP -= nDamage;

    if (EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP = 0;
    }

    float fSizeW = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x / 2;
    float fSizeH = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.y / 2;

    //타격대상은 적이다.
    Vector3 vec = new Vector3(
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + fSizeW,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);

    Vector3 vec2 = new Vector3(PartyListOBJ[nPartyOBJListIndex].transform.position.x,
      PartyListOBJ[nPartyOBJListIndex].transform.position.y,
      PartyListOBJ[nPartyOBJListIndex].transform.position.z);

    // The projectile starts at the caster's button, and the remaining HP goes to the enemy's Hit.
    CreateAttackBall(EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_sEnemySizeType,
      vec2, vec, listParty[nPartyIndex].m_sAtt, true,
      nDamage, true, EnemyListOBJ[nEnemyOBJTargetIndex].gameObject, "Hit", EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP);

    PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

    if (EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentATK = 0;

      if (nEnemyIndex == m_nSelectEnemy)
      {
        m_nSelectEnemy = -1;
        m_bSelectEnemy = false;
      }

      EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
    }
  }

  public void SetFullHeal()
  {
    // Continue helper: hides the game-over screen and heals to maximum.
    GameOverOBJ.SetActiveRecursively(false);

    PlayerArea.SetHealOnecText((int)PlayerArea.fMaxHealth);
    PlayerArea.SetHeal((int)PlayerArea.fMaxHealth);
  }

  public void PlayerBG()
  {
    // Restores the stage's music: boss or normal.
    if (MissionQuestManager.instance.CheckBoss(mNowStageNum))
    {
      SoundManager.instance.PlayBGSound("bg_boss", true);
    }
    else
    {
      SoundManager.instance.PlayBGSound("bgm_battle", true);
    }
  }

  public void EnemyAttackReset()
  {
    // Restarts every enemy's attack countdown at its full value and clears its pending attack,
    // dead or alive.
    for (int i = 0; i < EnemyListOBJ.Count; i++)
    {
      int nIndex = int.Parse(EnemyListOBJ[i].name);

      EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn = EnemyListOBJ[i].m_classEnemy.m_nEnemyATKTurn;

      EnemyListOBJ[i].m_classEnemy.m_nCurrentATK = 0;

      GameManager.instance.WriteLog("Enemy Turn Info 2 : " + EnemyListOBJ[i].name +
          " = " + nIndex + " = " + EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn
          + " = " + EnemyListOBJ[i].m_classEnemy.m_nEnemyATKTurn);

      EnemyListOBJ[i].decreaseTurn(EnemyListOBJ[i].m_classEnemy.m_nEnemyCurrentATKTurn);
    }
  }

  public void ShakeScreen()
  {
    // Shakes the UI camera and, when assigned, the dungeon camera, once per UseSkill call until
    // UseSkill clears the flag.
    if (!m_bShkeScreen)
    {
      CameraShake mTxtNowStage = MainCamShake.GetComponent("CameraShake") as CameraShake;
      mTxtNowStage.StartShake();

      if (DungeonCamShake != null)
      {
        DungeonCamShake.StartShake();
      }

      m_bShkeScreen = true;
    }
  }

  private void SetTurnAttack_PVP(long nATK, int nAtt)
  {
    // LS16 turn damage to the PVP opponent through Hit. The predicted HP is used as scratch and
    // left at 0; death is marked when the damage reaches the HP.
    if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
    {
      m_nPvPEnemyPreHP = m_PvPEnemy.m_nCurrentEnemyHP;

      Debug.Log("nATK : " + nATK + " , " + m_nPvPEnemyPreHP);

      int nDamage = (int)nATK;

      m_PvPEnemy.Hit(nDamage);

      m_PvPEnemy.PlayDebuffAni(nDamage, GameManager.instance.GetStrAtt(nAtt));

      m_nPvPEnemyPreHP -= nDamage;

      if (m_nPvPEnemyPreHP <= 0)
      {
        Debug.Log("Die!!!!!!!!!!!!!!!!!!!!!!");
        m_PvPEnemy.m_bDie = true;
      }

      m_nPvPEnemyPreHP = 0;
    }
  }

  private void SetTurnAttack(long nATK, int nAtt)
  {
    // LS16 turn damage to each living enemy, scaled by the attribute multiplier of the skill
    // option's letter: 500 with advantage deals 1000. A result of 0 or less is skipped.
    for (int ii = 0; ii < EnemyListOBJ.Count; ii++)
    {
      int nIndex = int.Parse(EnemyListOBJ[ii].name);

      if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[ii].m_classEnemy.m_bEnemyDie)
      {
        float fattmulti = 1.0f;
        fattmulti = AttributeOffsetMultiple(GameManager.instance.GetStrAtt(nAtt), EnemyListOBJ[ii].m_classEnemy.m_sAtt);

        float fValue = nATK * fattmulti;
        long nIntValue = (long)fValue;

        if (nIntValue > 0)
        {
          EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP -= nIntValue;

          if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP <= 0)
          {
            EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP = 0;
          }

          EnemyListOBJ[ii].Hit(nIntValue);

          EnemyListOBJ[ii].PlayDebuffAni((int)nIntValue, GameManager.instance.GetStrAtt(nAtt));

          float fSizeW = EnemyListOBJ[ii].CharImg.transform.localScale.x / 2;
          float fSizeH = EnemyListOBJ[ii].CharImg.transform.localScale.y / 2;
          
          if (EnemyListOBJ[ii].m_classEnemy.m_nCurrentEnemyHP <= 0)
          {
            EnemyListOBJ[ii].m_classEnemy.m_nCurrentATK = 0;

            if (nIndex == m_nSelectEnemy)
            {
              m_nSelectEnemy = -1;
              m_bSelectEnemy = false;
            }

            EnemyListOBJ[ii].SetTarget(false);
          }
        }
      }
    }
  }

  public void CheckReflectDamage(int nDamage)
  {
    // Each LS15 skill gets its own 20% chance (Random.Range(0, 100) below 20, 20 of 100 values) to
    // send damage back to the enemy that made the current strike. The cursor into
    // m_nAttackEnemyList then moves on to the next striker.
    if (m_classLeaderSkill != null && m_classLeaderSkill.m_sSkillType == "LS15")
    {
      int nValue = UnityEngine.Random.Range(0, 100);

      if (nValue < 20)
      {
        if (GameManager.instance.m_bPVPMode)
        {
          ReflectDamage_PVP(listParty[0], m_classLeaderSkill, nDamage);
        }
        else
        {
          ReflectDamage(listParty[0], m_classLeaderSkill, nDamage);
        }        
      }
    }

    if (m_classMercSkill != null && m_classMercSkill.m_sSkillType == "LS15")
    {
      int nValue = UnityEngine.Random.Range(0, 100);

      if (nValue < 20)
      {
        Debug.Log("m_classMercSkill : " + m_classMercSkill.m_nSkillCalculateOption);
        ReflectDamage(listParty[5], m_classMercSkill, nDamage);
      }
    }

    if (m_nAttackEnemyList.Count > m_nAttackEnemyCount)
    {
      m_nAttackEnemyCount++;
    }
  }

  private void ReflectDamage_PVP(HeroClass hero, SkillClass Skill, int nDamage)
  {
    // Reflected damage in PVP goes out through SetPVPAttack from the slot-0 button.
    if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
    {
      Debug.Log("nDamage : " + nDamage);

      nDamage = SkillManager.instance.GetReflrectAttackDamage(Skill, nDamage);

      Debug.Log("nDamage 2 : " + nDamage);

      int nDamage2 = nDamage;

      int nPartyIndex = GetPartyOBJListIndex("0");

      SetPVPAttack(false, 0, nPartyIndex, nDamage2);
    }
  }

  private void ReflectDamage(HeroClass hero, SkillClass Skill, int nDamage)
  {
    // Reflects onto the enemy stored at the cursor if it still lives, with grade 1.
    if (EnemyListOBJ[m_nAttackEnemyList[m_nAttackEnemyCount]].m_classEnemy.m_nCurrentEnemyHP > 0 && !EnemyListOBJ[m_nAttackEnemyList[m_nAttackEnemyCount]].m_classEnemy.m_bEnemyDie)
    {
      nDamage = SkillManager.instance.GetReflrectAttackDamage(Skill, nDamage);

      int nDamage2 = nDamage;

      int nHeroIndex = GetHeroListNameIndex(hero);

      int nPartyIndex = GetHeroListIndex(hero);

      m_nSkillAttackGrade = 1;

      SetReflectDamage(nHeroIndex, m_nAttackEnemyList[m_nAttackEnemyCount], nPartyIndex,
        GetEnemyOBJListIndex(m_nAttackEnemyList[m_nAttackEnemyCount]), nDamage2, true, Skill.m_nSkillCalculateOption);
    }
  }

  private void SetReflectDamage(int nPartyIndex, int nEnemyIndex, int nPartyOBJListIndex,
    int nEnemyOBJTargetIndex, int nATK, bool isAttackAtt, int nAtt)
  {
    // Works like SetSkillAttack without added power or the no-defence option, using the skill
    // option's attribute letter. nEnemyIndex (the name) is used for HP, and nEnemyOBJTargetIndex
    // (the list position) for the visuals.
    int fAttackPower = nATK;

    // 피해 입는 대상의 속성도 비교할 것!
    float fattmulti = 1.0f;
    if (isAttackAtt)
    {
      fattmulti = AttributeOffsetMultiple(GameManager.instance.GetStrAtt(nAtt), EnemyListOBJ[nEnemyIndex].m_classEnemy.m_sAtt);
    }

    float fEnemyDef = 0.0f;

    if (fattmulti == 2.0f)
    {
      fEnemyDef = EnemyListOBJ[nEnemyIndex].m_classEnemy.GetEnemyDEF() * 0.5f;
    }
    else if (fattmulti == 0.5f)
    {
      fEnemyDef = EnemyListOBJ[nEnemyIndex].m_classEnemy.GetEnemyDEF() * 2.0f;
    }
    else
    {
      fEnemyDef = EnemyListOBJ[nEnemyIndex].m_classEnemy.GetEnemyDEF();
    }

    int nBuffDefDec = PlayerBuffManager.instance.GetEnemyDEFDec(EnemyListOBJ[nEnemyIndex].m_EnemyDebuffList, EnemyListOBJ[nEnemyIndex].m_classEnemy);
    fEnemyDef -= nBuffDefDec;

    if (fEnemyDef < 0.0f)
    {
      fEnemyDef = 0.0f;
    }

    int nDamage = 1;
    if (fEnemyDef < fAttackPower)
    {
      nDamage = (int)((fAttackPower - fEnemyDef) * fattmulti);
    }

    EnemyListOBJ[nEnemyIndex].m_classEnemy.m_nCurrentEnemyHP -= nDamage;

    if (EnemyListOBJ[nEnemyIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyIndex].m_classEnemy.m_nCurrentEnemyHP = 0;
    }

    float fSizeW = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.x / 2;
    float fSizeH = EnemyListOBJ[nEnemyOBJTargetIndex].CharImg.transform.localScale.y / 2;

    //타격대상은 적이다.
    Vector3 vec = new Vector3(
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.x + fSizeW,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.y,
      EnemyListOBJ[nEnemyOBJTargetIndex].transform.position.z);

    Vector3 vec2 = new Vector3(PartyListOBJ[nPartyOBJListIndex].transform.position.x,
      PartyListOBJ[nPartyOBJListIndex].transform.position.y,
      PartyListOBJ[nPartyOBJListIndex].transform.position.z);

    CreateAttackBall(EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_sEnemySizeType,
      vec2, vec, GameManager.instance.GetStrAtt(nAtt), true,
      nDamage, true, EnemyListOBJ[nEnemyOBJTargetIndex].gameObject, "Hit", EnemyListOBJ[nEnemyOBJTargetIndex].m_classEnemy.m_nCurrentEnemyHP);

    PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

    if (EnemyListOBJ[nEnemyIndex].m_classEnemy.m_nCurrentEnemyHP <= 0)
    {
      EnemyListOBJ[nEnemyIndex].m_classEnemy.m_nCurrentATK = 0;

      if (nEnemyIndex == m_nSelectEnemy)
      {
        m_nSelectEnemy = -1;
        m_bSelectEnemy = false;
      }

      EnemyListOBJ[nEnemyOBJTargetIndex].SetTarget(false);
    }
  }

  private void SetPVPEnemyInfo()
  {
    // Spawns the PVP opponent off to the right at x 890 under this object; MovePVPEnemyArea slides
    // it in when the stage starts.
    m_PvPEnemy = (PvPEnemyControl)Instantiate(PVPEnemyOBJ, new Vector3(890, 427, 430), Quaternion.identity);
    m_PvPEnemy.transform.parent = this.gameObject.transform;

    m_PvPEnemy.SetPvPEnemy();
  }

  private void MovePVPEnemyArea()
  {
    // 0.3 s linear slide to local x 67, ignoring time scale; EnemyInAniEnd on this object runs
    // when it lands.
    iTween.MoveTo(m_PvPEnemy.gameObject, iTween.Hash("islocal", true,
              "position", new Vector3(67, 427, 430),
              "ignoretimescale", true,
              "time", 0.3f,
              "easetype", iTween.EaseType.linear,
              "looptype", iTween.LoopType.none,
              "oncomplete", "EnemyInAniEnd",
              "oncompletetarget", this.gameObject));
  }

  public void EnemyInAniEnd()
  {
    // After the entrance: VS sprite after 0.5 s, opponent position fixed, player turn started.
    Invoke("PlayPVPVS", 0.5f);

    m_PvPEnemy.SetEnemyPos();

    ReadyGame();
  }

  public void PlayPVPVS()
  {
    // Shows the VS sprite and removes it one second later.
    PVPVSSpr.SetActiveRecursively(true);
    PVPVSSpr.animation.Play();

    Invoke("DeleteVS", 1.0f);
  }

  public void DeleteVS()
  {
    UnityEngine.Object.Destroy(PVPVSSpr.gameObject);
  }

  private void SetPVPAttack(bool bAllAtk, int nPartyIndex, int nPartyOBJListIndex, int nATK)
  {
    // PVP hero hit with multiplier 1 and defence 0, so damage equals nATK when positive and 1
    // otherwise. The predicted HP seeded in StartMyArmyAttack drops by the damage, and the death
    // flag is set as soon as it reaches 0. Fever only changes the projectile's attribute.
    m_nSkillAttackGrade = 0;

    int fAttackPower = nATK;

    // Fever Mode
    string strAtt = listParty[nPartyIndex].m_sAtt;

    if (m_bFeverMode)
    {
      strAtt = GameManager.instance.GetStrAtt(m_nFeverAtt);
    }

    float fattmulti = 1.0f;

    float fEnemyDef = 0.0f;

    int nBuffDefDec = 0;

    fEnemyDef -= nBuffDefDec;

    if (fEnemyDef < 0.0f)
    {
      fEnemyDef = 0.0f;
    }

    int nDamage = 1;

    if (fEnemyDef < fAttackPower)
    {
      nDamage = (int)((fAttackPower - fEnemyDef) * fattmulti);
    }

    float fSizeW = 0.0f;
    float fSizeH = 0.0f;

    //타격대상은 PC이다.
    Vector3 vec = new Vector3(m_PvPEnemy.mTargetBar.transform.position.x + fSizeW,
      m_PvPEnemy.mTargetBar.transform.position.y,
      m_PvPEnemy.mTargetBar.transform.position.z);

    Vector3 vec2 = PlayerArea.GetAttackPlayerPos();
    Vector3 vec3 = new Vector3(vec2.x, vec2.y, vec2.z);

    Debug.Log("damage : " + nDamage);
    CreateAttackBall(string.Empty,
      vec3, vec, strAtt, true,
      nDamage, true, m_PvPEnemy.gameObject, "Hit", nDamage);

    PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

    m_nPvPEnemyPreHP -= nDamage;
    if (m_nPvPEnemyPreHP <= 0)
    {
      Debug.Log("Die!!!!!!!!!!!!!!!!!!!!!!");
      m_PvPEnemy.m_bDie = true;
    }
  }

  public void ResultPVP(bool isWin)
  {
    // Stores the result locally and on UIManager, then asks UIManager to send it.
    m_bPVPWinLose = isWin;

    UIManager.instance.m_bPVPResult = isWin;
    UIManager.instance.CallServer_PVPResultData();
  }

  public void RecvPVPResult(string sPackage)
  {
    // Splits the package at ';' into a win and a lose message format. The chosen format gets the
    // opponent's nickname as argument 0 and is shown in the result popup, with recvResultPopup
    // passed as its callback name. A package without ';' throws on sRes[1].
    string[] sRes = sPackage.Split(';');

    string sWin = sRes[0];
    string sLose = sRes[1];

    cPVPEnemyPlayer classEnemy = PVPEnemyManager.instance.GetPVPEnemy();

    string sMssage = string.Empty;

    SoundManager.instance.StopBGSound("bgm_battle");
    
    if (m_bPVPWinLose)
    {
      SoundManager.instance.PlaySound("StageClear");
      VoiceManager.instance.PlaySound("voice017");

      m_bStartFireWork = true;

      sMssage = string.Format(sWin, classEnemy.m_sNickName);
      Popup_PvPWinLose.ShowPopup(sMssage, this.gameObject, string.Empty, string.Empty, "recvResultPopup", string.Empty, string.Empty);
    }
    else
    {
      SoundManager.instance.PlaySound("GameOver");
      VoiceManager.instance.PlaySound("voice019");
      sMssage = string.Format(sLose, classEnemy.m_sNickName);

      Popup_PvPWinLose.ShowPopup(sMssage, this.gameObject, string.Empty, string.Empty, "recvResultPopup", string.Empty, string.Empty);
    }
  }

  public void recvResultPopup()
  {
    UIManager.instance.PVPGameEnd();
  }

  public void SettingAttack_PVP(HeroClass hero, SkillClass Skill)
  {
    // PVP counterpart of SettingAttack: the same damage sources, all routed to SetSkillAttack_PVP
    // against the single opponent; AT18 and AT19 do not check the opponent's HP first.
    if (Skill.m_sSkillType == "AT01")
    {
      int fDamage = 0;

      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        fDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, null);

        Debug.Log("nDamage 2 : " + fDamage);

        int nHeroIndex = GetHeroListNameIndex(hero);

        int nPartyIndex = GetHeroListIndex(hero);

        SetSkillAttack_PVP(nHeroIndex, nPartyIndex, fDamage);
      }
    }
    else if (Skill.m_sSkillType == "AT02")
    {
      int fDamage = 0;

      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        fDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, null);

        Debug.Log("nDamage 2 : " + fDamage);

        int nHeroIndex = GetHeroListNameIndex(hero);
        int nPartyIndex = GetHeroListIndex(hero);

        SetSkillAttack_PVP(nHeroIndex, nPartyIndex, fDamage);
      }
    }
    else if (Skill.m_sSkillType == "AT04")
    {
      int nDamage = 0;

      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        nDamage = SkillManager.instance.GetNormalAttackDamage(Skill, hero, null);

        Debug.Log("nDamage 2 : " + nDamage);

        int nHeroIndex = GetHeroListNameIndex(hero);

        int nPartyIndex = GetHeroListIndex(hero);

        SetSkillAttack_PVP(nHeroIndex, nPartyIndex, nDamage);
      }
    }
    else if (Skill.m_sSkillType == "AT11")
    {
      int fDamage = 0;

      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        fDamage = SkillManager.instance.GetAT11DecDamage_PVP(Skill, hero, m_PvPEnemy);

        Debug.Log("nDamage 2 : " + fDamage);

        int nHeroIndex = GetHeroListNameIndex(hero);

        int nPartyIndex = GetHeroListIndex(hero);

        SetSkillAttack_PVP(nHeroIndex, nPartyIndex, fDamage);
      }
    }
    else if (Skill.m_sSkillType == "AT12")
    {
      int fDamage = 0;
      if (m_PvPEnemy.m_nCurrentEnemyHP > 0)
      {
        // AT12 cost works as in SettingAttack and is applied even when it ends the game.
        float fDecHp = PlayerArea.fCurrentHealth * SkillManager.instance.GetAT12DecHP(Skill);

        Debug.Log("fDecHP : " + fDecHp);

        if (PlayerArea.fCurrentHealth - fDecHp > 0)
        {
          fDamage = SkillManager.instance.GetAT12Damage(Skill, hero);

          Debug.Log("nDamage 2 : " + fDamage);

          int nHeroIndex = GetHeroListNameIndex(hero);
          int nPartyIndex = GetHeroListIndex(hero);

          SetSkillAttack_PVP(nHeroIndex, nPartyIndex, fDamage);
        }
        else
        {
          if (CMData.instance.mPuzzle_DungeonRaid)
          {
            Puzzle_DungeonRaid.instance.SetStatus(Puzzle_DungeonRaid.PUZZLESTATUS.WAITE);
          }
          else
          {
            mg_puzzle_cross.instance.SetStatus(mg_puzzle_cross.PMV_STATUS.PMV_WAITE);
          }

          m_bGameOver = true;

          System.GC.Collect();

          if (CMData.instance.mPuzzle_DungeonRaid)
          {
            Puzzle_DungeonRaid.instance.GameOver();
          }
          else
          {
            mg_puzzle_cross.instance.GameOver();
          }
        }

        PlayerArea.DecHP((int)fDecHp, hero.m_sAtt);
      }
    }
    else if (Skill.m_sSkillType == "AT18")
    {
      float fMinAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillCalculateOption) / ((float)SkillManager.instance.AT18_Probability));
      float fMaxAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT18_Probability));

      int nAttk = UnityEngine.Random.Range((int)fMinAttk, (int)fMaxAttk + 1);

      int nHeroIndex = GetHeroListNameIndex(hero);

      int nPartyIndex = GetHeroListIndex(hero);

      SetSkillAttack_PVP(nHeroIndex, nPartyIndex, nAttk);
    }
    else if (Skill.m_sSkillType == "AT19")
    {
      float fAttk = hero.GetHeroATK() * (((float)Skill.m_nSkillEffectValue) / ((float)SkillManager.instance.AT19_Probability));

      int nHeroIndex = GetHeroListNameIndex(hero);

      int nPartyIndex = GetHeroListIndex(hero);

      SetSkillAttack_PVP(nHeroIndex, nPartyIndex, (int)fAttk);
    }
  }

  private void SetSkillAttack_PVP(int nPartyIndex, int nPartyOBJListIndex, int nATK)
  {
    // PVP skill hit: the same added-power rule as SetSkillAttack, with no attribute or defence.
    // Predicted HP is re-seeded from real HP when it is at 0 or below, so hits within one cast add
    // up: real HP 1000 and two hits of 600 leave 400 and then -200, which sets m_bDie.
    int fAttack2 = 0;

    fAttack2 = nATK * (int)listParty[nPartyIndex].m_fAddAttHeal;

    int fAttackPower = nATK + fAttack2;

    string strAtt = listParty[nPartyIndex].m_sAtt;

    float fattmulti = 1.0f;

    float fEnemyDef = 0.0f;

    int nBuffDefDec = 0;

    fEnemyDef -= nBuffDefDec;

    if (fEnemyDef < 0.0f)
    {
      fEnemyDef = 0.0f;
    }

    int nDamage = 1;

    if (fEnemyDef < fAttackPower)
    {
      nDamage = (int)((fAttackPower - fEnemyDef) * fattmulti);
    }

    float fSizeW = 0.0f;
    float fSizeH = 0.0f;

    //타격대상은 PC이다.
    Vector3 vec = new Vector3(m_PvPEnemy.mTargetBar.transform.position.x + fSizeW,
      m_PvPEnemy.mTargetBar.transform.position.y,
      m_PvPEnemy.mTargetBar.transform.position.z);

    Vector3 vec2 = PlayerArea.GetAttackPlayerPos();
    Vector3 vec3 = new Vector3(vec2.x, vec2.y, vec2.z);

    Debug.Log("damage : " + nDamage);
    CreateAttackBall(string.Empty,
      vec3, vec, strAtt, true,
      nDamage, true, m_PvPEnemy.gameObject, "Hit", nDamage);

    PartyListOBJ[nPartyOBJListIndex].HideWindEffect();

    if (m_nPvPEnemyPreHP <= 0)
    {
      m_nPvPEnemyPreHP = m_PvPEnemy.m_nCurrentEnemyHP;
    }

    Debug.Log("m_nPvPEnemyPreHP : " + m_nPvPEnemyPreHP);

    m_nPvPEnemyPreHP -= nDamage;
    if (m_nPvPEnemyPreHP <= 0)
    {
      Debug.Log("Die!!!!!!!!!!!!!!!!!!!!!!");
      m_PvPEnemy.m_bDie = true;
    }

  }
}

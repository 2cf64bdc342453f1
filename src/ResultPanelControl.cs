/*
 * Runs the post-battle result panel: it requests the battle result from the server, applies it to
 * local player, inventory and collection data, then animates an experience gauge and reveals
 * dropped heroes one by one. SetResultPanel starts the request; Receive_ResultData calls
 * ShowResult on success and otherwise routes to a lite login or a retry popup, whose buttons
 * resend the request. After that, Update drives everything as a set of timers and flags: a request
 * timeout, the gauge check that chains NextMove passes across level-ups, the capsule fade-in, the
 * tap-driven m_nClickStep stages and a delayed exit to the mission menu, the review popup or the
 * friend reward popup.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
#pragma warning disable 219

public class ResultPanelControl : MonoBehaviour
{
   
    public static ResultPanelControl s_instance = null;
    // Singleton instance of the ResultPanelControl 
    public static ResultPanelControl instance
    {
        get
        {
            if (null == s_instance)
            {
                //Check scene contains ResultPanelControl instance
                s_instance = FindObjectOfType(typeof(ResultPanelControl)) as ResultPanelControl;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ResultPanelControl Manager Instance");
                }
            }
            return s_instance;
        }
    }

    public UILabel GetMoney_Text;
    public UILabel GetMoney_Value;

    public UILabel GetExp_Text;
    public UILabel GetExp_Value;
    public UILabel NextExp_Value;

    public UILabel GetRune_Text;

    public UILabel GetMoney_TextBG;
    public UILabel GetMoney_ValueBG;
    
    public UILabel GetExp_TextBG;
    public UILabel GetExp_ValueBG;

    public UILabel NextExp_ValueBG;

    public UILabel GetRune_TextBG;

    public UISlicedSprite GageBar;

    public Vector3 TitleBarPos = new Vector3(0, 395, 0);
    public Vector3 TitleLabelPos = new Vector3(-240, 395, 50);
    /// <summary>
    /// Gauge x scale at 100 percent: every gauge value is the progress inside the current level
    /// divided by that level's span, times this number.
    /// </summary>
    public float GageBarMax = 468.0f;

    /// <summary>
    /// Hiding moves the panel to this x; ShowResult moves it to x 0.
    /// </summary>
    public float WaitUIPosX = 900.0f;

    /// <summary>
    /// Stage of the tap flow: 0 while the gauge animates, 1 once NextMove has applied all
    /// experience, 2 while drops are revealed, 3 when everything is shown and the next tap ends the
    /// panel.
    /// </summary>
    private int m_nClickStep = 0;

    /// <summary>
    /// Filled by ShowResult with the first Stone_Spr entries, one per dropped hero, so index i
    /// matches ResultDataManager.instance.m_ListDropHero[i].
    /// </summary>
    private List<StoneControl> m_ItemList = new List<StoneControl>();

    public StoneControl[] Stone_Spr;
    public HeroThumbnailControl[] Hero_Thumnail;

    private float m_fItemGetTime = 0.0f;
    private float m_fItemGetTimeLimit = 0.5f;
    /// <summary>
    /// Cursor shared by the capsule fade-in and the reveal stage; the fade-in resets it to 0 when
    /// it finishes, and a tap starts stage 2 only after that.
    /// </summary>
    private int m_nItemListCount = 0;
    /// <summary>
    /// Advanced by ShowHeroThumnail each time a capsule's effect animation ends, apart from
    /// m_nItemListCount.
    /// </summary>
    private int m_nItemDelectCount = 0;

    public ResultLevelUpControl LevelUpCon;
    private bool m_bLvUp = false;

    /// <summary>
    /// Target x scale of the running gauge tween; Update waits for the real scale to reach it.
    /// </summary>
    private float m_fMoveGage = 0.0f;

    private bool m_bEndGageCheck = false;

    /// <summary>
    /// Experience beyond the level being filled; while it is above 0, each NextMove pass fills one
    /// more level.
    /// </summary>
    private int m_nDummyExp = 0;

    private bool m_bSetMoney = false;
    private bool m_bSetExp = false;

    private int m_nGetItem;

    private bool m_bRuneShow = false;

    private float m_fShowRuneTimeLimit = 0.6f;
    private float m_fShowRuneTime = 0.0f;

    public FriendAddMercRewardPop FriendAddMercReward;

    private int m_nGetExp;
    /// <summary>
    /// Level whose experience table the next NextMove pass reads; set to the old level plus one on
    /// a level-up.
    /// </summary>
    private int m_nNextLevel = 0;

    /// <summary>
    /// Per dropped hero, the DBLoad_IsDogam result, with repeats of a hero that returned false set
    /// to true by ShowResult.
    /// </summary>
    private List<bool> m_listNewChar = new List<bool>();
    private bool m_bFirstLV = false;

    // 서버 에러에 프로세스 관련
    public Obj_Popup mObj_ServerCallErrorPopup;
    private bool m_bStopSound;
    private bool m_bShowHeroInfo = false;

    public GameObject SplashObject;
    public ReviewWritePop ReviewWriteCon;
    private bool m_bReviewCheck = false;

    public GameObject PageHeroInfo;

    /// <summary>
    /// While a hero info view is open, m_fHeroLockTime adds up time spent with the page off-centre;
    /// at m_fHeroLockTimeLimit seconds NextShow runs.
    /// </summary>
    private bool m_bNextHeroLock = false;
    private float m_fHeroLockTimeLimit = 3f;
    private float m_fHeroLockTime = 0;

    /// <summary>
    /// Chooses the request a retry sends: false resends CallServer_ResultData, true uses
    /// CallServer_ResultDataRE. Set true by a timeout, an empty reply or an empty result field.
    /// </summary>
    private bool m_bNodata = false;

    /// <summary>
    /// While the flag is set Update adds frame time and opens the retry popup at the limit;
    /// StartTimeOut overwrites the limit.
    /// </summary>
    private float m_fStartTimeOutTime = 0.0f;
    private float m_fTimeOutTimeLimit = 30.0f;
    private bool m_bStartTimeOutCheck = false;

    /// <summary>
    /// After the final tap Update waits this many seconds before closing the panel.
    /// </summary>
    private float m_fResultEndTimeLimit = 1.0f;
    private float m_fResultEndTime = 0.0f;
    private bool m_bResultEnd = false;

    public UILabel Text_HelpText;
    public UILabel Text_HelpTextBG;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

        // 00.타임 아웃 체크
        if (true == m_bStartTimeOutCheck)
        {
            m_fStartTimeOutTime += Time.deltaTime;
            if (m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
            {
                // Stopping the timer before the popup also makes Receive_ResultData drop a late
                // reply.
                StopTimeOut();
                RetryPopupCall();
            }
        }

        if (m_bResultEnd == true)
        {
            m_fResultEndTime += Time.deltaTime;

            if (m_fResultEndTime >= m_fResultEndTimeLimit)
            {
                m_fResultEndTime = 0.0f;
                m_bResultEnd = false;

                // When the mercenary hero carries the player's own user code, neither the review
                // nor the friend reward popup is shown and the panel returns to the mission menu.
                if (PartyManager.instance.GetMercHero().m_sMemCD == CMData.instance.mPlayerInfo.m_sUserCode)
                {
                    ResetResultPanel();
                    PageManager.instance.ShowMissionMenu();
                }
                else if (m_bReviewCheck && !CMData.instance.mPlayerInfo.m_isReview)
                {
                    // A member who has not reviewed the game is asked to, first; the review popup
                    // then opens the friend reward popup itself.
                    m_bReviewCheck = false;
                    ReviewWriteCon.ShowReviewPopup();
                    ResetResultPanel();
                }
                else
                {
                    // Every other case opens the friend reward popup, which also resets the panel.
                    ShowFriendAddMercReward();
                }
            }
        }

        // Taps and the reveal stage are handled only once NextMove has finished the gauge.
        if (m_nClickStep >= 1)
        {
            if (Input.GetMouseButtonDown(0))
            {


                if (m_nClickStep == 1 && m_ItemList.Count == 0)// 빠르게 아이템 넘기고 스테이지 선택창으로 빠른 이동
                {
                    // The step becomes 3 before the else-if below is tested, so this single tap
                    // also ends the panel.
                    m_nClickStep = 3;
                }
                
                // Taps while capsules are still fading in are ignored. Setting m_fItemGetTime to
                // the limit makes the step 2 block below reveal the first drop in this same frame.
                if (m_nClickStep == 1 && m_bRuneShow == false)
                {
                    LevelUpCon.HideLeveUp();
                    m_nClickStep = 2;
                    m_fItemGetTime = m_fItemGetTimeLimit;
                }
                else if (m_nClickStep == 3)
                {
                    SoundManager.instance.StopSound("xp_up");
                    m_nClickStep = 0;

                    // The actual exit happens m_fResultEndTimeLimit seconds later, in the
                    // m_bResultEnd block above.
                    m_bResultEnd = true;
                }
            }

            if (m_nClickStep == 2)
            {
                if (m_bNextHeroLock == false && m_bShowHeroInfo == true)
                {
                    // Time counts only while the hero info page sits more than 5 units from x 0;
                    // the timer is not reset when it returns to the centre.
                    if (PageHeroInfo.transform.position.x >= 5.0f || PageHeroInfo.transform.position.x <= -5.0f)
                    {
                        Debug.Log(PageHeroInfo.transform.position.x);

                        m_fHeroLockTime += Time.deltaTime;
                        if (m_fHeroLockTime >= m_fHeroLockTimeLimit)
                        {
                            m_fHeroLockTime = 0.0f;
                            m_bNextHeroLock = true;
                            NextShow();
                        }
                    }
                }

                // Reveals one drop every m_fItemGetTimeLimit seconds, paused while a hero info
                // view is open.
                if (m_ItemList.Count > 0 && m_bShowHeroInfo == false)
                {
                    m_fItemGetTime += Time.deltaTime;

                    if (m_fItemGetTime >= m_fItemGetTimeLimit)
                    {
                        SoundManager.instance.PlaySound("Skill_Attack", false);
                        
                        // When this capsule's effect animation ends, StoneControl calls
                        // ShowHeroThumnail to hide a capsule.
                        m_ItemList[m_nItemListCount].ShowStoneEffect();

                        Hero_Thumnail[m_nItemListCount].gameObject.SetActiveRecursively(true);
                        // Hero_Thumnail is indexed like m_ItemList, so it needs an entry for every
                        // drop.
                        Hero_Thumnail[m_nItemListCount].SetThumnail(ResultDataManager.instance.m_ListDropHero[m_nItemListCount]);

                        m_fHeroLockTime = 0.0f;
                        m_bNextHeroLock = false;
                        

                        m_fItemGetTime = 0.0f;
                        m_nItemListCount++;

                        if (m_nItemListCount >= m_ItemList.Count)
                        {
                            m_nClickStep = 3;
                        }
                    }
                }
            }
        }



        if (m_bEndGageCheck == true)
        {
            // Reaching the target scale ends the current pass. With no experience gained the
            // target equals the starting scale, so this fires on the first frame.
            if (GageBar.gameObject.transform.localScale.x >= m_fMoveGage)
            {
                m_bEndGageCheck = false;

                // The level-up popup appears once per filled level, before NextMove starts the
                // next pass.
                if (m_bLvUp == true)
                {
                    SoundManager.instance.PlaySound("LevelUp", false);
                    LevelUpCon.gameObject.SetActiveRecursively(true);
                    LevelUpCon.SetLeveUp();
                }

                NextMove();
            }
        }

        // Fades in one capsule every m_fShowRuneTimeLimit seconds; ShowResult turns this on
        // whenever there is at least one drop.
        if (m_ItemList.Count > 0 && m_bRuneShow == true)
        {
            m_fShowRuneTime += Time.deltaTime;

            if (m_fShowRuneTime >= m_fShowRuneTimeLimit)
            {
                m_ItemList[m_nItemListCount].gameObject.SetActiveRecursively(true);

                StoneControl ItemCon = m_ItemList[m_nItemListCount].gameObject.GetComponent<StoneControl>();

                ItemCon.HideStoneEffect();// 빛번짝임 생기기 위해 지우고

                ItemCon.ShowStone();


                m_fShowRuneTime = 0.0f;
                m_nItemListCount++;

                if (m_nItemListCount >= m_ItemList.Count)
                {
                    // Resetting the cursor lets the reveal stage start from the first drop.
                    m_nItemListCount = 0;
                    m_bRuneShow = false;
                }
            }
        }

        // 젬골드  UP  음향 제거 (결과화면으로 이동하였을때 젬 골드 UP 음향 제거)
        if(m_bStopSound == true)
        {
            // Set by NextMove's final pass; stops the looped xp_up sound once the gauge has
            // reached its last target.
            if (GageBar.gameObject.transform.localScale.x >= m_fMoveGage)
            {
                SoundManager.instance.StopSound("xp_up");
                m_bStopSound = false;
            }
        }
	}

    /// <summary>
    /// Closes a hero info view: hides the splash, clears the lock and hero-info flag, restarts the
    /// reveal timer and advances the reveal cursor, moving to step 3 after the last drop.
    /// </summary>
    public void NextShow()
    {
        m_fHeroLockTime = 0.0f;
        m_bNextHeroLock = false;
        SplashObject.SetActiveRecursively(false);
        
        m_bShowHeroInfo = false;

        m_fItemGetTime = 0.0f;
        m_nItemListCount++;

        if (m_nItemListCount >= m_ItemList.Count)
        {
            m_nClickStep = 3;
        }
    }

    /// <summary>
    /// Hides Stone_Spr entries in counter order, one for each capsule whose effect has finished.
    /// </summary>
    public void ShowHeroThumnail()
    {
        Stone_Spr[m_nItemDelectCount].gameObject.SetActiveRecursively(false);
        m_nItemDelectCount++;
    }

    /// <summary>
    /// The panel is filled only when the server reply arrives, in Receive_ResultData.
    /// </summary>
    public void SetResultPanel()
    {
        CallServer_ResultData();
    }

     void ShowResult()
     {
         // Random.Range with int arguments excludes the upper bound, so the help text id is one of
         // 92240 to 92269.
         int nTextRan = UnityEngine.Random.Range(92240, 92270);
         Text_HelpText.text = CMData.instance.GetText(nTextRan);
         Text_HelpTextBG.text = Text_HelpText.text;
         

         PageManager.instance.SetBottomBtn_Active(true);

         m_fHeroLockTime = 0.0f;
         m_bNextHeroLock = false;
        // 새로나온 히어로 처리
        InventoryManager.instance.ResetNew_AllHero();

        // 메뉴 정보 갱신.
        PageManager.instance.Refresh_MainBtnInfo();

        // 각 버튼별 클릭시 버튼만 활성화하기 위해 추가
        PageManager.instance.mMainBtn.BtnActive_All("gomainpage_play");
      
        dbAccess manager = dbAccess.instance;
        manager.UpdateResultData();

        PlayerPanelControl.instance.SetPlayerInfo();

        // 새로 추가된 영웅의 뉴마크 설정
        if (ResultDataManager.instance.m_ListDropHero.Count > 0)
        {
            m_listNewChar.Clear();

            for (int i = 0; i < ResultDataManager.instance.m_ListDropHero.Count; i++)
            {
                m_listNewChar.Add(InventoryManager.instance.DBLoad_IsDogam(ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ));
            }

            // For drops [A, B, A] where A returned false, the inner loop sets the later A to true,
            // so only the first copy keeps false.
            for (int i = 0; i < m_listNewChar.Count; i++)
            {
                bool bDelIn = false;

                if (m_listNewChar[i] == false)
                {
                    for (int j = 0; j < ResultDataManager.instance.m_ListDropHero.Count; j++)
                    {
                        if (ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ == ResultDataManager.instance.m_ListDropHero[j].m_nHeroSQ)
                        {
                            if (i < j)
                            {
                                // 도감에 미체크 되어 있는 영웅이기 때문에 체크해준다.
                                m_listNewChar[j] = true;
                            }
                        }
                    }
                }
            }
        }

        // 도감 새로 체크
        List<HeroClass> listEnemy = EnemyManager.instance.GetEnemyList();
        if (listEnemy != null)
        {
            for (int i = 0; i < listEnemy.Count; i++)
            {
                // Every enemy fought is recorded in the collection as Battled.
                InventoryManager.instance.InsertDogam(listEnemy[i].m_nHeroSQ, (int)DogamState.Battled);
            }
        }

        // 영웅 습득 처리
        if (ResultDataManager.instance.m_ListDropHero.Count > 0)
        {
            for (int i = 0; i < ResultDataManager.instance.m_ListDropHero.Count; i++)
            {
                // Only drops with a positive m_nMyHeroSQ are registered as owned, given
                // m_UnkownStep 2 and added to the inventory.
                if (ResultDataManager.instance.m_ListDropHero[i].m_nMyHeroSQ > 0)
                {
                    InventoryManager.instance.InsertDogam(ResultDataManager.instance.m_ListDropHero[i].m_nHeroSQ, (int)DogamState.Owened);

                    ResultDataManager.instance.m_ListDropHero[i].m_UnkownStep = 2;

                    InventoryManager.instance.AddDropHero(ResultDataManager.instance.m_ListDropHero[i]);
                }
            }

            // 도감 갱신
            InventoryManager.instance.Refresh_HeroListBox();

            // 도감 새로 갱신.
            PageManager.instance.Refresh_MainBtnInfo();
        }

        // Set below only for a normal mission numbered 3; the exit in Update reads it.
        m_bReviewCheck = false;
        
        MissionClass MissionInfo = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);
        if (MissionInfo != null)
        {
            if (MissionInfo.m_sType == "N")
            {
                MyQuestClass MyQuestInfo = MissionQuestManager.instance.GetMyQuest(UIManager.instance.m_nSelectQuestNum);
                // The database update runs only the first time the quest is marked cleared.
                if (MyQuestInfo.m_sState != "CLR")
                {
                    MyQuestInfo.m_sState = "CLR";
                    dbAccess manager2 = dbAccess.instance;
                    manager2.UpdateQuestResult(UIManager.instance.m_nSelectQuestNum);
                }

                // 2번째 일반스테이지 클리어시 후기작성 체크
                if (MissionInfo.m_nMIS_NO == 3)
                {
                    m_bReviewCheck = true;
                }
            }
        }

        // Progress is taken from the server's result data, not from local state.
        CMData.instance.mPlayerInfo.m_nCurrentClearMission = ResultDataManager.instance.m_ResultData.m_nFinalMissionSQ;
        CMData.instance.mPlayerInfo.m_nCurrentClearStage = ResultDataManager.instance.m_ResultData.m_nFinalQuestSQ;
        CMData.instance.mPlayerInfo.m_nQuestRank = ResultDataManager.instance.m_ResultData.m_nFinalQuestRank;

        m_bFirstLV = false;

        #region "XP 대입 연출"
        m_nGetExp = 0;
        m_nNextLevel = 0;
        #endregion

        GetRune_Text.text = CMData.instance.GetText(91018) + " " + CMData.instance.GetText(90030);
        GetRune_TextBG.text = GetRune_Text.text;

        m_nGetItem = ResultDataManager.instance.m_ListDropHero.Count;

        // With no drops the capsule fade-in stage is skipped.
        if (m_nGetItem > 0)
        {
            m_bRuneShow = true;
        }
        else
        {
            m_bRuneShow = false;
        }

        // Shows the panel and restarts the tap flow at step 0.
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        m_nClickStep = 0;

        // Hero_Thumnail is indexed with Stone_Spr's length, so it must be at least as long.
        for (int i = 0; i < Stone_Spr.Length; i++)
        {
            Stone_Spr[i].HideStoneEffect();
           
            Hero_Thumnail[i].gameObject.SetActiveRecursively(false);
        }

        m_ItemList.Clear();
        m_nItemListCount = 0;
        m_nItemDelectCount = 0;
        // Stone_Spr needs at least as many entries as there are drops.
        for(int i = 0; i < m_nGetItem; i++)
        {
            Stone_Spr[i].SetSpr(ResultDataManager.instance.m_ListDropHero[i].m_nClassLV);
            m_ItemList.Add(Stone_Spr[i]);
        }
        
        m_bStopSound = false;

        int nGetMoney = ResultDataManager.instance.m_BattleData.m_nBT_Gold;

        m_nGetExp = ResultDataManager.instance.m_BattleData.m_nBT_Exp;
        
        // Gold is replaced by the server's final amount, not added to.
        CMData.instance.mPlayerInfo.m_nCurrentGold = ResultDataManager.instance.m_ResultData.m_nFinalGold;

        // 기본 값 그대로 보관
        int nDummyLV = CMData.instance.mPlayerInfo.m_nLV;
        // The gauge starts from the stored level and experience, before this battle's experience
        // is applied.
        ExpTableClass ExpTable = ExptableManager.instance.GetExpTable(CMData.instance.mPlayerInfo.m_nLV);
        int nDummyExp = CMData.instance.mPlayerInfo.m_nCurrentExp;

        // 더미 Exp로 게이지바 조정
        int nMinExp = ExpTable.m_nNEED_EXP;
        int nMaxExp = ExpTable.m_nMAX_EXP;

        // Progress inside the level over the level's span; nDummyExp cancels out, leaving MAX
        // minus NEED. With NEED 100, MAX 300 and 150 experience: progress 50, span 200, gauge 50 /
        // 200 * 468 = 117.
        int nCalMinExp = nDummyExp - nMinExp;
        int nTotalExp = nMaxExp - nDummyExp + nCalMinExp;
        float GageExp = (float)nCalMinExp / (float)nTotalExp * GageBarMax;

        GetExp_Value.text = GameManager.instance.GetNumToString(m_nGetExp);
        GetExp_ValueBG.text = GetExp_Value.text;

        GetMoney_Value.text = GameManager.instance.GetNumToString(nGetMoney); 
        GetMoney_ValueBG.text = GetMoney_Value.text;

        GageBar.gameObject.transform.localScale = new Vector3(GageExp, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z);

        m_bLvUp = false;
        m_bEndGageCheck = true;

        m_nDummyExp = 0;

        // A gain that overflows the span is a level-up. In the example, gaining 200 gives 250 >
        // 200: 50 is carried in m_nDummyExp, the target becomes full and IncValue raises the level
        // at once.
        if (nCalMinExp + m_nGetExp > nTotalExp)
        {
            m_bLvUp = true;
            
            m_nDummyExp = nCalMinExp + m_nGetExp - nTotalExp;

            NextExp_Value.text = "Next 0"; 

            NextExp_ValueBG.text = NextExp_Value.text;

            m_nNextLevel = nDummyLV + 1;
            IncValue();
        }
        else
        {
            // Gaining 30 in the example gives 80 of 200: Next shows 201 - 80 = 121 and the target
            // scale is 80 / 200 * 468 = 187.2.
            NextExp_Value.text = "Next " + GameManager.instance.GetNumToString((nTotalExp + 1) - (nCalMinExp + m_nGetExp));

            NextExp_ValueBG.text = NextExp_Value.text;
        }

        // The carried overflow is subtracted, so on a level-up the target is exactly GageBarMax.
        m_fMoveGage = (float)(nCalMinExp + m_nGetExp) - m_nDummyExp;
        m_fMoveGage = m_fMoveGage / nTotalExp; 
        m_fMoveGage *= GageBarMax;

        // The player panel gets the same progress and span so its gauge follows the same values.
        PlayerPanelControl.instance.SetIncExpData((float)(nCalMinExp + m_nGetExp) - m_nDummyExp, nTotalExp);

        GetComponent<Animation>().Play();
     }

    /// <summary>
    /// Lobby music, level-up popup hidden, panel parked at WaitUIPosX and the result page hidden.
    /// </summary>
    public void ResetResultPanel()
    {
        SoundManager.instance.PlayBGSound("bgm_lobby", true);

        LevelUpCon.HideLeveUp(); 
        transform.position = new Vector3(WaitUIPosX, transform.position.y, transform.position.z);

        PageManager.instance.HidePage_Result();
    }

    // 연출 변경 애니메이션 
    void StartResult()
    {
        // Tweens the gauge over 0.7 seconds to m_fMoveGage; the gauge check in Update then runs
        // NextMove. The xp_up sound loops only when experience was gained and is stopped through
        // m_bStopSound.
        iTween.ScaleTo(GageBar.gameObject, iTween.Hash(
                        "scale", new Vector3(m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z),
                        "time", 0.7f,
                        "easetype", iTween.EaseType.easeInSine));
        PlayerPanelControl.instance.SetIncExp();

        if (m_nGetExp > 0)
        {
            SoundManager.instance.PlaySound("xp_up" ,true);
        }
    }

    /// <summary>
    /// The level rises as soon as an overflow is found; the experience itself is added only in
    /// NextMove's final pass.
    /// </summary>
    void IncValue()
    {
       
        CMData.instance.mPlayerInfo.m_nLV++;
        
    }

    void NextMove()
    {

        // Each pass with carried experience fills the next level from 0. Continuing the example
        // (150 experience, gain 200, carry 50) with a next-level MAX of 600: nDummyExp is 300,
        // span 300, the carry fits, Next shows 251 and the target is 50 / 300 * 468 = 78.
        if (m_nDummyExp > 0)
        {
            ExpTableClass ExpTable = ExptableManager.instance.GetExpTable(m_nNextLevel);
            // Experience at the moment the previous level filled: the total after the gain minus
            // the carry.
            int nDummyExp = CMData.instance.mPlayerInfo.m_nCurrentExp + m_nGetExp - m_nDummyExp;

            // 다음 레벨로 Min Exp 상태로 만들기
            int nMinExp = ExpTable.m_nNEED_EXP;
            int nMaxExp = ExpTable.m_nMAX_EXP;

            int nCalMinExp = 0;
            int nTotalExp = nMaxExp - nDummyExp + nCalMinExp;
            float GageExp = (float)nCalMinExp / (float)nTotalExp * GageBarMax;
            GageBar.gameObject.transform.localScale = new Vector3(GageExp, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z);

            PlayerPanelControl.instance.LevelupExpGagebar();

            NextExp_Value.text = "Next " + GameManager.instance.GetNumToString((nMaxExp + 1) - nDummyExp);

            NextExp_ValueBG.text = NextExp_Value.text;

            m_bEndGageCheck = true;
            m_bLvUp = false;

            // 다음 레벨에서 Overflow 체크
            int nLeave = 0;

            // A carry larger than this span levels up again; the rest goes to nLeave and becomes
            // m_nDummyExp for the next pass.
            if (nCalMinExp + m_nDummyExp > nTotalExp)
            {
                m_bLvUp = true;

                // Dump 경험치
                nLeave = nCalMinExp + m_nDummyExp - nTotalExp;

                NextExp_Value.text = "Next 0";

                NextExp_ValueBG.text = NextExp_Value.text;

                m_nNextLevel++;
                IncValue();
            }
            else
            {
                NextExp_Value.text = "Next " + (nTotalExp + 1 - (nCalMinExp + m_nDummyExp)).ToString();

                NextExp_ValueBG.text = NextExp_Value.text ;
            }

            m_fMoveGage = (float)(nCalMinExp + m_nDummyExp) - nLeave;
            m_fMoveGage = m_fMoveGage / nTotalExp;
            m_fMoveGage *= GageBarMax;

            PlayerPanelControl.instance.SetIncExpData((float)(nCalMinExp + m_nDummyExp) - nLeave, nTotalExp);

            iTween.ScaleTo(GageBar.gameObject, iTween.Hash(
                "scale", new Vector3(m_fMoveGage, GageBar.gameObject.transform.localScale.y, GageBar.gameObject.transform.localScale.z),
                "time", 0.7f,
                "easetype", iTween.EaseType.easeInSine));
            PlayerPanelControl.instance.SetIncExp();
            

            // With m_bEndGageCheck set above, Update calls NextMove again when this tween ends; a
            // zero carry then takes the final branch.
            m_nDummyExp = nLeave;
        }
        else
        {
            // 다 처리됐으니 체크
            m_bStopSound = true;
            // Step 1 enables taps, and the stored experience is raised only now.
            m_nClickStep = 1;
            CMData.instance.mPlayerInfo.m_nCurrentExp += m_nGetExp;
            PlayerPanelControl.instance.SetPlayerInfo();
        }
    }

    /// <summary>
    /// Opens the friend reward popup and parks the result panel behind it.
    /// </summary>
    private void ShowFriendAddMercReward()
    {
        FriendAddMercReward.gameObject.SetActiveRecursively(true);
        FriendAddMercReward.SettFriendAddMercRewardPop();

        ResetResultPanel();
    }

    #region "Server related logic"
    private void StartTimeOut(float fTimeLimit)
    {
        m_fTimeOutTimeLimit = fTimeLimit;
        m_fStartTimeOutTime = 0.0f;
        m_bStartTimeOutCheck = true;
    }

    private void StopTimeOut()
    {
        m_fStartTimeOutTime = 0.0f;
        m_bStartTimeOutCheck = false;
    }

    /// <summary>
    /// Sets m_bNodata so a retry sends the RE request, hides the waiting page and offers a retry.
    /// </summary>
    void RetryPopupCall()
    {
        m_bNodata = true;
        Page_StandBy.instance.Hide();
        mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
    }

    void CallServer_ResultData()
    {
        StartTimeOut(30.0f);
        m_bNodata = false;

        Page_StandBy.instance.Show();

        // The result code is sent as its MD5 hash; special missions (type S) use a different call,
        // and both answer to Receive_ResultData by name.
        string sEncData = GameManager.instance.Md5Sum(ResultDataManager.instance.ResultCode);

        // 스페셜미션 클리어 연출 변경 
        MissionClass MyMissionInfo = MissionQuestManager.instance.GetMission(UIManager.instance.m_nSelectMissionNum);
        if (MyMissionInfo.m_sType == "S")
        {
            ServerManager.instance.SCall_SpecialResultData2(sEncData, gameObject, "Receive_ResultData");
        }
        else
        {
            ServerManager.instance.SCall_ResultData2(sEncData, gameObject, "Receive_ResultData");
        }
    }

    void CallServer_ResultDataRE()// 원인을 알수 없지만, "Receive_ResultData"의 값을 제대로 받지 못하는현상을 고치기 위해 만듬
    {
        // Unlike CallServer_ResultData, this leaves m_bNodata as it is.
        StartTimeOut(30.0f);

        Page_StandBy.instance.Show();

        string sEncData = GameManager.instance.Md5Sum(ResultDataManager.instance.ResultCode);

        ServerManager.instance.SCall_ResultDataRE(sEncData, gameObject, "Receive_ResultData");
    }

    void Receive_ResultData(string result)
    {
        // A reply that comes after the timeout opened the retry popup is dropped, because the
        // retry asks for the same result again.
        if (m_bStartTimeOutCheck == false)
        {
            return;
        }

        StopTimeOut();

        if (result != string.Empty)
        {
            // Parsed with LitJson; each field is compared as a string.
            JsonData data = JsonMapper.ToObject(result);

            // 응답 결과가 넘어온 상태
            if (data["result"].ToString() == "1")
            {
                // 스테이지 결과를 얻었을때 메이트 정보도 같이 응답한다.
                if (data["hero_data"].ToString() != string.Empty)
                {
                    // Each hero_data entry passes its thro_sq and mhro_sq values to SetRealMemSQ.
                    for (int i = 0; i < data["hero_data"].Count; i++)
                    {
                        int nMEM_SQ = CMFunction.GetJsonStringToInt(data["hero_data"][i]["thro_sq"].ToString().Trim());
                        int nMHERO = CMFunction.GetJsonStringToInt(data["hero_data"][i]["mhro_sq"].ToString().Trim());
                        ResultDataManager.instance.SetRealMemSQ(nMEM_SQ, nMHERO);
                    }
                }
                Page_StandBy.instance.Hide();

                ShowResult();
            }
            else if (data["result"].ToString() == "0")        // 실패
            {
                // The waiting page stays up during the lite login; Receive_ResultLiteLogin then
                // resends the request.
                ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
            }
            else if (data["result"].ToString() == string.Empty)
            {
                // Unlike the other error codes, an empty result sets m_bNodata, so a retry sends
                // the RE request.
                m_bNodata = true;
                Page_StandBy.instance.Hide();
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
            else  //이하 에러
            {
                Page_StandBy.instance.Hide();
                mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
            }
        }
        else
        {
            m_bNodata = true;
            Page_StandBy.instance.Hide();
            mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
        }

    }

    void Receive_ResultLiteLogin()
    {
        // Resends the result request after the lite login, chosen by m_bNodata.
        if (m_bNodata == false)
        {
            CallServer_ResultData();
        }
        else
        {
            CallServer_ResultDataRE();
        }

    }

    void ClickRetry_FromPopup()
    {
        if (m_bNodata == false)
        {
            CallServer_ResultData();
        }
        else
        {
            CallServer_ResultDataRE();
        }
    }

    /// <summary>
    /// Cancel behaves exactly like retry: the request is resent.
    /// </summary>
    void ClickCancel_FromPopup()
    {
        if (m_bNodata == false)
        {
            CallServer_ResultData();
        }
        else
        {
            CallServer_ResultDataRE();
        }
    }
    #endregion
}

/*
 * Drives a hero evolution screen. A base hero picked in the hero list comes back through
 * Receive_BaseHero, which fills the base, fuel and result thumbnails and the stat labels, and
 * computes the EvolvePosible code. ClickEvolveStart turns that code into a warning popup or, on
 * success, a middle login followed by the evolve server call. The JSON reply to that call updates
 * inventory, gold and party slots, then starts an Invoke-timed effect chain that reloads the
 * screen with the evolved hero. misServerCall blocks input during the request, while mIsAni and
 * mMenuName sequence the slide-in and slide-out transitions that hand control to the next page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// Inspector-assigned thumbnails, labels and popups are called directly, from Start onward, without
/// null checks, so each public reference must be wired in the scene.
/// </summary>
public class Page_Evolve : MonoBehaviour
{
    public GameObject mObj_Title;
    public GameObject mObj_LeftAppearContents;
    public GameObject mObj_RightAppearContents;
    public GameObject mObj_CenterContents;

    // Base Heor Atlas
    private UIAtlas mBaseHeroAtlas;
    // Result Atlas
    private UIAtlas mResultHeroAtlas;

    // [정액 관련]
    public GameObject mimg_LevelupUsingTwinkleAni;

    /// <summary>
    /// Start routes clicks on this thumbnail to ClickBaseHeroThumbnail, which returns to the hero
    /// list to pick another base hero.
    /// </summary>
    public Obj_CharThumbnail mBaseHeroThumbnail;
    /// <summary>
    /// Full-size art of the base hero. It stays hidden until Receive_LoadComplete_BaseHeroAtlas has
    /// its atlas, and its position also sets the height of the white plane in FireworkAniEnd.
    /// </summary>
    public UISprite mimg_BaseHeroFullSize;

    // 정액에 필요한 컨텐츠 각각
    public Obj_CharThumbnail mFuelThumbnail_1;			// 첫번째 정액 컨텐츠
    /// <summary>
    /// Each fuel slot N shows the hero named by the base hero's m_nEvolutionN_HeroSQ;
    /// Receive_BaseHero fills the five slots independently.
    /// </summary>
    public Obj_CharThumbnail mFuelThumbnail_2;			// 두번째 정액 컨텐츠
    public Obj_CharThumbnail mFuelThumbnail_3;			// 세번째 정액 컨텐츠
    public Obj_CharThumbnail mFuelThumbnail_4;			// 네번째 정액 컨텐츠
    public Obj_CharThumbnail mFuelThumbnail_5;			// 다섯번째 정액 컨텐츠

    /// <summary>
    /// Shows the hero loaded from the base hero's m_nEvolutionSQ, or stays empty when that id is 0.
    /// </summary>
    public Obj_CharThumbnail mResultThumbnail;			// 정액 사용후 주인공 썸

    // 주인공 정보
    public MultiLanguageLabel mlb_BaseHeroName;
    /// <summary>
    /// Each stat label always keeps its localized caption plus " : "; Receive_BaseHero appends the
    /// GetHeroHP, GetHeroATK and GetHeroREC values.
    /// </summary>
    public MultiLanguageLabel mlb_BaseHeroHP;
    public MultiLanguageLabel mlb_BaseHeroAttackPower;
    public MultiLanguageLabel mlb_BaseHeroHealPower;

    public MultiLanguageLabel mlb_NeedMoney;
    /// <summary>
    /// Copied from the base hero's m_nEvolutionCost and compared with the player's current gold
    /// twice: when the hero is set and again just before the server call.
    /// </summary>
    private int mNeedMoney;

    // 진화 결과
    public MultiLanguageLabel mlb_NextEvolveHeroHP;
    public MultiLanguageLabel mlb_NextEvolveHeroAttackPower;
    public MultiLanguageLabel mlb_NextEvolveHeroHealPower;

    public MultiLanguageLabel mlb_NextEvolveHeroName;

    /// <summary>
    /// Used only after a re-login, offering retry (ClickRetry_FromPopup) or cancel
    /// (ClickCancel_FromPopup).
    /// </summary>
    public Obj_Popup mObj_ErrorPopup_RetryCancel;
    /// <summary>
    /// Single-button popup for warnings and server errors. Its OK callback name decides what
    /// follows: ClickOk_FromPopup runs nothing, CallServer_Evolve retries, ClickCancel_FromPopup
    /// leaves the page.
    /// </summary>
    public Obj_Popup mObj_WarningPopup_Ok;

    /// <summary>
    /// Enabled for the whole effect chain, from EvolveAniStart until CircleAniEnd, and disabled
    /// again by PageInit.
    /// </summary>
    public GameObject mObj_Ani_ShieldCollider;

    // 진화 Comet 애니메이션 컨테이너
    tk2dAnimatedSprite mObj_EvolveCometAni_1;
    /// <summary>
    /// The five comet fields are filled in ThumbnailDeleteAniEnd, one per used fuel, and destroyed
    /// 0.2 s later in ThumbnailCometAniEnd.
    /// </summary>
    tk2dAnimatedSprite mObj_EvolveCometAni_2;
    tk2dAnimatedSprite mObj_EvolveCometAni_3;
    tk2dAnimatedSprite mObj_EvolveCometAni_4;
    tk2dAnimatedSprite mObj_EvolveCometAni_5;

    // 진화 성공 시 나오는 화이트 판 container
    private GameObject mObj_WhitePlane;

    // 진화 Firework 애니메이션 컨테이너
    tk2dAnimatedSprite mObj_FireworkAni;

    // 풀사이즈 이미지 container
    public GameObject mObj_FullsizeImg_parent;
    // 하얀원 애니메이션 컨테이너
    private GameObject mObj_CircleAni;

    /// <summary>
    /// Holds the levelup_A01 instances spawned in EvolveAniStart so that ThumbnailDeleteAniEnd can
    /// destroy them and then empty the list.
    /// </summary>
    private ArrayList mEvolveDeleteAni_list = new ArrayList(); // 진화 삭제 애니메이션이 붙은 객체 리스트

    /// <summary>
    /// MSQs of the owned heroes found as fuel, in slot order among the found ones; readers take
    /// elements back out with a (long) cast. After a successful evolve the base hero's MSQ is
    /// appended, so one delete call removes everything.
    /// </summary>
    private ArrayList mEvolveFuel_MSQList = new ArrayList();		// 정액할 영웅 MSQ 리스트

    // 주인공 정보
    private HeroClass mBaseHero;

    // 진화 정액 정보
    private HeroClass mHoldFuel1;
    private HeroClass mHoldFuel2;
    private HeroClass mHoldFuel3;
    private HeroClass mHoldFuel4;
    private HeroClass mHoldFuel5;

    /// <summary>
    /// Copy of the evolved hero taken from the inventory in Receive_Evolve. FireworkAniEnd feeds it
    /// to Receive_BaseHero mid-effect, and SceneOutAniEnd releases its atlas.
    /// </summary>
    private HeroClass mNewHero;

    /// <summary>
    /// Recomputed on every Receive_BaseHero, where later checks overwrite earlier ones; a missing
    /// fuel (2), for example, replaces a gold shortage (3).
    /// </summary>
    private int EvolvePosible;//0:Fail
    //1:Max Level
    //2:Check Fuel
    //3:Check Gold
    //10:Success

    private bool misServerCall;

    /// <summary>
    /// True while a slide-in or slide-out tween runs; ChangePage does nothing while it is set.
    /// </summary>
    public bool mIsAni;
    /// <summary>
    /// Destination stored by SetMenu before StartSceneOutAni and read by ChangePage once the
    /// slide-out ends.
    /// </summary>
    private string mMenuName;

    /// <summary>
    /// Set only by StartTestEvolveEffect. It makes the effect chain use all five slots regardless
    /// of the fuel list, and no code in this class sets it back to false.
    /// </summary>
    private bool mis_EffectTest;

    //==========================================================

    private static Page_Evolve s_instance = null;
    /// <summary>
    /// Finds the scene's Page_Evolve on first access and caches it. If none exists it logs and
    /// returns null, and the lookup runs again on the next access.
    /// </summary>
    public static Page_Evolve instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = FindObjectOfType(typeof(Page_Evolve)) as Page_Evolve;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Only the base hero thumbnail gets a message target (ClickBaseHeroThumbnail on this object);
    /// the fuel and result thumbnails are given a null target and an empty function name.
    /// </summary>
    void Start()
    {
        // Sprite가 클릭되면 Function "ClickBaseHeroThumbnail"이 불림
        mBaseHeroThumbnail.SetSendMessageFunction( this.gameObject, "ClickBaseHeroThumbnail" );
        mBaseHeroThumbnail.SetSelectable( true );

        mFuelThumbnail_1.SetSendMessageFunction( null, string.Empty);
        mFuelThumbnail_1.SetSelectable( true );

        mFuelThumbnail_2.SetSendMessageFunction( null, string.Empty);
        mFuelThumbnail_2.SetSelectable( true );

        mFuelThumbnail_3.SetSendMessageFunction( null, string.Empty);
        mFuelThumbnail_3.SetSelectable( true );

        mFuelThumbnail_4.SetSendMessageFunction( null, string.Empty);
        mFuelThumbnail_4.SetSelectable( true );

        mFuelThumbnail_5.SetSendMessageFunction( null, string.Empty);
        mFuelThumbnail_5.SetSelectable( true );

        mResultThumbnail.SetSendMessageFunction( null, string.Empty);
        mResultThumbnail.SetSelectable( true );
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns every thumbnail, the full-size art and the labels to an empty state and zeroes
    /// mNeedMoney. mBaseHero, mNewHero and EvolvePosible are left as they are, so Receive_BaseHero
    /// sets those itself.
    /// </summary>
    public void ResetInfo()
    {
        Debug.Log("Page_Evolve -> ResetInfo");
        // 주인공 썸네일 정보 설정
        mBaseHeroThumbnail.SettingHeroInfo(null,false);
        mimg_BaseHeroFullSize.gameObject.SetActiveRecursively( false );

        // 진화 단계별 정액 정보 설정
        mFuelThumbnail_1.SettingHeroInfo(null,false);
        mFuelThumbnail_2.SettingHeroInfo(null,false);
        mFuelThumbnail_3.SettingHeroInfo(null,false);
        mFuelThumbnail_4.SettingHeroInfo(null,false);
        mFuelThumbnail_5.SettingHeroInfo(null,false);

        // 진화 결과 정보 설정
        mResultThumbnail.SettingHeroInfo(null,false);

        // The cost label keeps its caption and separator with no amount until a base hero is set.
        mlb_NeedMoney.SetText_String( CMData.instance.GetText(90040) + " : " );

        // 정액 소모 골드 비용

        mNeedMoney = 0;

        mlb_BaseHeroName.SetText_String( string.Empty );

        mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) +  " : ");
        mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : ");
        mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : ");
        mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) +  " : ");
        mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : ");
        mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : ");
    }

    /// <summary>
    /// Ignored while an evolve request is pending. Otherwise it slides out, and ChangePage then
    /// reopens the hero list because the menu is set to "herobox".
    /// </summary>
    void ClickBack()
    {
        if ( misServerCall == true )
            return;

        SoundManager.instance.PlaySound("ButtonBack");
        SetMenu("herobox");
        StartSceneOutAni();
    }

    /// <summary>
    /// Same path as ClickBack minus the sound: the hero list reopens and, through the callback
    /// registered in ChangePage, hands the chosen hero back to Receive_BaseHero.
    /// </summary>
    void ClickBaseHeroThumbnail()
    {
        if ( misServerCall == true )
            return;

        long hero_m_sq = 0;

        if ( mBaseHero != null )
            hero_m_sq = mBaseHero.m_nMyHeroSQ;

        SetMenu("herobox");
        StartSceneOutAni();
    }

    /// <summary>
    /// Maps the EvolvePosible code from Receive_BaseHero either to a warning popup whose OK runs
    /// nothing, or, for code 10, to the server sequence. Code 0 (no base hero) reaches the generic
    /// last branch.
    /// </summary>
    void ClickEvolveStart()
    {
        if ( misServerCall == true )
            return;

        Debug.Log( "EvolvePosible : " + EvolvePosible + ", needMoney : " + mNeedMoney + ", currMoney : " + CMData.instance.mPlayerInfo.m_nCurrentGold);
        if ( EvolvePosible == 1 )		// MaxLevel.
        {
            mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92122), this.gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
            SoundManager.instance.PlaySound("ButtonWarning");
        }
        else if ( EvolvePosible == 2 )		// Check Fuels.
        {
            SoundManager.instance.PlaySound("ButtonWarning");
            mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92123), this.gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
        }
        else if ( EvolvePosible == 3 )		// Check Money.
        {
            SoundManager.instance.PlaySound("ButtonWarning");
            // The code 3 text is a format string filled with one localized text, after which its
            // "[e]" token is replaced by another localized text.
            string tmpText = string.Format( CMData.instance.GetText( 92014 ), CMData.instance.GetText(90031) );
            tmpText = tmpText.Replace("[e]", CMData.instance.GetText(90070));
            mObj_WarningPopup_Ok.ShowPopup( tmpText, this.gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
        }
        else if ( EvolvePosible == 10 )		// Success to Evolve.
        {
            // Gold is checked again because it may have changed since the hero was set. Example:
            // cost 5000 with 4000 gold sends nothing and shows no popup.
            if ( mNeedMoney <= CMData.instance.mPlayerInfo.m_nCurrentGold )
            {
                SoundManager.instance.PlaySound("ClickNormal");
                // A middle login runs first; its handler Receive_MiddleLogin then issues the
                // evolve call.
                CallServer_MiddleLogin();
            }
        }
        else
        {
            mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92026), this.gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty );
        }
    }

    /// <summary>
    /// Callback for the atlas request made in Receive_BaseHero. It reads mBaseHero when it runs, so
    /// it uses whichever base hero is current at that time. The sprite is looked up by m_sHeroID,
    /// and the art stays hidden if the atlas did not load.
    /// </summary>
    void Receive_LoadComplete_BaseHeroAtlas()
    {
        mBaseHeroAtlas = GameManager.instance.LoadAtlas( mBaseHero.m_sAtlasName );
        if ( mBaseHeroAtlas != null )
        {
            mimg_BaseHeroFullSize.gameObject.SetActiveRecursively( true );
            mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
            mimg_BaseHeroFullSize.spriteName = mBaseHero.m_sHeroID;
            mimg_BaseHeroFullSize.MakePixelPerfect();
        }
        else
        {
            mimg_BaseHeroFullSize.gameObject.SetActiveRecursively( false );
        }
    }

    /// <summary>
    /// Called by the hero list and by the evolve success paths; it rebuilds the screen for one
    /// hero. EvolvePosible starts at 10, becomes 3 if cost exceeds gold, 1 if m_nLV &lt; m_nMaxLV,
    /// and 2 if there is no evolution result or any required fuel is not owned. Example: cost 3000,
    /// gold 1000, level at max and all fuels owned gives 3; missing fuel 4 instead gives 2. A null
    /// hero leaves 0.
    /// </summary>
    void Receive_BaseHero( HeroClass hero )
    {
        // 정보를 셋팅하기에 앞써 초기화 시켜줌
        ResetInfo();

        // Emptied before the five fuel lookups, so each lookup is passed only the MSQs picked for
        // this hero so far.
        mEvolveFuel_MSQList.Clear();
        EvolvePosible = 0;

        if ( hero != null )
        {
            EvolvePosible = 10;		// Success.

            mBaseHero = hero;
            Debug.Log("select base hero msq : " + hero.m_nMyHeroSQ + ", sq : " + hero.m_nHeroSQ );

            // 썸네일 셋팅
            mBaseHeroThumbnail.SettingHeroInfo(hero,false);
            mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively( false );
            mBaseHeroThumbnail.SetOptionContentsDisable();

            mNeedMoney = mBaseHero.m_nEvolutionCost;
            mlb_NeedMoney.SetText_String(  
            CMData.instance.GetText(90040) + " : " +
                CMFunction.UsrNumericCheck(mNeedMoney.ToString()) );

            // 주인공의 정보를 셋팅하고
            if ( mNeedMoney > CMData.instance.mPlayerInfo.m_nCurrentGold )		// Server에서 처리해주면되니까.
            {
                // Strictly greater, so gold exactly equal to the cost still passes.
                EvolvePosible = 3;		// Not Enough Money.
            }

            mlb_BaseHeroName.SetText_String( CMData.instance.GetText(hero.m_nHeroNameSQ) );

            mlb_BaseHeroHP.SetText_String( CMData.instance.GetText(91013) +  " : " + hero.GetHeroHP() );
            mlb_BaseHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : "+ hero.GetHeroATK() );
            mlb_BaseHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + hero.GetHeroREC() );

            mimg_BaseHeroFullSize.gameObject.SetActiveRecursively( false );
            // Asynchronous request. The art is hidden now and shown by
            // Receive_LoadComplete_BaseHeroAtlas when the load reports back.
            DownLoadAssetBudle.instance.ResourceLoadAtlas( hero.m_sAtlasName, this.gameObject, "Receive_LoadComplete_BaseHeroAtlas" );

            // Code 1 is set whenever the level is below the max level, overwriting a 3 set above.
            if ( mBaseHero.m_nLV < mBaseHero.m_nMaxLV )
            {
                EvolvePosible = 1;		// MaxLevel.
            }

            // 진화 결과 셋팅
            if (mBaseHero.m_nEvolutionSQ != 0 )
            {
                // For a non-zero m_nEvolutionSQ the target is built as a virtual hero, not one the
                // player owns, and is used only for the result thumbnail and stats.
                HeroClass evolveHero = InventoryManager.instance.DBLoad_VirtualHero_One(mBaseHero.m_nEvolutionSQ);

                // 썸네일 셋팅
                mResultThumbnail.SettingHeroInfo(evolveHero,false);
                mResultThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively( false );

                mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) +  " : " + evolveHero.GetHeroHP() );
                mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : "  + evolveHero.GetHeroATK() );
                mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : " + evolveHero.GetHeroREC() );
            }
            else
            {
                // 진화 결과 없을 경우
                EvolvePosible = 2;

                mlb_NextEvolveHeroHP.SetText_String( CMData.instance.GetText(91013) +  " : ");
                mlb_NextEvolveHeroAttackPower.SetText_String( CMData.instance.GetText(91012) + " : ");
                mlb_NextEvolveHeroHealPower.SetText_String( CMData.instance.GetText(91014) + " : ");
            }

            // Fuel slot 1 of 5; slots 2 to 5 below repeat this block with their own id and
            // thumbnail. An id of 0 marks an unused slot, which is shown empty. Otherwise an owned
            // copy is looked up with the MSQs already picked passed in. If one is found, its MSQ
            // is appended; if not, a LOCKED virtual hero is shown and code 2 is set.
            if ( mBaseHero.m_nEvolution1_HeroSQ != 0 )
            {
                // 먼저 보유한 것 중에 있나 확인
                HeroClass fuelHero = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution1_HeroSQ, mEvolveFuel_MSQList );

                if ( fuelHero != null )
                {
                    // CallServer_Evolve sends the list by index, not by slot. If slot 1 has id 0
                    // and slot 2 is found, slot 2's MSQ goes out as the first fuel.
                    mEvolveFuel_MSQList.Add( fuelHero.m_nMyHeroSQ );

                    // 썸네일 셋팅
                    mFuelThumbnail_1.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_1.SetUnKownAlpha(1.0f);
                    mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                }
                else		// 없다면
                {
                    // 비보유 Hero 정보 생성
                    fuelHero = InventoryManager.instance.DBLoad_VirtualHero_One( mBaseHero.m_nEvolution1_HeroSQ );
                    // Code 2 is set here even when other slots are owned, so one missing fuel is
                    // enough to block the evolve.
                    fuelHero.m_UnkownStep = (int)eHEROSTEP.LOCKED;

                    // 진화 불가 처리
                    EvolvePosible = 2;

                    // 정액 영웅 설정
                    mFuelThumbnail_1.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                    mFuelThumbnail_1.SetNothing();
                }
            }
            else
            {
                // 빈 컨텐츠 초기화
                mFuelThumbnail_1.SettingHeroInfo(null,false);
                mFuelThumbnail_1.SetUnKownAlpha(1.0f);
            }
            
            if ( mBaseHero.m_nEvolution2_HeroSQ != 0 )
            {
                HeroClass fuelHero = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution2_HeroSQ, mEvolveFuel_MSQList );

                if ( fuelHero != null )
                {
                    mEvolveFuel_MSQList.Add( fuelHero.m_nMyHeroSQ );

                    // 썸네일 셋팅
                    mFuelThumbnail_2.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_2.SetUnKownAlpha(1.0f);
                    mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                }
                else
                {
                    // 비보유 Hero 정보 생성
                    fuelHero = InventoryManager.instance.DBLoad_VirtualHero_One( mBaseHero.m_nEvolution2_HeroSQ );
                    fuelHero.m_UnkownStep = (int)eHEROSTEP.LOCKED;

                    // 진화 불가 처리
                    EvolvePosible = 2;

                    // 정액 영웅 설정
                    mFuelThumbnail_2.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                    mFuelThumbnail_2.SetNothing();
                }
            }
            else
            {
                mFuelThumbnail_2.SettingHeroInfo(null,false);
                mFuelThumbnail_2.SetUnKownAlpha(1.0f);
            }

            if ( mBaseHero.m_nEvolution3_HeroSQ != 0 )
            {
                HeroClass fuelHero = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution3_HeroSQ, mEvolveFuel_MSQList );

                if ( fuelHero != null )
                {
                    mEvolveFuel_MSQList.Add( fuelHero.m_nMyHeroSQ );

                    // 썸네일 셋팅
                    mFuelThumbnail_3.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_3.SetUnKownAlpha(1.0f);
                    mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                }
                else
                {
                    // 비보유 Hero 정보 생성
                    fuelHero = InventoryManager.instance.DBLoad_VirtualHero_One( mBaseHero.m_nEvolution3_HeroSQ );
                    fuelHero.m_UnkownStep = (int)eHEROSTEP.LOCKED;

                    // 진화 불가 처리
                    EvolvePosible = 2;

                    // 정액 영웅 설정
                    mFuelThumbnail_3.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                    mFuelThumbnail_3.SetNothing();
                }
            }
            else
            {
                mFuelThumbnail_3.SettingHeroInfo(null,false);
                mFuelThumbnail_3.SetUnKownAlpha(1.0f);
            }

            if ( mBaseHero.m_nEvolution4_HeroSQ != 0 )
            {
                HeroClass fuelHero = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution4_HeroSQ, mEvolveFuel_MSQList );

                if ( fuelHero != null )
                {
                    mEvolveFuel_MSQList.Add( fuelHero.m_nMyHeroSQ );

                    // 썸네일 셋팅
                    mFuelThumbnail_4.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_4.SetUnKownAlpha(1.0f);
                    mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                }
                else
                {
                    // 비보유 Hero 정보 생성
                    fuelHero = InventoryManager.instance.DBLoad_VirtualHero_One( mBaseHero.m_nEvolution4_HeroSQ );
                    fuelHero.m_UnkownStep = (int)eHEROSTEP.LOCKED;

                    // 진화 불가 처리
                    EvolvePosible = 2;

                    // 정액 영웅 설정
                    mFuelThumbnail_4.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                    mFuelThumbnail_4.SetNothing();
                }
            }
            else
            {
                mFuelThumbnail_4.SettingHeroInfo(null,false);
                mFuelThumbnail_4.SetUnKownAlpha(1.0f);
            }

            if ( mBaseHero.m_nEvolution5_HeroSQ != 0 )
            {
                HeroClass fuelHero = InventoryManager.instance.GetCopyHero_EvolveFuel(mBaseHero.m_nEvolution5_HeroSQ, mEvolveFuel_MSQList );

                if ( fuelHero != null )
                {
                    mEvolveFuel_MSQList.Add( fuelHero.m_nMyHeroSQ );

                    // 썸네일 셋팅
                    mFuelThumbnail_5.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_5.SetUnKownAlpha(1.0f);
                    mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                }
                else
                {
                    // 비보유 Hero 정보 생성
                    fuelHero = InventoryManager.instance.DBLoad_VirtualHero_One( mBaseHero.m_nEvolution5_HeroSQ );
                    fuelHero.m_UnkownStep = (int)eHEROSTEP.LOCKED;

                    // 진화 불가 처리
                    EvolvePosible = 2;

                    // 정액 영웅 설정
                    mFuelThumbnail_5.SettingHeroInfo(fuelHero,false);
                    mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively( false );
                    mFuelThumbnail_5.SetNothing();
                }
            }
            else
            {
                mFuelThumbnail_5.SettingHeroInfo(null,false);
                mFuelThumbnail_5.SetUnKownAlpha(1.0f);
            }


            // Debug trace of the fuel list and of the base hero's evolution ids.
            Debug.Log( "//=======================//" );
            Debug.Log( "Evolve Fuel List count == " + mEvolveFuel_MSQList.Count + " , EvolvePosible = " + EvolvePosible );
            for(int i=0; i<mEvolveFuel_MSQList.Count; i++)
            {
                Debug.Log( "mEvolveFuel_MSQList i = " + i + " : " + mEvolveFuel_MSQList[i] );
            }

            Debug.Log( "BaseHero hro_sq = " + mBaseHero.m_nHeroSQ );
            Debug.Log( "BaseHero src_hro_sq_1 = " + mBaseHero.m_nEvolution1_HeroSQ );
            Debug.Log( "BaseHero src_hro_sq_2 = " + mBaseHero.m_nEvolution2_HeroSQ );
            Debug.Log( "BaseHero src_hro_sq_3 = " + mBaseHero.m_nEvolution3_HeroSQ );
            Debug.Log( "BaseHero src_hro_sq_4 = " + mBaseHero.m_nEvolution4_HeroSQ );
            Debug.Log( "BaseHero src_hro_sq_5 = " + mBaseHero.m_nEvolution5_HeroSQ );
            Debug.Log( "Result Hero hro_sq = " + mBaseHero.m_nEvolutionSQ );
        }
        else
        {
            // Empty Base Hero.
            EvolvePosible = 0;

            // 빈 컨텐츠 초기화
            mBaseHeroThumbnail.SettingHeroInfo(null,false);
            // With no base hero, every slot and the result are emptied and the code stays 0, which
            // ClickEvolveStart answers with its generic popup.
            mFuelThumbnail_1.SettingHeroInfo(null,false);
            mFuelThumbnail_2.SettingHeroInfo(null,false);
            mFuelThumbnail_3.SettingHeroInfo(null,false);
            mFuelThumbnail_4.SettingHeroInfo(null,false);
            mFuelThumbnail_5.SettingHeroInfo(null,false);
            mResultThumbnail.SettingHeroInfo(null,false);
        }

        Debug.Log( "evolve posible twinkle btn : " + EvolvePosible );

        // The twinkle effect is shown only when every check passed (code 10).
        if ( EvolvePosible == 10 )
        {
            mimg_LevelupUsingTwinkleAni.SetActiveRecursively(true);
        }
        else
        {
            mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
        }


    }

    void CallThumbnail_MouseDown()
    {
    }

    void CallThumbnail_MouseUp()
    {
    }

    /// <summary>
    /// The warning popups name this as their OK handler; it is empty, so pressing OK runs no
    /// further step.
    /// </summary>
    void ClickOk_FromPopup()
    {
    }

    /// <summary>
    /// Retry button of the re-login popup; resends the evolve with the current fuel list.
    /// </summary>
    void ClickRetry_FromPopup()
    {
        // 다시 강화 시도
        CallServer_Evolve();
    }

    /// <summary>
    /// Cancel and fatal-error exit: slides out, after which ChangePage opens the hero menu.
    /// </summary>
    void ClickCancel_FromPopup()
    {
        SetMenu( "gomainpage_hero" );
        StartSceneOutAni();
    }

    /// <summary>
    /// Shows the standby overlay during the middle login. misServerCall is not set until
    /// CallServer_Evolve, so the click guards only engage from that point on.
    /// </summary>
    void CallServer_MiddleLogin()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_MiddleLogin( this.gameObject, "Receive_MiddleLogin" );
    }

    void Receive_MiddleLogin()
    {
        Page_StandBy.instance.Hide();
        CallServer_Evolve();
    }

    /// <summary>
    /// Sends the base MSQ and up to five fuel MSQs by list index, with 0 for each index past the
    /// end. Example: list [11, 12] sends fuels 11, 12, 0, 0, 0. The guard drops any further call
    /// until Receive_Evolve clears it.
    /// </summary>
    void CallServer_Evolve()
    {
        if ( misServerCall == true )
            return;

        misServerCall = true;

        Page_StandBy.instance.Show();

        long nSQ_Fuel1 = 0;
        if ( mEvolveFuel_MSQList.Count > 0 )
            nSQ_Fuel1 = (long)mEvolveFuel_MSQList[0];

        long nSQ_Fuel2 = 0;
        if ( mEvolveFuel_MSQList.Count > 1 )
            nSQ_Fuel2 = (long)mEvolveFuel_MSQList[1];

        long nSQ_Fuel3 = 0;
        if ( mEvolveFuel_MSQList.Count > 2 )
            nSQ_Fuel3 = (long)mEvolveFuel_MSQList[2];

        long nSQ_Fuel4 = 0;
        if ( mEvolveFuel_MSQList.Count > 3 )
            nSQ_Fuel4 = (long)mEvolveFuel_MSQList[3];

        long nSQ_Fuel5 = 0;
        if ( mEvolveFuel_MSQList.Count > 4 )
            nSQ_Fuel5 = (long)mEvolveFuel_MSQList[4];

        Debug.Log( "Call Server -> Evolve =======" );
        Debug.Log( "Base:"+mBaseHero.m_nMyHeroSQ +", 1:"+nSQ_Fuel1 + ", 2:"+nSQ_Fuel2 + ", 3:"+ nSQ_Fuel3+ ", 4:"+nSQ_Fuel4 +", 5:"+nSQ_Fuel5 );
        ServerManager.instance.SCall_HeroEvolve( mBaseHero.m_nMyHeroSQ,
            nSQ_Fuel1,
            nSQ_Fuel2,
            nSQ_Fuel3,
            nSQ_Fuel4,
            nSQ_Fuel5,
            this.gameObject, "Receive_Evolve" );
    }

    /// <summary>
    /// An empty reply is treated as lost and offers the recovery call CallServer_ReEvolve.
    /// Otherwise the JSON "result" field selects success ("1"), re-login ("0"), retry ("-11" or
    /// empty), server check ("-201"), or any other value as a fatal error that leaves for the hero
    /// menu.
    /// </summary>
    void Receive_Evolve( string result )
    {
        // Cleared before parsing, so each branch, including a retry through CallServer_Evolve, can
        // reach the server again.
        misServerCall = false;
        Page_StandBy.instance.Hide();

        if ( result != string.Empty )
        {
            JsonData jsonData = JsonMapper.ToObject( result );

            if ( jsonData[ "result" ].ToString() == "1" )
            {
                // On success the base MSQ is appended so that one InHeroDelete removes the fuels
                // and the base together. The list then holds fuel count + 1 entries, which
                // EvolveAniStart relies on.
                mimg_LevelupUsingTwinkleAni.SetActiveRecursively( false );

                // 자신을 다시 기록을 해줌
                mEvolveFuel_MSQList.Add( mBaseHero.m_nMyHeroSQ );

                // 정액과 자신을 제거
                InventoryManager.instance.InHeroDelete( mEvolveFuel_MSQList );

                // 사용한 골드 차감.
                CMData.instance.UpdateMember_intValue( "MEM_GOLD",
                    CMFunction.GetJsonStringToInt( jsonData[ "rmem_data" ][ "mem_gold" ].ToString().Trim() ) );

                // 파티원 슬롯 정보 스왑
                long s_sq = CMFunction.GetJsonStringToLong( jsonData[ "rmem_data" ][ "slot_ld_mhro_sq" ].ToString().Trim() );	// 리더 영웅
                // The five party slots are read from the server's rmem_data and saved as reported,
                // rather than patched locally as in Receive_ReEvolve.
                long s_sq_2 = CMFunction.GetJsonStringToLong( jsonData[ "rmem_data" ][ "slot_mhro_2_sq" ].ToString().Trim() );	// 2번 영웅
                long s_sq_3 = CMFunction.GetJsonStringToLong( jsonData[ "rmem_data" ][ "slot_mhro_3_sq" ].ToString().Trim() );	// 3번 영웅
                long s_sq_4 = CMFunction.GetJsonStringToLong( jsonData[ "rmem_data" ][ "slot_mhro_4_sq" ].ToString().Trim() );	// 4번 영웅
                long s_sq_5 = CMFunction.GetJsonStringToLong( jsonData[ "rmem_data" ][ "slot_mhro_5_sq" ].ToString().Trim() );	// 5번 영웅

                // DB 업데이트
                CMData.instance.SavePartyMember_fromEvolve(s_sq , s_sq_2 , s_sq_3, s_sq_4, s_sq_5 );

                // 진화 서버 연동
                long evolved_hero_msq = CMFunction.GetJsonStringToLong( jsonData[ "hero_data" ][ "mhro_sq" ].ToString().Trim() );

                // character_stat에 인서트
                InventoryManager.instance.InsertHero(result);

                // 진화된 영웅.
                mNewHero = (HeroClass)InventoryManager.instance.GetHero_one(evolved_hero_msq).Copy();

                // 하단 버튼 갱신.
                PageManager.instance.Refresh_MainBtnInfo();
                // InsertHero runs before GetHero_one so that the new MSQ can be found. The fuel
                // list is still full here and is emptied in ThumbnailDeleteAniEnd; mNewHero is
                // shown later by FireworkAniEnd.
                EvolveAniStart();
            }
            else if ( jsonData[ "result" ].ToString() == "0" )
            {
                // Result "0" triggers a lite re-login, after which Receive_ReLogin offers retry or
                // cancel.
                CallServer_ReLogin();
            }
            else if ( jsonData[ "result" ].ToString() == "-11"
                || jsonData[ "result" ].ToString() == string.Empty )// 클라이언트 개발의도상 error string이(알수 없는 오류) Empty 인 경우 그냥 slip되는 게 아닌 Alert가 나오게
            {
                // retry popup
                mObj_WarningPopup_Ok.ShowPopup( jsonData[ "err" ].ToString().Trim() , this.gameObject , string.Empty , string.Empty , "CallServer_Evolve", string.Empty, string.Empty);
            }
            else if ( jsonData[ "result" ].ToString() == "-201") //server check
            {
                // Server-check replies carry their text in "msg"; the other error branches read
                // "err".
                ServerCheckPop.instance.ShowPop(jsonData[ "msg" ].ToString().Trim());
            }
            else
            {			// 기타 error
                // Any other result shows the server's "err" text, and OK leaves through
                // ClickCancel_FromPopup.
                mObj_WarningPopup_Ok.ShowPopup( jsonData[ "err" ].ToString().Trim() , this.gameObject , string.Empty , string.Empty , "ClickCancel_FromPopup", string.Empty, string.Empty);
            }
        }
        else
        {
            // The outcome is unknown here, so OK calls CallServer_ReEvolve. That method calls
            // SReCallProcess with mode "E" and the base MSQ instead of sending a new evolve.
            mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, "CallServer_ReEvolve", string.Empty, string.Empty );
        }
    }

    void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_LiteLogin( this.gameObject, "Receive_ReLogin");
    }

    /// <summary>
    /// After the re-login, the retry/cancel popup decides whether the evolve is sent again.
    /// </summary>
    void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();
        mObj_ErrorPopup_RetryCancel.ShowPopup( CMData.instance.GetText(92062) , this.gameObject , string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
    }

    void CallServer_ReEvolve()
    {
        Page_StandBy.instance.Show();

        Debug.Log("CallServer_ReLevelup -> Mode : 'E'");
        ServerManager.instance.SReCallProcess( "E",mBaseHero.m_nMyHeroSQ, this.gameObject, "Receive_ReEvolve" );
    }

    /// <summary>
    /// Recovery reply. On success it applies the evolve without the effect chain: it deletes the
    /// fuels and base hero, inserts the new hero and reloads the screen directly through
    /// Receive_BaseHero. Its JSON differs from Receive_Evolve: the new hero is hero_data[0], gold
    /// is under mem_data, and party slots are patched locally.
    /// </summary>
    void Receive_ReEvolve( string result )
    {
        Page_StandBy.instance.Hide();
        Debug.Log("Receive_ReEvolve -> result : " + result);

        if ( result != string.Empty )
        {
            JsonData jsonData = JsonMapper.ToObject( result );

            if ( jsonData[ "result" ].ToString() == "1" )
            {
                // 자신을 다시 기록을 해줌
                mEvolveFuel_MSQList.Add( mBaseHero.m_nMyHeroSQ );

                // 정액과 자신을 제거
                InventoryManager.instance.InHeroDelete( mEvolveFuel_MSQList );

                // 정액 재료 영웅 제거 list 초기화
                mEvolveFuel_MSQList.Clear();

                // character_stat 에 진화된 영웅 추가
                InventoryManager.instance.InsertHero( result );

                // 진화된 mhro_sq
                long evolved_hero_msq = CMFunction.GetJsonStringToLong(jsonData[ "hero_data" ][ 0 ][ "mhro_sq" ].ToString().Trim());

                // 파티원 슬롯 정보 스왑
                if ( CMData.instance.mPlayerInfo.m_nPartySlot1_HeroMSQ == mBaseHero.m_nMyHeroSQ )
                {
                    // Only the first slot holding the base MSQ is replaced, both in mPlayerInfo
                    // and through SetReservePartyHeroMSQ with that 1-based slot number; if the
                    // base hero was in slot 3, slot 3 gets the new MSQ.
                    CMData.instance.mPlayerInfo.m_nPartySlot1_HeroMSQ = evolved_hero_msq;
                    CMData.instance.SetReservePartyHeroMSQ( 1, evolved_hero_msq );
                }
                else if ( CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ == mBaseHero.m_nMyHeroSQ )
                {
                    CMData.instance.mPlayerInfo.m_nPartySlot2_HeroMSQ = evolved_hero_msq;
                    CMData.instance.SetReservePartyHeroMSQ( 2, evolved_hero_msq );
                }
                else if ( CMData.instance.mPlayerInfo.m_nPartySlot3_HeroMSQ == mBaseHero.m_nMyHeroSQ )
                {
                    CMData.instance.mPlayerInfo.m_nPartySlot3_HeroMSQ = evolved_hero_msq;
                    CMData.instance.SetReservePartyHeroMSQ( 3, evolved_hero_msq );
                }
                else if ( CMData.instance.mPlayerInfo.m_nPartySlot4_HeroMSQ == mBaseHero.m_nMyHeroSQ )
                {
                    CMData.instance.mPlayerInfo.m_nPartySlot4_HeroMSQ = evolved_hero_msq;
                    CMData.instance.SetReservePartyHeroMSQ( 4, evolved_hero_msq );
                }
                else if ( CMData.instance.mPlayerInfo.m_nPartySlot5_HeroMSQ == mBaseHero.m_nMyHeroSQ )
                {
                    CMData.instance.mPlayerInfo.m_nPartySlot5_HeroMSQ = evolved_hero_msq;
                    CMData.instance.SetReservePartyHeroMSQ( 5, evolved_hero_msq );
                }

                // 사용한 골드 차감.
                CMData.instance.UpdateMember_intValue( "MEM_GOLD", CMFunction.GetJsonStringToInt( jsonData[ "mem_data" ][ "mem_gold" ].ToString().Trim() ) );

                // 진화된 영웅
                Receive_BaseHero( InventoryManager.instance.GetHero_one(evolved_hero_msq));
                PageManager.instance.Refresh_MainBtnInfo();
            }
            else if ( jsonData[ "result" ].ToString() == "-11"
                || jsonData[ "result" ].ToString() == string.Empty ) // 클라이언트 개발의도상 error string이(알수 없는 오류) Empty 인 경우 그냥 slip되는 게 아닌 Alert가 나오게
            {
                // retry popup
                mObj_WarningPopup_Ok.ShowPopup( jsonData[ "err" ].ToString().Trim() , this.gameObject , string.Empty , string.Empty , "CallServer_ReEvolve", string.Empty, string.Empty);
            }
            else if ( jsonData[ "result" ].ToString() == "-201") //server check
            {
                // The "-11" and empty results above retry through CallServer_ReEvolve; this branch
                // shows the server-check text instead.
                ServerCheckPop.instance.ShowPop(jsonData[ "msg" ].ToString().Trim());
            }
            else
            {		// 기타 error
                mObj_WarningPopup_Ok.ShowPopup( jsonData[ "err" ].ToString().Trim() , this.gameObject , string.Empty , string.Empty , "ClickCancel_FromPopup", string.Empty, string.Empty);
            }
        }
        else
        {
            // Another empty reply offers a further recovery attempt rather than a new evolve.
            mObj_WarningPopup_Ok.ShowPopup( CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, "CallServer_ReEvolve", string.Empty, string.Empty );
        }
    }

    /// <summary>
    /// Runs the effect chain with all five slots and no server call; mNewHero is applied only if an
    /// earlier evolve set it.
    /// </summary>
    void StartTestEvolveEffect()
    {
        mis_EffectTest = true;
        EvolveAniStart();
    }

    /// <summary>
    /// First step of a timed chain: after 0.3 s ThumbnailDeleteAniEnd runs; 0.2 s later
    /// ThumbnailCometAniEnd and FireworkAniEnd run together; 2 s after that CircleAniEnd ends it.
    /// The shield collider and the VoiceManager wait flag stay set across the whole chain.
    /// </summary>
    void EvolveAniStart()
    {
        VoiceManager.instance.m_bWaitVoice = true;

        mObj_Ani_ShieldCollider.SetActiveRecursively(true);

        int size = 0;

        if ( mis_EffectTest == true )
        {
            size = 5;
        }
        else
        {
            // The list holds the fuels plus the appended base MSQ, so minus one gives the fuel
            // count. Example: 3 fuels make a list of 4, giving size 3.
            size = mEvolveFuel_MSQList.Count - 1;		// 기존의 영웅은 그 외의 것으로 진화 후 제거되기 때문에
        }

        Debug.Log("fuel list count : " + mEvolveFuel_MSQList.Count);

        // 하얀원 그리기
        for (int i=0; i<size; i++)
        {
            // 정액 썸네일에 붙는 Delete 애니메이션 붙임
            GameObject tmp_EvolveDeleteAni = (GameObject)Instantiate(Resources.Load("levelup_A01",typeof(GameObject)));
            // Effects are spaced 135 units apart starting at x = -270, so i = 0 to 4 lands at
            // -270, -135, 0, 135 and 270.
            tmp_EvolveDeleteAni.transform.localPosition = new Vector3(-270+i*135,-370,-50);
            // 삭제 ani list에 넣어둠
            mEvolveDeleteAni_list.Add(tmp_EvolveDeleteAni);
        }

        SoundManager.instance.PlaySound("Chr_evolve");
        // Invoke looks the method up by its string name, so renaming ThumbnailDeleteAniEnd breaks
        // the chain without a compile error.
        Invoke("ThumbnailDeleteAniEnd", 0.3f);
    }

    /// <summary>
    /// Destroys the delete effects, spawns one comet prefab per fuel (levelup_B01 to B05), empties
    /// the fuel thumbnails and clears the fuel list.
    /// </summary>
    void ThumbnailDeleteAniEnd()
    {
        for (int i=0; i<mEvolveDeleteAni_list.Count; i++)
        {
            UnityEngine.GameObject.Destroy((GameObject)mEvolveDeleteAni_list[i]);
        }
        mEvolveDeleteAni_list.Clear();

        if ( mis_EffectTest == true )
        {
            // 테스트 모드 - 5개
            mObj_EvolveCometAni_1 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B01",typeof(tk2dAnimatedSprite)));
            mObj_EvolveCometAni_2 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B02",typeof(tk2dAnimatedSprite)));
            mObj_EvolveCometAni_3 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B03",typeof(tk2dAnimatedSprite)));
            mObj_EvolveCometAni_4 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B04",typeof(tk2dAnimatedSprite)));
            mObj_EvolveCometAni_5 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B05",typeof(tk2dAnimatedSprite)));
        }
        else
        {
            // Comet ani 붙임. 정액으로 쓰인 개수만큼 붙임. Max 5개.
            if (mEvolveFuel_MSQList.Count - 1 > 0)                      // 기존의 영웅은 그 외의 것으로 진화 후 제거되기 때문에
                mObj_EvolveCometAni_1 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B01",typeof(tk2dAnimatedSprite)));
            // Comet k is created only when the fuel count is at least k. With 2 fuels (list count
            // 3) only B01 and B02 appear.
            if (mEvolveFuel_MSQList.Count - 1 > 1)
                mObj_EvolveCometAni_2 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B02",typeof(tk2dAnimatedSprite)));
            if (mEvolveFuel_MSQList.Count - 1 > 2)
                mObj_EvolveCometAni_3 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B03",typeof(tk2dAnimatedSprite)));
            if (mEvolveFuel_MSQList.Count - 1 > 3)
                mObj_EvolveCometAni_4 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B04",typeof(tk2dAnimatedSprite)));
            if (mEvolveFuel_MSQList.Count - 1 > 4)
                mObj_EvolveCometAni_5 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B05",typeof(tk2dAnimatedSprite)));
        }


        // 정액 초기화
        mFuelThumbnail_1.SettingHeroInfo(null,false);
        mFuelThumbnail_1.SetUnKownAlpha(1.0f);

        mFuelThumbnail_2.SettingHeroInfo(null,false);
        mFuelThumbnail_2.SetUnKownAlpha(1.0f);

        mFuelThumbnail_3.SettingHeroInfo(null,false);
        mFuelThumbnail_3.SetUnKownAlpha(1.0f);

        mFuelThumbnail_4.SettingHeroInfo(null,false);
        mFuelThumbnail_4.SetUnKownAlpha(1.0f);

        mFuelThumbnail_5.SettingHeroInfo(null,false);
        mFuelThumbnail_5.SetUnKownAlpha(1.0f);

        // 정액 리스트 클리어
        mEvolveFuel_MSQList.Clear();

        // The list is cleared before this Invoke, after the comet counts above have been read from
        // it.
        Invoke("ThumbnailCometAniEnd", 0.2f);
    }

    /// <summary>
    /// Destroys whichever comets exist. The fields keep old references, but a destroyed Unity
    /// object compares equal to null, so comets from an earlier run are skipped.
    /// </summary>
    void ThumbnailCometAniEnd()
    {
        // Comet들을 Destroy 시키고 하얀 빛 폭발
        if ( mObj_EvolveCometAni_1 != null )
            Destroy(mObj_EvolveCometAni_1.gameObject);
        if ( mObj_EvolveCometAni_2 != null )
            Destroy(mObj_EvolveCometAni_2.gameObject);
        if ( mObj_EvolveCometAni_3 != null )
            Destroy(mObj_EvolveCometAni_3.gameObject);
        if ( mObj_EvolveCometAni_4 != null )
            Destroy(mObj_EvolveCometAni_4.gameObject);
        if ( mObj_EvolveCometAni_5 != null )
            Destroy(mObj_EvolveCometAni_5.gameObject);

        // 폭발 원판 붙임.
        GameObject tmp_FirecrakerAni = (GameObject)Instantiate(Resources.Load("Evolve_NewCharExplosion",typeof(GameObject)));
        tmp_FirecrakerAni.gameObject.transform.localPosition = new Vector3 (0,0,-50);
        // The explosion destroys itself after 0.4 s, while FireworkAniEnd runs right away without
        // waiting for it.
        Destroy( tmp_FirecrakerAni, 0.4f);

        FireworkAniEnd();
    }

    /// <summary>
    /// Puts the backlight plane under this page at a 700 x 700 scale. Its y is the full-size art's
    /// world y plus half that art's local scale y, and a W_Plane child sits 150 units in front of
    /// it. It then swaps the screen to mNewHero through Receive_BaseHero, which also recomputes
    /// EvolvePosible for the evolved hero.
    /// </summary>
    void FireworkAniEnd()
    {
        // 백라이트 판 생성
        mObj_WhitePlane = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/backlight",typeof(GameObject)));
        mObj_WhitePlane.transform.transform.parent = gameObject.transform;
        mObj_WhitePlane.transform.localScale = new Vector3(700, 700, 1);
        mObj_WhitePlane.transform.localPosition = new Vector3(0, (mimg_BaseHeroFullSize.gameObject.transform.position.y + mimg_BaseHeroFullSize.gameObject.transform.localScale.y/2), 130);

        GameObject drawingPlane = (GameObject)Instantiate(Resources.Load("W_Plane",typeof(GameObject)));
        drawingPlane.transform.parent = mObj_WhitePlane.transform;
        drawingPlane.transform.localPosition = new Vector3(0, 0, -150);

        // 여기서 진화된 영웅 대입.
        if (mNewHero != null)
        {
            // Receive_BaseHero clears the fuel list and thumbnails again, so it must run after the
            // comet step has read the list.
            Receive_BaseHero(mNewHero);
        }

        SoundManager.instance.PlaySound("Chr_evolve2");
        Invoke("CircleAniEnd", 2f);
    }

    /// <summary>
    /// Ends the chain. Destroying the plane also removes its W_Plane child, and input and voice
    /// playback are released.
    /// </summary>
    void CircleAniEnd()
    {
        Destroy(mObj_WhitePlane);

        mObj_Ani_ShieldCollider.SetActiveRecursively(false);

        VoiceManager.instance.m_bWaitVoice = false;
    }

    /// <summary>
    /// Only stores the destination; nothing happens until a slide-out ends and ChangePage reads it.
    /// </summary>
    public void SetMenu( string menu )
    {
        mMenuName = menu;
    }
    /// <summary>
    /// Dispatches on mMenuName to the next page. It returns early while mIsAni is set, and an
    /// unknown name does nothing. For "herobox" it opens the hero list with 102,
    /// "baseheroselect_evolve" and the current base MSQ, and registers Receive_BaseHero as the
    /// selection callback, which brings the choice back into this page.
    /// </summary>
    public void ChangePage()
    {
        if ( mIsAni == true )
            return;

        if(mMenuName == "herobox")
        {
            Page_HeroListBox.instance.SetHeroBoxInfo(102, "baseheroselect_evolve", mBaseHero.m_nMyHeroSQ);
            Page_HeroListBox.instance.SetFunctionInfo(this.gameObject, "Receive_BaseHero", null);
            Page_HeroListBox.instance.StartSceneInAni();
        }
        else if(mMenuName == "gomainpage_home")
        {
            Page_Home.instance.ShowMenu_HomeTitle();
        }
        else if(mMenuName == "gomainpage_play")
        {
            // 특별 미션 확인해서 보낸다 (Mission_list->special_mission_list)
            if(UIManager.instance.m_bCurrentSpecialMission == true)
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
            Page_MailBox.instance.ShowMenu_Title();
        }
        else if(mMenuName == "gomainpage_friend")
        {
            Page_FriendList.instance.SetMenu("title");
        }
    }

    /// <summary>
    /// Parks the page off-screen at x = 3000 and moves the title and left panel to x = -750 and the
    /// right panel to x = 750, the start points of the slide-in. The center content and shield
    /// collider are hidden.
    /// </summary>
    private void PageInit()
    {
        mObj_Title.transform.localPosition = new Vector3(-750.0f, mObj_Title.transform.localPosition.y, 0);
        mObj_LeftAppearContents.transform.localPosition = new Vector3(-750.0f, mObj_LeftAppearContents.transform.localPosition.y, 0);
        mObj_RightAppearContents.transform.localPosition = new Vector3(750.0f, mObj_RightAppearContents.transform.localPosition.y, 0);
        mObj_CenterContents.SetActiveRecursively(false);
        mObj_Ani_ShieldCollider.SetActiveRecursively(false);

        this.gameObject.transform.localPosition = new Vector3(3000, 0, this.gameObject.transform.localPosition.z);
    }

    /// <summary>
    /// Registers "evolve" as the current page, resets positions, brings the page to x = 0 and
    /// tweens the three panels to x = 0 over 0.2 s, ignoring time scale. Only the title tween has
    /// an oncomplete, so SceneInAniEnd clears mIsAni when that tween finishes.
    /// </summary>
    public void StartSceneInAni()
    {
        PageManager.instance.SetNowPageName("evolve");

        mIsAni = true;
        PageInit();
        this.gameObject.transform.localPosition = new Vector3(0, 0, this.gameObject.transform.localPosition.z);

        mObj_Title.SetActiveRecursively(true);
        iTween.MoveTo(mObj_Title, iTween.Hash("islocal",true, "position",new Vector3(0, mObj_Title.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none, "oncomplete","SceneInAniEnd", "oncompletetarget",this.gameObject));
        iTween.MoveTo(mObj_RightAppearContents, iTween.Hash("islocal",true, "position",new Vector3(0, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none));
        iTween.MoveTo(mObj_LeftAppearContents, iTween.Hash("islocal",true, "position",new Vector3(0, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none));
        mObj_CenterContents.SetActiveRecursively(true);
    }
    void SceneInAniEnd()
    {
        mIsAni = false;
    }

    /// <summary>
    /// Reverse of the slide-in: the panels return to ±750 in 0.2 s, and the title tween's
    /// completion calls SceneOutAniEnd. Callers set mMenuName first.
    /// </summary>
    public void StartSceneOutAni()
    {
        mIsAni = true;

        mObj_Title.SetActiveRecursively(true);
        iTween.MoveTo(mObj_Title, iTween.Hash("islocal",true, "position",new Vector3(-750.0f, mObj_Title.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none, "oncomplete","SceneOutAniEnd", "oncompletetarget",this.gameObject));
        iTween.MoveTo(mObj_RightAppearContents, iTween.Hash("islocal",true, "position",new Vector3(750.0f, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none));
        iTween.MoveTo(mObj_LeftAppearContents, iTween.Hash("islocal",true, "position",new Vector3(-750.0f, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale",true, "time",0.2f, "easetype",iTween.EaseType.easeInQuad, "looptype",iTween.LoopType.none));
    }
    /// <summary>
    /// mIsAni is cleared before ChangePage, which would otherwise return early. The method then
    /// releases the base and evolved heroes' atlases and parks the page off-screen at x = 3000.
    /// </summary>
    void SceneOutAniEnd()
    {
        mIsAni = false;

        if ( mBaseHero != null )
            GameManager.instance.DestoryAtlas( mBaseHero.m_sAtlasName );

        if ( mNewHero != null )
            GameManager.instance.DestoryAtlas( mNewHero.m_sAtlasName );

        this.gameObject.transform.localPosition = new Vector3(3000, 0, this.gameObject.transform.localPosition.z);

        ChangePage();
    }
}

/*
 * Builds and runs the home lobby page, a Unity component that draws its widgets in code under one
 * parent object and slides that parent in and out with iTween. ShowMenu_HomeTitle lays out the
 * static widgets just off to the side and then asks the server for dashboard data. Recv_Dashboard
 * fills in the rank and notice data and starts the slide-in. Leaving the page runs the slide-out,
 * whose completion callback destroys everything and then opens the page named in mMenuName through
 * ChangePage. Several callbacks are wired by method name as strings, so those names must match the
 * methods below exactly.
 */
using UnityEngine;

using LitJson;
using System;

public class Page_Home : MonoBehaviour
{
    /// <summary>
    /// Name of the page to open next. SeaneInOutAni sets it, and ChangePage reads it and then
    /// resets it to empty, so a later callback does not navigate twice.
    /// </summary>
    string mMenuName = null;
    GameObject mObj_PageTitle = null;
    /// <summary>
    /// Root of every widget this page creates. Destroying it removes the whole page, and a null
    /// value tells the async callbacks that the page is already gone.
    /// </summary>
    GameObject mObj_Parent = null;

    MultiLanguageLabel mlb_HeroStatus = null;
    MultiLanguageLabel mlb_Dungeon = null;

    /// <summary>
    /// Position in CMData.instance.mNoticeList of the notice now shown in mPopup_Notice.
    /// </summary>
    int mNoticeIndex = 0;

    public Obj_NoticePopup mPopup_Notice;

    /// <summary>
    /// Set to true when a build or slide starts. Cleared by the iTween completion callbacks
    /// SeanInAniEnd and SeanOutAniEnd.
    /// </summary>
    public bool mIsAni = false;

    //Gold Control Section
    bool m_bGoldClickTime;
    float m_fGoldClickDelayTime;
    float m_fGoldClickDelayTimeLimit = 1f;
    int m_nCurrentGetGold;
    float m_fGoldStackTime;
    float m_fGoldStackTimeLimit = 1f;

    //NEW MONEY...
    public string m_bAvail_pcharge = "Y";

    int m_nMaxGetGold = 1000;

    GameObject mEventPayment;

    private static Page_Home s_instance = null;

    /// <summary>
    /// Lazily finds the scene's Page_Home once and caches it in s_instance. If none exists it logs
    /// and returns null, and it searches again on the next access.
    /// </summary>
    public static Page_Home instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType(typeof(Page_Home)) as Page_Home;

                if (s_instance == null)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Opens the page named by mMenuName after this page has been torn down or skipped. "title" and
    /// "gomainpage_home" rebuild this page. "gomainpage_play" chooses the special or normal mission
    /// list from UIManager's m_bCurrentSpecialMission flag. A name that matches no branch does
    /// nothing except the reset at the end.
    /// </summary>
    void ChangePage()
    {
        if (mMenuName == "title")
        {
            ShowMenu_HomeTitle();
        }
        else if (mMenuName == "party")
        {
            Page_CommonMenuBtnList.instance.ShowListInAni(true, "party");
        }
        else if (mMenuName == "gacha_ani")
        {
        }
        else if (mMenuName == "nextmission")
        {
            UIManager.instance.GoMercenaryList();
        }
        else if (mMenuName == "specialmission")
        {
            UIManager.instance.GoSpecialMissionList();
        }
        else if (mMenuName == "receivegift")
        {
            Page_MailBox.instance.ShowMenu_GiftMailList(true);
        }

        else if (mMenuName == "gomainpage_home")
        {
            ShowMenu_HomeTitle();

        }
        else if (mMenuName == "gomainpage_play")
        {

            if (UIManager.instance.m_bCurrentSpecialMission)
            {
                SpecialMissionListPanelControl.instance.ShowMission();
            }
            else
            {
                MissionListPanelControl.instance.ShowMission();
            }
        }
        else if (mMenuName == "gomainpage_hero")
        {
            Page_CommonMenuBtnList.instance.ShowHeroMenu();
        }
        else if (mMenuName == "gomainpage_pvp")
        {
            Page_PvP.instance.ShowTitle();
        }
        else if (mMenuName == "gomainpage_shop")
        {
            Page_CommonMenuBtnList.instance.ShowShopMenu();
        }
        else if (mMenuName == "gomainpage_gacha")
        {
            Page_Gacha.instance.ShowMenu_GachaTitle();
        }
        else if (mMenuName == "gomainpage_etc")
        {
            Page_ETC.instance.ShowMenu_Title();
        }
        else if (mMenuName == "gomainpage_mail")
        {
            Page_MailBox.instance.ShowMenu_Title();
        }
        else if (mMenuName == "gomainpage_friend")
        {
            Page_FriendList.instance.SetMenu("title");
        }
        // Clearing the name here stops a second completion callback from running the same
        // navigation again.
        mMenuName = string.Empty;
    }

    //InOut
    public void SeaneInOutAni(bool isIn, string pagename)
    {
        // Slide target on local x: 0 brings the page into view and 900 moves it back to the offset
        // where ShowMenu_HomeTitle parks it.
        float t_PosX = 0;
        if (isIn == false)
        {
            t_PosX = 900.0f;
        }
        mIsAni = true;
        mMenuName = pagename;
        // With no page built there is nothing to animate, so the pending navigation runs at once.
        if (mObj_Parent == null)
        {
            if (mMenuName != string.Empty)
            {
                ChangePage();
            }
        }
        else
        {
            if (isIn == true)
            {
                // A 0.2 second linear move that ignores Time.timeScale, so it still plays when the
                // game is paused. iTween calls SeanInAniEnd by name on this object when the move
                // ends.
                iTween.MoveTo(mObj_Parent, iTween.Hash("islocal", true,
                        "position", new Vector3(t_PosX, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z),
                           "ignoretimescale", true,
                           "time", .2f,
                           "easetype", iTween.EaseType.linear,
                           "looptype", iTween.LoopType.none,
                           "oncomplete", "SeanInAniEnd",
                           "oncompletetarget", this.gameObject));
            }
            else
            {
                // Same move in the other direction. Its completion callback SeanOutAniEnd tears
                // the page down and then navigates.
                iTween.MoveTo(mObj_Parent, iTween.Hash("islocal", true,
                        "position", new Vector3(t_PosX, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z),
                           "ignoretimescale", true,
                           "time", .2f,
                           "easetype", iTween.EaseType.linear,
                           "looptype", iTween.LoopType.none,
                           "oncomplete", "SeanOutAniEnd",
                           "oncompletetarget", this.gameObject));
            }
        }
    }

    void SeanInAniEnd()
    {
        mIsAni = false;
    }

    /// <summary>
    /// Runs when the slide-out ends. It releases the page's objects and the event banner atlas,
    /// hides the standby screen, and forces a garbage collection. Only after that does it build the
    /// next page through ChangePage, so the old and new pages never exist at the same time.
    /// </summary>
    void SeanOutAniEnd()
    {
        mIsAni = false;

        Destroy(mObj_PageTitle);
        mObj_PageTitle = null;

        Destroy(mObj_Parent);
        mObj_Parent = null;

        GameManager.instance.DestoryAtlas("HomeBanner_Event");

        Page_StandBy.instance.Hide();

        System.GC.Collect();

        if (mMenuName != string.Empty)
        {
            ChangePage();
        }
    }
    /// <summary>
    /// Builds the whole lobby layout under a new mObj_Parent, then requests dashboard data. The
    /// page only becomes visible once Recv_Dashboard starts the slide-in, so a failed or non-"1"
    /// response leaves it parked off to the side.
    /// </summary>
    public void ShowMenu_HomeTitle()
    {
        mIsAni = true;
       
        // Calling this again replaces the previous page instead of stacking a second copy on top
        // of it.
        if (mObj_Parent != null)
        {
            Destroy(mObj_Parent);
        }
        mObj_Parent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
        mObj_Parent.transform.parent = this.gameObject.transform;
        // Starts at x 900, the same offset the slide-out uses, so the later slide-in to x 0 moves
        // it into view.
        mObj_Parent.transform.localPosition = new Vector3(900.0f, 0f, 0f);
        UIPanel t_Panel = mObj_Parent.GetComponent<UIPanel>();
        t_Panel.clipRange = new Vector4(0, 0, 900, 1280);

        // Turns off dragging so the page stays fixed after the slide.
        mObj_Parent.GetComponent<UIDraggablePanel>().enabled = false;

        //LOBBY DECORATION
        if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 1)
        {
            GameObject t_ObjChar = (GameObject)Instantiate(Resources.Load("objMainChar_1", typeof(GameObject)));
            t_ObjChar.transform.parent = mObj_Parent.transform;
            t_ObjChar.transform.localPosition = new Vector3(-260f, -73f, 10f);
            t_ObjChar.GetComponentInChildren<MainCharControl>().PlayIdle();
           
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 2)
        {
            GameObject t_ObjChar = (GameObject)Instantiate(Resources.Load("objMainChar_2", typeof(GameObject)));
            t_ObjChar.transform.parent = mObj_Parent.transform;
            t_ObjChar.transform.localPosition = new Vector3(-260f, -63f, 10f);
            t_ObjChar.GetComponentInChildren<MainCharControl>().PlayIdle();
            
        }
        else if (CMData.instance.mPlayerInfo.m_nMainCharSQ == 3)
        {
            GameObject t_ObjChar = (GameObject)Instantiate(Resources.Load("objMainChar_3", typeof(GameObject)));
            t_ObjChar.transform.parent = mObj_Parent.transform;
            t_ObjChar.transform.localPosition = new Vector3(-260f, -63f, 10f);
            t_ObjChar.GetComponentInChildren<MainCharControl>().PlayIdle();
        }

        UISlicedSprite t_SliceSprite;
        t_SliceSprite = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_SliceSprite.spriteName = "home_deck";
        t_SliceSprite.gameObject.transform.parent = mObj_Parent.transform;
        t_SliceSprite.gameObject.transform.localScale = new Vector3(683.7775f, 155, 1f);
        t_SliceSprite.gameObject.transform.localPosition = new Vector3(0, 415f, 10f);

        //PARTY HERO
        Obj_CharThumbnail t_Obj_Char1 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char1.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char1.gameObject.transform.localPosition = new Vector3(-262.2701f, 426f, -10f);
        t_Obj_Char1.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(1)), false);
        t_Obj_Char1.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char1.SetSelectable(true);

        Obj_CharThumbnail t_Obj_Char2 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char2.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char2.gameObject.transform.localPosition = new Vector3(-116.4424f, 426f, -10f);
        t_Obj_Char2.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(2)), false);
        t_Obj_Char2.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char2.SetSelectable(true);

        Obj_CharThumbnail t_Obj_Char3 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char3.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char3.gameObject.transform.localPosition = new Vector3(9.455739f, 426f, -10f);
        t_Obj_Char3.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(3)), false);
        t_Obj_Char3.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char3.SetSelectable(true);

        Obj_CharThumbnail t_Obj_Char4 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char4.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char4.gameObject.transform.localPosition = new Vector3(135.3546f, 426f, -10f);
        t_Obj_Char4.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(4)), false);
        t_Obj_Char4.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char4.SetSelectable(true);

        Obj_CharThumbnail t_Obj_Char5 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char5.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char5.gameObject.transform.localPosition = new Vector3(261.2523f, 426f, -10f);
        t_Obj_Char5.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(5)), false);
        t_Obj_Char5.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char5.SetSelectable(true);

        // A wide collider, 750 by 140 at y about 421, covers the whole party row so that a touch
        // anywhere on the deck calls ClickDeckInfo. Its z of -40 puts it in front of the
        // thumbnails at z -10.
        GameObject t_ObjShield;
        t_ObjShield = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/pSheild", typeof(GameObject)));
        t_ObjShield.transform.parent = mObj_Parent.transform;
        t_ObjShield.transform.localPosition = new Vector3(0f, 390.9678f + 30f, -40f);
        BoxCollider t_ObjShield_Box = t_ObjShield.GetComponent<BoxCollider>();
        t_ObjShield_Box.size = new Vector3(750f, 140f, 0);
        UIButtonMessage t_ObjShield_BtnMessgae = t_ObjShield.GetComponent<UIButtonMessage>();
        t_ObjShield_BtnMessgae.target = this.gameObject;
        t_ObjShield_BtnMessgae.functionName = "ClickDeckInfo";

        //MY RANK
        UISprite t_Sprite1;
        t_Sprite1 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite1.spriteName = "title_bg02";
        t_Sprite1.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite1.pivot = UIWidget.Pivot.Center;
        t_Sprite1.gameObject.transform.localScale = new Vector3(500f, 79f, 1f);
        t_Sprite1.gameObject.transform.localPosition = new Vector3(121f, 288.3141f, 1f);
        UISprite t_Sprite2;
        t_Sprite2 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite2.spriteName = "icon_rank";
        t_Sprite2.depth = 2;
        t_Sprite2.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite2.pivot = UIWidget.Pivot.Center;
        t_Sprite2.MakePixelPerfect();
        t_Sprite2.gameObject.transform.localPosition = new Vector3(8f, 305f, 1f);

        UISprite t_Sprite3;
        t_Sprite3 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite3.spriteName = "text_rank";
        t_Sprite3.depth = 2;
        t_Sprite3.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite3.pivot = UIWidget.Pivot.Center;
        t_Sprite3.MakePixelPerfect();
        t_Sprite3.gameObject.transform.localPosition = new Vector3(121f, 292.9566f, 1f);

        // Large info box that backs the rank panel on the right side of the page.
        UISlicedSprite t_Sprite;
        t_Sprite = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite.spriteName = "info_box";
        t_Sprite.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite.gameObject.transform.localScale = new Vector3(488.4634f, 552.5861f, 1f);
        t_Sprite.gameObject.transform.localPosition = new Vector3(119.32f, 11.36712f, 0);

        //MY NEXT RANK
        UISlicedSprite t_Sprite6;
        t_Sprite6 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite6.spriteName = "info_box";
        t_Sprite6.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite6.gameObject.transform.localScale = new Vector3(207.6214f, 56.91147f, 1f);
        t_Sprite6.gameObject.transform.localPosition = new Vector3(246.0718f, 224.1437f, 0);

        //my rank
        UISprite t_Sprite7;
        t_Sprite7 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite7.spriteName = "text_myrank";
        t_Sprite7.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite7.pivot = UIWidget.Pivot.Center;
        t_Sprite7.MakePixelPerfect();
        t_Sprite7.gameObject.transform.localPosition = new Vector3(77.0639f, 224.1437f, 1f);

        UISlicedSprite t_Sprite8;
        t_Sprite8 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite8.spriteName = "info_box";
        t_Sprite8.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite8.gameObject.transform.localScale = new Vector3(344.6547f, 56.91147f, 1f);
        t_Sprite8.gameObject.transform.localPosition = new Vector3(177.4025f, 172.0292f, 0);

        MultiLanguageLabel t_lbRankName;
        t_lbRankName = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        t_lbRankName.transform.parent = mObj_Parent.transform;
        t_lbRankName.transform.localPosition = new Vector3(17.51377f, 172.1979f, -1f);
        t_lbRankName.SetLabelPivot(UIWidget.Pivot.Left);
        t_lbRankName.SetFontSize(25);
        t_lbRankName.SetText_String(CMData.instance.GetText(100403));

        // Divider line at y about 131, between the player's own rank rows above and the three
        // top-rank rows below.
        UITiledSprite t_Sprite9;
        t_Sprite9 = (UITiledSprite)Instantiate(Resources.Load("UI_OBJ/Obj_TiledSprite_MainUI", typeof(UITiledSprite)));
        t_Sprite9.spriteName = "line";
        t_Sprite9.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite9.gameObject.transform.localScale = new Vector3(460f, 4f, 1f);
        t_Sprite9.gameObject.transform.localPosition = new Vector3(121, 131.185f, 0);

        // Thumbnail beside the player's own rank, filled with the hero in deck slot 1.
        Obj_CharThumbnail t_Obj_Char6 = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
        t_Obj_Char6.gameObject.transform.parent = mObj_Parent.transform;
        t_Obj_Char6.gameObject.transform.localPosition = new Vector3(-53.59579f, 199.1238f, -10f);
        t_Obj_Char6.SettingHeroInfo(InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ(1)), false);
        t_Obj_Char6.lb_InfoTxt.gameObject.SetActiveRecursively(false);
        t_Obj_Char6.SetSelectable(true);

        // Row backgrounds and labels for the three top-rank entries, centred near y 30, -93 and
        // -218. The icons icon_rank1 to icon_rank3 sit about 53 units above each row.
        // Recv_Dashboard later places each entry's thumbnail, name and points against these rows.
        UISlicedSprite t_Sprite11;
        t_Sprite11 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite11.spriteName = "info_box";
        t_Sprite11.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite11.gameObject.transform.localScale = new Vector3(344.6547f, 56.91147f, 1f);
        t_Sprite11.gameObject.transform.localPosition = new Vector3(177.4025f, 29.68643f, 0);

        MultiLanguageLabel t_lbRankName2;
        t_lbRankName2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        t_lbRankName2.transform.parent = mObj_Parent.transform;
        t_lbRankName2.transform.localPosition = new Vector3(17.51377f, 32.41091f, -1f);
        t_lbRankName2.SetLabelPivot(UIWidget.Pivot.Left);
        t_lbRankName2.SetFontSize(25);
        t_lbRankName2.SetText_String(CMData.instance.GetText(100403));

        UISprite t_Sprite12;
        t_Sprite12 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite12.spriteName = "icon_rank1";
        t_Sprite12.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite12.pivot = UIWidget.Pivot.Center;
        t_Sprite12.MakePixelPerfect();
        t_Sprite12.gameObject.transform.localPosition = new Vector3(50.88882f, 82.68384f, 1f);

        UISlicedSprite t_Sprite13;
        t_Sprite13 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite13.spriteName = "info_box";
        t_Sprite13.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite13.gameObject.transform.localScale = new Vector3(344.6547f, 56.91147f, 1f);
        t_Sprite13.gameObject.transform.localPosition = new Vector3(177.4025f, -93.35789f, 0);

        MultiLanguageLabel t_lbRankName3;
        t_lbRankName3 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        t_lbRankName3.transform.parent = mObj_Parent.transform;
        t_lbRankName3.transform.localPosition = new Vector3(17.51377f, -93.1909f, -1f);
        t_lbRankName3.SetLabelPivot(UIWidget.Pivot.Left);
        t_lbRankName3.SetFontSize(25);
        t_lbRankName3.SetText_String(CMData.instance.GetText(100403));

        UISprite t_Sprite14;
        t_Sprite14 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite14.spriteName = "icon_rank2";
        t_Sprite14.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite14.pivot = UIWidget.Pivot.Center;
        t_Sprite14.MakePixelPerfect();
        t_Sprite14.gameObject.transform.localPosition = new Vector3(50.88882f, -40.25848f, 1f);

        UISlicedSprite t_Sprite15;
        t_Sprite15 = (UISlicedSprite)Instantiate(Resources.Load("UI_OBJ/ObjSliceSprite_MainUI", typeof(UISlicedSprite)));
        t_Sprite15.spriteName = "info_box";
        t_Sprite15.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite15.gameObject.transform.localScale = new Vector3(344.6547f, 56.91147f, 1f);
        t_Sprite15.gameObject.transform.localPosition = new Vector3(177.4025f, -218.2043f, 0);

        MultiLanguageLabel t_lbRankName4;
        t_lbRankName4 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        t_lbRankName4.transform.parent = mObj_Parent.transform;
        t_lbRankName4.transform.localPosition = new Vector3(17.51377f, -218.3402f, -1f);
        t_lbRankName4.SetLabelPivot(UIWidget.Pivot.Left);
        t_lbRankName4.SetFontSize(25);
        t_lbRankName4.SetText_String(CMData.instance.GetText(100403));

        UISprite t_Sprite16;
        t_Sprite16 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        t_Sprite16.spriteName = "icon_rank3";
        t_Sprite16.gameObject.transform.parent = mObj_Parent.transform;
        t_Sprite16.pivot = UIWidget.Pivot.Center;
        t_Sprite16.MakePixelPerfect();
        t_Sprite16.gameObject.transform.localPosition = new Vector3(50.88882f, -165.7865f, 1f);

        // Gift button at x 0. CombineBtn calls Click_ReceiveGift on this object by name.
        GameObject t_CurrentBTN1 = new GameObject();
        t_CurrentBTN1.gameObject.transform.parent = mObj_Parent.transform;
        t_CurrentBTN1.gameObject.transform.localPosition = new Vector3(0f, -335f, 0f);
        CombineBtn t_Button_Current1 = t_CurrentBTN1.AddComponent<CombineBtn>();
        t_Button_Current1.SetButtonInfo("home",
            192f,
            197f,
            string.Empty,
            "btn_gift_home",
            "btn_gift_home_text",
            -65f,
            string.Empty,
            this.gameObject,
            "Click_ReceiveGift", string.Empty, null);

        // The name "first_pay" is how SetVipButton finds this button again through
        // GameObject.Find. Its sprite names come from the order type: for example, "V" gives
        // "V_home" and "V_home_text".
        GameObject t_CurrentBTN2 = new GameObject();
        t_CurrentBTN2.gameObject.transform.parent = mObj_Parent.transform;
        t_CurrentBTN2.gameObject.transform.localPosition = new Vector3(230f, -335f, 0f);
        CombineBtn t_Button_Current2 = t_CurrentBTN2.AddComponent<CombineBtn>();
        t_CurrentBTN2.name = "first_pay";
        string _value = CMData.instance.mPlayerInfo.m_sOrderType + "_home";
        string _value2 = CMData.instance.mPlayerInfo.m_sOrderType + "_home_text";
        t_Button_Current2.SetButtonInfo("home",
           192f,
           197f, 
            string.Empty,
            _value,
            _value2,
            -65f,
            string.Empty,
            this.gameObject,
            "Click_FirstPay", string.Empty, null);

        // Shows the standby screen until the dashboard reply arrives.
        CallServer_Dashboard();
    }

    /// <summary>
    /// Called by name from the deck-row collider's UIButtonMessage. Plays a voice clip and routes
    /// to the party menu through PageManager.
    /// </summary>
    void ClickDeckInfo()
    {
        VoiceManager.instance.PlaySound("voice029");
        PageManager.instance.Click_MainBtn("party");
    }

    /// <summary>
    /// Refreshes the first-pay button's sprites after m_sOrderType changes. GameObject.Find only
    /// sees active objects, so nothing happens when the page is not built or is inactive.
    /// </summary>
    public void SetVipButton()
    {
        GameObject t_obj = GameObject.Find("first_pay");
        if (t_obj != null)
        {
            CombineBtn t_button = t_obj.GetComponent("CombineBtn") as CombineBtn;
            string _value = CMData.instance.mPlayerInfo.m_sOrderType + "_home";
            string _value2 = CMData.instance.mPlayerInfo.m_sOrderType + "_home_text";
            t_button.SetHomePakageButtonInfo(_value,_value2);
        }
    }
    #region CLICK
    /// <summary>
    /// Slides the page out with no follow-up page. SeanOutAniEnd then sees an empty mMenuName and
    /// skips ChangePage.
    /// </summary>
    public void NormalHide()
    {
        mMenuName = string.Empty;
        SeaneInOutAni(false, string.Empty);
    }

    void Click_GoNextNormalMission()
    {

    }

    void Click_GoSpecialMission()
    {

    }

    void Click_ReceiveGift()
    {
        Page_MailBox.instance.ShowMenu_GiftMailList(true);
    }

    /// <summary>
    /// Loads the popup atlas asynchronously. DownLoadAssetBudle reports back by calling
    /// LoadComplete_FirstVIPPopupAtlas on this object by name.
    /// </summary>
    void Click_FirstPay()
    {
        if (m_bAvail_pcharge == "Y")
        {
            DownLoadAssetBudle.instance.LoadAtlas("FirstVIPPopupAtlas", this.gameObject, "LoadComplete_FirstVIPPopupAtlas");
        }
    }

    /// <summary>
    /// Takes the loaded atlas from GameManager and opens the popup with it. If no atlas is
    /// returned, nothing is shown.
    /// </summary>
    public void LoadComplete_FirstVIPPopupAtlas()
    {
        UIAtlas t_atlas = GameManager.instance.LoadAtlas("FirstVIPPopupAtlas");
        if (t_atlas != null)
        {
            Debug.Log(m_bAvail_pcharge);
            FirstVIPPopup.instance.ShowPop(t_atlas);
        }
    }

    void Click_VIPPay()
    {
        if (CMData.instance.mPlayerInfo.m_sOrderType != "V")
        {
        }
    }

    /// <summary>
    /// Steps through every dashboard notice one popup at a time, starting from the first. Index 0
    /// is read without a check, so mNoticeList must hold at least one entry.
    /// </summary>
    void Click_ShowNotice()
    {
        mNoticeIndex = 0;
        mPopup_Notice.ShowMailReadPopup((string)CMData.instance.mNoticeList[mNoticeIndex], this.gameObject, "ShowNextNotice", null);

    }

    /// <summary>
    /// Popup callback. It moves to the next notice, and after the last one it hides the popup. For
    /// example, with 2 notices the index goes 0, then 1, then 2, which is at least Count, so the
    /// popup is deactivated.
    /// </summary>
    void ShowNextNotice()
    {
        mNoticeIndex++;
        if (mNoticeIndex >= CMData.instance.mNoticeList.Count)
        {
            mPopup_Notice.gameObject.SetActiveRecursively(false);
        }
        else
        {
            mPopup_Notice.ShowMailReadPopup((string)CMData.instance.mNoticeList[mNoticeIndex], this.gameObject, "ShowNextNotice", null);
        }
    }


    /// <summary>
    /// Atlas-load callback for the rolling banner. It checks mObj_Parent because the page may have
    /// been destroyed before the load finished. SeanOutAniEnd releases this same atlas by name.
    /// </summary>
    void LoadComplete_EventBanner()
    {
        UIAtlas t_atlas = GameManager.instance.LoadAtlas("HomeBanner_Event");
        if (t_atlas != null && mObj_Parent != null)
        {
            Obj_RollingBanner t_Banner = (Obj_RollingBanner)Instantiate(Resources.Load("UI_OBj/Obj_Banner", typeof(Obj_RollingBanner)));
            t_Banner.gameObject.transform.parent = mObj_Parent.transform;
            t_Banner.gameObject.transform.localPosition = new Vector3(0, -145f, 0);
            // Passes 5f as the banner's timing argument, and "Click_EventBanner" is the method
            // called by name on this object.
            t_Banner.ShowRollingBanner(t_atlas,5f, this.gameObject,"Click_EventBanner");
        }
    }

    void Click_AD()
    {
    }

    //EVENT
    void Click_EventBanner()
    {
    }
    #endregion

    void SetGoldText(string txt)
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region SERVER CALL
    void Click_GetGold()
    {
    }

    /// <summary>
    /// Handles the gold reply. Only a result of "1" updates the cached gold from mem_data.mem_gold
    /// and redraws the player panel. An empty string or any other result changes nothing.
    /// </summary>
    void Recv_GoldData(string result)
    {
        if (result != string.Empty)
        {
            JsonData jsonGacha = JsonMapper.ToObject(result);
            if (jsonGacha["result"].ToString() == "1") // success...
            {
                CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(jsonGacha["mem_data"]["mem_gold"].ToString().Trim());
                PlayerPanelControl.instance.SetPlayerInfo();
            }
        }
    }
    /// <summary>
    /// Shows the standby screen, then asks ServerManager for the dashboard. The reply arrives
    /// through Recv_Dashboard, called by name.
    /// </summary>
    void CallServer_Dashboard()
    {
        Page_StandBy.instance.Show();
        ServerManager.instance.SCall_DashBoard(this.gameObject, "Recv_Dashboard");
    }

    /// <summary>
    /// The standby screen is hidden first so that it never stays up, whatever the reply contains.
    /// </summary>
    void Recv_Dashboard(string result)
    {
        Page_StandBy.instance.Hide();
        GameManager.instance.WriteLog("Recv Dash Data : " + result);

        // If the page has already been destroyed, for example by a slide-out while the request was
        // pending, no widgets are added. Only the pending navigation runs.
        if (mObj_Parent == null)
        {
            if (mMenuName != string.Empty)
            {
                ChangePage();
            }
            return;
        }
        
        if (result != string.Empty)
        {
            JsonData jsonGacha = JsonMapper.ToObject(result);
            // Result "1" fills in the rank panel, rebuilds both notice lists, and then starts the
            // slide-in. Result "0" logs in again through CallServer_LiteLogin, whose callback asks
            // for the dashboard again. Result "-201" shows the server's msg in ServerCheckPop. Any
            // other result leaves the page parked off to the side.
            if (jsonGacha["result"].ToString() == "1")
            {
                //MY_RANK-1

                MultiLanguageLabel t_lbRankPoint;
                t_lbRankPoint = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                t_lbRankPoint.transform.parent = mObj_Parent.transform;
                t_lbRankPoint.transform.localPosition = new Vector3(336.2f, 224.2722f, -1f);
                t_lbRankPoint.SetLabelPivot(UIWidget.Pivot.Right);
                t_lbRankPoint.SetFontSize(30);
                // GetText(92273) is used as a format string, with the player's mem_rank inserted
                // after CMFunction.UsrNumericCheck.
                t_lbRankPoint.SetText_String(string.Format(CMData.instance.GetText(92273), CMFunction.UsrNumericCheck(jsonGacha["my_rank"]["mem_rank"].ToString())));

                MultiLanguageLabel t_lbRankPoint2;
                t_lbRankPoint2 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                t_lbRankPoint2.transform.parent = mObj_Parent.transform;
                t_lbRankPoint2.transform.localPosition = new Vector3(336.1481f, 172.549f, -1f);
                t_lbRankPoint2.SetLabelPivot(UIWidget.Pivot.Right);
                t_lbRankPoint2.SetFontSize(30);
                t_lbRankPoint2.SetText_String(CMFunction.UsrNumericCheck(jsonGacha["my_rank"]["rank_point"].ToString()) + " " + CMData.instance.GetText(92272));

                //TOP RANK
                for (int i = 0; i < jsonGacha["top_rank"].Count; i++)
                {
                    Obj_CharThumbnail t_Obj_CharThumbnail = (Obj_CharThumbnail)Instantiate(Resources.Load("UI_OBJ/Obj_CharThumbnail", typeof(Obj_CharThumbnail)));
                    t_Obj_CharThumbnail.gameObject.transform.parent = mObj_Parent.transform;
                    t_Obj_CharThumbnail.gameObject.transform.localPosition = new Vector3(-53.59579f, 62 - (i * 125), -10f);
                    // Builds a display-only hero from the leader's hro_sq and then overwrites its
                    // level, experience, skill, cost and stats with the server values. The hero is
                    // not added to the player's inventory.
                    HeroClass t_Hero = InventoryManager.instance.DBLoad_VirtualHero_One(int.Parse(jsonGacha["top_rank"][i]["ldr_hro_sq"].ToString().Trim()));
                    t_Hero.m_nLV = int.Parse(jsonGacha["top_rank"][i]["curr_lv"].ToString().Trim());
                    t_Hero.m_nCurrentExp = int.Parse(jsonGacha["top_rank"][i]["curr_exp"].ToString().Trim());
                    t_Hero.m_nMaxExp = int.Parse(jsonGacha["top_rank"][i]["max_exp"].ToString().Trim());
                    t_Hero.m_nSkillLV = int.Parse(jsonGacha["top_rank"][i]["curr_skl_lv"].ToString().Trim());
                    t_Hero.m_nCost = int.Parse(jsonGacha["top_rank"][i]["curr_cost"].ToString().Trim());
                    t_Hero.m_nHP = int.Parse(jsonGacha["top_rank"][i]["curr_hp"].ToString().Trim());
                    t_Hero.m_nATK = int.Parse(jsonGacha["top_rank"][i]["curr_atk"].ToString().Trim());
                    t_Hero.m_nRecup = int.Parse(jsonGacha["top_rank"][i]["curr_heal"].ToString().Trim());
                    t_Hero.m_nAddHP = int.Parse(jsonGacha["top_rank"][i]["ad_hp"].ToString().Trim());
                    t_Hero.m_nAddATK = int.Parse(jsonGacha["top_rank"][i]["ad_atk"].ToString().Trim());
                    t_Hero.m_nAddRecup = int.Parse(jsonGacha["top_rank"][i]["ad_heal"].ToString().Trim());
                    t_Hero.m_UnkownStep = 2;
                  
                    t_Obj_CharThumbnail.SettingHeroInfo(t_Hero, false);
                    t_Obj_CharThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively(false);
                    t_Obj_CharThumbnail.SetSelectable(true);

                    MultiLanguageLabel t_lbRank;
                    t_lbRank = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                    t_lbRank.transform.parent = mObj_Parent.transform;
                    t_lbRank.transform.localPosition = new Vector3(100, 90 - (i * 125), -1f);
                    t_lbRank.SetLabelPivot(UIWidget.Pivot.Left);
                    t_lbRank.SetFontSize(35);
                    t_lbRank.SetText_String(jsonGacha["top_rank"][i]["mem_nnm"].ToString().Trim());

                    MultiLanguageLabel t_lbRankPoint3;
                    t_lbRankPoint3 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
                    t_lbRankPoint3.transform.parent = mObj_Parent.transform;
                    t_lbRankPoint3.transform.localPosition = new Vector3(336.1481f, 32.13357f - (i * 125), -1f);
                    t_lbRankPoint3.SetLabelPivot(UIWidget.Pivot.Right);
                    t_lbRankPoint3.SetFontSize(30);
                    t_lbRankPoint3.SetText_String(jsonGacha["top_rank"][i]["rank_point"].ToString().Trim() + " " + CMData.instance.GetText(92272));
                }

                // The mini notice list is emptied and its read index is reset to 0 before it is
                // refilled, so readers start again from the first new entry.
                CMData.instance.mMini_NoticeList.Clear();
                CMData.instance.mMini_NoticeList_index = 0;
                for (int j = 0; j < jsonGacha["mnotice"].Count; j++)
                {
                    Debug.Log("is array content i : " + j + ", content : " + jsonGacha["mnotice"][j]["content"].ToString().Trim());
                    CMData.instance.mMini_NoticeList.Add(jsonGacha["mnotice"][j]["content"].ToString().Trim());
                }

                // Replaces the notice list that Click_ShowNotice pages through.
                CMData.instance.mNoticeList.Clear();
                for (int j = 0; j < jsonGacha["notice"].Count; j++)
                {
                    CMData.instance.mNoticeList.Add(jsonGacha["notice"][j]["content"].ToString().Trim());
                }

                // Starts the slide-in only after all the data widgets exist, so the page appears
                // complete.
                SeaneInOutAni(true, string.Empty);
            }
            else if (jsonGacha["result"].ToString() == "0")
            {
                ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ResultLiteLogin");
            }
            else if (jsonGacha["result"].ToString() == "-11" || jsonGacha["result"].ToString() == string.Empty)
            {

            }
            else if (jsonGacha["result"].ToString() == "-201")
            {
                ServerCheckPop.instance.ShowPop(jsonGacha["msg"].ToString().Trim());
            }
            else
            {
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Callback for the re-login started on result "0". It repeats the dashboard request, so the
    /// page builds once the login succeeds.
    /// </summary>
    public void Receive_ResultLiteLogin()
    {
        CallServer_Dashboard();
    }
    #endregion

    void ClickCancel_FromPopup()
    {
    }
   
    public GameObject mTestSprite;

    public GameObject mTestAtlas;

    AssetBundle assetb;
}

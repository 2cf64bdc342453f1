/*
 * Runs the gacha screen. It builds a title and two purchase panels, one paid in honor points and
 * one in crystals, and slides them in and out with iTween. After the player confirms a spend, it
 * calls the server, first with a middle login and then with the gacha request. It then plays a
 * reveal animation that advances on taps and finally passes the new hero to the hero info page.
 * Most hand-offs go through method names passed as strings (Invoke, iTween oncomplete, popup,
 * button and loader callbacks), so renaming a method means updating those strings too.
 * mIsGachaAniStep is the shared state across all of this, and mMenuName holds the page to open
 * once a slide-out finishes.
 */
using UnityEngine;
using System.Linq;
using LitJson;
using System.Security.Cryptography;
using System;



public class Page_Gacha : MonoBehaviour {
	
	///
	///  Class Global Variable 
	///
	// A reference to the single instance of our class
    static Page_Gacha s_instance = null;					
    
    //
    //  Gacha Var
    //
    
    public Obj_Popup mObjGachaConfirmPopup = null;
    public Obj_Popup mError_RetryCancelPopup = null;							// 오류가 발생 했습니다. 다시 시도 하시겠습니까?
    public Obj_Popup mWarning_OkPopup = null;
    
    /// <summary>
    /// Set to 1 (honor point) or 3 (crystal) before the server call, raised by 10 on success, then
    /// 50, 51, 60, 100 and 101 as the reveal moves on; ClickBack acts only on 50 and 100.
    /// </summary>
    private int mIsGachaAniStep = 0;
    
    /// <summary>
    /// Hero from a successful gacha response, found in the inventory by its sequence number; it
    /// drives the capsule sprite, the atlas load and the hero info hand-off.
    /// </summary>
    private HeroClass mNewHero = null;            // gacha frist step, need destory
    
    public Material mCraneMaterial = null;
    public Material mCraneMaterial_lop = null;
    public Texture2D mCraneTexture_Nomal = null;
    public Texture2D mCraneTexture_Special = null;
    
    /// <summary>
    /// Blocks a second gacha request while one is pending; Receive_Gacha clears it first thing.
    /// </summary>
    private bool misServerCall = false;
    /// <summary>
    /// True while a slide tween runs; the iTween completion callbacks clear it.
    /// </summary>
    public bool mIsAni = false;
    
    
    
    //
    //  Class Property
    //
    private GameObject mObj_PageTitle = null;
	/// <summary>
	/// Clipped panel holding both purchase panels; SeaneInOutAni checks it to decide whether there
	/// is anything to animate.
	/// </summary>
	private GameObject mObj_Parent = null;

    private GameObject mObj_NormalGachaPopup = null;
    private Obj_RollingBanner mHonorPoint_RollBanner = null;
    private GameObject mObj_CrystalGachaPopup = null;
    private Obj_RollingBanner mCrystal_RollBanner = null;
	
	/// <summary>
	/// Page requested after a slide; ChangePage reads it and then empties it.
	/// </summary>
	private string mMenuName = string.Empty;
    
    /// <summary>
    /// Full-screen tap catcher that parents every reveal object, so destroying it clears the whole
    /// reveal.
    /// </summary>
    private GameObject mSheild = null;
	/// <summary>
	/// Container for the current reveal stage; it holds the character, capsule and text, and is
	/// replaced by the burst effect.
	/// </summary>
	private GameObject mAniObj = null;
	
	//
	//	create INSTANCE
	//
    public static Page_Gacha instance
    {
        // Searches the scene once with FindObjectOfType; if none is found it logs and returns
        // null, and searches again on the next access.
        get
        {   
            // If internal ref is null, try to find instance
            if (null == s_instance)
            {   
                s_instance = FindObjectOfType(typeof(Page_Gacha)) as Page_Gacha;
                
                // If the instance has yet to be found....
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;   // WARNING : Don't destroy this instance, as others may be referencing it!
        }
    }	
	
	///
	///  Unity Default Method
	///
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	///
	///	Class Method
	/// 
	
	
	// Callback from display Menu to insert panel
	public void ChangePage()
	{
		// "title" first checks hero inventory room: with 30 heroes held and a maximum of 30, the
		// count is not below the maximum, so the inventory warning shows instead of the gacha
		// page.
		if(mMenuName == "title"){
            // 인벤 부족 경고창 :: 좌석 부족
            if(InventoryManager.instance.mHoldHeroListCount_Now >= CMData.instance.mPlayerInfo.m_nMaxHeroInven){
                InventoryWarringPop.instance.SetInventoryWarring();
            }else{
                ShowMenu_GachaTitle();
            }
		}else if(mMenuName == "gacha_ani") {
            
        }else if(mMenuName == "gomainpage_home"){
            Page_Home.instance.ShowMenu_HomeTitle();
        }else if(mMenuName == "gomainpage_play"){
            if(UIManager.instance.m_bCurrentSpecialMission){
                SpecialMissionListPanelControl.instance.ShowMission();
            }else{
                MissionListPanelControl.instance.ShowMission();
            }
        }else if(mMenuName == "gomainpage_hero"){
            Page_CommonMenuBtnList.instance.ShowHeroMenu();
        }else if(mMenuName == "gomainpage_pvp"){
            Page_PvP.instance.ShowTitle();
        }else if(mMenuName == "gomainpage_shop"){
            Page_CommonMenuBtnList.instance.ShowShopMenu();
        }else if(mMenuName == "gomainpage_gacha"){
            ShowMenu_GachaTitle();
        }else if(mMenuName == "gomainpage_etc"){
            Page_ETC.instance.ShowMenu_Title();
        }else if(mMenuName == "gomainpage_mail"){
            Page_MailBox.instance.ShowMenu_Title();
        }else if(mMenuName == "gomainpage_friend"){
            Page_FriendList.instance.SetMenu("title");
        }
		
		// Clearing the name keeps a later NextWork from repeating the same navigation.
		mMenuName = string.Empty;
	}
	
	// Seane In Out
	public void SeaneInOutAni(bool isIn, string pagename)
	{
		// 0 slides the page in and 750 slides it out; the panel group moves to x = nogopos and the
		// title to x = -nogopos, so leaving sends them 750 apart on opposite sides.
		float nogopos = 0;
        if(!isIn){
            nogopos = 750f;
        }
        
        mIsAni = true;
        mMenuName = pagename;
        
        // If no page has been built, there is nothing to animate, so the requested page opens at
        // once.
        if(mObj_Parent == null){
            if(mMenuName != string.Empty){
                ChangePage();
            }
            return;
        }
		
		// ignoretimescale keeps the 0.2 s slide running even when the game time scale is changed.
		iTween.MoveTo(mObj_Parent, iTween.Hash("islocal", true, 
                "position", new Vector3(nogopos, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z), 
                "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
        
        // Only the title tween carries the completion callback; both tweens last 0.2 s, so they
        // finish together.
        if(isIn){
            iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, 
                    "position", new Vector3(nogopos*-1, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), 
                    "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, 
                    "oncomplete", "SeanInAniEnd", "oncompletetarget", this.gameObject));
        }else{
            iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, 
                    "position", new Vector3(nogopos*-1, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), 
                    "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, 
                    "oncomplete", "SeanOutAniEnd", "oncompletetarget", this.gameObject));
        }
	}
    private void SeanInAniEnd() 
	{ 
        mIsAni = false;
    }
    /// <summary>
    /// Ends a slide-out: destroys the title, the panel group and both purchase panels, and releases
    /// the Banner atlas loaded for them.
    /// </summary>
    private void SeanOutAniEnd() 
	{ 
        mIsAni = false;
        if(mObj_PageTitle != null) {Destroy(mObj_PageTitle);}
        mObj_PageTitle = null;
        if(mObj_Parent != null) {Destroy(mObj_Parent);}
        
        if(mObj_NormalGachaPopup != null) {Destroy(mObj_NormalGachaPopup);}
        mObj_NormalGachaPopup = null;
        
        if(mObj_CrystalGachaPopup != null) {Destroy(mObj_CrystalGachaPopup);}
        mObj_CrystalGachaPopup = null;
        
        GameManager.instance.DestoryAtlas("Banner");
        
        // The requested page opens 0.5 s after teardown, through NextWork.
        Invoke("NextWork", 0.5f);
        
    }
    
    private void NextWork()
    {
        // An empty name means hide only; the confirm handlers use this to clear the screen before
        // the reveal.
        if(mMenuName != string.Empty){
            ChangePage();
        }
    }
    
    
    
    // Refresh Banner
	private void LoadRollBannerAtlas_NormalGacha() 
	{
        // When the Banner atlas is ready, the loader calls LoadCompleteRollBannerAtlas_NormalGacha
        // on this object.
        DownLoadAssetBudle.instance.LoadAtlas("Banner", this.gameObject, "LoadCompleteRollBannerAtlas_NormalGacha");
	}
	/// <summary>
	/// Hides the standby overlay that ShowMenu_GachaTitle showed and gives each panel a background
	/// sprite from the Banner atlas. If the atlas is null, the slide-in still runs without
	/// backgrounds; a missing normal panel returns before the slide-in.
	/// </summary>
	private void LoadCompleteRollBannerAtlas_NormalGacha() 
	{
        UIAtlas atlas = GameManager.instance.LoadAtlas("Banner");
        Debug.Log("test =================");
        Page_StandBy.instance.Hide();
		if(atlas != null) {
            Debug.Log("load complete");
            
            if(mObj_NormalGachaPopup==null){
                Debug.Log("mObj_NormalGachaPopup is null -----");
                return;
            }
            // Each background is centred in its panel and sized through localScale to 300 by 450.
            UISprite _bg01 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))); 
            _bg01.atlas = atlas;
            _bg01.spriteName = "gacha_point_01";
            _bg01.gameObject.transform.parent = mObj_NormalGachaPopup.transform;    
            _bg01.gameObject.transform.localPosition = new Vector3(0, 0, 0);  
            _bg01.gameObject.transform.localScale = new Vector3(300, 450, 1);;
            _bg01.pivot = UIWidget.Pivot.Center;
            
            UISprite _bg02 = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))); 
            _bg02.atlas = atlas;
            _bg02.spriteName = "gacha_crystal_01";
            _bg02.gameObject.transform.parent = mObj_CrystalGachaPopup.transform;    
            _bg02.gameObject.transform.localPosition = new Vector3(0, 0, 0);  
            _bg02.gameObject.transform.localScale = new Vector3(300, 450, 1);;
            _bg02.pivot = UIWidget.Pivot.Center;
        }
        // Slides the freshly built page in from its off-screen start, with no page change queued.
        SeaneInOutAni(true, string.Empty);
	}
	/// <summary>
	/// Adds a rolling banner under the crystal panel using the Banner_CrystalGacha atlas, and hides
	/// the standby overlay either way.
	/// </summary>
	private void LoadCompleteRollBannerAtlas_CrystalGacha() 
	{
		UIAtlas atlas = GameManager.instance.LoadAtlas("Banner_CrystalGacha");
        Page_StandBy.instance.Hide();
		if(atlas != null) {
            
            if(mObj_CrystalGachaPopup==null){
                Debug.Log("mObj_CrystalGachaPopup is null -----");
                return;
            }
            
            mCrystal_RollBanner = (Obj_RollingBanner)Instantiate(Resources.Load("UI_OBj/Obj_Banner", typeof(Obj_RollingBanner)));
            mCrystal_RollBanner.transform.parent = this.mObj_CrystalGachaPopup.transform;    
            mCrystal_RollBanner.transform.localPosition = new Vector3(0, 0, 0);  
            mCrystal_RollBanner.ShowRollingBanner(atlas, 3, this.gameObject, "RollingBanner_CallBackFunction_Crystal");
        }
	}
	
	/// <summary>
	/// Empty targets for the rolling banner callbacks.
	/// </summary>
	private void RollingBanner_CallBackFunction_Honorpoint(){}
	private void RollingBanner_CallBackFunction_Crystal(){}

	//
	//
	//
	public void ShowMenu_GachaTitle()
    {
		Page_StandBy.instance.Show();
        
        mIsAni = true;
		if(mObj_PageTitle != null){Destroy(mObj_PageTitle);}
		if(mObj_Parent != null){Destroy(mObj_Parent);}

		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = this.gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3((-750-150), 440, 0);
		
		Obj_PageTitle _objPageTitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		_objPageTitle.SetTitle(false, CMData.instance.GetText(53), null, string.Empty, null);
		

		mObj_Parent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObj_Parent.transform.parent = this.gameObject.transform;
        mObj_Parent.transform.localPosition = new Vector3((750+150), 0, 0);
        
        UIPanel	_objListPanel = mObj_Parent.GetComponent<UIPanel>();
        // The clip window is 750 by 1280 around the panel origin, the same width as the slide
        // distance.
        _objListPanel.clipRange = new Vector4(0, 0, 750, 1280);
		
		
		
		mObj_NormalGachaPopup = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Popup_NormalGacha", typeof(GameObject)));
		mObj_NormalGachaPopup.transform.parent = mObj_Parent.transform;
        mObj_NormalGachaPopup.transform.localPosition = new Vector3(-177.6799f, -24.38867f, 0);
        
        Controller_Button _btn01 = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        _btn01.transform.parent = mObj_NormalGachaPopup.transform;
        _btn01.transform.localPosition = new Vector3(0, -325, 0);
        _btn01.SetButtonFunction(this.gameObject, "Click_StartNormalGacha_One", string.Empty, string.Empty, string.Empty);
        
        string str = string.Empty;
        // The honor point price comes from the shop's "G_HON" goods entry and is also used to
        // check the balance when the button is clicked.
        GoodClass _good = ShopManager.instance.GetGoodItem("G_HON");
        str = CMData.instance.GetText(91062) + "\n(" + _good.m_nGD_Point + CMData.instance.GetText(92272) + ")";
        _btn01.SetButtonInfo(str, 319, 120, false, "btn", "btn_over", "btn", true);
        
        MultiLanguageLabel _point_Lab = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        _point_Lab.transform.parent = mObj_NormalGachaPopup.transform;
        _point_Lab.transform.localPosition = new Vector3(140.3197f, 289.21f, -1);
        _point_Lab.SetFontSize(35);
        _point_Lab.SetLabelPivot(UIWidget.Pivot.Right);
        // Shows the current honor point balance through the UsrNumericCheck string formatter.
        _point_Lab.SetText_String(CMData.instance.mPlayerInfo.m_nHonorPoint.ToString().UsrNumericCheck());
		
		
		
		
		mObj_CrystalGachaPopup = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Popup_CrystalGacha", typeof(GameObject)));
		mObj_CrystalGachaPopup.transform.parent = mObj_Parent.transform;
        mObj_CrystalGachaPopup.transform.localPosition = new Vector3(177.6799f, -24.38867f, 0);
        
        
        Controller_Button _btn02 = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button)));
        _btn02.transform.parent = mObj_CrystalGachaPopup.transform;
        _btn02.transform.localPosition = new Vector3(0, -325, 0);
        str = CMData.instance.GetText(91066)+ "\n" + CMData.instance.GetText(91065);
        _btn02.SetButtonInfo(str, 319, 120, false, "btn", "btn_over", "btn", true);
        _btn02.SetButtonFunction(this.gameObject, "Click_StartCrystalGacha", string.Empty, string.Empty, string.Empty);
        
        MultiLanguageLabel _point_Lab02 = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
        _point_Lab02.transform.parent = mObj_CrystalGachaPopup.transform;
        _point_Lab02.transform.localPosition = new Vector3(140.3196f, 289.21f, -1);
        _point_Lab02.SetFontSize(35);
        _point_Lab02.SetLabelPivot(UIWidget.Pivot.Right); 
        GoodClass _good02 = ShopManager.instance.GetGoodItem("G_CRT");
        // Shows how many crystal pulls the player can afford, using integer division: 250 crystals
        // at 100 per pull shows 2.
        _point_Lab02.SetText_String((CMData.instance.mPlayerInfo.m_nCurrentCrystal / _good02.m_nGD_Crystal).ToString());
        
        LoadRollBannerAtlas_NormalGacha();
    }
	
	/// <summary>
	/// With enough honor points, asks for confirmation and shows the balance and the number of
	/// affordable pulls (1000 points at 200 each shows 5); otherwise shows a shortfall warning.
	/// </summary>
	private void Click_StartNormalGacha_One()
	{
        GoodClass _good = ShopManager.instance.GetGoodItem("G_HON");
        
		if(CMData.instance.mPlayerInfo.m_nHonorPoint >= _good.m_nGD_Point)
		{
            string str = CMData.instance.GetText(92035);
            str += "\n";
            str += CMData.instance.GetText(92144) + " : " + CMData.instance.mPlayerInfo.m_nHonorPoint.ToString().UsrNumericCheck();
            str += "\n";
            str += CMData.instance.GetText(92037) + (CMData.instance.mPlayerInfo.m_nHonorPoint / _good.m_nGD_Point).ToString();
            mObjGachaConfirmPopup.ShowPopup(str, this.gameObject, "Click_StartNormalGacha_One_Comfirm", string.Empty, string.Empty, string.Empty, string.Empty);
		}else{
            // The Ok on this warning only resets the step, so the player stays on the gacha page.
            string str02 = string.Format(CMData.instance.GetText(92014), CMData.instance.GetText(90049));
			 mWarning_OkPopup.ShowPopup(str02, this.gameObject, 
                                 string.Empty, string.Empty, "ClickOk_EmptyNormalWarning_FromPopup", string.Empty, string.Empty);
		}
	}
	
	/// <summary>
	/// Slides the page out with no follow-up page, then sets step 1 and starts the login-then-gacha
	/// chain while the teardown tween runs.
	/// </summary>
	private void Click_StartNormalGacha_One_Comfirm()
	{
        // hide
		SeaneInOutAni(false, string.Empty);
        
        mIsGachaAniStep = 1;
        CallServer_MiddleLogin();
	}
	
	private void Click_StartCrystalGacha()
	{
        // Same check as the honor point path, against the "G_CRT" crystal price.
        GoodClass _good = ShopManager.instance.GetGoodItem("G_CRT");
		if(CMData.instance.mPlayerInfo.m_nCurrentCrystal >= _good.m_nGD_Crystal)
		{
            string str = CMData.instance.GetText(92036);
            str += "\n";
            str += CMData.instance.GetText(92149) + " : " + CMData.instance.mPlayerInfo.m_nCurrentCrystal.ToString().UsrNumericCheck();
            str += "\n";
            str += CMData.instance.GetText(92037) + (CMData.instance.mPlayerInfo.m_nCurrentCrystal / _good.m_nGD_Crystal).ToString();
            mObjGachaConfirmPopup.ShowPopup(str, this.gameObject, "Click_StartCrystalGacha_Comfirm", string.Empty, string.Empty, string.Empty, string.Empty);
		}else{
            string str02 = string.Format(CMData.instance.GetText(92014), CMData.instance.GetText(90048));
			 mWarning_OkPopup.ShowPopup(str02, this.gameObject, 
                                 string.Empty, string.Empty, "ClickOk_EmptyCrystalWarning_FromPopup", string.Empty, string.Empty);
		}
	}
	
	private void Click_StartCrystalGacha_Comfirm()
	{
        // hide
		SeaneInOutAni(false, string.Empty);
        
        // Step 3 makes CallServer_Gacha request the crystal draw.
        mIsGachaAniStep = 3;
        CallServer_MiddleLogin();
	}
	
	/// <summary>
	/// A crystal shortfall slides the page out and then opens the shop menu.
	/// </summary>
	private void ClickOk_EmptyCrystalWarning_FromPopup()
	{
        mIsGachaAniStep = 0;
		SeaneInOutAni(false, "gomainpage_shop");
	}
	
	private void ClickOk_EmptyNormalWarning_FromPopup()
	{
		mIsGachaAniStep = 0;
	}
    
    // MiddelLogin
    private void CallServer_MiddleLogin()
    {
        // Shows the standby overlay; Receive_MiddleLogin hides it and moves to the gacha call.
        Page_StandBy.instance.Show();
        ServerManager.instance.CallServer_MiddleLogin(this.gameObject, "Receive_MiddleLogin");
    }
    
    /// <summary>
    /// The gacha request is sent only after the middle login reply arrives.
    /// </summary>
    private void Receive_MiddleLogin()
    {
        Page_StandBy.instance.Hide();
        CallServer_Gacha();
    }

	// Click
	public void CallServer_Gacha()
    {
        // Ignores repeat calls until Receive_Gacha runs.
        if(misServerCall) return;
        misServerCall = true;
    
		Page_StandBy.instance.Show();
        // Steps 1 and 2 send false and step 3 sends true; any other step sends nothing.
        if(mIsGachaAniStep == 1)
        {
            ServerManager.instance.SCall_Gacha(false, this.gameObject, "Receive_Gacha");
        }else if(mIsGachaAniStep == 2){ 
            ServerManager.instance.SCall_Gacha(false, this.gameObject, "Receive_Gacha");
        }else if(mIsGachaAniStep == 3){
            ServerManager.instance.SCall_Gacha(true, this.gameObject, "Receive_Gacha");
        }
	}
	
	// call back gacha
	private void Receive_Gacha(string result)
	{
        misServerCall = false;
		Page_StandBy.instance.Hide();
        if(result != string.Empty)
        {
            JsonData data=JsonMapper.ToObject(result);
            if(data["result"].ToString() == "1")
            {
               // Both currency balances are replaced with the server's values from rmem_data.
               CMData.instance.UpdateMember_intValue("HONOR_POINT", data["rmem_data"]["honor_point"].ToString().Trim().GetJsonStringToInt());
               CMData.instance.UpdateMember_intValue("MEM_CRYSTAL", data["rmem_data"]["mem_crystal"].ToString().Trim().GetJsonStringToInt());
                // Gold is updated only when "mem_gold" appears anywhere in the raw response text.
                if(result.IndexOf("mem_gold") >= 0)
                {
                    CMData.instance.UpdateMember_intValue("MEM_GOLD", data["rmem_data"]["mem_gold"].ToString().GetJsonStringToInt());
                }
                
                // The step moves to 11 or 13, values ClickBack ignores, so taps do nothing until
                // WaiteTime sets 50.
                mIsGachaAniStep += 10;
                PlayerPanelControl.instance.SetPlayerInfo();
                
                // The whole response is handed to the inventory first; the new hero is then looked
                // up by hero_data.mhro_sq, so the lookup depends on this insert.
                InventoryManager.instance.InsertHero(result);
                long _sq = data["hero_data"]["mhro_sq"].ToString().Trim().GetJsonStringToLong();
                mNewHero = InventoryManager.instance.GetHero_one(_sq);
                // The player's main character number picks the figure shown beside the capsule.
                CreateGachaCraneObject(CMData.instance.mPlayerInfo.m_nMainCharSQ);
            }else if(data["result"].ToString() == "0"){
                CallServer_ReLogin();
            }else if(data["result"].ToString() == "-11" || data["result"].ToString() == string.Empty){
                 mWarning_OkPopup.ShowPopup(data["err"].ToString().Trim(), this.gameObject, 
                                      string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
            }else if(data["result"].ToString() == "-12"){
                 mWarning_OkPopup.ShowPopup(data["err"].ToString().Trim(), this.gameObject, 
                                      string.Empty, string.Empty, "ReturnTitle", string.Empty, string.Empty);
            }else if(data["result"].ToString()=="-201")
            {
                ServerCheckPop.instance.ShowPop(data["msg"].ToString().Trim());
            }else{
                 mWarning_OkPopup.ShowPopup(data["err"].ToString().Trim(), this.gameObject, 
                                      string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
            }
        }else{
            // On an empty response, the Ok button runs CallServer_ReGacha.
            mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, 
                                      string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
        }
	}
    
    private void CallServer_ReLogin()
    {
        Page_StandBy.instance.Show();
        // After the lite login reply, Receive_ReLogin hides the overlay and shows the generic
        // error message.
        ServerManager.instance.CallServer_LiteLogin(this.gameObject, "Receive_ReLogin");
    }
    
    private void Receive_ReLogin()
    {
        Page_StandBy.instance.Hide();
        mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, 
                                  string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
    }
	
	// re Gacha 
	private void CallServer_ReGacha() 
	{
		Page_StandBy.instance.Show();
        Debug.Log("CallServer_ReSell -> Mode : 'G'");
        // Asks the server to redo the pending operation in mode "G"; the reply goes to
        // Receive_ReGacha.
        ServerManager.instance.SReCallProcess("G", 0, this.gameObject, "Receive_ReGacha");
	}
	/// <summary>
	/// On success it only adds the hero to the inventory and refreshes the main buttons, with no
	/// reveal. On "-11" or an empty code the Ok retries the re-call, and an empty response retries
	/// as well.
	/// </summary>
	private void Receive_ReGacha(string result) 
	{
		Page_StandBy.instance.Hide();
		Debug.Log("Receive_ReEvolve -> result : " + result);
        
        if(result != string.Empty){
			JsonData data=JsonMapper.ToObject(result);
			if(data["result"].ToString() == "1")
			{
				InventoryManager.instance.InsertHero(result);
				PageManager.instance.Refresh_MainBtnInfo();
			}else if(data["result"].ToString() == "-11" || data["result"].ToString() == string.Empty)
            {
                mWarning_OkPopup.ShowPopup(data["err"].ToString().Trim(), this.gameObject, 
                                      string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
            }else if(data["result"].ToString()=="-201"){
                ServerCheckPop.instance.ShowPop(data["msg"].ToString().Trim());
            }else{
                 mWarning_OkPopup.ShowPopup(data["err"].ToString().Trim(), this.gameObject, 
                                      string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
            }
        }else{
            mWarning_OkPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, 
                                      string.Empty, string.Empty, "CallServer_ReGacha", string.Empty, string.Empty);
        }
	}
	
	// Create New Hero, and gacha
    private void CreateGachaCraneObject(int charnum = 0)
	{
        
        VoiceManager.instance.m_bWaitVoice = true;
        
        // Any earlier shield is removed before a new one is built.
        Destroy(mSheild);
		mSheild = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/pSheild", typeof(GameObject)));
		mSheild.transform.parent = this.gameObject.transform;
		mSheild.transform.localPosition = new Vector3(0, 0, 0);
        BoxCollider _col = mSheild.GetComponent<BoxCollider>();
        // The collider is pulled forward to z = -220, so taps land on the shield and not on
        // controls behind it.
        _col.center = new Vector3(0, 0, -220);
        // The shield's button message is aimed at this object, which is where ClickBack lives.
        UIButtonMessage _msg = mSheild.GetComponent<UIButtonMessage>();
        _msg.target = this.gameObject;
        
        GameObject _objPanel = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		_objPanel.transform.parent = mSheild.transform;
        _objPanel.transform.localPosition = new Vector3(0, 0, 100);
        
        UIPanel _clipPanel = _objPanel.GetComponent<UIPanel>();
        _clipPanel.clipRange = new Vector4(0, 0, 900, 1280);
        UIDraggablePanel _dragPanel = _objPanel.GetComponent<UIDraggablePanel>();
        _dragPanel.enabled = false;   

       
		UISprite _sprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
		_sprite.transform.parent = _objPanel.transform;
        _sprite.transform.localPosition = new Vector3(0, 0, 0);
       _sprite.transform.localScale = new Vector3(853, 1280, 1);
        _sprite.spriteName= "bg_character";
        _sprite.pivot = UIWidget.Pivot.Center;
        _sprite.depth = -5;
        
        mAniObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
        mAniObj.transform.parent = mSheild.transform;
        mAniObj.transform.localPosition = new Vector3(0, 0, 0);
        
        // Only numbers 1 to 3 show a character, each with its own offset and doubled scale; the
        // default 0 or any other value shows none. StopAni freezes the figure.
        if(charnum == 1)
        {
            GameObject temp1 = (GameObject)Instantiate(Resources.Load("objMainChar_1", typeof(GameObject)));
            temp1.gameObject.transform.parent = mAniObj.transform;
            temp1.gameObject.transform.localPosition = new Vector3(-27, -230, 0);
            temp1.gameObject.transform.localScale = new Vector3(2, 2, 1);
            temp1.GetComponentInChildren<MainCharControl>().StopAni();
        }else if(charnum == 2)
        {
            GameObject temp2 = (GameObject)Instantiate(Resources.Load("objMainChar_2", typeof(GameObject)));
            temp2.gameObject.transform.parent = mAniObj.transform;
            temp2.gameObject.transform.localPosition = new Vector3(-17, -215, 0);
            temp2.gameObject.transform.localScale = new Vector3(2, 2, 1);
            temp2.GetComponentInChildren<MainCharControl>().StopAni();
        }else if(charnum == 3) {
            GameObject temp3 = (GameObject)Instantiate(Resources.Load("objMainChar_3", typeof(GameObject)));
            temp3.gameObject.transform.parent = mAniObj.transform;
            temp3.gameObject.transform.localPosition = new Vector3(-6, -213, 0);
            temp3.gameObject.transform.localScale = new Vector3(2, 2, 1);            
            temp3.GetComponentInChildren<MainCharControl>().StopAni();
        }
        
        
        
        GameObject objcapsule = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/ball_ani", typeof(GameObject)));
        objcapsule.transform.localPosition = new Vector3(0, 0, 0);
        objcapsule.transform.parent = mAniObj.transform;
        
        UISprite _spriteCapsule = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        _spriteCapsule.transform.parent = objcapsule.transform;
        _spriteCapsule.transform.localPosition = new Vector3(0, 0, 0);
        _spriteCapsule.pivot = UIWidget.Pivot.Center;
        // Class levels 1 to 5 pick capsules 1 to 5: level 3 gives gacha_capsule3. Any other level,
        // or no hero, uses gacha_capsule6.
        if(mNewHero != null) // hero capshap atlas
        {
            if(mNewHero.m_nClassLV == 1)
            {
                _spriteCapsule.spriteName = "gacha_capsule1";
            }else if(mNewHero.m_nClassLV == 2)
            {
                _spriteCapsule.spriteName = "gacha_capsule2";
            }else if(mNewHero.m_nClassLV == 3)
            {
                _spriteCapsule.spriteName = "gacha_capsule3";
            }else if(mNewHero.m_nClassLV == 4)
            {
                _spriteCapsule.spriteName = "gacha_capsule4";
            }else if(mNewHero.m_nClassLV == 5)
            {
                _spriteCapsule.spriteName = "gacha_capsule5";
            }else{
                _spriteCapsule.spriteName = "gacha_capsule6";
            }
        }else{
            Debug.Log("Test !!!-----------------------!!!");
            _spriteCapsule.spriteName = "gacha_capsule6";
        }
		// Sizes the capsule to the sprite's native pixel size.
		_spriteCapsule.MakePixelPerfect();
        
        GameObject lightin = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Light_in", typeof(GameObject)));
		lightin.transform.parent = mAniObj.transform;
        lightin.transform.localPosition = new Vector3(-10, -10, -20);
        
        
        
        UISprite _text = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
        _text.spriteName = "text_gacha";
        _text.MakePixelPerfect();
		_text.gameObject.transform.parent = mAniObj.transform;
        _text.gameObject.transform.localPosition = new Vector3(0, -300, -30);
      
        // After 1 s, WaiteTime sets step 50 so the first tap can start the lightning.
        Invoke("WaiteTime", 1f);
	}
	
	private void WaiteTime()
	{
		mIsGachaAniStep = 50;
	}
	
	// light Ani
	private void LightingAni()
    {
		GameObject lightobj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/Lightning_DUM", typeof(GameObject)));
        lightobj.transform.parent = mSheild.transform;
        lightobj.transform.localPosition = new Vector3(0,0,-50);
        Destroy(lightobj, 1.9f);
        
        Invoke("StartBoombAni", 2f);
    }
	
	
	/// <summary>
	/// Step 60 keeps taps ignored during the burst. The capsule stage in mAniObj is replaced by the
	/// burst effect, and a flash plane is added in front.
	/// </summary>
	private void StartBoombAni()
	{
        // Drops any other pending StartBoombAni call so the burst runs once.
        CancelInvoke("StartBoombAni");
        
        mIsGachaAniStep = 60;
        
        Destroy(mAniObj);
        
		SoundManager.instance.PlaySound("gacha_end", false);
        
		mAniObj = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/capsboom", typeof(GameObject)));
        mAniObj.transform.parent = mSheild.transform;
        mAniObj.transform.localPosition = new Vector3(0, 0, -40);


        GameObject pop = (GameObject)Instantiate(Resources.Load("W_Plane", typeof(GameObject)));
		pop.transform.parent = mSheild.transform;
        pop.transform.localPosition = new Vector3(0, 0, -50);
		
		
		// The burst stays on screen for 0.3 s before WaiteAni removes it.
		Invoke("WaiteAni", 0.3f);
	}
	
	/// <summary>
	/// Replaces the burst with a back light and loads the new hero's atlas by name;
	/// Receive_LoadHeroAtlas handles the result.
	/// </summary>
	private void WaiteAni()
	{
		Destroy(mAniObj);
        
        GameObject backlight = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_Gacha/backlight", typeof(GameObject)));
		backlight.transform.parent = mSheild.transform;
        backlight.transform.localPosition = new Vector3(0, 0, 50);
        
        DownLoadAssetBudle.instance.ResourceLoadAtlas(mNewHero.m_sAtlasName, this.gameObject, "Receive_LoadHeroAtlas");

	}
	
	private void ResultAni()
	{
		Debug.Log("Gacha Ani End");
	}
	
	/// <summary>
	/// Step 100 is set before any check, so the next tap opens the hero info page even if the atlas
	/// failed to load or the shield is gone.
	/// </summary>
	private void Receive_LoadHeroAtlas()
	{
		mIsGachaAniStep = 100;
        UIAtlas _atlas = GameManager.instance.LoadAtlas(mNewHero.m_sAtlasName);
        if(mSheild ==null){
            return;
        }
        if(_atlas != null)
		{
			GameObject _objTemp = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
			_objTemp.transform.localPosition = new Vector3(0, 0, 0);
            _objTemp.transform.parent = mSheild.transform;
            
            UISprite _new_Hero = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))); 
            _new_Hero.atlas = _atlas;
            // Inside the atlas, the hero's sprite is named by its hero ID.
            _new_Hero.spriteName = mNewHero.m_sHeroID;
            _new_Hero.pivot = UIWidget.Pivot.Center;
            _new_Hero.MakePixelPerfect();
            _new_Hero.transform.parent = _objTemp.transform;
            _new_Hero.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
	
	/// <summary>
	/// The first tap at step 50 moves to 51 and starts the lightning. The tap at step 100 moves to
	/// 101 and opens the hero info page. Each check sets the step first, so one tap advances only
	/// one stage and taps at other steps do nothing.
	/// </summary>
	private void ClickBack()
	{
		if(mIsGachaAniStep == 50)
		{
            mIsGachaAniStep = 51;
			LightingAni();
		}
        Debug.Log("mIsGachaAniStep : " + mIsGachaAniStep);
        
        if(mIsGachaAniStep == 100)
        {
            mIsGachaAniStep = 101;
            // The hero atlas is released before the info page opens.
            GameManager.instance.DestoryAtlas(mNewHero.m_sAtlasName);
            
            CallHeroInfoPopup();
        }
	}
	
    private void CallHeroInfoPopup()
    {
        // Destroying the shield removes every reveal object parented under it.
        Destroy(mSheild);
        mSheild = null;
        
        // The hero info page is given ReturnTitle to call when it closes.
        Page_HeroInfo.instance.SettingHero(mNewHero, this.gameObject, "ReturnTitle");
        PageManager.instance.Refresh_MainBtnInfo();
    }
    
    private void ReturnTitle()
    {
        // The page was already torn down after the confirm slide-out, and Unity makes destroyed
        // objects compare equal to null, so SeaneInOutAni goes straight to ChangePage("title").
        // That rebuilds the page unless the hero inventory is full.
        SeaneInOutAni(true, "title");
    }
}

/*
 * Builds and runs a PvP menu page at runtime. It has two screens: an opponent list fetched from
 * the server, and a ranking list; both slide in and out with iTween. Navigation is deferred.
 * SeaneInOutAni stores a target name in mMenuName, and ChangePage acts on it and clears it, either
 * once the slide-out finishes or at once when no page exists. Server calls go through
 * ServerManager with this GameObject and a callback method name. The callbacks parse LitJson
 * responses, and on result "0" they log in again and retry by method name. Choosing an opponent
 * leads, after a yes/no popup, to PvPEnter. PvPEnter arms a timeout checked in Update and, on
 * success, fills the party, enemy and player data before loading the game UI.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class Page_PvP : MonoBehaviour {

	/// <summary>
	/// Cached singleton reference, filled lazily by the instance getter.
	/// </summary>
	private static Page_PvP s_instance = null;
	public static Page_PvP instance
	{
		get {
			// The scene lookup runs only while the cache is null. If no Page_PvP exists in the
			// scene, the getter only logs and returns null, so callers get a null reference.
			if (null == s_instance) {
				s_instance = FindObjectOfType(typeof(Page_PvP)) as Page_PvP;
				if (null == s_instance) {
					Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			
			return s_instance;
		}
	}
	
	/// <summary>
	/// Pending destination consumed by ChangePage. An empty string means nothing is pending, which
	/// every caller checks before dispatching.
	/// </summary>
	private string mMenuName;
	
	/// <summary>
	/// True while a slide tween is running. SeaneInOutAni and ShowTitle set it; SeanInAniEnd and
	/// SeanOutAniEnd clear it.
	/// </summary>
	public bool mIsAni;
	private GameObject mObj_PageTitle;
	private GameObject mObj_PageTitle_Right;

	/// <summary>
	/// Root container of the current screen's body. The right-hand title button, header and list
	/// are its children, so destroying it removes them all. Null means no screen is built, and the
	/// server callbacks test this to see whether the page was torn down while a request was in
	/// flight.
	/// </summary>
	private GameObject mObj_Parent;

	/// <summary>
	/// Holds the list rows; its UIPanel clip range limits which rows are visible.
	/// </summary>
	private GameObject mObj_PvPUserListParent;

	/// <summary>
	/// Seconds elapsed since StartTimeOut; Update advances it only while m_bStartTimeOutCheck is
	/// true.
	/// </summary>
	private float m_fStartTimeOutTime;
	private bool m_bStartTimeOutCheck;
	/// <summary>
	/// Limit for the current timeout. It starts at 30, but PvPEnter replaces it with 60 through
	/// StartTimeOut.
	/// </summary>
	private float m_fTimeOutTimeLimit = 30f;
	
	public Obj_Popup mObj_ServerCallErrorPopup;
	/// <summary>
	/// Member id of the opponent chosen in SelectPvPUser, sent to the server by PvPEnter and by
	/// every retry of it.
	/// </summary>
	private string m_sSelectUserSQ = string.Empty;
	public Obj_Popup mObj_ServerCallEnterPopup;
	public Obj_Popup mObj_ServerCallYesNoPopup;
	/// <summary>
	/// Format string taken from the user-list response's join_msg; SelectPvPUser inserts the
	/// opponent's nickname as argument {0}.
	/// </summary>
	private string m_sTextMsg = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Time.deltaTime follows Time.timeScale, while the slide tweens ignore it. With a
		// 60-second limit at 30 frames per second, the retry popup appears after about 1800
		// frames.
		if(m_bStartTimeOutCheck)
		{
			m_fStartTimeOutTime += Time.deltaTime;
			if(m_fStartTimeOutTime >= m_fTimeOutTimeLimit)
			{
				// The check is switched off before the popup is shown, so the popup appears once
				// rather than on every following frame.
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}

	/// <summary>
	/// Acts on mMenuName by string comparison. Some names rebuild a screen of this page; the others
	/// hand control to another page or panel singleton. A name that matches no branch, and
	/// "gacha_ani", does nothing except get cleared.
	/// </summary>
	public void ChangePage()
	{
		if(mMenuName == "title")
		{
			ShowTitle();
		}
		else if(mMenuName == "pvprecord")
		{
			ShowRecord();
		}
		else if(mMenuName == "party")
		{
			Page_CommonMenuBtnList.instance.ShowListInAni(true, "party");
		}
	    else if(mMenuName == "gacha_ani")
		{
		}
		else if(mMenuName == "nextmission")
		{
			UIManager.instance.GoMercenaryList();
		}
		else if(mMenuName == "specialmission")
		{
			UIManager.instance.GoSpecialMissionList();
		}
		else if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{
			// The play destination depends on UIManager's special-mission flag: the special
			// mission panel when it is set, otherwise the normal mission panel.
			if(UIManager.instance.m_bCurrentSpecialMission)
			{
				SpecialMissionListPanelControl.instance.ShowMission();
			}
			else
			{
				MissionListPanelControl.instance.ShowMission();
			}
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if(mMenuName == "gomainpage_pvp")
		{
			// Returning to the PvP main page rebuilds the opponent list exactly as "title" does.
			ShowTitle();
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
		// Cleared so a later callback or tween end with nothing pending does not dispatch the same
		// destination twice.
		mMenuName = string.Empty;
	}
	
	/// <summary>
	/// Slides the current screen in or out and records pagename as the next destination. Sliding in
	/// moves both the body and the left title to local x 0, from the starting positions 900 and
	/// -900 set when they were built. Sliding out moves the body to x 900 and the title to x -900.
	/// Example: isIn false gives localx 900, so the body goes to (900, y, z) and the title to
	/// (-900, y, z).
	/// </summary>
	public void SeaneInOutAni(bool isIn, string pagename)
	{
		float localx = 0;
		if(isIn == false)
			localx = 900;
		
		mIsAni = true;
		mMenuName = pagename;
		
		// With no screen built there is nothing to animate, so the pending destination is
		// dispatched at once. mIsAni stays true in this case until a later tween clears it.
		if(mObj_Parent == null)
		{
			if(mMenuName != string.Empty)
				ChangePage();		
			return;
		}
		
		// The two tweens differ only in their completion callback: sliding in ends in SeanInAniEnd
		// and sliding out ends in SeanOutAniEnd, both called by name on this GameObject.
		if(isIn == true)
			iTween.MoveTo(mObj_Parent, iTween.Hash("islocal", true, "position", new Vector3(localx, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanInAniEnd", "oncompletetarget", gameObject));
		else
			iTween.MoveTo(mObj_Parent, iTween.Hash("islocal", true, "position", new Vector3(localx, mObj_Parent.transform.localPosition.y, mObj_Parent.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none, "oncomplete", "SeanOutAniEnd", "oncompletetarget", gameObject));
		// The left title moves in mirror to the body over the same 0.2 seconds and ignores time
		// scale, so both finish together even while the game is paused.
		iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3(localx*-1, mObj_PageTitle.transform.localPosition.y, mObj_PageTitle.transform.localPosition.z), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
	}

	void SeanInAniEnd()
	{
		mIsAni = false;
	}
	/// <summary>
	/// Runs when the slide-out ends. It destroys the left title and the body, with all its
	/// children, before dispatching. ShowRecord builds fresh objects without destroying old ones,
	/// so it relies on this clean-up.
	/// </summary>
	void SeanOutAniEnd()
	{
		mIsAni = false;

		Destroy(mObj_PageTitle);
		mObj_PageTitle = null;

		Destroy(mObj_Parent);
		mObj_Parent = null;
		
		// Hides the waiting indicator before the next screen starts any request of its own.
		Page_StandBy.instance.Hide();
		
		if(mMenuName != string.Empty)
			ChangePage();		
	}

	/// <summary>
	/// Target of the right-hand title button built in ShowRecord; it slides the ranking screen out
	/// and returns to the opponent list.
	/// </summary>
	void ClickPvP() {
		SeaneInOutAni(false, "title");
	}
	/// <summary>
	/// Builds the opponent-list screen off-screen: the body at x 900 and the left title at x -900.
	/// It then requests the list. The slide-in is started later by ReceivePvPUserList, so the
	/// screen appears only once the response has been handled.
	/// </summary>
	public void ShowTitle() {
		mIsAni = true;
		
		// Removes any screen still present so that two copies are never stacked. Destroy takes
		// effect at the end of the frame, while the fields are reassigned right away.
		if(mObj_Parent != null)
			Destroy(mObj_Parent);
		if(mObj_PageTitle != null)
			Destroy(mObj_PageTitle);
		
		mObj_Parent = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
		mObj_Parent.transform.parent = this.gameObject.transform;
		mObj_Parent.transform.localPosition = new Vector3(900, 0, 0);
		
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = this.gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-900, 440, -1);
		
		Obj_PageTitle objtitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		objtitle.SetTitle(false, CMData.instance.GetText(100408));

		// The right-hand title is parented to the body rather than to this object, so it slides
		// with the list and is destroyed with it.
		mObj_PageTitle_Right = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle_Right.transform.parent = mObj_Parent.transform;
		mObj_PageTitle_Right.transform.localPosition = new Vector3(640, 440, -1);
		
		// The trigger collider gives the NGUI button message something to hit. Its 600 by 80 box,
		// centred 250 units left of the object, covers the right-hand title's background.
		mObj_PageTitle_Right.AddComponent<BoxCollider>();
		BoxCollider box = mObj_PageTitle_Right.GetComponent<BoxCollider>();
		box.size = new Vector3(600, 80, 0);
		box.center = new Vector3(-250, 0, 0);
		box.isTrigger = true;
		
		// The click is sent by method name to this GameObject, so renaming ClickPvPRecord silently
		// disconnects the button.
		mObj_PageTitle_Right.AddComponent<UIButtonMessage>();
		UIButtonMessage btnmsg = mObj_PageTitle_Right.GetComponent<UIButtonMessage>();
		btnmsg.target = this.gameObject;
		btnmsg.functionName = "ClickPvPRecord";

		Obj_PageTitle objtitle2 = mObj_PageTitle_Right.GetComponent<Obj_PageTitle>();
		objtitle2.SetTitle(false, CMData.instance.GetText(100421));
		// The right-hand title is re-pivoted to its right edge, with the label at x -298 and the
		// background at x -214, scaled to 330 by 74. ShowRecord uses the same layout except for a
		// label x of -312.
		objtitle2.mlb_title.SetLabelPivot(UIWidget.Pivot.Right);
		objtitle2.mlb_title.gameObject.transform.localPosition = new Vector3(-298f, 4.664337f, -2);
		objtitle2.mimg_TitleBG.spriteName = "btn_title";
		objtitle2.mimg_TitleBG.pivot = UIWidget.Pivot.Right;
		objtitle2.mimg_TitleBG.gameObject.transform.transform.localPosition = new Vector3(-214, 0, 0);
		objtitle2.mimg_TitleBG.gameObject.transform.localScale = new Vector3(330, 74, 1);

		// A header strip at y 350 with a centred 40-point label above it at y 360 and z -1, both
		// children of the body.
		UISprite cutline = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)));
		cutline.gameObject.transform.parent = mObj_Parent.transform;	
		cutline.gameObject.transform.localPosition = new Vector3(0f,350,0f);
		cutline.gameObject.transform.localScale = new Vector3(705,79,1);
		cutline.spriteName = "title_bg02";
		cutline.pivot = UIWidget.Pivot.Center;
		
		MultiLanguageLabel label = (MultiLanguageLabel)Instantiate(Resources.Load("UI_OBJ/Obj_Label", typeof(MultiLanguageLabel)));
		label.transform.parent = mObj_Parent.transform;	
		label.transform.localPosition = new Vector3(0f,360,-1f);
		label.SetLabelPivot(UIWidget.Pivot.Center);
		label.SetFontSize(40);
		label.SetText_String(CMData.instance.GetText(100411));

		mObj_PvPUserListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObj_PvPUserListParent.transform.parent = mObj_Parent.transform;	
		mObj_PvPUserListParent.transform.localPosition = new Vector3(0f,0,0f);
		
		UIPanel panel = mObj_PvPUserListParent.GetComponent<UIPanel>();
		// The NGUI clip range is centre x, centre y, width and height: a 900 by 760 window centred
		// 65 units below the list parent's origin.
		panel.clipRange = new Vector4(0, -65, 900, 760);

		CallServer_PvPUserList();
	}
	
	/// <summary>
	/// Shows the waiting indicator and requests the opponent list. This is also the retry target
	/// named by the error popup and by the re-login path.
	/// </summary>
	void CallServer_PvPUserList()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_PvPUserList(this.gameObject, "ReceivePvPUserList");
	}
	/// <summary>
	/// Handles the opponent-list response. If the body was destroyed while waiting, it only
	/// dispatches the pending destination and builds nothing.
	/// </summary>
	void ReceivePvPUserList(string result)
	{
		Page_StandBy.instance.Hide();
		if(mObj_Parent == null)
		{
			if(mMenuName != string.Empty)
				ChangePage();	
			return;
		}
		
		Debug.Log("ReceivePvPUserList : " + result);
		// A wholly empty response skips parsing and shows the retry popup.
		if (result != string.Empty) {
			JsonData json = JsonMapper.ToObject(result);
			if (json["result"].ToString() == "1") {
				// Each entry becomes a row placed at y = 235 - i*145: rows 0 to 3 sit at 235, 90,
				// -55 and -200, and later rows fall outside the clip window unless the list is
				// scrolled.
				for(int i = 0; i < json["pvp_list"].Count; i++)
				{
					Obj_PvPUser pvpUser = (Obj_PvPUser)Instantiate(Resources.Load("UI_OBJ/PvP/Obj_PvPUser", typeof(Obj_PvPUser)));
					pvpUser.gameObject.transform.parent = mObj_PvPUserListParent.transform;
					pvpUser.gameObject.transform.localPosition = new Vector3(0, (float)(235 - i*145), 0);
					// Removes any UIPanel the row prefab carries, so its widgets are drawn and
					// clipped by the list parent's panel.
					if(pvpUser.GetComponent<UIPanel>() != null)
						Destroy(pvpUser.GetComponent<UIPanel>());
						
					// Loads a virtual hero for the entry's leader hero id and overwrites its
					// level, experience, skill level, cost and stats with the response values.
					// int.Parse throws on any value that is not a plain integer.
					HeroClass hero = InventoryManager.instance.DBLoad_VirtualHero_One(int.Parse(json["pvp_list"][i]["ldr_hro_sq"].ToString().Trim()));
					hero.m_nLV = int.Parse(json["pvp_list"][i]["curr_lv"].ToString().Trim());
					hero.m_nCurrentExp = int.Parse(json["pvp_list"][i]["curr_exp"].ToString().Trim());
					hero.m_nMaxExp = int.Parse(json["pvp_list"][i]["max_exp"].ToString().Trim());
					hero.m_nSkillLV = int.Parse(json["pvp_list"][i]["curr_skl_lv"].ToString().Trim());
					hero.m_nCost = int.Parse(json["pvp_list"][i]["curr_cost"].ToString().Trim());
					hero.m_nHP = int.Parse(json["pvp_list"][i]["curr_hp"].ToString().Trim());
					hero.m_nATK = int.Parse(json["pvp_list"][i]["curr_atk"].ToString().Trim());
					hero.m_nRecup = int.Parse(json["pvp_list"][i]["curr_heal"].ToString().Trim());
					
					hero.m_nAddHP = int.Parse(json["pvp_list"][i]["ad_hp"].ToString().Trim());
					hero.m_nAddATK = int.Parse(json["pvp_list"][i]["ad_atk"].ToString().Trim());
					hero.m_nAddRecup = int.Parse(json["pvp_list"][i]["ad_heal"].ToString().Trim());
					hero.m_UnkownStep = 2;
					
					// Rows get this GameObject and the method name SelectPvPUser as their
					// callback; SelectPvPUser splits what a row sends on ';'.
					pvpUser.SettingPvPUser(hero, json["pvp_list"][i]["mem_nnm"].ToString(), "Cost : " + json["pvp_list"][i]["avr_cost"].ToString(), json["pvp_list"][i]["display_1"].ToString(), json["pvp_list"][i]["mem_sq"].ToString(), this.gameObject, "SelectPvPUser");
					
					// join_msg is read on every pass. With an empty pvp_list it is never read, and
					// m_sTextMsg keeps its earlier value.
					m_sTextMsg = json["pvp_setting"]["join_msg"].ToString().Trim();
				}
			}
            else if (json["result"].ToString() == "0")
            {
                    // Result "0" makes ServerManager log in again and then call
                    // CallServer_PvPUserList by name, which repeats the request.
                    ServerManager.instance.CallServer_LiteLogin(this.gameObject, "CallServer_PvPUserList");
            }
			else
			{
				// Any other result shows the error popup. Its retry calls CallServer_PvPUserList
				// and its cancel calls the empty ClickCancel_FromPopup.
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "CallServer_PvPUserList", "ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "CallServer_PvPUserList", "ClickCancel_FromPopup");
		}
		// Reached on success and on the error paths alike, so the screen slides in even behind an
		// error popup. The empty menu name means the slide-in dispatches nothing.
		SeaneInOutAni(true, string.Empty);		
	}
	/// <summary>
	/// Expects the package as member id and nickname separated by ';', for example "123;Nick" gives
	/// m_sSelectUserSQ "123" and sNick "Nick". A package without ';' throws
	/// IndexOutOfRangeException at sPackages[1].
	/// </summary>
	void SelectPvPUser(string sPackage)
	{
		string[] sPackages = sPackage.Split(';');
		m_sSelectUserSQ = sPackages[0];
		string sNick = sPackages[1];
		
		Debug.Log("memsq : " + m_sSelectUserSQ + " , sNick : " + sNick);
		
		// Fills {0} in the server's join message with the nickname. An empty m_sTextMsg yields an
		// empty popup text.
		string sContents = string.Format(m_sTextMsg, sNick);
		// Confirming the yes/no popup calls PvPEnter by name on this GameObject.
		mObj_ServerCallYesNoPopup.ShowPopup(sContents, gameObject, "PvPEnter");
	}
	
	/// <summary>
	/// Starts or retries the battle request. It arms a 60-second timeout, shows the waiting
	/// indicator and sets the game's PvP mode flag before asking the server to start a battle
	/// against m_sSelectUserSQ.
	/// </summary>
	public void PvPEnter()
	{
		StartTimeOut(60f);
		Page_StandBy.instance.Show();
		GameManager.instance.m_bPVPMode = true;
		ServerManager.instance.SCall_PVP_Start(m_sSelectUserSQ, this.gameObject, "Receive_PVPData");
	}
	/// <summary>
	/// Handles the battle-start response. It stops the timeout first, so a slow but successful
	/// reply cannot also raise the retry popup from Update.
	/// </summary>
	void Receive_PVPData(string result)
	{
		StopTimeOut();

		Debug.Log(result);
		if (result != string.Empty) {
			JsonData json = JsonMapper.ToObject(result);
			if (json["result"].ToString() == "1") {

				// Indexes 0 to 5 are used below, so the party list must hold at least six entries.
				List<HeroClass> curList = PartyManager.instance.GetPartyList ();
				
				// Deck slots 1 to 5 from CMData map onto party entries 0 to 4. An entry is
				// replaced only when the inventory returns a hero for that slot.
				HeroClass hero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ (1));
				if (hero != null) {
					curList [0].SetHero (hero);
				}
				
				hero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ (2));
				if (hero != null) {
					curList [1].SetHero (hero);
				}
				
				hero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ (3));
				if (hero != null) {
					curList [2].SetHero (hero);
				}
				
				hero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ (4));
				if (hero != null) {
					curList [3].SetHero (hero);
				}
				
				hero = InventoryManager.instance.GetHero_one(CMData.instance.GetDeckHeroMSQ (5));
				if (hero != null) {
					curList [4].SetHero (hero);
				}
				
				// The sixth party entry is always left with m_nMyHeroSQ 0.
				if(curList[5].m_nMyHeroSQ != 0)
					curList[5].m_nMyHeroSQ = 0;
					
				// The leader slot's values come from my_deck_info. Its entry is found by matching
				// mhro_sq, and then the hero ids, skill level, stats and both skill indexes are
				// copied onto party entry 0. Unlike slots 2 to 5, a leader id of 0 leaves entry 0
				// unchanged rather than zeroing it.
				int mhroSQ = CMFunction.GetJsonStringToInt(json["my_info"]["slot_ld_mhro_sq"].ToString().Trim());
				if(mhroSQ != 0)
				{
					for (int i = 0; i < json["my_deck_info"].Count; i++) {
						if (mhroSQ == CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["mhro_sq"].ToString().Trim())) {
							// m_nMyHeroSQ is parsed as a long, while the matching above compares
							// int values.
							curList [0].m_nMyHeroSQ = CMFunction.GetJsonStringToLong (json ["my_deck_info"] [i] ["mhro_sq"].ToString ().Trim ());
							curList [0].m_nHeroSQ = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["hro_sq"].ToString ().Trim ());
							curList [0].m_nSkillLV = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["curr_skl_lv"].ToString ().Trim ());
							curList [0].m_nHP = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_hp"].ToString ().Trim ());
							curList [0].m_nATK = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_atk"].ToString ().Trim ());
							curList [0].m_nRecup = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_heal"].ToString ().Trim ());
							curList [0].m_nSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["bsc_skl_sq"].ToString ().Trim ());
							curList [0].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["ldr_skl_sq"].ToString ().Trim ());

							// When the hero has a normal skill, the response's turn, type,
							// calculation option, effect value and duration are written onto the
							// SkillClass that SkillManager returns for that index.
							if(curList[0].m_nSkillIndex > 0){
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(curList[0].m_nSkillIndex);
								if(normalSkill != null){
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = json["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());

								}
							}

							// The leader skill gets the same five overrides from the ldr_ fields.
							// Only the leader slot does this; slots 2 to 5 override the normal
							// skill only.
							if(curList[0].m_nLeaderSkillIndex > 0){
								SkillClass leadSkill = SkillManager.instance.GetLeaderSkill(curList[0].m_nLeaderSkillIndex);
								if(leadSkill != null){
									leadSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["ldr_skl_turn"].ToString().Trim());
									leadSkill.m_sSkillType = json["my_deck_info"][i]["ldr_skl_type"].ToString().Trim();
									leadSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["ldr_skl_cal_op"].ToString().Trim());
									leadSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["ldr_skl_efct_val"].ToString().Trim());
									leadSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["ldr_skl_dot_turn"].ToString().Trim());
								}

							}
							// Stops at the first deck entry with a matching mhro_sq.
							break;
						}
					}
				}
				
				// Slots 2 to 5 repeat the leader pattern for party entries 1 to 4, copying without
				// the leader-skill override. A slot id of 0 sets the entry's m_nMyHeroSQ to 0.
				mhroSQ = CMFunction.GetJsonStringToInt(json["my_info"]["slot_mhro_2_sq"].ToString().Trim());
				if(mhroSQ != 0)
				{
					for (int i = 0; i < json["my_deck_info"].Count; i++) {
						if (mhroSQ == CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["mhro_sq"].ToString().Trim())) {
							curList [1].m_nMyHeroSQ = CMFunction.GetJsonStringToLong (json ["my_deck_info"] [i] ["mhro_sq"].ToString ().Trim ());
							curList [1].m_nHeroSQ = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["hro_sq"].ToString ().Trim ());
							curList [1].m_nSkillLV = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["curr_skl_lv"].ToString ().Trim ());
							curList [1].m_nHP = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_hp"].ToString ().Trim ());
							curList [1].m_nATK = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_atk"].ToString ().Trim ());
							curList [1].m_nRecup = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_heal"].ToString ().Trim ());
							curList [1].m_nSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["bsc_skl_sq"].ToString ().Trim ());
							curList [1].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["ldr_skl_sq"].ToString ().Trim ());

							if(curList[1].m_nSkillIndex > 0){
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(curList[1].m_nSkillIndex);
								if(normalSkill != null){
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = json["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());

								}
							}

							break;
						}
					}
				}
				else{
					curList[1].m_nMyHeroSQ = 0;
				}
				
				mhroSQ = CMFunction.GetJsonStringToInt(json["my_info"]["slot_mhro_3_sq"].ToString().Trim());
				if(mhroSQ != 0)
				{
					for (int i = 0; i < json["my_deck_info"].Count; i++) {
						if (mhroSQ == CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["mhro_sq"].ToString().Trim())) {
							curList [2].m_nMyHeroSQ = CMFunction.GetJsonStringToLong (json ["my_deck_info"] [i] ["mhro_sq"].ToString ().Trim ());
							curList [2].m_nHeroSQ = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["hro_sq"].ToString ().Trim ());
							curList [2].m_nSkillLV = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["curr_skl_lv"].ToString ().Trim ());
							curList [2].m_nHP = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_hp"].ToString ().Trim ());
							curList [2].m_nATK = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_atk"].ToString ().Trim ());
							curList [2].m_nRecup = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_heal"].ToString ().Trim ());
							curList [2].m_nSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["bsc_skl_sq"].ToString ().Trim ());
							curList [2].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["ldr_skl_sq"].ToString ().Trim ());
							
							if(curList[2].m_nSkillIndex > 0){
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(curList[2].m_nSkillIndex);
								if(normalSkill != null){
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = json["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());

								}
							}

							break;
						}
					}
				}
				else{
					curList[2].m_nMyHeroSQ = 0;
				}
				
				mhroSQ = CMFunction.GetJsonStringToInt(json["my_info"]["slot_mhro_4_sq"].ToString().Trim());
				if(mhroSQ != 0)
				{
					for (int i = 0; i < json["my_deck_info"].Count; i++) {
						if (mhroSQ == CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["mhro_sq"].ToString().Trim())) {
							curList [3].m_nMyHeroSQ = CMFunction.GetJsonStringToLong (json ["my_deck_info"] [i] ["mhro_sq"].ToString ().Trim ());
							curList [3].m_nHeroSQ = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["hro_sq"].ToString ().Trim ());
							curList [3].m_nSkillLV = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["curr_skl_lv"].ToString ().Trim ());
							curList [3].m_nHP = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_hp"].ToString ().Trim ());
							curList [3].m_nATK = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_atk"].ToString ().Trim ());
							curList [3].m_nRecup = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_heal"].ToString ().Trim ());
							curList [3].m_nSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["bsc_skl_sq"].ToString ().Trim ());
							curList [3].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["ldr_skl_sq"].ToString ().Trim ());

							if(curList[3].m_nSkillIndex > 0){
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(curList[3].m_nSkillIndex);
								if(normalSkill != null){
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = json["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());

								}
							}

							break;
						}
					}
				}
				else{
					curList[3].m_nMyHeroSQ = 0;
				}
				
				mhroSQ = CMFunction.GetJsonStringToInt(json["my_info"]["slot_mhro_5_sq"].ToString().Trim());
				if(mhroSQ != 0)
				{
					for (int i = 0; i < json["my_deck_info"].Count; i++) {
						if (mhroSQ == CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["mhro_sq"].ToString().Trim())) {
							curList [4].m_nMyHeroSQ = CMFunction.GetJsonStringToLong (json ["my_deck_info"] [i] ["mhro_sq"].ToString ().Trim ());
							curList [4].m_nHeroSQ = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["hro_sq"].ToString ().Trim ());
							curList [4].m_nSkillLV = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["curr_skl_lv"].ToString ().Trim ());
							curList [4].m_nHP = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_hp"].ToString ().Trim ());
							curList [4].m_nATK = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_atk"].ToString ().Trim ());
							curList [4].m_nRecup = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["t_heal"].ToString ().Trim ());
							curList [4].m_nSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["bsc_skl_sq"].ToString ().Trim ());
							curList [4].m_nLeaderSkillIndex = CMFunction.GetJsonStringToInt (json ["my_deck_info"] [i] ["ldr_skl_sq"].ToString ().Trim ());

							if(curList[4].m_nSkillIndex > 0){
								SkillClass normalSkill = SkillManager.instance.GetNormalSkill(curList[4].m_nSkillIndex);
								if(normalSkill != null){
									normalSkill.m_nSkillTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_turn"].ToString().Trim());
									normalSkill.m_sSkillType = json["my_deck_info"][i]["bsc_skl_type"].ToString().Trim();
									normalSkill.m_nSkillCalculateOption = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_cal_op"].ToString().Trim());
									normalSkill.m_nSkillEffectValue = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_efct_val"].ToString().Trim());
									normalSkill.m_nSkillContinueTurn = CMFunction.GetJsonStringToInt(json["my_deck_info"][i]["bsc_skl_dot_turn"].ToString().Trim());

								}
							}

							break;
						}
					}
				}
				else{
					curList[4].m_nMyHeroSQ = 0;
				}				
				
				// Stores the response's bt_sq in ResultDataManager.ResultCode and resets the enemy
				// record before filling in the opponent's nickname, level value, character number
				// and average attack and health.
				ResultDataManager.instance.ResultCode = json["bt_sq"].ToString().Trim();
				PVPEnemyManager.instance.ClearEnemyInfo();
				cPVPEnemyPlayer enemy = PVPEnemyManager.instance.GetPVPEnemy();
				enemy.m_sNickName = json["en_info"]["mem_nnm"].ToString().Trim();
				enemy.m_nLevel = CMFunction.GetJsonStringToInt(json["en_info"]["mem_exp_sq"].ToString().Trim());
				enemy.m_nMainCharNB = CMFunction.GetJsonStringToInt(json["en_info"]["char_sq"].ToString().Trim());
				enemy.m_nAttack =CMFunction.GetJsonStringToInt(json["en_info"]["avr_atk"].ToString().Trim());
				enemy.m_nTotalHealth = CMFunction.GetJsonStringToInt(json["en_info"]["avr_hp"].ToString().Trim());
				// For each enemy slot whose id is not "0", a hero is looked up in en_deck_info by
				// comparing trimmed strings, and its attribute and hero id are kept for display.
				// There is no break, so if several entries match, the last one wins.
				if(json["en_info"]["slot_ld_mhro_sq"].ToString().Trim() != "0")
				{					
					for (int i = 0; i < json["en_deck_info"].Count; i++) {	
						if (json["en_info"]["slot_ld_mhro_sq"].ToString().Trim() == json["en_deck_info"][i]["mhro_sq"].ToString().Trim()) {						
							HeroClass enemyHero = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(json["en_deck_info"][i]["hro_sq"].ToString().Trim()));
							enemy.m_sAtt1 = enemyHero.m_sAtt;
							enemy.m_sDeck1Thum = enemyHero.m_sHeroID;
						}
					}
				}	
				if(json["en_info"]["slot_mhro_2_sq"].ToString().Trim() != "0")
				{
					for (int i = 0; i < json["en_deck_info"].Count; i++) {
						if (json["en_info"]["slot_mhro_2_sq"].ToString().Trim() == json["en_deck_info"][i]["mhro_sq"].ToString().Trim()) {
							HeroClass enemyHero = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(json["en_deck_info"][i]["hro_sq"].ToString().Trim()));
							enemy.m_sAtt2 = enemyHero.m_sAtt;
							enemy.m_sDeck2Thum = enemyHero.m_sHeroID;
						}
					}
				}
				if(json["en_info"]["slot_mhro_3_sq"].ToString().Trim() != "0")
				{
					for (int i = 0; i < json["en_deck_info"].Count; i++) {
						if (json["en_info"]["slot_mhro_3_sq"].ToString().Trim() == json["en_deck_info"][i]["mhro_sq"].ToString().Trim()) {
							HeroClass enemyHero = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(json["en_deck_info"][i]["hro_sq"].ToString().Trim()));
							enemy.m_sAtt3 = enemyHero.m_sAtt;
							enemy.m_sDeck3Thum = enemyHero.m_sHeroID;
						}
					}
				}
				if(json["en_info"]["slot_mhro_4_sq"].ToString().Trim() != "0")
				{
					for (int i = 0; i < json["en_deck_info"].Count; i++) {
						if (json["en_info"]["slot_mhro_4_sq"].ToString().Trim() == json["en_deck_info"][i]["mhro_sq"].ToString().Trim()) {
							HeroClass enemyHero = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(json["en_deck_info"][i]["hro_sq"].ToString().Trim()));
							enemy.m_sAtt4 = enemyHero.m_sAtt;
							enemy.m_sDeck4Thum = enemyHero.m_sHeroID;
						}
					}
				}
				if(json["en_info"]["slot_mhro_5_sq"].ToString().Trim() != "0")
				{
					for (int i = 0; i < json["en_deck_info"].Count; i++) {
						if (json["en_info"]["slot_mhro_5_sq"].ToString().Trim() == json["en_deck_info"][i]["mhro_sq"].ToString().Trim()) {
							HeroClass enemyHero = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(json["en_deck_info"][i]["hro_sq"].ToString().Trim()));
							enemy.m_sAtt5 = enemyHero.m_sAtt;
							enemy.m_sDeck5Thum = enemyHero.m_sHeroID;
						}
					}
				}

				// Gold, crystal and honor point are replaced with the server's values whatever the
				// join type.
				CMData.instance.mPlayerInfo.m_nCurrentGold = CMFunction.GetJsonStringToInt(json["my_info"]["mem_gold"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = CMFunction.GetJsonStringToInt(json["my_info"]["mem_crystal"].ToString().Trim());
				CMData.instance.mPlayerInfo.m_nHonorPoint = CMFunction.GetJsonStringToInt(json["my_info"]["honor_point"].ToString().Trim());
				
				// Only join type "M" goes through the mana path. It saves the mana change time in
				// ResultDataManager, the local database and the player info, and restarts
				// UIManager's time control. It passes the join cost to the player panel, then
				// stores and persists the current mana from the response.
				if(json["pvp_setting"]["join_type"].ToString().Trim() == "M")
				{
					ResultDataManager.instance.m_sManaChangeDTTM = json["my_info"]["mana_chan_dttm"].ToString().Trim();
					dbAccess dba = dbAccess.instance;
					dba.UpdateUseManaChangeDTTM(ResultDataManager.instance.m_sManaChangeDTTM);
					CMData.instance.mPlayerInfo.m_ManaChangeTime = ResultDataManager.instance.m_sManaChangeDTTM;
					
					UIManager.instance.StartTimeControl();
					
					int current_mana = CMFunction.GetJsonStringToInt(json["my_info"]["curr_mana"].ToString().Trim());
					
					int use_mana = CMFunction.GetJsonStringToInt(json["pvp_setting"]["join_mana"].ToString().Trim());
					
					PlayerPanelControl.instance.SetMana(use_mana);
					
					Debug.Log(current_mana);
					
					CMData.instance.mPlayerInfo.m_nCurrentMana = current_mana;
					Debug.Log(CMData.instance.mPlayerInfo.m_nCurrentMana);
					CMData.instance.UpdateMember_intValue("CURR_MANA", current_mana);
				}	
				
				// Refreshes the player panel with the updated values, then loads the game UI to
				// begin the battle.
				PlayerPanelControl.instance.SetPlayerInfo();
				GameManager.instance.LoadGameUI("");
			}
            else if (json["result"].ToString() == "0")
            {
                    // Result "0" logs in again, then calls PvPEnter by name, which re-arms the
                    // timeout and repeats the request.
                    ServerManager.instance.CallServer_LiteLogin(this.gameObject, "PvPEnter");
            }
			else if (json["result"].ToString() == "-12")
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallEnterPopup.ShowPopup(json["err"].ToString().Trim(), this.gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup");
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "PvPEnter", "ClickCancel_FromPopup");
			}
		}
		else
		{
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "PvPEnter", "ClickCancel_FromPopup");
		}
	}

	/// <summary>
	/// Arms the timeout that Update checks. Calling it again restarts the count from zero with the
	/// new limit.
	/// </summary>
	private void StartTimeOut(float fTimeLimit)
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = true;
	}
	
	/// <summary>
	/// Disarms the timeout and resets the counter; calling it when no timeout is armed has no
	/// effect.
	/// </summary>
	private void StopTimeOut()
	{
		m_fStartTimeOutTime = 0f;
		m_bStartTimeOutCheck = false;
	}
	
	/// <summary>
	/// Shown when the timeout expires; the retry calls PvPEnter again with the same selected
	/// opponent.
	/// </summary>
	private void RetryPopupCall()
	{
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "PvPEnter", "ClickCancel_FromPopup");
	}

	/// <summary>
	/// Empty cancel target; the popups need a method name to call on this GameObject.
	/// </summary>
	void ClickCancel_FromPopup() {}
	
	#region Ranking
	
	/// <summary>
	/// Target of the right-hand title button built in ShowTitle; it slides the opponent list out
	/// and then builds the ranking screen.
	/// </summary>
	void ClickPvPRecord() {
		SeaneInOutAni(false, "pvprecord");
	}
	
	#region Ranking Part

	/// <summary>
	/// Builds the ranking screen with the two titles swapped relative to ShowTitle, so the
	/// right-hand button leads back through ClickPvP. It destroys no existing objects, so it is
	/// reached only after SeanOutAniEnd has cleared them. It requests the ranking and starts the
	/// slide-in at once, without waiting for the response.
	/// </summary>
	void ShowRecord() {
		mObj_Parent = (GameObject)Instantiate(Resources.Load("UI_OBJ/TmpGameObject", typeof(GameObject)));
		mObj_Parent.transform.parent = this.gameObject.transform;
		mObj_Parent.transform.localPosition = new Vector3(900, 0, 0);
		
		mObj_PageTitle = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle.transform.parent = this.gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3(-900, 440, -1);
		
		Obj_PageTitle objtitle = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		objtitle.SetTitle(false, CMData.instance.GetText(100421));

		
		mObj_PageTitle_Right = (GameObject)Instantiate(Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)));
		mObj_PageTitle_Right.transform.parent = mObj_Parent.transform;
		mObj_PageTitle_Right.transform.localPosition = new Vector3(640, 440, -1);
		
		mObj_PageTitle_Right.AddComponent<BoxCollider>();
		BoxCollider box = mObj_PageTitle_Right.GetComponent<BoxCollider>();
		box.size = new Vector3(600, 80, 0);
		box.center = new Vector3(-250, 0, 0);
		box.isTrigger = true;
		
		mObj_PageTitle_Right.AddComponent<UIButtonMessage>();
		UIButtonMessage btnmsg = mObj_PageTitle_Right.GetComponent<UIButtonMessage>();
		btnmsg.target = this.gameObject;
		btnmsg.functionName = "ClickPvP";

		Obj_PageTitle objtitle2 = mObj_PageTitle_Right.GetComponent<Obj_PageTitle>();
		objtitle2.SetTitle(false, CMData.instance.GetText(100411));
		objtitle2.mlb_title.SetLabelPivot(UIWidget.Pivot.Right);
		objtitle2.mlb_title.gameObject.transform.localPosition = new Vector3(-312f, 4.664337f, -2);
		objtitle2.mimg_TitleBG.spriteName = "btn_title";
		objtitle2.mimg_TitleBG.pivot = UIWidget.Pivot.Right;
		objtitle2.mimg_TitleBG.gameObject.transform.transform.localPosition = new Vector3(-214, 0, 0);
		objtitle2.mimg_TitleBG.gameObject.transform.localScale = new Vector3(330, 74, 1);

		// The ranking list sits 65 units higher and at z 10. Its clip window is 900 by 847,
		// centred 86 units below the list parent's origin.
		mObj_PvPUserListParent = (GameObject)Instantiate(Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)));
		mObj_PvPUserListParent.transform.parent = mObj_Parent.transform;	
		mObj_PvPUserListParent.transform.localPosition = new Vector3(0,65f,10);
		
		UIPanel panel = mObj_PvPUserListParent.GetComponent<UIPanel>();
		panel.clipRange = new Vector4 (0f, -86f, 900f, 847f);
	
		SCall_RankingInfo();
		SeaneInOutAni(true, string.Empty);
	}
	
	/// <summary>
	/// Shows the waiting indicator and requests the ranking. This is also the retry target of the
	/// ranking error popup.
	/// </summary>
	void SCall_RankingInfo()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_PvPRanking(this.gameObject, "Receive_RandkingInfo");
	}
	
	/// <summary>
	/// Handles the ranking response. It hides the waiting indicator, and if the body was destroyed
	/// meanwhile it only dispatches the pending destination.
	/// </summary>
	void Receive_RandkingInfo(string result)
	{
		Page_StandBy.instance.Hide();
		if(mObj_Parent == null)
		{
			if(mMenuName != string.Empty)
				ChangePage();	
			return;
		}
		
		if (result != string.Empty) {
			JsonData json = JsonMapper.ToObject(result);
			if (json["result"].ToString() == "1")
            {
				// Each top_rank entry becomes a row at y = 210 - i*145, so row 0 is at 210 and row
				// 1 at 65. The hero is filled in the same way as in ReceivePvPUserList.
				for (int i = 0; i < json["top_rank"].Count; i++)
                {
					Obj_PvPUser pvpUser = (Obj_PvPUser)Instantiate(Resources.Load("UI_OBJ/PvP/Obj_PvPUser", typeof(Obj_PvPUser)));
					pvpUser.gameObject.transform.parent = mObj_PvPUserListParent.transform;
					pvpUser.gameObject.transform.localPosition = new Vector3(0, (float)(210 - i*145), 0);
					if(pvpUser.GetComponent<UIPanel>() != null)
						Destroy(pvpUser.GetComponent<UIPanel>());
						
					HeroClass hero = InventoryManager.instance.DBLoad_VirtualHero_One(int.Parse(json["top_rank"][i]["ldr_hro_sq"].ToString().Trim()));
					hero.m_nLV = int.Parse(json["top_rank"][i]["curr_lv"].ToString().Trim());
					hero.m_nCurrentExp = int.Parse(json["top_rank"][i]["curr_exp"].ToString().Trim());
					hero.m_nMaxExp = int.Parse(json["top_rank"][i]["max_exp"].ToString().Trim());
					hero.m_nSkillLV = int.Parse(json["top_rank"][i]["curr_skl_lv"].ToString().Trim());
					hero.m_nCost = int.Parse(json["top_rank"][i]["curr_cost"].ToString().Trim());
					hero.m_nHP = int.Parse(json["top_rank"][i]["curr_hp"].ToString().Trim());
					hero.m_nATK = int.Parse(json["top_rank"][i]["curr_atk"].ToString().Trim());
					hero.m_nRecup = int.Parse(json["top_rank"][i]["curr_heal"].ToString().Trim());
					
					hero.m_nAddHP = int.Parse(json["top_rank"][i]["ad_hp"].ToString().Trim());
					hero.m_nAddATK = int.Parse(json["top_rank"][i]["ad_atk"].ToString().Trim());
					hero.m_nAddRecup = int.Parse(json["top_rank"][i]["ad_heal"].ToString().Trim());
					hero.m_UnkownStep = 2;
					
					// The rank line is text entry 92273 formatted with mem_rank, and the point
					// line is entry 100420 followed by rank_point. No target or callback is
					// passed, unlike the opponent rows.
					pvpUser.SettingPvPUser(hero, json["top_rank"][i]["mem_nnm"].ToString(), string.Format(CMData.instance.GetText(92273), json["top_rank"][i]["mem_rank"].ToString()), CMData.instance.GetText(100420) + " : " + json["top_rank"][i]["rank_point"], json["top_rank"][i]["mem_cd"].ToString());
				}
			}
			else
			{
				// Result "-11" or an empty result field shows the retry popup. "-201" shows
				// ServerCheckPop with the server's msg. Other failure codes, and a wholly empty
				// response string, show nothing.
				if (json["result"].ToString() == "-11" || json["result"].ToString() == string.Empty)
				{
					mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText(92062), this.gameObject, string.Empty, string.Empty, string.Empty, "SCall_RankingInfo", "ClickCancel_FromPopup");
				}
				else if (json["result"].ToString() == "-201")
				{
					ServerCheckPop.instance.ShowPop(json["msg"].ToString().Trim());
				}
			}
		}
	}
	
	#endregion
	#endregion
}

/*
 * Runs a hero level-up screen where the player picks one base hero and fuel heroes, pays gold, and
 * watches the result. Selection goes through a separate hero-list page that calls back here by
 * message name: Receive_BaseHero for the base hero, CallFunctionFromHeroList for the fuel list.
 * Both paths wait for the base hero's atlas to load before the screen is rebuilt. Starting a
 * level-up runs a middle login, then the level-up request. A successful response updates the
 * inventory and starts a chain of timed coroutines that ends in a loop stepping the EXP gauge up
 * one level at a time. Page changes always go SetMenu, then StartSceneOutAni, then SceneOutAniEnd,
 * then ChangePage.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

/// <summary>
/// Reached elsewhere through the static instance property; most state lives in private fields that
/// are filled by hero-list and server callbacks.
/// </summary>
public class Page_Levelup : MonoBehaviour
{
	public GameObject		mObj_Title;
	public GameObject		mObj_LeftAppearContents;
	public GameObject		mObj_RightAppearContents;

	/// <summary>
	/// Holds a Copy() of the chosen hero, so the level increments made during the animation change
	/// this copy and not the inventory entry.
	/// </summary>
	HeroClass				mSelectBaseHero = null;
	/// <summary>
	/// Fuel heroes as copies, in thumbnail order; slots 1 to 5 and the five server fuel ids are
	/// read from indexes 0 to 4.
	/// </summary>
	ArrayList				mSelectFuelList = null;

	public Obj_Popup				mObj_ErrorPopup_RetryCancel = null;
	public Obj_Popup				mObj_WarningPopup_Ok = null;

	
	public Obj_CharThumbnail		mBaseHeroThumbnail;
	/// <summary>
	/// Created from prefab_BaseHeroFullSize on every atlas callback and destroyed before each
	/// re-creation, so at most one instance exists under mObj_FullsizeImg_parent.
	/// </summary>
	UISprite		mimg_BaseHeroFullSize;
	public UISprite			prefab_BaseHeroFullSize;
	public Obj_CharThumbnail		mFuelThumbnail_1;
	public Obj_CharThumbnail		mFuelThumbnail_2;
	public Obj_CharThumbnail		mFuelThumbnail_3;
	public Obj_CharThumbnail		mFuelThumbnail_4;
	public Obj_CharThumbnail		mFuelThumbnail_5;

	public MultiLanguageLabel		mlb_BaseHeroName;
	public MultiLanguageLabel		mlb_BaseHeroHP;
	public MultiLanguageLabel		mlb_BaseHeroAttackPower;
	public MultiLanguageLabel		mlb_BaseHeroHealPower;
	public GaugeBar			mBaseHeroEXPGaugeBar;
	public MultiLanguageLabel		mlb_BaseHeroLevel;
	public MultiLanguageLabel		mlb_BaseHeroLevel_max;
	public MultiLanguageLabel		mlb_NeedMoney;
	public GameObject			mimg_LevelupUsingTwinkleAni;
	public MultiLanguageLabel		mlb_SuccessMsg;
	public MultiLanguageLabel		mlb_PlusEXP;
	public GameObject			mimg_plusEXP;
	/// <summary>
	/// Base hero level before the server update, kept because the inventory hero is replaced in
	/// Receive_LevelUp.
	/// </summary>
	int				mCopyHeroStartLevel;
	int				mCopyHeroTargetLevel;
	/// <summary>
	/// Per-level EXP amounts between the start and target level; mLevelUpEXPIndex walks it one
	/// entry per animated level.
	/// </summary>
	ArrayList			mLevelUpEXPList;
	int				mLevelUpEXPIndex = 0;
	/// <summary>
	/// Inventory copy of the hero after the server update; supplies the final gauge value and stats
	/// at the end of the animation.
	/// </summary>
	HeroClass			mCopy_ResultHero = null;
	/// <summary>
	/// Server success code: "N" gives the basic font effect, "B" and "C" also show a coloured
	/// message.
	/// </summary>
	string				mSuccessMode = string.Empty;
	/// <summary>
	/// Animation progress marker; Click_AniPanel acts only once it reaches 100, which marks the end
	/// of the level-up animation.
	/// </summary>
	int				mLevelUpAni_Step = 0;
	UIAtlas				mBaseHeroAtlas = null;
	/// <summary>
	/// List handed over by the hero-list page, kept until RecvAtlas2 runs after the atlas reload.
	/// </summary>
	ArrayList recvHeroList = new ArrayList();
	
	/// <summary>
	/// True while a scene slide tween runs; ChangePage does nothing while it is set.
	/// </summary>
	public bool				mIsAni = false;
	/// <summary>
	/// Turned on for the whole level-up animation to block input, and off again when step 100 is
	/// reached.
	/// </summary>
	public GameObject			mObj_Ani_ShieldCollider;
	GameObject			mObj_FontAniEffect;
	GameObject			mObj_LevelUpAni = null;

	ArrayList			mEvolveDeleteAni_list;
	tk2dAnimatedSprite		mObj_EvolveCometAni_1;
	tk2dAnimatedSprite		mObj_EvolveCometAni_2;
	tk2dAnimatedSprite		mObj_EvolveCometAni_3;
	tk2dAnimatedSprite		mObj_EvolveCometAni_4;
	tk2dAnimatedSprite		mObj_EvolveCometAni_5;
	GameObject			mObj_WhitePlane;
	tk2dAnimatedSprite		mObj_FireworkAni;
	public GameObject			mObj_FullsizeImg_parent;

	/// <summary>
	/// Set while the level-up request is in flight; every click handler returns early while it is
	/// true, so the request cannot be sent twice.
	/// </summary>
	bool				misServerCall;

	/// <summary>
	/// Destination read by ChangePage once the slide-out animation has finished.
	/// </summary>
	string				mMenuName = string.Empty;

	/// <summary>
	/// Set only by StartTestEffect; forces five effects and stops before any gauge stepping.
	/// </summary>
	bool				mis_EffectTest = false;
	
	

	private static Page_Levelup			s_instance = null;
	/// <summary>
	/// Finds the component in the scene on first use and caches it; if none exists it logs and
	/// returns null, and the next call searches again.
	/// </summary>
	public static Page_Levelup instance
	{
		get
		{
			if( null == s_instance ) 
			{
	            s_instance = FindObjectOfType(typeof(Page_Levelup)) as Page_Levelup;
				if( null == s_instance )
				{
	                Debug.Log("Fail to get ServerManager Manager Instance");
				}
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The lists are created here because callbacks and ResetInfo use them without null checks.
	/// </summary>
	void Awake()
	{
		mSelectFuelList = new ArrayList();
		mLevelUpEXPList = new ArrayList();

		mEvolveDeleteAni_list = new ArrayList();
	}

	/// <summary>
	/// All five fuel slots send the same message, so clicking any slot reopens the full fuel
	/// selection rather than editing one slot.
	/// </summary>
	void Start()
	{
		mBaseHeroThumbnail.SetSendMessageFunction(gameObject, "ClickBaseHeroThumbnail");
		mBaseHeroThumbnail.SetSelectable(true);

		mFuelThumbnail_1.SetSendMessageFunction(gameObject, "ClickFuelThumbnail");
		mFuelThumbnail_1.SetSelectable(true);
		mFuelThumbnail_2.SetSendMessageFunction(gameObject, "ClickFuelThumbnail");
		mFuelThumbnail_2.SetSelectable(true);
		mFuelThumbnail_3.SetSendMessageFunction(gameObject, "ClickFuelThumbnail");
		mFuelThumbnail_3.SetSelectable(true);
		mFuelThumbnail_4.SetSendMessageFunction(gameObject, "ClickFuelThumbnail");
		mFuelThumbnail_4.SetSelectable(true);
		mFuelThumbnail_5.SetSendMessageFunction(gameObject, "ClickFuelThumbnail");
		mFuelThumbnail_5.SetSelectable(true);
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Returns the screen to an empty state: labels keep only their prefixes, the gauge gets max
	/// 100 and value 0, and the animation step goes back to 0.
	/// </summary>
	public void ResetInfo()
	{
		mSelectBaseHero = null;
		if( mSelectFuelList.Count > 0 )
			mSelectFuelList.Clear();
		mBaseHeroThumbnail.SettingHeroInfo(null);
		mFuelThumbnail_1.SettingHeroInfo(null);
		mFuelThumbnail_1.ShowClickText();
		mFuelThumbnail_2.SettingHeroInfo(null);
		mFuelThumbnail_2.ShowClickText();
		mFuelThumbnail_3.SettingHeroInfo(null);
		mFuelThumbnail_3.ShowClickText();
		mFuelThumbnail_4.SettingHeroInfo(null);
		mFuelThumbnail_4.ShowClickText();
		mFuelThumbnail_5.SettingHeroInfo(null);
		mFuelThumbnail_5.ShowClickText();

		mlb_BaseHeroName.SetText_String(string.Empty);
		mlb_BaseHeroHP.SetText_String(CMData.instance.GetText(91013) + ":");
		mlb_BaseHeroAttackPower.SetText_String(CMData.instance.GetText(91012) + ":");
		mlb_BaseHeroHealPower.SetText_String(CMData.instance.GetText(91014) + ":");
		mlb_BaseHeroLevel.SetText_String("Lv ");
		mlb_BaseHeroLevel_max.SetText_String(CMData.instance.GetText(90011) + ":");
		mlb_NeedMoney.SetText_String(CMData.instance.GetText(90040) + ":");
		mBaseHeroEXPGaugeBar.SettingGaugeInfo(100, string.Empty, false, null, string.Empty);
		mBaseHeroEXPGaugeBar.SetNowGaugeValue(0);
		mLevelUpAni_Step = 0;
	}

	/// <summary>
	/// Clears only the fuel side and shows a cost of 0, leaving the base hero untouched.
	/// </summary>
	public void ResultFuelList()
	{
		mSelectFuelList.Clear();
		mFuelThumbnail_1.SettingHeroInfo(null);
		mFuelThumbnail_1.ShowClickText();
		mFuelThumbnail_2.SettingHeroInfo(null);
		mFuelThumbnail_2.ShowClickText();
		mFuelThumbnail_3.SettingHeroInfo(null);
		mFuelThumbnail_3.ShowClickText();
		mFuelThumbnail_4.SettingHeroInfo(null);
		mFuelThumbnail_4.ShowClickText();
		mFuelThumbnail_5.SettingHeroInfo(null);
		mFuelThumbnail_5.ShowClickText();
		mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
		mlb_NeedMoney.SetText_String(CMData.instance.GetText(90040) + ":" + 0);
	}

	/// <summary>
	/// Atlas-load callback requested by Receive_BaseHero; the old full-size image is destroyed
	/// first so that a new one never stacks on top of it.
	/// </summary>
	void RecvAtlas()
	{
		if( mimg_BaseHeroFullSize != null )
		{
			Destroy( mimg_BaseHeroFullSize.gameObject );
			mimg_BaseHeroFullSize = null;
		}

		// The atlas is loaded only when a base hero is set; otherwise mBaseHeroAtlas keeps
		// whatever value it already had.
		if (mSelectBaseHero != null) {
			mBaseHeroAtlas = GameManager.instance.LoadAtlas (mSelectBaseHero.m_sAtlasName);
		}
		if( mBaseHeroAtlas != null )
		{
			mimg_BaseHeroFullSize = (UISprite)Instantiate(prefab_BaseHeroFullSize);
			mimg_BaseHeroFullSize.transform.parent = mObj_FullsizeImg_parent.transform;
			mimg_BaseHeroFullSize.transform.localPosition = new Vector3(-3.5f, 185, 0);
			mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
			mimg_BaseHeroFullSize.spriteName = mSelectBaseHero.m_sHeroID;
			mimg_BaseHeroFullSize.MakePixelPerfect();
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(true);
		}
		else
		{
			Debug.Log("LevelUp Atlas Load Error : " + mSelectBaseHero.m_sAtlasName);
		}
	}

	/// <summary>
	/// Callback from the hero-list page with the chosen base hero; a null hero leaves the screen
	/// unchanged.
	/// </summary>
	void Receive_BaseHero(HeroClass hero)
	{
		if (hero != null) {
			// Stored as a copy, so the animation can raise its level without touching inventory
			// data.
			mSelectBaseHero = (HeroClass)hero.Copy ();
			mBaseHeroThumbnail.SettingHeroInfo (mSelectBaseHero);
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively (false);

			mlb_BaseHeroName.SetText_String (CMData.instance.GetText (mSelectBaseHero.m_nHeroNameSQ));
			mlb_BaseHeroHP.SetText_String (CMData.instance.GetText (91013) + ":" + mSelectBaseHero.GetHeroHP ());
			mlb_BaseHeroAttackPower.SetText_String (CMData.instance.GetText (91012) + ":" + mSelectBaseHero.GetHeroATK ());
			mlb_BaseHeroHealPower.SetText_String (CMData.instance.GetText (91014) + ":" + mSelectBaseHero.GetHeroREC ());
			mlb_BaseHeroLevel.SetText_String ("Lv " + hero.m_nLV);
			mlb_BaseHeroLevel_max.SetText_String (CMData.instance.GetText (90011) + ":" + hero.m_nMaxLV);

			// The full-size image is built later in RecvAtlas, once the asset bundle has delivered
			// the atlas.
			DownLoadAssetBudle.instance.ResourceLoadAtlas (hero.m_sAtlasName, gameObject, "RecvAtlas");

			// Fuel chosen for a previous base hero no longer applies, so it is dropped.
			ResultFuelList ();

			// With the same start and end level, list[0] is the EXP needed for the current level.
			ArrayList list = InventoryManager.instance.GetLevelUpEXPList (mSelectBaseHero.m_sLvUpTypeNo, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nLV);
			Debug.Log ("Level type : " + mSelectBaseHero.m_sLvUpTypeNo + ", now level : " + mSelectBaseHero.m_nLV);
			mBaseHeroEXPGaugeBar.SettingGaugeInfo ((int)list [0], "/", false, null, string.Empty);
			mBaseHeroEXPGaugeBar.SetNowGaugeValue (0);
			// Progress inside the level is need − (max − current); for example need 500, m_nMaxExp
			// 1200 and m_nCurrentExp 900 leave 300 missing, so the gauge shows 200 of 500. The
			// gauge is set to 0 first, so this value is applied from an empty gauge.
			mBaseHeroEXPGaugeBar.SetNowGaugeValue ((int)list [0] - (mSelectBaseHero.m_nMaxExp - mSelectBaseHero.m_nCurrentExp));
			Debug.Log ("MaxEXP : " + mSelectBaseHero.m_nMaxExp + ", NowEXP : " + mSelectBaseHero.m_nCurrentExp + ", currrent : " + ((int)list [0] - (mSelectBaseHero.m_nMaxExp - mSelectBaseHero.m_nCurrentExp)));

			mlb_SuccessMsg.gameObject.SetActiveRecursively (false);
			mlb_PlusEXP.gameObject.SetActiveRecursively (false);
			mimg_plusEXP.SetActiveRecursively (false);
		}
	}

	/// <summary>
	/// Atlas callback requested by CallFunctionFromHeroList. It rebuilds the full-size image and
	/// then turns recvHeroList into the fuel selection, the gauge preview and the cost.
	/// </summary>
	public void RecvAtlas2()
	{
		if( mimg_BaseHeroFullSize != null )
		{
			Destroy( mimg_BaseHeroFullSize.gameObject );
			mimg_BaseHeroFullSize = null;
		}

		mBaseHeroAtlas = GameManager.instance.LoadAtlas(mSelectBaseHero.m_sAtlasName);
		Debug.Log (mSelectBaseHero.m_sAtlasName);
		if( mBaseHeroAtlas != null )
		{
			mimg_BaseHeroFullSize = (UISprite)Instantiate(prefab_BaseHeroFullSize);
			mimg_BaseHeroFullSize.transform.parent = mObj_FullsizeImg_parent.transform;
			mimg_BaseHeroFullSize.transform.localPosition = new Vector3(-3.5f, 185, 0);
			mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
			mimg_BaseHeroFullSize.spriteName = mSelectBaseHero.m_sHeroID;
			mimg_BaseHeroFullSize.MakePixelPerfect();
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(true);
			Debug.Log (mSelectBaseHero.m_sAtlasName);
		}
		else
		{
			Debug.Log("LevelUp Atlas Load Error : " + mSelectBaseHero.m_sAtlasName);
		}

		GameManager.instance.WriteLog ("*** *** select fuel list");
		GameManager.instance.WriteLog ("recvHeroList.Count : " + recvHeroList.Count);
		for (int i = 0; i < recvHeroList.Count; i++) {
			GameManager.instance.WriteLog ("i : " + i + ", mhro_sq : " + ((HeroClass)recvHeroList [i]).m_nMyHeroSQ);
		}

		int plus_exp = 0;
		mSelectFuelList.Clear();
		// EXP gained is the sum over fuels of mix EXP × level; for example fuels with (100, lv 3)
		// and (50, lv 1) give 300 + 50 = 350.
		for (int i = 0; i < recvHeroList.Count; i++) {
			mSelectFuelList.Add ((HeroClass)((HeroClass)recvHeroList [i]).Copy ());
			plus_exp += ((HeroClass)recvHeroList [i]).m_nLvUpMixExp * ((HeroClass)recvHeroList [i]).m_nLV;
		}

		mlb_PlusEXP.gameObject.SetActiveRecursively (true);
		mlb_PlusEXP.SetText_String (CMFunction.UsrNumericCheck(plus_exp.ToString ()));
		mimg_plusEXP.SetActiveRecursively (true);

		GameManager.instance.WriteLog ("*** *** select fuel list 2");
		GameManager.instance.WriteLog ("mSelectFuelList.Count : " + mSelectFuelList.Count);

		// Slot n shows recvHeroList[n−1] only when the list has more than n−1 entries; otherwise
		// the slot goes back to its click prompt.
		if (mSelectFuelList.Count > 0) {
			mFuelThumbnail_1.SettingHeroInfo ((HeroClass)recvHeroList [0]);
			mFuelThumbnail_1.SetOptionContentsDisable ();
			mFuelThumbnail_1.lb_InfoTxt.gameObject.SetActiveRecursively (false);
		} else {
			mFuelThumbnail_1.SettingHeroInfo (null);
			mFuelThumbnail_1.ShowClickText ();
		}

		if (mSelectFuelList.Count > 1) {
			mFuelThumbnail_2.SettingHeroInfo ((HeroClass)recvHeroList [1]);
			mFuelThumbnail_2.SetOptionContentsDisable ();
			mFuelThumbnail_2.lb_InfoTxt.gameObject.SetActiveRecursively (false);
		} else {
			mFuelThumbnail_2.SettingHeroInfo (null);
			mFuelThumbnail_2.ShowClickText ();
		}

		if (mSelectFuelList.Count > 2) {
			mFuelThumbnail_3.SettingHeroInfo ((HeroClass)recvHeroList [2]);
			mFuelThumbnail_3.SetOptionContentsDisable ();
			mFuelThumbnail_3.lb_InfoTxt.gameObject.SetActiveRecursively (false);
		} else {
			mFuelThumbnail_3.SettingHeroInfo (null);
			mFuelThumbnail_3.ShowClickText ();
		}

		if (mSelectFuelList.Count > 3) {
			mFuelThumbnail_4.SettingHeroInfo ((HeroClass)recvHeroList [3]);
			mFuelThumbnail_4.SetOptionContentsDisable ();
			mFuelThumbnail_4.lb_InfoTxt.gameObject.SetActiveRecursively (false);
		} else {
			mFuelThumbnail_4.SettingHeroInfo (null);
			mFuelThumbnail_4.ShowClickText ();
		}

		if (mSelectFuelList.Count > 4) {
			mFuelThumbnail_5.SettingHeroInfo ((HeroClass)recvHeroList [4]);
			mFuelThumbnail_5.SetOptionContentsDisable ();
			mFuelThumbnail_5.lb_InfoTxt.gameObject.SetActiveRecursively (false);
		} else {
			mFuelThumbnail_5.SettingHeroInfo (null);
			mFuelThumbnail_5.ShowClickText ();
		}

		Debug.Log ("CallFunctionFromHeroList -> mSelectFuelList.count : " + mSelectFuelList.Count);
		if( mSelectBaseHero != null )
		{
			if( mSelectFuelList.Count > 0 )
			{
				// Reserve value is the preview of the gauge after feeding, capped at the maximum:
				// now 200, max 500, plus 350 would be 550, so it shows 500.
				int nowexp = mBaseHeroEXPGaugeBar.GetNowValue();
				int maxexp = mBaseHeroEXPGaugeBar.GetMaxValue();
				if (nowexp + plus_exp > maxexp) {
					mBaseHeroEXPGaugeBar.SetReserveGaugeValue (maxexp);	
				} else {
					mBaseHeroEXPGaugeBar.SetReserveGaugeValue (nowexp + plus_exp);		
				}

				// Cost is base level × mix cost × fuel count; for example level 10, mix cost 20
				// and 3 fuels cost 600 gold. The twinkle is shown only when current gold covers
				// it.
				mlb_NeedMoney.SetText_String(CMData.instance.GetText(90040) + ":" + CMFunction.UsrNumericCheck((mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count).ToString()));
				if( CMData.instance.mPlayerInfo.m_nCurrentGold >= mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count)
					mimg_LevelupUsingTwinkleAni.SetActiveRecursively(true);
				else
					mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
			}
			else
			{
				mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
				mlb_NeedMoney.SetText_String(CMData.instance.GetText(90040) + ":");
			}
		}
		else
		{
			Debug.Log("Error Have not Base Hero");
			mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
			mBaseHeroEXPGaugeBar.SetReserveGaugeValue(0);
		}
	}

	/// <summary>
	/// Stores the list from the hero-list page and reloads the atlas; all processing happens in
	/// RecvAtlas2 once the atlas arrives.
	/// </summary>
	void CallFunctionFromHeroList(ArrayList herolist)
	{
		recvHeroList = herolist;
		Debug.Log (recvHeroList.Count.ToString () + " == " + herolist.Count.ToString ());
		// Reads mSelectBaseHero without a null check, so a base hero must already be chosen when
		// fuel is picked.
		DownLoadAssetBudle.instance.ResourceLoadAtlas(mSelectBaseHero.m_sAtlasName, gameObject, "RecvAtlas2");
	}

	void CallThumbnail_MouseDown()
	{

	}

	void CallThumbnail_MouseUp()
	{
	}

	/// <summary>
	/// These handlers give popups a message target; the ok and cancel handlers do nothing here.
	/// </summary>
	void ClickOk_FromPopup()
	{
	}

	void ClickRetry_FromPopup()
	{
		// Retry sends the level-up request again with the current selection.
		CallServer_LevelUp();
	}

	void ClickCancel_FromPopup()
	{
	}

	/// <summary>
	/// Goes back to base-hero selection; the page switch happens in ChangePage after the slide-out
	/// finishes.
	/// </summary>
	void ClickBack()
	{
		if( misServerCall == true )
			return;

		SoundManager.instance.PlaySound("ButtonBack", false);
		
		SetMenu("herobox_selectbasehero");
		StartSceneOutAni();
	}

	/// <summary>
	/// Picking a new base hero clears fuel, because fuel is validated and priced against the base
	/// hero.
	/// </summary>
	void ClickBaseHeroThumbnail()
	{
		if( misServerCall == true )
			return;

		mSelectFuelList.Clear();
		mFuelThumbnail_1.SettingHeroInfo(null);
		mFuelThumbnail_1.ShowClickText();
		mFuelThumbnail_2.SettingHeroInfo(null);
		mFuelThumbnail_2.ShowClickText();
		mFuelThumbnail_3.SettingHeroInfo(null);
		mFuelThumbnail_3.ShowClickText();
		mFuelThumbnail_4.SettingHeroInfo(null);
		mFuelThumbnail_4.ShowClickText();
		mFuelThumbnail_5.SettingHeroInfo(null);
		mFuelThumbnail_5.ShowClickText();

		SetMenu("herobox_selectbasehero");
		StartSceneOutAni();
	}

	/// <summary>
	/// Clears the current fuel before reopening selection, so the hero-list page always returns a
	/// complete new list.
	/// </summary>
	void ClickFuelThumbnail()
	{
		if( misServerCall == true )
			return;

		long sq = 0;
		if( mSelectBaseHero != null )
			sq = mSelectBaseHero.m_nMyHeroSQ;

		mSelectFuelList.Clear();
		mFuelThumbnail_1.SettingHeroInfo(null);
		mFuelThumbnail_1.ShowClickText();
		mFuelThumbnail_2.SettingHeroInfo(null);
		mFuelThumbnail_2.ShowClickText();
		mFuelThumbnail_3.SettingHeroInfo(null);
		mFuelThumbnail_3.ShowClickText();
		mFuelThumbnail_4.SettingHeroInfo(null);
		mFuelThumbnail_4.ShowClickText();
		mFuelThumbnail_5.SettingHeroInfo(null);
		mFuelThumbnail_5.ShowClickText();

		SetMenu("herobox_selectfuel");
		StartSceneOutAni();
	}
	
	/// <summary>
	/// Checks run in this order: base hero and at least one fuel present, base level below max
	/// level, enough gold. Each failed check shows its own warning popup.
	/// </summary>
	void ClickLevelupStart()
	{
		if( misServerCall == true )
			return;

		if( mSelectBaseHero != null && mSelectFuelList.Count > 0 )
		{
			if( mSelectBaseHero.m_nLV < mSelectBaseHero.m_nMaxLV )
			{
				SoundManager.instance.PlaySound("ClickNormal", false);
				// Same cost formula as the preview in RecvAtlas2.
				int cost = mSelectBaseHero.m_nLV * mSelectBaseHero.m_nLvUpMixCost * mSelectFuelList.Count;
				if (cost <= CMData.instance.GetPlayerCurrGold ()) {
					// A middle login runs first, and its callback then sends the level-up request.
					CallServer_MiddleLogin ();
				} else {
					string tstr = CMData.instance.GetText (92124);
					tstr += "\n";
					// The shortage shown is cost minus gold; cost 600 with 450 gold shows 150.
					tstr = tstr	+ "(" + CMData.instance.GetText (92216) + ":" + CMFunction.UsrNumericCheck ((cost - CMData.instance.GetPlayerCurrGold ()).ToString ()) + ")";
					mObj_WarningPopup_Ok.ShowPopup(tstr, gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
				}
			}
			else
			{
				SoundManager.instance.PlaySound("ButtonWarning", false);
				mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92127), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
			}
		}
		else
		{
			SoundManager.instance.PlaySound("ButtonWarning", false);
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92126), gameObject, string.Empty, string.Empty, "ClickOk_FromPopup", string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Only step 100 reacts, sliding the page out toward whatever destination mMenuName last held.
	/// </summary>
	public void Click_AniPanel()
	{
		Debug.Log ("mLevelUpAni_Step : " + mLevelUpAni_Step);
		if (mLevelUpAni_Step == 2) {
		}
		if (mLevelUpAni_Step == 5) {
		}
		if( mLevelUpAni_Step == 100 )
			StartSceneOutAni();
	}

	/// <summary>
	/// The standby overlay stays up from the login request until Receive_MiddleLogin hides it.
	/// </summary>
	void CallServer_MiddleLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_MiddleLogin(gameObject, "Receive_MiddleLogin");
	}
	void Receive_MiddleLogin()
	{
		Page_StandBy.instance.Hide();
		CallServer_LevelUp ();
	}

	/// <summary>
	/// Guarded by misServerCall; it is cleared only in Receive_LevelUp.
	/// </summary>
	void CallServer_LevelUp()
	{
		if( misServerCall == true )
			return;

		misServerCall = true;
		// Up to five fuel ids are sent; empty slots are sent as 0.
		long fuelmsq1 = 0;
		if( mSelectFuelList.Count > 0 )
			fuelmsq1 = ((HeroClass)mSelectFuelList[0]).m_nMyHeroSQ;
		long fuelmsq2 = 0;
		if( mSelectFuelList.Count > 1 )
			fuelmsq2 = ((HeroClass)mSelectFuelList[1]).m_nMyHeroSQ;
		long fuelmsq3 = 0;
		if( mSelectFuelList.Count > 2 )
			fuelmsq3 = ((HeroClass)mSelectFuelList[2]).m_nMyHeroSQ;
		long fuelmsq4 = 0;
		if( mSelectFuelList.Count > 3 )
			fuelmsq4 = ((HeroClass)mSelectFuelList[3]).m_nMyHeroSQ;
		long fuelmsq5 = 0;
		if( mSelectFuelList.Count > 4 )
			fuelmsq5 = ((HeroClass)mSelectFuelList[4]).m_nMyHeroSQ;

		GameManager.instance.WriteLog ("*** server call -> LevelUp");
		GameManager.instance.WriteLog ("mSelectFuelList.Count : " + mSelectFuelList.Count);
		GameManager.instance.WriteLog ("mfuelmsq1 : " + fuelmsq1);
		GameManager.instance.WriteLog ("mfuelmsq2 : " + fuelmsq2);
		GameManager.instance.WriteLog ("mfuelmsq3 : " + fuelmsq3);
		GameManager.instance.WriteLog ("mfuelmsq4 : " + fuelmsq4);
		GameManager.instance.WriteLog ("mfuelmsq5 : " + fuelmsq5);
		GameManager.instance.WriteLog ("*** server call -> LevelUp -- end -- ");

		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_HeroLevelUp(mSelectBaseHero.m_nMyHeroSQ, fuelmsq1, fuelmsq2, fuelmsq3, fuelmsq4, fuelmsq5, gameObject, "Receive_LevelUp");
	}

	/// <summary>
	/// Handles the level-up response. "1" is success, "0" triggers a re-login, "-201" shows the
	/// server-check popup, and other codes show the server's err text. An empty response offers a
	/// popup whose button calls CallServer_ReLevelup.
	/// </summary>
	void Receive_LevelUp(string result)
	{
		// Cleared before any branch runs, so input is unlocked whatever the outcome.
		misServerCall = false;
		Page_StandBy.instance.Hide();
		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			if( jsonData["result"].ToString() == "1" )
			{
				mimg_LevelupUsingTwinkleAni.SetActiveRecursively(false);
				// Captured before InventoryManager applies the result, because the animation
				// starts from the old level.
				mCopyHeroStartLevel = mSelectBaseHero.m_nLV;
				mCopyHeroTargetLevel = CMFunction.GetJsonStringToInt(jsonData["rhero_data"]["curr_lv"].ToString().Trim());

				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt(jsonData["rmem_data"]["mem_gold"].ToString().Trim()));

				// Fuel ids are read here because mSelectFuelList is still filled; it is cleared
				// later in ThumbnailDeleteAniEnd, after its count has set the number of effects.
				long fmsq1 = 0;
				if (mSelectFuelList.Count > 0)
					fmsq1 = ((HeroClass)mSelectFuelList [0]).m_nMyHeroSQ;
				long fmsq2 = 0;
				if (mSelectFuelList.Count > 1)
					fmsq2 = ((HeroClass)mSelectFuelList [1]).m_nMyHeroSQ;
				long fmsq3 = 0;
				if (mSelectFuelList.Count > 2)
					fmsq3 = ((HeroClass)mSelectFuelList [2]).m_nMyHeroSQ;
				long fmsq4 = 0;
				if (mSelectFuelList.Count > 3)
					fmsq4 = ((HeroClass)mSelectFuelList [3]).m_nMyHeroSQ;
				long fmsq5 = 0;
				if (mSelectFuelList.Count > 4)
					fmsq5 = ((HeroClass)mSelectFuelList [4]).m_nMyHeroSQ;

				InventoryManager.instance.HeroLevelUp(result, mSelectBaseHero.m_nMyHeroSQ, fmsq1, fmsq2, fmsq3, fmsq4, fmsq5);

				// Copy of the updated inventory hero, holding the final level, EXP and stats for
				// the end of the gauge loop.
				mCopy_ResultHero = (HeroClass)InventoryManager.instance.GetHero_one(mSelectBaseHero.m_nMyHeroSQ).Copy();

				// EXP amounts from the old level to the new one; the index restarts at 0 for the
				// gauge loop.
				mLevelUpEXPList = InventoryManager.instance.GetLevelUpEXPList(mSelectBaseHero.m_sLvUpTypeNo, mCopyHeroStartLevel, mCopyHeroTargetLevel);
				mLevelUpEXPIndex = 0;

				mSuccessMode = jsonData["rhero_data"]["success_cd"].ToString().Trim();

				mlb_NeedMoney.SetText_String(CMData.instance.GetText(90040) + ":");
				PageManager.instance.Refresh_MainBtnInfo();

				// The gold label and main buttons are already updated; from here the display
				// catches up through the animation chain.
				LevelupAniStart();
			}
			else if( jsonData["result"].ToString() == "0" )
			{
				CallServer_ReLogin();
			}
			else if( jsonData["result"].ToString() == "-11" || jsonData["result"].ToString() == string.Empty )
			{
				mObj_WarningPopup_Ok.ShowPopup(jsonData["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty);
			}
			else if( jsonData["result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop( jsonData["msg"].ToString().Trim() );
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup(jsonData["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty);
			}
		}
		else
		{
			// With no response body, the button resolves the request through SReCallProcess
			// instead of sending it again.
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// After the re-login only a generic message popup is shown; the level-up is not sent again.
	/// </summary>
	void CallServer_ReLogin()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ReLogin");
	}

	void Receive_ReLogin()
	{
		Page_StandBy.instance.Hide();
		mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty);
	}

	/// <summary>
	/// Asks the server for the outcome of the pending level-up of this base hero, in mode "L".
	/// </summary>
	void CallServer_ReLevelup()
	{
		Page_StandBy.instance.Show();
		Debug.Log("CallServer_ReLevelup -> Mode : 'L'");
		ServerManager.instance.SReCallProcess("L", mSelectBaseHero.m_nMyHeroSQ, gameObject, "Receive_ReLevelup");
	}

	/// <summary>
	/// Recovery path: on "1" it applies the stored result without any animation.
	/// </summary>
	void Receive_ReLevelup(string result)
	{
		Page_StandBy.instance.Hide();

		Debug.Log("Receive_ReLevelup -> result : " + result);

		if(result != string.Empty)
		{
			JsonData jsonData = JsonMapper.ToObject(result);
			if( jsonData["result"].ToString() == "1" )
			{
				ArrayList herosqlist = new ArrayList();
				if (mSelectFuelList.Count > 0)
					herosqlist.Add (((HeroClass)mSelectFuelList [0]).m_nMyHeroSQ);
				if (mSelectFuelList.Count > 1)
					herosqlist.Add (((HeroClass)mSelectFuelList [1]).m_nMyHeroSQ);
				if (mSelectFuelList.Count > 2)
					herosqlist.Add (((HeroClass)mSelectFuelList [2]).m_nMyHeroSQ);
				if (mSelectFuelList.Count > 3)
					herosqlist.Add (((HeroClass)mSelectFuelList [3]).m_nMyHeroSQ);
				if (mSelectFuelList.Count > 4)
					herosqlist.Add (((HeroClass)mSelectFuelList [4]).m_nMyHeroSQ);

				// The fuel heroes are removed from the local inventory by id, since the server has
				// already used them.
				InventoryManager.instance.InHeroDelete (herosqlist);
				mSelectFuelList.Clear ();

				// This response carries gold under mem_data, while the normal level-up response
				// uses rmem_data.
				CMData.instance.UpdateMember_intValue("MEM_GOLD", CMFunction.GetJsonStringToInt( jsonData["mem_data"]["mem_gold"].ToString().Trim() ) );
				InventoryManager.instance.UpdateHero(result);
				// Reloads the screen from the updated inventory hero, which also reloads its atlas
				// and resets the gauge.
				Receive_BaseHero(InventoryManager.instance.GetHero_one(mSelectBaseHero.m_nMyHeroSQ));

				mFuelThumbnail_1.SettingHeroInfo(null);
				mFuelThumbnail_1.ShowClickText();
				mFuelThumbnail_2.SettingHeroInfo(null);
				mFuelThumbnail_2.ShowClickText();
				mFuelThumbnail_3.SettingHeroInfo(null);
				mFuelThumbnail_3.ShowClickText();
				mFuelThumbnail_4.SettingHeroInfo(null);
				mFuelThumbnail_4.ShowClickText();
				mFuelThumbnail_5.SettingHeroInfo(null);
				mFuelThumbnail_5.ShowClickText();
				PageManager.instance.Refresh_MainBtnInfo();
			}
			else if( jsonData["result"].ToString() == "-11" || jsonData["result"].ToString() == string.Empty )
			{
				mObj_WarningPopup_Ok.ShowPopup(jsonData["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty);
			}
			else if( jsonData["result"].ToString() == "-201" )
			{
				ServerCheckPop.instance.ShowPop( jsonData["msg"].ToString().Trim() );
			}
			else
			{
				mObj_WarningPopup_Ok.ShowPopup(jsonData["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickCancel_FromPopup", string.Empty, string.Empty);
			}
		}
		else
		{
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_ReLevelup", string.Empty, string.Empty);
		}
	}
#region 매직 오픈

	/// <summary>
	/// Runs the level-up animation with five fixed effects and no server data.
	/// </summary>
	void StartTestEffect()
	{
		mis_EffectTest = true;
		LevelupAniStart ();
	}

	/// <summary>
	/// Starts a timed chain: ThumbnailDeleteAniEnd after 0.4s, ThumbnailCometAniEnd after 0.2s,
	/// FireworkAniEnd after 0.7s, LevelupAniEnd after 1.5s and LevelupFontAniEnd after 1.2s. About
	/// 4.0s pass before the gauge loop begins.
	/// </summary>
	void LevelupAniStart()
	{
		// Holds voice playback until the animation reaches step 100.
		VoiceManager.instance.m_bWaitVoice = true;

		mObj_Ani_ShieldCollider.SetActiveRecursively(true);

		mimg_plusEXP.SetActiveRecursively (false);
		mlb_PlusEXP.gameObject.SetActiveRecursively (false);

		int count = 0;
		if (mis_EffectTest == true)
			count = 5;
		else
			count = mSelectFuelList.Count;

		for (int i = 0; i < count; i++) {
			GameObject obj = (GameObject)Instantiate (Resources.Load ("levelup_A01", typeof (GameObject)));
			// One effect per fuel slot, 135 units apart: i = 0..4 gives x = −270, −135, 0, 135,
			// 270.
			obj.transform.localPosition = new Vector3 (-270 + (i * 135), -370, -50);
			mEvolveDeleteAni_list.Add (obj);
		}

		SoundManager.instance.PlaySound("Chr_buildup", false);

		StartCoroutine (ThumbnailDeleteAniEnd (0.4f));
	}

	IEnumerator ThumbnailDeleteAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("ThumbnailDeleteAniEnd");

		// First-stage effects are removed together after their delay.
		for (int i = 0; i < mEvolveDeleteAni_list.Count; i++) {
			Destroy ((GameObject)mEvolveDeleteAni_list [i]);
		}
		mEvolveDeleteAni_list.Clear ();

		if (mis_EffectTest == true) {
			mObj_EvolveCometAni_1 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B01", typeof(tk2dAnimatedSprite)));
			mObj_EvolveCometAni_2 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B02", typeof(tk2dAnimatedSprite)));
			mObj_EvolveCometAni_3 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B03", typeof(tk2dAnimatedSprite)));
			mObj_EvolveCometAni_4 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B04", typeof(tk2dAnimatedSprite)));
			mObj_EvolveCometAni_5 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B05", typeof(tk2dAnimatedSprite)));	
		} else {
			// One comet per filled fuel slot, created in slot order.
			if (mSelectFuelList.Count > 0)
				mObj_EvolveCometAni_1 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B01", typeof(tk2dAnimatedSprite)));
			if (mSelectFuelList.Count > 1)
				mObj_EvolveCometAni_2 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B02", typeof(tk2dAnimatedSprite)));
			if (mSelectFuelList.Count > 2)
				mObj_EvolveCometAni_3 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B03", typeof(tk2dAnimatedSprite)));
			if (mSelectFuelList.Count > 3)
				mObj_EvolveCometAni_4 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B04", typeof(tk2dAnimatedSprite)));
			if (mSelectFuelList.Count > 4)
				mObj_EvolveCometAni_5 = (tk2dAnimatedSprite)Instantiate(Resources.Load("levelup_B05", typeof(tk2dAnimatedSprite)));	
		}

		mFuelThumbnail_1.SettingHeroInfo(null);
		mFuelThumbnail_1.SetUnKownAlpha(1);
		mFuelThumbnail_1.ShowClickText();
		mFuelThumbnail_2.SettingHeroInfo(null);
		mFuelThumbnail_2.SetUnKownAlpha(1);
		mFuelThumbnail_2.ShowClickText();
		mFuelThumbnail_3.SettingHeroInfo(null);
		mFuelThumbnail_3.SetUnKownAlpha(1);
		mFuelThumbnail_3.ShowClickText();
		mFuelThumbnail_4.SettingHeroInfo(null);
		mFuelThumbnail_4.SetUnKownAlpha(1);
		mFuelThumbnail_4.ShowClickText();
		mFuelThumbnail_5.SettingHeroInfo(null);
		mFuelThumbnail_5.SetUnKownAlpha(1);
		mFuelThumbnail_5.ShowClickText();

		// Cleared only now, because the count above needed the fuel list.
		mSelectFuelList.Clear();

		StartCoroutine (ThumbnailCometAniEnd (0.2f));
	}

	
	/// <summary>
	/// Removes the comets, then shows a white plane and an explosion effect at depth −50.
	/// </summary>
	IEnumerator ThumbnailCometAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("ThumbnailCometAniEnd");

		if( mObj_EvolveCometAni_1 != null )
			Destroy(mObj_EvolveCometAni_1.gameObject);
		if( mObj_EvolveCometAni_2 != null )
			Destroy(mObj_EvolveCometAni_2.gameObject);
		if( mObj_EvolveCometAni_3 != null )
			Destroy(mObj_EvolveCometAni_3.gameObject);
		if( mObj_EvolveCometAni_4 != null )
			Destroy(mObj_EvolveCometAni_4.gameObject);
		if( mObj_EvolveCometAni_5 != null )
			Destroy(mObj_EvolveCometAni_5.gameObject);

		mObj_WhitePlane = (GameObject)Instantiate(Resources.Load("W_Plane"));
		mObj_WhitePlane.transform.localPosition = new Vector3(0, 0, -50);

		GameObject newcharani = (GameObject)Instantiate (Resources.Load ("Evolve_NewCharExplosion", typeof(GameObject)));
		newcharani.gameObject.transform.localPosition = new Vector3 (0, 0, -50);
		// The explosion removes itself after 0.4s; the white plane stays until FireworkAniEnd.
		Destroy (newcharani, 0.4f);

		StartCoroutine (FireworkAniEnd (0.7f));
	}

	IEnumerator FireworkAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("FireworkAniEnd");
		
		Destroy (mObj_WhitePlane);
		
		SoundManager.instance.PlaySound("Chr_buildup2", false);

		// "N" uses the basic font effect, "B" the dae effect, and any other code the cho effect.
		if (mSuccessMode == "N")
			mObj_FontAniEffect = (GameObject)Instantiate (Resources.Load ("Levelup_Font_basic"));
		else if (mSuccessMode == "B")
			mObj_FontAniEffect = (GameObject)Instantiate (Resources.Load ("Levelup_Font_dae"));
		else
			mObj_FontAniEffect = (GameObject)Instantiate (Resources.Load ("Levelup_Font_cho"));

		StartCoroutine (LevelupAniEnd (1.5f));
	}

	IEnumerator LevelupAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("LevelupAniEnd");

		Destroy (mObj_FontAniEffect);

		// Only "B" (red) and "C" (purple) show a success message; every other code hides it.
		if (mSuccessMode == "B") {
			mlb_SuccessMsg.gameObject.SetActiveRecursively (true);
			mlb_SuccessMsg.SetText_String (CMData.instance.GetText (92224));
			mlb_SuccessMsg.SetColor_red ();
		} else if (mSuccessMode == "C") {
			mlb_SuccessMsg.gameObject.SetActiveRecursively (true);
			mlb_SuccessMsg.SetText_String (CMData.instance.GetText (92225));
			mlb_SuccessMsg.SetColor_purple ();
		} else {
			mlb_SuccessMsg.gameObject.SetActiveRecursively (false);
		}

		StartCoroutine (LevelupFontAniEnd (1.2f));
	}

	IEnumerator LevelupFontAniEnd(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("LevelupFontAniEnd");

		// Step 2 is set just before StartLevelPlusAni moves it on to 3 and then 4.
		mLevelUpAni_Step = 2;

		StartLevelPlusAni();
	}

	public void StartLevelPlusAni()
	{
		mLevelUpAni_Step = 3;
		
		// The level-up text is created hidden and shown once for each level the gauge passes.
		mObj_LevelUpAni = (GameObject)Instantiate (Resources.Load ("Levelup_Text"));
		mObj_LevelUpAni.transform.localPosition = new Vector3 (169.5055f, -148.4333f, -20);
		mObj_LevelUpAni.SetActiveRecursively (false);

		ShowBaseHeroEXPUpAni ();
	}

	/// <summary>
	/// One pass of the gauge loop. Every index except the last fills the gauge to its full value;
	/// the gauge then calls EndGaugeAni, which shows the level text and, after 1s, raises the level
	/// and calls this method again. With a three-entry list, indexes 0 and 1 each add a level and
	/// index 2 shows the remaining progress.
	/// </summary>
	void ShowBaseHeroEXPUpAni()
	{
		mLevelUpAni_Step = 4;

		Debug.Log ("mLevelUpEXPIndex : "+mLevelUpEXPIndex);

		// In test mode only the level text is shown, and the loop does not continue.
		if (mis_EffectTest == true) {
			mObj_LevelUpAni.SetActiveRecursively (true);
			return;
		}
		
		mlb_BaseHeroLevel.SetText_String("Lv " + mSelectBaseHero.m_nLV);
		// EndGaugeAni is the gauge's completion message for this pass.
		mBaseHeroEXPGaugeBar.SettingGaugeInfo ((int)mLevelUpEXPList [mLevelUpEXPIndex], "/", false, gameObject, "EndGaugeAni");

		if( mLevelUpEXPIndex == mLevelUpEXPList.Count-1 )
		{
			// At the last index the gauge shows the result hero's progress within its level, using
			// the same need − (max − current) rule as Receive_BaseHero.
			if( mSelectBaseHero.m_nLV < mSelectBaseHero.m_nMaxLV )
			{
				mBaseHeroEXPGaugeBar.SetNowGaugeValue (0);
				mBaseHeroEXPGaugeBar.SetNowGaugeValue ((int)mLevelUpEXPList [mLevelUpEXPIndex] - (mCopy_ResultHero.m_nMaxExp - mCopy_ResultHero.m_nCurrentExp));
			}
			else
			{
				// At max level there is no progress to show, so the animation finishes here
				// instead of in EndGaugeAni.
				mLevelUpAni_Step = 100;
				VoiceManager.instance.m_bWaitVoice = false;
				mObj_Ani_ShieldCollider.SetActiveRecursively(false);

				mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
				Destroy (mObj_LevelUpAni);
			}
			mBaseHeroThumbnail.SettingHeroInfo (mCopy_ResultHero);
			mBaseHeroThumbnail.SetOptionContentsDisable ();
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively (false);

			int abil = HeroAbilUp(mCopy_ResultHero.m_nDefaultMaxHP, mCopy_ResultHero.m_nDefaultHP, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV);
			mlb_BaseHeroHP.SetText_String(CMData.instance.GetText(91013) + ":" + abil);
			abil = HeroAbilUp(mCopy_ResultHero.m_nDefaultMaxATK, mCopy_ResultHero.m_nDefaultATK, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV);
			mlb_BaseHeroAttackPower.SetText_String(CMData.instance.GetText(91012) + ":" + abil);
			abil = HeroAbilUp(mCopy_ResultHero.m_nDefaultMaxRecup, mCopy_ResultHero.m_nDefaultRecup, mCopy_ResultHero.m_nLV, mCopy_ResultHero.m_nMaxLV);
			mlb_BaseHeroHealPower.SetText_String(CMData.instance.GetText(91014) + ":" + abil);
		}
		else
		{
			// Later passes reset the gauge to 0 first, so each level fills from empty.
			if( mLevelUpEXPIndex > 0 )
				mBaseHeroEXPGaugeBar.SetNowGaugeValue (0);

			mBaseHeroEXPGaugeBar.SetNowGaugeValue ((int)mLevelUpEXPList [mLevelUpEXPIndex]);
			
			mBaseHeroThumbnail.SettingHeroInfo (mSelectBaseHero);
			mBaseHeroThumbnail.SetOptionContentsDisable ();
			mBaseHeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively (false);

			int abil = HeroAbilUp(mSelectBaseHero.m_nDefaultMaxHP, mSelectBaseHero.m_nDefaultHP, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV);
			mlb_BaseHeroHP.SetText_String(CMData.instance.GetText(91013) + ":" + abil);
			abil = HeroAbilUp(mSelectBaseHero.m_nDefaultMaxATK, mSelectBaseHero.m_nDefaultATK, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV);
			mlb_BaseHeroAttackPower.SetText_String(CMData.instance.GetText(91012) + ":" + abil);
			abil = HeroAbilUp(mSelectBaseHero.m_nDefaultMaxRecup, mSelectBaseHero.m_nDefaultRecup, mSelectBaseHero.m_nLV, mSelectBaseHero.m_nMaxLV);
			mlb_BaseHeroHealPower.SetText_String(CMData.instance.GetText(91014) + ":" + abil);
		}
	}

	/// <summary>
	/// Linear stat at a level: the base value at level 1, rising to the max value at max level,
	/// with integer division truncating. Base 100, max 1000, level 5 of 11 gives 100 + 900 × 4 / 10
	/// = 460. A max level below 2 returns the base value.
	/// </summary>
	int HeroAbilUp(int tmax_abil, int tbsc_abil, int tcurr_lv, int tmax_lv)
	{
		int result = 0;
		int minu = tmax_lv - 1;
		if (minu < 1) {
			result = tbsc_abil;	
		} else {
			result = tbsc_abil + ((tmax_abil - tbsc_abil)* (tcurr_lv - 1) / (tmax_lv - 1));
		}
		result = result;
		return result;
	}

	/// <summary>
	/// When the last index completes, it sets step 100, releases voice and input, and removes the
	/// level text. Otherwise it shows the level text and schedules the next level.
	/// </summary>
	void EndGaugeAni()
	{
		Debug.Log ("EndGaugeAni === ");
		if( mLevelUpEXPIndex == mLevelUpEXPList.Count-1 )
		{
			mLevelUpAni_Step = 100;
			VoiceManager.instance.m_bWaitVoice = false;
			mObj_Ani_ShieldCollider.SetActiveRecursively(false);

			mlb_SuccessMsg.gameObject.SetActiveRecursively(false);
			Destroy( mObj_LevelUpAni );
			return;
		}

		mObj_LevelUpAni.SetActiveRecursively (true);
		
		SoundManager.instance.PlaySound ("Chr_evolve2", false);
		
		StartCoroutine (EndLevelUpFontAni (1.0f));
		
	}
	
	IEnumerator EndLevelUpFontAni(float time)
	{
		yield return new WaitForSeconds(time);
		
		StopCoroutine("StartLevelUpFontAni");
		
		mObj_LevelUpAni.SetActiveRecursively (false);

		// Raises the level only on the local copy; the inventory already holds the final level.
		mSelectBaseHero.m_nLV++;

		mLevelUpEXPIndex++;

		mBaseHeroThumbnail.SettingHeroInfo (mSelectBaseHero);
		mBaseHeroThumbnail.SetOptionContentsDisable ();
		ShowBaseHeroEXPUpAni ();
	}
#endregion
	/// <summary>
	/// Called by the title tween only; the other two tweens share its 0.2s duration.
	/// </summary>
	void SceneInAniEnd()
	{
		mIsAni = false;
	}
	
	/// <summary>
	/// Completion of the slide-out; it parks the page off-screen, frees the full-size image and
	/// atlas, then opens the destination.
	/// </summary>
	void SceneOutAniEnd()
	{
		mIsAni = false;
		gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);

		Debug.Log ("1-1");
		if( mimg_BaseHeroFullSize != null )
		{
			Debug.Log ("1-2");
			Destroy( mimg_BaseHeroFullSize.gameObject );
			mimg_BaseHeroFullSize = null;
		}

		Debug.Log ("1-3");
		// Reads mSelectBaseHero without a null check, so a base hero must be set before any
		// slide-out.
		GameManager.instance.DestoryAtlas(mSelectBaseHero.m_sAtlasName);
		ChangePage();
	}

	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}

	/// <summary>
	/// Opens the page named by mMenuName; an unknown name does nothing.
	/// </summary>
	public void ChangePage()
	{
		if( mIsAni == true )
			return;

		if( mMenuName == "herobox_selectbasehero" )
		{
			Page_HeroListBox.instance.SetHeroBoxInfo(101, "baseheroselect", 0);
			Page_HeroListBox.instance.SetFunctionInfo(gameObject, "Receive_BaseHero");		
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "herobox_selectfuel" )
		{
			// The base hero's id is passed to the hero-list page with the selectfuel_levelup mode.
			Page_HeroListBox.instance.SetHeroBoxInfo(101, "selectfuel_levelup", mSelectBaseHero.m_nMyHeroSQ);
			Page_HeroListBox.instance.SetFunctionInfo(gameObject, "CallFunctionFromHeroList");
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "gomainpage_home" )
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if( mMenuName == "gomainpage_play" )
		{
			if( UIManager.instance.m_bCurrentSpecialMission == true )
				SpecialMissionListPanelControl.instance.ShowMission();
			else
				MissionListPanelControl.instance.ShowMission();
		}
		else if( mMenuName == "gomainpage_hero" )
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if( mMenuName == "gomainpage_pvp" )
		{
			Page_PvP.instance.ShowTitle();
		}
		else if( mMenuName == "gomainpage_shop" )
		{
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if( mMenuName == "gomainpage_gacha" )
		{
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if( mMenuName == "gomainpage_etc" )
		{
			Page_ETC.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_mail" )
		{
			Page_MailBox.instance.ShowMenu_Title();
		}
		else if( mMenuName == "gomainpage_friend" )
		{
			Page_FriendList.instance.SetMenu("title");
		}
	}

	/// <summary>
	/// Puts the title and content panels at their off-screen start positions (±750), turns the
	/// shield off, and parks the page at x 3000.
	/// </summary>
	void PageInit()
	{
		mObj_Title.transform.localPosition = new Vector3(-750f, mObj_Title.transform.localPosition.y, 0);
		mObj_LeftAppearContents.transform.localPosition = new Vector3(-750f, mObj_LeftAppearContents.transform.localPosition.y, 0);
		mObj_RightAppearContents.transform.localPosition = new Vector3(750f, mObj_RightAppearContents.transform.localPosition.y, 0);

		mObj_Ani_ShieldCollider.SetActiveRecursively (false);
		
		gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
	}

	/// <summary>
	/// Atlas callback for StartSceneInAni; builds the full-size image and then runs the same
	/// slide-in.
	/// </summary>
	void RecvAtlas3()
	{
		Debug.Log ("1-1");
		if( mimg_BaseHeroFullSize != null )
		{
			Debug.Log ("1-5");
			Destroy( mimg_BaseHeroFullSize.gameObject );
			mimg_BaseHeroFullSize = null;
		}

		Debug.Log ("1-2");
		if (mSelectBaseHero != null) {
			Debug.Log ("1-3");
			mBaseHeroAtlas = GameManager.instance.LoadAtlas (mSelectBaseHero.m_sAtlasName);
		}

		Debug.Log ("1-4");
		if( mBaseHeroAtlas != null )
		{
			Debug.Log ("1-6");
			mimg_BaseHeroFullSize = (UISprite)Instantiate(prefab_BaseHeroFullSize);
			mimg_BaseHeroFullSize.transform.parent = mObj_FullsizeImg_parent.transform;
			mimg_BaseHeroFullSize.transform.localPosition = new Vector3(-3.5f, 185, 0);
			mimg_BaseHeroFullSize.atlas = mBaseHeroAtlas;
			mimg_BaseHeroFullSize.spriteName = mSelectBaseHero.m_sHeroID;
			mimg_BaseHeroFullSize.MakePixelPerfect();
			mimg_BaseHeroFullSize.gameObject.SetActiveRecursively(true);
		}
		else
		{
			Debug.Log("LevelUp Atlas Load Error : " + mSelectBaseHero.m_sAtlasName);
		}

		PageManager.instance.SetNowPageName("levelup");
		PageInit();
		// The page is brought on-screen before the panels slide in from ±750.
		gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);

		mIsAni = true;
		iTween.MoveTo( mObj_Title, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_Title.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none, "oncomplete", "SceneInAniEnd", "oncompletetarget", gameObject) );
		iTween.MoveTo( mObj_RightAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
		iTween.MoveTo( mObj_LeftAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
	}

	/// <summary>
	/// If the full-size image is missing it loads the atlas first and returns, and RecvAtlas3
	/// finishes the slide-in. Either way mSelectBaseHero must be set.
	/// </summary>
	public void StartSceneInAni()
	{
		if( mimg_BaseHeroFullSize == null )
		{
			DownLoadAssetBudle.instance.ResourceLoadAtlas(mSelectBaseHero.m_sAtlasName, gameObject, "RecvAtlas3");
			return;
		}

		PageManager.instance.SetNowPageName("levelup");
		PageInit();
		gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);

		mIsAni = true;
		iTween.MoveTo( mObj_Title, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_Title.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none, "oncomplete", "SceneInAniEnd", "oncompletetarget", gameObject) );
		iTween.MoveTo( mObj_RightAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
		iTween.MoveTo( mObj_LeftAppearContents, iTween.Hash("islocal", true, "position", new Vector3(0, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
	}

	public void StartSceneOutAni()
	{
		mIsAni = true;
		// Mirror of the slide-in over 0.2s; SceneOutAniEnd, called by the title tween, then
		// triggers ChangePage.
		iTween.MoveTo( mObj_Title, iTween.Hash("islocal", true, "position", new Vector3(-750f, mObj_Title.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject) );
		iTween.MoveTo( mObj_RightAppearContents, iTween.Hash("islocal", true, "position", new Vector3(750f, mObj_RightAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
		iTween.MoveTo( mObj_LeftAppearContents, iTween.Hash("islocal", true, "position", new Vector3(-750f, mObj_LeftAppearContents.transform.localPosition.y, 0), "ignoretimescale", true, "time", 0.2f, "easetype", iTween.EaseType.easeInQuad,  "looptype", iTween.LoopType.none) );
	}
}

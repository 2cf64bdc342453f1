/*
 * Shows one hero's details on a page that slides in and out. SettingHero destroys sprites and
 * atlases left from an earlier hero, stores the hero and a callback, and asks DownLoadAssetBudle
 * to load the hero's atlas; the loader calls RecvAtlas by name. RecvAtlas builds the hero sprite
 * and fills the stat, skill, EXP and grade widgets, then brings the page in. ClickBack clears the
 * labels and takes the page out. FadeAniEnd does the real in/out work: it frees the sprite and
 * atlas, moves the page away and sends the stored callback message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
using Mono.Data.Sqlite;

public class Page_HeroInfo : MonoBehaviour 
{
	public GameObject mimg_BG;
	
	public Obj_CharThumbnail mObj_HeroThumbnail;
	
	public MultiLanguageLabel mlb_HeroName;
	public MultiLanguageLabel mlb_HeroHP;
	public MultiLanguageLabel mlb_HeroAttackPower;
	public MultiLanguageLabel mlb_HeroHealPower;
	public MultiLanguageLabel mlb_HeroCost;
	public MultiLanguageLabel mlb_HeroMaxLevel;
	public MultiLanguageLabel mlb_HeroNSkillName;
	public MultiLanguageLabel mlb_HeroNSkillDescription;
	public MultiLanguageLabel mlb_HeroNSkillLevel;
	public MultiLanguageLabel mlb_HeroNSkillTurn;
	public MultiLanguageLabel mlb_HeroLSkillName;
	public MultiLanguageLabel mlb_HeroLSkillDescription;
	public MultiLanguageLabel mlb_HeroTendencyType;
	public MultiLanguageLabel mlb_HeroLevel;
	public GameObject mObjParent_Grade;
	public GameObject mimg_Grade1;
	public GameObject mimg_Grade2;
	public GameObject mimg_Grade3;
	public GameObject mimg_Grade4;
	public GameObject mimg_Grade5;
	public GameObject mimg_Grade6;
	
	public GaugeBar mEXPGaugeBar;
	
	public Obj_FadeInOut mObj_FadeInOut;
	
	/// <summary>
	/// Sprites made in RecvAtlas, keyed by atlas name. Dictionary.Add throws on a duplicate key, so
	/// SettingHero and FadeAniEnd remove entries before the next load.
	/// </summary>
	public IDictionary<string, UISprite>	m_HeroList = new Dictionary<string, UISprite> ();
	
	/// <summary>
	/// Only ClickNextHero reads this, comparing it to 1.
	/// </summary>
	public int mnPageStep = 0;
	
	/// <summary>
	/// Holds "in" or "out" and picks FadeAniEnd's branch.
	/// </summary>
	string mPageInOutAniMode;
	
	HeroClass mpHero;	
	/// <summary>
	/// Target and method name for the SendMessage call made when the page goes out.
	/// </summary>
	GameObject mFunctionTarget = null;
	string mFunctionName = "";
	object mFunctionParam = null;
	
	UIAtlas mHeroAtlas;
	
	/// <summary>
	/// Re-entry guard. The start methods set it and FadeAniEnd clears it first. FadeAniEnd runs
	/// inside the same call, so the flag is true only while that call runs.
	/// </summary>
	bool misServerCall = false;
	
	private static Page_HeroInfo s_instance = null;
	/// <summary>
	/// Lazily finds the scene's Page_HeroInfo and caches it. If none exists it returns null and
	/// searches again on the next access.
	/// </summary>
	public static Page_HeroInfo instance 
  	{
        get 
        {
            if (null == s_instance) 
            {
                s_instance = FindObjectOfType(typeof(Page_HeroInfo)) as Page_HeroInfo;
                if (null == s_instance)
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            return s_instance;
        }
    }
		
	// Use this for initialization
	void Start () 
	{
		m_HeroList.Clear ();			
	}
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Blanks the stat and skill labels. The name label is blanked too, but the level and tendency
	/// labels are not; RecvAtlas rewrites those.
	/// </summary>
	void Reset()
	{
		mlb_HeroName.SetText_String (string.Empty);
		mlb_HeroHP.SetText_String (string.Empty);
		mlb_HeroAttackPower.SetText_String(string.Empty);
		mlb_HeroHealPower.SetText_String(string.Empty);
		mlb_HeroCost.SetText_String(string.Empty);
		mlb_HeroMaxLevel.SetText_String(string.Empty);
		mlb_HeroNSkillName.SetText_String(string.Empty);
		mlb_HeroNSkillDescription.SetText_String(string.Empty);
		mlb_HeroNSkillLevel.SetText_String(string.Empty);
		mlb_HeroNSkillTurn.SetText_String(string.Empty);
		mlb_HeroLSkillName.SetText_String(string.Empty);
		mlb_HeroLSkillDescription.SetText_String(string.Empty);
	}
	
	/// <summary>
	/// Runs the "out" path without the re-entry guard. This also frees any current atlas and fires
	/// the callback.
	/// </summary>
	void PageInit()
	{
		mPageInOutAniMode = "out";
		FadeAniEnd();
	}	
	
	/// <summary>
	/// Called by name once the atlas request finishes. With no hero set, only the "in" move runs
	/// and no widget is filled.
	/// </summary>
	void RecvAtlas()
	{
		Debug.Log ("hero info base hero : " + mpHero);
		
		if( mpHero != null )
		{
			m_bShow = true;
			
			Debug.Log ("33333333");
				
			// Creates a sprite only if the atlas loads. It uses the hero ID as the sprite name and
			// sits at (0, -80, 0) under the page, anchored at its bottom.
			mHeroAtlas = GameManager.instance.LoadAtlas( mpHero.m_sAtlasName );
			if( mHeroAtlas != null )
			{	
				UISprite mySprite = (UISprite)Instantiate( Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite)) );
				mySprite.gameObject.transform.parent = this.gameObject.transform;
				mySprite.gameObject.transform.localPosition = new Vector3( 0f , -80f , 0f );
				mySprite.atlas = mHeroAtlas;
				mySprite.spriteName = mpHero.m_sHeroID;
				mySprite.pivot = UIWidget.Pivot.Bottom;
				mySprite.MakePixelPerfect();
				
				m_HeroList.Add(mpHero.m_sAtlasName, mySprite);
			}else
			{
				Debug.Log ("hero info atlas is not null");
			}
				
				
			Debug.Log ("====================================");
			Debug.Log ("HRO_SQ : " + mpHero.m_nHeroSQ);
			Debug.Log ("Base_HP : " + mpHero.m_nHP + ", Cal_HP : " + mpHero.GetHeroHP() );
			Debug.Log ("====================================");
				
			// Each stat line is a localized caption, then " : ", then the value.
			mlb_HeroName.SetText_String(CMData.instance.GetText(mpHero.m_nHeroNameSQ));
			
			mlb_HeroHP.SetText_String(CMData.instance.GetText(91013) + " : " + mpHero.GetHeroHP().ToString());
			mlb_HeroAttackPower.SetText_String(CMData.instance.GetText(91012) + " : " + mpHero.GetHeroATK().ToString());
			mlb_HeroHealPower.SetText_String(CMData.instance.GetText(91014) + " : " + mpHero.GetHeroREC().ToString());
			mlb_HeroCost.SetText_String(CMData.instance.GetText(90013) + " : " + mpHero.m_nCost.ToString());
		
			mlb_HeroLevel.SetText_String("Lv " + mpHero.m_nLV );
			mlb_HeroMaxLevel.SetText_String(CMData.instance.GetText(90011) + " " + mpHero.m_nMaxLV.ToString());
				
			
			// Adds one localized suffix per known tendency type. An unknown type leaves only the
			// prefix.
			string tendency = CMData.instance.GetText(92153);		
			
			if(mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_ATK ) {
				tendency += CMData.instance.GetText(90078);
			} else if(mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_HP ) {
				tendency += CMData.instance.GetText(90079);
			} else if(mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_REC ) {
				tendency += CMData.instance.GetText(90080);
			} else if(mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_SRC ) {
				tendency += CMData.instance.GetText(90081);
			} else if(mpHero.m_sTendencyType == CMDefineData.CM_TendencyType_EX ) {
				tendency += CMData.instance.GetText(90082);
			}
			
			mlb_HeroTendencyType.SetText_String( tendency );
				
			// normal skill
			SkillClass pNorSkill = SkillManager.instance.GetNormalSkill(mpHero.m_nSkillIndex);
		
			if( pNorSkill != null )
			{
				mlb_HeroNSkillName.SetText_String(CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(pNorSkill.m_nSkillNameSQ));
				mlb_HeroNSkillDescription.SetText_String(SkillManager.instance.GetSkillContents(mpHero, pNorSkill));
				mlb_HeroNSkillLevel.SetText_String("Lv " + mpHero.m_nSkillLV.ToString()); 
				
				// Runs after the skill level label is written and before the turn label. The turn
				// label shows the skill's turn minus m_nAddSkillTurn, e.g. 5 - 1 shows 4.
				SkillManager.instance.SetHeroSkillLevel( mpHero );
				
				mlb_HeroNSkillTurn.SetText_String(CMData.instance.GetText(90026) + " : " + (pNorSkill.m_nSkillTurn - mpHero.m_nAddSkillTurn)  );
			}else
			{
				mlb_HeroNSkillName.SetText_String(CMData.instance.GetText(90014) + " : " + CMData.instance.GetText(90061));
				mlb_HeroNSkillDescription.SetText_String(CMData.instance.GetText(90061));
				mlb_HeroNSkillLevel.SetText_String( string.Empty ); 
				mlb_HeroNSkillTurn.SetText_String( string.Empty );
			}
			
			// leader skill
			SkillClass pLeadSkill = SkillManager.instance.GetLeaderSkill(mpHero.m_nLeaderSkillIndex);
			
			if( pLeadSkill != null )
			{
				mlb_HeroLSkillName.SetText_String(CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(pLeadSkill.m_nSkillNameSQ));
				
				mlb_HeroLSkillDescription.SetText_String(SkillManager.instance.GetLeaderSkillContents(mpHero, pLeadSkill));
			}else
			{
				mlb_HeroLSkillName.SetText_String(CMData.instance.GetText(90015) + " : " + CMData.instance.GetText(90061));
				mlb_HeroLSkillDescription.SetText_String(CMData.instance.GetText(90061));
			}
			
			Debug.Log ("============ hero info ==");
			
			// Passes the current level as both bounds and uses only element 0 as the gauge
			// maximum. An empty list throws at list[0].
			ArrayList list = InventoryManager.instance.GetLevelUpEXPList(mpHero.m_sLvUpTypeNo, mpHero.m_nLV, mpHero.m_nLV);
			
			Debug.Log ("Level type : " + mpHero.m_sLvUpTypeNo + ", now level : "  + mpHero.m_nLV );
			
			mEXPGaugeBar.SettingGaugeInfo((int)list[0], "/", false, null, string.Empty);
			
			// The gauge shows list[0] - (m_nMaxExp - m_nCurrentExp), floored at 0. E.g.
			// list[0]=100, max 250, current 200 gives 100 - 50 = 50; list[0]=30 gives -20, shown
			// as 0.
			if((int)list[0] - ( mpHero.m_nMaxExp - mpHero.m_nCurrentExp ) < 0) {
				mEXPGaugeBar.SetNowGaugeValue( 0 );
			}else 
			{
				mEXPGaugeBar.SetNowGaugeValue((int)list[0] - ( mpHero.m_nMaxExp - mpHero.m_nCurrentExp ) );
			}
			
			mEXPGaugeBar.SetReserveGaugeValue(0);	
				
			ShowGrade( mpHero.m_nClassLV );
			
			// The thumbnail is display-only here: it cannot be selected, has no black overlay and
			// hides its info text.
			mObj_HeroThumbnail.SettingHeroInfo( mpHero, false );
			mObj_HeroThumbnail.SetSelectable( false );
			mObj_HeroThumbnail.ShowBlackImgage( false );
			mObj_HeroThumbnail.SetOptionContentsDisable();
			
			mObj_HeroThumbnail.lb_InfoTxt.gameObject.SetActiveRecursively( false );
			mObj_HeroThumbnail.lb_Level.SetColor_white();
		
			
		}
	
		StartObjectInDirectionAni();
	}
	
	/// <summary>
	/// Entry point for showing a hero. The hero is dereferenced at once, so a null hero throws
	/// before any cleanup.
	/// </summary>
	public void SettingHero( HeroClass hero, GameObject ftarget, string fname ) 
	{
		
		Debug.Log ("Call HeroInfo -> SettingHero success" );	
		
		mpHero = hero;
		Debug.Log ("atlas : " + mpHero.m_sAtlasName + ", spritename : " + mpHero.m_sHeroID );

		if( m_HeroList.Count > 0 )
		{
			// Copies the keys first, because removing entries while enumerating the live key
			// collection would throw.
			List<string> list = new List<string> (m_HeroList.Keys);
			
			foreach( string key in list )
			{
				// Null entries are left in the dictionary and their atlases are not destroyed.
				if(m_HeroList[key] != null)
				{
					Destroy( m_HeroList[key].gameObject );
					
					m_HeroList.Remove( key );
					GameManager.instance.DestoryAtlas( key );	
				}
			}
		}
		
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		
		Debug.Log ("222222 : " + mpHero.m_sAtlasName);
		Debug.Log ("222222 : " + mpHero.m_sAtlasName);
		
		DownLoadAssetBudle.instance.ResourceLoadAtlas ( mpHero.m_sAtlasName , this.gameObject, "RecvAtlas");
	}
	
	/// <summary>
	/// Turns the grade container off, then turns on stars 1 through grade. E.g. grade 3 lights
	/// three stars, 0 or below lights none, and above 6 lights all six.
	/// </summary>
	void ShowGrade(int grade)
	{
		mObjParent_Grade.SetActiveRecursively(false);
		
		if( grade >= 1 ) mimg_Grade1.SetActiveRecursively(true);
		if( grade >= 2 ) mimg_Grade2.SetActiveRecursively(true);
		if( grade >= 3 ) mimg_Grade3.SetActiveRecursively(true);
		if( grade >= 4 ) mimg_Grade4.SetActiveRecursively(true);
		if( grade >= 5 ) mimg_Grade5.SetActiveRecursively(true);
		if( grade >= 6 ) mimg_Grade6.SetActiveRecursively(true);
	}
	
	void StartObjectInDirectionAni()
	{
		// Ignores the call while another in/out transition is in progress.
		if( misServerCall == true ) return;
		misServerCall = true;
		
		mPageInOutAniMode = "in";
		FadeAniEnd();
	}
	
	void StartObjectOutDirectionAni()
	{
		if( misServerCall == true ) return;
		misServerCall = true;
		
		Reset();
		
		mPageInOutAniMode = "out";
		FadeAniEnd();
	}
	
	/// <summary>
	/// Finishes a transition right away, with no animation wait.
	/// </summary>
	void FadeAniEnd()
	{
		misServerCall = false;
		
		if( mPageInOutAniMode == "in" )
		{
			// "In" moves the page to x=0, y=0 and keeps its z.
			this.gameObject.transform.localPosition = new Vector3( 0f , 0f , this.gameObject.transform.localPosition.z );
		}else 
		{
			if(mpHero != null) {
				if(m_HeroList.ContainsKey( mpHero.m_sAtlasName)) {
					Destroy(m_HeroList[mpHero.m_sAtlasName].gameObject);
					m_HeroList.Remove(mpHero.m_sAtlasName);
				}
				
				// Destroys the atlas even when no sprite was stored for it, e.g. when the load
				// failed.
				GameManager.instance.DestoryAtlas(mpHero.m_sAtlasName);
					
				Debug.Log ("hero info atlas destroy");
			}
			
			// Moves the page to (750, 3000) so it leaves the view, keeping z.
			this.gameObject.transform.localPosition = new Vector3( 750f , 3000f , this.gameObject.transform.localPosition.z );
			
			Debug.Log ("mFunctionName : " + mFunctionName);
			
			if( mFunctionTarget != null && mFunctionName.Length > 0 )
			{
				// SendMessage uses its default options, so a target without that method logs an
				// error.
				mFunctionTarget.SendMessage(mFunctionName);
				
				Debug.Log ("Heroinfo function name : " + mFunctionName);
			}
		}
	}
	
	/// <summary>
	/// Clears m_bShow before the page leaves, so isShow reports false from this point.
	/// </summary>
	public void ClickBack()
	{
		m_bShow = false;
		SoundManager.instance.PlaySound("ButtonBack", false);
		StartObjectOutDirectionAni();
	}
	
	void ClickNextHero()
	{
		if( mnPageStep == 1 )
		{
			
		}
	}
	
	/// <summary>
	/// Set true in RecvAtlas when a hero is present and false in ClickBack; isShow returns it.
	/// </summary>
	bool m_bShow = false;
	
	public bool isShow() {
		return this.m_bShow;
	}
}

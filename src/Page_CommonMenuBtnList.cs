/*
 * Builds a sliding menu of buttons for the hero and shop sections and switches to other pages once
 * the menu has slid away. ShowHeroMenu and ShowShopMenu destroy any current title and list, create
 * fresh prefabs, stack the buttons, and slide them in. Each button names a private handler here,
 * and each handler calls ShowListInAni with a page key. The slide-out tween's completion callback
 * tears the menu down and then calls ChangePage, which acts on the stored key.
 * CallReceive_CommonBtnClick opens the same hero pages directly, with no slide.
 */
using UnityEngine;
using System.Collections;

public class Page_CommonMenuBtnList : MonoBehaviour
{
	/// <summary>
	/// Clipped panel that holds the menu buttons. It is rebuilt by the Show*Menu methods and
	/// destroyed and nulled at the end of a slide-out; while it is null, ShowListInAni skips the
	/// tween.
	/// </summary>
	public GameObject mObjListParent;
	/// <summary>
	/// Title object. It is created and destroyed together with the list parent, and its tween is
	/// the one whose completion callback ends a slide.
	/// </summary>
	public GameObject mObj_PageTitle;	
	
	/// <summary>
	/// Button objects of the current menu, added in top-to-bottom order. The list is cleared in
	/// SceneOutAniEnd when the list parent is torn down.
	/// </summary>
	private ArrayList 		mBtnObjectList;
	
	private bool mIsMoveAni = false;
	/// <summary>
	/// Local x the list slides to: 0 for slide-in and 900 for slide-out. The title moves to the
	/// negated value.
	/// </summary>
	private int mMoveTargetXPos = 0;
	/// <summary>
	/// Page key recorded by ShowListInAni and consumed by ChangePage, which resets it to empty.
	/// When it is empty, no page change follows a slide.
	/// </summary>
	private string 	mMenuName = string.Empty;
		
	/// <summary>
	/// Set when a menu build or slide starts. Cleared only by the tween completion callbacks
	/// SeanInAniEnd and SceneOutAniEnd.
	/// </summary>
	public bool mIsAni = false;		
	
	// 페이지 캐싱
	public Page_HeroListBox mHeroListBox;
	public Page_PartyInfo mPartyInfo;
	public Page_Levelup mPage_Levelup;
	public Page_Evolve mPage_Evolve;
	
	// 콜백 펑션 관련 변수
	GameObject   mFunctionTarget;
	string 		 mFunctionName;
	object 		 mFunctionParam;
	
	GameObject 		mPrePageObjPointer;
	
	public ShopCrystalBuyControl 	mPage_BuyCrystal;
	public ShopInvenExtendControl 	mPage_InvenExtend;
	public ShopManaRecuControl	mPage_ManaRecu;
	
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached. If no instance exists in the
	/// scene, it logs and returns null, and the search runs again on the next access.
	/// </summary>
	private static Page_CommonMenuBtnList s_instance = null;
    public static Page_CommonMenuBtnList instance
    {
        get 
        {
            if(  null == s_instance)
            {
                s_instance = (Page_CommonMenuBtnList) FindObjectOfType(typeof (Page_CommonMenuBtnList));
                
                if( null == s_instance )
                {
                    Debug.Log("Fail to get ServerManager Manager Instance");
                }
            }
            
            return s_instance; 
        }
    }

	// Use this for initialization
	void Awake () 
	{
		// The initial capacity of 10 is only a starting size; the ArrayList grows as buttons are
		// added.
		mBtnObjectList = new ArrayList(10);
	}
	
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Row layout with a 145-unit pitch starting at y 315. Count 0 gives 315, 2 gives 25, and 4
	/// gives -265. Callers use only the y and z of the result.
	/// </summary>
	Vector3 GetPos(int count)
	{
		int nHeight = 145;
		
		Vector3 v = new Vector3(0, 315f, 0);
		
		Vector3 ty = new Vector3(v.x, v.y - (count * nHeight), 0 );
		
		return ty;
	}
	
	public void ShowHeroMenu()
	{
		mIsAni = true;
		
		// Removes the previous title and list so repeated calls do not stack duplicate menus.
		if( null != mObj_PageTitle )
			Destroy ( mObj_PageTitle );
		
		if( null != mObjListParent )
			Destroy ( mObjListParent );
				
		// The title starts at x -750 and the list at x 750. ShowListInAni(true) at the end tweens
		// both to x 0.
		mObj_PageTitle = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)) );
		mObj_PageTitle.transform.parent = this.gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3( -750f, 440f, -1f );

		Obj_PageTitle scrpt = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		scrpt.SetTitle( false, CMData.instance.GetText(51), null, string.Empty, null );
		
		mObjListParent = (GameObject)Instantiate( Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)) );
		mObjListParent.transform.parent = this.gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3( 750f, 0f, 0f );

		UIPanel up = mObjListParent.GetComponent<UIPanel>();
		// NGUI clip range given as center x, center y, width and height. The shop menu uses a
		// slightly different box.
		up.clipRange = new Vector4( 0f, -23, 750, 845f );
		
		UIDraggablePanel udp = mObjListParent.GetComponent<UIDraggablePanel>();
		// Dragging is switched off so the fixed button column cannot be scrolled.
		udp.enabled = false;
		
		GameObject partyBox = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		partyBox.transform.parent = mObjListParent.transform;	
		Vector3 pos1 = GetPos( 0 );
		Obj_CommonBtn 	obj_party = partyBox.GetComponent<Obj_CommonBtn>();
		obj_party.gameObject.transform.localPosition = new Vector3( 0, pos1.y, pos1.z );	
		// Each button is given this gameObject plus the name of one of the Click_ methods below as
		// its click target.
		obj_party.SettingBtnInfo( CMData.instance.GetText(100), false, string.Empty, true, "sub_hero01", this.gameObject, "Click_Party" );
		mBtnObjectList.Add( partyBox );		
		
		GameObject levelup = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		levelup.transform.parent = mObjListParent.transform;		
		Vector3 pos2 = GetPos( 1 );
		Obj_CommonBtn obj_levelup = levelup.GetComponent<Obj_CommonBtn>();
		obj_levelup.gameObject.transform.localPosition = new Vector3( 0, pos2.y, pos2.z );
		obj_levelup.SettingBtnInfo( CMData.instance.GetText(101), false, string.Empty, true, "sub_hero02", this.gameObject, "Click_Levelup" );
		mBtnObjectList.Add( levelup );			
		
		GameObject evolve = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		evolve.transform.parent = mObjListParent.transform;		
		Vector3 pos3 = GetPos( 2 );
		Obj_CommonBtn obj_evolve = evolve.GetComponent<Obj_CommonBtn>();
		obj_evolve.gameObject.transform.localPosition = new Vector3( 0, pos3.y, pos3.z );
		obj_evolve.SettingBtnInfo( CMData.instance.GetText(102), false, string.Empty, true, "sub_hero03", this.gameObject, "Click_Evolve" );
		mBtnObjectList.Add( evolve );				
		
		GameObject sell = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		sell.transform.parent = mObjListParent.transform;
		Vector3 pos4 = GetPos( 3 );
		Obj_CommonBtn obj_sell = sell.GetComponent<Obj_CommonBtn>();
		obj_sell.gameObject.transform.localPosition = new Vector3( 0, pos4.y, pos4.z );
		obj_sell.SettingBtnInfo( CMData.instance.GetText(123), false, string.Empty, true, "sub_hero04", this.gameObject, "Click_Sell" );
		mBtnObjectList.Add( sell );				
		
		GameObject inven = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		inven.transform.parent = mObjListParent.transform;
		Vector3 pos5 = GetPos( 4 );
		Obj_CommonBtn obj_inven = inven.GetComponent<Obj_CommonBtn>();
		obj_inven.gameObject.transform.localPosition = new Vector3( 0, pos5.y, pos5.z );
		// Only the inventory button turns on its badge, showing the count of new heroes as text.
		obj_inven.SettingBtnInfo( CMData.instance.GetText(124), true, InventoryManager.instance.GetNewHeroCount().ToString(), true, "sub_hero05", this.gameObject, "Click_Inventory" );
		mBtnObjectList.Add( inven );				
		
		// Slide in with an empty key, so no page change follows.
		ShowListInAni( true, string.Empty );			
	}

	/// <summary>
	/// The handlers only start the slide-out; the page switch happens in ChangePage after the tween
	/// completes. The party handler also plays a voice clip first.
	/// </summary>
	private void Click_Party()
	{	VoiceManager.instance.PlaySound("voice029");
		ShowListInAni( false, "party" );
	}		
	
	private void Click_Levelup()
	{
		ShowListInAni( false, "levelup" );
	}		
	
	private void Click_Evolve()
	{
		ShowListInAni( false, "evolve" );
	}		
	
	private void Click_Sell()
	{
		ShowListInAni( false, "sell" );
	}		
	
	private void Click_Inventory()
	{
		ShowListInAni( false, "inventory" );
	}		
	/////////////////////////////////////////////////////////////////////////////////////////
	
	
	public void ShowShopMenu()
	{		
		// Same build sequence as ShowHeroMenu, using title text 52 and three buttons.
		mIsAni = true;
		
		if( null != mObj_PageTitle )
			Destroy ( mObj_PageTitle );
		
		if( null != mObjListParent )
			Destroy ( mObjListParent );
				
		mObj_PageTitle = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_PageTitle", typeof(GameObject)) );
		mObj_PageTitle.transform.parent = this.gameObject.transform;
		mObj_PageTitle.transform.localPosition = new Vector3( -750f, 440f, -1f );

		Obj_PageTitle scrpt = mObj_PageTitle.GetComponent<Obj_PageTitle>();
		scrpt.SetTitle( false, CMData.instance.GetText(52), null, string.Empty, null );
		
		mObjListParent = (GameObject)Instantiate( Resources.Load("UI_OBJ/pObjList_Parent", typeof(GameObject)) );
		mObjListParent.transform.parent = this.gameObject.transform;
		mObjListParent.transform.localPosition = new Vector3( 750f, 0f, 0f );

		UIPanel up = mObjListParent.GetComponent<UIPanel>();
		up.clipRange = new Vector4( 0f, -30, 750, 830f );
		
		UIDraggablePanel udp = mObjListParent.GetComponent<UIDraggablePanel>();
		udp.enabled = false;
		
		// Top to bottom the buttons are text 105 to Btn_BuyCrystal, 106 to Btn_HealMana and 107 to
		// Btn_InventoryExtend. Go by the handler names, not the local variable names.
		GameObject invenext = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		invenext.transform.parent = mObjListParent.transform;	
		Vector3 pos1 = GetPos( 0 );
		Obj_CommonBtn 	obj_invenext = invenext.GetComponent<Obj_CommonBtn>();
		obj_invenext.gameObject.transform.localPosition = new Vector3( 0, pos1.y, pos1.z );
		obj_invenext.SettingBtnInfo( CMData.instance.GetText(105), false, string.Empty, true, "sub_shop01", this.gameObject, "Btn_BuyCrystal" );
		mBtnObjectList.Add( invenext);		
		
		GameObject staminare = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		staminare.transform.parent = mObjListParent.transform;		
		Vector3 pos2 = GetPos( 1 );
		Obj_CommonBtn obj_staminare = staminare.GetComponent<Obj_CommonBtn>();
		obj_staminare.gameObject.transform.localPosition = new Vector3( 0, pos2.y, pos2.z );
		obj_staminare.SettingBtnInfo( CMData.instance.GetText(106), false, string.Empty, true, "sub_shop02", this.gameObject, "Btn_HealMana" );
		mBtnObjectList.Add( staminare );			
		
		GameObject crystalbuy = (GameObject)Instantiate( Resources.Load("UI_OBJ/Obj_CommonMenuBtn", typeof(GameObject)) );
		crystalbuy.transform.parent = mObjListParent.transform;		
		Vector3 pos3 = GetPos( 2 );
		Obj_CommonBtn obj_crystalbuy = crystalbuy.GetComponent<Obj_CommonBtn>();
		obj_crystalbuy.gameObject.transform.localPosition = new Vector3( 0, pos3.y, pos3.z );
		obj_crystalbuy.SettingBtnInfo( CMData.instance.GetText(107), false, string.Empty, true, "sub_shop03", this.gameObject, "Btn_InventoryExtend" );
		mBtnObjectList.Add( crystalbuy );				
		
		ShowListInAni( true, string.Empty );		
	}	
	
    /// <summary>
    /// Replays the slide-in without a page change.
    /// </summary>
    void testA()
	{
		ShowListInAni( true, string.Empty );
	}
    
    /// <summary>
    /// These keys map in ChangePage to the static instances of the shop controllers.
    /// </summary>
    private void Btn_BuyCrystal()
	{
		ShowListInAni( false, "BuyCrystal" );
	}
	
	private void Btn_HealMana()
	{
		ShowListInAni( false, "HealMana" );
	}
	
	private void Btn_InventoryExtend()
	{
		ShowListInAni( false, "InventoryExtend" );
	}	

	/////////////////////////////////////////////////////////////////////////////////////////
	
	public void SetFunctionInfo(GameObject ftarget, string fname, object fparam)
	{
		// Stores a callback target, method name and argument in the fields above.
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
	}
	
	public void SetFunctionTarget(GameObject ftarget)
	{
		mFunctionTarget = ftarget;		
	}	
	

	/// <summary>
	/// A false isIn slides the list to x 900 and the title to x -900 over 0.2 s, linearly. When the
	/// title's tween completes, SceneOutAniEnd destroys both and then runs ChangePage for pagename.
	/// </summary>
	public void ShowListInAni( bool isIn, string pagename)
	{		
		mMoveTargetXPos = 0;
		if( false == isIn)
		{
			mMoveTargetXPos = 900;
		}
		
		mIsAni = true;		
		
		mMenuName = pagename;

		// With no list on screen, the page switches immediately if a key is given. No tween runs,
		// so neither completion callback fires and mIsAni stays as just set.
		if( null == mObjListParent )
		{
			if( mMenuName != string.Empty )
			{
				ChangePage();
			}
			
			return;
		}
		
		// The list tween has no callback; the title tween of the same length signals the end. This
		// needs mObj_PageTitle to be non-null whenever the list exists, which holds because both
		// are created and destroyed together.
		iTween.MoveTo(mObjListParent, iTween.Hash("islocal", true, "position", new Vector3((float)mMoveTargetXPos, 0f, 0f ),"time", 0.2f, 
														"easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));		
														
		if( true == isIn )
		{
			// The title keeps its y and moves to the mirrored x: 0 for slide-in and -900 for
			// slide-out.
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3( mMoveTargetXPos*-1 , mObj_PageTitle.transform.localPosition.y, 0f ),"time", 0.2f, 
															"easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none
															, "oncomplete", "SeanInAniEnd", "oncompletetarget", this.gameObject));					
		}
		else
		{
			iTween.MoveTo(mObj_PageTitle, iTween.Hash("islocal", true, "position", new Vector3( mMoveTargetXPos*-1 , mObj_PageTitle.transform.localPosition.y, 0f ),"time", 0.2f, 
															"easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none
															, "oncomplete", "SceneOutAniEnd", "oncompletetarget", this.gameObject));			
		}
	}
	
	/// <summary>
	/// iTween's oncomplete invokes this by name through SendMessage, so private access is fine. The
	/// spelling must match the string passed above.
	/// </summary>
	private void SeanInAniEnd()
	{
		mIsAni = false;
	}
	
	/// <summary>
	/// Teardown runs before ChangePage so that a key such as "shop" can build a fresh title and
	/// list. Nulling the fields lets a later ShowListInAni take the no-list path.
	/// </summary>
	private void SceneOutAniEnd()
	{
		mIsAni = false;
		
		Destroy ( mObj_PageTitle );		
		mObj_PageTitle = null;			
		
		if( null != mObjListParent )
		{
			Destroy ( mObjListParent );	
			mObjListParent = null;
			
			mBtnObjectList.Clear();
		}
		
		if( mMenuName != string.Empty )
		{
			ChangePage();
		}
	}

	/// <summary>
	/// Dispatches on mMenuName by exact string match. An unmatched key does nothing apart from the
	/// reset at the end.
	/// </summary>
	public void ChangePage()
	{
		// "title" and "gomainpage_hero" both rebuild the hero menu; "shop" and "gomainpage_shop"
		// both rebuild the shop menu.
		if( mMenuName == "title" )
		{
			//  메인 - 파티 히어로 항목
			ShowHeroMenu();
		}
		else if( mMenuName == "party" )
		{
			// 파티페이지 이동
			Page_PartyInfo.instance.SettingPartyHeroList();			
			Page_PartyInfo.instance.StartSceneInAni();			
		}
		else if( mMenuName == "levelup" )
		{
			// Level-up and evolve open the same hero list with different text ids and modes. Each
			// registers Receive_BaseHero on its own inspector-assigned page object, so
			// mPage_Levelup and mPage_Evolve must be set.
			Page_HeroListBox.instance.SetHeroBoxInfo( 101, "baseheroselect", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Levelup.gameObject, "Receive_BaseHero", null );
			Page_HeroListBox.instance.StartSceneInAni();
		}	
		else if( mMenuName == "evolve" )
		{
			Page_HeroListBox.instance.SetHeroBoxInfo( 102, "baseheroselect_evolve", 0 );
			Page_HeroListBox.instance.SetFunctionInfo( mPage_Evolve.gameObject, "Receive_BaseHero", null );
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "sell" )
		{			
			Page_HeroListBox.instance.SetHeroBoxInfo( 123, "herobox", 0 );			
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if( mMenuName == "inventory" )
		{
			Page_HeroListBox.instance.SetHeroBoxInfo( 124, "inventory", 0 );			
			Page_HeroListBox.instance.StartSceneInAni();
		}
		/////////////////////////////
		else if(mMenuName == "shop")
		{
			ShowShopMenu();
		}
		
		/////////////////////////////
		// 메인 메뉴 
		else if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();			
		}
		else if( mMenuName == "gomainpage_play" )
		{						
			// A UIManager flag chooses between the special mission list and the normal one.
			if( UIManager.instance.m_bCurrentSpecialMission )
	       	SpecialMissionListPanelControl.instance.ShowMission();		 
			else
			MissionListPanelControl.instance.ShowMission();				
			
		}
		else if(mMenuName == "gomainpage_hero")
		{
			ShowHeroMenu();			
		}
		else if(mMenuName == "gomainpage_pvp")
		{			
			Page_PvP.instance.ShowTitle();						
		}
		else if(mMenuName == "gomainpage_shop")
		{
			ShowShopMenu();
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
			Page_FriendList.instance.SetMenu( "title" );
		}	
		
		// 상점
		else if( mMenuName == "BuyCrystal" )
		{
			// The shop branches here use the controllers' static instances. The matching cases in
			// CallReceive_CommonBtnClick use the inspector fields instead.
			ShopCrystalBuyControl.instance.ShowShopList();
		}
		else if( mMenuName == "HealMana" )
		{
			ShopManaRecuControl.instance.ShowManaRecu();
			ShopManaRecuControl.instance.StartSceneInAni();
		}
		else if( mMenuName == "InventoryExtend")
		{
			ShopInvenExtendControl.instance.ShowInvenExtend();
			ShopInvenExtendControl.instance.StartSceneInAni();
		}
				
		// Cleared so that a later ChangePage or slide-out does not repeat this switch.
		mMenuName = string.Empty;	
	}

	/// <summary>
	/// 이벤트 처리를 위한 콜백 - 해당 클래스의 모든 이벤트는 UIPanel 의 클본 오브젝트에서 일어난다.
	/// </summary>
	/// <param name="param">Parameter.</param>
	void CallReceive_CommonBtnClick( string param )
	{		
		// The keys are "Btn_" names. The hero cases repeat ChangePage's branches, and unmatched
		// keys are ignored.
		switch( param )
		{
			case "Btn_Party":
			{
				Page_PartyInfo.instance.SettingPartyHeroList();			
				Page_PartyInfo.instance.StartSceneInAni();				
			}
			break;
			case "Btn_LevelUp":
			{
				Page_HeroListBox.instance.SetHeroBoxInfo( 101, "baseheroselect", 0 );
				Page_HeroListBox.instance.SetFunctionInfo( mPage_Levelup.gameObject, "Receive_BaseHero", null );
				Page_HeroListBox.instance.StartSceneInAni();				
			}
			break;
			case "Btn_Evolve":
			{
				Page_HeroListBox.instance.SetHeroBoxInfo( 102, "baseheroselect_evolve", 0 );
				Page_HeroListBox.instance.SetFunctionInfo( mPage_Evolve.gameObject, "Receive_BaseHero", null );
				Page_HeroListBox.instance.StartSceneInAni();				
			}
			break;
			
			case "Btn_Sell":
			{				
				Page_HeroListBox.instance.SetHeroBoxInfo( 123, "herobox", 0 );
				Page_HeroListBox.instance.StartSceneInAni();				
			}
			break;
			
			case "Btn_Inventory":
			{
				Page_HeroListBox.instance.SetHeroBoxInfo( 124, "inventory", 0 );
				Page_HeroListBox.instance.StartSceneInAni();
				
			}
			break;		
			
			///////////////
			// 상점
			case "Btn_BuyCrystal":
			{
				// Records this object on the shop page before showing it. The same order is used
				// for mana and inventory extension.
				mPage_BuyCrystal.SetPrePageObjPointer( this.gameObject );
				mPage_BuyCrystal.ShowShopList();
			}
			break;
			
			case "Btn_HealMana":
			{
				mPage_ManaRecu.SetPrePageObjPointer( this.gameObject );
				mPage_ManaRecu.ShowManaRecu();
			}
			break;
			
			case "Btn_InventoryExtend":
			{
				mPage_InvenExtend.SetPrePageObjPointer( this.gameObject );
				mPage_InvenExtend.ShowInvenExtend();
			}
			break;
		}
	}	
}

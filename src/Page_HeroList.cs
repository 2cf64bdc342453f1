/*
 * Shows the player's heroes as a five-column grid of reusable thumbnail objects inside a draggable
 * panel, with an optional fixed thumbnail held at index 0 of the thumbnail list. ShowHeroList
 * fetches the sorted heroes and fills the pool through SetHeroList and RefreshHeroInfo_All, places
 * each slot with GetPos, and stores the object and method name that hear about taps. Each tap goes
 * from a thumbnail to CallReceive_SelectHeroObject, which forwards the tapped hero by SendMessage;
 * outside "single" mode it also keeps a numbered selection capped by the limit. SetSelectableMode
 * greys out heroes by rule code, and the scene-in and scene-out methods slide two halves of the
 * page with iTween. Several methods test whether index 0 holds mObj_ThrowThumbnail, so that slot
 * is the shared sign of that state and shifts every hero index by one.
 */
using UnityEngine;
using System.Collections;

public class Page_HeroList : MonoBehaviour {

	// 꼭 세팅해줘야하는것들..
	// Page_HeroList에 Parent_ThumbnailList, CharThumbnail_prefab

	
	public GameObject mParent_ThumbnailList;	// 다수의 영웅을 리스트로 표시해줄 드래그패널, 스크롤뷰
	public Obj_CharThumbnail mCharThumbnail_prefab;		// 리스트 영웅 요소
	
	/// <summary>
	/// Scene-owned thumbnail that ShowHeroList inserts at index 0 of mThumbnailObjectList; it is
	/// reused across calls and is never destroyed here.
	/// </summary>
	public Obj_CharThumbnail mObj_ThrowThumbnail;
	/// <summary>
	/// Placeholder hero data shown on mObj_ThrowThumbnail; Awake fills it and ShowHeroList assigns
	/// it to that thumbnail.
	/// </summary>
	HeroClass mThrowHero = null;
	bool mIsObjectInAni = false;
	public Transform mbtn_Sort;
	public MultiLanguageLabel mbtn_SortTitle;
	
	public Transform mObj_BottomInfo;	
	public GameObject mObj_Help;	// 도움말 텍스트
	public MultiLanguageLabel mlb_help;	
	public MultiLanguageLabel mlb_HoldHeroInfoTxt;
	
	private int mNowPageNum = 0;
	private int mMaxPageNum = 0;
 	
	private bool mIsMoving	= false;
	
	private GameObject mFunctionTarget;			// 메시지 보낼 타겟
	private string mFunctionName;					// 메시지 이름
	private object mFunctionParam;	// 메시지 보낼 때 파라메타
	
	// 세팅
	private string mListMode;	// mode string을을 받아서 한개선택, 덱 선택을 구분하고 팝업창의 사이즈가 달라짐
	private bool mIsProtectSelectable;
	/// <summary>
	/// CallReceive_SelectHeroObject adds a hero only while the selection count is below this value,
	/// so a limit of 0 lets no hero be selected in multi mode.
	/// </summary>
	private int mSelectLimitCount = 0; // 선택할 수 있는 최대 카운트
	
	private int mNowBoxListCount = 0;	// 현재 박스의 리스트 개수를 저장한다.
	
	private bool mIsUseHelp = false;	// 도움말! 사용할것인가? GameObject온오프
	
	/// <summary>
	/// Holds the selected thumbnails in tap order, kept parallel to mSelectHeroList; an entry's
	/// position plus one is its badge number.
	/// </summary>
	private ArrayList mSelectHeroThumbnailList;	// 다수의 선택된 영웅리스트
	
	private ArrayList mThumbnailObjectList;	// 생성으로 인해 만들어지는 object를 모아둠

	/// <summary>
	/// Selected heroes in the same order; RefreshSelect_All uses it to find the matching thumbnails
	/// again after the list is re-sorted.
	/// </summary>
	private ArrayList mSelectHeroList;	// 선택된 영웅을 찾을 때 쓰기
	
	private bool mMouseDown;
	
	private Vector3 mMouseStartPos;
	
	/// <summary>
	/// Last mode and base hero given to SetSelectableMode, kept so ClickSort can apply the same
	/// rules after a re-sort.
	/// </summary>
	private int mSelectType;
	private long mUnSelect_MSQ;

	public GameObject mMove_Left;
	public GameObject mMove_Right;


	void Awake() {
		
		mSelectHeroThumbnailList = new ArrayList();
		
		mThumbnailObjectList = new ArrayList();
		
		mSelectHeroList = new ArrayList();	// 선택된 영웅을 찾을 때 쓰기
		
		mThrowHero = new HeroClass();
		mThrowHero.m_nMyHeroSQ = 1;
		mThrowHero.m_sHeroID = "empty";
		mThrowHero.m_UnkownStep = 2;
		
		
		mObj_ThrowThumbnail.SetSelectable(true);
		mObj_ThrowThumbnail.SetSendMessageFunction(this.gameObject,"CallReceive_SelectHeroObject",null);
		// The fixed thumbnail starts inactive and is registered with the same tap callback as the
		// pooled thumbnails.
		mObj_ThrowThumbnail.gameObject.SetActiveRecursively(false);
	}
	
	// Use this for initialization
	private void Start ()
	{
	}
	
	private void Update ()
	{
	}
	
	// 리스트를 생성함
	private void CreateHeroThumbnail(int count)
	{
		// 추가 만드러야 하는 개수
		if(mThumbnailObjectList.Count < count)
		{
			// The pool only grows: with 30 objects and count 35, five new thumbnails are appended
			// after the existing ones, and a larger pool is never trimmed.
			int countTemp = count - mThumbnailObjectList.Count;
			for(int i = 0; i < countTemp; i ++)
			{
				Obj_CharThumbnail addObject = (Obj_CharThumbnail)Object.Instantiate(mCharThumbnail_prefab) ;
				addObject.gameObject.transform.parent		= mParent_ThumbnailList.transform;
				addObject.gameObject.transform.localPosition	= new Vector3(0,0,0);
				mThumbnailObjectList.Add(addObject);	
			}
		
			
		}
	}
	
	private void SetThumbnailPosition_All(string mode, bool isusehelp)
	{
		for(int i = 0; i < mThumbnailObjectList.Count; i ++)
		{
			((Obj_CharThumbnail)mThumbnailObjectList[i]).gameObject.transform.localPosition	= GetPos(i,mode,isusehelp);
		}
	}
	
	
	private void ClickSort()
	{
		// Steps through sort types 0 to CM_SortType_MaxNum inclusive, then wraps to 0; only values
		// 0 to 4 change the button label.
		CMDefineData.CM_SortType ++;
		if(CMDefineData.CM_SortType > CMDefineData.CM_SortType_MaxNum)
		{
			CMDefineData.CM_SortType = 0;
		}
		
		if(CMDefineData.CM_SortType == 0)
		{
			mbtn_SortTitle.SetText_String(CMData.instance.GetText(91015));
		}
		else if(CMDefineData.CM_SortType == 1)
		{
			mbtn_SortTitle.SetText_String(CMData.instance.GetText(91012));
		}
		else if(CMDefineData.CM_SortType == 2)
		{
			mbtn_SortTitle.SetText_String(CMData.instance.GetText(91013));
		}
		else if(CMDefineData.CM_SortType == 3)
		{
			mbtn_SortTitle.SetText_String(CMData.instance.GetText(91014));
		}
		else if(CMDefineData.CM_SortType == 4)
		{
			mbtn_SortTitle.SetText_String(CMData.instance.GetText(91011));
		}
		
		
		// Re-sorting assigns different heroes to the thumbnails, so the selection badges are
		// matched again by hero SQ and the last selectable rules are applied again.
		ArrayList tempList = InventoryManager.instance.GetHeroList_Sort();
		
		SetHeroList(tempList);
		RefreshSelect_All();
		SetSelectableMode(mSelectType,mUnSelect_MSQ);
	}

	// pos
	private Vector3 GetPos(int count, string mode, bool isusehelp)
	{
		// Help text on keeps the grid at its base height; help text off raises every row by 75.
		int helpPos =0;
		if(isusehelp == true)
		{
			helpPos = 0;
		}
		else
		{
			helpPos = 75;
		}
		
		// Index 7 with help off gives column 2 and row 1: x = -285 + 2*140 = -5, y = 245 + 75 -
		// 150 = 170.
		int tempcount			= count %5;
		int tempcount2 			= count /5;
		int width 			= 140;
		int height			= 150;
		Vector3 tempPos 			= new Vector3(-285,245-0,0);
		
		return new Vector3(tempPos.x + tempcount * width , tempPos.y + helpPos- height * tempcount2 ,0); 
	}

	public void ShowHeroList(string listmode,int selectLimit, bool isprotectselect, bool isUseThrow, 
	                         bool isUseHelp, int helpTxtID, GameObject ftarget,string fname,object fparam = null)
	{
		// The pool is filled before the fixed thumbnail is inserted, so on the first call the
		// heroes are written from index 0, and inserting the fixed thumbnail then moves each of
		// them one slot right.
		ArrayList tempList = InventoryManager.instance.GetHeroList_Sort();
		SetHeroList(tempList);
		
		mFunctionTarget = ftarget;			// 메시지 보낼 타겟
		mFunctionName = fname;				// 메시지 이름
		mFunctionParam = fparam;	// 메시지 보낼 때 파라메타
		
		mListMode = listmode;
		
		// Parks the fixed thumbnail off to the side; if it is in the list,
		// SetThumbnailPosition_All then moves it into slot 0.
		mObj_ThrowThumbnail.gameObject.transform.localPosition	= new Vector3(900,0,0);
		
		
		if(isUseThrow == true)
		{
			// Inserts only when it is not already first, so repeated calls do not add it twice.
			if(mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == false)
			{
				mObj_ThrowThumbnail.SettingHeroInfo(mThrowHero,false);
				mThumbnailObjectList.Insert(0,mObj_ThrowThumbnail);
			}
		}
		else
		{
			// When the fixed thumbnail is turned off it is taken out of the list and hidden, and
			// the other slots shift back by one.
			if(mThumbnailObjectList.Count > 0)
			{
				if(mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true )
				{
					mThumbnailObjectList.RemoveAt(0);
					mObj_ThrowThumbnail.gameObject.SetActiveRecursively(false);
				}
			}
		}

		mIsUseHelp = isUseHelp;
		if(mIsUseHelp == true)
		{
			mObj_Help.SetActiveRecursively(true);
			mlb_help.SetText_String(CMData.instance.GetText(helpTxtID));
		}
		else
		{
			mObj_Help.SetActiveRecursively(false);
		}
			
		SetThumbnailPosition_All(listmode,mIsUseHelp);
		

		
		// Each call clears any earlier selection and starts again at page 0.
		mSelectLimitCount = selectLimit;
		ResetSelectHeroList();
		
		
		mNowPageNum = 0;
	}
	
	// 모드에 따라 선택할 수 없는 영웅을 설정함
	public void SetSelectableMode(int mode,long baseheroMSQ)
	{
		// Every thumbnail is first made selectable again; the rules below can only disable, so
		// rules from an earlier mode never carry over.
		for(int i = 0; i < mThumbnailObjectList.Count; i ++)
		{
			((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(true);
		}
		
		mSelectType = mode;
		mUnSelect_MSQ = baseheroMSQ;
		
		// Mode 100 disables SRC-tendency heroes, heroes at max level and the base hero; thumbnails
		// with no hero always stay selectable.
		if(mode == 100)
		{
			for(int i = 0; i < mThumbnailObjectList.Count; i ++)
			{
				HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
				if(tempClass != null)
				{
					if(tempClass.m_sTendencyType == CMDefineData.CM_TendencyType_SRC)
					{
						((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
					}
					
					if(tempClass.m_nLV == tempClass.m_nMaxLV)
					{
						((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
					}
					
					if(baseheroMSQ != 0)
					{
						if(tempClass.m_nMyHeroSQ == baseheroMSQ)
						{
							((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
						}
					}
				}
				
			}
		}
		else if(mode == 110)
		{
			for(int i = 0; i < mThumbnailObjectList.Count; i ++)
			{
				HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
				if(tempClass != null)
				{	
					if(tempClass.m_nEvolutionSQ == 0)
					{
						((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
					}
					
					// A baseheroMSQ of 0 skips the base-hero check in every mode.
					if(baseheroMSQ != 0)
					{
						if(tempClass.m_nMyHeroSQ == baseheroMSQ)
						{
							((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
						}
					}
				}
				
			}
		}
		else if(mode != 0)
		{
			long nHero1 = CMData.instance.GetReservePartyHeroMSQ(1);
			long nHero2 = CMData.instance.GetReservePartyHeroMSQ(2);
			long nHero3 = CMData.instance.GetReservePartyHeroMSQ(3);
			long nHero4 = CMData.instance.GetReservePartyHeroMSQ(4);
			long nHero5 = CMData.instance.GetReservePartyHeroMSQ(5);
			
			for(int i = 0; i < mThumbnailObjectList.Count; i ++)
			{
				HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
				if(tempClass != null)
				{
					if(tempClass.m_nMyHeroSQ == nHero1 || tempClass.m_nMyHeroSQ == nHero2 || tempClass.m_nMyHeroSQ == nHero3 || tempClass.m_nMyHeroSQ == nHero4 || tempClass.m_nMyHeroSQ == nHero5)
					{
						((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
					}
					
					if(baseheroMSQ != 0)
					{
						if(tempClass.m_nMyHeroSQ == baseheroMSQ)
						{
							((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
						}
					}
				}
				
			}
			
			// Mode 1 stops there, mode 2 also disables heroes with m_bBongIn, and any other mode
			// also disables heroes with a nonzero socket SQ; for example, mode 3 applies all three
			// checks.
			if(mode != 1)
			{
				for(int i = 0; i < mThumbnailObjectList.Count; i ++)
				{
					HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
					if(tempClass != null)
					{
						if(tempClass.m_bBongIn == true)
						{
							((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
						}
					}
					
				}
				
				if(mode != 2)
				{
					for(int i = 0; i < mThumbnailObjectList.Count; i ++)
					{
						HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
						if(tempClass != null)
						{
							if(tempClass.m_nSocket1_HeroSQ != 0 || tempClass.m_nSocket2_HeroSQ != 0 
							  || tempClass.m_nSocket3_HeroSQ != 0 || tempClass.m_nSocket4_HeroSQ != 0 || tempClass.m_nSocket5_HeroSQ != 0)
							{
								((Obj_CharThumbnail)mThumbnailObjectList[i]).SetSelectable(false);
							}
						}
						
					}
				}
			}
		}

	}
	
	private void PageInit()
	{


		mSelectHeroThumbnailList.Clear();
		mSelectHeroList.Clear();

		// The page is moved to x = 3000 to take it off screen, and its own z is kept.
		gameObject.transform.localPosition				= new Vector3(3000,0,gameObject.transform.localPosition.z);
		


	}
	
	// PageSceneIn 연출 하기 위한 함수
	private void StartSceneInAni()
	{
			PageInit();
			gameObject.transform.localPosition				= new Vector3(0,0,gameObject.transform.localPosition.z);

			
			
			UIDraggablePanel mDraggablePanel = mParent_ThumbnailList.GetComponent<UIDraggablePanel>();
			// Dragging stays off while the halves slide in and is turned back on in SceneInAniEnd.
			mDraggablePanel.enabled = false;
			
			
			// Both tweens name SceneInAniEnd as their completion callback, so it runs once for
			// each finished tween and must give the same result when called again.
			iTween.MoveTo(mMove_Right,iTween.Hash("islocal",true,"position",new Vector3(0,0,0),"ignoretimescale",true,"time",0.2f,"easetype",iTween.EaseType.easeInQuad,"looptype",iTween.LoopType.none, "oncomplete", "SceneInAniEnd" , "oncompletetarget", this.gameObject));
			iTween.MoveTo(mMove_Left,iTween.Hash("islocal",true,"position",new Vector3(0,0,0),"ignoretimescale",true,"time",0.2f,"easetype",iTween.EaseType.easeInQuad,"looptype",iTween.LoopType.none, "oncomplete", "SceneInAniEnd" , "oncompletetarget", this.gameObject));

			
			if(mIsUseHelp == true)
			{
				mObj_Help.SetActiveRecursively(true);
			}
			else
			{
				mObj_Help.SetActiveRecursively(false);
			}
	}
	
	private void SceneInAniEnd()
	{
		mParent_ThumbnailList.transform.localPosition		= new Vector3(0,0,0);

		
		UIPanel mPanel = mParent_ThumbnailList.GetComponent<UIPanel>();
		// The clip range is centre x, centre y, width and height, chosen by list mode and help
		// text; for example, "single" mode with help uses centre y -38 and height 715.
		if(mListMode == "single")
		{
			if(mIsUseHelp == true)
			{
				mPanel.clipRange				= new Vector4(0, 0+(-38), 750,725-10);
				mObj_BottomInfo.transform.localPosition		= new Vector3(-439.8f,-438f,0);
			}
			else
			{
				mPanel.clipRange				= new Vector4(0,0,750,790);
				mObj_BottomInfo.transform.localPosition		= new Vector3(-439.8f,-438f,0);
			}
		}
		else
		{
			if(mIsUseHelp == true)
			{
				mPanel.clipRange				= new Vector4(0, 36+0,750,548+22);
				mObj_BottomInfo.transform.localPosition		= new Vector3(-439.8f,-291,0);
			}
			else
			{
				mPanel.clipRange				= new Vector4(0, 73, 750, 640);
				mObj_BottomInfo.transform.localPosition		= new Vector3(-439.8f,-291,0);
			}
		}

		UIDraggablePanel mDraggablePanel = mParent_ThumbnailList.GetComponent<UIDraggablePanel>();
		mDraggablePanel.enabled = true;
		// After the clip area changes, the scroll position is reset so the list starts at its
		// first row.
		mDraggablePanel.ResetPosition();
	}




	// PageSceneOut 연출 하기 위한 함수
	private void StartSceneOutAni()
	{
		// Only the right half's tween calls SceneOutAniEnd, so the page moves off screen once.
		iTween.MoveTo(mMove_Right,iTween.Hash("islocal",true,"position",new Vector3(900,0,0),"ignoretimescale",true,"time",0.2f,"easetype",iTween.EaseType.easeInQuad,"looptype",iTween.LoopType.none, "oncomplete", "SceneOutAniEnd" , "oncompletetarget", this.gameObject));
		iTween.MoveTo(mMove_Left,iTween.Hash("islocal",true,"position",new Vector3(-900,0,0),"ignoretimescale",true,"time",0.2f,"easetype",iTween.EaseType.easeInQuad,"looptype",iTween.LoopType.none));
	}
	
	// PageSceneOut 연출 하기 위한 함수
	private void SceneOutAniEnd()
	{
		gameObject.transform.localPosition				= new Vector3(3000,0,gameObject.transform.localPosition.z);
	}
	
	// 이 하단 함수들은 외부에서 호출되는 함수

	public void DeleteAllHeroThumbnail()
	{
		if(mThumbnailObjectList.Count > 0)
		{
			// The fixed thumbnail is removed from the list first so the destroy loop does not
			// destroy it; it stays in the scene for the next ShowHeroList call.
			if(mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true )
			{
				mThumbnailObjectList.RemoveAt(0);
			}
		}
		
		for(int i = 0; i < mThumbnailObjectList.Count; i ++)
		{
			Object.Destroy(((Obj_CharThumbnail)mThumbnailObjectList[i]).gameObject);
		}
		mThumbnailObjectList.Clear();
	}
	
	// 외부에서 HeroClass 리스트를 받는 리프레쉬 함수...
	public void SetHeroList(ArrayList herolist)
	{
		bool isthrowobject = false;

		// When the fixed thumbnail is present, one more slot is counted so the heroes start at
		// index 1.
		if(mThumbnailObjectList.Count > 0)
		{
			if(mThumbnailObjectList[0].Equals(mObj_ThrowThumbnail) == true )
			{
				isthrowobject = true; 
			}
		}	
		
		mNowBoxListCount = herolist.Count;
		
		int realherolist = herolist.Count;
		if(isthrowobject == true)
		{
			realherolist ++;
		}
		
		
		// The pool is grown to the larger of the needed slot count and the inventory cap; for
		// example, a cap of 20 with 25 heroes and no fixed thumbnail gives 25 thumbnails.
		if(CMData.instance.mPlayerInfo.m_nMaxHeroInven < realherolist)
		{
			CreateHeroThumbnail(realherolist);
		}
		else
		{
			CreateHeroThumbnail(CMData.instance.mPlayerInfo.m_nMaxHeroInven);
		}
		
		mlb_HoldHeroInfoTxt.SetText_String(CMData.instance.GetText(90038) + " : "
											+InventoryManager.instance.mHoldHeroListCount_Now 
											+ "/" +CMData.instance.mPlayerInfo.m_nMaxHeroInven);
		
		RefreshHeroInfo_All(herolist,isthrowobject);
	}
	
	public void ResetSelectHeroList()
	{
		for(int i = 0; i < mSelectHeroThumbnailList.Count; i ++)
		{
			((Obj_CharThumbnail)mSelectHeroThumbnailList[i]).SetSelectNum(-1);
		}
		mSelectHeroThumbnailList.Clear();
		mSelectHeroList.Clear();		
	}
	
	public void SelectHero_Protect(bool isprotect)
	{
		for(int i = 0; i < mSelectHeroThumbnailList.Count; i ++)
		{
			((Obj_CharThumbnail)mSelectHeroThumbnailList[i]).SetProtect(isprotect);
		}
		
		// The protect flag is applied, then the selection is dropped and the number badges are
		// cleared.
		ResetSelectHeroList();
	}
	
	public void RefreshHeroInfo_All(ArrayList herolist,bool isthrow)
	{
		int count = 0;
		if(isthrow == true)
		{
			count ++;
		}
		
		// Each slot is registered again with the tap callback; thumbnails call it by this method
		// name, so renaming CallReceive_SelectHeroObject breaks the taps.
		for(int i = 0; i < herolist.Count; i ++)
		{
			((Obj_CharThumbnail)mThumbnailObjectList[count+i]).SettingHeroInfo((HeroClass)herolist[i],false);
			((Obj_CharThumbnail)mThumbnailObjectList[count+i]).SetSendMessageFunction(this.gameObject,"CallReceive_SelectHeroObject",null);
		}
		
		// Slots after the heroes, up to the inventory cap, get no hero and show as empty; slots
		// past the cap are deactivated. For example, with a cap of 30, 12 heroes, no fixed
		// thumbnail and 35 objects, slots 0-11 show heroes, slots 12-29 are empty and slots 30-34
		// are hidden.
		if(CMData.instance.mPlayerInfo.m_nMaxHeroInven >= herolist.Count)
		{
			for(int i = herolist.Count; i < CMData.instance.mPlayerInfo.m_nMaxHeroInven; i ++)
			{
				((Obj_CharThumbnail)mThumbnailObjectList[count+i]).SettingHeroInfo(null,false);
				((Obj_CharThumbnail)mThumbnailObjectList[count+i]).SetSendMessageFunction(this.gameObject,"CallReceive_SelectHeroObject",null);
			}
			
			if(CMData.instance.mPlayerInfo.m_nMaxHeroInven < mThumbnailObjectList.Count)
			{
				for(int i = CMData.instance.mPlayerInfo.m_nMaxHeroInven; i < mThumbnailObjectList.Count-count; i ++)
				{
					((Obj_CharThumbnail)mThumbnailObjectList[count+i]).gameObject.SetActiveRecursively(false);
				}
			}
		}
	}
	
	// 선택된 영웅을 찾기 위한 리스트를 실제 이미지에 보여짐에 따라 정렬함..
	private void RefreshSelect_All()
	{
		// Each hero still in mSelectHeroList is matched by SQ to the first thumbnail showing it,
		// and that thumbnail's badge becomes the hero's place in the list plus one; a hero with no
		// matching thumbnail is left out of the thumbnail list.
		mSelectHeroThumbnailList.Clear();
		
		
		for(int i = 0; i < mSelectHeroList.Count; i ++ )
		{
			for(int k = 0; k < mThumbnailObjectList.Count; k ++ )
			{
				HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[k]).GetHeroInfo();
				
				if(tempClass != null)
				{
					if(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ == tempClass.m_nMyHeroSQ)
					{
						mSelectHeroThumbnailList.Add((Obj_CharThumbnail)mThumbnailObjectList[k]);
						((Obj_CharThumbnail)mThumbnailObjectList[k]).SetSelectNum(i+1);
						break;
					}
				}
			}
		}
	}
	
	// 개별의 자식 오브젝트로부터 메시지를 여기 함수로 받음
	private void CallReceive_SelectHeroObject (GameObject gObj)
	{
		// 설정한 함수가 있으면
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			// 영웅 객체로 메시지를 보낸 클래스 객체를 얻음
			Obj_CharThumbnail tempObject = (Obj_CharThumbnail)(gObj.GetComponent("Obj_CharThumbnail"));
			// The tapped thumbnail reports its hero; an empty slot returns here, so the target
			// never receives a null hero.
			HeroClass tempClass = tempObject.GetHeroInfo();
			
			if(tempClass == null)
			{
				return;
			}
			
			
			// The target is told about every tap on a hero, before the selection changes,
			// including taps that deselect and taps refused because the limit is reached.
			mFunctionTarget.SendMessage(mFunctionName, tempClass);		// 함수 실행
			
			
			if(mListMode == "single")
			{

			}
			// 보관함 선택이 아닌경우
			else
			{
				
				// Tapping a hero that is already selected removes it from both lists and clears
				// its badge.
				bool issameObject = false;
				// 이미 선택한 리스트 중에 똑같은 영웅이 있으면 비선택 상태로 변경함
				for(int i = 0; i < mSelectHeroThumbnailList.Count; i ++)
				{
					// 리스트 객체의 영웅과 누르 객체의 영웅의 ID가 같으면
					if(((Obj_CharThumbnail)mSelectHeroThumbnailList[i]).GetHeroInfo().m_nMyHeroSQ == tempClass.m_nMyHeroSQ)
					{
						((Obj_CharThumbnail)mSelectHeroThumbnailList[i]).SetSelectNum(-1);
						mSelectHeroThumbnailList.RemoveAt(i);
						issameObject = true;
						break;
					}
				}
				
				if(issameObject)
				{
					for(int i = 0; i < mSelectHeroList.Count; i ++)
					{
						if(((HeroClass)mSelectHeroList[i]).m_nMyHeroSQ == tempClass.m_nMyHeroSQ)
						{
							mSelectHeroList.RemoveAt(i);
							break;
						}
					}
				}
				else
				{
					// A new hero is added only below the limit; when the selection is full the tap
					// is still forwarded, but nothing is selected.
					if(mSelectHeroThumbnailList.Count < mSelectLimitCount)
					{
						mSelectHeroThumbnailList.Add(tempObject);
						mSelectHeroList.Add(tempClass);
					}
				}
				
				// Badges are renumbered from 1 after each change, so deselecting number 2 of three
				// turns the old number 3 into number 2.
				for(int i = 0; i < mSelectHeroThumbnailList.Count; i ++)
				{
					((Obj_CharThumbnail)mSelectHeroThumbnailList[i]).SetSelectNum(i+1);
				}
			}
			
			
		}
	}
	
	public void DeleteNewTxt_inHeroThumbnail(HeroClass hero)
	{
		for(int i = 0; i < mThumbnailObjectList.Count; i++)
		{
			HeroClass tempClass = ((Obj_CharThumbnail)mThumbnailObjectList[i]).GetHeroInfo();
			if(tempClass != null && tempClass.m_nMyHeroSQ == hero.m_nMyHeroSQ)
			{
				
				// The info label is hidden only when the hero is in none of deck slots 1 to 5.
				long nHero1 = CMData.instance.GetDeckHeroMSQ(1);
				long nHero2 = CMData.instance.GetDeckHeroMSQ(2);
				long nHero3 = CMData.instance.GetDeckHeroMSQ(3);
				long nHero4 = CMData.instance.GetDeckHeroMSQ(4);
				long nHero5 = CMData.instance.GetDeckHeroMSQ(5);
			
				if(tempClass.m_nMyHeroSQ != nHero1 && tempClass.m_nMyHeroSQ != nHero2
				   && tempClass.m_nMyHeroSQ != nHero3 && tempClass.m_nMyHeroSQ != nHero4 && tempClass.m_nMyHeroSQ != nHero5)
				{
					((Obj_CharThumbnail)mThumbnailObjectList[i]).lb_InfoTxt.gameObject.SetActiveRecursively(false);	
				}
				
				
				// The inventory's new flag is cleared and the main button info is refreshed once
				// for each thumbnail that matches the hero's SQ.
				InventoryManager.instance.ResetNew_OneHero(tempClass.m_nMyHeroSQ);
				PageManager.instance.Refresh_MainBtnInfo();
			}
		}
	}
}

/*
 * Creates six footer tab buttons at runtime as children of this object, sends their clicks to
 * PageManager and sets which tab looks selected. It also shows count badges on the hero and gacha
 * tabs. A mini notice ticker steps through a shared list in CMData. The ticker repeats because
 * Invoke and the iTween oncomplete callback lead back into ShowMiniNotice. The button fields are
 * filled in Start, so BtnActive_All and BtnReSet depend on Start having run.
 */
using System;
using UnityEngine;

public class Page_MainBtn : MonoBehaviour
{

	/// <summary>
	/// These fields are public, but Start replaces each one with a newly created component, so
	/// anything assigned in the Inspector is overwritten.
	/// </summary>
	public CombineBtn mBtnPutter1 = null;
	public CombineBtn mBtnPutter2 = null;
	public CombineBtn mBtnPutter3 = null;
	public CombineBtn mBtnPutter4 = null;
	public CombineBtn mBtnPutter5 = null;
	public CombineBtn mBtnPutter6 = null;
	
	public GameObject mp_HeroTab_NewHero = null;
	public MultiLanguageLabel mlb_HeroTab_NewHero = null;
	
	public GameObject mp_GachaTab_HonorGachaCount = null;
	public MultiLanguageLabel mlb_GachaTab_HonorGachaCount = null;
	
	public GameObject mp_MailTab_MailCount = null;
	public MultiLanguageLabel mlb_MailTab_MailCount = null;
	
	public MultiLanguageLabel mlb_MiniNotice = null;
	
	public GameObject mObj_MainBtnActive = null;
	
	
	// Use this for initialization
	void Start ()
	{
		// Each button lives on its own empty child object at y -570. The x positions step by about
		// 120 (-298.09, -178.38, -58.99 and so on), which matches the 120 width given to
		// SetButtonInfo.
		GameObject mObj_pluttener1 = new GameObject();
		mObj_pluttener1.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener1.gameObject.transform.localPosition = new Vector3(-298.0902f,-570f,0);
		this.mBtnPutter1 = mObj_pluttener1.AddComponent<CombineBtn>();
	
		// The first and last buttons use the left and right end sprites and the four middle ones
		// use the middle sprite. This object and the method names ClickBtn and BtnReSet are passed
		// in, together with the id string that those methods and BtnActive_All compare against.
		this.mBtnPutter1.SetButtonInfo("putter",120f,141f,
									"footer_left_on","footer_btn05_on",string.Empty,0f,
									"footer_btn05",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_home");
	
		GameObject mObj_pluttener2 = new GameObject();
		mObj_pluttener2.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener2.gameObject.transform.localPosition = new Vector3(-178.3752f,-570f,0);
		this.mBtnPutter2 = mObj_pluttener2.AddComponent<CombineBtn>();
	
		this.mBtnPutter2.SetButtonInfo("putter",120f,141f,
									"footer_middle_on","footer_btn01_on",string.Empty,0f,
									"footer_btn01",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_play");

		GameObject mObj_pluttener3 = new GameObject();
		mObj_pluttener3.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener3.gameObject.transform.localPosition = new Vector3(-58.9902f,-570f,0);
		this.mBtnPutter3 = mObj_pluttener3.AddComponent<CombineBtn>();
		
		this.mBtnPutter3.SetButtonInfo("putter",120f,141f,
									"footer_middle_on","footer_btn02_on",string.Empty,0f,
									"footer_btn02",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_pvp");	
		
		GameObject mObj_pluttener4 = new GameObject();
		mObj_pluttener4.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener4.gameObject.transform.localPosition = new Vector3(60.2098f,-570f,0);
		this.mBtnPutter4 = mObj_pluttener4.AddComponent<CombineBtn>();		
		
		this.mBtnPutter4.SetButtonInfo("putter",120f,141f,
									"footer_middle_on","footer_btn03_on",string.Empty,0f,
									"footer_btn03",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_hero");
		
		GameObject mObj_pluttener5 = new GameObject();
		mObj_pluttener5.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener5.gameObject.transform.localPosition = new Vector3(179.7098f,-570f,0);
		this.mBtnPutter5 = mObj_pluttener5.AddComponent<CombineBtn>();			
		
		this.mBtnPutter5.SetButtonInfo("putter",120f,141f,
									"footer_middle_on","footer_btn04_on",string.Empty,0f,
									"footer_btn04",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_shop");
		
		GameObject mObj_pluttener6 = new GameObject();
		mObj_pluttener6.gameObject.transform.parent  = gameObject.transform;
		mObj_pluttener6.gameObject.transform.localPosition = new Vector3(299.0098f,-570f,0);
		this.mBtnPutter6 = mObj_pluttener6.AddComponent<CombineBtn>();

		this.mBtnPutter6.SetButtonInfo("putter",120f,141f,
									"footer_right_on","footer_btn06_on",string.Empty,0f,
									"footer_btn06",
									gameObject,
									"ClickBtn",
									"BtnReSet",
									"gomainpage_gacha");
		
		// The active overlay and the hero and gacha badges start hidden. ShowMiniNotice then
		// starts the ticker loop, which keeps running for the life of this object.
		mObj_MainBtnActive.gameObject.SetActiveRecursively(false);
		this.mp_HeroTab_NewHero.SetActiveRecursively(false);		
		this.mp_GachaTab_HonorGachaCount.SetActiveRecursively(false);
		ShowMiniNotice();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Only the button whose id equals btnName is activated and the other five are disabled. An id
	/// that matches no button disables all six.
	/// </summary>
	public void BtnActive_All(string btnName)
	{
		if(btnName != "gomainpage_home")
		{
			this.mBtnPutter1.SetDisable();
		}
		else
		{
			this.mBtnPutter1.SetActive();	
		}
		
		if(btnName != "gomainpage_play")
		{
			this.mBtnPutter2.SetDisable();
		}
		else
		{
			this.mBtnPutter2.SetActive();	
		}
		
		if(btnName != "gomainpage_pvp")
		{
			this.mBtnPutter3.SetDisable();
		}
		else
		{
			this.mBtnPutter3.SetActive();	
		}
		
		if(btnName != "gomainpage_hero")
		{
			this.mBtnPutter4.SetDisable();
		}
		else
		{
			this.mBtnPutter4.SetActive();	
		}
		
		if(btnName != "gomainpage_shop")
		{
			this.mBtnPutter5.SetDisable();
		}
		else
		{
			this.mBtnPutter5.SetActive();	
		}
		
		if(btnName != "gomainpage_gacha")
		{
			this.mBtnPutter6.SetDisable();
		}
		else
		{
			this.mBtnPutter6.SetActive();	
		}		
	}
	
	/// <summary>
	/// Unlike BtnActive_All, this never activates the named button. It only disables the other five
	/// and leaves the named one as it is.
	/// </summary>
	public void BtnReSet(string btnName)
	{
		if(btnName != "gomainpage_home")
		{
			this.mBtnPutter1.SetDisable();
		}
		
		if(btnName != "gomainpage_play")
		{
			this.mBtnPutter2.SetDisable();
		}
		
		if(btnName != "gomainpage_pvp")
		{
			this.mBtnPutter3.SetDisable();
		}
		
		if(btnName != "gomainpage_hero")
		{
			this.mBtnPutter4.SetDisable();
		}
		
		if(btnName != "gomainpage_shop")
		{
			this.mBtnPutter5.SetDisable();
		}
		
		if(btnName != "gomainpage_gacha")
		{
			this.mBtnPutter6.SetDisable();
		}	
	}
	
	/// <summary>
	/// The flag is inverted here: passing true hides the overlay and passing false shows it.
	/// </summary>
	public void SetMainBtnActive(bool isactive)
	{
		mObj_MainBtnActive.SetActiveRecursively(!isactive);
	}
	
	/// <summary>
	/// The click sound plays before the id is handed to PageManager, which decides what the tab
	/// does.
	/// </summary>
	void ClickBtn(string btnName)
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
		
		PageManager.instance.Click_MainBtn(btnName);
	}
	
	public void ShowMiniNotice()
	{
		// An empty list shows blank text but still runs the animation. The loop therefore keeps
		// cycling and picks up notices that are added later.
		if(CMData.instance.mMini_NoticeList.Count == 0)
		{
			mlb_MiniNotice.SetText_String(string.Empty);
			
		}else
		{
			// This resets an index left too large by a list that shrank between calls. For
			// example, with count 3 and a stored index of 3, it reads entry 0.
			if(CMData.instance.mMini_NoticeList_index >= CMData.instance.mMini_NoticeList.Count)
			{
				CMData.instance.mMini_NoticeList_index = 0;			
			}
			
			mlb_MiniNotice.SetText_String((string)CMData.instance.mMini_NoticeList[CMData.instance.mMini_NoticeList_index]);
		
			// The index advances and wraps after the read, so with three notices the entries shown
			// go 0, 1, 2, 0.
			CMData.instance.mMini_NoticeList_index += 1;
			if(CMData.instance.mMini_NoticeList_index >= CMData.instance.mMini_NoticeList.Count)
			{
				CMData.instance.mMini_NoticeList_index = 0;			
			}
		}
		
		MiniNotice_SceneInAni();
	}	
	
	private void MiniNotice_SceneInAni()
	{
		// The label is snapped off to the right at x 750 and slid in to x -340 over 0.5 seconds,
		// ignoring time scale. After 3 seconds it starts scrolling out.
		mlb_MiniNotice.gameObject.transform.localPosition = new Vector3(750f, mlb_MiniNotice.gameObject.transform.localPosition.y, -1f);
		
		iTween.MoveTo(mlb_MiniNotice.gameObject, iTween.Hash("islocal",true, "position", new Vector3(-340f,mlb_MiniNotice.gameObject.transform.localPosition.y ,-1f), "ignoretimescale", true,
			"time",  0.5f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
		
		Invoke("MiniNotice_SceneOutAni",3f);
	}
	
	private void MiniNotice_SceneOutAni()
	{
		float labelsize_x = mlb_MiniNotice.GetLabelSize_x();
		
		
		// The target lies the label width plus 300 beyond -340, and the duration is the width
		// times 0.01. For a 500-wide label, the label moves to -1140 over 5 seconds. When it
		// finishes, ShowMiniNotice runs on this object, which shows the next notice.
		iTween.MoveTo(mlb_MiniNotice.gameObject, iTween.Hash("islocal",true, "position", 
			new Vector3(-340f-(labelsize_x+300f),mlb_MiniNotice.gameObject.transform.localPosition.y ,-1f), "ignoretimescale", true,
			"time",   labelsize_x*0.01f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
			"oncomplete","ShowMiniNotice","oncompletetarget",gameObject));
	}
	
	public void Refresh_TabInfo()
	{
		int newherocount = InventoryManager.instance.GetNewHeroCount();
		if(newherocount > 0)
		{
			mp_HeroTab_NewHero.SetActiveRecursively(true);
			mlb_HeroTab_NewHero.SetText_String(newherocount.ToString());
		}else
		{
			mp_HeroTab_NewHero.SetActiveRecursively(false);
		}
		
		// Integer division gives the number of whole honor gacha pulls. For example, 250 points
		// with a limit of 100 shows a badge of 2, and anything below the limit hides the badge.
		int honorgachacount = CMData.instance.mPlayerInfo.m_nHonorPoint/CMDefineData.CM_HONORGACHALIMIT;
		if(honorgachacount > 0)
		{
			mp_GachaTab_HonorGachaCount.SetActiveRecursively(true);
			mlb_GachaTab_HonorGachaCount.SetText_String(honorgachacount.ToString());
		}else
		{
			mp_GachaTab_HonorGachaCount.SetActiveRecursively(false);
		}
	}
}

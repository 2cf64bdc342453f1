/*
 * Shows every sprite of a given atlas as a banner and, when there is more than one, rolls to the
 * next sprite each time a timer runs out. ShowRollingBanner must be called first. It clones one
 * sprite object per atlas entry and parks the clones to the side. It also sizes the clip panel and
 * collider, and puts the first clone at the origin. Update then counts time and calls GoNext,
 * which slides the current clone down and brings the next one in from above. ClickMe passes a
 * click on to the target object by message name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Rolling Banner Obj
/// </summary>
public class Obj_RollingBanner : MonoBehaviour {
	
	public UISprite mObj_Sprite;
	public Transform mObj_Parent;
	
	private UIAtlas mBannerAtlas;
	private List<string> mSpriteList = new List<string>();
	private int mSpriteList_Index;
	private ArrayList mSpriteObjList;

	private bool misRolling;
	private float mShowTime_Max;
	private float mShowTime_Now;
	private float mBannerMaxWidth;
	private float mBannerMaxHeight;
	
	
	private GameObject mFunctionTarget;
	private string mFunctionName;
	
	void Awake()
	{
		mSpriteObjList = new ArrayList();
		misRolling = false;
	}
	
	// 초기화
	void Start () {
	}
	
	void Update () {
		if(misRolling)
		{
			mShowTime_Now += Time.deltaTime;
			// When the timer reaches argTime it restarts from zero before the roll, so the banners
			// change about every argTime seconds.
			if(mShowTime_Now >= mShowTime_Max)
			{
				mShowTime_Now = 0f;
				GoNext();
			}
		}
	}
	
	/// <summary>
	/// Returns true in every path; argTime is the number of seconds between rolls, and ftarget and
	/// fname are kept for ClickMe.
	/// </summary>
	public bool ShowRollingBanner(UIAtlas argAtlas, float argTime, GameObject ftarget, string fname)
	{
		mShowTime_Max = argTime;
		mShowTime_Now = 0f;
		
		mBannerMaxWidth = 0f;
		mBannerMaxHeight = 0f;
		
		mSpriteList = argAtlas.GetListOfSprites();

		mFunctionTarget = ftarget;
		mFunctionName = fname;
		
		BoxCollider bc = this.gameObject.GetComponent<BoxCollider>();
		UIPanel panel = this.gameObject.GetComponent<UIPanel>();
		
		for(int i = 0 ; i < mSpriteList.Count ; i++)
		{
			UISprite tempsprite = (UISprite)Instantiate(mObj_Sprite); 
			tempsprite.gameObject.transform.parent = mObj_Parent;
			// Clones start off to the side at x = 750; GoNext sets x to 0 whenever it brings one
			// in.
			tempsprite.gameObject.transform.localPosition = new Vector3 (750 , 0,0);
			tempsprite.atlas = argAtlas;
			tempsprite.spriteName = mSpriteList[i];
			tempsprite.MakePixelPerfect();
			tempsprite.pivot = UIWidget.Pivot.Center;
			
			// The clip range and collider take the largest scale seen so far, so after the loop
			// they fit the widest and the tallest sprite.
			if(mBannerMaxWidth < tempsprite.gameObject.transform.localScale.x)
			{
				mBannerMaxWidth = tempsprite.gameObject.transform.localScale.x;
			}
			if(mBannerMaxHeight < tempsprite.gameObject.transform.localScale.y)
			{
				mBannerMaxHeight = tempsprite.gameObject.transform.localScale.y;
			}
			panel.clipRange = new Vector4(0, 0, mBannerMaxWidth, mBannerMaxHeight);
			bc.size = new Vector3(mBannerMaxWidth, mBannerMaxHeight, 1f);
			
			mSpriteObjList.Add(tempsprite);
			
		}
		
		// A single banner has nothing to roll to, so the timer stays off.
		if(mSpriteList.Count > 1)
		{
			misRolling = true;
		}
		else
		{
			misRolling = false;
		}
		mSpriteList_Index = 0;
		((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject.transform.localPosition = new Vector3(0,0,0);
		
		return true;
	}
	
	private void GoNext()
	{
		if(mSpriteList_Index >= 0)
		{
			// The outgoing sprite slides 1.5 banner heights down while the incoming one starts 1.5
			// heights above and slides to the origin. With a height of 200 they move from 0 to
			// -300 and from 300 to 0, both over 0.5 s regardless of time scale.
			iTween.MoveTo(((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject, 
							iTween.Hash("islocal", true,
										"position", new Vector3(0f, ((mBannerMaxHeight + mBannerMaxHeight/2)*-1), 0f),
										"ignoretimescale", true,
										"time", 0.5f,
										"easetype", iTween.EaseType.linear,
										"looptype", iTween.LoopType.none));		
		}

		// Wraps round: with three sprites, index 2 goes back to 0.
		mSpriteList_Index++;
		if(mSpriteList_Index >= mSpriteList.Count)
		{
			mSpriteList_Index = 0;
		}
		((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject.transform.localPosition = new Vector3( (0), mBannerMaxHeight + mBannerMaxHeight/2 , 0);
		
		iTween.MoveTo(((UISprite)mSpriteObjList[mSpriteList_Index]).gameObject, 
						iTween.Hash("islocal", true,
									"position", new Vector3(0,0,0),
									"ignoretimescale", true,
									"time", 0.5f,
									"easetype", iTween.EaseType.linear,
									"looptype", iTween.LoopType.none));
	}
	
	void ClickMe()
	{
		// Sends the message with no argument, and only when a target and a non-empty name were
		// given.
		if(mFunctionTarget != null && mFunctionName != string.Empty)
		{
			mFunctionTarget.SendMessage(mFunctionName);
		}
	}
	
}

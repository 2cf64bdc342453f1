/*
 * Swaps a before image for an after image by animating the clip regions of two NGUI panels frame
 * by frame. The start methods arm a mode and set the opening clip rectangles, Update advances
 * whichever mode is armed, and both modes share mNowClipping_Height as their progress counter.
 * OnGUI offers buttons to reset or start each mode.
 */
using UnityEngine;

public class Ani_Evolve : MonoBehaviour {

	public UIPanel mPn_BeforeChar;
	public UISprite mimg_BeformChar;
	
	public UIPanel mPn_AfterChar;
	public UISprite mimg_AfterChar;
	
	public GameObject mLineAni;
	
	float mMaxClipping_Height = 500f;
	float mNowClipping_Height;
	
	bool misLineAni;
	
	/// <summary>
	/// 0 means the scale mode is idle, 1 shrinks the before panel and 2 grows the after panel.
	/// </summary>
	int misScaleAniStep;
	
	void Start () 
	{
		misLineAni = false;
		
		mLineAni.SetActiveRecursively(false);
		
		misScaleAniStep = 0;
	}
	
	void Update () 
	{
		// part : 라인 진화
		if(misLineAni == true)
		{
			// Advances 10 per frame, so the wipe lasts 50 frames from 0 to 500; the after region
			// starts 500 below and reaches 0 as the before region moves away.
			mNowClipping_Height += 10;
			
			mPn_BeforeChar.clipRange = new Vector4(0,mNowClipping_Height,750f,500f);
			
			mPn_AfterChar.clipRange = new Vector4(0,mNowClipping_Height - mMaxClipping_Height,750f,500f);
			
			mLineAni.transform.localPosition = new Vector3(0,-315f+mNowClipping_Height,-10);
			
			if(mNowClipping_Height >= mMaxClipping_Height)
			{
				misLineAni = false;
				
				mLineAni.SetActiveRecursively(false);
			}
		}
		
		// part : 스케일 진화
		if(misScaleAniStep > 0)
		{
			if(misScaleAniStep == 1)
			{
				mNowClipping_Height += 20;
				
				// Both sides shrink by 20 per frame; at 500 the size would be 250 by 0, so it is
				// forced to 0.1 by 0.1 instead.
				mPn_BeforeChar.clipRange = new Vector4(0,0,750f-mNowClipping_Height,500f-mNowClipping_Height);
				
				if(mNowClipping_Height >= mMaxClipping_Height)
				{
					mPn_BeforeChar.clipRange = new Vector4(0,0,0.1f,0.1f);
					misScaleAniStep = 2;
					mNowClipping_Height = 0;
				}
			}
			// Not an else: when step 1 finishes it sets step 2, and this block runs in the same
			// frame, so the after region starts at 20 rather than 0.
			if(misScaleAniStep == 2)
			{
				mNowClipping_Height += 20;
				
				mPn_AfterChar.clipRange = new Vector4(0,0,mNowClipping_Height,mNowClipping_Height);
				
				if(mNowClipping_Height >= mMaxClipping_Height)
				{
					mPn_AfterChar.clipRange = new Vector4(0,0,750f,500f);
					misScaleAniStep = 0;
					mNowClipping_Height = 0;
				}
			}
		}
	}

	// 라인 진화 시작
	void StartEvolveAni_Line()
	{
		mMaxClipping_Height = 500f;
		
		mNowClipping_Height = 0;
			
		misLineAni = true;
		
		mPn_BeforeChar.clipRange = new Vector4(0,0,750f,500f);
			
		mPn_AfterChar.clipRange = new Vector4(0,mMaxClipping_Height * -1,750f,500f);
			
		mLineAni.SetActiveRecursively(true);
			
		mLineAni.transform.localPosition = new Vector3(0,-315f,-10);
	}
	
	// 스케일 진화
	void StartEvolveAni_Scale()
	{
		mMaxClipping_Height = 500f;
		
		mNowClipping_Height = 0;
		
		misScaleAniStep = 1;
		
		mPn_BeforeChar.clipRange = new Vector4(0,0,750f,500f);
		
		mPn_AfterChar.clipRange = new Vector4(0,0,0.1f,0.1f);
	}
	
	void OnGUI()
	{
		if (GUI.Button(new Rect(0,0,50,50), "1reset"))
		{
			mPn_BeforeChar.clipRange = new Vector4(0,0,750f,500f);
			
			mPn_AfterChar.clipRange = new Vector4(0,mMaxClipping_Height * -1,750f,500f);
			
			mLineAni.SetActiveRecursively(false);
			
			mLineAni.transform.localPosition = new Vector3(0,-315f,-10);
		}
		if (GUI.Button(new Rect(50,0,50,50), "1start"))
		{
			StartEvolveAni_Line();
		}
		if (GUI.Button(new Rect(0,50,50,50), "2reset"))
		{
			mPn_BeforeChar.clipRange = new Vector4(0,0,750f,500f);
			
			mPn_AfterChar.clipRange = new Vector4(0,0,0.1f,0.1f);
			
			misScaleAniStep = 0;
		}
		if (GUI.Button(new Rect(50,50,50,50), "2start"))
		{
			StartEvolveAni_Scale();
		}
	}
}

/*
 * Drives one hero thumbnail cell: it draws a HeroClass as an empty frame, a secret frame, an
 * "empty" slot, a helper or an ordinary hero with level, badges and status text. Callers first
 * register a SendMessage target, then call SetSelectable and SettingHeroInfo, and may layer
 * SetSelectNum, SetProtect or SetNothing on top. OnPress and Update together tell a short tap from
 * a long hold. A tap sends the registered message. A hold of more than 0.3 s opens the hero info
 * page and clears the hero's new flag.
 */
using UnityEngine;

public class Obj_CharThumbnail : MonoBehaviour 
{
	public UISprite img_ThumbnailSpr;
	public UISprite img_NumBgandLock;
	public UISprite img_black;
	
	public GameObject img_LevelBg;
	
	public MultiLanguageLabel lb_SelectNum;
	public MultiLanguageLabel lb_Level;
	public MultiLanguageLabel lb_InfoTxt;
	
	/// <summary>
	/// Callback registered by SetSendMessageFunction. On a short tap, OnPress sends mFunctionName
	/// to mFunctionTarget with this thumbnail's GameObject as the argument.
	/// </summary>
	GameObject mFunctionTarget;
	string mFunctionName;
	object mFunctionParam;
	
	/// <summary>
	/// Hero last passed to SettingHeroInfo. It may be null, and Update, SetSelectNum and
	/// GetHeroInfo all read it.
	/// </summary>
	HeroClass mHeroInfo;
	bool mIsDogam;
	
	/// <summary>
	/// Stays false until SetSelectable(true) runs. It gates the tap callback and, for ordinary
	/// heroes, whether SettingHeroInfo shows the black overlay, so SetSelectable must be called
	/// before SettingHeroInfo for the overlay to match.
	/// </summary>
	bool mIsClickPasible;
		
	/// <summary>
	/// Press-tracking state: OnPress sets it, and Update cancels it on drag or turns it into a long
	/// hold.
	/// </summary>
	bool mIsMouseDown;
	
	Vector3 mMouseStartPos;
	Camera mMainCamera;
	
	float mIsMouseDownTime;
	
	void Start () 
	{
		
		
	}
	
	void Update () 
	{
		// Runs only while a press that began on this cell is still live.
		if(mIsMouseDown == true)
		{
			// Moving more than 10 pixels on either axis cancels the press, so neither tap nor hold
			// fires; for example, a start at (100,200) with the pointer now at (111,200) cancels.
			if(	Input.mousePosition.x < mMouseStartPos.x - 10 || 
				Input.mousePosition.x > mMouseStartPos.x + 10 ||
				Input.mousePosition.y < mMouseStartPos.y - 10 ||
				Input.mousePosition.y > mMouseStartPos.y + 10)
			{
				mIsMouseDown = false;	
			}
			
			
			mIsMouseDownTime += Time.deltaTime;
			// A hold past 0.3 s clears mIsMouseDown, so the later release in OnPress no longer
			// counts as a tap.
			if(mIsMouseDownTime > 0.3f)
			{
				mIsMouseDownTime = 0;
				mIsMouseDown= false;
			
				// Secret heroes (m_UnkownStep 0) open nothing on a long hold.
				if(mHeroInfo != null && mHeroInfo.m_UnkownStep != 0)
				{
					
					if(mHeroInfo.m_sHeroID != "helper")
						PageManager.instance.ShowPage_HeroInfo(mHeroInfo, null, string.Empty);
					
					// Viewing a new hero clears its new flag through InventoryManager, then
					// refreshes the main button info.
					if(mHeroInfo.m_bNewHero)
					{
						long nLeaderMSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT_LEADER);
						long nBugLeaderMSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.BUG_LEADER);
						
						long nKnight1MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT1);
						long nKnight2MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT2);
						long nKnight3MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT3);
						
						
						
						// SettingHeroInfo put "New" in lb_InfoTxt. Once the flag clears, the label
						// hides unless the hero sits in one of the five deck slots, whose deck
						// text should stay visible.
						if(mHeroInfo.m_nMyHeroSQ != nLeaderMSQ &&
							mHeroInfo.m_nMyHeroSQ != nBugLeaderMSQ &&
							mHeroInfo.m_nMyHeroSQ != nKnight1MSQ && 
							mHeroInfo.m_nMyHeroSQ != nKnight2MSQ &&
							mHeroInfo.m_nMyHeroSQ != nKnight3MSQ)
						{
							lb_InfoTxt.gameObject.SetActiveRecursively(false);	
						}
						
						InventoryManager.instance.ResetNew_OneHero(mHeroInfo.m_nMyHeroSQ);
						PageManager.instance.Refresh_MainBtnInfo();
					}
					
					
				}
			}

		}
	
	}
	public void SetSendMessageFunction(GameObject ftarget, string fname, object fparam = null)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
	}
	
	/// <summary>
	/// Switches between the normal look and the disabled look: overlay shown, level and info text
	/// gray.
	/// </summary>
	public void SetSelectable(bool isselect)
	{
		mIsClickPasible = isselect;
		img_black.gameObject.SetActiveRecursively(!mIsClickPasible);
		
		if(mIsClickPasible == false)
		{
			lb_InfoTxt.SetColor_gray();
			lb_Level.SetColor_gray();
		}
		else
		{
			lb_InfoTxt.SetColor_white();
			lb_Level.SetColor_white();
		}
	}
	
	public void ShowBlackImgage(bool isUse)
	{
		img_black.gameObject.SetActiveRecursively(isUse);	
	}
	
	/// <summary>
	/// Resets the cell fully for a hero, so callers can reuse one thumbnail for different heroes.
	/// Text colors start white here and are grayed later only for ordinary heroes when the cell is
	/// not clickable.
	/// </summary>
	public void SettingHeroInfo(HeroClass hinfo, bool isdogam = false)
	{
		mHeroInfo = hinfo;
		mIsDogam = isdogam;
		
		gameObject.active = true;
		lb_InfoTxt.SetColor_white();
		lb_Level.SetColor_white();
		
		// A null hero leaves a bare empty frame with every label, badge and overlay hidden.
		if(hinfo == null)
		{
			string spriteName = string.Empty;
			spriteName = "frame_empty";
			img_ThumbnailSpr.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas2");
			img_ThumbnailSpr.spriteName = spriteName;
			
			img_NumBgandLock.gameObject.SetActiveRecursively(false);
			lb_SelectNum.gameObject.SetActiveRecursively(false);
			
			lb_Level.gameObject.SetActiveRecursively(false);
			lb_InfoTxt.gameObject.SetActiveRecursively(false);
			
			img_black.gameObject.SetActiveRecursively(false);
		}
		else
		{
			string frameSpriteName = string.Empty;
			frameSpriteName = "frame_empty";
			
			switch(hinfo.m_sAtt)
			{
				case "F" :  frameSpriteName = "frame_fire";  break;
				case "W" : frameSpriteName = "frame_water"; break;
				case "T" :  frameSpriteName = "frame_tree";  break;
				case "L" : frameSpriteName = "frame_light"; break;
				case "D" :  frameSpriteName = "frame_dark";  break;
				case "G" : frameSpriteName = "frame_admin"; break;
			}
			
			// m_UnkownStep 0 takes priority over the hero ID and shows the secret frame; in dogam
			// mode it also shows the search number above the frame.
			if(hinfo.m_UnkownStep == 0)
			{
				if(isdogam == true)
				{
					lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -3);
					lb_InfoTxt.SetText_String("No." + hinfo.m_nSeachNum);
					lb_InfoTxt.SetFontSize(25);
					lb_InfoTxt.gameObject.SetActiveRecursively(true);	
				}
				else
				{
					lb_InfoTxt.gameObject.SetActiveRecursively(false);	
				}
				
				img_NumBgandLock.gameObject.SetActiveRecursively(false);
				lb_SelectNum.gameObject.SetActiveRecursively(false);
			
				lb_Level.gameObject.SetActiveRecursively(false);
				img_black.gameObject.SetActiveRecursively(false);
				
				img_ThumbnailSpr.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas2");
				img_ThumbnailSpr.spriteName = "frame_secret";
				SetUnKownAlpha(1.0f);
			}
			else if(hinfo.m_sHeroID == "empty")
			{
				// An "empty" hero ID shows centered localized text over an empty frame.
				lb_InfoTxt.SetText_String(CMData.instance.GetText(91024));	
				lb_InfoTxt.SetFontSize(30);
				lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 0, -3);
				lb_InfoTxt.gameObject.SetActiveRecursively(true);	
				
				Debug.Log("DOGAM NUM : No." + hinfo.m_nSeachNum);
				img_ThumbnailSpr.atlas = GameManager.instance.GetAtlasName("ThumbnailAtlas2");
				img_ThumbnailSpr.spriteName = "frame_empty";
				img_ThumbnailSpr.gameObject.SetActiveRecursively(true);
				
				img_NumBgandLock.gameObject.SetActiveRecursively(false);
				lb_SelectNum.gameObject.SetActiveRecursively(false);
			
				lb_Level.gameObject.SetActiveRecursively(false);
				img_black.gameObject.SetActiveRecursively(false);
			}
			else
			{
				
				
				// Ordinary and helper heroes both use the sprite "<m_sHeroID>_thm" from the hero's
				// own atlas.
				img_ThumbnailSpr.atlas = GameManager.instance.GetAtlasName(hinfo.m_sThumbnailAtlas);
				img_ThumbnailSpr.spriteName = (hinfo.m_sHeroID + "_thm");
				img_ThumbnailSpr.gameObject.SetActiveRecursively(true);
				img_ThumbnailSpr.MakePixelPerfect();
				
				lb_SelectNum.gameObject.SetActiveRecursively(false);
				
				// Helpers show only the bare thumbnail, with no level, badge, overlay or info
				// text.
				if(hinfo.m_sHeroID == "helper")	
				{
					SetUnKownAlpha(1.0f);
					lb_InfoTxt.gameObject.SetActiveRecursively(false);	
					img_NumBgandLock.gameObject.SetActiveRecursively(false);
					lb_Level.gameObject.SetActiveRecursively(false);
					img_black.gameObject.SetActiveRecursively(false);
				}
				else
				{
					// In dogam mode the search number takes the info label and the cell is never
					// dimmed.
					if(isdogam == true)
					{
						lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
						lb_InfoTxt.SetText_String("No." + hinfo.m_nSeachNum);
						lb_InfoTxt.SetFontSize(25);
						lb_InfoTxt.gameObject.SetActiveRecursively(true);
						
						img_black.gameObject.SetActiveRecursively(false);
					}
					else
					{
						if(hinfo.m_bNewHero == true)
						{
							lb_InfoTxt.SetText_String("New");
							lb_InfoTxt.SetColor_white();
							lb_InfoTxt.SetFontSize(25);
							lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
							lb_InfoTxt.gameObject.SetActiveRecursively(true);
						}
						else
						{
							lb_InfoTxt.gameObject.SetActiveRecursively(false);
						}
						
						//현재 지정된 팀원이면 이 텍스트를 보여준다...
						long nLeaderMSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT_LEADER);
						long nBugLeaderMSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.BUG_LEADER);
						
						long nKnight1MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT1);
						long nKnight2MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT2);
						long nKnight3MSQ = CMData.instance.GetDeckHeroMSQ( (int)HeroDBManager.HERO_POSITION_TYPE.KNIGHT3);
						
						
						if(hinfo.m_nMyHeroSQ == nLeaderMSQ ||
							hinfo.m_nMyHeroSQ == nBugLeaderMSQ ||
							hinfo.m_nMyHeroSQ == nKnight1MSQ || 
							hinfo.m_nMyHeroSQ == nKnight2MSQ ||
							hinfo.m_nMyHeroSQ == nKnight3MSQ)
						{
							lb_InfoTxt.SetText_String(CMData.instance.GetText(90062));
							lb_InfoTxt.SetFontSize(25);
							lb_InfoTxt.SetColor_white();
							lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 52, -2);
							lb_InfoTxt.gameObject.SetActiveRecursively(true);	
						}
						
						
						// Reads the flag last set by SetSelectable. When the cell is disabled,
						// "New" text keeps its white color and only other info text turns gray.
						if(mIsClickPasible == true)
						{
							img_black.gameObject.SetActiveRecursively(false);
						}
						else
						{
							img_black.gameObject.SetActiveRecursively(true);
							
							if(hinfo.m_bNewHero == false)
							{
								lb_InfoTxt.SetColor_gray();
							}
							
							lb_Level.SetColor_gray();
						}
					
						
					}
										
					lb_Level.gameObject.SetActiveRecursively(true);
					// A hero at its cap shows localized text instead of a number; for example,
					// m_nLV 30 with m_nMaxLV 30 shows that text, while 29 shows "Lv 29".
					if(hinfo.m_nLV == hinfo.m_nMaxLV)
					{
						lb_Level.SetText_String(CMData.instance.GetText(90011));
					}
					else
					{
						lb_Level.SetText_String("Lv " + hinfo.m_nLV);
					}	
					
	
					
					// img_NumBgandLock is shared by the seal icon and the selection-number badge,
					// so SetSelectNum must restore the seal state.
					if(hinfo.m_bBongIn == true)
					{
						img_NumBgandLock.spriteName = "icon_seal";
						
						img_NumBgandLock.gameObject.SetActiveRecursively(true);
						
					}
					else
					{
						img_NumBgandLock.gameObject.SetActiveRecursively(false);
					}
					
					
					// m_UnkownStep 1 draws the thumbnail at 60% alpha; any other nonzero step
					// draws it fully opaque.
					if(hinfo.m_UnkownStep == 1)
						SetUnKownAlpha(0.6f);
					else
						SetUnKownAlpha(1.0f);
					
					
					
				}
			}
			
			
		}
	}
	
	public void SetUnKownAlpha(float alpha)
	{
		img_ThumbnailSpr.alpha = alpha;
		
	}
	
	/// <summary>
	/// Replaces the info label with centered localized text in font size 30.
	/// </summary>
	public void ShowClickText()
	{
		lb_InfoTxt.SetText_String(CMData.instance.GetText(92276));	
					lb_InfoTxt.SetFontSize(30);
					lb_InfoTxt.gameObject.transform.localPosition = new Vector3(0, 0, -3);
					lb_InfoTxt.gameObject.SetActiveRecursively(true);
	}
	
	
	/// <summary>
	/// A negative num hides the number and falls back to the seal icon if the hero is sealed. Zero
	/// or more shows the alarm badge with the number, so 0 shows "0".
	/// </summary>
	public void SetSelectNum(int num)
	{
		
		if(num < 0)
		{
			if(mHeroInfo != null)
			{
				if(mHeroInfo.m_bBongIn == true)
				{
					img_NumBgandLock.spriteName = "icon_seal";
					img_NumBgandLock.gameObject.SetActiveRecursively(true);
				}
				else
				{
					img_NumBgandLock.gameObject.SetActiveRecursively(false);
				}
			}
			else
			{
				img_NumBgandLock.gameObject.SetActiveRecursively(false);
			}
			lb_SelectNum.gameObject.SetActiveRecursively(false);
			
		}
		else
		{
			img_NumBgandLock.spriteName = "icon_alaram";
			img_NumBgandLock.gameObject.SetActiveRecursively(true);
			lb_SelectNum.gameObject.SetActiveRecursively(true);
			
			lb_SelectNum.SetText_String(num.ToString());
		}

	}
	
	/// <summary>
	/// SetSelectNum(-1) hides the number label first, then the argument alone decides whether the
	/// seal shows, whatever the hero's own flag says.
	/// </summary>
	public void SetProtect(bool isprotect)
	{
		SetSelectNum(-1);
		if(isprotect == true)
		{
			img_NumBgandLock.spriteName = "icon_seal";
			img_NumBgandLock.gameObject.SetActiveRecursively(true);
		}
		else
		{
			img_NumBgandLock.gameObject.SetActiveRecursively(false);
		}
		
	}
	
	/// <summary>
	/// Marks the cell unavailable with the overlay, 50% alpha, and red localized text placed lower
	/// right. It leaves mIsClickPasible unchanged, so taps can still fire.
	/// </summary>
	public void SetNothing()
	{
		lb_Level.gameObject.SetActiveRecursively(false);
		img_black.gameObject.SetActiveRecursively(true);
		SetUnKownAlpha(0.5f);
		
		lb_InfoTxt.SetText_String(CMData.instance.GetText(90061));
		lb_InfoTxt.SetFontSize(25);
		lb_InfoTxt.SetColor_red();
		lb_InfoTxt.gameObject.transform.localPosition = new Vector3(15, -38, -10);
		lb_InfoTxt.gameObject.SetActiveRecursively(true);	
	}
	
	public void SetOptionContentsDisable()
	{
		img_NumBgandLock.gameObject.SetActiveRecursively(false);
		lb_SelectNum.gameObject.SetActiveRecursively(false);
	}
	
	public HeroClass GetHeroInfo()
	{
		return mHeroInfo;	
	}
	
	/// <summary>
	/// A press records the start position and resets the hold timer. A release fires the callback
	/// only when the cell is clickable and Update has not cancelled the press.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if(isPressed)
		{
			mIsMouseDown = true;	
			mMouseStartPos = Input.mousePosition;
			mIsMouseDownTime = 0;
			
			SoundManager.instance.PlaySound("ClickNormal",false);
		}
		else 
		{
			if(mIsClickPasible && mIsMouseDown)
			{
				if (mFunctionTarget != null && mFunctionName != "")
				{
					mFunctionTarget.SendMessage(mFunctionName, gameObject);
				}
			}
			
			mIsMouseDown = false;
		}
	}
	
	public void Delete_Object()
	{
		Object.Destroy(gameObject);
	}
}

/*
 * Configures a generic list button with a title, an optional thumbnail and an optional numeric
 * alarm badge, and stores a SendMessage callback. ClickMe plays the click sound and forwards the
 * stored parameter to the target.
 */
using UnityEngine;

public class Obj_CommonBtn : MonoBehaviour 
{
	public MultiLanguageLabel mlb_title;
	public GameObject NumAlram;
	public MultiLanguageLabel mlb_Alram;
	public UISprite mimg_Thumbnail;
	
	
	GameObject mFunctionTarget;
	string mFunctionName;
	object mFunctionParam;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	public void SetText(string msg)
	{
		mlb_title.SetText_String(msg);
	}
	
	/// <summary>
	/// Without a thumbnail, the thumbnail object is destroyed, so a later call with isusethumbnail
	/// true would find it gone. When isusealram is true, alramtxt must parse as an integer, since
	/// int.Parse throws otherwise.
	/// </summary>
	public void SettingBtnInfo(string titletxt, bool isusealram, string alramtxt, bool isusethumbnail, string thumbnailspritename,
								GameObject ftarget, string fname, object fparam = null)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
		
		mlb_title.SetText_String(titletxt);
		
		if(isusethumbnail == true)
		{
			mimg_Thumbnail.spriteName = thumbnailspritename;
			mimg_Thumbnail.MakePixelPerfect();
			
			mlb_title.SetLabelPivot(UIWidget.Pivot.Left);
			mlb_title.gameObject.transform.localPosition = new Vector3(-181, 6.6f, -1);
		}
		else
		{
			Object.Destroy(mimg_Thumbnail.gameObject);
		}
		
		
		if(isusealram == true)
		{
			int nalram = int.Parse(alramtxt);
			// A count of zero or less hides the badge.
			if(nalram > 0)
			{
				// The badge sits 50 units past the title. With the left-pivoted title at x -181
				// and a label width of 120, it lands at -181 + 170 = -11. Without a thumbnail,
				// half the width is used instead.
				if(isusethumbnail == true)
				{
					NumAlram.transform.localPosition = new Vector3(mlb_title.gameObject.transform.localPosition.x + (mlb_title.GetLabelSize_x() + 50 ) , NumAlram.transform.localPosition.y, 0);
				}
				else
				{
					NumAlram.transform.localPosition = new Vector3(mlb_title.gameObject.transform.localPosition.x + (mlb_title.GetLabelSize_x()/2 + 50 ) , NumAlram.transform.localPosition.y, 0);
				}
				
				mlb_Alram.SetText_String(alramtxt);
			}
			else
			{
				NumAlram.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			NumAlram.gameObject.SetActiveRecursively(false);
		}
	}
	
	private void ClickMe() 
	{
			// Without a target or with an empty name, the click is ignored silently and no sound
			// plays.
			if (mFunctionTarget != null && mFunctionName != "")
			{
				SoundManager.instance.PlaySound("ClickNormal",false);
				mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
			}
	}
	
}

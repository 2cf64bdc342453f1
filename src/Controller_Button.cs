/*
 * Drives a prefab button whose look comes from either a sliced sprite or a plain sprite, with
 * sprite names for the default, pressed and active states. SetButtonInfo sets the label, the
 * sprites and the existing BoxCollider's size, SetButtonFunction sets the SendMessage targets, and
 * OnPress switches sprites and sends a press message and a release message. Toggle mode keeps the
 * active look after release; otherwise the button returns to its default look.
 */
using UnityEngine;

public class Controller_Button : MonoBehaviour {

	bool mIsActive = false;
    bool mIsSelectable = true;      //#1_YHJ: 버튼 사용 가능 여부

	public UISlicedSprite mimg_btnSprite;
	public UISprite mimg_Original;
	public MultiLanguageLabel mlb_Label;
	
	public string ms_Default;
	public string ms_Down;
	public string ms_Active;
	
	public GameObject mFunctionTarget;	
	public string mFunctionName;
	public string mFunctionParam;
	
	public string mMouseDownFunctionName;
	public string mMouseDownFunctionParam;
	
	bool mIsTogleMode = true;
	bool mUseSlicedSprite = true;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetButtonInfo ( string btnname , float btnsize_x , float btnsize_y , bool toglemode ,string img_default , string img_down , string img_active , bool imgsliced = true )
	{
		// An empty name destroys the label object, leaving a button without text.
		if( btnname == string.Empty )
		{
			if( mlb_Label != null && mlb_Label.gameObject != null )
				Destroy(mlb_Label.gameObject);
		}
		else
		{
			mlb_Label.SetText_String(btnname);
		}

		ms_Default = img_default;
		ms_Down = img_down;
		ms_Active = img_active;

		mIsTogleMode = toglemode;
		mUseSlicedSprite = imgsliced;
		
		// Only one of the two sprites stays active; mimg_Original is made pixel-perfect, so its
		// size follows its sprite rather than btnsize.
		if( mUseSlicedSprite )
		{
			mimg_btnSprite.spriteName = ms_Default;
			mimg_Original.gameObject.SetActiveRecursively(false);
		}
		else
		{
			mimg_btnSprite.gameObject.SetActiveRecursively(false);
			mimg_Original.spriteName = ms_Default;
			mimg_Original.MakePixelPerfect();
		}
		mimg_btnSprite.gameObject.transform.localScale = new Vector3(btnsize_x,btnsize_y,1);
			
		BoxCollider objcollider;
		// The prefab must already carry a BoxCollider, since this looks one up instead of adding
		// it.
		objcollider = gameObject.GetComponent<BoxCollider>();
		objcollider.size = new Vector3( btnsize_x , btnsize_y , 0 );
	}
	
	// Set Btn Pivot
	public void SetPivot( UIWidget.Pivot tpivot )
	{
		mimg_btnSprite.pivot = tpivot;
	}

	// Set Label FontSize 
	public void SetLabelFontSize( int size )
	{
		mlb_Label.SetFontSize(size);	
	}
	
	// Label Color
	public void SetLabelColor( string color )
	{
		// Any name other than the six listed leaves the label colour unchanged.
		if( color == "red" )
		{
			mlb_Label.SetColor_red();
		}
		else if( color == "yellow")
		{
			mlb_Label.SetColor_yellow();
		}
		else if( color == "gray")
		{
			mlb_Label.SetColor_gray();
		}
		else if( color == "green")
		{
			mlb_Label.SetColor_green();
		}
		else if( color == "purple")
		{
			mlb_Label.SetColor_purple();
		}
		else if( color == "white")
		{
			mlb_Label.SetColor_white();
		}
	}

	public void SetButtonFunction( GameObject ftarget , string fname , string fparam = null , string fdownname = null , string fdownparam = null )
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
		
		mMouseDownFunctionName = fdownname;
		mMouseDownFunctionParam = fdownparam;
	}
	
	/// <summary>
	/// Clears the active state, showing the default sprite and a gray label; SetActive is its
	/// opposite, with the active sprite and a white label.
	/// </summary>
	public void Init()
	{
		mIsActive = false;
		if( mUseSlicedSprite )
		{
			mimg_btnSprite.spriteName = ms_Default;
		}
		else
		{
			mimg_Original.spriteName = ms_Default;
			mimg_Original.MakePixelPerfect();
		}
		
		if( mlb_Label != null )
			mlb_Label.SetColor_gray();
	}
	
	public void SetActive()
	{
		mIsActive = true;
	
		if( mimg_btnSprite != null )
		{
			if( mUseSlicedSprite )
			{
				mimg_btnSprite.spriteName = ms_Active;
			}
			else
			{
				mimg_Original.spriteName = ms_Active;
				mimg_Original.MakePixelPerfect();
			}
		}
	
		if( mlb_Label != null )
			mlb_Label.SetColor_white();
	}

    //#1_YHJ_START: 버튼 활성화/비활성화
    public void SetSelectable(bool isable)
    {
        mIsSelectable = isable;
    }
    //#1_YHJ_END

	void OnPress ( bool isPressed )
	{
        // A non-selectable button ignores both press and release, so no sprite changes and no
        // messages are sent.
        if (!mIsSelectable)     //#1_YHJ: 버튼 비활성화인 경우 리턴
            return;

		if(isPressed == true)
		{
			mIsActive = true;
			if( mimg_btnSprite != null )
			{
				if( mUseSlicedSprite )
				{
					mimg_btnSprite.spriteName = ms_Down;
				}
				else
				{
					mimg_Original.spriteName = ms_Down;
					mimg_Original.MakePixelPerfect();
				}
			}
			
			if( mlb_Label != null )
				mlb_Label.SetColor_white();

			if( mMouseDownFunctionName != string.Empty && mFunctionTarget != null )
			{
				mFunctionTarget.SendMessage( mMouseDownFunctionName , mMouseDownFunctionParam );
			}
		}
		else if( mIsActive == true ) // mouse up
		{
			// A release counts only when mIsActive is set, whether by this press, by SetActive, or
			// by an earlier toggle.
			if( mimg_btnSprite != null )
			{
				if( mUseSlicedSprite )
				{
					mimg_btnSprite.spriteName = ms_Active;
				}
				else
				{
					mimg_Original.spriteName = ms_Active;
					mimg_Original.MakePixelPerfect();
				}
			}
			// Without toggle mode the active sprite is replaced at once: a press shows ms_Down,
			// and the release ends on ms_Default with mIsActive false.
			if( !mIsTogleMode )
			{
				mIsActive = false;
				if( mimg_btnSprite != null )
				{
					if( mUseSlicedSprite )
					{
						mimg_btnSprite.spriteName = ms_Default;
					}
					else
					{
						mimg_Original.spriteName = ms_Default;
						mimg_Original.MakePixelPerfect();
					}
				}
			}
			
			// The release message is sent in both modes, after the sprite has been updated.
			if( mFunctionTarget != null )
				mFunctionTarget.SendMessage( mFunctionName , mFunctionParam );
		}
	}
}

/*
 * Builds a button at runtime out of child NGUI sprites and a BoxCollider, then forwards presses to
 * another object by SendMessage. SetButtonInfo must run first: it stores the sprite names and
 * callback targets and, depending on the usage string, creates the sprites that the other methods
 * touch. While the button is pressed, the scale sprite grows by 10 percent and a mouse-down
 * message goes out; on release its size is restored and the main message is sent.
 */
using UnityEngine;

public class CombineBtn : MonoBehaviour {

	// [ 버튼 Info. ] // 
	public string mBtnSpriteName_BG;
	public string mBtnSpriteName_ScaleSprite;
	public string mBtnSpriteName_TxtSprite;
	public float mTxtSpriteHightGab;
	public string mBtnSpriteName_Disable;

	// [ UI ] //
	UISprite mimg_BGSprite;
	UISprite mimg_ScaleSprite;
	UISprite mimg_TxtSprite;
	UISprite mimg_DisableSprite;
	
	// [ 버튼 동작 ] //
	public GameObject mFunctionTarget = null;
	/// <summary>
	/// Sent on release, while mFunctionName_MouseDown is sent on press only when it is non-empty.
	/// </summary>
	public string mFunctionName = string.Empty;
	public string mFunctionName_MouseDown = string.Empty;
	/// <summary>
	/// Passed to both the mouse-down and the release messages.
	/// </summary>
	public object mMouseDownFunctionParam = null;
	
	// [ local variable ] // 
	string mBtnUsing = string.Empty;
	/// <summary>
	/// Set on the first press, so a release without a prior press sends nothing.
	/// </summary>
	bool mIsActive = false;
	
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	// Button 정보를 셋팅 해주기
	public void SetButtonInfo( string Using , float sizeX , float sizeY , string SpriteNameBG , string ScaleSpriteName , string TxtSpriteName , float ScaleSpriteHightGab , string disableSpriteName , GameObject ftarget , string fname ,  string fdownname , object downfunctionParam )
	{	
		mBtnSpriteName_BG = SpriteNameBG;
		mBtnSpriteName_ScaleSprite = ScaleSpriteName;
		mBtnSpriteName_TxtSprite = TxtSpriteName;
		mTxtSpriteHightGab = ScaleSpriteHightGab;
		mBtnSpriteName_Disable = disableSpriteName;
		
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionName_MouseDown = fdownname;

		mMouseDownFunctionParam = downfunctionParam;
		
		// Selects the layout, "putter" or "home"; other values create no sprites, leaving the
		// members that OnPress and SetHomePakageButtonInfo use null.
		mBtnUsing = Using;
		
		// [ 퍼터 미션 사용버튼 ] //
		if( mBtnUsing == "putter" )
		{
			// [ 버튼 disable 상태 sprite 생성 ] //
			mimg_DisableSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))) as UISprite;
			// The disable sprite sits at depth 0 and stays shown, while the background and scale
			// sprites above it start hidden until a press or SetActive shows them.
			mimg_DisableSprite.gameObject.transform.parent = gameObject.transform;
			mimg_DisableSprite.gameObject.transform.localPosition = new Vector3(0,0,0);
			mimg_DisableSprite.spriteName = mBtnSpriteName_Disable;
			mimg_DisableSprite.pivot = UIWidget.Pivot.Center;
			mimg_DisableSprite.MakePixelPerfect();
			mimg_DisableSprite.depth = 0;
			
			// [ 버튼 background 생성 ] //
			mimg_BGSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))) as UISprite;
			mimg_BGSprite.gameObject.transform.parent = gameObject.transform;
			mimg_BGSprite.gameObject.transform.localPosition = new Vector3(0,0,0);
			mimg_BGSprite.spriteName = mBtnSpriteName_BG;
			mimg_BGSprite.pivot = UIWidget.Pivot.Center;	
			mimg_BGSprite.MakePixelPerfect();
			mimg_BGSprite.gameObject.SetActiveRecursively(false);
			mimg_BGSprite.depth = 1;
			
			// [ 버튼 이미지 ] //
			mimg_ScaleSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))) as UISprite;
			mimg_ScaleSprite.gameObject.transform.parent = gameObject.transform;
			mimg_ScaleSprite.gameObject.transform.localPosition = new Vector3(0,0,0);
			mimg_ScaleSprite.spriteName = mBtnSpriteName_ScaleSprite;
			mimg_ScaleSprite.pivot = UIWidget.Pivot.Center;	
			mimg_ScaleSprite.MakePixelPerfect();
			mimg_ScaleSprite.gameObject.SetActiveRecursively(false);
			mimg_ScaleSprite.depth = 2;
		}
		
		// [ 홈_상점_패키지 배너 ] //
		else if( mBtnUsing == "home" )
		{
			// [ 버튼 이미지 ] //
			mimg_ScaleSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))) as UISprite;
			mimg_ScaleSprite.gameObject.transform.parent = gameObject.transform;
			mimg_ScaleSprite.gameObject.transform.localPosition = new Vector3(0,0,0);
			mimg_ScaleSprite.spriteName = mBtnSpriteName_ScaleSprite;
			mimg_ScaleSprite.pivot = UIWidget.Pivot.Center;	
			mimg_ScaleSprite.MakePixelPerfect();
			mimg_ScaleSprite.depth = 1;
			
			// [ 버튼 텍스트 이미지 ] //
			mimg_TxtSprite = (UISprite)Instantiate(Resources.Load("UI_OBJ/Obj_UISprite", typeof(UISprite))) as UISprite;
			mimg_TxtSprite.gameObject.transform.parent = gameObject.transform;
			// The text sprite is raised by mTxtSpriteHightGab and moved to z -1, so it is placed
			// apart from the banner image.
			mimg_TxtSprite.gameObject.transform.localPosition = new Vector3(0,mTxtSpriteHightGab,-1);
			mimg_TxtSprite.spriteName = mBtnSpriteName_TxtSprite;
			mimg_TxtSprite.pivot = UIWidget.Pivot.Center;	
			mimg_TxtSprite.MakePixelPerfect();
			mimg_TxtSprite.depth = 2;

		}
		
		// [ 버튼 collider ] //
		BoxCollider objcollider = gameObject.AddComponent<BoxCollider>();
		// Each call adds another BoxCollider and new child sprites, so repeated calls stack them.
		objcollider.size = new Vector3(sizeX,sizeY,1);
	}
	
	/// <summary>
	/// Only valid for a "home" button, since only that branch creates the text sprite.
	/// </summary>
	public void SetHomePakageButtonInfo( string ScaleSpriteName , string TxtSpriteName )
	{
		mBtnSpriteName_ScaleSprite = ScaleSpriteName;
		mBtnSpriteName_TxtSprite = TxtSpriteName;
		
		mimg_ScaleSprite.spriteName = mBtnSpriteName_ScaleSprite;
		mimg_TxtSprite.spriteName = mBtnSpriteName_TxtSprite;
	}
	
	// [ 버튼 비활성화 인터페이스 ] //
	public void SetDisable()
	{
		// [ 퍼터 미션 사용버튼 ] //
		if( mBtnUsing == "putter" )
		{
			// Hides the highlight layers, leaving the depth-0 disable sprite visible.
			mimg_BGSprite.gameObject.SetActiveRecursively(false);
			mimg_ScaleSprite.gameObject.SetActiveRecursively(false);
		}
		
		// [ 홈_상점_패키지 배너 ] //
		else if( mBtnUsing == "home" )
		{
		}
	}
	
	// [ 버튼 활성화 인터페이스 ] //
	public void SetActive()
	{
		// [ 퍼터 미션 사용버튼 ] //
		if( mBtnUsing == "putter" )
		{
			mimg_BGSprite.gameObject.SetActiveRecursively(true);
			mimg_ScaleSprite.gameObject.SetActiveRecursively(true);
			
			// Resets the scale sprite to its pixel size, undoing any enlargement from a press.
			mimg_ScaleSprite.MakePixelPerfect();
		}
	}
	
	// [ 버튼에 대한 함수연동 ] //
	void OnPress ( bool isPressed )
	{
		// mouse down
		if(isPressed == true)
		{
			mIsActive = true;
			
			// [ 퍼터 미션 사용버튼 ] //
			if( mBtnUsing == "putter" )
			{
				mimg_BGSprite.gameObject.SetActiveRecursively(true);
				mimg_ScaleSprite.gameObject.SetActiveRecursively(true);
			}
			
			// [ 홈_상점_패키지 배너 ] //
			else if( mBtnUsing == "home" )
			{
			}
			
			// [ 버튼 자체 스케일을 조금씩 증가시킨다. ] //
			Vector3 tempV3 = mimg_ScaleSprite.gameObject.transform.localScale;
			// Grows x and y by 10 percent of the current scale, e.g. 100 by 80 becomes 110 by 88;
			// the release path restores it with MakePixelPerfect.
			mimg_ScaleSprite.gameObject.transform.localScale = new Vector3(tempV3.x + (tempV3.x * 0.1f),tempV3.y + (tempV3.y * 0.1f),1);
			
			if( mFunctionName_MouseDown != string.Empty && mFunctionTarget != null )
			{
				// SendMessage with Unity's default options logs an error if no component on the
				// target has a method of that name.
				mFunctionTarget.SendMessage( mFunctionName_MouseDown , mMouseDownFunctionParam );
			}
		}
		else if( mIsActive == true ) //mouse up
		{
			// [ 버튼 자체 스케일을 원상복구한다. ] //
			mimg_ScaleSprite.MakePixelPerfect();
			
			// [ 버튼 연동함수 실행 ] //
			if(mFunctionTarget != null)
			{
				mFunctionTarget.SendMessage( mFunctionName , mMouseDownFunctionParam );
			}
		}
	}
	
}

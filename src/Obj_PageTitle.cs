/*
 * Page header that shows a title text and an optional back button. SetTitle destroys the back
 * button when it is not wanted and stores the target and message name. ClickBack sends that
 * message, with no argument, when the button is pressed.
 */
using UnityEngine;

public class Obj_PageTitle : MonoBehaviour
{
	public MultiLanguageLabel		mlb_title;
	public GameObject				mobj_BtnBack;
	public UISprite					mimg_TitleBG;
	
	private GameObject				mFunctionTarget;
	private string					mFunctionName;
	private object					mFunctionParam;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetTitle( bool usebackbtn, string name, GameObject ftarget = null, string fname = null, object fparam = null )
	{
		if( !usebackbtn )
		{
			Destroy( mobj_BtnBack );
		}
		
		mlb_title.SetText_String( name );
		
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
	}
	
	public void ClickBack()
	{
		if( mFunctionTarget != null && mFunctionName != string.Empty )
		{
			mFunctionTarget.SendMessage( mFunctionName );
		}
	}
}

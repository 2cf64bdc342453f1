/*
 * Shared message box reached through the static instance. ShowPopup stores a target and up to five
 * message names, one per button, shows the text and plays the appear animation. Each button click
 * stores its own name and plays the disappear animation. When that ends, DisAppearAni_end
 * deactivates the box and sends the stored name to the target. All callers share one instance, so
 * a second ShowPopup before the first closes replaces the earlier target and names.
 */
using UnityEngine;

public class Obj_Popup : MonoBehaviour
{
	public MultiLanguageLabel		mlb_GuideMessage;

	private GameObject				mFunctionTarget;
	
	public Controller_DisAppearAni	mObjParant_AppearAni;
	
	private string					mFunctionName_Yes;
	private string					mFunctionName_No;
	
	private string					mFunctionName_Ok;
	private string					mFunctionName_Retry;
	private string					mFunctionName_Cancel;
	
	private string					mReturnFunctionName;

	public static Obj_Popup s_instance = null;
	/// <summary>
	/// Finds the component once and caches it. FindObjectOfType returns only active objects, so the
	/// first access has to happen while the popup is active; otherwise a message is logged and null
	/// is returned.
	/// </summary>
	public static Obj_Popup instance
	{
		get	{
			if( null == s_instance )
			{
				s_instance = FindObjectOfType( typeof(Obj_Popup) ) as Obj_Popup;
				if( null == s_instance ) { Debug.Log( "Fail to get Obj_Popup Manager Instance" ); }
			}
			return s_instance;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ShowPopup( string msg, GameObject ftarget, string fname_yes, string fname_no = null,  string fname_ok = null, string fname_retry = null, string fname_cancel = null )
	{
		mFunctionTarget = ftarget;

		mFunctionName_Yes = fname_yes;
		mFunctionName_No = fname_no;

		mFunctionName_Ok = fname_ok;
		mFunctionName_Retry = fname_retry;
		mFunctionName_Cancel = fname_cancel;
		
		gameObject.SetActiveRecursively(true);

		gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
		
		mlb_GuideMessage.SetText_String( msg );
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
	}
	
	/// <summary>
	/// Every click handler stores its name before starting the disappear animation, so
	/// DisAppearAni_end sees the name when the animation finishes.
	/// </summary>
	private void ClickRetry()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mReturnFunctionName = mFunctionName_Retry;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickCancel()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mReturnFunctionName = mFunctionName_Cancel;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mReturnFunctionName = mFunctionName_Ok;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickYes()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		Debug.Log( "yesnopopup target : " + ( mFunctionTarget != null ? mFunctionTarget.name : "null" ) + ", function name : " + mFunctionName_Yes );
		
		mReturnFunctionName = mFunctionName_Yes;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void ClickNo()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mReturnFunctionName = mFunctionName_No;
		
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		
		// The message goes without an argument; which name is sent depends only on the last button
		// clicked.
		if( mFunctionTarget != null && mReturnFunctionName != string.Empty )
		{
			mFunctionTarget.SendMessage( mReturnFunctionName );
		}
	}
}

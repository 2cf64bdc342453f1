/*
 * Shows a scrollable mail text and reports back when it closes. ShowMailReadPopup activates and
 * centres the popup, plays the appear animation and stores a callback. ClickOk plays the disappear
 * animation, whose end calls DisAppearAni_end. That method hides the popup and then sends the
 * stored message and parameter to the target.
 */
using UnityEngine;

public class Obj_MailPopup : MonoBehaviour
{
	public UIDraggablePanel 				mObj_DragPanel;

	public MultiLanguageLabel				mlb_Contents;
	
	public Controller_DisAppearAni			mObjParant_AppearAni;
	
	private GameObject						mFunctionTarget;
	private string							mFunctionName;
	private object							mFunctionParma;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowMailReadPopup( string contents, GameObject ftarget, string fname, object fparam )
	{
		gameObject.SetActiveRecursively(true);

		gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");

		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParma = fparam;
		
		mlb_Contents.SetText_String( contents );
		mlb_Contents.HideShadow();
		
		BoxCollider col = mlb_Contents.GetComponent<BoxCollider>();
		// The collider keeps a fixed width of 532 and takes the label's height, so a longer text
		// gives a taller drag area.
		col.size = new Vector3( (532f), mlb_Contents.GetLabelSize_y(), 0f );
		
		mObj_DragPanel.ResetPosition();
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		// The end callback is registered before this animation starts, so its end reaches
		// DisAppearAni_end.
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");	
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( mFunctionName, mFunctionParma );
		}
	}
}

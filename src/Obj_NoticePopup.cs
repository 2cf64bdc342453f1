/*
 * Popup showing a scrollable notice text. ShowMailReadPopup activates it at the screen centre,
 * stores a target, message name and parameter, and fits the text collider to the label height.
 * ClickOk starts the disappear animation. When that ends, DisAppearAni_end deactivates the popup
 * and sends the stored message with its parameter.
 */
using UnityEngine;

public class Obj_NoticePopup : MonoBehaviour
{
	public UIDraggablePanel 				mObj_DragPanel;

	public MultiLanguageLabel				mlb_Contents;
	
	public UISprite							mimg_GM;
	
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
		
		BoxCollider col = mlb_Contents.GetComponent<BoxCollider>();
		// The width stays at 532 while the height follows the label. For example, a label 800 high
		// gives a 532 by 800 collider.
		col.size = new Vector3( (532f), mlb_Contents.GetLabelSize_y(), 0f );
		
		mObj_DragPanel.ResetPosition();
	}
	
	private void ClickOk()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );

		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		// The callback is registered before playing, so this animation's end calls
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

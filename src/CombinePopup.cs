/*
 * Sets up a notice popup whose one or two buttons are Controller_Button instances loaded from a
 * prefab. SetPopupInfo records which object and method names to notify, builds the buttons for the
 * chosen mode, and wires them to Click_Btn1 and Click_Btn2 here, which relay the click to the
 * caller's method by SendMessage.
 */
using UnityEngine;

public class CombinePopup : MonoBehaviour {

	public enum POPUPMODE
	{
		PM_NOTICE_OK = 0,
		PM_NOTICE_OKCANCEL = 1,
		PM_NOTICE_YESNO = 2,
		PM_NOTICE_RETRYCANCEL = 3,
		PM_SELL = 4,
	};
	
	public GameObject mimg_BG;
	public MultiLanguageLabel mlb_Contents;

	GameObject mFunctionTarget;	
	string mFunctionName_Btn1;
	string mFunctionName_Btn2;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetPopupInfo( POPUPMODE popupmode , GameObject ftarget , string fname_1 , string fname_2 )
	{
		mFunctionTarget = ftarget;
		mFunctionName_Btn1 = fname_1;
		mFunctionName_Btn2 = fname_2;
		
		// [ 버튼 한개 - 확인 ] //
		if( popupmode == POPUPMODE.PM_NOTICE_OK )
		{
			// The background is 650 by 380, so the buttons sit at y = 380/2 + 70 = 260.
			mimg_BG.transform.localScale = new Vector3(650,380,1);
			
			Controller_Button controllBtm = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button))) as Controller_Button;
			controllBtm.gameObject.transform.parent = gameObject.transform;
			controllBtm.gameObject.transform.localPosition = new Vector3(0,mimg_BG.transform.localScale.y/2+70,-1);
			// Passing string.Empty as the mouse-down name keeps Controller_Button from sending a
			// press message.
			controllBtm.SetButtonFunction( gameObject , "Click_Btn1" , null , string.Empty , null);
			// Not a toggle, so the button reverts to its default sprite after each release.
			controllBtm.SetButtonInfo( CMData.instance.GetText(91001) , 270 , 90 , false , "popup_btn", "popup_btn_on" , string.Empty , true);
		}
		
		// [ 버튼 두개 ] //
		else
		{
			// PM_SELL matches none of the branches below, so both labels stay empty and
			// Controller_Button destroys their label objects.
			string leftname = string.Empty;
			string rigthname = string.Empty;
			
			mimg_BG.transform.localScale = new Vector3(650,380,1);
			
			if( popupmode == POPUPMODE.PM_NOTICE_OKCANCEL )
			{
				leftname = CMData.instance.GetText(91001);
				rigthname = CMData.instance.GetText(91002);
			}
			else if( popupmode == POPUPMODE.PM_NOTICE_YESNO )
			{
				leftname = CMData.instance.GetText(91003);
				rigthname = CMData.instance.GetText(91004);
			}
			else if( popupmode == POPUPMODE.PM_NOTICE_RETRYCANCEL )
			{
				leftname = CMData.instance.GetText(91003);
				rigthname = CMData.instance.GetText(91002);
			}
			
			// [ left button ] //
			Controller_Button controllBtm = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button))) as Controller_Button;
			controllBtm.gameObject.transform.parent = gameObject.transform;
			// Left and right buttons are 270 wide at x = -140 and 140, leaving a 10-unit gap
			// between them.
			controllBtm.gameObject.transform.localPosition = new Vector3( -140 ,mimg_BG.transform.localScale.y/2+70,-1);
			controllBtm.SetButtonFunction( gameObject , "Click_Btn1" , null , string.Empty , null );
			controllBtm.SetButtonInfo( leftname , 270 , 90 , false , "popup_btn", "popup_btn_on" , string.Empty , true);
			
			// [ right button ] //
			Controller_Button controllBtm2 = (Controller_Button)Instantiate(Resources.Load("UI_OBJ/ControllBTN", typeof(Controller_Button))) as Controller_Button;
			controllBtm2.gameObject.transform.parent = gameObject.transform;
			controllBtm2.gameObject.transform.localPosition = new Vector3( 140 ,mimg_BG.transform.localScale.y/2+70,-1);
			controllBtm2.SetButtonFunction( gameObject , "Click_Btn2" , null , string.Empty , null );
			controllBtm2.SetButtonInfo( rigthname , 270 , 90 , false , "popup_btn", "popup_btn_on" , string.Empty , true );
		}
	}
	
	// left button click 
	void Click_Btn1()
	{
		// Sends nothing when no target was given or the caller passed an empty name for this
		// button.
		if( mFunctionTarget != null && mFunctionName_Btn1 != string.Empty)
		{
			mFunctionTarget.SendMessage( mFunctionName_Btn1 );
		}
	}
	
	// right button click 
	void Click_Btn2()
	{
		if( mFunctionTarget != null && mFunctionName_Btn2 != string.Empty)
		{
			mFunctionTarget.SendMessage( mFunctionName_Btn2 );
		}
	}
	
}

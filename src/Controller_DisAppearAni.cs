using UnityEngine;

public class Controller_DisAppearAni : MonoBehaviour {

	GameObject mFunctionTarget;	
	string mFunctionName;	
	object mFunctionParam;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	// set function target info
	public void SetFunctionInfo ( GameObject ftarget , string fname , object fparam )
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
	}
	
	// evnet - anidestroy_dood from interface animation
	void DisAppearAni_end()
	{
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage(mFunctionName, mFunctionParam );
		}
	}
	
	
}

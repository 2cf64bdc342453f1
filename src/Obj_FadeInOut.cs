/*
 * StartFadeIn stores a SendMessage callback and calls it at once, without waiting for any tween.
 * StartFadeOutAni enables the black TweenColor and plays it forward.
 */
using UnityEngine;

public class Obj_FadeInOut : MonoBehaviour 
{
	public TweenColor mBlack;
	
	GameObject mFunctionTarget;
	string mFunctionName;
	object mFunctionParam;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	public void StartFadeIn(GameObject target, string fname, object fparam = null)
	{
		
		mFunctionTarget = target;
		mFunctionName = fname;
		mFunctionParam = fparam;
		
		CallFunction();
		
	}
	
	void CallFunction()
	{
		if (mFunctionTarget != null && mFunctionName != "") mFunctionTarget.SendMessage(mFunctionName, mFunctionParam);
	}
	
	void StartFadeOutAni()
	{
		mBlack.enabled = true;	
		mBlack.Play(true);
	}
}

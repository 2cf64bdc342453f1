/*
 * Reports a bubble being touched by the object named Obj_MouseCursor to a registered target, and
 * plays a burst effect when the bubble is removed.
 */
using UnityEngine;

public class Controller_Bubble : MonoBehaviour {

	GameObject mFunctionTarget;	
	string mFunctionName;
	Camera mPuzzleCamera;
	
	Rect mBubbleBoxRect;
	
	bool isIn = false;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetBubbleFunctionInfo( GameObject ftarget , string fname , Camera objcamera)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mPuzzleCamera = objcamera;
	}
	
	void OnDrawGizmos()
	{
		Vector3 pos = gameObject.transform.position;
		Vector3 scale = gameObject.transform.localScale;				
		Vector3 normalizedScale = gameObject.transform.localScale.normalized;
	
		Rect rc = new Rect(pos.x, pos.y, normalizedScale.x * scale.x , normalizedScale.y * scale.y);
		Gizmos.DrawWireCube(new Vector3(rc.x, rc.y, -200f),new Vector3(60f,60f,1));
	}

	void OnTriggerEnter( Collider other )
	{
		// isIn allows one report per contact; it is set by any entering collider and cleared on
		// exit.
		if(isIn == false && other.gameObject.name == "Obj_MouseCursor")
		{
			Debug.Log("mouse in : " + gameObject.name);
			if( mFunctionTarget != null )
			{
				mFunctionTarget.SendMessage(mFunctionName, gameObject);
			}
		}
		isIn = true;
	}

	void OnTriggerExit( Collider other )
	{
		isIn = false;
	}

	public void DeleteBubble()
	{
		// Setting isIn blocks further reports while the hidden bubble waits 0.1 seconds to be
		// destroyed, taking the child burst effect with it.
		isIn = true;
		renderer.enabled = false;
		
		// [ 버블 터지는거 생성 ] //
		GameObject objbubbleboom = (GameObject)Instantiate(Resources.Load("UI_OBJ/bubble_boom_dum", typeof(GameObject))) as GameObject;
		objbubbleboom.transform.parent = gameObject.transform;
		objbubbleboom.transform.localPosition = new Vector3(0,0,0);
		
		Destroy(gameObject,0.1f);
	}
	
	void MouseDown()
	{
	}
	
	void OnGUI()
	{
	}
}

/*
 * Shows one gacha capsule model at a time, plays named animation clips on the crane, swaps the
 * crane's main material and tweens the capsule parent object downward. DropCapsule reports the end
 * of its move by calling a method, given by name, on an object the caller supplies, so the caller
 * learns when the drop has finished.
 */
using UnityEngine;

public class Controller_GachaGrane : MonoBehaviour {
	
	public GameObject mCapParent;

	public GameObject mCapsule1;
	public GameObject mCapsule2;
	public GameObject mCapsule3;
	public GameObject mCapsule4;
	public GameObject mCapsule5;
	public GameObject mCapsule6;

	public GameObject mCrane;
	public GameObject mCraneMainMaterialObject;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// All six capsules are hidden first so that at most one is visible afterward; a value that
	/// matches none of the checks below leaves every capsule hidden.
	/// </summary>
	public void CapsuleNum( int capnum )
	{
		// 모두 비활성화 하고 
		// 원하는 캡슐만 활성화 해준다.
		mCapsule1.gameObject.SetActiveRecursively( false );
		mCapsule2.gameObject.SetActiveRecursively( false );
		mCapsule3.gameObject.SetActiveRecursively( false );
		mCapsule4.gameObject.SetActiveRecursively( false );
		mCapsule5.gameObject.SetActiveRecursively( false );
		mCapsule6.gameObject.SetActiveRecursively( false );
		
		if( capnum == 1 )
		{
			mCapsule1.gameObject.SetActiveRecursively( true );
		}
		
		if( capnum == 2 )
		{
			mCapsule2.gameObject.SetActiveRecursively( true );
		}
		
		if( capnum == 3 )
		{
			mCapsule3.gameObject.SetActiveRecursively( true );
		}
		
		if( capnum == 4 )
		{
			mCapsule4.gameObject.SetActiveRecursively( true );
		}
		
		if( capnum == 5 )
		{
			mCapsule5.gameObject.SetActiveRecursively( true );
		}
	}
	
	public void StartAni( string aniName )
	{
		// 멈춤!
		mCrane.animation.Stop();
		
		// 정해진 애니메이션 출력하기
		mCrane.animation.Play(aniName);
	}
	
	public void SetMaterial( Material ma  )
	{
		mCraneMainMaterialObject.renderer.material = ma;
	}
	
	
	public void DropCapsule( GameObject receiveTarget, string fname )
	{	
		
		// Moves mCapParent to local position (0,-60,0) over 0.3 seconds with a quadratic ease-in.
		// ignoretimescale keeps the tween running even when Time.timeScale is 0. When the move
		// finishes, iTween calls the method named fname on receiveTarget.
		iTween.MoveTo( mCapParent,iTween.Hash("islocal",true , "position", new Vector3(0,-60,0), "ignoretimescale", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", fname, "oncompletetarget", receiveTarget ));
	
	}
	
	
}

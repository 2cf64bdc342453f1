/*
 * Runs the gacha reveal effect. StartMagicCircle plays the circle's intro clip and immediately
 * triggers the boom through CrashItem, and Update switches the circle to its looping rotation once
 * the intro clip stops. A callback registered with SetFunction is sent by name to its target when
 * the boom starts.
 */
using UnityEngine;

public class GachaAniControl : MonoBehaviour {
	
	public GameObject		DiaOBJ;
	public GameObject 		JewelOBJ;
	public GameObject 		MagicCircle;
	
	public tk2dAnimatedSprite 		BoomSprAni;
	public GameObject				W_Plane;
	
	public GameObject				BosuckDummy;
	
	private bool			m_bDropItem;
	
	private bool			m_bMagicCircleNoLoop;
	
	GameObject 				mFunctionTarget = null;
	string 					mFunctionName;
	object 					mFunctionParam;
	
	
	// 최초 실행
	void Start()
	{
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The flag makes this switch happen once per StartMagicCircle call; if it were not
		// cleared, "rot" would restart every frame.
		if( m_bMagicCircleNoLoop && !MagicCircle.animation.IsPlaying("in") )
		{
			
			LoopMagicCircle();
			m_bMagicCircleNoLoop = false;
		}
	}
	
	// 마법진 시작
	public void StartMagicCircle(int nIndex)
	{
		SoundManager.instance.PlaySound( "Gachalight" ,false );
		MagicCircle.animation.Play("in");
		W_Plane.SetActiveRecursively( true );
		m_bMagicCircleNoLoop = true;
		
		
		CrashItem();
		
	}
	
	// 마법진 계속 돌기
	public void LoopMagicCircle()
	{
		MagicCircle.animation.Play("rot");
	}
	
	// 충돌 시작
	public void CrashItem()
	{
		SoundManager.instance.PlaySound( "Gachaboom" ,false );
		BoomSprAni.gameObject.SetActiveRecursively( true );
		BoomSprAni.Play();		
		
		// No callback is sent until SetFunction has supplied a non-null target.
		if(mFunctionTarget != null)
		{
			mFunctionTarget.SendMessage(mFunctionName);
		}
	}
	
	// 호출해줄 함수 설정
	public void SetFunction(GameObject ftarget, string fname, object fparam)
	{
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		mFunctionParam = fparam;
	}
		
}

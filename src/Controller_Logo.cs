/*
 * Shows a company logo splash for a fixed time and then destroys its own game object. Awake sets
 * which logo pieces are visible, Start picks the logo sprite, background and duration from
 * CMDefineData.IapState, and Update counts elapsed time until the limit is reached.
 */
using UnityEngine;

// contorl logo

public class Controller_Logo : MonoBehaviour {
	
	// 지난시간
	private float mNowTime;
	/// <summary>
	/// Seconds the splash stays up; Start raises this to 2 for BAIDU.
	/// </summary>
	private float mMaxTime = 1.0f;
	
	
	public TweenColor	BG;
	public TweenColor	Wing;
	public TweenColor	LogeTxt;
	
	public GameObject	CompanyLogo;
	public GameObject 	IntroLogo;
	public GameObject 	IntroLogoWing;
	
	public UISlicedSprite				LogoBG;
	
	public GameObject 	IntroLogo_Bottom;
	
	// 다음 게임으로 이동중
	private bool m_bIsNext;
	
	// Use this for initialization
	void Awake () 
	{
		CompanyLogo.SetActiveRecursively( true );
		
		IntroLogo.SetActiveRecursively( false );
		IntroLogoWing.SetActiveRecursively( false );
		IntroLogo_Bottom.SetActiveRecursively( false );
	}
	
	void Start()
	{
		UISprite companyLogo = CompanyLogo.GetComponent( "UISprite" ) as UISprite;
		
		// The background is reset to "white" here, and only the UC branch replaces it.
		LogoBG.spriteName = "white";
		
		if( CMDefineData.IapState == CMDefineData.IAP_STATE.CHA91 )
		{
			companyLogo.spriteName = "company_91";
			companyLogo.MakePixelPerfect();
		}else if( CMDefineData.IapState == CMDefineData.IAP_STATE.DCN ){
			companyLogo.spriteName = "company_dcn";
			companyLogo.MakePixelPerfect();
		}else if( CMDefineData.IapState == CMDefineData.IAP_STATE.UC ){
			LogoBG.spriteName = "bg_uc";
			companyLogo.spriteName = "company_uc";
			IntroLogo_Bottom.SetActiveRecursively( true );
			companyLogo.MakePixelPerfect();
		}else if( CMDefineData.IapState == CMDefineData.IAP_STATE.BAIDU ){
			mMaxTime = 2.0f;
			
			companyLogo.spriteName = "company_baidu";
			// Unlike the other branches, BAIDU sets the sprite's scale directly to 900 by 1280
			// instead of calling MakePixelPerfect.
			companyLogo.transform.localScale = new Vector3( 900,1280,1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		mNowTime += Time.deltaTime;
		// At 60 frames per second and a 1.0 limit, the object is destroyed after about 60 frames;
		// Destroy takes effect at the end of the current frame.
		if( mNowTime >= mMaxTime )
		{
			
			Destroy( this.gameObject);
		}
	}
	
}

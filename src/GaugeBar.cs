/*
 * Animates a UISlider gauge and its text label from the previous value toward a new one, then
 * notifies a caller. SettingGaugeInfo must come first: it fixes the maximum, fills the gauge, and
 * stores the text format and the callback target. SetNowGaugeValue then sets a target fraction,
 * and Update steps the displayed fraction toward it each frame, refreshing the text and sending
 * the callback by name when the target is reached. A second reserve slider shows a separate
 * fraction and is cleared when an animated move finishes.
 */
using UnityEngine;

public class GaugeBar : MonoBehaviour {

	// Gauge
	public UISlider		mGaugeBar;
	public MultiLanguageLabel	mGaugeText;
	
	// logic
	private int		mMax;
	private int		mNow;
	private bool	mStartAni;
	
	private float	mTargetGaugeValue;
	private float 	mNowGaugeValue;
	
	// text format
	string			mTextFormat;
	
	GameObject mFunctionTarget;
	string mFunctionName;
	object mFunctionParam;
	
	//예약 Gague
	public UISlider		mGaugeBar_Reserve;
	
	private bool 	mIsReserveAni;			// 예약 갯수
	private float	mReserveTargetValue;
	private float 	mReserveNowValue;
	
	bool mIsDecreaseAni;
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if( mStartAni )
		{
			if( mNowGaugeValue > mTargetGaugeValue )
			{
				// The fraction moves at 3 units per second, so a full bar is crossed in about a
				// third of a second. Without the decrease animation, the gauge drops to the target
				// in a single frame.
				if(mIsDecreaseAni)
				{
					mNowGaugeValue -= Time.deltaTime*3.0f;
					// The text shows the animated amount; for example, max 200 at fraction 0.95
					// gives (int)190.
					int nowValue = (int)(mNowGaugeValue * mMax);
					
					SetText(nowValue);
					if( mNowGaugeValue <= mTargetGaugeValue )
					{
						mNowGaugeValue = mTargetGaugeValue;
						mStartAni = false;
						SetText( mNow );
						SoundManager.instance.StopSound( "RiseEXP" );
						if(mGaugeBar_Reserve != null )mGaugeBar_Reserve.sliderValue = 0f;
						
						if(mFunctionTarget != null)
						{
							mFunctionTarget.SendMessage(mFunctionName);
						}
					}
				}else{
					mNowGaugeValue = mTargetGaugeValue;
					mStartAni = false;
					SetText( mNow );
					SoundManager.instance.StopSound( "RiseEXP" );
				}
					
			}
			else
			{
				// Equal current and target values also land here, so the callback still fires on
				// the next frame.
				mNowGaugeValue += Time.deltaTime*3.0f;
				int nowValue = (int)(mNowGaugeValue * mMax);
				
				SetText( nowValue );
				if( mNowGaugeValue >= mTargetGaugeValue  )
				{
					mNowGaugeValue = mTargetGaugeValue;
					mStartAni = false;
					SetText( mNow );
					SoundManager.instance.StopSound( "RiseEXP" );
					if(mGaugeBar_Reserve != null )mGaugeBar_Reserve.sliderValue = 0f;
					
					if(mFunctionTarget != null)
					{
						mFunctionTarget.SendMessage(mFunctionName);
					}
				}
			}
			
			mGaugeBar.sliderValue = mNowGaugeValue;
		}
		
	}
	
	
	// value reset
	public void Reset()
	{
		
		mGaugeBar.sliderValue = 1.0f;
		mGaugeText.SetText_String(string.Empty);
	}
	
	// max value settting ( 최대 100 이면 0.0 -1.0 에서 처리 한다)
	public void SettingGaugeInfo( int max, string format, bool gaugeDecreaseAni, GameObject ftarget, string fname )
	{
		
		Reset();
		
		mMax 				= max;
		// mNow starts at max, so the first SetNowGaugeValue animates down from a full bar.
		mNow 				= max;
		mIsDecreaseAni		= gaugeDecreaseAni;
		
		mReserveTargetValue = 0.0f;
		mReserveNowValue 	= 0.0f;
		
		mFunctionTarget = ftarget;
		mFunctionName = fname;
		
		mTextFormat = format;
		SetText( mNow );
	}
	
	
	private void SetText( int tval )
	{	
		// "/" shows value/max, "%" shows the truncated percentage (37 of 200 is 18.5, shown as
		// 18%), "-" shows what remains (max minus value), and any other format shows the plain
		// value.
		if( mTextFormat == "/"  )
		{
			mGaugeText.SetText_String(	CMFunction.UsrNumericCheck(tval.ToString()) + "/" + CMFunction.UsrNumericCheck(mMax.ToString()));
		}else if( mTextFormat == "%"  )
		{
			float val = (((float)tval/(float)mMax) * 100.0f);
			mGaugeText.SetText_String(	CMFunction.UsrNumericCheck( ((int)val).ToString()) + "%");
		}else if( mTextFormat == "-"  )
		{
			int  val = mMax - tval;
			mGaugeText.SetText_String(	CMFunction.UsrNumericCheck(val.ToString()));
		}else{
			mGaugeText.SetText_String(	CMFunction.UsrNumericCheck(tval.ToString()));
		}
	}
	
	// 게이지  변경
	public void SetNowGaugeValue( int now )
	{
		// A zero maximum makes the call do nothing, which avoids dividing by zero below. The start
		// fraction is read from the old mNow before it is overwritten.
		if( mMax != 0 )
		{
			mStartAni = true;
			mNowGaugeValue 			= (float)mNow/(float)mMax;
			mNow					= now;
			mTargetGaugeValue 			= (float)mNow/(float)mMax;
	
			if( mNowGaugeValue < mTargetGaugeValue )
			{
				// The looping rise sound plays only when the gauge grows; every finishing path in
				// Update stops it.
				SoundManager.instance.PlaySound( "RiseEXP", true );
			}
		}
	}	
	
	//예약 갯수
	public void SetReserveGaugeValue(int reserve)
	{
		if( mMax != 0 )
		{
			mIsReserveAni = true;
			mReserveNowValue 		= (float)mNow/(float)mMax;
			// The reserve slider jumps straight to reserve divided by max and is not animated.
			mReserveTargetValue 			= (float)reserve/(float)mMax;
			
			if(mGaugeBar_Reserve != null )mGaugeBar_Reserve.sliderValue = mReserveTargetValue;
		}
	}
	
	public int GetNowValue()
	{
		// Returns the latest target value, not the amount currently drawn during the animation.
		return mNow;
	}
	
	public int GetMaxValue()
	{
		return mMax;
	}
}

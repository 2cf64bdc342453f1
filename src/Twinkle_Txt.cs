/*
 * Drives two stacked NGUI labels, a main text and a second twinkle copy, through timed text
 * effects: fade-in, delayed fade-out, alpha blinking, colour cycling and a grow-and-destroy exit.
 * Public methods set the text and colours and raise flags, and Update advances every raised flag
 * once per frame, so effects can overlap on the same labels. Fade-in hands off to the delayed
 * fade-out. The auto exit starts the fade-out together with a scale tween whose completion
 * destroys the object.
 */
using UnityEngine;

public class Twinkle_Txt : MonoBehaviour
{
	public UILabel m_TextTxt;
	public UILabel m_TextTwinkleTxt;

	private bool IsFaidOut = false;
	private bool IsFaidOutStart = false;
	private bool IsFaidIn = false;
	private bool IsFaidInStart = false;
	/// <summary>
	/// Seconds to hold the text before fading starts; each fade entry point sets it, and the
	/// fade-in hand-off passes it on to FaidOutTxt2.
	/// </summary>
	private float mMaxFaidOutDelay;
	private float mNowFaidOutDelay;
	private bool IsTwinkle = false;
	private int mTwinkleStep;
	/// <summary>
	/// Signed alpha change per frame for the twinkle label; its sign flips at 0 and at 1.
	/// </summary>
	private float mTwinkleAlphaGap;
	
	private string m_strText;
	private bool m_bRotateColor = false;
	private float m_bRotateTime;
	private int m_nRotateCount;

	private bool m_bAutoDestroy = false;
	private float m_fAutoDestroyDelayTime = 0f;
	private float m_fAutoDestroyDelayTimeLimit = 1.0f;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( IsFaidIn )
		{
			// Alpha rises 0.1 per frame. FaidInTxt leaves the main label at alpha 1, so this check
			// passes on the first frame and control goes straight to the delayed fade-out.
			m_TextTxt.color = new Color( m_TextTxt.color.r, m_TextTxt.color.g, m_TextTxt.color.b, m_TextTxt.color.a + 0.1f );
			m_TextTwinkleTxt.color = new Color( 0f, 0f, 0f, m_TextTwinkleTxt.color.a + 0.1f );
			
			if( m_TextTxt.color.a >= 1.0f )
			{
				IsFaidIn = false;
				FaidOutTxt2( m_TextTxt.text, mMaxFaidOutDelay );
			}		
		}
		
		if( IsFaidOut )
		{
			mNowFaidOutDelay += Time.deltaTime;
			if( mNowFaidOutDelay >= mMaxFaidOutDelay )
			{
				IsFaidOut = false;
				IsFaidOutStart = true;
			}
		}
		
		if( IsFaidOutStart )
		{
			// Both labels lose 0.1 alpha per frame. From 1 the main label reaches 0 in ten frames;
			// then both texts are cleared and alpha is pinned to 0.
			m_TextTxt.color = new Color( m_TextTxt.color.r, m_TextTxt.color.g, m_TextTxt.color.b, m_TextTxt.color.a - 0.1f );
			m_TextTwinkleTxt.color = new Color( m_TextTwinkleTxt.color.r, m_TextTwinkleTxt.color.g, m_TextTwinkleTxt.color.b, m_TextTwinkleTxt.color.a - 0.1f );
			
			if( m_TextTxt.color.a <= 0.0f )
			{
				IsFaidOutStart = false;
				m_TextTxt.text = string.Empty;
				m_TextTxt.color = new Color( m_TextTxt.color.r, m_TextTxt.color.g, m_TextTxt.color.b, 0f );
				m_TextTwinkleTxt.text = string.Empty;
				m_TextTwinkleTxt.color = new Color( m_TextTwinkleTxt.color.r, m_TextTwinkleTxt.color.g, m_TextTwinkleTxt.color.b, 0f );
			}
		}
		
		if( IsTwinkle )
		{
			m_TextTwinkleTxt.color = new Color( m_TextTwinkleTxt.color.r, m_TextTwinkleTxt.color.g, m_TextTwinkleTxt.color.b, 
			                           m_TextTwinkleTxt.color.a + mTwinkleAlphaGap );
			
			if( mTwinkleAlphaGap < 0 )
			{
				if( m_TextTwinkleTxt.color.a <= 0.0f )
					mTwinkleAlphaGap *= -1.0f;
			}
			else if( m_TextTwinkleTxt.color.a >= 1.0f )
				mTwinkleAlphaGap *= -1.0f;
		}
		
		
		if( m_bRotateColor )
		{
			m_bRotateTime += Time.deltaTime;
			
			// Every 0.1 s the main label takes the next key, ^0 to ^5, so six colours repeat every
			// 0.6 s. Both labels are given the stored text again at each step.
			if( m_bRotateTime >= 0.1f )
			{
				m_bRotateTime = 0.0f;
				
				SetTextColor("^"+m_nRotateCount.ToString());
				
				m_TextTxt.text = m_strText;
				m_TextTwinkleTxt.text = m_strText;
				
				m_nRotateCount ++;
				if( m_nRotateCount >= 6 )
					m_nRotateCount = 0;
			}
		}
		
		
		if( m_bAutoDestroy )
		{
			m_fAutoDestroyDelayTime +=(float)Time.deltaTime;
			if( m_fAutoDestroyDelayTime >= m_fAutoDestroyDelayTimeLimit)
			{
				ExpandOutObjectDelete();
			}
		}
	}

	/// <summary>
	/// Maps keys ^0 to ^9 to fixed opaque colours on the main label only, written as 0–255 values
	/// over 255; any other key, null included, takes the default.
	/// </summary>
	private void SetTextColor( string colorkey )
	{
		float ColorRGB = 255.0f;
		
		switch( colorkey )
		{
			case "^0":
				m_TextTxt.color = new Color( (115.0f / ColorRGB), (255.0f / ColorRGB), (63.0f / ColorRGB), 1f );
				break;
			
			case "^1":
				m_TextTxt.color = new Color( (246.0f / ColorRGB), (78.0f / ColorRGB), (73.0f / ColorRGB), 1f );
				break;
			
			case "^2":
				m_TextTxt.color = new Color( (87.0f / ColorRGB), (206.0f / ColorRGB), (255.0f / ColorRGB), 1f );
				break;
			
			case "^3":
				m_TextTxt.color = new Color( (199.0f / ColorRGB), (51.0f / ColorRGB), (254.0f / ColorRGB), 1f );
				break;
			
			case "^4":
				m_TextTxt.color = new Color( (237.0f / ColorRGB), (216.0f / ColorRGB), (69.0f / ColorRGB), 1f );
				break;
			
			case "^5":
				m_TextTxt.color = new Color( (255.0f / ColorRGB), (255.0f / ColorRGB), (255.0f / ColorRGB), 1f );
				break;
			
			case "^6":
				m_TextTxt.color = new Color( (144.0f / ColorRGB), (203.0f / ColorRGB), (141.0f / ColorRGB), 1f );
				break;
			
			case "^7":
				m_TextTxt.color = new Color( (92.0f / ColorRGB), (188.0f / ColorRGB), (255.0f / ColorRGB), 1f );
				break;
			
			case "^8":
				m_TextTxt.color = new Color( (203.0f / ColorRGB), (203.0f / ColorRGB), (203.0f / ColorRGB), 1f );
				break;
			
			case "^9":
				m_TextTxt.color = new Color( (241.0f / ColorRGB), (202.0f / ColorRGB), (73.0f / ColorRGB), 1f );
				break;
			
			default:
				m_TextTxt.color = new Color( (255.0f / ColorRGB), (255.0f / ColorRGB), (255.0f / ColorRGB), 1f );
				break;
		}
	}
	
	/// <summary>
	/// Puts the note in both labels, with the twinkle copy in opaque black, and starts the fade-in;
	/// delay is the hold time before fading out.
	/// </summary>
	public void FaidInTxt( string note, string colorkey, float delay )
	{
		SetTextColor( colorkey );
		m_TextTxt.text = note;
		m_TextTwinkleTxt.color = new Color( 0f, 0f, 0f, 1f );
		m_TextTwinkleTxt.text = note;
		
		IsFaidIn = true;
		
		mMaxFaidOutDelay = delay;
		mNowFaidOutDelay = 0.0f;
	}
	
	/// <summary>
	/// Starts wait-then-fade without touching colours; resets the timer and stops any fade already
	/// running.
	/// </summary>
	public void FaidOutTxt2( string note, float delay )
	{
		m_TextTxt.text = note;
		m_TextTwinkleTxt.text = note;
		
		IsFaidOut = true;
		IsFaidOutStart = false;
		
		mMaxFaidOutDelay = delay;
		mNowFaidOutDelay = 0.0f;
	}
	
	/// <summary>
	/// Like FaidOutTxt2, but colours the main label from the key and empties the twinkle label.
	/// </summary>
	public void FaidOutTxt( string note, string colorkey, float delay )
	{
		SetTextColor( colorkey );
		m_TextTxt.text = note;
		m_TextTwinkleTxt.text = string.Empty;
		
		IsFaidOut = true;
		IsFaidOutStart = false;
		
		mMaxFaidOutDelay = delay;
		mNowFaidOutDelay = 0.0f;		
	}
	
	public void TwinkleTxt( string note, string colorkey, int step )
	{
		float ColorRGB = 255.0f;
		
		m_TextTwinkleTxt.color = new Color( (115.0f / ColorRGB), (255.0f / ColorRGB), (63.0f / ColorRGB), 1f );
		m_TextTwinkleTxt.text = note;
		
		SetTextColor( colorkey );
		m_TextTxt.text = note;
		
		mTwinkleStep = step;
		IsTwinkle = true;
		
		// Step sets blink speed: 3 gives 0.02 per frame (50 frames per half cycle), 2 gives 1/30
		// (30 frames), anything else 0.1 (10 frames). The sign is then flipped so the blink begins
		// by fading down from 1.
		if( mTwinkleStep == 3 )
			mTwinkleAlphaGap = 0.02f;
		else if( mTwinkleStep == 2 )
			mTwinkleAlphaGap = 1.0f / 30.0f;
		else
			mTwinkleAlphaGap = 0.1f;
		
		mTwinkleAlphaGap *= -1.0f;
		
		gameObject.transform.localScale = new Vector3( 2f, 2f, 1f );
		iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 1f, 1f, 1f ), "time", 0.3f, 
		                                        "loopType", iTween.LoopType.none ) );
	}
	
	/// <summary>
	/// Stores the text for colour cycling and starts the one-second countdown to the exit; the
	/// labels first get the text at the first colour step.
	/// </summary>
	public void TwinkleTxt2( string note, int step )
	{
		m_strText = note;
		m_bRotateColor = true;
		m_bAutoDestroy = true;
	}
	
	/// <summary>
	/// Grows the object to double size over 0.3 s while the labels fade out; iTween then calls
	/// EndExpandAni by name, which destroys the object.
	/// </summary>
	public void ExpandOutObjectDelete()
	{
		iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 2f, 2f, 1f ), "time", 0.3f, 
		                                        "loopType", iTween.LoopType.none, "oncomplete", "EndExpandAni") );
		
		IsFaidOutStart = true;
	}
	
	private void EndExpandAni()
	{
		Destroy( this.gameObject );
	}
}

/*
 * Animates one bubble object through several visual states: a pulsing outline, a short hide before
 * a special overlay reappears, a burst that plays an explosion and then destroys the object, and a
 * change that fades out and swaps the bubble sprite. Callers raise a state through the public
 * methods, and Update advances each raised flag per frame. mAlphaValue is shared by the pulse,
 * burst and change sequences, and m_bOraShow by the last two, so each starts from whatever value
 * the one before left.
 */
using UnityEngine;

public class ball_controller : MonoBehaviour
{
	private bool isMouseDown;
	private bool mBurstAni_Alpha;
	private float mAlphaValue;
	public UISprite		OraSpr;
	
	// 특수블록
	public int m_nSpecialLevel;
	public tk2dSprite	mOraSpr;		// 버블 테두리 이펙트
	private bool		m_bOraShow;
	public tk2dAnimatedSprite	SBubble;
	
	private bool	mChangeAni_Alpha;
	private int		m_nClipID;
	
	public GameObject	BoomBubble;
	private bool	m_bBoomStart;
	
	public tk2dAnimatedSprite	BoomCreateSBubble;
	private bool	m_bSBubble;
	private float	m_fCreateSBubbleTime;
	private float	m_fCreateSBubbleTimeLimit = 0.4f;
	private Vector3	BubbleScale;
	
	public tk2dSprite	mBaseBubbleImge;
	
	private bool	m_bTutoOraAni;
	private bool	m_bIncAlpha;
	
	// Use this for initialization
	void Start ()
	{
		isMouseDown = false;
		mBurstAni_Alpha = false;
		mAlphaValue = 0.0f;
		m_bOraShow = false;
		
		mOraSpr.color = new Color( 1f, 1f, 1f, 0f );
		
		// A level-0 bubble starts with its overlay hidden; the explosion object starts inactive.
		if( m_nSpecialLevel == 0 )
		{
			if( SBubble )
				SBubble.gameObject.SetActiveRecursively( false );
		}
		
		BoomBubble.gameObject.SetActiveRecursively( false );
	}
	
	/// <summary>
	/// Saves the current scale and collapses the bubble to zero. Update restores this saved scale
	/// after 0.4 s.
	/// </summary>
	public void HideBall()
	{
		BubbleScale = transform.localScale;
		transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
		
		if( SBubble )
			SBubble.gameObject.SetActiveRecursively( false );
			
		m_bSBubble = true;
	}
	
	/// <summary>
	/// The overlay appears only when it exists and the special level is at least 1.
	/// </summary>
	public void SetSpcEffect( int nAtt )
	{
		if( SBubble )
		{
			if( m_nSpecialLevel >= 1 )
			{
				ChangeSBubble( nAtt );
				SBubble.gameObject.SetActiveRecursively( true );
			}
		}
	}
	
	public void HideSpcEffect()
	{
		if( SBubble )
		{
			SBubble.gameObject.SetActiveRecursively( false );
		}
	}
	
	public void ChangeSBubble( int nAtt )
	{
		Debug.Log ( nAtt.ToString() );
		// Attributes 0 to 4 share one offset and a 3.5 scale and differ only in tint. Attribute 6
		// uses unit scale and tints the material at alpha 128/255. Any other value keeps the
		// earlier look but still restarts the animation.
		switch( nAtt )
		{
			case 0:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
			SBubble.color = new Color( 1f, (169f/255f), (169f/255f), 1f );
			break;
			
			case 1:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
			SBubble.color = new Color( (175f/255f), (232f/255f), 1f, 1f );
			break;
			
			case 2:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
			SBubble.color = new Color( (108f/255f), (1f), (86f/255f), 1f );
			break;
			
			case 3:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
			SBubble.color = new Color( (237f/255f), (1f), 0f, 1f );
			break;
			
			case 4:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 3.5f, 3.5f, 3.5f );
			SBubble.color = new Color( (246f/255f), (179f/255f), (1f), 1f );
			break;
			
			case 6:
			SBubble.transform.localPosition = new Vector3( -0.015f, 0.037f, 1f );
			SBubble.transform.localScale = new Vector3( 1f, 1f, 1f );
			SBubble.renderer.material.color = new Color( (228f/255f), (120f/255f), 0f, (128f/255f) );
			break;
		}
		
		SBubble.Play();
	}
	
	public void SetTutoOraAni( bool isResult )
	{
		m_bTutoOraAni = isResult;
		// Turning the pulse off hides the outline at once; turning it on keeps the current alpha
		// as its start.
		if( !isResult )
			mOraSpr.color = new Color( 1f, 1f, 1f, 0 );
	}
		
	// Update is called once per frame
	void Update () 
	{
		if( m_bTutoOraAni )
		{
			// At 4 per second a swing from 1 to 0 takes about 0.25 s. While m_bIncAlpha is true
			// the alpha falls; otherwise it rises.
			if( m_bIncAlpha )
			{
				mAlphaValue -= Time.deltaTime * 4.0f;
				mOraSpr.color = new Color( 1f, 1f, 1f, mAlphaValue );
				if( mAlphaValue <= 0.0f )
				{
					m_bIncAlpha = false;
				}
			}
			else
			{
				mAlphaValue += Time.deltaTime * 4.0f;
				mOraSpr.color = new Color( 1f, 1f, 1f, mAlphaValue );
				if( mAlphaValue >= 1.0f )
				{
					m_bIncAlpha = true;
				}
			}
		}
		
		if( m_bSBubble )
		{
			m_fCreateSBubbleTime += Time.deltaTime;
			// After 0.4 s the sound plays, the saved scale comes back and the overlay is shown
			// again. The timer is reset for the next HideBall.
			if( m_fCreateSBubbleTime >= m_fCreateSBubbleTimeLimit )
			{
				SoundManager.instance.PlaySound( "Fever_Make", false );

				transform.localScale = BubbleScale;
				
				if( SBubble )
					SBubble.gameObject.SetActiveRecursively(true);
				m_fCreateSBubbleTime = 0.0f;
				
				m_bSBubble = false;
			}
		}
		
		if( m_bBoomStart )
		{
			// The bubble is destroyed only after the explosion animation stops.
			if( !BoomBubble.animation.isPlaying )
			{
				m_bBoomStart = false;
				Destroy( this.gameObject );
			}
		}
		
		if( mBurstAni_Alpha )
		{
			// The burst first brightens the outline at 8 per second, about 0.125 s from alpha 0.
			// On the frame after alpha passes 1, the bubble and outline are hidden and the
			// explosion is shown and played.
			if( m_bOraShow )
			{
				mBaseBubbleImge.color = new Color( 1f, 1f, 1f, 0f );
				mOraSpr.color = new Color( 1f, 1f, 1f, 0f );
				BoomBubble.gameObject.SetActiveRecursively( true );
				
				if( mg_dungeon.instance.m_bFeverMode )
				{
					BoomBubble.animation.Play();
					BoomBubble.transform.position = new Vector3( BoomBubble.transform.position.x,
					                                            BoomBubble.transform.position.y,
					                                            BoomBubble.transform.position.z - 100f );	// 피버모드에서는 공들보다 z축 100정도 앞으로 올려준다.
				}
				else
					BoomBubble.animation.Play();
				
				m_bBoomStart = true;
				
				mBurstAni_Alpha = false;
			}
			else
			{
				mAlphaValue += Time.deltaTime * 8.0f;
				mOraSpr.color = new Color( 1f, 1f, 1f, mAlphaValue );
				if( mAlphaValue > 1.0f )
				{
					m_bOraShow = true;
				}
			}
		}
		
		// The change has two phases. First the outline rises at 5 per second until it passes 1.
		// Then bubble and outline fade together at 7 per second, and at 0 the sprite is swapped
		// and the bubble shrinks to zero at full alpha, then bounces back to its fixed scale over
		// 0.2 s.
		if( mChangeAni_Alpha )
		{
			if( m_bOraShow )
			{
				mAlphaValue -= Time.deltaTime * 7.0f;
				
				mBaseBubbleImge.color = new Color( 1f, 1f, 1f, mAlphaValue );
				mOraSpr.color = new Color( 1f, 1f, 1f, mAlphaValue );
				
				if( mAlphaValue <= 0.0f )
				{
					RealChangeBubble();
					m_bOraShow = false;
					mChangeAni_Alpha = false;
					
					transform.localScale = new Vector3( 0f, 0f, 1f );
					mBaseBubbleImge.color = new Color( 1f, 1f, 1f, 1f );
					
					iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 314f, 312f, 1f ), "time", 0.2f, 
					                                        "easetype", iTween.EaseType.easeOutBounce, 
					                                        "looptype", iTween.LoopType.none	) );	
				}
			}
			else
			{
				mAlphaValue += Time.deltaTime * 5.0f;
				mOraSpr.color = new Color( 1f, 1f, 1f, mAlphaValue );
				if( mAlphaValue > 1.0f )
				{
					m_bOraShow = true;
				}
			}
		}
	}

	/// <summary>
	/// Only records the clip and starts the fade; the sprite swap waits until the fade reaches 0 in
	/// Update.
	/// </summary>
	public void ChangeBubble( int nClipID )
	{
		mChangeAni_Alpha = true;
		m_nClipID = nClipID;
	}

	/// <summary>
	/// Clip IDs 0 to 4 pick their sprite by name; any other ID gets the fallback sprite.
	/// </summary>
	private void RealChangeBubble()
	{
		int ImgeIdx = 0;
		switch( m_nClipID )
		{
		
			case 0:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_fire");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
			
			case 1:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_water");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
			
			case 2:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_tree");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
			
			case 3:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_lights");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
			
			case 4:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_dark");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
				
			default:
				ImgeIdx = mBaseBubbleImge.GetSpriteIdByName("bubble_heel");
				mBaseBubbleImge.spriteId = ImgeIdx;
				break;
		}
	}
	
	private void OnPress( bool isPressed )
	{
	}
	
	private void OnTriggerEnter( Collider col )
	{
		if( isMouseDown )
		{
		}
	}
	
	/// <summary>
	/// Starts the burst and hides the overlay at once; destruction follows only after the explosion
	/// ends.
	/// </summary>
	public void Burst()
	{
		mBurstAni_Alpha = true;
		if( SBubble )
			SBubble.gameObject.SetActiveRecursively( false );
	}
}

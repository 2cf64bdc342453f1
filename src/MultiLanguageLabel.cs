/*
 * Wraps a main UILabel and an optional shadow UILabel so that both show the same text, font, size,
 * width and pivot. Awake assigns the shared fonts from GameManager, Start can load a localized
 * default string from CMData by number, and the setters forward to whichever labels are present.
 * The colour setters change only the main label, and the size queries read the main label alone,
 * returning 0 when it is absent.
 */
using UnityEngine;

public class MultiLanguageLabel : MonoBehaviour {
	
	public bool mUseDefalutText 		= false;
	public bool mNoLine					= false;
	public bool misUse7000Font			= false;
	public int mDefalutTextNum = 0;
	
	public UILabel	mlb_MainTxt 	= null;
	public UILabel 	mlb_ShadowTxt 	= null;
	
	void Awake()
	{
		// Every label first gets the 4000 font; when misUse7000Font is set, the same labels are
		// switched to the 7000 font, so that flag wins. GameManager.instance must already exist
		// when this Awake runs.
		UILabel uiLabel = gameObject.GetComponent< UILabel >();
		
		if( uiLabel != null )
		{
			uiLabel.font = GameManager.instance.mUIFont_4000;
		}
		
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.font = GameManager.instance.mUIFont_4000;
		}
		
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.font = GameManager.instance.mUIFont_4000;
		}
		
		if( misUse7000Font == true )
		{
			if( uiLabel != null )
			{
				uiLabel.font = GameManager.instance.mUIFont_7000;
			}
			
			if( mlb_MainTxt != null )
			{
				mlb_MainTxt.font = GameManager.instance.mUIFont_7000;
			}
			
			if( mlb_ShadowTxt != null )
			{
				mlb_ShadowTxt.font = GameManager.instance.mUIFont_7000;
			}
		}
	}
	
	// 최초 실행
	void Start()
	{
		// 텍스트를 바꾼다.
		if( mUseDefalutText == true )
		{
			// The label on this object itself is filled as well as the main and shadow labels,
			// which covers objects that carry only a plain UILabel.
			UILabel uiLabel = gameObject.GetComponent< UILabel >();
			if( uiLabel != null )
			{
				uiLabel.text = CMData.instance.GetText( mDefalutTextNum );
			}
			
			SetText_String( CMData.instance.GetText( mDefalutTextNum ) );
		}
		
	}
	
	// 그림자 색을 검정으로 가게 한다.
	public void ShadowColor_Black()
	{
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.color = Color.black;
		}
	}
	
	public void HideShadow()
	{
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.gameObject.SetActiveRecursively( false );
		}
	}
	
	// SQ 이름 셋팅
	public void SetText_SQ( int nameSQ )
	{
		
		
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.text = CMData.instance.GetText( nameSQ );
		}		
		
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.text = CMData.instance.GetText( nameSQ );
		}		
	}
	
	// 스트링 이름 셋팅
	public void SetText_String( string name ) 
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.text = name;
		}		
			
		if( mlb_ShadowTxt != null )
		{
			// The shadow receives the string after CMFunction.RemoveColorKey_InString has
			// processed it, while the main label keeps it as given.
			mlb_ShadowTxt.text = CMFunction.RemoveColorKey_InString( name );
		}		
	}
	
	// 글씨 크기를 바꿔준다.
	public void SetFontSize( int fsize )
	{
		if( mlb_MainTxt != null )
		{
			// Font size is applied as the labels' x and y local scale; for example, 20 gives a
			// scale of (20,20,1).
			mlb_MainTxt.gameObject.transform.localScale = new Vector3( fsize,fsize,1);
		}
		
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.gameObject.transform.localScale = new Vector3( fsize,fsize,1);
		}
	}
	
	// 라벨 사이즈 x
	public float GetLabelSize_x()
	{
		// 크기 구함
		if( mlb_MainTxt != null )
		{
			// relativeSize times local scale gives the size in the parent's space; for example,
			// relativeSize.x 4.5 at scale 20 gives 90.
			return mlb_MainTxt.relativeSize.x * mlb_MainTxt.gameObject.transform.localScale.x;
		}
		
		return 0;
	}
	
	// 라벨 사이즈 y
	public float GetLabelSize_y()
	{
		if( mlb_MainTxt != null )
		{
			return mlb_MainTxt.relativeSize.y * mlb_MainTxt.gameObject.transform.localScale.y;
		}
		
		return 0;
	}
	
	public void SetColor_white()
	{
		// Each colour setter changes only the main label and leaves the shadow's colour as it was.
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}		
	}
	
	public void SetColor_green()
	{
		if( mlb_MainTxt != null )
		{
			// Colour components are fractions from 0 to 1, so 147/255 is about 0.58.
			mlb_MainTxt.color = new Color( 147.0f/255.0f, 1.0f, 107.0f/255.0f, 1.0f );
		}		
	}
	
	public void SetColor_skyblue()
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 101.0f/255.0f, 214.0f/255.0f, 232.0f/255.0f, 1.0f );
		}		
	}
	
	public void SetColor_purple()
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 0.91764706f, 0.2901961f, 1.0f, 1.0f );
		}		
	}
	
	public void SetColor_gray()
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 137.0f/255.0f, 147.0f/255.0f, 157.0f/255.0f, 1.0f );
		}		
	}
	
	public void SetColor_red()
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 1.0f, 99.0f/255.0f, 100.0f/255.0f, 1.0f );
		}		
	}
	
	public void SetColor_yellow()
	{
		if( mlb_MainTxt != null )
		{
			mlb_MainTxt.color = new Color( 237.0f/255.0f, 216.0f/255.0f, 69.0f/255.0f, 1.0f );
		}		
	}
	
	// 라벨 줄 너비 조정
	public void SetWidth( int width )
	{
		if( mlb_MainTxt != null )
		{
			// Both labels get the same line width so that their wrapping matches.
			mlb_MainTxt.lineWidth = width;
		}		
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.lineWidth = width;
		}
	}
	
	// Pivot 조정
	public void SetLabelPivot( UIWidget.Pivot pivot  )
	{
		if( mlb_MainTxt != null )
		{
			// Setting the pivot on both labels keeps the shadow anchored the same way as the main
			// text.
			mlb_MainTxt.pivot = pivot;
		}		
		if( mlb_ShadowTxt != null )
		{
			mlb_ShadowTxt.pivot = pivot;
		}
	}
	
}

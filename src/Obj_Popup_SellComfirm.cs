/*
 * Sell confirmation for up to six heroes. ShowSellPopup fills six fixed thumbnail slots from the
 * list, clears unused slots with null, and shows the total price formatted into a text template.
 * ClickYes and ClickNo play the disappear animation and choose the return message. When the
 * animation ends, DisAppearAni_end hides the popup and sends that message to the target. A confirm
 * with a zero total is routed to the no message.
 */
using UnityEngine;
using System.Collections;

public class Obj_Popup_SellComfirm : MonoBehaviour
{
	public Obj_CharThumbnail				mSellHero_1;
	public Obj_CharThumbnail				mSellHero_2;
	public Obj_CharThumbnail				mSellHero_3;
	public Obj_CharThumbnail				mSellHero_4;
	public Obj_CharThumbnail				mSellHero_5;
	public Obj_CharThumbnail				mSellHero_6;
	
	public MultiLanguageLabel				mlb_SellMoney;
	
	/// <summary>
	/// Total price of the listed heroes. It is rebuilt from zero on each ShowSellPopup and read by
	/// ClickYes.
	/// </summary>
	private int								mSellMoney = 0;
	
	public Controller_DisAppearAni			mObjParant_AppearAni;

	private GameObject						mFunctionTarget;

	private string							mFunctionName_Yes;
	private string							mFunctionName_No;
	
	private string							mReturnFunctionName;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void ShowSellPopup( ArrayList sellherolist, GameObject ftarget, string fname_yes, string fname_no )
	{
		gameObject.SetActiveRecursively(true);
		
		gameObject.transform.position = new Vector3(0, 0, gameObject.transform.position.z);
		
		mFunctionTarget = ftarget;
		
		mFunctionName_Yes = fname_yes;
		mFunctionName_No = fname_no;
		
		mObjParant_AppearAni.gameObject.animation.Play("Appear_scaleMax1.1");
		
		mSellMoney = 0;
		
		// Each filled slot adds sell cost times level. For example, heroes with cost 100 at level
		// 3 and cost 50 at level 2 give 300 + 100 = 400. List entries after the sixth are neither
		// shown nor counted.
		if( sellherolist.Count > 0 )
		{
			mSellHero_1.SettingHeroInfo( sellherolist[0] as HeroClass, false );
			
			mSellMoney += (sellherolist[0] as HeroClass).m_nSellCost * (sellherolist[0] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_1.SettingHeroInfo( null, false );
		}
		
		if( sellherolist.Count > 1 )
		{
			mSellHero_2.SettingHeroInfo( sellherolist[1] as HeroClass, false );
			
			mSellMoney += (sellherolist[1] as HeroClass).m_nSellCost * (sellherolist[1] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_2.SettingHeroInfo( null, false );
		}
		
		if( sellherolist.Count > 2 )
		{
			mSellHero_3.SettingHeroInfo( sellherolist[2] as HeroClass, false );
			
			mSellMoney += (sellherolist[2] as HeroClass).m_nSellCost * (sellherolist[2] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_3.SettingHeroInfo( null, false );
		}
		
		if( sellherolist.Count > 3 )
		{
			mSellHero_4.SettingHeroInfo( sellherolist[3] as HeroClass, false );
			
			mSellMoney += (sellherolist[3] as HeroClass).m_nSellCost * (sellherolist[3] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_4.SettingHeroInfo( null, false );
		}
		
		if( sellherolist.Count > 4 )
		{
			mSellHero_5.SettingHeroInfo( sellherolist[4] as HeroClass, false );
			
			mSellMoney += (sellherolist[4] as HeroClass).m_nSellCost * (sellherolist[4] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_5.SettingHeroInfo( null, false );
		}
		
		if( sellherolist.Count > 5 )
		{
			mSellHero_6.SettingHeroInfo( sellherolist[5] as HeroClass, false );
			
			mSellMoney += (sellherolist[5] as HeroClass).m_nSellCost * (sellherolist[5] as HeroClass).m_nLV;
		}
		else
		{
			mSellHero_6.SettingHeroInfo( null, false );
		}

		// The total is turned into a string, passed through CMFunction.UsrNumericCheck, and
		// inserted into the text with id 92029 by string.Format.
		string sellmsg = string.Format( CMData.instance.GetText( 92029 ), CMFunction.UsrNumericCheck( mSellMoney.ToString() ) );
		mlb_SellMoney.SetText_String(sellmsg);

	}
	
	private void ClickYes()
	{
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");
		
		// A total of 0, as with an empty list, sends the no message even though yes was clicked.
		if( mSellMoney > 0 )
		{
			mReturnFunctionName = mFunctionName_Yes;
		}
		else
		{
			mReturnFunctionName = mFunctionName_No;
		}
	}
	
	private void ClickNo()
	{
		mObjParant_AppearAni.SetFunctionInfo( gameObject, "DisAppearAni_end", null );
		mObjParant_AppearAni.gameObject.animation.Play("DisAppear_scaleMax1.1");

		mReturnFunctionName = mFunctionName_No;
	}
	
	private void DisAppearAni_end()
	{
		gameObject.SetActiveRecursively(false);
		
		if( mFunctionTarget != null )
		{
			// The return name is assigned after the animation starts but is read only here, once
			// the animation has ended.
			mFunctionTarget.SendMessage( mReturnFunctionName );
		}
	}
}

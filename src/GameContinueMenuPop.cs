/*
 * Offers to continue a stage for crystals. SetShow shows the balance and the price of the "CONTI"
 * good. Yes sends a use request carrying an MD5 of the result code and the stage number, while No
 * opens the game end menu. A "1" reply stores the new crystal balance and continues the game; "0"
 * runs a lite login and repeats the request; "-11" opens the crystal popup; anything else shows
 * the error popup. m_bNodata decides which request is repeated after a lite login or a retry, and
 * a 30 s timeout in Update covers replies that never come.
 */
using UnityEngine;
using LitJson;

public class GameContinueMenuPop : MonoBehaviour 
{

	public UISprite LockScreen;
	
	public UILabel Contents;
	public UILabel ContentsBG;
	
	public Obj_Popup mObj_ServerCallErrorPopup;
	/// <summary>
	/// False repeats CallServer_GoodsUseData and true repeats CallServer_GoodsUseData_RE; it is set
	/// true on an empty reply, an empty result or a timeout.
	/// </summary>
	bool			m_bNodata = false;
	
	public GameObject	MainAni;
	
	public UILabel	Text_CrystalNum;
	public UILabel	Text_CrystalNumBG;
	public UILabel	Value_CrystalNum;
	public UILabel	Value_CrystalNumBG;
	
	public float	WaitUIPosX = 900;
	
	float			m_fStartTimeOutTime;
	bool			m_bStartTimeOutCheck;
	float			m_fTimeOutTimeLimit = 30.0f;
	
	
	// Use this for initialization
	void Awake()  
	{
	}
	
	void Start() 
	{
		// Half-transparent lock screen behind the popup.
		LockScreen.alpha = 0.5f;
	}
	
	public void SetShow()
	{
		VoiceManager.instance.PlaySound("voice018");
		Value_CrystalNum.text = CMData.instance.mPlayerInfo.m_nCurrentCrystal.ToString();
		Value_CrystalNumBG.text = Value_CrystalNum.text;
		
		GoodClass myGoods = ShopManager.instance.GetGoodItem( "CONTI" );
		int nValue = 0;
		// Without the "CONTI" good the message shows 1 as the price, but CallServer_GoodsUseData
		// then sends nothing.
		if( myGoods == null )
		{
			Debug.Log( "MyGoods is Null=============" );
			nValue = 1;
		}
		else
		{
			nValue = myGoods.m_nGD_Crystal;
		}
		Debug.Log( "Continue value : " + nValue );
		Contents.text = string.Format( CMData.instance.GetText( 92012 ), nValue.ToString() )+"\n"+ CMData.instance.GetText( 92013 );
		ContentsBG.text = Contents.text;
	}	
	
	// Update is called once per frame
	void Update () 
	{
		//타임아웃용
		if( m_bStartTimeOutCheck )
		{
			// Counts up each frame while a request is pending; reaching the limit stops the count
			// and shows the retry popup.
			m_fStartTimeOutTime+=Time.deltaTime;
			if( m_fStartTimeOutTime >= m_fTimeOutTimeLimit )
			{
				StopTimeOut();
				RetryPopupCall();
			}
		}
	}
	
	public void ClickYesBTN( GameObject obj )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		// The local check is only against zero, e.g. 3 crystals with a price of 5 still sends the
		// request and the reply decides.
		if (CMData.instance.mPlayerInfo.m_nCurrentCrystal > 0){
			CallServer_GoodsUseData();
		}else {
			GameUIManager.instance.ShowCrystalPop();
		}
	}
	
	public void ClickNoBTN( GameObject obj )
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		GameUIManager.instance.ShowGameEndMenu();
	}
	
	//============++++++++++++++++
	void StartTimeOut( float fTimeLimit )
	{
		m_fTimeOutTimeLimit = fTimeLimit;
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = true;
	}
	void StopTimeOut()
	{
		m_fStartTimeOutTime = 0.0f;
		m_bStartTimeOutCheck = false;
	}
	void RetryPopupCall()
	{
		// Marking no data makes a retry use the RE request instead of spending crystals through
		// the normal call again.
		m_bNodata = true;
		Page_StandBy.instance.Hide();
		mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
	}
	//--------------------------------------
	
	
	void CallServer_GoodsUseData()
	{
		GoodClass myGoods = ShopManager.instance.GetGoodItem( "CONTI" );
		if( myGoods != null )
		{
			m_bNodata = false;
			StartTimeOut( 30.0f );
			Page_StandBy.instance.Show();
			// The result code is hashed with Md5Sum before it is sent with the current stage
			// number.
			string sResult = GameManager.instance.Md5Sum( ResultDataManager.instance.ResultCode );
			ServerManager.instance.SCall_UseContinue2( sResult, mg_dungeon.instance.NowStageNum, gameObject, "Receive_GoodsResultData" );
		}
	}
	
	void CallServer_GoodsUseData_RE()
	{
		GoodClass myGoods = ShopManager.instance.GetGoodItem( "CONTI" );
		if( myGoods != null )
		{
			// Keeps m_bNodata true so any later retry or lite login also uses this request.
			m_bNodata = true;
			StartTimeOut( 30.0f );
			Page_StandBy.instance.Show();
			ServerManager.instance.SCall_GameItemRE( gameObject, "Receive_GoodsResultData" );
		}
	}	
	
	void Receive_GoodsResultData( string result )
	{
		StopTimeOut();
		if ( result != string.Empty )
		{
			JsonData jd = JsonMapper.ToObject( result );
			if(jd["result"].ToString() == "1")
			{
				// The new balance is read from mem_data.mem_crystal, then stored both in player
				// info and in the member value "MEM_CRYSTAL".
				int nValue2 	= CMFunction.GetJsonStringToInt( jd["mem_data"]["mem_crystal"].ToString().Trim() );
				Page_StandBy.instance.Hide();
				CMData.instance.mPlayerInfo.m_nCurrentCrystal = nValue2;
				CMData.instance.UpdateMember_intValue( "MEM_CRYSTAL", nValue2 );
				GameUIManager.instance.ContinueGame();
			}
			else if(jd["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
			}
			else if( jd["result"].ToString() == string.Empty )
			{
				m_bNodata = true;
				Page_StandBy.instance.Hide();
				// The error popup is moved to x 0 to show it; both popup callbacks move it back
				// out to x 4000.
				mObj_ServerCallErrorPopup.transform.position = new Vector3(0,mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
			else if( jd["result"].ToString() == "-11" )
			{
				Page_StandBy.instance.Hide();
				GameUIManager.instance.ShowCrystalPop();
			}
			else
			{
				Page_StandBy.instance.Hide();
				mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
				mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
			}
		}
		else
		{
			m_bNodata = true;
			Page_StandBy.instance.Hide();
			mObj_ServerCallErrorPopup.transform.position = new Vector3(0, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
			mObj_ServerCallErrorPopup.ShowPopup(CMData.instance.GetText( 92062 ), gameObject, string.Empty, string.Empty, string.Empty, "ClickRetry_FromPopup", "ClickCancel_FromPopup");
		}
	}
	
	/// <summary>
	/// Called back after the lite login and repeats whichever request m_bNodata selects.
	/// </summary>
	public void Receive_ResultLiteLogin()
	{
		if ( !m_bNodata )
		{
			//0이상인 경우..
			CallServer_GoodsUseData();
		}
		else
		{
			//-1인 경우..
			CallServer_GoodsUseData_RE();
		}
	}
	
	/// <summary>
	/// Hides the error popup, then repeats the normal or RE request according to m_bNodata.
	/// </summary>
	void ClickRetry_FromPopup()
	{
		mObj_ServerCallErrorPopup.transform.position = new Vector3(4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
		if ( !m_bNodata )
		{
			//0이상인 경우..
			CallServer_GoodsUseData();
		}
		else
		{
			//-1인 경우..
			CallServer_GoodsUseData_RE();
		}
	}
	void ClickCancel_FromPopup()
	{
		mObj_ServerCallErrorPopup.transform.position = new Vector3(4000, mObj_ServerCallErrorPopup.transform.position.y, mObj_ServerCallErrorPopup.transform.position.z);
	}
}

/*
 * One row of a mail list. SettingMailListButton copies a Mail record into private fields and
 * labels, fills the sender thumbnail according to the mail type, and picks up to two action
 * buttons from the send type. Each button's functionName names one of the private Click handlers
 * at the bottom. Those handlers play a click sound and pass this row's GameObject to the stored
 * target with SendMessage. The receiver reads the mail back through the Get accessors, so they
 * return whatever the last SettingMailListButton call stored.
 */
using UnityEngine;

public class Obj_MailListBtn : MonoBehaviour
{
	/// <summary>
	/// Thumbnail of the sender's leader hero. GetUserLeaderHeroClass reads the hero back from it,
	/// so its result reflects what mail type "N" or "A" put there.
	/// </summary>
	public Obj_CharThumbnail		mFriendLeaderThumb;

	public UIButtonMessage			mbtn_1;
	public MultiLanguageLabel 		mlb_btn1;
	public UIButtonMessage			mbtn_2;
	public MultiLanguageLabel 		mlb_btn2;
	
	public MultiLanguageLabel 		mlb_FriendNickName;
	public MultiLanguageLabel 		mlb_FriendRank;
	public MultiLanguageLabel 		mlb_HelpCount;
	public GameObject				mimg_iconVIP;
	
	/// <summary>
	/// Receiver of every Click handler's SendMessage, set by SettingMailListButton. While it is
	/// null, the handlers only play their sound.
	/// </summary>
	private GameObject				mFunctionTarget = null;
	private string					mFunctionName;
	private object					mFunctionParam = null;
	
	/// <summary>
	/// Position of this row as given by the owner. It is set at setup and can be changed later
	/// through ChangeIndex.
	/// </summary>
	private int						mbtn_Listindex = 0;
	
	private int						mMailSQ = 0;
	private string					ms_MailTitle;
	private string					ms_MailContents;
	private string					ms_MailType;
	private string					ms_SendType;
	private int						mn_RewardGold = 0;
	private int						mn_RewardCrystal = 0;
	private int						mn_RewardHonorPoint = 0;
	
	private string					mUserMemCD;
	private string					mUserNickName;
	private int						mUserLevel = 0;
	private string					mReceiveDate;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public int GetBtnIndex()
	{
		return mbtn_Listindex;
	}
	
	public int GetMailSQ()
	{
		return mMailSQ;
	}
	
	public string GetMailType()
	{
		return ms_MailType;
	}
	
	public string GetMailSendType()
	{
		return ms_SendType;
	}

	public string GetMailTitle()
	{
		return ms_MailTitle;
	}
	
	public string GetMailContents()
	{
		return ms_MailContents;
	}
	
	public int GetRewardGold()
	{
		return mn_RewardGold;
	}
	
	public int GetRewardCrystal()
	{
		return mn_RewardCrystal;
	}
	
	public int GetRewardHonorPoint()
	{
		return mn_RewardHonorPoint;
	}

	public string GetUserMemCD()
	{
		return mUserMemCD;
	}
	
	public string GetUserNickName()
	{
		return mUserNickName;
	}
	
	public int GetUserLevel()
	{
		return mUserLevel;
	}
	
	public HeroClass GetUserLeaderHeroClass()
	{
		return mFriendLeaderThumb.GetHeroInfo();
	}
	
	public string GetReceiveDate()
	{
		return mReceiveDate;
	}
	
	public void SettingMailListButton(int btnindex, Mail maildata, GameObject ftarget)
	{
		mFunctionTarget = ftarget;
	
		mbtn_Listindex = btnindex;
		
		mUserMemCD = maildata.mSend_Mem_CD;
		mMailSQ = maildata.mMail_SQ;
		
		mUserNickName = maildata.mSend_Mem_Nnm;
		mlb_FriendNickName.SetText_String( mUserNickName );
		
		ms_MailType = maildata.mMail_Type;
		ms_SendType = maildata.mSend_Type;
		
		ms_MailTitle = maildata.mMail_Subject;
		ms_MailContents = maildata.mMail_Content;

		// The stored date is the display string: the text with id 90053, then a colon, then the
		// raw receive timestamp. GetReceiveDate therefore returns the label text, not a separate
		// date value.
		mReceiveDate = CMData.instance.GetText(90053) + ":" + maildata.mMailReceiveDTTM;
		mlb_HelpCount.SetText_String( mReceiveDate );
		
		mn_RewardGold = maildata.mGift_Gold;
		mn_RewardCrystal = maildata.mGift_Crystal;
		mn_RewardHonorPoint = maildata.mGift_Point;
		
		Debug.Log( "vip type : " + maildata.mOrder_type );
		
		// Both branches move the rank label to the same spot and differ only in the VIP icon.
		// Order type "V" deactivates it, and any other order type destroys it. A destroyed icon
		// cannot be shown again by a later call on this row.
		if( maildata.mOrder_type == "V" )
		{
			mimg_iconVIP.SetActiveRecursively(false);
			mlb_FriendRank.gameObject.transform.localPosition = new Vector3(-197.0655f, -23f, -3f);
		}
		else
		{
			Destroy( mimg_iconVIP );
			mlb_FriendRank.gameObject.transform.localPosition = new Vector3(-197.0655f, -23f, -3f);
		}
		
		string firstBtn = string.Empty;
		string secondBtn = string.Empty;
		
		// Cleared first so that mail types other than "N" show no level text.
		mlb_FriendRank.SetText_String( string.Empty );
		
		if( ms_MailType == "N" )
		{
			// Mail type "N": a hero is loaded by the leader's hero id. Its level, experience,
			// stats, additions and skill level are then overwritten with the values carried in the
			// mail before it is shown in the selectable thumbnail.
			HeroClass mailhero = InventoryManager.instance.DBLoad_VirtualHero_One( maildata.mLeader_HRO_SQ );
			
			mailhero.m_nLV = maildata.mLeader_Curr_Lv;
			mailhero.m_nMaxExp = maildata.mLeader_Max_Exp;
			mailhero.m_nCurrentExp = maildata.mLeader_Curr_Exp;
			mailhero.m_nHP = maildata.mLeader_Curr_HP;
			mailhero.m_nATK = maildata.mLeader_Curr_ATK;
			mailhero.m_nRecup = maildata.mLeader_Curr_Heal;
			mailhero.m_nAddHP = maildata.mLeader_Ad_HP;
			mailhero.m_nAddATK = maildata.mLeader_Ad_ATK;
			mailhero.m_nAddRecup = maildata.mLeader_Ad_Heal;
			mailhero.m_nSkillLV = maildata.mLeader_Curr_Skill_lv;
			mailhero.m_UnkownStep = 2;
			
			mFriendLeaderThumb.SettingHeroInfo( mailhero, false );
			mFriendLeaderThumb.SetSelectable( true );
			
			mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			
			// The level comes from mSend_Mem_Exp_SQ, so 12 displays "Lv 12" and GetUserLevel
			// returns 12. Other mail types leave mUserLevel at its earlier value, 0 on a fresh
			// row.
			mUserLevel = maildata.mSend_Mem_Exp_SQ;
			mlb_FriendRank.SetText_String( "Lv " + mUserLevel.ToString() );
		}
		else if( ms_MailType == "A" )
		{
			// Mail type "A": a HeroClass built by CreateGM is shown, not selectable, with its
			// option contents and both overlays hidden. Any other mail type leaves the thumbnail
			// as it was.
			HeroClass mailhero = new HeroClass();
			mailhero.CreateGM();
			
			mFriendLeaderThumb.SettingHeroInfo( mailhero, false );
			mFriendLeaderThumb.SetSelectable( false );
			mFriendLeaderThumb.SetOptionContentsDisable();
			
			mFriendLeaderThumb.img_black.gameObject.SetActiveRecursively(false);
			mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);
		}
		
		// The send type picks the button pair: "N" gives read and delete, "T" gives only take on
		// the second button, and "F" gives accept and refuse. Any other value leaves both strings
		// empty, which hides both buttons.
		if( ms_SendType == "N" )
		{
			firstBtn = "read";
			secondBtn = "delete";
		}
		else if( ms_SendType == "T" )
		{
			firstBtn = string.Empty;
			secondBtn = "take";
		}
		else if( ms_SendType == "F" )
		{
			firstBtn = "accept";
			secondBtn = "refuse";
		}
		
		// An empty action hides the button; otherwise the switch writes the handler name and the
		// label text. The functionName strings are resolved by name when clicked, so they must
		// match the private method names below exactly.
		if( firstBtn == string.Empty )
		{
			mbtn_1.gameObject.SetActiveRecursively( false );
		}
		else
		{
			mbtn_1.gameObject.SetActiveRecursively( true );
			switch( firstBtn )
			{
			case "write" :
				mbtn_1.functionName = "ClickMailWrite";
				mlb_btn1.SetText_String( CMData.instance.GetText(91031) );
				break;
			case "request" :
				mbtn_1.functionName = "ClickFriendRequest";
				mlb_btn1.SetText_String( CMData.instance.GetText(90037) );
				break;
			case "read" :
				mbtn_1.functionName = "ClickMailRead";
				mlb_btn1.SetText_String( CMData.instance.GetText(91036) );
				break;
			case "take" :
				mbtn_1.functionName = "ClickTakeGift";
				mlb_btn1.SetText_String( CMData.instance.GetText(91036) );
				break;
			case "accept" :
				mbtn_1.functionName = "ClickAccept";
				mlb_btn1.SetText_String( CMData.instance.GetText(91034) );
				break;
			case "refuse" :
				mbtn_1.functionName = "ClickFriendRefuse";
				mlb_btn1.SetText_String( CMData.instance.GetText(91035) );
				break;
			case "delete" :
				mbtn_1.functionName = "ClickDelete";
				mlb_btn1.SetText_String( CMData.instance.GetText(91041) );
				break;
			}
		}
		
		// Same mapping as for the first button, applied to the second button and its label.
		if( secondBtn == string.Empty )
		{
			mbtn_2.gameObject.SetActiveRecursively( false );
		}
		else
		{
			mbtn_2.gameObject.SetActiveRecursively( true );
			switch( secondBtn )
			{
			case "write" :
				mbtn_2.functionName = "ClickMailWrite";
				mlb_btn2.SetText_String( CMData.instance.GetText(91031) );
				break;
			case "request" :
				mbtn_2.functionName = "ClickFriendRequest";
				mlb_btn2.SetText_String( CMData.instance.GetText(90037) );
				break;
			case "read" :
				mbtn_2.functionName = "ClickMailRead";
				mlb_btn2.SetText_String( CMData.instance.GetText(91036) );
				break;
			case "take" :
				mbtn_2.functionName = "ClickTakeGift";
				mlb_btn2.SetText_String( CMData.instance.GetText(91036) );
				break;
			case "accept" :
				mbtn_2.functionName = "ClickAccept";
				mlb_btn2.SetText_String( CMData.instance.GetText(91034) );
				break;
			case "refuse" :
				mbtn_2.functionName = "ClickFriendRefuse";
				mlb_btn2.SetText_String( CMData.instance.GetText(91035) );
				break;
			case "delete" :
				mbtn_2.functionName = "ClickDelete";
				mlb_btn2.SetText_String( CMData.instance.GetText(91041) );
				break;
			}
		}
	}

	/// <summary>
	/// Updates only the stored index; labels, buttons and mail data stay as they were set.
	/// </summary>
	public void ChangeIndex( int index )
	{
		mbtn_Listindex = index;
	}
	
	public void ShowFriendMark( bool val )
	{
		
	}
	
	/// <summary>
	/// Each Click handler below works the same way. It plays the click sound and, if a target is
	/// set, sends it its own message name with this row's GameObject as the argument, so the
	/// receiver can call the Get accessors on the row.
	/// </summary>
	private void ClickMailWrite()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "MailWrite", gameObject );
		}
	}
	
	private void ClickMailRead()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "MailRead", gameObject );
		}
	}
	
	private void ClickTakeGift()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "TakeGift", gameObject );
		}
	}
	
	private void ClickFriendRequest()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "FriendRequest", gameObject );
		}
	}
	
	private void ClickFriendRefuse()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "FriendRefuse", gameObject );
		}
	}
	
	private void ClickAccept()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "FriendAccept", gameObject );
		}
	}
	
	private void ClickDelete()
	{
		SoundManager.instance.PlaySound( "ClickNormal", false );
		
		if( mFunctionTarget != null )
		{
			mFunctionTarget.SendMessage( "MailDelete", gameObject );
		}
	}
}

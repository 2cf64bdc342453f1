/*
 * Fills one friend-list row from a JSON record: nickname, level, help count, a leader-hero
 * thumbnail and one action button. Getters expose the parsed values. Each action handler plays the
 * click sound and sends a message with this row's GameObject to the target passed at setup.
 */
using UnityEngine;
using LitJson;

public class Obj_FriendListBtn : MonoBehaviour 
{
	public Obj_CharThumbnail mFriendLeaderThumb;
	
	public UIButtonMessage mbtn_1;
	public MultiLanguageLabel mlb_btn1;
	public UIButtonMessage mbtn_2;
	public MultiLanguageLabel mlb_btn2;
	
	public MultiLanguageLabel mlb_FriendNickName;
	public MultiLanguageLabel mlb_FriendRank;
	public MultiLanguageLabel mlb_HelpCount;
	public GameObject mimg_iconFriend;
	
	GameObject mFunctionTarget;
	string mFunctionName;
	object mFunctionParam;
	
	int mbtn_Listindex;
	string mFriendType;
	string mUserMemCD;
	string mUserNickName;
	int mUserLevel;
	int mHelpCount;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		
	}
	
	
	public int GetBtnIndex()
	{
		return mbtn_Listindex;
	}
	
	public string GetFriendType()
	{
		return mFriendType;	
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
	
	
	public int GetHelpCount()
	{
		return mHelpCount;	
	}
	
	/// <summary>
	/// The JSON record must contain every key read below. The friend flag "F" picks the friend
	/// layout, and any other value picks the non-friend layout.
	/// </summary>
	public void SettingFriendListButton(int btnindex, JsonData jsontext, GameObject ftarget)
	{
		mFunctionTarget = ftarget;
		
		mbtn_Listindex = btnindex;
		mUserMemCD = jsontext["mem_cd"].ToString().Trim();
		
		mFriendType = jsontext["friend"].ToString().Trim();
		
		
		if(jsontext["order_type"].ToString() == "V")
		{
			mlb_FriendRank.gameObject.transform.localPosition = new Vector3(-197.0655f, -23, -3);
		}
		else
		{
			mlb_FriendRank.gameObject.transform.localPosition = new Vector3(-197.0655f, -23, -3);
		}
		
		
		if(mFriendType == "F")
		{
			// Friends show a green localized help count and the friend icon; other users show
			// white localized text and no icon.
			mHelpCount = CMFunction.GetJsonStringToInt(jsontext["fnd_help_cnt"].ToString().Trim());
			
			mlb_HelpCount.SetText_String(CMData.instance.GetText(90009) + " : " + mHelpCount);
			mlb_HelpCount.SetColor_green();
			mimg_iconFriend.SetActiveRecursively(true);
		}
		else
		{
			mlb_HelpCount.SetText_String(CMData.instance.GetText(90010));
			mlb_HelpCount.SetColor_white();
			mimg_iconFriend.SetActiveRecursively(false);
		}
		
			mUserNickName = jsontext["mem_nnm"].ToString().Trim();
			mlb_FriendNickName.SetText_String(mUserNickName);
		
			mUserLevel = CMFunction.GetJsonStringToInt(jsontext["mem_exp_sq"].ToString().Trim());
			mlb_FriendRank.SetText_String( "Lv " + mUserLevel.ToString());
			
			
			// The leader is a virtual hero loaded by hro_sq, whose stats are then overwritten with
			// the values from the record.
			HeroClass newhinfo = InventoryManager.instance.DBLoad_VirtualHero_One(CMFunction.GetJsonStringToInt(jsontext["hro_sq"].ToString()));
			
			newhinfo.m_nLV = CMFunction.GetJsonStringToInt(jsontext["curr_lv"].ToString());
			newhinfo.m_nMaxExp = CMFunction.GetJsonStringToInt(jsontext["max_exp"].ToString());
			newhinfo.m_nCurrentExp = CMFunction.GetJsonStringToInt(jsontext["curr_exp"].ToString());
			
			newhinfo.m_nHP = CMFunction.GetJsonStringToInt(jsontext["curr_hp"].ToString());
			newhinfo.m_nATK = CMFunction.GetJsonStringToInt(jsontext["curr_atk"].ToString());
			newhinfo.m_nRecup = CMFunction.GetJsonStringToInt(jsontext["curr_heal"].ToString());
			
			newhinfo.m_nAddHP = CMFunction.GetJsonStringToInt(jsontext["ad_hp"].ToString());
			newhinfo.m_nAddATK = CMFunction.GetJsonStringToInt(jsontext["ad_atk"].ToString());
			newhinfo.m_nAddRecup = CMFunction.GetJsonStringToInt(jsontext["ad_heal"].ToString());
			
			newhinfo.m_nSkillLV = CMFunction.GetJsonStringToInt(jsontext["curr_skl_lv"].ToString());
			
			// Setting m_UnkownStep to 2 keeps the thumbnail off the secret branch (0) and the 60%
			// alpha branch (1).
			newhinfo.m_UnkownStep = 2;
			
			// SetSelectable comes after SettingHeroInfo, so it clears the overlay and whitens the
			// text. The info label is hidden last because SettingHeroInfo may have shown "New" or
			// deck text.
			mFriendLeaderThumb.SettingHeroInfo(newhinfo, false);
			mFriendLeaderThumb.SetSelectable(true);
			mFriendLeaderThumb.lb_InfoTxt.gameObject.SetActiveRecursively(false);
			
			string firstbtntxt = string.Empty;
			string secondbtntxt = string.Empty;
			
			// The first button is always empty and hidden here. The second becomes "delete" for
			// friends and "request" for anyone else.
			if(mFriendType == "F")
			{
				firstbtntxt = string.Empty;
				secondbtntxt = "delete";
			}
			else
			{
				firstbtntxt = string.Empty;
				secondbtntxt = "request";
			}
			
			if(firstbtntxt == string.Empty)
			{
				mbtn_1.gameObject.SetActiveRecursively(false);
			}
			else
			{
				mbtn_1.gameObject.SetActiveRecursively(true);
				// Each label picks both the button caption and the handler name that
				// UIButtonMessage calls. Handler names are private methods below, each of which
				// sends a differently named message to the target.
				switch(firstbtntxt)
				{
					case "write" : 	mbtn_1.functionName = "ClickMailWrite"; 		mlb_btn1.SetText_String(CMData.instance.GetText(91031));	break;
					case "request" : 	mbtn_1.functionName = "ClickFriendRequest";		mlb_btn1.SetText_String(CMData.instance.GetText(90037));	break;
					case "read" : 	mbtn_1.functionName = "ClickMailRead"; 			mlb_btn1.SetText_String(CMData.instance.GetText(91036));	break;
					case "accept" : 	mbtn_1.functionName = "ClickAccept"; 			mlb_btn1.SetText_String(CMData.instance.GetText(91034));	break;
					case "refuse" : 	mbtn_1.functionName = "ClickFriendRefuse"; 		mlb_btn1.SetText_String(CMData.instance.GetText(91035));	break;
					case "delete" : 	mbtn_1.functionName = "ClickDelete";			mlb_btn1.SetText_String(CMData.instance.GetText(91041));	break;
				}
			}
		
			if(secondbtntxt == string.Empty)
			{
				mbtn_2.gameObject.SetActiveRecursively(false);
			}
			else
			{
				mbtn_2.gameObject.SetActiveRecursively(true);
				switch(secondbtntxt)
				{
					case "write" : 	mbtn_2.functionName = "ClickMailWrite"; 		mlb_btn2.SetText_String(CMData.instance.GetText(91031));	break;
					case "request" : 	mbtn_2.functionName = "ClickFriendRequest";		mlb_btn2.SetText_String(CMData.instance.GetText(90037));	break;
					case "read" : 	mbtn_2.functionName = "ClickMailRead"; 			mlb_btn2.SetText_String(CMData.instance.GetText(91036));	break;
					case "accept" : 	mbtn_2.functionName = "ClickAccept"; 			mlb_btn2.SetText_String(CMData.instance.GetText(91034));	break;
					case "refuse" : 	mbtn_2.functionName = "ClickFriendRefuse"; 		mlb_btn2.SetText_String(CMData.instance.GetText(91035));	break;
					case "delete" : 	mbtn_2.functionName = "ClickDelete";			mlb_btn2.SetText_String(CMData.instance.GetText(91041));	break;
				}
			}
	}
	
	/// <summary>
	/// Replaces the index returned by GetBtnIndex.
	/// </summary>
	public void ChangeIndex(int index)
	{
		mbtn_Listindex = index;
	}
	
	public void ShowFriendMark(bool val)
	{
	}
	
	/// <summary>
	/// Each handler plays the click sound even when no target is set, and the receiver reads the
	/// row's details back through this component's getters.
	/// </summary>
	void ClickMailWrite()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
			if (mFunctionTarget != null) mFunctionTarget.SendMessage("MailWrite", gameObject);	
	}
	
	void ClickMailRead()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
			if (mFunctionTarget != null) mFunctionTarget.SendMessage("MailRead", gameObject);	
	}
	
	void ClickFriendRequest()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
			if (mFunctionTarget != null) mFunctionTarget.SendMessage("FriendRequest", gameObject);	
	}
	
	void ClickFriendRefuse()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
			if (mFunctionTarget != null) mFunctionTarget.SendMessage("FriendRefuse", gameObject);	
	}
	
	void ClickAccept()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
			if (mFunctionTarget != null) mFunctionTarget.SendMessage("FriendAccept", gameObject);	
	}
	
	void ClickDelete()
	{
		SoundManager.instance.PlaySound("ClickNormal",false);
		if (mFunctionTarget != null) mFunctionTarget.SendMessage("FriendDelete", gameObject);	
	}
}

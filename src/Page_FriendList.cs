using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The friend page. SetMenu("title") opens it on the friends, counted against the most the player
/// may have; its tabs show the recommended players, a player searched by nickname, and the friend
/// requests received. Each is a row (Obj_FriendListBtn) whose buttons come back here: a request
/// sent, accepted or refused, a friend deleted, a mail written to a friend, and a tap on a friend
/// reads the last mail the friend wrote. Any other menu name leaves it for that page, as
/// PageManager does when a main button is tapped while it is open.
/// </summary>
public class Page_FriendList : MonoBehaviour
{
	private static Page_FriendList s_instance = null;
	public static Page_FriendList instance { get { if( null == s_instance ) { s_instance = FindObjectOfType( typeof( Page_FriendList ) ) as Page_FriendList; if (null == s_instance) { Debug.Log("Fail to get Page_FriendList Manager Instance"); } } return s_instance; } }

	public Obj_PageTitle mParent_Title;
	public GameObject mParent_List;
	public MultiLanguageLabel mlb_FriendCount;
	public UIInput mInput_Text;		// the nickname searched, or the mail written
	public Obj_Popup mPopup_Ok;
	public Obj_Popup mErrorPopup_retrycancel;

	private string mMenuName;
	private JsonData mRowData;
	private List<Obj_FriendListBtn> mRows = new List<Obj_FriendListBtn>();
	private Obj_FriendListBtn mMailRow;
	private System.Action mLastCall;
	private bool mFriendTab;

	public void SetMenu(string menu)
	{
		mMenuName = menu;
		if(menu == "title")
		{
			PageManager.instance.SetNowPageName("gomainpage_friend");
			gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);
			mParent_Title.SetTitle(false, CMData.instance.GetText(100404));
			ClickTab_Friend();
		}
		else
		{
			gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
			Page_HeroListBox.instance.SetMenu(menu);
			Page_HeroListBox.instance.ChangePage();
		}
	}

	void ClickTab_Friend()
	{
		mFriendTab = true;
		CallServer(() => ServerManager.instance.SCall_FriendList(gameObject, "Receive_List"));
	}

	void ClickTab_Recommend()
	{
		mFriendTab = false;
		CallServer(() => ServerManager.instance.SCall_RecommFriendList(gameObject, "Receive_List"));
	}

	void ClickTab_Request()
	{
		mFriendTab = false;
		CallServer(() => ServerManager.instance.SCall_FriendRequestList(1, gameObject, "Receive_List"));
	}

	void ClickSearch()
	{
		string nickname = mInput_Text.text.Trim();
		if(nickname == string.Empty)
			return;
		mFriendTab = false;
		CallServer(() => ServerManager.instance.SCall_FriendSearch(nickname, gameObject, "Receive_List"));
	}

	void FriendRequest(GameObject row)
	{
		string memcd = row.GetComponent<Obj_FriendListBtn>().GetUserMemCD();
		CallServer(() => ServerManager.instance.SCall_FriendRequest(memcd, gameObject, "Receive_Done"));
	}

	void FriendDelete(GameObject row)
	{
		string memcd = row.GetComponent<Obj_FriendListBtn>().GetUserMemCD();
		CallServer(() => ServerManager.instance.SCall_FriendDelete(memcd, gameObject, "Receive_Done"));
	}

	void FriendAccept(GameObject row)
	{
		int mailsq = CMFunction.GetJsonStringToInt(mRowData[row.GetComponent<Obj_FriendListBtn>().GetBtnIndex()]["mail_sq"].ToString());
		CallServer(() => ServerManager.instance.SCall_FriendAccept(mailsq, gameObject, "Receive_Done"));
	}

	void FriendRefuse(GameObject row)
	{
		int mailsq = CMFunction.GetJsonStringToInt(mRowData[row.GetComponent<Obj_FriendListBtn>().GetBtnIndex()]["mail_sq"].ToString());
		CallServer(() => ServerManager.instance.SCall_FriendRefuse(mailsq, gameObject, "Receive_Done"));
	}

	// The mail is typed into the input, and ClickMailSend sends it to this friend.
	void MailWrite(GameObject row)
	{
		mMailRow = row.GetComponent<Obj_FriendListBtn>();
		mInput_Text.text = string.Empty;
	}

	void ClickMailSend()
	{
		string contents = mInput_Text.text.Trim();
		if(mMailRow == null || contents == string.Empty)
			return;
		string memcd = mMailRow.GetUserMemCD();
		CallServer(() => ServerManager.instance.SCall_MailSend(contents, memcd, gameObject, "Receive_Done"));
	}

	void MailRead(GameObject row)
	{
		string contents = mRowData[row.GetComponent<Obj_FriendListBtn>().GetBtnIndex()]["mail_content"].ToString().Trim();
		if(contents != string.Empty)
			mPopup_Ok.ShowPopup(contents, gameObject, string.Empty, string.Empty, "ClickPopupClose");
	}

	void ClickPopupClose()
	{
	}

	void CallServer(System.Action call)
	{
		mLastCall = call;
		Page_StandBy.instance.Show();
		call();
	}

	// A list came: one row each, the friends counted against the most the player may have.
	void Receive_List(string result)
	{
		JsonData json = Received(result);
		if(json == null)
			return;
		foreach(Obj_FriendListBtn row in mRows)
			Destroy(row.gameObject);
		mRows.Clear();
		mRowData = json.ContainsKey("mail_data") ? json["mail_data"] : json["fnd_data"];
		bool friends = mFriendTab;
		if(friends)
			FriendManager.instance.GetList().Clear();
		for(int i = 0; i < mRowData.Count; i++)
		{
			Obj_FriendListBtn row = (Obj_FriendListBtn)Instantiate(Resources.Load("UI_OBJ/Obj_FriendListBtn", typeof(Obj_FriendListBtn)));
			row.transform.parent = mParent_List.transform;
			row.transform.localPosition = new Vector3(0f, -130f * i, 0f);
			row.name = mRowData[i]["mem_nnm"].ToString();
			row.SettingFriendListButton(i, mRowData[i], gameObject);
			if(row.GetFriendType() == "R")
			{
				SetButton(row.mbtn_1, row.mlb_btn1, "ClickAccept", 91034);
				SetButton(row.mbtn_2, row.mlb_btn2, "ClickFriendRefuse", 91035);
			}
			else if(row.GetFriendType() == "F")
			{
				SetButton(row.mbtn_1, row.mlb_btn1, "ClickMailWrite", 91031);
				UIButtonMessage read = row.GetComponent<UIButtonMessage>();
				read.target = row.gameObject;
				read.functionName = "ClickMailRead";
			}
			if(friends)
				FriendManager.instance.AddFriend(new FriendClass { mID = row.GetUserMemCD(), mNickName = row.GetUserNickName(), mUserLevel = row.GetUserLevel(),
					mFriendLeaderNum = CMFunction.GetJsonStringToInt(mRowData[i]["hro_sq"].ToString()), mFriendLeaderLevel = CMFunction.GetJsonStringToInt(mRowData[i]["curr_lv"].ToString()) });
			mRows.Add(row);
		}
		if(friends)
			mlb_FriendCount.SetText_String(FriendManager.instance.GetList().Count + " / " + CMData.instance.mPlayerInfo.m_nMaxFriendInven);
	}

	void SetButton(UIButtonMessage button, MultiLanguageLabel label, string function, int text)
	{
		button.gameObject.SetActiveRecursively(true);
		button.functionName = function;
		label.SetText_String(CMData.instance.GetText(text));
	}

	// A request, an answer to one, a deletion or a mail went through: the friends are shown again.
	void Receive_Done(string result)
	{
		JsonData json = Received(result);
		if(json == null)
			return;
		if(json.ContainsKey("f_mail_cnt"))
			CMData.instance.mNewFriendRequestCount = CMFunction.GetJsonStringToInt(json["f_mail_cnt"].ToString());
		mMailRow = null;
		ClickTab_Friend();
	}

	// The answer when it is "1"; a lost session logs in again and repeats the call, and a refusal
	// or a failure is shown.
	JsonData Received(string result)
	{
		Page_StandBy.instance.Hide();
		if(result != string.Empty)
		{
			JsonData json = JsonMapper.ToObject(result);
			string code = json["result"].ToString();
			if(code == "1")
				return json;
			if(code == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "Receive_ResultLiteLogin");
				return null;
			}
			if(code == "-12")
			{
				mPopup_Ok.ShowPopup(json["err"].ToString(), gameObject, string.Empty, string.Empty, "ClickPopupClose");
				return null;
			}
		}
		mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "Receive_ResultLiteLogin", "ClickPopupClose");
		return null;
	}

	void Receive_ResultLiteLogin()
	{
		CallServer(mLastCall);
	}
}

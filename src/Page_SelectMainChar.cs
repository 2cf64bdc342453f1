using UnityEngine;
using LitJson;

/// <summary>
/// The page where a new member chooses the main character (1, 2 or 3), which Page_Login opens
/// after the join. The choice goes to the server; its answer sets the member and the deck, and the
/// home page opens as it does after a login, or the tutorial battle for a member new to the store
/// account.
/// </summary>
public class Page_SelectMainChar : MonoBehaviour
{
	public Obj_PageTitle mParent_Title;
	public GameObject mBtn_Char1;
	public GameObject mBtn_Char2;
	public GameObject mBtn_Char3;
	public Obj_Popup mErrorPopup_retrycancel;

	private int mSelectChar;

	void StartSceneInAni()
	{
		gameObject.SetActiveRecursively(true);
		gameObject.transform.localPosition = new Vector3(0f, 0f, -50f);
		mParent_Title.SetTitle(false, CMData.instance.GetText(90001));
	}

	void ClickSelectChar(GameObject button)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		mSelectChar = button == mBtn_Char1 ? 1 : button == mBtn_Char2 ? 2 : 3;
		CallServer_MainCharSelect();
	}

	void CallServer_MainCharSelect()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_MainCharSelect(mSelectChar, gameObject, "Receive_MainCharSelect");
	}

	void Receive_MainCharSelect(string result)
	{
		Page_StandBy.instance.Hide();
		if (result != string.Empty)
		{
			JsonData recvJson = JsonMapper.ToObject(result);
			if (recvJson["result"].ToString() == "1")
			{
				CMData.instance.MainCharSelectSuccess_SetPlayerInfo(result);
				InventoryManager.instance.InsertHero(result);
				InventoryManager.instance.DBLoad_HoldHeroList();

				gameObject.transform.localPosition = new Vector3(3000f, 0f, -50f);
				gameObject.SetActiveRecursively(false);
				// A member new to the store account plays the tutorial battle first.
				if (CMDefineData.OPT_Game_tuto == "Y")
				{
					UIManager.instance.TutoAutoEnter(gameObject);
					return;
				}
				PageManager.instance.mNowPageName = "gomainpage_home";
				PageManager.instance.Click_MainBtn("gomainpage_home");
				return;
			}
			else if (recvJson["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "CallServer_MainCharSelect");
				return;
			}
			else if (recvJson["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(recvJson["msg"].ToString().Trim());
				return;
			}
		}
		mErrorPopup_retrycancel.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, string.Empty, "CallServer_MainCharSelect", "ClickPopupClose");
	}

	void ClickPopupClose()
	{
	}
}

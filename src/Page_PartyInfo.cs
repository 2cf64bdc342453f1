/*
 * Edits the deck on a working copy: CMData's reserve slots, seeded from the saved deck by
 * SettingPartyHeroList, are what the rows show, what slot taps, deletions and hero-box picks
 * change, and what deck_update sends. Leaving compares the reserve with the saved deck; a changed
 * deck is sent first, and only after the server accepts it does the page slide out and ChangePage
 * open the page named by mMenuName. mIsAni blocks slot taps during the slides.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// The party page: the five deck slots, the leader first. A tap on a slot opens the hero box to
/// pick its hero, the delete button empties it; the picks are kept in CMData's reserve slots and
/// sent to the server (deck_update) when the page is left.
/// </summary>
public class Page_PartyInfo : MonoBehaviour
{
	private static Page_PartyInfo s_instance = null;
	public static Page_PartyInfo instance { get { if( null == s_instance ) { s_instance = FindObjectOfType( typeof( Page_PartyInfo ) ) as Page_PartyInfo; if (null == s_instance) { Debug.Log("Fail to get Page_PartyInfo Manager Instance"); } } return s_instance; } }

	public GameObject mTrans_Title;
	public GameObject mParent_PartyList;
	public PartyPlayerControl mPartyPlayer_prefab;
	public PartyDeleteBTNControl mDeleteBtn_prefab;
	public Obj_Popup mObj_WarningPopup_Ok;

	/// <summary>
	/// Array index 0 to 4 is slot number 1 to 5 in CMData's getters and setters, so each lookup
	/// adds or subtracts one.
	/// </summary>
	private PartyPlayerControl[] mPartySlot = new PartyPlayerControl[5];
	private PartyDeleteBTNControl[] mDeleteBtn = new PartyDeleteBTNControl[5];
	/// <summary>
	/// The 1-based slot being filled, kept from the tap in ClickPartySlot until the hero box
	/// answers in Receive_SelectHero.
	/// </summary>
	private int mSelectSlot = 0;
	/// <summary>
	/// The page to open on leaving; "herobox" also means the edits are not saved yet.
	/// </summary>
	private string mMenuName;
	public bool mIsAni = false;

	public void SetMenu(string menu)
	{
		mMenuName = menu;
	}

	/// <summary>
	/// The page opens on the deck as it is saved.
	/// </summary>
	public void SettingPartyHeroList()
	{
		for(int i = 1; i <= 5; i++)
		{
			// Until the server accepts a deck_update, edits touch only the reserve, so this copy
			// restores the saved deck.
			CMData.instance.SetReservePartyHeroMSQ(i, CMData.instance.GetDeckHeroMSQ(i));
		}
	}

	// A row a slot: the hero's portrait and its delete button, or nothing for an empty slot.
	private void ShowPartySlot()
	{
		for(int i = 0; i < 5; i++)
		{
			// The rows are built on the first call only; later calls reuse them and only redraw
			// from the reserve.
			if(mPartySlot[i] == null)
			{
				mPartySlot[i] = (PartyPlayerControl)Instantiate(mPartyPlayer_prefab);
				mPartySlot[i].transform.parent = mParent_PartyList.transform;
				// Slots sit 120 apart: slot 1 at x -240, slot 5 at x 240.
				mPartySlot[i].transform.localPosition = new Vector3(-240 + i * 120, 0, -1);
				mPartySlot[i].name = "PartySlot" + (i + 1);
				UIButtonMessage slotBtn = mPartySlot[i].gameObject.AddComponent<UIButtonMessage>();
				slotBtn.target = gameObject;
				slotBtn.functionName = "ClickPartySlot";

				mDeleteBtn[i] = (PartyDeleteBTNControl)Instantiate(mDeleteBtn_prefab);
				mDeleteBtn[i].transform.parent = mParent_PartyList.transform;
				mDeleteBtn[i].transform.localPosition = new Vector3(-240 + i * 120, -80, -1);
				mDeleteBtn[i].name = "PartyDelete" + (i + 1);
				UIButtonMessage deleteBtn = mDeleteBtn[i].gameObject.AddComponent<UIButtonMessage>();
				deleteBtn.target = gameObject;
				deleteBtn.functionName = "ClickDeleteSlot";
			}

			HeroClass hero = InventoryManager.instance.GetHero_one(CMData.instance.GetReservePartyHeroMSQ(i + 1));
			mPartySlot[i].gameObject.SetActiveRecursively(true);
			// The leader slot never shows a delete button, so it cannot be emptied here; for
			// example i 0 with a hero stays hidden.
			mDeleteBtn[i].gameObject.SetActiveRecursively(hero != null && i > 0);
			if(hero != null)
			{
				mPartySlot[i].SetPlayer(hero);
				mDeleteBtn[i].Label.text = "Lv " + hero.m_nLV + " " + CMData.instance.GetText(hero.m_nHeroNameSQ);
			}
			else
			{
				mPartySlot[i].mMyCharImg.spriteName = "frame_empty";
			}
		}
	}

	// The leader slot takes only a hero; the others can also be emptied from the hero box.
	private void ClickPartySlot(GameObject slot)
	{
		// Taps are ignored while the page slides.
		if(mIsAni)
			return;
		SoundManager.instance.PlaySound("ClickNormal", false);

		// The tapped row's index plus one gives the slot number: the third row, index 2, is slot
		// 3.
		mSelectSlot = System.Array.IndexOf(mPartySlot, slot.GetComponent<PartyPlayerControl>()) + 1;
		long slotMSQ = CMData.instance.GetReservePartyHeroMSQ(mSelectSlot);
		Page_HeroListBox.instance.SetHeroBoxInfo(92020, mSelectSlot == 1 ? "partyleader" : "partymember", slotMSQ);
		Page_HeroListBox.instance.SetFunctionInfo(gameObject, "Receive_SelectHero");
		// "herobox" makes StartSceneOutAni skip the save and ChangePage open the hero box, so the
		// edits stay pending in the reserve.
		mMenuName = "herobox";
		StartSceneOutAni();
	}

	private void ClickDeleteSlot(GameObject button)
	{
		SoundManager.instance.PlaySound("ClickNormal", false);
		int slot = System.Array.IndexOf(mDeleteBtn, button.GetComponent<PartyDeleteBTNControl>()) + 1;
		// 0 empties the slot in the reserve only; the deck is saved on leaving.
		CMData.instance.SetReservePartyHeroMSQ(slot, 0);
		ShowPartySlot();
	}

	/// <summary>
	/// The hero box's pick. The throw slot ("empty") empties the slot; a hero already in another
	/// slot moves to this one.
	/// </summary>
	private void Receive_SelectHero(HeroClass hero)
	{
		// Example: the hero with MHRO_SQ 42 sits in slot 3 and is picked for slot 1, so slot 3
		// becomes 0 and slot 1 becomes 42; an "empty" pick gives 0, and the check skips the loop
		// so other empty slots stay as they are.
		long msq = hero.m_sHeroID == "empty" ? 0 : hero.m_nMyHeroSQ;
		for(int i = 1; i <= 5; i++)
		{
			if(msq != 0 && CMData.instance.GetReservePartyHeroMSQ(i) == msq)
				CMData.instance.SetReservePartyHeroMSQ(i, 0);
		}
		// Set after the clearing loop, so picking the hero already in this slot leaves it there.
		CMData.instance.SetReservePartyHeroMSQ(mSelectSlot, msq);
	}

	private bool IsPartyChanged()
	{
		// Any one of the five slots differing from the saved deck counts as a change.
		for(int i = 1; i <= 5; i++)
		{
			if(CMData.instance.GetReservePartyHeroMSQ(i) != CMData.instance.GetDeckHeroMSQ(i))
				return true;
		}
		return false;
	}

	private void CallServer_DeckUpdate()
	{
		Page_StandBy.instance.Show();
		ServerManager.instance.SCall_DeckUpdate(CMData.instance.GetReservePartyHeroMSQ(1), CMData.instance.GetReservePartyHeroMSQ(2),
			CMData.instance.GetReservePartyHeroMSQ(3), CMData.instance.GetReservePartyHeroMSQ(4), CMData.instance.GetReservePartyHeroMSQ(5),
			gameObject, "Receive_DeckUpdate");
	}

	private void Receive_DeckUpdate(string result)
	{
		Page_StandBy.instance.Hide();

		if(result != string.Empty)
		{
			JsonData jd = JsonMapper.ToObject(result);
			// "1" saved, "0" a lost session that logs in again and repeats the call, "-201" the
			// server's own notice, anything else a refusal.
			if(jd["result"].ToString() == "1")
			{
				// Saving the reserve as the deck makes IsPartyChanged false, so this
				// StartSceneOutAni slides out instead of calling the server again.
				CMData.instance.SavePartyMember(result, CMData.instance.GetReservePartyHeroMSQ(1), CMData.instance.GetReservePartyHeroMSQ(2),
					CMData.instance.GetReservePartyHeroMSQ(3), CMData.instance.GetReservePartyHeroMSQ(4), CMData.instance.GetReservePartyHeroMSQ(5));
				StartSceneOutAni();
			}
			else if(jd["result"].ToString() == "0")
			{
				ServerManager.instance.CallServer_LiteLogin(gameObject, "CallServer_DeckUpdate");
			}
			else if(jd["result"].ToString() == "-201")
			{
				ServerCheckPop.instance.ShowPop(jd["msg"].ToString().Trim());
			}
			else
			{
				// The deck stays as it was saved.
				SettingPartyHeroList();
				ShowPartySlot();
				mObj_WarningPopup_Ok.ShowPopup(jd["err"].ToString().Trim(), gameObject, string.Empty, string.Empty, "ClickClosePopup", string.Empty, string.Empty);
			}
		}
		else
		{
			// An empty answer shows a popup whose button sends the deck again.
			mObj_WarningPopup_Ok.ShowPopup(CMData.instance.GetText(92062), gameObject, string.Empty, string.Empty, "CallServer_DeckUpdate", string.Empty, string.Empty);
		}
	}

	private void ClickClosePopup()
	{
	}

	public void StartSceneInAni()
	{
		mIsAni = true;
		PageManager.instance.SetNowPageName("party");
		ShowPartySlot();

		// The title starts off screen at x -750 and slides to 0 in 0.2 seconds, ignoring the time
		// scale; SceneInAniEnd clears mIsAni.
		mTrans_Title.transform.localPosition = new Vector3(-750, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z);
		gameObject.transform.localPosition = new Vector3(0, 0, gameObject.transform.localPosition.z);
		iTween.MoveTo(mTrans_Title, iTween.Hash("islocal", true, "position", new Vector3(0, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneInAniEnd", "oncompletetarget", gameObject));
	}

	private void SceneInAniEnd()
	{
		mIsAni = false;
	}

	/// <summary>
	/// A changed deck is saved first; the page slides out once the server has taken it.
	/// </summary>
	public void StartSceneOutAni()
	{
		// Returns without sliding; Receive_DeckUpdate calls this again once the deck is saved.
		if(mMenuName != "herobox" && IsPartyChanged())
		{
			CallServer_DeckUpdate();
			return;
		}
		mIsAni = true;
		iTween.MoveTo(mTrans_Title, iTween.Hash("islocal", true, "position", new Vector3(-750, mTrans_Title.transform.localPosition.y, mTrans_Title.transform.localPosition.z), "ignoretimescale", true,
									"time", 0.2f, "easetype", iTween.EaseType.easeInQuad, "looptype", iTween.LoopType.none, "oncomplete", "SceneOutAniEnd", "oncompletetarget", gameObject));
	}

	private void SceneOutAniEnd()
	{
		mIsAni = false;
		// x 3000 puts the hidden page off screen, as SetMenu does for the friend page.
		gameObject.transform.localPosition = new Vector3(3000, 0, gameObject.transform.localPosition.z);
		ChangePage();
	}

	public void ChangePage()
	{
		// A menu name matching none of these branches opens no page.
		if(mMenuName == "herobox")
		{
			Page_HeroListBox.instance.StartSceneInAni();
		}
		else if(mMenuName == "gomainpage_home")
		{
			Page_Home.instance.ShowMenu_HomeTitle();
		}
		else if(mMenuName == "gomainpage_play")
		{
			// The play button opens the special mission list while UIManager's special-mission
			// flag is set.
			if(UIManager.instance.m_bCurrentSpecialMission)
				SpecialMissionListPanelControl.instance.ShowMission();
			else
				MissionListPanelControl.instance.ShowMission();
		}
		else if(mMenuName == "gomainpage_hero")
		{
			Page_CommonMenuBtnList.instance.ShowHeroMenu();
		}
		else if(mMenuName == "gomainpage_pvp")
		{
			Page_PvP.instance.ShowTitle();
		}
		else if(mMenuName == "gomainpage_shop")
		{
			Page_CommonMenuBtnList.instance.ShowShopMenu();
		}
		else if(mMenuName == "gomainpage_gacha")
		{
			Page_Gacha.instance.ShowMenu_GachaTitle();
		}
		else if(mMenuName == "gomainpage_etc")
		{
			Page_ETC.instance.ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_mail")
		{
			Page_MailBox.instance.ShowMenu_Title();
		}
		else if(mMenuName == "gomainpage_friend")
		{
			Page_FriendList.instance.SetMenu("title");
		}
	}
}

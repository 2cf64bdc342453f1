/*
 * Hero tests join a member with five heroes and work its hero pages through Play, checking the
 * server's member fields and the local hero and member rows after each step. A thumbnail tap is
 * written as Thumb plus a number, which picks one of the same-named thumbnail clones. Both the
 * level-up and party tests take thumbnail 4 as HRO_SQ 5, with HRO_SQ 5 gone after the level-up and
 * found in slot 4 of the party. The static sort type is shared engine state, so the test that
 * changes it restores 0 in finally.
 */
using System.Linq;
using Xunit;

public class HeroTests
{
	/// <summary>
	/// The number after # picks one of the thumbnail clones by its position.
	/// </summary>
	const string Thumb = "tap mCharThumbnail_prefab(Clone)#";

	/// <summary>
	/// Only active rows are counted, so rows that are hidden but still in the scene don't add to
	/// the count.
	/// </summary>
	static int MailRows() { return UnityEngine.EngineHost.SceneObjects().Count(go => go.name == "Obj_MailListbtn(Clone)" && go.activeInHierarchy); }

	[Fact]
	public void TheHeroListShowsEachHeroAndItsInfo()
	{
		using (Play play = new Play())
		{
			play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_Inventory");
			Assert.Equal(5, InventoryManager.instance.GetHeroList_Sort().Count);
			play.Do("Page_HeroList ClickSort", Thumb + "1");
			Assert.True(play.Shows("Red Knight"));

			// More heroes than the inventory holds: the missions wait for the warning.
			play.Host.Server.Members[0]["inven_size"] = "4";
			play.Do("restart", "tap 1", "tap StartImg", "PageManager Click_MainBtn gomainpage_play");
			// The count carries hex colour tags: 5 in red, then 4 in white.
			Assert.True(play.Shows("[FD0000]5[FFFFFF]/4"));
		}
	}

	[Fact]
	public void TheSortsPutTheLargerValueFirst()
	{
		using (Play play = new Play())
		{
			try
			{
				// Behind the deck's three heroes: Light Knight (L, attack 65, health 280, healing 18) and Dark Knight (D, 70, 290, 16).
				CMDefineData.CM_SortType = 0;
				play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_Inventory",
					"Page_HeroList ClickSort", Thumb + "4");
				Assert.Equal("mlb_HeroName/mlb_MainTxt: Dark Knight", play.Screen.Last(s => s.StartsWith("mlb_HeroName/")));
				// Index 3 is the first hero behind the deck's three. Dark Knight, larger in both
				// attack and health, leads for sorts 0 and 2, and Light Knight, larger in healing,
				// leads for sort 3.
				foreach ((int sort, string first) in new[] { (0, "hero_d1"), (2, "hero_d1"), (3, "hero_l1") })
				{
					CMDefineData.CM_SortType = sort;
					Assert.Equal(first, ((HeroClass)InventoryManager.instance.GetHeroList_Sort()[3]).m_sHeroID);
				}
			}
			finally { CMDefineData.CM_SortType = 0; }
		}
	}

	[Fact]
	public void SellingPaysGoldAndLeavesOutLockedAndDeckHeroes()
	{
		using (Play play = new Play())
		{
			play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_Sell",
				Thumb + "4", Thumb + "5", "Page_HeroListBox ClickBtn_SetProtect");
			// Protecting thumbnails 4 and 5 puts both rows in state K; unprotecting 4 leaves one.
			Assert.Equal(2, play.Rows("SELECT * FROM TBMB_HERO WHERE CURR_STATE='K'").Count);
			play.Do(Thumb + "4", "Page_HeroListBox ClickBtn_UnsetProtect");
			Assert.Single(play.Rows("SELECT * FROM TBMB_HERO WHERE CURR_STATE='K'"));

			// With nothing chosen, nothing is sold.
			play.Do("Page_HeroListBox ClickBtn_Sell", "mObj_WarningPopup_Ok ClickOk");
			Assert.Equal(5, play.Host.Server.Members[0].Heroes.Count);

			// Three heroes are chosen, yet the count drops by only one, since a locked hero and a
			// deck hero are not sold.
			play.Do(Thumb + "5", Thumb + "1", Thumb + "4", "Page_HeroListBox ClickBtn_Sell", "mObj_SellcomfirmPopup ClickYes");
			Assert.Equal("1050", play.Rows("SELECT MEM_GOLD FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal(4, play.Rows("SELECT * FROM TBMB_HERO").Count);
			Assert.Equal(4, play.Host.Server.Members[0].Heroes.Count);
		}
	}

	[Fact]
	public void APartyEditIsSavedAsTheDeck()
	{
		using (Play play = new Play())
		{
			// Slot 4 gets thumbnail 4 and slot 2 is emptied; going home saves the deck to the
			// server.
			play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_Party",
				"tap PartySlot4", Thumb + "4", "tap PartyDelete2", "PageManager Click_MainBtn gomainpage_home");
			GameServer.Member member = play.Host.Server.Members[0];
			// An emptied slot is stored as 0.
			Assert.Equal("0", member["slot_mhro_2_sq"]);
			Assert.Equal(CMData.instance.GetDeckHeroMSQ(4).ToString(), member["slot_mhro_4_sq"]);
			Assert.Equal("5", member.Hero(member["slot_mhro_4_sq"])["hro_sq"]);
		}
	}

	[Fact]
	public void ALevelUpCostsGoldAndAnEvolveReplacesTheHero()
	{
		using (Play play = new Play())
		{
			play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_LevelUp",
				Thumb + "2", "Page_Levelup ClickFuelThumbnail", Thumb + "4", "Page_HeroListBox ClickBtn_SelectOk", "Page_Levelup ClickLevelupStart");
			// The water hero costs more gold than the member holds: nothing is sent.
			Assert.Equal(5, play.Host.Server.Members[0].Heroes.Count);

			play.Do("mObj_WarningPopup_Ok ClickOk", "Page_Levelup ClickBaseHeroThumbnail", Thumb + "1", "Page_Levelup ClickFuelThumbnail",
				Thumb + "4", "Page_HeroListBox ClickBtn_SelectOk", "Page_Levelup ClickLevelupStart");
			// The level-up uses thumbnail 4, HRO_SQ 5, as fuel: the base hero reaches level 5 and
			// the fuel row is deleted.
			Assert.Equal("990", play.Rows("SELECT MEM_GOLD FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal("5", play.Rows("SELECT CURR_LV FROM TBMB_HERO WHERE HRO_SQ=1").Single()[0]);
			Assert.Empty(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ=5"));

			play.Do("Page_Levelup Click_AniPanel", "PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_Evolve",
				Thumb + "1", "Page_Evolve ClickEvolveStart");
			// The evolve costs 500 gold: 990 − 490 = 500.
			Assert.Equal("490", play.Rows("SELECT MEM_GOLD FROM TBMB_MEMBER").Single()[0]);
			Assert.Single(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ=6"));
			// The new HRO_SQ 6 hero replaces the evolved hero, and a HRO_SQ 4 hero is used up with
			// it.
			Assert.Empty(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ IN (1, 4)"));
		}
	}

	[Fact]
	public void ALevelUpWhoseAnswerWasLostIsRecovered()
	{
		using (Play play = new Play())
		{
			play.Join().Do("PageManager Click_MainBtn gomainpage_hero", "Page_CommonMenuBtnList CallReceive_CommonBtnClick Btn_LevelUp",
				Thumb + "1", "Page_Levelup ClickFuelThumbnail", Thumb + "4", "Page_HeroListBox ClickBtn_SelectOk", "server LoseAnswerTo hro_exp_update",
				"Page_Levelup ClickLevelupStart");
			// The server's answer is dropped, so the local row still shows level 1 until the
			// warning is closed.
			Assert.Equal("1", play.Rows("SELECT CURR_LV FROM TBMB_HERO WHERE HRO_SQ=1").Single()[0]);
			play.Do("Page_Levelup/mObj_WarningPopup_Ok ClickOk");
			// After the warning, recovery gives the same result as an answered level-up: level 5,
			// and the fuel hero is gone.
			Assert.Equal("5", play.Rows("SELECT CURR_LV FROM TBMB_HERO WHERE HRO_SQ=1").Single()[0]);
			Assert.Empty(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ=5"));
		}
	}

	[Fact]
	public void GachaDrawsAHeroForItsPriceAndRefusesWhenShort()
	{
		using (Play play = new Play())
		{
			// Taps on the shield run the draw's animation to the drawn hero's info.
			play.Join().Do("PageManager Click_MainBtn gomainpage_gacha", "Page_Gacha Click_StartNormalGacha_One", "mObjGachaConfirmPopup ClickYes",
				"tap pSheild(Clone)", "tap pSheild(Clone)");
			Assert.Equal(6, play.Rows("SELECT * FROM TBMB_HERO").Count);
			Assert.Equal("mlb_HeroName/mlb_MainTxt: " + play.Rows("SELECT HRO_NM FROM TBMB_HERO ORDER BY MHRO_SQ DESC").First()[0], play.Screen.Last(s => s.StartsWith("mlb_HeroName/")));
			// One draw spends all the honor points, so the second draw is refused and leaves six
			// heroes.
			Assert.Equal("0", play.Host.Server.Members[0]["honor_point"]);
			play.Do("Page_Gacha Click_StartNormalGacha_One");
			Assert.Equal(6, play.Host.Server.Members[0].Heroes.Count);
		}
	}

	[Fact]
	public void GiftsAreTakenOneOrAllAndAMailIsDeleted()
	{
		using (Play play = new Play())
		{
			play.Join().Do("PageManager Click_MainBtn gomainpage_mail", "Page_MailBox ShowMenu_GiftMailList False", "Page_MailBox TakeGift Obj_MailListbtn(Clone)#1");
			// Taking one gift brings the crystals to 15, and one gift mail is still left on the
			// server.
			Assert.Equal("15", play.Rows("SELECT MEM_CRYSTAL FROM TBMB_MEMBER").Single()[0]);
			Assert.Single(play.Host.Server.Members[0].Mails.Where(m => m["send_type"] == "T"));
			play.Do("Page_MailBox Click_GiftAllReceive");
			// Only a hero added by the gift-all passes MHRO_SQ>1005.
			Assert.Single(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ=4 AND MHRO_SQ>1005"));
			// The normal list opened three times shows its one mail once.
			play.Do("Page_MailBox Clik_NormalMailList", "Page_MailBox Click_GoMailTitle", "Page_MailBox Clik_NormalMailList", "Page_MailBox Click_GoMailTitle",
				"Page_MailBox Clik_NormalMailList");
			Assert.Equal(1, MailRows());
			play.Do("Page_MailBox MailDelete Obj_MailListbtn(Clone)#1", "Page_MailBox/mObj_ConfirmPopup_yesno ClickYes", "Page_MailBox Click_GoMailTitle",
				"Page_MailBox Clik_NormalMailList");
			// Deleting the mail empties the server's mails, and the list reopened afterwards shows
			// no rows.
			Assert.Empty(play.Host.Server.Members[0].Mails);
			Assert.Equal(0, MailRows());
		}
	}
}

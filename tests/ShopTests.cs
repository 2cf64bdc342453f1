/*
 * Shop tests buy through the game's own pages on a fresh Play and then compare the local payment
 * and member rows with the server's member fields. StoreSdk.Paid is static and outlives a test, so
 * the one test that sets it puts it back in finally. Several tests drop the server's sessions or
 * its answers in the middle of a call and check that the retry and the new login charge nothing
 * twice. Members are indexed in the order they joined: Members[0] is the first joiner and
 * Members[1] the second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Joins a new member, opens the crystal tab of the shop and confirms the first item; every
	/// purchase test here starts with these same steps.
	/// </summary>
	static Play Buy(Play play)
	{
		return play.Join().Do("PageManager Click_MainBtn gomainpage_shop", "Page_CommonMenuBtnList Btn_BuyCrystal", "tap 1/1", "BuyItemPop ClickYesBTN");
	}

	[Fact]
	public void ACrystalPurchaseEndsUnpaidAndIsRecorded()
	{
		using (Play play = new Play())
		{
			Buy(play);
			// With the store left unpaid, the payment row ends in state C and the crystals stay at
			// 10 both locally and on the server.
			Assert.Equal("C", play.Rows("SELECT PM_STATE FROM TBMB_PAYMENT").Single()[0]);
			Assert.Equal("10", play.Rows("SELECT MEM_CRYSTAL FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal("10", play.Host.Server.Members[0]["mem_crystal"]);
		}
	}

	[Fact]
	public void APaidPurchaseBringsTheCrystalsTheServerAnswers()
	{
		// Paid is static, so the finally below resets it for the tests that expect an unpaid
		// store.
		StoreSdk.Paid = true;
		try
		{
			using (Play play = new Play())
			{
				play.Host.Server.StorePays = true;
				Buy(play);
				Assert.Equal("W", play.Rows("SELECT PM_STATE FROM TBMB_PAYMENT").Single()[0]);
				// The server pays as well, and the crystals come from its answer: 10 held before,
				// 21 after.
				Assert.Equal(21, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
			}
		}
		finally { StoreSdk.Paid = false; }
	}

	[Fact]
	public void TheFirstPurchaseOfferEndsUnpaid()
	{
		using (Play play = new Play())
		{
			play.Join().Do("Page_Home Click_FirstPay", "FirstVIPPopup BuyPop");
			Assert.Equal("C", play.Rows("SELECT PM_STATE FROM TBMB_PAYMENT").Single()[0]);
			// The unpaid first-purchase offer leaves avail_pcharge at Y on the server, so the
			// offer is still open.
			Assert.Equal("Y", play.Host.Server.Members[0]["avail_pcharge"]);
		}
	}

	[Fact]
	public void CrystalsExtendTheInventoryUpToTheMost()
	{
		using (Play play = new Play())
		{
			// The purchase's answer is lost and so is the session: the retry and the login after it
			// ask for the lost answer and buy nothing more.
			play.Join().Do("PageManager Click_MainBtn gomainpage_shop", "Page_CommonMenuBtnList Btn_InventoryExtend", "server LoseAnswerTo inven_buy",
				"ShopInvenExtendControl/InvenExtendPop ClickYesBTN", "drop-sessions", "ShopInvenExtendControl/InvenExtendPop/mObj_ServerCallErrorPopup ClickRetry");
			// Only one extension is charged despite the retry: 10 crystals become 9 and the
			// inventory holds 35.
			Assert.Equal(35, CMData.instance.mPlayerInfo.m_nMaxHeroInven);
			Assert.Equal("9", play.Host.Server.Members[0]["mem_crystal"]);
			// A size of 100 on the server puts the inventory past its most, so the next extension
			// only shows the over-limit popup and the crystals stay at 9.
			play.Host.Server.Members[0]["inven_size"] = "100";
			play.Do("ShopInvenExtendControl/InvenExtendPop ClickYesBTN");
			Assert.True(MaxInvenOverPop.instance.m_bShow);
			Assert.Equal("9", play.Host.Server.Members[0]["mem_crystal"]);
		}
	}

	[Fact]
	public void ManaComesBackAPointEachTenMinutes()
	{
		using (Play play = new Play())
		{
			// hero2 starts a PvP fight against the listed user, which spends mana; Members[1] is
			// hero2.
			play.Join().Do("restart dev2").Join("hero2").Do("PageManager Click_MainBtn gomainpage_pvp", "tap Obj_PvPUser(Clone)", "mObj_ServerCallYesNoPopup ClickYes");
			play.Host.Server.Members[1]["curr_mana"] = "3";
			// At a point each ten minutes, 25 minutes give two whole points: 3 + 2 = 5.
			play.Do("clock 25", "restart", "tap 1", "tap StartImg");
			Assert.Equal(5, CMData.instance.mPlayerInfo.m_nCurrentMana);
			play.Do("clock 100", "restart", "tap 1", "tap StartImg");
			// A hundred more minutes would add ten points to 5, yet the mana shows 10.
			Assert.Equal(10, CMData.instance.mPlayerInfo.m_nCurrentMana);
		}
	}

	[Fact]
	public void CouponAndReferralGiveTheirRewardsOnce()
	{
		using (Play play = new Play())
		{
			play.Join("amy").Do("restart dev2").Join("bob").Do("PageManager Click_MainBtn gomainpage_etc", "Page_ETC Click_CodeEvent",
				"Page_ETC Click_CheckEventCode", "type InputBox(Clone) WELCOME", "drop-sessions", "Page_ETC Click_CheckEventCode");
			// The lost session is logged in again, and the retry sends the code again.
			play.Do("mObj_ErrorPopup_retrycancel ClickRetry");
			// Six heroes means the code's reward hero was added once, though the check was sent
			// twice.
			Assert.Equal(6, play.Rows("SELECT * FROM TBMB_HERO").Count);
			// The message names the drawn hero by its name.
			string drawn = play.Rows("SELECT HRO_NM FROM TBMB_HERO ORDER BY MHRO_SQ DESC").First()[0];
			Assert.True(play.Shows("The code gave you " + drawn + "."));
			// An underscore would mean an id such as hero_d1 was shown in place of the hero's
			// name.
			Assert.DoesNotContain("_", drawn);
			play.Do("mObj_WarningPopup_ok ClickOk", "Page_ETC Click_CodeEvent", "type InputBox(Clone) WELCOME", "Page_ETC Click_CheckEventCode");
			Assert.True(play.Shows("That code is not valid."));
			// bob names amy as his recommender; the server then holds three gift mails for
			// Members[0], amy.
			play.Do("mObj_WarningPopup_ok ClickOk", "Page_ETC Click_Recommend", "type InputBox(Clone) amy", "Page_ETC Click_RecommendCheck");
			Assert.Equal(3, play.Host.Server.Members[0].Mails.Count(m => m["send_type"] == "T"));
			Assert.Equal(3, CMData.instance.mNewGiftMailCount);
			play.Do("mObj_WarningPopup_ok ClickOk", "Page_ETC Click_Recommend", "type InputBox(Clone) amy", "Page_ETC Click_RecommendCheck");
			Assert.True(play.Shows("That recommendation can't be taken."));
			// The second recommendation is refused and leaves amy's gift mails at three.
			Assert.Equal(3, play.Host.Server.Members[0].Mails.Count(m => m["send_type"] == "T"));
		}
	}

	[Fact]
	public void AQuestOfMissionThreeClearedAsksForAReviewThatIsRewarded()
	{
		using (Play play = new Play())
		{
			play.TwoMembers();
			// The second member is raised to rank 5 and mission 3 on the server, and the restart
			// that follows loads these values into the game.
			play.Host.Server.Members[1]["mem_curr_rank"] = "5";
			play.Host.Server.Members[1]["mem_curr_mis"] = "3";
			play.Do("restart", "tap 1", "tap StartImg").EnterQuest("3", "5")
				.MoveUntil("StageText: 2/3").MoveUntil("StageText: 3/3").MoveUntil("StageClearPop/Contents")
				.Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl");
			Assert.True(play.Shows("ReviewWriteCon_Contents"));
			play.Do("ResultPanelControl/ReviewWriteCon BTN_YES");
			// Answering yes to the review request records review_yn Y on the server and sets
			// m_isReview in the game.
			Assert.Equal("Y", play.Host.Server.Members[1]["review_yn"]);
			Assert.True(CMData.instance.mPlayerInfo.m_isReview);
		}
	}

	[Fact]
	public void OptionsAreSavedAndApplied()
	{
		using (Play play = new Play())
		{
			// The second row of the menu is the options.
			play.Join().Do("PageManager Click_MainBtn gomainpage_etc", "tap Obj_CommonMenuBtn(Clone)#2", "mOptionPopup ClickBGM_Off x", "mOptionPopup ClickAutoSkill_On x", "mOptionPopup ClickOk");
			// The effect sound is left on, so only the BGM and auto-skill choices differ from the
			// row's other values.
			Assert.Equal(new[] { "N", "Y", "Y" }, play.Rows("SELECT BG_SOUND, EFFECT_SOUND, AUTO_SKILL FROM TBMB_OPTION").Single());
			Assert.False(SoundManager.instance.m_bPlaySoundBG);
			Assert.True(GameManager.instance.m_bAutoSkill);
			// After a restart the popup shows each chosen side active.
			play.Do("restart", "tap 1", "tap StartImg", "PageManager Click_MainBtn gomainpage_etc", "Page_ETC Click_Option");
			// Each chosen button shows the on sprite, and the BGM on button, not chosen, shows the
			// plain one.
			foreach (string active in new[] { "mbtn_BGM_off", "mbtn_EffectM_on", "mbtn_AutoSkill_on" })
				Assert.Equal(active + "/mimg_btnSprite: [option_btn_on]", play.Screen.Last(s => s.StartsWith(active + "/")));
			Assert.Equal("mbtn_BGM_on/mimg_btnSprite: [option_btn]", play.Screen.Last(s => s.StartsWith("mbtn_BGM_on/")));
		}
	}
}

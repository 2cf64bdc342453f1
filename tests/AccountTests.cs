/*
 * Account tests drive a whole game through Play: each starts a fresh host, feeds it input lines in
 * order and then checks the game's singletons, the local SQLite rows and the server's members.
 * Lines chain because each acts on the screen the one before left. Play fails a test at any line
 * that shows an error text or records an engine error. Restarts under another device name give a
 * device with no member, which lets one test join, restore or log in as several members.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AccountTests
{
	[Fact]
	public void ChoosingAServerSetsItsAddressAndPatchPaths()
	{
		using (Play play = new Play())
		{
			// Tapping 1 picks the first listed server; the patch version path must then be built
			// from that server's address.
			play.Do("tap 1");
			Assert.Equal(play.Host.Server.Address, GameManager.instance.m_sSelectServerAddr);
			Assert.Equal(play.Host.Server.Address + "/BAIDUAssetbundle/version.html", DownLoadAssetBudle.instance.WebServerVersionPath);
		}
	}

	[Fact]
	public void JoinStoresTheMemberAndTheChosenCharacterLeadsTheDeck()
	{
		using (Play play = new Play())
		{
			play.Join("hero1");
			Assert.Equal("hero1", play.Rows("SELECT MEM_NNM FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal("hero1", CMData.instance.mPlayerInfo.m_sNickName);
			Assert.Equal(1, CMData.instance.mPlayerInfo.m_nMainCharSQ);
			// Deck slot 1 holds a member hero sequence, and its row gives the base hero number,
			// which must be 1, the character Join taps as Char1.
			string leader = play.Rows("SELECT HRO_SQ FROM TBMB_HERO WHERE MHRO_SQ=" + CMData.instance.GetDeckHeroMSQ(1)).Single()[0];
			Assert.Equal("1", leader);
			Assert.True(play.Shows("Rank 1"));
		}
	}

	[Fact]
	public void NicknamesThatCannotJoinAreWarned()
	{
		using (Play play = new Play())
		{
			// hero1 now exists on the server, and the device dev2 has no member, so the login page
			// offers a new join.
			play.Join("hero1").Do("restart dev2", "tap 1", "tap StartImg");
			play.Do("Page_Login OnSubmit \"\"");
			Assert.True(play.Shows("Enter a nickname."));
			// The space is not a letter or digit, so this nickname is refused.
			play.Do("Page_Login OnSubmit hero 2");
			Assert.True(play.Shows("Use letters and digits only."));
			play.Do("Page_Login OnSubmit hero1", "mComfirmPopup_yesno ClickYes");
			Assert.True(play.Shows("That nickname is taken."));
			// None of the refused nicknames leaves a member row in the local database.
			Assert.Empty(play.Rows("SELECT * FROM TBMB_MEMBER"));
			// Typing stops at the nickname's eight letters.
			play.Do("mWarning_Ok ClickOk", "type mObj_Input abcdefghijkl", "Page_Login ClickNickNameOverlapCheck");
			Assert.True(play.Shows("\"abcdefgh\""));
		}
	}

	[Fact]
	public void AMemberLogsInAgainAndALostSessionIsRenewed()
	{
		using (Play play = new Play())
		{
			// A plain restart keeps the device, so the start taps log the member straight in and
			// land on home.
			play.Join().Do("restart", "tap 1", "tap StartImg");
			Assert.Equal("gomainpage_home", PageManager.instance.mNowPageName);
			Assert.Equal(5, InventoryManager.instance.GetHeroList_Sort().Count);
			// After the sessions are dropped, the next page change must log in again; the check
			// below proves the member holds a session again.
			play.Do("drop-sessions", "PageManager Click_MainBtn gomainpage_home");
			Assert.True(play.Host.Server.HasSession(play.Host.Server.Members[0]));
			Assert.True(play.Shows("Rank 1"));
		}
	}

	[Fact]
	public void ALoginShowsTheBadgesEachNoticeAndTheAttendanceBoardThenHome()
	{
		using (Play play = new Play())
		{
			// bob sends hero1 a friend request from the recommend tab; the server then posts two
			// notices and the clock moves on before hero1's device starts again.
			play.Join("hero1").Do("restart dev2").Join("bob").Do("PageManager Click_MainBtn gomainpage_friend", "Page_FriendList ClickTab_Recommend",
				"tap hero1/mbtn_2", "server Notice First notice", "server Notice Second notice", "clock 1500", "restart device-1").ToLogin();
			Assert.Equal("mlb_NewMail/mlb_MainTxt: 2", play.Screen.Last(s => s.StartsWith("mlb_NewMail/")));
			Assert.Equal("mlb_NewFriend/mlb_MainTxt: 1", play.Screen.Last(s => s.StartsWith("mlb_NewFriend/")));
			Assert.Equal("mlb_Contents/mlb_MainTxt: First notice", play.Screen.Last(s => s.StartsWith("mlb_Contents/")));
			play.Do("mObj_NoticePopup ClickOk");
			Assert.Equal("mlb_Contents/mlb_MainTxt: Second notice", play.Screen.Last(s => s.StartsWith("mlb_Contents/")));
			// Counting from here looks only at lines shown after the second notice closes, so
			// stamps drawn earlier are not counted.
			int from = play.Screen.Count;
			play.Do("mObj_NoticePopup ClickOk");
			// A stamp for each day of a login: the day of the join and the day after.
			Assert.Equal(2, play.Screen.Skip(from).Count(s => s.EndsWith("[icon_attendance]")));
			from = play.Screen.Count;
			// The tap on the shield leaves the attendance board, and home then shows the rank.
			play.Do("tap pSheild(Clone)");
			Assert.Contains(play.Screen.Skip(from), s => s.EndsWith("Rank 1"));
		}
	}

	[Fact]
	public void RestoreAndEMailLoginBringTheMemberAndHeroesBack()
	{
		using (Play play = new Play())
		{
			// On dev2 the restore tab finds hero1 by nickname and, once confirmed, writes its
			// member row and all five heroes into this device's database.
			play.Join("hero1").Do("restart dev2", "tap 1", "tap StartImg",
				"Page_Login ClickTab_Restore", "type mInput_RestoreNickName hero1", "Page_Login ClickBtn_Restore", "mComfirmPopup_yesno ClickYes");
			Assert.Equal("hero1", play.Rows("SELECT MEM_NNM FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal(5, play.Rows("SELECT * FROM TBMB_HERO").Count);

			play.Do("restart dev3", "tap 1", "tap StartImg", "Page_Login StartNickNameInputPopup_ShowOutAni",
				"type mObj_EmailInput hero1@example.com", "type mObj_EmailPassInput wrong", "Page_Login ServerCall_LoginByEMail");
			Assert.True(play.Shows("The e-mail or the password is wrong."));
			// The second try types hero1 as the password, and the login must then reach home with
			// the five heroes.
			play.Do("mWarning_Ok ClickOk", "type mObj_EmailPassInput hero1", "Page_Login ServerCall_LoginByEMail");
			Assert.Equal(5, play.Rows("SELECT * FROM TBMB_HERO").Count);
			Assert.Equal("gomainpage_home", PageManager.instance.mNowPageName);
		}
	}

	[Fact]
	public void LogoutEndsTheSessionAndQuits()
	{
		using (Play play = new Play())
		{
			// Escape opens the quick menu, whose yes button logs out: the host records a quit and
			// the server ends the member's session.
			play.Join().Do("key Escape", "MenuQuickMenuPop ClickYesBTN");
			Assert.True(play.Host.QuitRequested);
			Assert.False(play.Host.Server.HasSession(play.Host.Server.Members[0]));
		}
	}
}

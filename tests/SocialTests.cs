/*
 * Drives friend, mail and PvP flows through a scripted Play session that sends UI commands to
 * simulated devices. It then checks both the on-screen text and the in-memory server's member
 * records. The Friends helper leaves amy's device on its request tab with bob's request pending,
 * so each friend test continues from that state.
 */
using System.Linq;
using Xunit;

public class SocialTests
{
	// "amy" on the first device, "bob" on the second, who asks amy to be friends.
	static Play Friends(Play play)
	{
		// bob's request goes out from the recommend tab through the second button on amy's entry.
		// Then device-1 restarts and opens the request tab, so amy sees the request.
		play.Join("amy").Do("restart dev2").Join("bob").Do("PageManager Click_MainBtn gomainpage_friend", "Page_FriendList ClickTab_Recommend", "tap amy/mbtn_2");
		return play.Do("restart device-1", "tap 1", "tap StartImg", "Page_FriendList SetMenu title", "Page_FriendList ClickTab_Request");
	}

	[Fact]
	public void ARequestAcceptedMakesFriendsWhoMailEachOther()
	{
		using (Play play = new Play())
		{
			// The first button on bob's request entry accepts it, after which the counter reads 1
			// / 20 and the client list holds exactly one bob.
			Friends(play).Do("tap bob/mbtn_1");
			Assert.True(play.Shows("mlb_FriendCount/mlb_MainTxt: 1 / 20"));
			Assert.Single(FriendManager.instance.GetList(), f => f.mNickName == "bob");
			play.Do("tap bob/mbtn_1", "type mInput_Text Hello bob", "Page_FriendList ClickMailSend");
			// bob's device restarts and opens amy's entry, where amy's message must appear as the
			// guide text.
			play.Do("restart dev2", "tap 1", "tap StartImg", "Page_FriendList SetMenu title", "tap amy");
			Assert.True(play.Shows("mlb_GuideMessage/mlb_MainTxt: Hello bob"));
			// After the popup is closed, amy's second button removes the friendship, so the first
			// server member ends with no friends.
			play.Do("mPopup_Ok ClickOk", "tap amy/mbtn_2");
			Assert.Empty(play.Host.Server.Members[0].Friends);
		}
	}

	[Fact]
	public void ARefusedRequestGoesAndAnUnknownNicknameIsNotFound()
	{
		using (Play play = new Play())
		{
			Friends(play).Do("tap bob/mbtn_2");
			// Refusing removes the pending "F" mail as well as creating no friendship.
			Assert.Empty(play.Host.Server.Members[0].Mails.Where(m => m["send_type"] == "F"));
			Assert.Empty(play.Host.Server.Members[0].Friends);
			play.Do("type mInput_Text nobody", "Page_FriendList ClickSearch");
			Assert.True(play.Shows("No member has that nickname."));
		}
	}

	/// <summary>
	/// Accepting the post-battle prompt leaves exactly one friend-request mail from hero2 for the
	/// first member, and refusing leaves none.
	/// </summary>
	[Theory]
	[InlineData("ClickYes", 1)]
	[InlineData("ClickNo", 0)]
	public void AfterABattleTheHelperIsAskedToBeAFriend(string answer, int requests)
	{
		using (Play play = new Play())
		{
			play.TwoMembers().EnterQuest("1", "1").MoveUntil("StageClearPop/Contents")
				.Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl", "FriendAddMercRewardPop " + answer);
			Assert.Equal(requests, play.Host.Server.Members[0].Mails.Count(m => m["send_type"] == "F" && m["mem_nnm"] == "hero2"));
		}
	}

	[Fact]
	public void PvPIsWonOrLostAndRanked()
	{
		using (Play play = new Play())
		{
			play.TwoMembers().Do("PageManager Click_MainBtn gomainpage_pvp", "tap Obj_PvPUser(Clone)", "mObj_ServerCallYesNoPopup ClickYes");
			// Starting a match shows the enemy at full 960 HP and leaves the second member's mana
			// at "9".
			Assert.True(play.Shows("Text_EnemyHP: 960 / 960"));
			Assert.Equal("9", play.Host.Server.Members[1]["curr_mana"]);
			play.MoveUntil("You beat helper!").Do("Popup_PvPWinLose ClickOk");
			Assert.Equal("10", play.Host.Server.Members[1]["rank_point"]);
			Assert.Equal(200, CMData.instance.mPlayerInfo.m_nHonorPoint);

			play.Do("tap Obj_PvPUser(Clone)", "mObj_ServerCallYesNoPopup ClickYes").MoveUntil("helper beat you.", "").Do("Popup_PvPWinLose ClickOk");
			// Rank points go from 10 after the win to 5 after the loss, and the record then lists
			// hero2.
			Assert.Equal("5", play.Host.Server.Members[1]["rank_point"]);
			play.Do("Page_PvP ClickPvPRecord");
			Assert.True(play.Shows("mlb_NickName/mlb_MainTxt: hero2"));

			// With mana forced to "0" on the server, the next match is refused with a message.
			play.Host.Server.Members[1]["curr_mana"] = "0";
			play.Do("Page_PvP ClickPvP", "tap Obj_PvPUser(Clone)", "mObj_ServerCallYesNoPopup ClickYes");
			Assert.True(play.Shows("Not enough mana."));
		}
	}
}

using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests
{
	[Fact]
	public void AWonQuestPaysItsRewardsClearsItAndKeepsTheBossAsAHero()
	{
		using (Play play = new Play())
		{
			play.TwoMembers();
			// Ten exp short of level 2, which the quest's 20 exp reach.
			play.Host.Server.Members[1]["mem_exp"] = "90";
			// A session lost before the boss's answer asks for the boss again, and no battle starts before its button.
			play.Do("restart", "tap 1", "tap StartImg", "PageManager Click_MainBtn gomainpage_play", "tap 1", "tap 1", "drop-sessions", "tap 0");
			Assert.True(play.Shows("Boss_health_value: 90"));
			// The server's mana still reads 10 here, so neither the dropped session nor the
			// repeated boss request spent any.
			Assert.Equal("10", play.Host.Server.Members[1]["curr_mana"]);
			play.Do("PartyBossPanelControl ClickEnterBattle");
			// A move that lines up nothing passes the turn: the enemy's countdown falls.
			play.MoveUntil("scr_turnTextNumMesh: 1", "").MoveUntil("Combo").MoveUntil("StageClearPop/Contents");
			play.Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl");

			// The win reaches the local database: the quest is cleared, the gold is credited, and
			// the boss hero (HRO_SQ 9) is kept and recorded.
			Assert.Equal("CLR", play.Rows("SELECT QST_STATE FROM TBMB_QUEST WHERE QST_SQ=1").Single()[0]);
			Assert.Equal("1085", play.Rows("SELECT MEM_GOLD FROM TBMB_MEMBER").Single()[0]);
			Assert.Single(play.Rows("SELECT * FROM TBMB_HERO WHERE HRO_SQ=9"));
			Assert.Single(play.Rows("SELECT * FROM TBMB_DOGAM WHERE HRO_SQ=9"));
			Assert.Equal(2, CMData.instance.mPlayerInfo.m_nQuestRank);
			Assert.True(play.Shows("FriendAddMercRewardPop/Text_NickName: helper"));
			// The level up fills the mana to the new most, on the client and on the server alike.
			Assert.Equal(11, CMData.instance.mPlayerInfo.m_nCurrentMana);
			play.Do("PageManager Click_MainBtn gomainpage_home");
			// Back at home, the server's mana now agrees with the client's 11.
			Assert.Equal("11", play.Host.Server.Members[1]["curr_mana"]);
			Assert.Equal(11, CMData.instance.mPlayerInfo.m_nCurrentMana);
		}
	}

	[Fact]
	public void AMoveBurstsEachLineItMakesIntoTheBattle()
	{
		using (Play play = new Play())
		{
			play.TwoMembers().EnterQuest("1", "1");
			char[][] board = play.Board();
			(board[2][4], board[3][3]) = (board[3][3], board[2][4]);
			(board[3][3], board[3][2]) = (board[3][2], board[3][3]);
			(board[3][2], board[4][2]) = (board[4][2], board[3][2]);
			// Lines adds one entry for each run of three, so a line of four counts twice.
			int lines = Play.Lines(board).Count;
			play.Do("drag Bubble_4_2 Bubble_3_3 Bubble_2_3 Bubble_2_4");

			// Each line bursts into the battle, is counted as a combo, and the first enemy falls.
			Assert.True(lines > 0);
			Assert.True(play.Shows("m_TextTxt: 2 Combo"));
			// The stage text moving to 2/3 shows that the first enemy fell.
			Assert.Equal("2/3", mg_dungeon.instance.MenuAreaCon.StageText.text);
		}
	}

	[Fact]
	public void ALostBattleGoesOnForCrystalsOrEndsAndTooLittleManaIsRefused()
	{
		using (Play play = new Play())
		{
			play.TwoMembers().Do("PageManager Click_MainBtn gomainpage_play", "1.Mission-List ClickSpecialNormal");
			Assert.True(play.Shows("MissionBosang: Gold x1.5"));
			// Moves that line up nothing leave the party to the dragon.
			play.Do("tap 4", "tap 7", "tap 0", "PartyBossPanelControl ClickEnterBattle").MoveUntil("ContinueMenuPop/Contents", "");
			// Continuing costs crystals and restores the party's full health.
			play.Do("ContinueMenuPop ClickYesBTN ContinueMenuPop");
			Assert.Equal(7, CMData.instance.mPlayerInfo.m_nCurrentCrystal);
			Assert.True(play.Shows("HealthText: 1,260 / 1,260"));
			// With nothing lined up, the party falls again and the continue offer comes back
			// showing 7 crystals; refusing it ends the battle, and the server is left with 1 mana.
			play.MoveUntil("Value_CrystalNum: 7", "").Do("ContinueMenuPop ClickNoBTN ContinueMenuPop", "EndMenuPop ClickYesBTN EndMenuPop");
			Assert.Equal("1", play.Host.Server.Members[1]["curr_mana"]);

			// The same mission with too little mana opens the mana offer instead of the battle.
			// Buying it fills the server's mana to 10 and leaves 6 crystals, one fewer than after
			// the continue.
			play.Do("1.Mission-List ClickSpecialNormal", "tap 4", "tap 7", "tap 0", "PartyBossPanelControl ClickEnterBattle");
			Assert.True(play.Shows("ManaRecuPop/Contents"));
			play.Do("ManaRecuPop ClickYesBTN");
			Assert.Equal("10", play.Host.Server.Members[1]["curr_mana"]);
			Assert.Equal("6", play.Host.Server.Members[1]["mem_crystal"]);
		}
	}

	[Fact]
	public void TheSpecialMissionIsWonForHalfAsMuchGoldAgain()
	{
		using (Play play = new Play())
		{
			play.TwoMembers().Do("PageManager Click_MainBtn gomainpage_play", "1.Mission-List ClickSpecialNormal", "tap 4", "tap 7", "tap 0", "PartyBossPanelControl ClickEnterBattle")
				.MoveUntil("StageClearPop/Contents").Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl");
			// The quest's 100 gold, the first two dragons' 10 each and 5 a stage, at 150 %.
			Assert.True(play.Shows("GetMoney_Value: 202"));
			// The local database and the server both hold the same gold total.
			Assert.Equal("1202", play.Rows("SELECT MEM_GOLD FROM TBMB_MEMBER").Single()[0]);
			Assert.Equal("1202", play.Host.Server.Members[1]["mem_gold"]);
		}
	}

	[Fact]
	public void TheHelperPageOpensAndGoesBackWhenNoHelperIsOffered()
	{
		using (Play play = new Play())
		{
			// With only one member, no helper is offered; each "wait 1" lets a page change finish
			// before the next step.
			play.Join().Do("PageManager Click_MainBtn gomainpage_play", "tap 1", "tap 1", "wait 1", "1.Mission-Mercenary ClickBack", "wait 1");
			Assert.Equal("QuestPanel", PageManager.instance.mNowPageName);
		}
	}

	[Fact]
	public void OnTheRaidBoardAQuestAndAPvPMatchArePlayedToTheirResults()
	{
		// This static flag switches the game to the raid board, and MoveUntil then links touching
		// bubbles instead of dragging swaps.
		Scenes.DungeonRaid = true;
		try
		{
			// Seed 2: with seed 1 the raid board comes to hold no line of three.
			using (Play play = new Play(2))
			{
				play.TwoMembers().EnterQuest("1", "1");
				Assert.True(Puzzle_DungeonRaid.instance.gameObject.activeInHierarchy);
				Assert.False(mg_puzzle_cross.instance.gameObject.activeInHierarchy);
				play.MoveUntil("StageText: 2/3").MoveUntil("StageClearPop/Contents").Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl");
				Assert.Equal("CLR", play.Rows("SELECT QST_STATE FROM TBMB_QUEST WHERE QST_SQ=1").Single()[0]);

				// The helper is the only other member with a deck, so it is the one PvP opponent.
				// " beat " matches both the win and the loss message from PvpSetting.
				play.Do("FriendAddMercRewardPop ClickNo", "PageManager Click_MainBtn gomainpage_pvp", "tap Obj_PvPUser(Clone)", "mObj_ServerCallYesNoPopup ClickYes")
					.MoveUntil(" beat ");
				// The outcome is random, so either result passes.
				Assert.True(play.Shows("You beat helper!") || play.Shows("helper beat you."));
			}
		}
		finally { Scenes.DungeonRaid = false; }
	}

	[Fact]
	public void ABattleLeftAfterAStageIsResumedAtTheNextLogin()
	{
		using (Play play = new Play())
		{
			play.TwoMembers().EnterQuest("1", "1").MoveUntil("StageText: 2/3");
			// The snapshot uses the same " / " rows as the screen's board line, so the two can be
			// compared as text.
			string board = string.Join(" / ", play.Board().Select(r => new string(r)));
			play.Do("restart", "tap 1", "tap StartImg", "MenuGameLoadPop ClickYesBTN");

			Assert.Equal(board, string.Join(" / ", play.Board().Select(r => new string(r))));
			Assert.Equal("2/3", mg_dungeon.instance.MenuAreaCon.StageText.text);
			play.MoveUntil("StageClearPop/Contents").Do("StageClearPop ClickYesBTN StageClearPop");
			Assert.Equal("CLR", play.Rows("SELECT QST_STATE FROM TBMB_QUEST WHERE QST_SQ=1").Single()[0]);
		}
	}

	[Fact]
	public void ANewStoreMemberPlaysTheTutorialBattleAndThenSeesTheHelp()
	{
		// With the normal login off, a new member is sent straight into the tutorial battle.
		Scenes.NormalLogin = false;
		try
		{
			using (Play play = new Play())
			{
				play.Join("newbie");
				Assert.Equal("Y", CMDefineData.OPT_Game_tuto);
				Assert.True(play.Shows("HealthText: 406 / 406"));
				play.MoveUntil("StageClearPop/Contents").Do("StageClearPop ClickYesBTN StageClearPop", "tap ResultPanelControl", "tap ResultPanelControl");
				Assert.Equal("N", CMDefineData.OPT_Game_tuto);
				Assert.Equal("N", play.Rows("SELECT GAME_TUTO FROM TBMB_OPTION").Single()[0]);
				play.Do("tap pSheild(Clone)", "tap pSheild(Clone)", "tap pSheild(Clone)");
				Assert.True(play.Shows("mlb_MainTxt: 3"));
				// The attendance board follows the help, then the home page.
				play.Do("tap pSheild(Clone)");
				Assert.Equal("gomainpage_home", PageManager.instance.mNowPageName);
			}
		}
		finally { Scenes.NormalLogin = true; }
	}

	/// <summary>
	/// EngineHost is reset first so that no state from an earlier game remains. The method is
	/// looked up by name among non-public instance methods, and its boxed result is returned for
	/// the caller to cast.
	/// </summary>
	static object Rule(string name, params object[] args)
	{
		EngineHost.Reset(System.IO.Path.GetTempPath());
		mg_dungeon dungeon = new GameObject("dungeon").AddComponent<mg_dungeon>();
		return typeof(mg_dungeon).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dungeon, args);
	}

	/// <summary>
	/// Fire beats tree, tree beats water and water beats fire for double damage, and the reverse
	/// gives half. Light and dark double against each other, and any other pairing stays at 1.
	/// </summary>
	[Theory]
	[InlineData("F", "T", 2f)] [InlineData("T", "W", 2f)] [InlineData("W", "F", 2f)]
	[InlineData("F", "W", 0.5f)] [InlineData("W", "T", 0.5f)] [InlineData("T", "F", 0.5f)]
	[InlineData("L", "D", 2f)] [InlineData("D", "L", 2f)] [InlineData("L", "L", 1f)] [InlineData("F", "D", 1f)]
	public void AttributesGiveDoubleOrHalfDamage(string attacker, string target, float multiple)
	{
		Assert.Equal(multiple, (float)Rule("AttributeOffsetMultiple", attacker, target));
	}

	/// <summary>
	/// Each bubble beyond three adds a quarter of the power. For example, 100 power with 5 bubbles
	/// is 100 × 1.5 = 150, and 60 power with 4 bubbles is 60 × 1.25 = 75. Damage and heal follow
	/// the same rule.
	/// </summary>
	[Theory]
	[InlineData(100, 3, 100)] [InlineData(100, 5, 150)] [InlineData(60, 4, 75)]
	public void EachBubbleOverThreeAddsAQuarter(int power, int bubbles, int total)
	{
		Assert.Equal(total, (int)Rule("CalTotalDamage", power, bubbles));
		Assert.Equal(total, (int)Rule("CalTotalHeal", power, bubbles));
	}
}

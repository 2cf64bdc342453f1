// Stand-in for the game server (see GameServer.cs): PvP between the members it keeps. The
// opponents are the other members with a deck, nearest in rank points first; a match costs one
// mana; the opponent fights with its deck's total health and attack; the client reports the win
// or loss, a win gives 10 rank points and 100 honor points and a loss takes 5 rank points.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	const int PvpMana = 1;
	int lastMatch;

	// Matches by bt_sq: the member and its opponent.
	readonly Dictionary<string, (Member member, Member opponent)> matches = new Dictionary<string, (Member, Member)>();

	JsonData PvpSetting()
	{
		return Rows(new[] { new Dictionary<string, string> { ["join_type"] = "M", ["join_mana"] = PvpMana.ToString(),
			["join_msg"] = "Challenge {0}?", ["win_msg"] = "You beat {0}!", ["lose_msg"] = "{0} beat you." } })[0];
	}

	void RegisterPvp()
	{
		OnMember("pvp_list", (call, member) =>
		{
			JsonData list = NewArray();
			foreach (Member other in Members.Where(m => m != member && Deck(m).Count > 0)
				.OrderBy(m => System.Math.Abs(m.Int("rank_point") - member.Int("rank_point"))).Take(5))
			{
				Dictionary<string, string> leader = Deck(other)[0];
				Dictionary<string, string> row = new Dictionary<string, string>(leader) {
					["ldr_hro_sq"] = leader["hro_sq"], ["mem_nnm"] = other["mem_nnm"], ["avr_cost"] = other["avr_cost"],
					["display_1"] = other.Int("rank_point") + " points", ["mem_sq"] = other["mem_cd"].Substring(1) };
				list.Add(Rows(new[] { row })[0]);
			}
			return Result("1", "pvp_list", list, "pvp_setting", PvpSetting());
		});
		OnMember("pvp_start", (call, member) =>
		{
			Member opponent = Members.FirstOrDefault(m => m["mem_cd"] == "M" + call["en_mem_sq"] && m != member);
			List<Dictionary<string, string>> deck = opponent == null ? new List<Dictionary<string, string>>() : Deck(opponent);
			if (deck.Count == 0) return Error("-12", "That player can't be challenged.");
			if (member.Int("curr_mana") < PvpMana) return Error("-12", "Not enough mana.");
			SpendMana(member, PvpMana);
			string sq = (++lastMatch).ToString();
			matches[sq] = (member, opponent);
			JsonData enemy = Rows(new[] { new Dictionary<string, string>(opponent.Data) {
				["avr_hp"] = deck.Sum(h => ToInt(h["curr_hp"]) + ToInt(h["ad_hp"])).ToString(),
				["avr_atk"] = deck.Sum(h => ToInt(h["curr_atk"]) + ToInt(h["ad_atk"])).ToString() } })[0];
			JsonData myDeck = NewArray();
			foreach (Dictionary<string, string> hero in Deck(member)) myDeck.Add(Fighter(hero));
			return Result("1", "bt_sq", sq, "my_info", MemData(member), "my_deck_info", myDeck, "en_info", enemy,
				"en_deck_info", Rows(deck), "pvp_setting", PvpSetting());
		});
		OnMember("pvp_result", (call, member) =>
		{
			if (!matches.TryGetValue(call["bt_sq"], out var match) || match.member != member) return Error("-12", "No such match.");
			matches.Remove(call["bt_sq"]);
			if (call["winlose"] == "W")
			{
				member.Add("rank_point", 10);
				member.Add("honor_point", 100);
			}
			else member["rank_point"] = System.Math.Max(0, member.Int("rank_point") - 5).ToString();
			return Result("1", "my_info", MemData(member), "pvp_setting", PvpSetting());
		});
		OnMember("pvp_ranking", (call, member) =>
		{
			JsonData top = NewArray();
			foreach (Member ranked in Ranking().Where(m => m.Heroes.Count > 0).Take(10)) top.Add(RankRow(ranked));
			return Result("1", "top_rank", top);
		});
	}
}

// Stand-in for the game server (see GameServer.cs): the member's heroes and deck.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	static readonly string[] DeckKeys = { "slot_ld_mhro_sq", "slot_mhro_2_sq", "slot_mhro_3_sq", "slot_mhro_4_sq", "slot_mhro_5_sq" };

	// The heroes a call names by these fields, that the member holds.
	static List<Dictionary<string, string>> Named(Call call, Member member, IEnumerable<string> fields)
	{
		return fields.Select(f => member.Hero(call[f])).Where(h => h != null).Distinct().ToList();
	}

	void RegisterHeroes()
	{
		// A hero sold pays its sell money times its level, as the client counts it.
		OnMember("hro_release", (call, member) =>
		{
			List<Dictionary<string, string>> sold = Named(call, member, Enumerable.Range(1, 6).Select(i => "rmhro_" + i + "_sq"));
			if (sold.Any(h => DeckKeys.Any(k => member[k] == h["mhro_sq"]))) return Error("-12", "A hero of the deck can't be sold.");
			member.Add("mem_gold", sold.Sum(h => ToInt(h["sell_money"]) * ToInt(h["curr_lv"])));
			member.Heroes.RemoveAll(sold.Contains);
			return Remember(member, "R", Result("1", "rmem_data", MemData(member)));
		});
		OnMember("deck_update", (call, member) =>
		{
			string[] deck = DeckKeys.Select(k => member.Hero(call[k]) != null ? call[k] : "0").ToArray();
			if (deck[0] == "0") return Error("-12", "The deck needs a leader.");
			SetDeck(member, deck);
			return Result("1", "mem_data", MemData(member));
		});
		// An answer the client did not get is given again, for the process it names.
		OnMember("hero_process_re", (call, member) =>
			member.Processes.TryGetValue(call["process_cd"], out JsonData answer) ? answer : Error("-12", "Nothing to recover."));
	}

	JsonData Remember(Member member, string process, JsonData answer)
	{
		member.Processes[process] = answer;
		return answer;
	}
}

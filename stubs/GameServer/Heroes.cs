// Stand-in for the game server (see GameServer.cs): the member's heroes and deck.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	static readonly string[] DeckKeys = { "slot_ld_mhro_sq", "slot_mhro_2_sq", "slot_mhro_3_sq", "slot_mhro_4_sq", "slot_mhro_5_sq" };

	// The heroes of the member's deck, leader first.
	static List<Dictionary<string, string>> Deck(Member member)
	{
		return DeckKeys.Select(k => member.Hero(member[k])).Where(h => h != null).ToList();
	}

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
		// A level-up costs the base hero's level times its level-up gold for each fuel hero, and
		// gains each fuel hero's level-up exp times its level, as the client shows them; the new
		// level is the one whose exp range holds the sum, up to the hero's last level.
		OnMember("hro_exp_update", (call, member) =>
		{
			Dictionary<string, string> hero = member.Hero(call["mhro_sq"]);
			List<Dictionary<string, string>> fuel = Named(call, member, Enumerable.Range(1, 5).Select(i => "src_mhro_" + i + "_sq"));
			if (hero == null || fuel.Count == 0 || fuel.Contains(hero)) return Error("-12", "Choose a hero and its fuel.");
			Dictionary<string, string> table = HeroTable(hero);
			int cost = ToInt(hero["curr_lv"]) * ToInt(table["LV_UP_MIX_MONEY"]) * fuel.Count;
			if (cost > member.Int("mem_gold")) return Error("-12", "Not enough gold.");
			int exp = ToInt(hero["curr_exp"]) + fuel.Sum(f => ToInt(HeroTable(f)["LV_UP_MIX_EXP"]) * ToInt(f["curr_lv"]));
			List<Dictionary<string, string>> levels = Query("SELECT * FROM TBSH_EXP_HERO WHERE LV_UP_TYPE_NO=@p0 AND NEED_EXP<=@p1 ORDER BY HRO_LV_NO", table["LV_UP_TYPE_NO"], exp);
			int level = levels.Count == 0 ? 1 : ToInt(levels[levels.Count - 1]["HRO_LV_NO"]);
			member.Add("mem_gold", -cost);
			member.Heroes.RemoveAll(fuel.Contains);
			SetLevel(hero, level, exp);
			JsonData heroData = Rows(new[] { hero })[0];
			heroData["success_cd"] = "N";
			return Remember(member, "L", Result("1", "rmem_data", MemData(member), "rhero_data", heroData), hero);
		});
		// Evolving takes the base hero and its fuel heroes and gives the hero they evolve into, at
		// level 1, in the base hero's deck slot, for the evolve gold.
		OnMember("evolve_process", (call, member) =>
		{
			Dictionary<string, string> hero = member.Hero(call["mhro_sq"]);
			if (hero == null) return Error("-12", "Choose a hero.");
			Dictionary<string, string> table = HeroTable(hero);
			List<Dictionary<string, string>> fuel = Named(call, member, Enumerable.Range(1, 5).Select(i => "src_mhro_" + i + "_sq"));
			int needed = Enumerable.Range(1, 5).Count(i => table["SACRI_HRO_" + i + "_SQ"] != "0");
			if (ToInt(table["CHNG_HRO_SQ"]) == 0 || ToInt(hero["curr_lv"]) < ToInt(table["LV_UP_MAX"]) || fuel.Count < needed)
				return Error("-12", "This hero can't evolve yet.");
			if (ToInt(table["EVOLVE_GOLD"]) > member.Int("mem_gold")) return Error("-12", "Not enough gold.");
			member.Add("mem_gold", -ToInt(table["EVOLVE_GOLD"]));
			member.Heroes.RemoveAll(h => h == hero || fuel.Contains(h));
			Dictionary<string, string> evolved = GiveHero(member, ToInt(table["CHNG_HRO_SQ"]));
			SetDeck(member, DeckKeys.Select(k => member[k] == hero["mhro_sq"] ? evolved["mhro_sq"] : member[k]).ToArray());
			return Remember(member, "E", Result("1", "rmem_data", MemData(member), "hero_data", Rows(new[] { evolved })[0]), evolved);
		});
		// An answer the client did not get is given again, for the process it names.
		OnMember("hero_process_re", (call, member) =>
			member.Processes.TryGetValue(call["process_cd"], out JsonData answer) ? answer : Error("-12", "Nothing to recover."));
	}

	Dictionary<string, string> HeroTable(Dictionary<string, string> hero)
	{
		return Query("SELECT * FROM TBSH_HERO WHERE HRO_SQ=@p0", ToInt(hero["hro_sq"]))[0];
	}

	// What the member may ask again for a process whose answer it did not get: an item bought, its
	// answer; a hero process, the member and the heroes it made or changed.
	JsonData Remember(Member member, string process, JsonData answer, params Dictionary<string, string>[] heroes)
	{
		member.Processes[process] = process == "I" ? answer : Result("1", "mem_data", MemData(member), "hero_data", Rows(heroes));
		return answer;
	}
}

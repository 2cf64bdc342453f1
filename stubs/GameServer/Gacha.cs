// Stand-in for the game server (see GameServer.cs): the draws of a hero for honor points or
// crystals.
using System;
using System.Collections.Generic;
using LitJson;

public partial class GameServer
{
	/// <summary>The draws: a hero of the shipped hero table, monsters (tribe M) aside, each as likely as the others.</summary>
	public Random Draws = new Random();

	JsonData Draw(Member member, string goodCode, string balance, string priceColumn)
	{
		int price = Price(goodCode, priceColumn);
		if (member.Int(balance) < price) return Error("-12", "Not enough to draw.");
		if (member.Heroes.Count >= member.Int("inven_size")) return Error("-12", "The hero inventory is full.");
		member.Add(balance, -price);
		Dictionary<string, string> hero = DrawHero(member);
		return Remember(member, "G", Result("1", "rmem_data", MemData(member), "hero_data", Rows(new[] { hero })[0]), hero);
	}

	Dictionary<string, string> DrawHero(Member member)
	{
		List<Dictionary<string, string>> table = Query("SELECT HRO_SQ FROM TBSH_HERO WHERE TRIBE_TYPE_NO<>'M' ORDER BY HRO_SQ");
		return GiveHero(member, ToInt(table[Draws.Next(table.Count)]["HRO_SQ"]));
	}

	void RegisterGacha()
	{
		OnMember("honor_gacha_process", (call, member) => Draw(member, "G_HON", "honor_point", "GD_POINT"));
		OnMember("crystal_gacha_process", (call, member) => Draw(member, "G_CRT", "mem_crystal", "GD_CRYSTAL"));
	}
}

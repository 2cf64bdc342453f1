// Stand-in for the game server (see GameServer.cs): what crystals buy (mana, hero inventory).
using LitJson;

public partial class GameServer
{
	/// <summary>The most heroes an inventory can be extended to hold.</summary>
	public const int MostInventory = 100;

	int Price(string goodCode, string column = "GD_CRYSTAL")
	{
		return ToInt(Query("SELECT * FROM TBSH_GOODS WHERE GD_CD=@p0", goodCode)[0][column]);
	}

	// An item bought with crystals: "-13" when the member has the most already, "-11" when the
	// crystals are too few.
	JsonData Buy(Member member, string goodCode, bool atMost, System.Action give)
	{
		if (atMost) return Error("-13", "There is no more to buy.");
		if (member.Int("mem_crystal") < Price(goodCode)) return Error("-11", "Not enough crystals.");
		member.Add("mem_crystal", -Price(goodCode));
		give();
		return Remember(member, "I", Result("1", "mem_data", MemData(member)));
	}

	void RegisterShop()
	{
		// Mana is filled up to the most.
		OnMember("mana_buy", (call, member) => Buy(member, "M_REC", member.Int("curr_mana") >= member.Int("max_mana"), () =>
		{
			member["curr_mana"] = member["max_mana"];
			member["mana_chan_dttm"] = Now();
		}));
		// The inventory grows by the goods' value (IN_EX), up to MostInventory.
		OnMember("inven_buy", (call, member) => Buy(member, "IN_EX", member.Int("inven_size") >= MostInventory,
			() => member["inven_size"] = System.Math.Min(MostInventory, member.Int("inven_size") + Price("IN_EX", "GD_VALUE")).ToString()));
	}
}

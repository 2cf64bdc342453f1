// Stand-in for the game server (see GameServer.cs): what crystals buy (mana, hero inventory), and
// crystal packs bought through the store, whose billing is not rebuilt: the store reports no order
// paid, so each stays pending ("R"), unless a test sets StorePays.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	/// <summary>The most heroes an inventory can be extended to hold.</summary>
	public const int MostInventory = 100;
	/// <summary>Set by a test only: the store reports each order paid ("W").</summary>
	public bool StorePays;

	/// <summary>The coupon codes the stand-in knows: each draws a hero, as the crystal gacha does, once for each member.</summary>
	public readonly HashSet<string> Coupons = new HashSet<string> { "WELCOME" };
	readonly HashSet<(Member, string)> usedCoupons = new HashSet<(Member, string)>();

	// Store orders by their hashed access key: the member, the pack and the state.
	class Order { public Member Member; public Dictionary<string, string> Pack; public string State = "R"; }
	readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();

	int Price(string goodCode, string column = "GD_CRYSTAL")
	{
		return ToInt(Query("SELECT * FROM TBSH_GOODS WHERE GD_CD=@p0", goodCode)[0][column]);
	}

	// An item bought with crystals: "-13" when the member has the most already, "-11" when the
	// crystals are too few.
	JsonData Buy(Member member, string goodCode, bool atMost, System.Action give)
	{
		if (atMost) return Error("-13", "There is no more to buy.");
		int price = Price(goodCode);
		if (member.Int("mem_crystal") < price) return Error("-11", "Not enough crystals.");
		member.Add("mem_crystal", -price);
		give();
		return Remember(member, "I", Result("1", "mem_data", MemData(member)));
	}

	// The packs of the shipped charge table for the store the member buys through.
	List<Dictionary<string, string>> Packs(string market)
	{
		return Query("SELECT TBSH_CHARGE.rowid AS chg_sq, CHG_ID AS chg_id, CHG_NM_SQ AS chg_nm_sq, CHG_PRICE AS chg_price, CRYSTAL_CNT AS crystal_cnt, "
			+ "TXT_STR AS txt_str, CHG_IMG AS chg_img_1, CHG_IMG AS chg_img_2 FROM TBSH_CHARGE LEFT JOIN TBSH_TXT ON TXT_SQ=CHG_NM_SQ WHERE MARKET_ID=@p0 ORDER BY CRYSTAL_CNT", market);
	}

	// An order for a pack: its access key goes to the store with the payment.
	JsonData Ready(Member member, Dictionary<string, string> pack)
	{
		if (pack == null) return Error("-12", "No such pack.");
		string key = System.Guid.NewGuid().ToString("N");
		orders[Hash(key)] = new Order { Member = member, Pack = pack };
		return Result("1", "charge_data", Rows(new[] { new Dictionary<string, string>(pack) { ["access_key"] = key } })[0]);
	}

	// The store is asked about an order: paid, its crystals reach the member once.
	JsonData ChargeState(Call call, Member member)
	{
		if (!orders.TryGetValue(call["server_key"] != "" ? call["server_key"] : call["access_key"], out Order order) || order.Member != member) return Error("-12", "No such order.");
		int added = 0;
		if (order.State == "R" && StorePays)
		{
			order.State = "W";
			added = ToInt(order.Pack["crystal_cnt"]);
			member.Add("mem_crystal", added);
			member["avail_pcharge"] = "N";
		}
		return Result("1", "chg_state", order.State, "crystal_value", member["mem_crystal"], "add_crystal_value", added,
			"chg_group", member["order_type"], "avail_pcharge", member["avail_pcharge"], "order_type", member["order_type"],
			"t_mail_cnt", member.Mails.Count(m => m["send_type"] == "T"), "f_mail_cnt", member.Mails.Count(m => m["send_type"] == "F"));
	}

	void RegisterShop()
	{
		OnMember("code_gacha_process", (call, member) =>
		{
			if (!Coupons.Contains(call["code"]) || !usedCoupons.Add((member, call["code"]))) return Error("-11", "That code is not valid.");
			Dictionary<string, string> hero = DrawHero(member);
			return Result("1", "rmem_data", MemData(member), "hero_data", Rows(new[] { hero }), "mail_msg", "The code gave you " + hero["hro_nm"] + ".");
		});
		// A member recommended by another (once, by the other's member code or nickname) and the one who recommended get a gift of 5 crystals each.
		OnMember("recomm_reward", (call, member) =>
		{
			Member other = ByCode(call["recomm_mem_cd"]) ?? ByNick(call["recomm_mem_cd"]);
			if (other == null || other == member || member["recomm_yn"] == "Y") return Error("-11", "That recommendation can't be taken.");
			member["recomm_yn"] = "Y";
			SendMail(member, null, "T", "A gift for joining on " + other["mem_nnm"] + "'s word: 5 crystals.", crystal: 5);
			SendMail(other, null, "T", "A gift for recommending " + member["mem_nnm"] + ": 5 crystals.", crystal: 5);
			return Result("1", "t_mail_cnt", member.Mails.Count(m => m["send_type"] == "T"));
		});
		// A review is rewarded once: 100 gold and 50 honor points.
		OnMember("review_reward", (call, member) =>
		{
			if (member["review_yn"] == "Y") return Error("-11", "The review was rewarded already.");
			member["review_yn"] = "Y";
			member.Add("mem_gold", 100);
			member.Add("honor_point", 50);
			return Result("1", "code_data", Rows(new[] { new Dictionary<string, string> { ["evt_gold"] = "100", ["evt_point"] = "50" } })[0], "rmem_data", MemData(member));
		});
		OnMember("charge_list", (call, member) => Result("1", "goods_data", Rows(Packs("BAIDU"))));
		OnMember("charge_ready_n", (call, member) => Ready(member, Packs("BAIDU").FirstOrDefault(p => p["chg_sq"] == call["chg_sq"])));
		// The first-purchase offer is the largest pack, once.
		OnMember("charge_ready_special", (call, member) =>
			member["avail_pcharge"] == "Y" ? Ready(member, Packs("BAIDU").LastOrDefault()) : Error("-12", "The offer is gone."));
		foreach (string check in new[] { "charge_result_n", "charge_result_re_n", "charge_check_baidu", "charge_check_nineone", "charge_check_dcn", "charge_check_uc" })
			OnMember(check, ChargeState);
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

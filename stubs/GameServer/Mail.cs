// Stand-in for the game server (see GameServer.cs): each member's mail, kept in memory.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	int lastMailSq;

	/// <summary>A mail for the member: "N" to read, "T" a gift to take, "F" a friend request.</summary>
	public Dictionary<string, string> SendMail(Member to, Member from, string sendType, string content, int crystal = 0, int gold = 0, int point = 0, int heroSq = 0)
	{
		Dictionary<string, string> leader = from?.Hero(from["slot_ld_mhro_sq"]) ?? new Dictionary<string, string>();
		Dictionary<string, string> mail = new Dictionary<string, string> {
			["mail_sq"] = (++lastMailSq).ToString(), ["mail_type"] = from == null ? "A" : "N", ["send_type"] = sendType,
			["mail_subject"] = content, ["mail_content"] = content, ["gift_crystal"] = crystal.ToString(), ["gift_gold"] = gold.ToString(),
			["gift_point"] = point.ToString(), ["gift_hro_sq"] = heroSq.ToString(), ["mem_cd"] = from?["mem_cd"] ?? "",
			["mem_nnm"] = from?["mem_nnm"] ?? "", ["mem_exp_sq"] = from?["mem_exp_sq"] ?? "0", ["order_type"] = from?["order_type"] ?? "G", ["send_dttm"] = Now() };
		foreach (string key in new[] { "hro_sq", "curr_lv", "curr_exp", "max_exp", "curr_skl_lv", "curr_cost", "curr_hp", "curr_atk", "curr_heal", "ad_hp", "ad_atk", "ad_heal" })
			mail[key] = leader.TryGetValue(key, out string value) ? value : "0";
		to.Mails.Add(mail);
		return mail;
	}

	// The gifts of the mails reach the member, and the mails go.
	JsonData TakeGifts(Member member, List<Dictionary<string, string>> gifts)
	{
		List<Dictionary<string, string>> heroes = new List<Dictionary<string, string>>();
		foreach (Dictionary<string, string> gift in gifts)
		{
			member.Add("mem_crystal", ToInt(gift["gift_crystal"]));
			member.Add("mem_gold", ToInt(gift["gift_gold"]));
			member.Add("honor_point", ToInt(gift["gift_point"]));
			if (gift["gift_hro_sq"] != "0") heroes.Add(GiveHero(member, ToInt(gift["gift_hro_sq"])));
			member.Mails.Remove(gift);
		}
		JsonData answer = Result("1", "rmem_data", MemData(member), "hero_data", Rows(heroes), "mail_msg", string.Join("\n", gifts.Select(g => g["mail_content"])),
			"mail_data", Rows(member.Mails.Where(m => m["send_type"] == "T")));
		answer["t_mail_cnt"] = member.Mails.Count(m => m["send_type"] == "T").ToString();
		answer["f_mail_cnt"] = member.Mails.Count(m => m["send_type"] == "F").ToString();
		return answer;
	}

	void RegisterMail()
	{
		// The device keeps the normal mails it was given and asks only for more: each goes to a device once.
		OnMember("mail_list_normal", (call, member) =>
		{
			List<Dictionary<string, string>> mails = member.Mails.Where(m => m["send_type"] == "N" && !member.HandedMails.Contains((member.Uid, m["mail_sq"]))).Take(call.Int("requet_cnt")).ToList();
			foreach (Dictionary<string, string> mail in mails) member.HandedMails.Add((member.Uid, mail["mail_sq"]));
			return Result("1", "mail_data", Rows(mails));
		});
		OnMember("mail_list_gift", (call, member) => Result("1", "mail_data", Rows(member.Mails.Where(m => m["send_type"] == "T"))));
		OnMember("check_gift_new", (call, member) =>
		{
			List<Dictionary<string, string>> gifts = member.Mails.Where(m => m["mail_sq"] == call["mail_sq"] && m["send_type"] == "T").ToList();
			return gifts.Count == 0 ? Error("-12", "The gift is gone.") : TakeGifts(member, gifts);
		});
		OnMember("check_gift_all", (call, member) =>
		{
			List<string> wanted = call["mail_sq_set"].Split(',').ToList();
			return TakeGifts(member, member.Mails.Where(m => wanted.Contains(m["mail_sq"]) && m["send_type"] == "T").ToList());
		});
		OnMember("delete_mail", (call, member) =>
		{
			member.Mails.RemoveAll(m => call["mail_sq"].Split(',').Contains(m["mail_sq"]));
			return Result("1");
		});
	}
}

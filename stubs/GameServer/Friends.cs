// Stand-in for the game server (see GameServer.cs): friendships and friend requests between the
// members it keeps, and the mail friends write each other.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	// Another member as a friend row shows them: the member, its leader hero, "F" for a friend
	// ("N" otherwise), and the last mail it wrote to the asking member.
	Dictionary<string, string> FriendRow(Member member, Member other)
	{
		Dictionary<string, string> row = new Dictionary<string, string>(other.Hero(other["slot_ld_mhro_sq"]) ?? other.Heroes.First());
		foreach (string key in new[] { "mem_cd", "mem_nnm", "mem_exp_sq", "fnd_help_cnt", "order_type" }) row[key] = other[key];
		row["friend"] = member.Friends.Contains(other) ? "F" : "N";
		row["mail_content"] = member.Mails.LastOrDefault(m => m["send_type"] == "N" && m["mem_cd"] == other["mem_cd"])?["mail_content"] ?? "";
		return row;
	}

	Member ByCode(string memCd) { return Members.FirstOrDefault(m => m["mem_cd"] == memCd); }

	void RegisterFriends()
	{
		OnMember("fnd_list", (call, member) => Result("1", "fnd_data", Rows(member.Friends.Select(f => FriendRow(member, f)))));
		// The recommended players: the newest members who are neither friends nor asked yet.
		OnMember("recom_fnd_list", (call, member) => Result("1", "fnd_data", Rows(Members.Where(m => m != member && !member.Friends.Contains(m)
			&& !m.Mails.Any(r => r["send_type"] == "F" && r["mem_cd"] == member["mem_cd"])).Reverse().Take(5).Select(m => FriendRow(member, m)))));
		// The search finds a member by nickname.
		OnMember("fnd_search", (call, member) =>
		{
			Member found = ByNick(call["fnd_mem_cd"]);
			return found == null || found == member ? Error("-12", "No member has that nickname.") : Result("1", "fnd_data", Rows(new[] { FriendRow(member, found) }));
		});
		OnMember("fnd_request", (call, member) =>
		{
			Member other = ByCode(call["fnd_mem_cd"]);
			if (other == null || other == member || member.Friends.Contains(other)) return Error("-12", "No request can go to that member.");
			if (!other.Mails.Any(m => m["send_type"] == "F" && m["mem_cd"] == member["mem_cd"]))
				SendMail(other, member, "F", member["mem_nnm"] + " asks to be your friend.");
			return Result("1");
		});
		OnMember("mail_list_friend_request", (call, member) => Result("1", "mail_data", Rows(member.Mails.Where(m => m["send_type"] == "F")
			.Select(m => new Dictionary<string, string>(m) { ["friend"] = "R", ["fnd_help_cnt"] = "0", ["order_type"] = ByCode(m["mem_cd"])?["order_type"] ?? "G" }))));
		// Accepting makes both friends, while each has room under its most friends (max_fnd_cnt).
		OnMember("accept_fnd_request", (call, member) =>
		{
			Dictionary<string, string> request = member.Mails.FirstOrDefault(m => m["mail_sq"] == call["mail_sq"] && m["send_type"] == "F");
			Member other = request == null ? null : ByCode(request["mem_cd"]);
			if (other == null) return Error("-12", "The request is gone.");
			if (member.Friends.Count >= member.Int("max_fnd_cnt") || other.Friends.Count >= other.Int("max_fnd_cnt")) return Error("-12", "The friend list is full.");
			member.Mails.Remove(request);
			if (!member.Friends.Contains(other)) { member.Friends.Add(other); other.Friends.Add(member); }
			return Result("1", "f_mail_cnt", member.Mails.Count(m => m["send_type"] == "F"));
		});
		OnMember("reject_fnd_request", (call, member) =>
		{
			member.Mails.RemoveAll(m => m["mail_sq"] == call["mail_sq"] && m["send_type"] == "F");
			return Result("1", "f_mail_cnt", member.Mails.Count(m => m["send_type"] == "F"));
		});
		OnMember("fnd_delete", (call, member) =>
		{
			Member other = ByCode(call["fnd_mem_cd"]);
			if (other == null || !member.Friends.Remove(other)) return Error("-12", "That member is not a friend.");
			other.Friends.Remove(member);
			return Result("1");
		});
		OnMember("send_mail", (call, member) =>
		{
			Member other = ByCode(call["fnd_mem_cd"]);
			if (other == null || !member.Friends.Contains(other)) return Error("-12", "Mail goes to friends only.");
			SendMail(other, member, "N", call["mail_content"]);
			return Result("1");
		});
	}
}

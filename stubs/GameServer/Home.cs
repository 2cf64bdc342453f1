// Stand-in for the game server (see GameServer.cs): the home page's dashboard and the ranking.
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	// Members by rank points, the most first; the earlier member first where they are even.
	List<Member> Ranking()
	{
		return Members.OrderByDescending(m => m.Int("rank_point")).ThenBy(m => Members.IndexOf(m)).ToList();
	}

	JsonData RankRow(Member member)
	{
		List<Member> ranking = Ranking();
		Dictionary<string, string> leader = member.Hero(member["slot_ld_mhro_sq"]) ?? member.Heroes.FirstOrDefault() ?? new Dictionary<string, string>();
		Dictionary<string, string> row = new Dictionary<string, string>(leader) {
			["mem_cd"] = member["mem_cd"], ["mem_nnm"] = member["mem_nnm"], ["mem_rank"] = (ranking.IndexOf(member) + 1).ToString(),
			["rank_point"] = member.Int("rank_point").ToString(), ["mem_exp_sq"] = member["mem_exp_sq"], ["ldr_hro_sq"] = leader.TryGetValue("hro_sq", out string sq) ? sq : "0" };
		return Rows(new[] { row })[0];
	}

	void RegisterHome()
	{
		OnMember("dash_board2", (call, member) =>
		{
			JsonData top = NewArray();
			foreach (Member ranked in Ranking().Where(m => m.Heroes.Count > 0).Take(3)) top.Add(RankRow(ranked));
			return Result("1", "my_rank", RankRow(member), "top_rank", top, "mnotice", Notices(MiniNotice, true), "notice", Notices(Notice, true));
		});
	}
}

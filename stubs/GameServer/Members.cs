// Stand-in for the game server (see GameServer.cs): the members it keeps in memory, their
// sessions, and the shipped hero table it hands heroes out from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;
using LitJson;

public partial class GameServer
{
	readonly Dictionary<string, Member> sessions = new Dictionary<string, Member>();
	public readonly List<Member> Members = new List<Member>();
	string gameData;
	int lastHeroSq = 1000;

	public class Member
	{
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public List<Dictionary<string, string>> Heroes = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> Missions = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> Quests = new List<Dictionary<string, string>>();
		public List<Dictionary<string, string>> Mails = new List<Dictionary<string, string>>();
		public Dictionary<string, JsonData> Processes = new Dictionary<string, JsonData>();
		// The normal mails handed to each device, by its id.
		public HashSet<(string, string)> HandedMails = new HashSet<(string, string)>();
		public List<Member> Friends = new List<Member>();
		public string Uid, Uin, Email, EmailPassword, LastLoginDay;
		public string this[string key] { get { return Data.TryGetValue(key, out string v) ? v : "0"; } set { Data[key] = value; } }
		public int Int(string key) { return int.TryParse(this[key], out int v) ? v : 0; }
		public void Add(string key, int amount) { this[key] = (Int(key) + amount).ToString(); }
		public Dictionary<string, string> Hero(string mhroSq) { return Heroes.FirstOrDefault(h => h["mhro_sq"] == mhroSq); }
	}

	void OpenData(string dataFolder)
	{
		gameData = "URI=file:" + Path.Combine(dataFolder, "SHDB_DATA.db");
	}

	// Rows of the shipped game data, each as column name to text.
	List<Dictionary<string, string>> Query(string sql, params object[] values)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		using (SqliteConnection db = new SqliteConnection(gameData))
		{
			db.Open();
			using (SqliteCommand command = db.CreateCommand())
			{
				command.CommandText = sql;
				for (int i = 0; i < values.Length; i++) command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						Dictionary<string, string> row = new Dictionary<string, string>();
						for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i));
						rows.Add(row);
					}
			}
		}
		return rows;
	}

	static int ToInt(string text) { return int.TryParse(text, out int v) ? v : 0; }
	// The server's clock, which a test or the host may move on as if time had passed.
	static TimeSpan later;
	public void MoveClock(TimeSpan span) { later += span; }
	static string Now() { return (DateTime.Now + later).ToString("yyyy-MM-dd HH:mm:ss"); }

	/// <summary>The client's hash of a device id or password: SHA-1 of "ks" + hex MD5 + "su".</summary>
	public static string Hash(string text)
	{
		string md5 = string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
		return string.Concat(SHA1.HashData(Encoding.ASCII.GetBytes("ks" + md5 + "su")).Select(b => b.ToString("x2")));
	}

	/// <summary>
	/// A new hero of the hero table for the member, at the level given: its stats grow in a
	/// straight line from the table's base at level 1 to its maximum at the last level, as the
	/// client shows them.
	/// </summary>
	Dictionary<string, string> GiveHero(Member member, int heroSq, int level = 1)
	{
		Dictionary<string, string> table = Query("SELECT TBSH_HERO.*, TXT_STR FROM TBSH_HERO LEFT JOIN TBSH_TXT ON TXT_SQ=HRO_NM_SQ WHERE HRO_SQ=@p0", heroSq)[0];
		Dictionary<string, string> hero = new Dictionary<string, string> {
			["mhro_sq"] = (++lastHeroSq).ToString(), ["hro_sq"] = heroSq.ToString(), ["hro_id"] = table["HRO_ID"],
			["hro_nm"] = table["TXT_STR"], ["lv_up_type_no"] = table["LV_UP_TYPE_NO"], ["max_lv"] = table["LV_UP_MAX"],
			["curr_skl_lv"] = "1", ["curr_cost"] = table["HRO_COST"], ["sok_cnt"] = "0", ["curr_sok_cnt"] = "0",
			["sell_money"] = table["SELL_GOLD"], ["ad_hp"] = "0", ["ad_atk"] = "0", ["ad_heal"] = "0", ["curr_state"] = "U",
			["new_yn"] = "Y", ["use_yn"] = "Y", ["ins_dttm"] = Now() };
		for (int i = 1; i <= 5; i++) hero["sok_" + i + "_mhro_sq"] = "0";
		SetLevel(hero, level, 0);
		member.Heroes.Add(hero);
		return hero;
	}

	void SetLevel(Dictionary<string, string> hero, int level, int exp)
	{
		Dictionary<string, string> table = Query("SELECT * FROM TBSH_HERO WHERE HRO_SQ=@p0", ToInt(hero["hro_sq"]))[0];
		int maxLevel = ToInt(table["LV_UP_MAX"]);
		level = Math.Min(level, maxLevel);
		foreach (var stat in new[] { ("curr_hp", "HP"), ("curr_atk", "ATK"), ("curr_heal", "HEAL") })
		{
			int basic = ToInt(table["BSC_" + stat.Item2]), most = ToInt(table["MAX_" + stat.Item2]);
			hero[stat.Item1] = (maxLevel <= 1 ? basic : basic + (most - basic) * (level - 1) / (maxLevel - 1)).ToString();
		}
		List<Dictionary<string, string>> levels = Query("SELECT * FROM TBSH_EXP_HERO WHERE LV_UP_TYPE_NO=@p0 AND HRO_LV_NO=@p1", table["LV_UP_TYPE_NO"], level);
		hero["curr_lv"] = level.ToString();
		hero["max_exp"] = levels.Count > 0 ? levels[0]["MAX_EXP"] : "0";
		hero["curr_exp"] = exp.ToString();
	}

	static JsonData Rows(IEnumerable<Dictionary<string, string>> rows)
	{
		JsonData list = NewArray();
		foreach (Dictionary<string, string> row in rows)
		{
			JsonData item = new JsonData();
			foreach (var field in row) item[field.Key] = field.Value;
			list.Add(item);
		}
		return list;
	}

	JsonData MemData(Member member)
	{
		// Mana comes back, a point for each ten minutes since it was last spent, up to the most.
		if (member.Int("curr_mana") < member.Int("max_mana"))
		{
			DateTime since = DateTime.Parse(member["mana_chan_dttm"]);
			int points = (int)((DateTime.Parse(Now()) - since).TotalMinutes / 10);
			member["curr_mana"] = Math.Min(member.Int("max_mana"), member.Int("curr_mana") + points).ToString();
			member["mana_chan_dttm"] = since.AddMinutes(10 * points).ToString("yyyy-MM-dd HH:mm:ss");
		}
		member["server_dttm"] = Now();
		member["active_hero"] = string.Join(",", member.Heroes.Select(h => h["mhro_sq"]));
		return Rows(new[] { member.Data })[0];
	}

	// Mana spent: the ten minutes to its next point start when it falls from the most.
	static void SpendMana(Member member, int mana)
	{
		if (member.Int("curr_mana") >= member.Int("max_mana")) member["mana_chan_dttm"] = Now();
		member.Add("curr_mana", -mana);
	}

	// What every login answer carries beside the member.
	JsonData LoginAnswer(Member member, bool withHeroes)
	{
		JsonData answer = Result("1", "mem_data", MemData(member), "mnotice", Notices(MiniNotice, false), "notice", Notices(Notice, false),
			"t_mail_cnt", member.Mails.Count(m => m["send_type"] == "T"), "f_mail_cnt", member.Mails.Count(m => m["send_type"] == "F"));
		answer["hero_data"] = withHeroes ? Rows(member.Heroes) : NewArray();
		answer["mis_data"] = Rows(member.Missions);
		answer["qst_data"] = Rows(member.Quests);
		return answer;
	}

	JsonData StartSession(Call call, Member member, bool withHeroes)
	{
		call.SetCookie = Guid.NewGuid().ToString("N");
		sessions[call.SetCookie] = member;
		// appear_cnt counts the days, by the server's clock, on which the member logged in.
		string today = Now().Substring(0, 10);
		if (member.LastLoginDay != today) member.Add("appear_cnt", 1);
		member.LastLoginDay = today;
		return LoginAnswer(member, withHeroes);
	}

	/// <summary>Every session ends, as when the server forgets them; the next call answers "0".</summary>
	public void DropSessions() { sessions.Clear(); }
	public bool HasSession(Member member) { lock (gate) return sessions.ContainsValue(member); }

	Member ByNick(string nick) { return Members.FirstOrDefault(m => m["mem_nnm"] == nick); }

	static JsonData Error(string result, string message) { return Result(result, "err", message); }

	// A call that needs the member's session: without one the answer is "0", and the client logs
	// in again and repeats it.
	void OnMember(string name, Func<Call, Member, JsonData> handler)
	{
		On(name, call => call.Member == null ? Result("0") : handler(call, call.Member));
	}

	void RegisterAccount()
	{
		On("nmr_dupli_chk", call => ByNick(call["mem_nnm"]) != null ? Error("-12", "That nickname is taken.") : Result("1"));
		On("nmr_join", Join);
		On("nmr_join_n", Join);
		On("nmr_join_re", call =>
		{
			Member member = Members.LastOrDefault(m => m.Uid == call["mem_uid"]);
			return member == null ? Join(call) : StartSession(call, member, false);
		});
		// The main character's hero leads the deck, the next two heroes follow.
		OnMember("main_character_update", (call, member) =>
		{
			member["char_sq"] = call["char_sq"];
			List<string> deck = member.Heroes.OrderBy(h => h["hro_sq"] == call["char_sq"] ? 0 : 1).Select(h => h["mhro_sq"]).Take(3).ToList();
			SetDeck(member, deck.Concat(Enumerable.Repeat("0", 5)).Take(5).ToArray());
			JsonData answer = Result("1", "mem_data", MemData(member));
			answer["mem_data"]["curr_atk"] = member["avr_atk"];
			answer["hero_data"] = Rows(member.Heroes);
			return answer;
		});
		On("login", call => Relogin(call));
		On("login_light", call => Relogin(call));
		On("login_middle", call => Relogin(call));
		OnMember("hero_sync", (call, member) =>
		{
			List<string> wanted = call["hro_mhro"].Split(',').ToList();
			return Result("1", "hero_data", Rows(member.Heroes.Where(h => wanted.Contains(h["mhro_sq"]))));
		});
		// A new device takes over the member with that nickname.
		On("nmr_repair", call =>
		{
			Member member = ByNick(call["mem_nnm"]);
			if (member == null) return Error("-12", "No member has that nickname.");
			member.Uid = call["mem_uid"];
			return StartSession(call, member, true);
		});
		On("login_email", call =>
		{
			Member member = Members.FirstOrDefault(m => m.Email == call["mem_email"] && Hash(m.EmailPassword) == call["mem_email_pw"]);
			if (member == null) return Error("-12", "The e-mail or the password is wrong.");
			member.Uid = call["mem_uid"];
			return StartSession(call, member, true);
		});
		// A store account: "-2" is no member yet, else the member and whether this device is its own.
		On("mem_check", call =>
		{
			Member member = Members.FirstOrDefault(m => m.Uin == call["mem_uin"]);
			if (member == null) return Error("-2", "No member has this account.");
			return Result("1", "mem_data", Rows(new[] { new Dictionary<string, string> { ["mem_cd"] = member["mem_cd"], ["char_sq"] = member["char_sq"],
				["same_uid"] = member.Uid == call["mem_uid"] ? "Y" : "N" } })[0]);
		});
		// The store account's member moves to this device, with its heroes.
		On("change_member", call =>
		{
			Member member = Members.FirstOrDefault(m => Hash(m.Uin) == call["mem_uin_en"]);
			if (member == null) return Error("-11", "No member has this account.");
			member.Uid = call["mem_uid"];
			return StartSession(call, member, true);
		});
		On("login_n", call =>
		{
			Member member = Members.FirstOrDefault(m => Hash(m.Uin) == call["mem_uin_en"] && Hash(m.Uid) == call["mem_auth"]);
			return member == null ? Error("-11", "No such member.") : StartSession(call, member, false);
		});
		OnMember("logout", (call, member) =>
		{
			foreach (string id in sessions.Where(s => s.Value == member).Select(s => s.Key).ToList()) sessions.Remove(id);
			return Result("1");
		});
	}

	/// <summary>
	/// A new member: the plainest start, 1000 gold, 10 crystals, full mana, the fire, water,
	/// tree, light and dark heroes of the hero table, a welcome mail and two welcome gifts. The e-mail account of the web site, which is not here, is
	/// NICKNAME@example.com with the nickname as its password.
	/// </summary>
	JsonData Join(Call call)
	{
		string nick = call["mem_nnm"];
		if (ByNick(nick) != null) return Error("-12", "That nickname is taken.");
		Member member = new Member { Uid = call["mem_uid"], Uin = call["mem_uin"], Email = nick + "@example.com", EmailPassword = nick };
		foreach (var field in new Dictionary<string, object> {
			["mem_cd"] = "M" + (1001 + Members.Count), ["mem_nnm"] = nick, ["mem_gold"] = 1000, ["mem_crystal"] = 10, ["mem_exp_sq"] = 1,
			["mem_exp"] = 0, ["curr_max_exp"] = 100, ["curr_mana"] = 10, ["max_mana"] = 10, ["mana_chan_dttm"] = Now(),
			["honor_point"] = 100, ["inven_size"] = 30, ["mem_curr_rank"] = 1, ["mem_curr_mis"] = 1, ["mem_curr_qst"] = 1,
			["max_fnd_cnt"] = 20, ["mem_type"] = "N", ["order_type"] = "G", ["bsc_prec_step"] = 0, ["pvp_prec_step"] = 0,
			["evo_prec_step"] = 0, ["char_sq"] = 0, ["recomm_yn"] = "N", ["review_yn"] = "N", ["appear_cnt"] = 0, ["avail_pcharge"] = "Y" })
			member[field.Key] = field.Value.ToString();
		SetDeck(member, new[] { "0", "0", "0", "0", "0" });
		Members.Add(member);
		foreach (int heroSq in new[] { 1, 2, 3, 4, 5 }) GiveHero(member, heroSq);
		SendMail(member, null, "N", "Welcome, " + nick + "!");
		SendMail(member, null, "T", "A welcome gift: 5 crystals.", crystal: 5);
		SendMail(member, null, "T", "A welcome gift: a hero.", heroSq: 4);
		return StartSession(call, member, false);
	}

	void SetDeck(Member member, string[] deck)
	{
		for (int i = 0; i < 5; i++) member[DeckKeys[i]] = deck[i];
		List<Dictionary<string, string>> heroes = Deck(member);
		member["curr_slot_cnt"] = heroes.Count.ToString();
		member["avr_cost"] = (heroes.Count == 0 ? 0 : heroes.Sum(h => ToInt(h["curr_cost"])) / heroes.Count).ToString();
		member["avr_atk"] = (heroes.Count == 0 ? 0 : heroes.Sum(h => ToInt(h["curr_atk"])) / heroes.Count).ToString();
	}

	JsonData Relogin(Call call)
	{
		Member member = Members.FirstOrDefault(m => m["mem_cd"] == call["mem_cd"] && Hash(m.Uid) == call["mem_auth"]);
		return member == null ? Error("-11", "No such member.") : StartSession(call, member, false);
	}
}

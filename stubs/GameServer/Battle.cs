// Stand-in for the game server (see GameServer.cs): special missions and events, helpers, the
// boss, and the stage battles with their results.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public partial class GameServer
{
	/// <summary>A battle the server has started: its answer and what a win gives.</summary>
	class Battle
	{
		public Member Member;
		public Dictionary<string, string> Quest;
		public Dictionary<string, string> Won = new Dictionary<string, string>();
		public List<Dictionary<string, string>> Drops = new List<Dictionary<string, string>>();
		public JsonData Result;
	}

	// Battles by their hashed bt_uuid, as the client sends it back.
	readonly Dictionary<string, Battle> battles = new Dictionary<string, Battle>();

	// The special missions (type S) are open every day until midnight, and each runs as an event
	// that gives half as much gold again (RWD_03 at 150 %).
	List<Dictionary<string, string>> SpecialMissions()
	{
		int left = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
		return Query("SELECT MIS_SQ, MIS_NM_SQ FROM TBSH_MISSION WHERE MIS_TYPE='S'").Select(m => new Dictionary<string, string> {
			["mis_sq"] = m["MIS_SQ"], ["curr_time"] = DateTime.Now.ToString("HH:mm:ss"), ["open_tm"] = "00:00:00", ["close_tm"] = "23:59:59",
			["remain_time"] = (left / 3600).ToString(), ["remain_cd"] = "H", ["end_dttm"] = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"),
			["evt_nm_sq"] = "2101", ["evt_crystal"] = "0", ["evt_gold"] = "0", ["enter_mana"] = "0", ["evt_gold_rate"] = "150",
			["evt_exp_rate"] = "100", ["evt_drop_rate"] = "100", ["evt_rule"] = "RWD_03" }).ToList();
	}

	/// <summary>
	/// The enemies of a quest: each stage sends one monster (a hero of tribe M in the hero table),
	/// at the quest's rank as its level, its stats grown as a member's hero's are. A normal quest
	/// climbs the monsters from the weakest, starting one further for each rank, but never sends
	/// the strongest; a special mission sends the strongest on every stage. The last stage's enemy
	/// is the boss, which drops itself as a hero; the others drop gold.
	/// </summary>
	List<Dictionary<string, string>> Enemies(Dictionary<string, string> quest)
	{
		List<Dictionary<string, string>> monsters = Query("SELECT * FROM TBSH_HERO WHERE TRIBE_TYPE_NO='M' ORDER BY BSC_HP");
		int rank = ToInt(quest["QST_RANK"]), stages = ToInt(quest["STG_CNT"]);
		bool special = IsSpecial(quest);
		List<Dictionary<string, string>> enemies = new List<Dictionary<string, string>>();
		for (int stage = 1; stage <= stages; stage++)
		{
			Dictionary<string, string> table = monsters[special ? monsters.Count - 1 : System.Math.Min(rank + stage - 2, monsters.Count - 2)];
			Dictionary<string, string> enemy = new Dictionary<string, string> { ["hro_sq"] = table["HRO_SQ"] };
			SetLevel(enemy, rank, 0);
			foreach (string column in new[] { "HRO_ID", "HRO_NM_SQ", "ATTR_CD_NO", "CLS_LV_NO", "TRIBE_TYPE_NO", "CLS_TYPE_NO", "HRO_SEX", "ATK_TURN", "ENMY_POS", "ATLAS_NM" })
				enemy[column.ToLower()] = table[column];
			enemy["stg_no"] = stage.ToString();
			enemy["curr_def"] = rank.ToString();
			enemy["drop_state"] = stage == stages ? "H" : "G";
			enemy["drop_gold"] = stage == stages ? "0" : (10 * rank).ToString();
			enemies.Add(enemy);
		}
		return enemies;
	}

	bool IsSpecial(Dictionary<string, string> quest)
	{
		return Query("SELECT MIS_TYPE FROM TBSH_MISSION WHERE MIS_SQ=@p0", ToInt(quest["MIS_SQ"]))[0]["MIS_TYPE"] == "S";
	}

	Dictionary<string, string> QuestTable(int questSq)
	{
		return Query("SELECT * FROM TBSH_QUEST WHERE QST_SQ=@p0", questSq).FirstOrDefault();
	}

	// A hero of the deck as it fights: its stats with their additions, and its skills.
	JsonData Fighter(Dictionary<string, string> hero)
	{
		Dictionary<string, string> table = HeroTable(hero);
		Dictionary<string, string> fighter = new Dictionary<string, string> {
			["mhro_sq"] = hero["mhro_sq"], ["hro_sq"] = hero["hro_sq"], ["curr_skl_lv"] = hero["curr_skl_lv"],
			["t_hp"] = (ToInt(hero["curr_hp"]) + ToInt(hero["ad_hp"])).ToString(), ["t_atk"] = (ToInt(hero["curr_atk"]) + ToInt(hero["ad_atk"])).ToString(),
			["t_heal"] = (ToInt(hero["curr_heal"]) + ToInt(hero["ad_heal"])).ToString(), ["bsc_skl_sq"] = table["BSC_SKL_SQ"], ["ldr_skl_sq"] = table["LDR_SKL_SQ"] };
		foreach (var part in new[] { ("bsc", table["BSC_SKL_SQ"]), ("ldr", table["LDR_SKL_SQ"]) })
		{
			Dictionary<string, string> skill = Query("SELECT * FROM TBSH_SKILL WHERE SKL_SQ=@p0", ToInt(part.Item2)).FirstOrDefault() ?? new Dictionary<string, string>();
			foreach (var field in new[] { ("turn", "SKL_TURN"), ("type", "SKL_TYPE"), ("cal_op", "SKL_CAL_OP"), ("efct_val", "SKL_EFCT_VAL"), ("dot_turn", "SKL_DOT_TURN") })
				fighter[part.Item1 + "_skl_" + field.Item1] = skill.TryGetValue(field.Item2, out string value) ? value : "";
		}
		return Rows(new[] { fighter })[0];
	}

	/// <summary>
	/// A battle begins: the quest's mana is spent ("-14" when the member has too little), and the
	/// answer holds the deck, the stages and enemies, and what a win gives: the quest's gold, exp
	/// and crystals, the enemies' gold, and the boss as a hero.
	/// </summary>
	JsonData StartBattle(Call call, Member member)
	{
		Dictionary<string, string> quest = QuestTable(call.Int("qst_sq"));
		if (quest == null || quest["MIS_SQ"] != call["mis_sq"]) return Error("-12", "No such quest.");
		bool special = IsSpecial(quest);
		int mana = ToInt(quest["ENTER_MANA"]);
		if (member.Int("curr_mana") < mana) return Error("-14", "Not enough mana.");
		SpendMana(member, mana);
		Member helper = Members.FirstOrDefault(m => m["mem_cd"] == call["hs_mem_cd"] && m != member);
		helper?.Add("fnd_help_cnt", 1);

		List<Dictionary<string, string>> enemies = Enemies(quest);
		int rank = ToInt(quest["QST_RANK"]), stages = ToInt(quest["STG_CNT"]);
		Battle battle = new Battle { Member = member, Quest = quest };
		string uuid = Guid.NewGuid().ToString("N");
		battles[Hash(uuid)] = battle;

		JsonData stageData = NewArray();
		for (int stage = 1; stage <= stages; stage++)
			stageData.Add(Rows(new[] { new Dictionary<string, string> { ["stg_no"] = stage.ToString(), ["boss_yn"] = stage == stages ? "Y" : "N",
				["appr_hro_cnt"] = "1", ["drop_gold"] = "0", ["hro_kill_gold"] = (5 * rank).ToString(), ["stg_bg"] = quest["QST_ATTR"] } })[0]);
		Dictionary<string, string> boss = enemies[enemies.Count - 1];
		Dictionary<string, string> drop = new Dictionary<string, string>(HeroFor(ToInt(boss["hro_sq"]))) { ["thro_sq"] = (battles.Count).ToString() };
		battle.Drops.Add(drop);

		int gold = ToInt(quest["REWRD_GOLD"]) + enemies.Sum(e => ToInt(e["drop_gold"])) + 5 * rank * stages;
		if (special) gold = gold * 150 / 100;
		int exp = member.Int("mem_exp") + ToInt(quest["REWRD_EXP"]);
		Dictionary<string, string> level = Query("SELECT * FROM TBSH_EXP WHERE NEED_EXP<=@p0 ORDER BY EXP_SQ DESC", exp)[0];
		// A normal quest won opens the next one.
		Dictionary<string, string> next = special ? null : NextQuest(quest);
		if (next != null && ToInt(next["QST_SQ"]) <= member.Int("mem_curr_qst")) next = null;
		battle.Won = new Dictionary<string, string> {
			["mem_gold"] = (member.Int("mem_gold") + gold).ToString(), ["mem_crystal"] = (member.Int("mem_crystal") + ToInt(quest["REWRD_CRYSTAL"])).ToString(),
			["mem_exp"] = exp.ToString(), ["mem_exp_sq"] = level["EXP_SQ"], ["curr_max_exp"] = level["MAX_EXP"], ["max_mana"] = level["MAX_MANA"],
			["max_fnd_cnt"] = level["MAX_FND_DECK"], ["mem_curr_rank"] = Math.Max(member.Int("mem_curr_rank"), rank + 1).ToString(),
			["mem_curr_mis"] = next != null ? next["MIS_SQ"] : member["mem_curr_mis"], ["mem_curr_qst"] = next != null ? next["QST_SQ"] : member["mem_curr_qst"] };
		// A level up fills the mana to the new most, as the client shows it.
		if (ToInt(level["EXP_SQ"]) > member.Int("mem_exp_sq"))
		{
			battle.Won["curr_mana"] = level["MAX_MANA"];
			battle.Won["mana_chan_dttm"] = Now();
		}

		List<string> questsOfMission = QuestsOf(quest["MIS_SQ"]);
		int cleared = questsOfMission.Count(q => q == quest["QST_SQ"] || Cleared(member, q));
		JsonData answer = Result("1", "bt_uuid", uuid, "mem_data", MemData(member), "fighter_data", NewArray());
		foreach (Dictionary<string, string> hero in Deck(member)) answer["fighter_data"].Add(Fighter(hero));
		answer["qst_data"] = Rows(new[] { new Dictionary<string, string> { ["qst_attr"] = quest["QST_ATTR"], ["qst_rule_op"] = quest["QST_RULE_OP"],
			["enter_mana"] = quest["ENTER_MANA"], ["stg_cnt"] = quest["STG_CNT"], ["hs_rewrd_point"] = quest["HS_REWRD_POINT"] } })[0];
		answer["stg_data"] = stageData;
		answer["hero_data"] = Rows(enemies);
		answer["battle_data"] = Rows(new[] { new Dictionary<string, string> { ["bt_gold"] = gold.ToString(), ["bt_exp"] = quest["REWRD_EXP"],
			["bt_crystal"] = quest["REWRD_CRYSTAL"], ["clr_qst_cnt"] = cleared.ToString(), ["mission_clear"] = cleared == questsOfMission.Count ? "Y" : "N" } })[0];
		Dictionary<string, string> result = new Dictionary<string, string>(member.Data);
		foreach (var value in battle.Won) result[value.Key] = value.Value;
		answer["mem_result_data"] = Rows(new[] { result })[0];
		answer["thero_result_data"] = Rows(battle.Drops);
		SetState(member.Missions, "mis_sq", quest["MIS_SQ"], null, "ING");
		SetState(member.Quests, "qst_sq", quest["QST_SQ"], quest["MIS_SQ"], "ING");
		return answer;
	}

	List<string> QuestsOf(string missionSq)
	{
		return Query("SELECT QST_SQ FROM TBSH_QUEST WHERE MIS_SQ=@p0", ToInt(missionSq)).Select(q => q["QST_SQ"]).ToList();
	}

	static bool Cleared(Member member, string questSq)
	{
		return member.Quests.Any(m => m["qst_sq"] == questSq && m["qst_state"] == "CLR");
	}

	// The quest after this one, in its mission or the next.
	Dictionary<string, string> NextQuest(Dictionary<string, string> quest)
	{
		return Query("SELECT * FROM TBSH_QUEST WHERE QST_SQ>@p0 ORDER BY QST_SQ", ToInt(quest["QST_SQ"])).FirstOrDefault();
	}

	// A hero of the table as the member would get it, not yet the member's.
	Dictionary<string, string> HeroFor(int heroSq)
	{
		Member holder = new Member();
		Dictionary<string, string> hero = GiveHero(holder, heroSq);
		hero.Remove("mhro_sq");
		return hero;
	}

	// A mission's or quest's state, kept as the login answers give it (mis_data, qst_data); a
	// cleared one stays cleared.
	static void SetState(List<Dictionary<string, string>> rows, string key, string sq, string missionSq, string state)
	{
		string prefix = key.Substring(0, 3);
		Dictionary<string, string> row = rows.FirstOrDefault(r => r[key] == sq);
		if (row == null)
		{
			row = new Dictionary<string, string> { [key] = sq, [prefix + "_state"] = state, [prefix + "_start_dttm"] = Now(), [prefix + "_clear_dttm"] = "", ["ins_dttm"] = Now(), ["upt_dttm"] = Now() };
			if (missionSq != null) row["mis_sq"] = missionSq;
			rows.Add(row);
		}
		if (row[prefix + "_state"] != "CLR") row[prefix + "_state"] = state;
		if (state == "CLR") row[prefix + "_clear_dttm"] = Now();
		row["upt_dttm"] = Now();
	}

	/// <summary>The client reports a win: the member gets what the battle's answer said, and the drops become its heroes.</summary>
	JsonData BattleWon(Call call, Member member)
	{
		if (!battles.TryGetValue(call["bt_uuid"], out Battle battle) || battle.Member != member) return Error("-12", "No such battle.");
		if (battle.Result != null) return battle.Result;
		foreach (var value in battle.Won) member[value.Key] = value.Value;
		JsonData heroes = NewArray();
		foreach (Dictionary<string, string> drop in battle.Drops)
		{
			Dictionary<string, string> hero = GiveHero(member, ToInt(drop["hro_sq"]));
			heroes.Add(Rows(new[] { new Dictionary<string, string> { ["thro_sq"] = drop["thro_sq"], ["mhro_sq"] = hero["mhro_sq"] } })[0]);
		}
		SetState(member.Quests, "qst_sq", battle.Quest["QST_SQ"], battle.Quest["MIS_SQ"], "CLR");
		if (QuestsOf(battle.Quest["MIS_SQ"]).All(q => Cleared(member, q)))
			SetState(member.Missions, "mis_sq", battle.Quest["MIS_SQ"], null, "CLR");
		battle.Result = Result("1", "hero_data", heroes, "mem_data", MemData(member));
		return battle.Result;
	}

	void RegisterBattle()
	{
		OnMember("special_list", (call, member) => Result("1", "smis_array", Rows(SpecialMissions())));
		OnMember("event_list", (call, member) => Result("1", "evt_array", Rows(SpecialMissions())));
		// The helpers are the leaders of the other members, friends first ("F"), the others "O".
		OnMember("hs_list2", (call, member) =>
		{
			JsonData helpers = NewArray();
			foreach (Member other in Members.Where(m => m != member && m.Hero(m["slot_ld_mhro_sq"]) != null).OrderBy(m => member.Friends.Contains(m) ? 0 : 1).Take(10))
			{
				Dictionary<string, string> hero = FriendRow(member, other);
				Dictionary<string, string> table = HeroTable(hero);
				if (hero["friend"] != "F") hero["friend"] = "O";
				hero["bsc_skl_sq"] = table["BSC_SKL_SQ"];
				hero["ldr_skl_sq"] = table["LDR_SKL_SQ"];
				helpers.Add(Rows(new[] { hero })[0]);
			}
			return Result("1", "fnd_data", helpers);
		});
		OnMember("battle_boss_info", (call, member) =>
		{
			Dictionary<string, string> quest = QuestTable(call.Int("qst_sq"));
			if (quest == null) return Error("-11", "No boss.");
			return Result("1", "boss_data", Rows(new[] { Enemies(quest).Last() })[0]);
		});
		OnMember("battle_start", StartBattle);
		OnMember("battle_start_special", StartBattle);
		OnMember("battle_result", BattleWon);
		OnMember("battle_result_re", BattleWon);
		// A lost battle ends; nothing is given.
		OnMember("battle_fail", (call, member) => battles.Remove(call["bt_uuid"]) ? Result("1") : Error("-12", "No such battle."));
		// A lost battle goes on for the continue item's crystals (CONTI of the goods table).
		OnMember("game_item_re", (call, member) =>
			member.Processes.TryGetValue("I", out JsonData answer) ? answer : Error("-12", "Nothing to recover."));
		OnMember("continue_buy2", (call, member) =>
		{
			if (!battles.ContainsKey(call["bt_uuid"])) return Error("-12", "No such battle.");
			return Buy(member, "CONTI", false, () => { });
		});
	}
}

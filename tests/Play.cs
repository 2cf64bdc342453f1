using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

/// <summary>
/// A game started through the host, played with the host's input lines; every line must run
/// without an exception in the game's scripts.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly GameHost Host;
	public readonly List<string> Screen = new List<string>();

	public Play(int seed = 1)
	{
		Host = new GameHost(before: host => EngineHost.Seed(seed));
		Lines(Host.RunUntilIdle());
	}

	void Lines(List<string> shown)
	{
		Screen.AddRange(shown);
		Assert.DoesNotContain(shown, s => s.Contains("Txt Error"));
		Assert.DoesNotContain(EngineHost.Errors, e => !e.ToString().Contains("OnApplicationQuit"));
	}

	public Play Do(params string[] lines)
	{
		foreach (string line in lines) Lines(Host.Input(line));
		return this;
	}

	public bool Shows(string text) { return Screen.Any(s => s.Contains(text)); }

	/// <summary>Moves on the board until the screen shows the text (at most 15 moves): each lines up
	/// bubbles of the wanted attributes if it can; with none wanted, it lines up nothing.</summary>
	public Play MoveUntil(string text, string wanted = "WFT")
	{
		int from = Screen.Count;
		for (int i = 0; i < 15 && !Screen.Skip(from).Any(s => s.Contains(text)); i++) Do(Scenes.DungeonRaid ? Link(wanted) : Move(wanted));
		Assert.Contains(Screen.Skip(from), s => s.Contains(text));
		return this;
	}

	public char[][] Board() { return Screen.Last(s => s.StartsWith("board: ")).Substring(7).Split(" / ").Select(r => r.ToCharArray()).ToArray(); }

	string Move(string wanted)
	{
		(int score, List<(int x, int y)> path) best = (-1, null);
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 6; x++)
				Search(Board(), new List<(int, int)> { (x, y) }, wanted, ref best);
		return "drag " + string.Join(" ", best.path.Select(p => "Bubble_" + p.x + "_" + p.y));
	}

	// Paths of up to three steps, each swapping the held bubble with a neighbour.
	static void Search(char[][] board, List<(int x, int y)> path, string wanted, ref (int score, List<(int x, int y)> path) best)
	{
		(int x, int y) = path[path.Count - 1];
		for (int dx = -1; dx <= 1; dx++)
			for (int dy = -1; dy <= 1; dy++)
			{
				int nx = x + dx, ny = y + dy;
				if (nx < 0 || nx > 5 || ny < 0 || ny > 4 || path.Contains((nx, ny))) continue;
				char[][] moved = board.Select(r => (char[])r.Clone()).ToArray();
				(moved[y][x], moved[ny][nx]) = (moved[ny][nx], moved[y][x]);
				List<(int, int)> next = new List<(int, int)>(path) { (nx, ny) };
				List<char> lines = Lines(moved);
				int score = wanted == "" ? (lines.Count == 0 ? 1 : 0) : lines.Count * 10 + lines.Count(wanted.Contains) * 20 - next.Count;
				if ((wanted == "" || lines.Count > 0) && score > best.score) best = (score, next);
				if (path.Count < 3 && wanted != "") Search(moved, next, wanted, ref best);
			}
	}

	// A link on the raid board: the longest path of touching bubbles (across a corner too) of one
	// colour, a wanted colour first.
	string Link(string wanted)
	{
		char[][] board = Board();
		List<(int x, int y)> best = new List<(int, int)>();
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 6; x++)
				Extend(board, new List<(int, int)> { (x, y) }, wanted, ref best);
		return "drag " + string.Join(" ", best.Select(p => "Bubble_" + p.x + "_" + p.y));
	}

	static void Extend(char[][] board, List<(int x, int y)> path, string wanted, ref List<(int x, int y)> best)
	{
		int Score(List<(int x, int y)> p) => p.Count < 3 ? 0 : p.Count + (wanted.Contains(board[p[0].y][p[0].x]) ? 10 : 0);
		if (Score(path) > Score(best)) best = path;
		(int x, int y) = path[path.Count - 1];
		for (int dx = -1; dx <= 1; dx++)
			for (int dy = -1; dy <= 1; dy++)
			{
				int nx = x + dx, ny = y + dy;
				if (nx >= 0 && nx < 6 && ny >= 0 && ny < 5 && !path.Contains((nx, ny)) && board[ny][nx] == board[y][x])
					Extend(board, new List<(int, int)>(path) { (nx, ny) }, wanted, ref best);
			}
	}

	public static List<char> Lines(char[][] b)
	{
		List<char> lines = new List<char>();
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 6; x++)
			{
				if (x < 4 && b[y][x] == b[y][x + 1] && b[y][x] == b[y][x + 2]) lines.Add(b[y][x]);
				if (y < 3 && b[y][x] == b[y + 1][x] && b[y][x] == b[y + 2][x]) lines.Add(b[y][x]);
			}
		return lines;
	}

	/// <summary>Two members: "helper", whose leader helps in battles, then "hero2" on another device, at home.</summary>
	public Play TwoMembers() { return Join("helper").Do("restart dev2").Join("hero2"); }

	/// <summary>From home into quest QUEST of the mission row MISSION with the first helper, to the battle.</summary>
	public Play EnterQuest(string mission, string quest)
	{
		return Do("PageManager Click_MainBtn gomainpage_play", "tap " + mission, "tap " + quest, "tap 0", "PartyBossPanelControl ClickEnterBattle");
	}

	/// <summary>The start, to the login page.</summary>
	public Play ToLogin() { return Do("tap 1", "tap StartImg"); }

	/// <summary>A new member joins with the nickname and chooses the first character, to the home page.</summary>
	public Play Join(string nick = "hero1") { return ToLogin().Do("Page_Login OnSubmit " + nick, "mComfirmPopup_yesno ClickYes", "tap Char1"); }

	/// <summary>Rows of the game's local database, each as its columns' texts.</summary>
	public List<string[]> Rows(string sql)
	{
		List<string[]> rows = new List<string[]>();
		using (SqliteConnection db = new SqliteConnection("URI=file:" + Path.Combine(Host.DataPath, "SHDB.db")))
		{
			db.Open();
			using (SqliteCommand command = db.CreateCommand())
			{
				command.CommandText = sql;
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))).ToArray());
			}
		}
		return rows;
	}

	public void Dispose() { Host.Dispose(); }
}

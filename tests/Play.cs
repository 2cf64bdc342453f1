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
		Host = new GameHost();
		EngineHost.Seed(seed);
		Lines(Host.RunUntilIdle());
	}

	void Lines(List<string> shown)
	{
		Screen.AddRange(shown);
		Assert.DoesNotContain(EngineHost.Errors, e => !e.ToString().Contains("OnApplicationQuit"));
	}

	public Play Do(params string[] lines)
	{
		foreach (string line in lines) Lines(Host.Input(line));
		return this;
	}

	public bool Shows(string text) { return Screen.Any(s => s.Contains(text)); }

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

// Stand-in for the game server (see GameServer.cs): the members it keeps in memory, and the
// shipped hero table it hands heroes out from.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using LitJson;

public partial class GameServer
{
	readonly Dictionary<string, Member> sessions = new Dictionary<string, Member>();
	public readonly List<Member> Members = new List<Member>();
	string heroTable;

	public class Member
	{
		public string Code, Uid, Nick;
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		public List<Dictionary<string, string>> Heroes = new List<Dictionary<string, string>>();
		public string this[string key] { get { return Data.TryGetValue(key, out string v) ? v : "0"; } set { Data[key] = value; } }
		public int Int(string key) { return int.TryParse(this[key], out int v) ? v : 0; }
	}

	void OpenData(string dataFolder)
	{
		heroTable = "URI=file:" + Path.Combine(dataFolder, "SHDB_DATA.db");
	}

	// Rows of the shipped data, each as column name to text.
	List<Dictionary<string, string>> Query(string sql, params object[] values)
	{
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		using (SqliteConnection db = new SqliteConnection(heroTable))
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

	void RegisterAccount()
	{
	}
}

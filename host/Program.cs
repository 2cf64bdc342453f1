using System;

// Starts the game: the host builds a fresh data folder, starts the game-server stand-in (unless
// --server ADDRESS names one), seeds the engine's random numbers when --seed N is given, signs in
// through the store SDK instead of the normal login when --sdk is given, plays battles on the raid
// board when --raid is given, loads the first scene and
// then takes the user's input, a line at a time, printing what the screen shows after each.
public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--server"), seedAt = Array.IndexOf(args, "--seed");
		string server = at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
		Scenes.NormalLogin = Array.IndexOf(args, "--sdk") < 0;
		Scenes.DungeonRaid = Array.IndexOf(args, "--raid") >= 0;
		Action<GameHost> seed = seedAt >= 0 && seedAt + 1 < args.Length ? host => UnityEngine.EngineHost.Seed(int.Parse(args[seedAt + 1])) : null;
		using (GameHost host = new GameHost(server, before: seed))
		{
			foreach (string text in host.RunUntilIdle()) Console.WriteLine(text);
			string line;
			while ((line = Console.ReadLine()) != null && !host.QuitRequested)
			{
				if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				try { foreach (string text in host.Input(line)) Console.WriteLine(text); }
				catch (ArgumentException e) { Console.WriteLine(e.Message); }
			}
			foreach (string url in UnityEngine.EngineHost.OpenedURLs) Console.WriteLine("opened " + url);
			if (host.QuitRequested) Console.WriteLine("the game quit");
		}
	}
}

using System;

// Starts the game: the host builds a fresh data folder, starts the game-server stand-in (unless
// --server ADDRESS names one), loads the first scene and then takes the user's input, a line at a
// time, printing what the screen shows after each.
public static class Program
{
	public static void Main(string[] args)
	{
		string server = args.Length >= 2 && args[0] == "--server" ? args[1] : null;
		using (GameHost host = new GameHost(server))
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
		}
	}
}

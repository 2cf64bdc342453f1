using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The engine host's part: a fresh data folder with the shipped data installed, the game-server
/// stand-in, the scenes, the frame loop, and the user's input delivered as the UI toolkit would.
/// </summary>
public class GameHost : IDisposable
{
	public string DataPath { get; private set; }
	readonly List<string> folders = new List<string>();
	readonly Dictionary<string, string> devices = new Dictionary<string, string>();
	public readonly GameServer Server;
	readonly string serverAddress;
	readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
	// What changed on the screen since the last input, by the label or image that shows it.
	readonly List<(object part, string text)> changed = new List<(object, string)>();
	string shownBoard = "";

	public GameHost(string serverAddress = null, string deviceId = "device-1", Action<GameHost> before = null)
	{
		DataPath = NewDataFolder();
		StoreSdk.Forget();
		Server = serverAddress == null ? new GameServer(DataPath) : null;
		this.serverAddress = serverAddress ?? Server.Address;
		before?.Invoke(this);
		Start(deviceId);
	}

	string NewDataFolder()
	{
		string dataPath = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		InstallData(dataPath);
		folders.Add(dataPath);
		return dataPath;
	}

	void Start(string deviceId)
	{
		EngineHost.Reset(DataPath);
		EngineHost.DeviceId = deviceId;
		EngineHost.Inspector = Scenes.Wire;
		Scenes.Register(serverAddress);
		EngineHost.LoadScene(Scenes.Loading);
	}

	/// <summary>
	/// The game is quit and started again on the same device and data; given another device, it
	/// starts on that one, with that device's data folder (a fresh one the first time). The game
	/// server goes on.
	/// </summary>
	public void Restart(string otherDevice = null)
	{
		EngineHost.Quit();
		shown.Clear();
		shownBoard = "";
		devices[SystemInfo.deviceUniqueIdentifier] = DataPath;
		if (otherDevice != null) DataPath = devices.TryGetValue(otherDevice, out string folder) ? folder : NewDataFolder();
		Start(otherDevice ?? SystemInfo.deviceUniqueIdentifier);
	}

	public bool QuitRequested { get { return EngineHost.QuitRequested; } }

	public static void InstallData(string dataPath)
	{
		string shipped = Path.Combine(AppContext.BaseDirectory, "data");
		Directory.CreateDirectory(Path.Combine(dataPath, "Plugins/Android/assets"));
		File.Copy(Path.Combine(shipped, "APPVERSION.txt"), Path.Combine(dataPath, "Plugins/Android/assets/APPVERSION.txt"));
		foreach (string name in new[] { "SHDB", "SHDB_DATA", "SHDB_SAVE" })
		{
			using (SqliteConnection db = new SqliteConnection("URI=file:" + Path.Combine(dataPath, name + ".db")))
			{
				db.Open();
				using (SqliteCommand command = db.CreateCommand())
				{
					command.CommandText = File.ReadAllText(Path.Combine(shipped, name + ".sql"));
					command.ExecuteNonQuery();
				}
			}
		}
	}

	/// <summary>
	/// One line of input: "tap OBJECT", "drag OBJECT OBJECT ...", "type INPUT TEXT", "key KEY",
	/// "wait SECONDS", "restart [DEVICE]", "drop-sessions" (the game server forgets its sessions),
	/// "clock MINUTES" (the game server's clock moves on), "server SETTING [VALUE]" (a setting of the
	/// game server: AppVersion, PatchVersion, Maintenance, LoseAnswerTo, or a line added to PatchList,
	/// Notice, MiniNotice or Channel),
	/// or "OBJECT METHOD [ARGUMENT]" (a message to the object, as a button or a
	/// submitted input sends it; "" is an empty argument). Objects are named by name or by a path
	/// of names ("Parent/Child"), and "NAME#N" is the Nth of a list.
	/// </summary>
	public List<string> Input(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "tap") Tap(Find(line.Substring(4).Trim()));
		else if (words[0] == "drag") Drag(line.Substring(5).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Find).ToList());
		else if (words[0] == "wait") Frames(float.Parse(words[1]));
		else if (words[0] == "restart") Restart(words.Length > 1 ? words[1] : null);
		else if (words[0] == "type") Type(Find(words[1]).GetComponent<UIInput>(), words.Length > 2 ? Unquote(words[2]) : "");
		else if (words[0] == "key") EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
		else if (words[0] == "drop-sessions") Server.DropSessions();
		else if (words[0] == "clock") Server.MoveClock(TimeSpan.FromMinutes(double.Parse(words[1])));
		else if (words[0] == "server") SetServer(words[1], words.Length > 2 ? Unquote(words[2]) : null);
		else
		{
			GameObject target = Find(words[0]);
			object argument = words.Length > 2 ? Unquote(words[2]) : null;
			// A button's message names the button: an object, found by its name.
			if (argument != null && TakesObject(target, words[1])) argument = Find((string)argument);
			if (!EngineHost.Deliver(target, words[1], words.Length > 2, argument))
				Console.Error.WriteLine("nothing on " + words[0] + " takes " + words[1]);
		}
		return RunUntilIdle();
	}

	// Typing stops at the input's limit (0 is none).
	static void Type(UIInput input, string text)
	{
		input.text = input.maxChars > 0 && text.Length > input.maxChars ? text.Substring(0, input.maxChars) : text;
	}

	void SetServer(string name, string value)
	{
		System.Reflection.FieldInfo field = typeof(GameServer).GetField(name) ?? throw new ArgumentException("no server setting " + name);
		if (field.GetValue(Server) is List<string> list) list.Add(value);
		else field.SetValue(Server, value);
	}

	static bool TakesObject(GameObject target, string method)
	{
		return EngineHost.ComponentsOf(target).SelectMany(c => c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
			.Any(m => m.Name == method && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(GameObject));
	}

	// Typed text; "" is the empty text.
	static string Unquote(string text)
	{
		return text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\"") ? text.Substring(1, text.Length - 2) : text;
	}

	// An object by name or path; "NAME#N" is the Nth shown object of that name, as in a list.
	public GameObject Find(string path)
	{
		int index = path.Contains('#') ? int.Parse(path.Substring(path.LastIndexOf('#') + 1)) : 1;
		string[] names = path.Split('#')[0].Split('/');
		List<GameObject> found = EngineHost.SceneObjects().Where(go => go.name == names[names.Length - 1] && Under(go, names)).ToList();
		List<GameObject> shownObjects = found.Where(go => go.activeInHierarchy).ToList();
		GameObject match = shownObjects.Count >= index ? shownObjects[index - 1] : found.Count >= index ? found[index - 1] : null;
		if (match == null) throw new ArgumentException("no object " + path);
		return match;
	}

	static bool Under(GameObject go, string[] names)
	{
		Transform t = go.transform;
		for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.gameObject.name != names[i]) return false;
		return true;
	}

	// A tap: the pointer goes down and up on the object, which gets OnPress and then OnClick.
	public void Tap(GameObject target)
	{
		EngineHost.SetPointer(true, target.transform.position);
		EngineHost.Deliver(target, "OnPress", true, true);
		Frames(EngineHost.FrameTime);
		EngineHost.SetPointer(false, target.transform.position);
		EngineHost.Deliver(target, "OnPress", true, false);
		EngineHost.Deliver(target, "OnClick", false, null);
		Frames(EngineHost.FrameTime);
	}

	// The pointer goes down on the first object, over each next one, and up on the last.
	public void Drag(List<GameObject> path)
	{
		foreach (GameObject target in path)
		{
			EngineHost.SetPointer(true, target.transform.position);
			Frames(3 * EngineHost.FrameTime);
		}
		EngineHost.SetPointer(false, path[path.Count - 1].transform.position);
		Frames(EngineHost.FrameTime);
	}

	public void Frames(float seconds)
	{
		for (float t = 0; t < seconds && !QuitRequested; t += EngineHost.FrameTime) Frame();
	}

	// Downloads finish before the next frame, as on a fast network, so no time-out runs out.
	void Frame()
	{
		for (int waited = 0; EngineHost.Downloading && waited < 10000; waited++) Thread.Sleep(1);
		EngineHost.Step();
		changed.AddRange(ChangedLabels());
	}

	/// <summary>
	/// Runs frames until the engine waits on nothing and the screen has stood still for seven
	/// seconds of game time (at most five minutes), then gives what the screen shows anew: each
	/// label or image that changed, as it is at the end.
	/// </summary>
	public List<string> RunUntilIdle()
	{
		float idle = 0;
		for (float t = 0; t < 300 && idle < 7 && !QuitRequested; t += EngineHost.FrameTime)
		{
			int before = changed.Count;
			Frame();
			idle = EngineHost.Waiting || changed.Count > before ? 0 : idle + EngineHost.FrameTime;
		}
		for (int waited = 0; EngineHost.Downloading && waited < 5000; waited++) Thread.Sleep(1);
		changed.AddRange(ChangedLabels());
		// Each changed label once, as it shows now, in the order they first changed.
		List<string> shownNow = changed.GroupBy(c => c.part).Select(g => g.Last().text).ToList();
		changed.Clear();
		return shownNow;
	}

	// A part of a copy of a prefab, as the rows of a list are: its images are left out of what is
	// printed. A copied image of its own or on a copied panel (a stamp, a help page) is printed.
	static bool Copied(GameObject go)
	{
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			if (t.gameObject.name.EndsWith("(Clone)") && t.gameObject.GetComponent<UIPanel>() == null) return true;
		return false;
	}

	/// <summary>What the screen shows anew: the texts of the shown labels, the scene's images, and the puzzle board.</summary>
	List<(object, string)> ChangedLabels()
	{
		List<(object, string)> changed = new List<(object, string)>();
		string board = Board();
		if (board != shownBoard && !board.Contains('.')) changed.Add((this, "board: " + board));
		shownBoard = board;
		foreach (GameObject go in EngineHost.SceneObjects())
		{
			if (!go.activeInHierarchy || go.name.EndsWith("BG") || go.name.EndsWith("ShadowTxt")) continue;
			UILabel label = go.GetComponent<UILabel>();
			tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
			UISprite sprite = go.GetComponent<UISprite>();
			Component shownPart = (Component)label ?? (Component)mesh ?? sprite;
			string text = label != null ? label.text : mesh != null ? mesh.text : sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && !Copied(go) ? "[" + sprite.spriteName + "]" : null;
			if (string.IsNullOrEmpty(text) || (shown.TryGetValue(shownPart, out string before) && before == text)) continue;
			shown[shownPart] = text;
			Transform parent = go.transform.parent;
			changed.Add((shownPart, (parent != null ? parent.gameObject.name + "/" : "") + go.name + ": " + text));
		}
		return changed;
	}

	// The bubbles of the puzzle board, a row at a time, each by its image's first letter after
	// "bubble_" (Fire, Water, Tree, Light, Dark, Heal); a drag names them Bubble_X_Y.
	string Board()
	{
		Dictionary<string, GameObject> bubbles = EngineHost.SceneObjects().Where(go => go.activeInHierarchy && go.name.StartsWith("Bubble_")).GroupBy(go => go.name).ToDictionary(g => g.Key, g => g.First());
		return string.Join(" / ", Enumerable.Range(0, PuzzleBoard.ROW).Select(y => string.Concat(Enumerable.Range(0, PuzzleBoard.COLUMN).Select(x =>
		{
			GameObject image = bubbles.TryGetValue("Bubble_" + x + "_" + y, out GameObject bubble) ? EngineHost.ChildrenOf(bubble).FirstOrDefault(c => c.name == "mBaseBubbleImge") : null;
			string name = image != null ? EngineHost.SpriteOf(image) : "";
			return name.StartsWith("bubble_") ? char.ToUpper(name[7]) : '.';
		}))));
	}

	public void Dispose()
	{
		for (int waited = 0; EngineHost.Downloading && waited < 5000; waited++) Thread.Sleep(1);
		EngineHost.Quit();
		Server?.Dispose();
		foreach (string folder in folders)
			try { Directory.Delete(folder, true); } catch (IOException) { }
	}
}

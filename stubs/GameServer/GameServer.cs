// Stand-in for the game server and its patch host, which are not rebuilt: a plain HTTP server on
// 127.0.0.1 that answers the PHP paths the client calls, in the shapes the client parses, from what
// the request carries and from the members, heroes, mail and friends it keeps in memory. Where the
// real server applies a game rule, this one applies the plainest rule that gives a well-formed
// answer, said beside it. It also serves the patch host's version, patch list and files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

public partial class GameServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, Func<Call, JsonData>> handlers = new Dictionary<string, Func<Call, JsonData>>();
	readonly object gate = new object();

	public string Address { get; }
	/// <summary>The patch host's app and patch versions, and its patch list: "version,download;resource,first load".</summary>
	public string AppVersion = "1.0";
	public string PatchVersion = "1.0";
	public readonly List<string> PatchList = new List<string>();
	/// <summary>The notices, each shown in a popup after a login, and the short notices of the home page's ticker.</summary>
	public readonly List<string> Notice = new List<string>();
	public readonly List<string> MiniNotice = new List<string>();
	/// <summary>The channels after "Channel 1" that the channel list names, each served by this same server.</summary>
	public readonly List<string> Channel = new List<string>();
	/// <summary>An answer "-201" with this message to every call but the channel list while it is set.</summary>
	public string Maintenance;
	/// <summary>The next answer to this call is lost on its way (a dropped connection), after the server did the work.</summary>
	public string LoseAnswerTo;

	public GameServer(string dataFolder)
	{
		later = TimeSpan.Zero;
		OpenData(dataFolder);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Address = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Address + "/");
		RegisterHandlers();
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.Error.WriteLine("game server: " + e); context.Response.StatusCode = 500; }
			finally { context.Response.Close(); }
		}
	}

	/// <summary>One request: its form fields, its session's member, and the cookie to set.</summary>
	public class Call
	{
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public Member Member;
		public string SetCookie;
		public string this[string name] { get { return Form.TryGetValue(name, out string v) ? v : ""; } }
		public int Int(string name) { return int.TryParse(this[name], out int v) ? v : 0; }
	}

	void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		byte[] body;
		lock (gate)
		{
			body = path.Contains("Assetbundle/") ? PatchFile(path.Substring(path.IndexOf("Assetbundle/") + 12)) : Php(context, path);
		}
		if (body == null)
		{
			context.Response.StatusCode = 404;
			return;
		}
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	byte[] PatchFile(string name)
	{
		if (name == "version.html") return Encoding.UTF8.GetBytes(AppVersion + "\n" + PatchVersion + "\n");
		if (name == "PatchList.txt") return Encoding.UTF8.GetBytes(string.Join("\n", PatchList) + "\n");
		// Every file and asset bundle of the patch host is a blank placeholder here.
		return name.StartsWith("download/") ? Encoding.UTF8.GetBytes("placeholder " + name) : null;
	}

	byte[] Php(HttpListenerContext context, string path)
	{
		string name = Path.GetFileNameWithoutExtension(path);
		if (!handlers.TryGetValue(name, out Func<Call, JsonData> handler)) return null;

		Call call = new Call();
		string form = new StreamReader(context.Request.InputStream).ReadToEnd();
		foreach (string pair in form.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0) call.Form[Uri.UnescapeDataString(pair.Substring(0, eq).Replace('+', ' '))] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		string cookie = context.Request.Headers["Cookie"];
		if (cookie != null && cookie.StartsWith("SID=")) sessions.TryGetValue(cookie.Substring(4), out call.Member);

		JsonData answer = Maintenance != null && name != "channel_list" ? Result("-201", "msg", Maintenance) : handler(call);
		if (call.SetCookie != null) context.Response.Headers.Add("Set-Cookie", "SID=" + call.SetCookie + "; path=/");
		Console.Error.WriteLine("game server: " + name + " " + form + " -> " + answer.ToJson());
		if (LoseAnswerTo == name) { LoseAnswerTo = null; return null; }
		return Encoding.UTF8.GetBytes(answer.ToJson());
	}

	void On(string name, Func<Call, JsonData> handler)
	{
		handlers[name] = handler;
	}

	// An answer {"result": result, key: value, ...} with every value as text.
	static JsonData Result(string result, params object[] pairs)
	{
		JsonData data = new JsonData();
		data["result"] = result;
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			data[(string)pairs[i]] = pairs[i + 1] is JsonData j ? j : new JsonData(Convert.ToString(pairs[i + 1]));
		return data;
	}

	static JsonData NewArray()
	{
		JsonData data = new JsonData();
		data.SetJsonType(JsonType.Array);
		return data;
	}

	// The notices as a login answer carries them, each a text, or as the dashboard does, each a {"content": text}.
	static JsonData Notices(List<string> notices, bool withContent)
	{
		if (withContent) return Rows(notices.Select(notice => new Dictionary<string, string> { ["content"] = notice }));
		JsonData list = NewArray();
		foreach (string notice in notices) list.Add(notice);
		return list;
	}

	void RegisterHandlers()
	{
		On("channel_list", call => Result("1", "ch_list", ChannelList()));
		RegisterAccount();
		RegisterHome();
		RegisterHeroes();
		RegisterMail();
		RegisterGacha();
		RegisterBattle();
		RegisterFriends();
		RegisterShop();
		RegisterPvp();
	}

	JsonData ChannelList()
	{
		JsonData list = NewArray();
		foreach (string name in new[] { "Channel 1" }.Concat(Channel))
		{
			JsonData channel = new JsonData();
			channel["idx"] = (list.Count + 1).ToString();
			channel["ch_nm"] = name;
			channel["ch_ip"] = Address;
			channel["patch_ip"] = Address;
			list.Add(channel);
		}
		return list;
	}
}

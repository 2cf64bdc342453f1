// Stand-in for the Unity engine's WWW and WWWForm: real HTTP GET and POST (form fields, request
// headers, response headers, text, bytes, error) and file:// reads, running beside the frame loop;
// a coroutine that yields the WWW resumes once it is done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value ?? "")); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
		public Hashtable headers { get { return new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(60) };
		static int inFlight;
		internal static int InFlight { get { return inFlight; } }

		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		readonly Dictionary<string, string> headersIn = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, new WWWForm().headers) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			System.Threading.Interlocked.Increment(ref inFlight);
			task = Task.Run(() => Fetch(url, postData, headers)).ContinueWith(t =>
			{
				if (t.IsFaulted) failure = t.Exception.GetBaseException().Message;
				System.Threading.Interlocked.Decrement(ref inFlight);
			});
		}

		internal string url { get; }
		public bool isDone { get { return task.IsCompleted; } }
		public byte[] bytes { get { return isDone ? body : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(body).TrimStart('\uFEFF') : ""; } }
		public string error { get { return isDone ? failure : null; } }
		public Dictionary<string, string> responseHeaders { get { return headersIn; } }
		// The bytes of a downloaded bundle stand for its assets, which are blank placeholders here.
		public AssetBundle assetBundle { get { return isDone && failure == null ? new AssetBundle { name = url } : null; } }
		public void Dispose() { }

		async Task Fetch(string url, byte[] postData, Hashtable headers)
		{
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (!File.Exists(path)) { failure = "Couldn't open file " + path; return; }
				body = File.ReadAllBytes(path);
				return;
			}
			if (!url.StartsWith("http://") && !url.StartsWith("https://")) { failure = "unsupported URL " + url; return; }
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				// A Content-Type in the given headers is dropped below and the body is always sent
				// as form-urlencoded, unlike Unity, which sends the Content-Type the headers name.
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (DictionaryEntry h in headers)
					if (h.Key.ToString() != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
			using (HttpResponseMessage response = await client.SendAsync(request))
			{
				foreach (var h in response.Headers.Concat(response.Content.Headers))
					headersIn[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				body = await response.Content.ReadAsByteArrayAsync();
				if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}
	}
}

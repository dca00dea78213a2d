// Stand-in for Unity's UnityEngine.WWW and WWWForm (and the UnityEngine.Networking namespace that src/
// only imports). WWW makes a real HTTP request on the thread pool, sent to the game-server stand-in named
// by the GAME_SERVER_URL setting with the address's path and query kept; with no setting it fails at once
// as with no connection. A file address (file://, jar:file:// or a plain path) is read at once.
// `yield return www` waits until the request is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public WWWForm() { }

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string url;
		readonly Task task;
		byte[] data = new byte[0];
		string err;

		public WWW(string url) : this(url, null) { }

		// With a form, the fields are POSTed as application/x-www-form-urlencoded.
		public WWW(string url, WWWForm form)
		{
			this.url = url ?? "";
			string lower = this.url.ToLowerInvariant();
			if (lower.StartsWith("http://") || lower.StartsWith("https://"))
			{
				string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				Uri uri;
				if (string.IsNullOrEmpty(server))
					err = "Cannot resolve destination host";
				else if (!Uri.TryCreate(this.url, UriKind.Absolute, out uri))
					err = "Malformed URL";
				else
				{
					string target = server.TrimEnd('/') + uri.PathAndQuery;
					task = Task.Run(() => Send(target, form));
					return;
				}
			}
			else
				ReadFile();
			task = Task.CompletedTask;
		}

		async Task Send(string target, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null
					? await client.GetAsync(target)
					: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
				data = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode)
					err = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception)
			{
				err = "Cannot connect to destination host";
			}
		}

		void ReadFile()
		{
			string path = url;
			if (path.StartsWith("jar:file://"))
				path = path.Substring("jar:file://".Length);
			else if (path.StartsWith("file://"))
				path = path.Substring("file://".Length);
			else if (path.Contains("://"))
			{
				err = "Unsupported URL";
				return;
			}
			if (!File.Exists(path) && File.Exists(Uri.UnescapeDataString(path)))
				path = Uri.UnescapeDataString(path);
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				err = "Couldn't open file " + path;
			}
		}

		// Reading a result before the request is done waits for it (so results never depend on timing).
		void Wait() { task.Wait(); }

		public override bool keepWaiting { get { return !task.IsCompleted; } }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { Wait(); return err; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(data); } }

		// A new texture from the PNG data; as in Unity, data that is no image gives an 8x8 placeholder.
		public Texture2D texture
		{
			get
			{
				Wait();
				Texture2D tex = new Texture2D(2, 2);
				bool ok;
				try { ok = data.Length > 0 && ImageConversion.LoadImage(tex, data); }
				catch (Exception) { ok = false; }
				return ok ? tex : new Texture2D(8, 8);
			}
		}

		// A placeholder clip named after the file; nothing is decoded.
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			Wait();
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(url);
			return clip;
		}
	}
}

namespace UnityEngine.Networking
{
	// src/ only imports this namespace; the type only makes it exist.
	internal static class NetworkingNamespace { }
}

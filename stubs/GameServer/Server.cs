// Stands in for the game's web server: a small HTTP program on 127.0.0.1 that keeps what the game sends (in memory) and answers from it.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using BigGustave;

namespace GameServer
{
	public class Server : IDisposable
	{
		class Score
		{
			public int level;
			public string device;
			public float time;
		}

		HttpListener listener;
		readonly object gate = new object();

		// What the game sent.
		readonly List<Score> scores = new List<Score>();
		readonly Dictionary<string, string> names = new Dictionary<string, string>();
		string lastName;
		readonly Dictionary<int, int[]> answers = new Dictionary<int, int[]>();
		readonly List<string> words = new List<string>();

		// What it ships.
		string changelog;
		string[] questions;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port; } }

		// Starts listening on 127.0.0.1:port (0 = a free port).
		public static Server Start(int port)
		{
			Server server = new Server();
			server.changelog = string.Join("\n", ReadData("changelog.txt"));
			server.questions = ReadData("survey.txt").Where(l => l.Length > 0).ToArray();
			for (int tries = 0; ; tries++) {
				int p = port != 0 ? port : FreePort();
				HttpListener l = new HttpListener();
				l.Prefixes.Add("http://127.0.0.1:" + p + "/");
				try {
					l.Start();
				} catch (HttpListenerException) {
					l.Close();
					if (port != 0 || tries >= 10)
						throw;
					continue;
				}
				server.listener = l;
				server.Port = p;
				break;
			}
			Thread thread = new Thread(server.Loop);
			thread.IsBackground = true;
			thread.Start();
			return server;
		}

		public void Stop()
		{
			if (listener != null && listener.IsListening) {
				listener.Stop();
				listener.Close();
			}
		}

		public void Dispose()
		{
			Stop();
		}

		public static void Main(string[] args)
		{
			int port = 5055;
			string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			if (!string.IsNullOrEmpty(setting))
				port = int.Parse(setting);
			Server server = Start(port);
			Console.WriteLine(server.Url);
			Thread.Sleep(Timeout.Infinite);
		}

		static int FreePort()
		{
			TcpListener t = new TcpListener(IPAddress.Loopback, 0);
			t.Start();
			int p = ((IPEndPoint)t.LocalEndpoint).Port;
			t.Stop();
			return p;
		}

		// Lines of a shipped data file, without the # comment lines.
		static string[] ReadData(string file)
		{
			return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file))
				.Where(l => !l.StartsWith("#")).ToArray();
		}

		void Loop()
		{
			while (true) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext();
				} catch (Exception) {
					return;	// stopped
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			try {
				object reply;
				lock (gate) {
					reply = Answer(ctx.Request);
				}
				byte[] body = reply as byte[];
				ctx.Response.ContentType = body != null ? "image/png" : "text/plain; charset=utf-8";
				if (reply == null) {
					ctx.Response.StatusCode = 404;
					reply = "not found";
				}
				if (body == null)
					body = Encoding.UTF8.GetBytes((string)reply);
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			} catch (Exception) {
				ctx.Response.Abort();
			}
		}

		// The reply for a request: a string, PNG bytes, or null for 404.
		object Answer(HttpListenerRequest req)
		{
			NameValueCollection q = req.QueryString;
			string path = req.Url.AbsolutePath;
			switch (path) {
			case "/alphaauth.php":
				return "accessDenied";	// never "accessGranted"
			case "/debug.html":
				return "y";	// Debug_Setting_Buttons opens the debug window when the page contains "y"
			case "/php":
			case "/php/":
				if (q["info"] != null)
					return changelog;
				if (q["rank"] != null)
					return Rank(ToInt(q["ranklevel"]), q["rankid"] ?? "");
				if (q["level"] != null)
					return TopFive(ToInt(q["level"]), q["name_change"], q["device"] ?? "", q["time"]);
				if (q["deleteDevice"] != null) {
					scores.RemoveAll(s => s.device == q["deleteDevice"]);
					names.Remove(q["deleteDevice"]);
					return "deleted";
				}
				return null;
			case "/survey.php":
				if (q["fetch"] != null) {
					// count-#:Q:A1:A2-#:Q:A1:A2...
					StringBuilder sb = new StringBuilder(questions.Length.ToString());
					for (int i = 0; i < questions.Length; i++)
						sb.Append("-").Append(i + 1).Append(":").Append(questions[i]);
					return sb.ToString();
				}
				if (q["question_num"] != null) {
					int num = ToInt(q["question_num"]);
					if (!answers.ContainsKey(num))
						answers[num] = new int[2];
					int choice = ToInt(q["choice_num"]);
					if (choice == 1 || choice == 2)
						answers[num][choice - 1]++;
					return answers[num][0] + ":" + answers[num][1];
				}
				return null;
			case "/encouragement.php":
				if (req.HttpMethod == "POST") {
					string sent = FormField(req, "words");
					if (!string.IsNullOrEmpty(sent))
						words.Add(sent);
					return "ok";
				}
				if (q["gimme"] != null && words.Count > 0)
					return words[words.Count - 1];
				return null;
			case "/image_fetch.php":
				return Images.Glass();
			case "/maruta_image_fetch.php":
				return Images.Maruta(lastName ?? "guest", 538);	// 538 = "US" in CountryCodes
			case "/search":
				// WebToAscii takes the first quoted value of each line holding data-url=.
				StringBuilder page = new StringBuilder("<html><body>\n");
				for (int i = 1; i <= Images.Count; i++)
					page.Append("<div data-url=\"").Append(Url).Append("/images/").Append(i).Append(".png\" class=\"photo\"></div>\n");
				return page.Append("</body></html>\n").ToString();
			}
			if (path.StartsWith("/images/") && path.EndsWith(".png"))
				return Images.Picture(ToInt(path.Substring(8, path.Length - 12)));
			return null;
		}

		// Keeps the name (and a time, if one is sent) and answers the level's top five as
		// time~name~device~level~place fields, lowest time first; always five entries, empty where no score is.
		string TopFive(int level, string name, string device, string time)
		{
			if (!string.IsNullOrEmpty(name)) {
				names[device] = name;
				lastName = name;
			}
			float t;
			if (time != null && float.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out t)) {
				Score old = scores.FirstOrDefault(s => s.level == level && s.device == device);
				if (old == null)
					scores.Add(new Score { level = level, device = device, time = t });
				else if (t < old.time)
					old.time = t;
			}
			List<Score> top = Ranked(level).Take(5).ToList();
			List<string> fields = new List<string>();
			for (int i = 0; i < 5; i++) {
				if (i >= top.Count) {
					fields.AddRange(new string[5]);
					continue;
				}
				string n;
				names.TryGetValue(top[i].device, out n);
				fields.Add(top[i].time.ToString(CultureInfo.InvariantCulture));
				fields.Add(n ?? "");
				fields.Add(top[i].device);
				fields.Add(level.ToString());
				fields.Add((i + 1).ToString());
			}
			return string.Join("~", fields);
		}

		string Rank(int level, string device)
		{
			int i = Ranked(level).FindIndex(s => s.device == device);
			return i < 0 ? "UNRANKED" : (i + 1).ToString();
		}

		List<Score> Ranked(int level)
		{
			return scores.Where(s => s.level == level).OrderBy(s => s.time).ToList();
		}

		static int ToInt(string s)
		{
			int n;
			int.TryParse(s, out n);
			return n;
		}

		// A field of a posted form (url-encoded or multipart).
		static string FormField(HttpListenerRequest req, string field)
		{
			string body;
			using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8))
				body = r.ReadToEnd();
			string type = req.ContentType ?? "";
			if (!type.StartsWith("multipart/"))
				return HttpUtility.ParseQueryString(body)[field];
			string[] parts = body.Split(new[] { "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"') }, StringSplitOptions.None);
			foreach (string part in parts) {
				int head = part.IndexOf("\r\n\r\n");
				if (head > 0 && part.Substring(0, head).Contains("name=\"" + field + "\""))
					return part.Substring(head + 4).TrimEnd('\r', '\n');
			}
			return null;
		}
	}

	// PNG images drawn in code.
	static class Images
	{
		public const int Count = 3;

		// Boss_Glass_Texture copies a 256x256 image into its glass: a diagonal gradient with stripes.
		public static byte[] Glass()
		{
			return Png(256, 256, (x, y) => (x / 16 + y / 16) % 2 == 0
				? new[] { x, 0, y }
				: new[] { 255, x / 2, 0 });
		}

		// Encouraging_Maruta reads the sender's name from row 0 (red = character, from x = 1 up to a green or
		// black pixel) and a country number from column 0 (green = 0, black = 1, bottom up, to a white pixel).
		public static byte[] Maruta(string name, int country)
		{
			string bits = Convert.ToString(country, 2);
			int size = Math.Max(64, Math.Max(name.Length + 2, bits.Length + 1));
			return Png(size, size, (x, y) => {
				if (x == 0)
					return y < bits.Length ? (bits[y] == '1' ? new[] { 0, 0, 0 } : new[] { 0, 255, 0 }) : new[] { 255, 255, 255 };
				if (y == 0)
					return x <= name.Length ? new[] { name[x - 1] & 255, 0, 0 } : new[] { 0, 0, 0 };
				int dx = x - size / 2, dy = y - size / 2;
				return dx * dx + dy * dy < size * size / 9 ? new[] { 240, 200, 160 } : new[] { 40, 40, 80 };
			});
		}

		// The search page's pictures: a circle, a square and stripes (null past Count).
		public static byte[] Picture(int n)
		{
			const int w = 160, h = 120;
			switch (n) {
			case 1:
				return Png(w, h, (x, y) => (x - 80) * (x - 80) + (y - 60) * (y - 60) < 45 * 45 ? new[] { 255, 255, 255 } : new[] { 0, 0, 0 });
			case 2:
				return Png(w, h, (x, y) => x > 40 && x < 120 && y > 20 && y < 100 ? new[] { 200, 30, 30 } : new[] { 230, 230, 230 });
			case 3:
				return Png(w, h, (x, y) => (x + y) / 12 % 2 == 0 ? new[] { 20, 20, 20 } : new[] { 255, 220, 0 });
			}
			return null;
		}

		// y counts up from the bottom row, as Unity's texture pixels do.
		static byte[] Png(int w, int h, Func<int, int, int[]> color)
		{
			PngBuilder png = PngBuilder.Create(w, h, false);
			for (int y = 0; y < h; y++) {
				for (int x = 0; x < w; x++) {
					int[] c = color(x, y);
					png.SetPixel((byte)c[0], (byte)c[1], (byte)c[2], x, h - 1 - y);
				}
			}
			using (MemoryStream s = new MemoryStream()) {
				png.Save(s);
				return s.ToArray();
			}
		}
	}
}

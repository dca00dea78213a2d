// Stand-in for Unity's UnityEngine.PlayerPrefs: typed key/value pairs kept in a file
// (PlayerPrefs.txt under Application.persistentDataPath), written on every change so a later process sees them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Each value keeps its kind: 'i' int, 'f' float, 's' string.
		struct Entry
		{
			public char kind;
			public string value;
		}

		static Dictionary<string, Entry> entries;
		static string loadedFrom;

		/// <summary>
		/// Unity keeps prefs in a platform store (the registry on Windows, a plist on macOS); this
		/// stub always uses this one text file.
		/// </summary>
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		// Drops the in-memory cache, so the file is read again on next use.
		internal static void ResetState()
		{
			entries = null;
			loadedFrom = null;
		}

		static Dictionary<string, Entry> Entries
		{
			get
			{
				string path = FilePath;
				if (entries == null || loadedFrom != path)
				{
					entries = new Dictionary<string, Entry>();
					loadedFrom = path;
					if (File.Exists(path))
					{
						// One line a key: kind, tab, escaped key, tab, escaped value.
						foreach (string line in File.ReadAllLines(path))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3 || parts[0].Length != 1)
								continue;
							entries[Uri.UnescapeDataString(parts[1])] = new Entry { kind = parts[0][0], value = Uri.UnescapeDataString(parts[2]) };
						}
					}
				}
				return entries;
			}
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var pair in Entries)
				sb.Append(pair.Value.kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(Uri.EscapeDataString(pair.Value.value)).Append('\n');
			string path = FilePath;
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, sb.ToString());
			File.Move(tmp, path, true);
		}

		static void Set(string key, char kind, string value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));
			Entries[key] = new Entry { kind = kind, value = value ?? "" };
			// Unity writes prefs to disk only on PlayerPrefs.Save or on quit; this stub rewrites
			// the whole file after every change and has no Save method.
			Write();
		}

		static bool TryGet(string key, char kind, out string value)
		{
			value = null;
			if (key == null || !Entries.TryGetValue(key, out Entry e) || e.kind != kind)
				return false;
			value = e.value;
			return true;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return TryGet(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static string GetString(string key, string defaultValue)
		{
			return TryGet(key, 's', out string v) ? v : defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static bool HasKey(string key)
		{
			return key != null && Entries.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (key != null && Entries.Remove(key))
				Write();
		}

		public static void DeleteAll()
		{
			Entries.Clear();
			Write();
		}
	}
}

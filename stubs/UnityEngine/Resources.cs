// Stand-in for Unity's UnityEngine.Resources and TextAsset: a prefab the host registered, else a file under
// <build output>/Resources (text files become TextAssets, other art a blank placeholder object named after the file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			data = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes)
		{
			data = bytes;
		}

		public string text
		{
			get
			{
				// Like Unity, a UTF-8 byte order mark is not part of the text.
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

		// Loaded assets, so loading a path twice gives the same object (until it is destroyed).
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			path = path.Replace('\\', '/').Trim('/');
			GameObject prefab = EngineHost.Prefab(path);
			if (prefab != null)
				return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir))
				return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*")
				.Where(f => Path.GetExtension(f) != ".meta" && Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
				.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
			return file == null ? null : LoadFile(file, systemTypeInstance);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			string dir = Path.Combine(Root, path);
			var found = new List<T>();
			if (Directory.Exists(dir))
			{
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					if (Path.GetExtension(file) != ".meta" && LoadFile(file, typeof(T)) is T asset)
						found.Add(asset);
				}
			}
			else if (Load(path, typeof(T)) is T single)
				found.Add(single);
			return found.ToArray();
		}

		// Unity's built-in assets (such as the Arial font): a blank placeholder.
		public static Object GetBuiltinResource(Type type, string path)
		{
			string key = "builtin:" + type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object cached) && cached != null)
				return cached;
			Object asset = Create(type, Path.GetFileNameWithoutExtension(path));
			cache[key] = asset;
			return asset;
		}

		static Object LoadFile(string file, Type asked)
		{
			// Assets are cached per file and per asked type, so loading one file as Object and
			// then as Texture2D gives two separate placeholder objects in this stub, unlike Unity,
			// where one asset is one object whatever type it is loaded as.
			string key = file + "|" + asked.FullName;
			if (cache.TryGetValue(key, out Object cached) && cached != null)
				return cached;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset = null;
			if (textExtensions.Contains(ext))
			{
				if (asked.IsAssignableFrom(typeof(TextAsset)))
				{
					asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = name;
				}
			}
			else
			{
				Type byExtension = TypeFor(ext);
				if (byExtension != null && asked.IsAssignableFrom(byExtension))
					asset = Create(byExtension, name);
				else if ((ext == ".png" || ext == ".jpg" || ext == ".jpeg") && asked == typeof(Sprite))
					asset = Create(typeof(Sprite), name);
				else if (byExtension == null && asked != typeof(Object) && !asked.IsAbstract && !typeof(Component).IsAssignableFrom(asked) && asked != typeof(GameObject))
					asset = Create(asked, name);
			}
			if (asset != null)
				cache[key] = asset;
			return asset;
		}

		static Type TypeFor(string ext)
		{
			switch (ext)
			{
				case ".mat": return typeof(Material);
				case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
				case ".ttf": case ".otf": return typeof(Font);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".shader": return typeof(Shader);
				default: return null;
			}
		}

		static Object Create(Type type, string name)
		{
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}

// Stand-in for Unity's UnityEngine.Application and RuntimePlatform: the platform the host sets (a desktop Windows
// player until then), whose paths come from the build output and the UNITY_PERSISTENT_DATA_PATH setting.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		Android = 11
	}

	public static class Application
	{
		// Folder for saved data: the UNITY_PERSISTENT_DATA_PATH setting, else a folder under the temp dir.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "UnityPersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');

		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		// EngineHost.SetPlatform sets it.
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsPlayer;

		public static bool isMobilePlatform => platform == RuntimePlatform.Android;

		public static string version => "1.0";

		public static int targetFrameRate { get; set; } = -1;

		// Records the address instead of opening it.
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
		}
	}
}

// Stand-in for the Unity engine's Application: the data folder, URLs, quitting, reachability and level loading.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string loadedLevelName = "";

		// STUBS_DATA, else a folder under the user's home; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("STUBS_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "motocross-stand-in");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Reachable exactly when STUBS_HOST names the stand-in servers.
		public static NetworkReachability internetReachability
		{
			get
			{
				if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("STUBS_HOST")))
					return NetworkReachability.NotReachable;
				return NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Quit");
			PlayerPrefs.Save();
			Host.Quitting = true;
		}

		// Destroys every scene object not kept by DontDestroyOnLoad, then the host builds the level.
		public static void LoadLevel(string name)
		{
			foreach (GameObject g in Host.Roots)
			{
				if (!g.keep)
					Object.DestroyImmediate(g);
			}
			loadedLevelName = name;
			if (Host.LevelBuilder != null)
				Host.LevelBuilder(name);
		}
	}
}

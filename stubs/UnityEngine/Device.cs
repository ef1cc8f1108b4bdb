// Stand-in for the Unity engine's device queries: SystemInfo, Screen, Resolution and QualitySettings with fixed answers of a phone.
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		// A random id kept in persistentDataPath: one data folder is one device.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "DeviceId.txt");
				if (!File.Exists(path))
					File.WriteAllText(path, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(path).Trim();
			}
		}

		public static int processorCount
		{
			get { return 4; }
		}

		public static int systemMemorySize
		{
			get { return 2048; }
		}

		public static int graphicsMemorySize
		{
			get { return 512; }
		}

		public static bool supportsGyroscope
		{
			get { return true; }
		}
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;
	}

	public static class Screen
	{
		public static int sleepTimeout = -2;

		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static float dpi
		{
			get { return 320f; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution resolution = new Resolution();
				resolution.width = width;
				resolution.height = height;
				resolution.refreshRate = 60;
				return resolution;
			}
		}
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
		}
	}
}

/*
 * All three entry points run the same check. Every Achievement asset under Resources/Achievements
 * that is not yet flagged in PlayerPrefs is tested, and one that passes is flagged, saved and
 * reported once.
 */
using UnityEngine;

namespace Vellatix
{
	public static class Achievements
	{
		public static void CheckAtLevelEnd()
		{
			Check();
		}

		public static void CheckAtMultiplayerLevelEnd()
		{
			Check();
		}

		public static void CheckAtSocial()
		{
			Check();
		}

		private static void Check()
		{
			foreach (Achievement achievement in Resources.LoadAll("Achievements", typeof(Achievement)))
			{
				string key = "Achievement" + achievement.name;
				if (PlayerPrefs.GetInt(key, 0) == 0 && achievement.Check())
				{
					PlayerPrefs.SetInt(key, 1);
					PlayerPrefs.Save();
					GALocal.AchievementEvent(achievement.name);
				}
			}
		}
	}
}

/*
 * Stores on/off options in PlayerPrefs as 1 or 0 under keys such as OptionSound; Accelerometer and
 * LargeButton start off and the rest start on.
 */
using UnityEngine;

public static class UserPrefs
{
	public enum Options
	{
		Music,
		Sound,
		Accelerometer,
		LargeButton,
		TransparentShadow
	}

	public static bool Get(Options option)
	{
		int defaultValue = (option == Options.Accelerometer || option == Options.LargeButton) ? 0 : 1;
		return PlayerPrefs.GetInt("Option" + option, defaultValue) == 1;
	}

	public static void Set(Options option, bool value)
	{
		PlayerPrefs.SetInt("Option" + option, value ? 1 : 0);
		PlayerPrefs.Save();
	}
}

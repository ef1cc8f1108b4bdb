/*
 * Counts as a tablet when the screen is at least 6 inches wide (1200 px at 200 dpi); an unknown
 * dpi of 0 means not a tablet.
 */
using UnityEngine;

public static class AndroidUtils
{
	public static bool IsTablet
	{
		get { return Screen.dpi > 0f && Screen.width / Screen.dpi >= 6f; }
	}
}

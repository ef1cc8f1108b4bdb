/*
 * Plays a one-shot clip at a point, but only when the Sound option is on and a clip is given.
 */
using UnityEngine;

public static class Sfx
{
	public static bool Enabled
	{
		get { return UserPrefs.Get(UserPrefs.Options.Sound); }
	}

	public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
	{
		if (Enabled && clip != null)
		{
			AudioSource.PlayClipAtPoint(clip, position);
		}
	}
}

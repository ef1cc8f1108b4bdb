/*
 * Forwards clips to Sfx, for an array passing the item ArrayUtils.RandomItem returns, so the Sound
 * option still applies.
 */
using UnityEngine;

public static class SfxQueue
{
	public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
	{
		Sfx.PlayClipAtPoint(clip, position);
	}

	public static void PlayClipAtPoint(AudioClip[] clips, Vector3 position)
	{
		Sfx.PlayClipAtPoint(ArrayUtils.RandomItem(clips), position);
	}
}

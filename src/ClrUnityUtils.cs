/*
 * Copies a sequence into a new list, or casts each element lazily; a wrong element throws only
 * when it is reached.
 */
using System.Collections;
using System.Collections.Generic;

public static class ClrUnityUtils
{
	public static List<T> ToList<T>(IEnumerable<T> items)
	{
		return new List<T>(items);
	}

	public static IEnumerable<T> Cast<T>(IEnumerable items)
	{
		foreach (object item in items)
		{
			yield return (T)item;
		}
	}
}

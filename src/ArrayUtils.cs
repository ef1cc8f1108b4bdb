/// <summary>
/// Returns a uniformly random element, since Range excludes its int maximum; a null or empty array
/// gives default(T).
/// </summary>
public static class ArrayUtils
{
	public static T RandomItem<T>(T[] items)
	{
		if (items == null || items.Length == 0)
		{
			return default(T);
		}
		return items[UnityEngine.Random.Range(0, items.Length)];
	}
}

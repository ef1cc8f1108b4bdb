/*
 * Flag helpers for any enum. GetFlagsCount counts the set bits; IsSet needs every bit of flag, so
 * a zero flag always counts as set.
 */
using System;

public static class EnumExtensions
{
	public static int GetFlagsCount(this Enum value)
	{
		long bits = Convert.ToInt64(value);
		int count = 0;
		while (bits != 0)
		{
			// Clears the lowest set bit each pass, so 6 (110) becomes 4 and then 0, counting 2.
			bits &= bits - 1;
			count++;
		}
		return count;
	}

	public static bool IsSet(this Enum value, Enum flag)
	{
		long bits = Convert.ToInt64(flag);
		return (Convert.ToInt64(value) & bits) == bits;
	}
}

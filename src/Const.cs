/*
 * Shortens counts to one optional decimal with invariant digits: 1500 becomes "1.5K" and 2000000
 * becomes "2M"; values below 1000 print unchanged.
 */
using System.Globalization;

public static class Const
{
	public static string ConvertIfTooLarge(int value)
	{
		if (value >= 1000000)
		{
			return (value / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
		}
		if (value >= 1000)
		{
			return (value / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
		}
		return value.ToString();
	}
}

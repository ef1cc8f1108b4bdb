/*
 * Two-letter region of the current culture, or "XX" when the culture name yields no region.
 */
using System;
using System.Globalization;

public static class CountryCode
{
	public static string Get()
	{
		try
		{
			return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName;
		}
		catch (ArgumentException)
		{
			return "XX";
		}
	}
}

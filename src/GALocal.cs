/*
 * Analytics entry points, each writing one formatted debug log line. Two pieces of static state
 * colour the output: lastEvent and the IAP location. ClickEvent writes both into its line, so
 * whatever setIAPLocation stored stays attached to every click until clearIAPLocation empties it.
 * The shop flags are plain public statics and are never read here.
 */
using UnityEngine;

public static class GALocal
{
	public enum Shops
	{
		MainMenu
	}

	public enum Actions
	{
		GetMoreCoins,
		FreeShopLinkClick,
		MoreGamesLinkClick
	}

	/// <summary>
	/// Starts empty and is never assigned here; ClickEvent prints whatever value it holds.
	/// </summary>
	public static string lastEvent = string.Empty;

	public static bool CharacterShopFromMenu;

	public static bool BikeShopFromMenu;

	/// <summary>
	/// Holds the Shops name from setIAPLocation, or empty after clearIAPLocation.
	/// </summary>
	private static string iapLocation = string.Empty;

	public static void setIAPLocation(Shops shop)
	{
		iapLocation = shop.ToString();
		Debug.Log("GA IAP location: " + iapLocation);
	}

	public static void clearIAPLocation()
	{
		iapLocation = string.Empty;
		Debug.Log("GA IAP location cleared");
	}

	public static void ClickEvent(Actions action, string label)
	{
		Debug.Log(string.Format("GA click: {0} {1} (last: {2}, IAP location: {3})", action, label, lastEvent, iapLocation));
	}

	/// <summary>
	/// The one-argument form logs only the name; the two-argument form below adds the label.
	/// </summary>
	public static void FlurryEvent(string name)
	{
		Debug.Log("GA flurry: " + name);
	}

	public static void FlurryEvent(string name, string label)
	{
		Debug.Log(string.Format("GA flurry: {0} {1}", name, label));
	}

	public static void OptionsEvent(string option, bool state)
	{
		Debug.Log(string.Format("GA options: {0} {1}", option, state));
	}

	public static void GameModeClick(string package, string mode)
	{
		Debug.Log(string.Format("GA game mode: {0} {1}", package, mode));
	}

	public static void GameModeSkip(string package, bool isLoading)
	{
		Debug.Log(string.Format("GA game mode skip: {0} loading {1}", package, isLoading));
	}

	public static void GameModeSkipFight(string package)
	{
		Debug.Log("GA game mode skip fight: " + package);
	}

	/// <summary>
	/// Both timers take milliseconds as a long and log the package with the duration.
	/// </summary>
	public static void LoadShadowTimer(string package, long milliseconds)
	{
		Debug.Log(string.Format("GA load shadow: {0} {1} ms", package, milliseconds));
	}

	public static void LoadScoreTimer(string package, long milliseconds)
	{
		Debug.Log(string.Format("GA load scores: {0} {1} ms", package, milliseconds));
	}

	/// <summary>
	/// Logs the ad network and the country given by the caller.
	/// </summary>
	public static void countAds(string network, string country)
	{
		Debug.Log(string.Format("GA ad: {0} {1}", network, country));
	}

	public static void GarredexAdsEvent(string action, string label)
	{
		Debug.Log(string.Format("GA garredex ads: {0} {1}", action, label));
	}

	public static void AchievementEvent(string name)
	{
		Debug.Log("GA achievement: " + name);
	}
}

/*
 * A persistent singleton plus a static facade over PlayerPrefs. Awake keeps the first instance
 * alive across scene loads and counts a launch; any later copy destroys its own object at once.
 * The static properties work without an instance: each reads a PlayerPrefs key with a default, and
 * each write is saved immediately. Booleans are stored as 1 or 0, and changing Moneys also sends
 * "MoneysChanged".
 */
using UnityEngine;

public class GSApp : MonoBehaviour
{
	/// <summary>
	/// Pipe-separated parts returned while no "Character" key exists; GSRiderPart splits the stored
	/// set on '|'.
	/// </summary>
	public const string _defaultCharacterSet = "Helmet1|Jacket1|Gloves1|Pants1|Boots1";

	private static GSApp instance;

	/// <summary>
	/// Created with the class and shared, not stored in PlayerPrefs here.
	/// </summary>
	private static UserProfile userProfile = new UserProfile();

	public static bool isPlayingAgainstShadow;

	private void Awake()
	{
		// The Unity truth test also treats a destroyed instance as absent.
		if (!instance)
		{
			// Turning off GUI layout skips the layout pass for this behaviour's OnGUI.
			useGUILayout = false;
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Only the surviving instance counts, so copies from reloaded scenes never add
			// launches.
			TotalLaunchesSinceUpdate++;
		}
		else
			DestroyImmediate(gameObject);
	}

	public static UserProfile UserProfile
	{
		get { return userProfile; }
	}

	public static int Moneys
	{
		get { return PlayerPrefs.GetInt("Moneys", 0); }
		set
		{
			SetInt("Moneys", value);
			// Sent after the save, so listeners that read Moneys see the new amount.
			Messenger.Invoke("MoneysChanged");
		}
	}

	public static string Character
	{
		get { return PlayerPrefs.GetString("Character", _defaultCharacterSet); }
		set
		{
			PlayerPrefs.SetString("Character", value);
			PlayerPrefs.Save();
		}
	}

	public static string Bike
	{
		get { return PlayerPrefs.GetString("Bike", "Bike1"); }
		set
		{
			PlayerPrefs.SetString("Bike", value);
			PlayerPrefs.Save();
		}
	}

	public static int CalculateScores(float distance, float time, float avgTime)
	{
		// Example: distance 100, time 40, avgTime 45 gives 1000 + 500 = 1500. A time above avgTime
		// adds nothing.
		return Mathf.RoundToInt(distance * 10f + Mathf.Max(0f, avgTime - time) * 100f);
	}

	public static void PlayingTimeIncrease(int seconds)
	{
		// Adds to the stored total rather than replacing it.
		SetInt("PlayingTime", PlayerPrefs.GetInt("PlayingTime", 0) + seconds);
	}

	public static int DuelsWon
	{
		get { return PlayerPrefs.GetInt("DuelsWon", 0); }
		set { SetInt("DuelsWon", value); }
	}

	public static int TotalRaces
	{
		get { return PlayerPrefs.GetInt("TotalRaces", 0); }
		set { SetInt("TotalRaces", value); }
	}

	public static int TotalLaunchesSinceUpdate
	{
		get { return PlayerPrefs.GetInt("TotalLaunchesSinceUpdate", 0); }
		set { SetInt("TotalLaunchesSinceUpdate", value); }
	}

	public static int LaunchesCountWhenUserBuyPurchase
	{
		get { return PlayerPrefs.GetInt("LaunchesCountWhenUserBuyPurchase", 0); }
		set { SetInt("LaunchesCountWhenUserBuyPurchase", value); }
	}

	public static int LaunchesCountWhenUserBuyLevel
	{
		get { return PlayerPrefs.GetInt("LaunchesCountWhenUserBuyLevel", 0); }
		set { SetInt("LaunchesCountWhenUserBuyLevel", value); }
	}

	public static int InappsCount
	{
		get { return PlayerPrefs.GetInt("InappsCount", 0); }
		set { SetInt("InappsCount", value); }
	}

	public static int GmgShowCount
	{
		get { return PlayerPrefs.GetInt("GmgShowCount", 0); }
		set { SetInt("GmgShowCount", value); }
	}

	public static int TotalUpdateShow
	{
		get { return PlayerPrefs.GetInt("TotalUpdateShow", 0); }
		set { SetInt("TotalUpdateShow", value); }
	}

	public static bool IsUserBuyCoins
	{
		get { return GetBool("IsUserBuyCoins"); }
		set { SetBool("IsUserBuyCoins", value); }
	}

	public static bool IsUserBuy100Coins
	{
		get { return GetBool("IsUserBuy100Coins"); }
		set { SetBool("IsUserBuy100Coins", value); }
	}

	public static bool HasDefaultControlChoised
	{
		get { return GetBool("HasDefaultControlChoised"); }
		set { SetBool("HasDefaultControlChoised", value); }
	}

	public static bool HasEverTutorialShow
	{
		get { return GetBool("HasEverTutorialShow"); }
		set { SetBool("HasEverTutorialShow", value); }
	}

	public static bool HasEverLoggedInFb
	{
		get { return GetBool("HasEverLoggedInFb"); }
		set { SetBool("HasEverLoggedInFb", value); }
	}

	public static bool HasEverInvitedFriend
	{
		get { return GetBool("HasEverInvitedFriend"); }
		set { SetBool("HasEverInvitedFriend", value); }
	}

	public static bool HasEverLiked
	{
		get { return GetBool("HasEverLiked"); }
		set { SetBool("HasEverLiked", value); }
	}

	public static bool HasEverLoggedInGameNetwork
	{
		get { return GetBool("HasEverLoggedInGameNetwork"); }
		set { SetBool("HasEverLoggedInGameNetwork", value); }
	}

	public static bool FacebookAutoConnect
	{
		get { return GetBool("FacebookAutoConnect"); }
		set { SetBool("FacebookAutoConnect", value); }
	}

	/// <summary>
	/// Each tip keeps showing until its matching flag is set.
	/// </summary>
	public static bool ShouldFacebookTipAppear
	{
		get { return !HasEverLoggedInFb; }
	}

	public static bool ShouldGameNetworkTipAppear
	{
		get { return !HasEverLoggedInGameNetwork; }
	}

	public static bool ShouldAddMoreCoinsAppear
	{
		get { return !IsUserBuyCoins; }
	}

	public static bool GameClicked(LinkInfo info)
	{
		// Keyed by the link's marketId, so each linked game keeps its own clicked flag.
		return GetBool("GameClicked" + info.marketId);
	}

	public static void ClickGame(LinkInfo info)
	{
		SetBool("GameClicked" + info.marketId, true);
	}

	private static bool GetBool(string key)
	{
		// Any stored value other than 1, and a missing key, reads as false.
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	private static void SetBool(string key, bool value)
	{
		SetInt(key, value ? 1 : 0);
	}

	private static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}
}

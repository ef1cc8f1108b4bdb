/*
 * Holds English texts for fixed keys and picks a language from the UI culture. Get always returns
 * the English text, whatever CurrentLanguage says.
 */
using System.Collections.Generic;
using System.Globalization;

public enum LocalizatorLanguages
{
	EN,
	JP,
	KR
}

/// <summary>
/// Each value needs an entry in texts, or Get throws KeyNotFoundException.
/// </summary>
public enum LocalizatorStrings
{
	BeatYou,
	BuyMoreCoinsRequest,
	ClearData,
	ClearDataSuccess,
	ClearProgressRequest,
	Exit,
	ExitRequest,
	LoadingLevel,
	LoadingNotifications,
	LoadingScores,
	LoadingShadow,
	NoInternet,
	Offline,
	PurchaseFailMessage,
	SellItemRequest,
	ThxForPurchase,
	You,
	YouAre,
	UnlockLevel,
	UnlockLevelRequest
}

public static class Localizator
{
	/// <summary>
	/// BeatYou takes two format arguments and UnlockLevelRequest one; callers fill them in with
	/// string.Format.
	/// </summary>
	private static Dictionary<LocalizatorStrings, string> texts = new Dictionary<LocalizatorStrings, string>
	{
		{ LocalizatorStrings.BeatYou, "{0} beat you on {1}!" },
		{ LocalizatorStrings.BuyMoreCoinsRequest, "Not enough coins. Get more?" },
		{ LocalizatorStrings.ClearData, "Clear data" },
		{ LocalizatorStrings.ClearDataSuccess, "Your progress has been cleared." },
		{ LocalizatorStrings.ClearProgressRequest, "Clear all your progress?" },
		{ LocalizatorStrings.Exit, "Exit" },
		{ LocalizatorStrings.ExitRequest, "Do you really want to quit?" },
		{ LocalizatorStrings.LoadingLevel, "Loading level..." },
		{ LocalizatorStrings.LoadingNotifications, "Loading notifications..." },
		{ LocalizatorStrings.LoadingScores, "Loading scores..." },
		{ LocalizatorStrings.LoadingShadow, "Loading opponent..." },
		{ LocalizatorStrings.NoInternet, "No internet connection." },
		{ LocalizatorStrings.Offline, "Offline" },
		{ LocalizatorStrings.PurchaseFailMessage, "The purchase failed." },
		{ LocalizatorStrings.SellItemRequest, "Sell this item for half its price?" },
		{ LocalizatorStrings.ThxForPurchase, "Thank you for your purchase!" },
		{ LocalizatorStrings.You, "You" },
		{ LocalizatorStrings.YouAre, "You are" },
		{ LocalizatorStrings.UnlockLevel, "Unlock level" },
		{ LocalizatorStrings.UnlockLevelRequest, "Unlock this level for {0} coins?" }
	};

	public static LocalizatorLanguages CurrentLanguage
	{
		get
		{
			// "ja-JP" gives "ja" and so JP; every other language, including the invariant culture,
			// gives EN.
			switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
			{
			case "ja":
				return LocalizatorLanguages.JP;
			case "ko":
				return LocalizatorLanguages.KR;
			default:
				return LocalizatorLanguages.EN;
			}
		}
	}

	public static string Get(LocalizatorStrings key)
	{
		// Looks the key up directly, with no fallback for a missing entry.
		return texts[key];
	}
}

/*
 * Holds the product configuration for the whole game as a singleton loaded from Resources. First
 * access to Instance loads the asset, links every package to its levels and keeps the asset across
 * scene loads. It also offers lookups by package ID or scene name, totals over all levels, and the
 * rule for whether ads are shown based on purchases.
 */
using System;
using UnityEngine;

[Serializable]
public class ProductInfo : ScriptableObject
{
	public const string baseUrl = "http://game-backend.example";

	public const string facebookID = "YOUR_FACEBOOK_APP_ID";

	public const string facebookSecret = "YOUR_FACEBOOK_APP_SECRET";

	public const string facebookNamespace = "trialxtreme_iii";

	public const string facebookPageUrl = "http://m.facebook.com/Quaravo?v=feed";

	/// <summary>
	/// Resources path that Instance loads the asset from.
	/// </summary>
	public const string productInfoPath = "ProductInfo";

	private static ProductInfo instance;

	public string productName;

	public string bundleID;

	public UnityEngine.Object[] defines;

	public PackageInfo[] packages;

	public string mainScene;

	public LinkInfo[] links;

	public GSInappItem[] inappItems;

	public string supportUrl;

	public string appstoreID;

	public AdMobIdsContainer adMobIds;

	public GSInappItem unlockAllPacks;

	public GSInappItem unlockAllPacksSpecialOffer;

	public GSInappItem buyCoinsSpecialOffer;

	public GSInappItem buy1500KCoinsSpecialOffer;

	/// <summary>
	/// Loads the asset only once. The package and level links are made before the instance is first
	/// returned.
	/// </summary>
	public static ProductInfo Instance
	{
		get
		{
			if (ProductInfo.instance == null)
			{
				ProductInfo.instance = (ProductInfo)Resources.Load(productInfoPath, typeof(ProductInfo));
				ProductInfo.instance.initialize();
				UnityEngine.Object.DontDestroyOnLoad(ProductInfo.instance);
			}
			return ProductInfo.instance;
		}
	}

	private void initialize()
	{
		foreach (PackageInfo packageInfo in this.packages)
		{
			packageInfo.Initialize();
		}
	}

	public PackageInfo GetPackage(string packageID)
	{
		// Matching ignores case and surrounding whitespace, so " Desert " finds "desert". An ID
		// with no match throws instead of returning null.
		packageID = packageID.ToLower().Trim();
		foreach (PackageInfo packageInfo in this.packages)
		{
			if (packageInfo.packageID.ToLower().Trim() == packageID)
			{
				return packageInfo;
			}
		}
		throw new UnityException("Package with ID = " + packageID + " not found");
	}

	/// <summary>
	/// Matches scene names exactly and returns the first hit in package order, or null when no
	/// level matches.
	/// </summary>
	public LevelInfo GetLevel(string sceneName)
	{
		foreach (PackageInfo packageInfo in this.packages)
		{
			foreach (LevelInfo levelInfo in packageInfo.levels)
			{
				if (levelInfo.scene == sceneName)
				{
					return levelInfo;
				}
			}
		}
		return null;
	}

	public void Clear()
	{
		foreach (PackageInfo packageInfo in this.packages)
		{
			packageInfo.Clear();
		}
		// Saves once after every package has deleted its keys.
		PlayerPrefs.Save();
	}

	public int CalculateScores()
	{
		int points = 0;
		foreach (PackageInfo packageInfo in this.packages)
		{
			points += packageInfo.CalculateScores();
		}
		return points;
	}

	public int GetHighestScore()
	{
		int highest = 0;
		foreach (PackageInfo packageInfo in this.packages)
		{
			highest = Mathf.Max(highest, packageInfo.GetHighestScore());
		}
		return highest;
	}

	public int LevelCounts
	{
		get
		{
			int count = 0;
			foreach (PackageInfo packageInfo in this.packages)
			{
				count += packageInfo.levels.Length;
			}
			return count;
		}
	}

	/// <summary>
	/// Counts only the levels of packages that the all-packs items can unlock.
	/// </summary>
	public int SpecialOfferLevelCounts
	{
		get
		{
			int count = 0;
			foreach (PackageInfo packageInfo in this.packages)
			{
				if (packageInfo.useAllPacksUnlock)
				{
					count += packageInfo.levels.Length;
				}
			}
			return count;
		}
	}

	public string GetFullVersionUrl()
	{
		return ProductInfo.GetFullVersionUrl(this.bundleID, this.appstoreID);
	}

	public bool IsShowAd
	{
		get
		{
			// Any coin purchase turns ads off.
			if (GSApp.IsUserBuyCoins || GSApp.IsUserBuy100Coins)
			{
				return false;
			}
			PackageInfo[] array = this.packages;
			for (int i = 0; i < array.Length; i++)
			{
				PackageInfo packageInfo = array[i];
				// Owning any paid package also turns ads off. Free packages do not count.
				if (packageInfo.IsBought && !packageInfo.isFree)
				{
					return false;
				}
			}
			// Otherwise ads stay on unless both all-packs items are owned.
			return !this.unlockAllPacks.IsBought || !this.unlockAllPacksSpecialOffer.IsBought;
		}
	}

	public static string GetFullVersionUrl(string marketId, string appstoreID)
	{
		// Only marketId ends up in the result. The second argument is accepted but not used.
		return string.Format("market://details?id={0}", marketId);
	}
}

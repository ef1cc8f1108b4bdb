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

	public static ProductInfo Instance
	{
		get
		{
			if (ProductInfo.instance == null)
			{
				// Loaded once from Resources and kept across scene loads; every package gets its
				// back references here before first use.
				ProductInfo.instance = (ProductInfo)Resources.Load(productInfoPath, typeof(ProductInfo));
				ProductInfo.instance.initialize();
				UnityEngine.Object.DontDestroyOnLoad(ProductInfo.instance);
			}
			return ProductInfo.instance;
		}
	}

	private void initialize()
	{
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			packageInfo.Initialize();
		}
	}

	public PackageInfo GetPackage(string packageID)
	{
		// Matching ignores case and outer spaces; an unknown ID throws rather than returning null.
		packageID = packageID.ToLower().Trim();
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			if (packageInfo.packageID.ToLower().Trim() == packageID)
			{
				return packageInfo;
			}
		}
		throw new UnityException("Package with ID = " + packageID + " not found");
	}

	public LevelInfo GetLevel(string sceneName)
	{
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			LevelInfo[] levels = packageInfo.levels;
			for (int j = 0; j < levels.Length; j++)
			{
				LevelInfo levelInfo = levels[j];
				// Scene names must be unique across packages; the first match wins, and null means
				// not found.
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
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			packageInfo.Clear();
		}
		PlayerPrefs.Save();
	}

	public int CalculateScores()
	{
		int num = 0;
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			num += packageInfo.CalculateScores();
		}
		return num;
	}

	public int GetHighestScore()
	{
		int num = 0;
		PackageInfo[] array = this.packages;
		for (int i = 0; i < array.Length; i++)
		{
			PackageInfo packageInfo = array[i];
			num = Mathf.Max(num, packageInfo.GetHighestScore());
		}
		return num;
	}

	public int LevelCounts
	{
		get
		{
			int num = 0;
			PackageInfo[] array = this.packages;
			for (int i = 0; i < array.Length; i++)
			{
				PackageInfo packageInfo = array[i];
				num += packageInfo.levels.Length;
			}
			return num;
		}
	}

	public int SpecialOfferLevelCounts
	{
		get
		{
			int num = 0;
			PackageInfo[] array = this.packages;
			for (int i = 0; i < array.Length; i++)
			{
				PackageInfo packageInfo = array[i];
				if (packageInfo.useAllPacksUnlock)
				{
					num += packageInfo.levels.Length;
				}
			}
			return num;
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
			// Any coin purchase or a bought paid package turns ads off.
			if (GSApp.IsUserBuyCoins || GSApp.IsUserBuy100Coins)
			{
				return false;
			}
			PackageInfo[] array = this.packages;
			for (int i = 0; i < array.Length; i++)
			{
				PackageInfo packageInfo = array[i];
				if (packageInfo.IsBought && !packageInfo.isFree)
				{
					return false;
				}
			}
			// Ads still show unless both all-packs items are bought.
			return !this.unlockAllPacks.IsBought || !this.unlockAllPacksSpecialOffer.IsBought;
		}
	}

	public static string GetFullVersionUrl(string marketId, string appstoreID)
	{
		return string.Format("market://details?id={0}", marketId);
	}
}

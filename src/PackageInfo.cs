/*
 * Describes a package of levels and its unlock rules. Initialize sets each level's back-reference
 * and must run before levels are used. Ownership comes from the package's own in-app item or, when
 * allowed, from the all-packs items. Progress (PassedLevel) is read from the user profile each
 * time it is accessed. Playability and unlock price combine the free level count, that progress
 * and per-level unlock state.
 */
using Vellatix;
using System;
using UnityEngine;

[Serializable]
public class PackageInfo
{
	public string packageID;

	public string title;

	public string spriteName;

	public Color packageColor;

	public LevelInfo[] levels;

	public int freeLevelsCount;

	public GSInappItem unlock;

	public bool useAllPacksUnlock;

	public bool isFree;

	public bool skipCameraFlight;

	/// <summary>
	/// No caching: every read goes back to the profile.
	/// </summary>
	private UserProfile.PackageResults results
	{
		get
		{
			return GSApp.UserProfile.GetPackage(this.packageID);
		}
	}

	public void Initialize()
	{
		foreach (LevelInfo levelInfo in this.levels)
		{
			levelInfo.package = this;
		}
	}

	public bool IsBought
	{
		get
		{
			// A package with no unlock item is always owned. The all-packs items count only when
			// useAllPacksUnlock is set.
			return this.unlock == null || this.unlock.IsBought || (this.useAllPacksUnlock && (ProductInfo.Instance.unlockAllPacks.IsBought || ProductInfo.Instance.unlockAllPacksSpecialOffer.IsBought));
		}
	}

	public int PassedLevel
	{
		get
		{
			return this.results.PassedLevel;
		}
		set
		{
			this.results.PassedLevel = value;
			// Writes are pushed to the profile right away.
			GSApp.UserProfile.ForcePackageChange();
		}
	}

	public bool IsBoughtLevel(int index)
	{
		// Owned packages allow every index. Otherwise indices 0 to freeLevelsCount-1 are allowed,
		// so with 3 free levels index 2 is allowed and index 3 is not.
		return this.IsBought || index < this.freeLevelsCount;
	}

	public bool CanPlayLevel(int index)
	{
		bool flag = true;
		// Any index up to and including freeLevelsCount is playable. Other indices must be inside
		// the levels array and either already reached through PassedLevel or unlocked
		// individually.
		return index <= this.freeLevelsCount || (index >= 0 && this.levels.Length > index && (this.PassedLevel >= index || this.levels[index].Unlocked == flag));
	}

	public int GetUnlockPrice(LevelInfo level)
	{
		if (level.Unlocked)
		{
			return 0;
		}
		if (this.packageID.Equals("com.quaravo.trialx3.uluru") || this.packageID.Equals("com.quaravo.trialx3.desert"))
		{
			// Price grows with the distance past progress and is clamped at 0. For example, index
			// 5 with PassedLevel 2 costs 3*1000 for these two packages.
			return Mathf.Max(0, level.index - this.PassedLevel) * 1000;
		}
		// For all other packages the same distance is priced at 500, so index 5 with PassedLevel 2
		// costs 1500.
		return Mathf.Max(0, level.index - this.PassedLevel) * 500;
	}

	public void Clear()
	{
		foreach (LevelInfo levelInfo in this.levels)
		{
			levelInfo.Clear();
		}
		// Runs after the levels are cleared, so the progress reset is the last profile write.
		this.PassedLevel = 0;
	}

	public int CalculateScores()
	{
		int points = 0;
		foreach (LevelInfo levelInfo in this.levels)
		{
			points += levelInfo.BestPoints;
		}
		return points;
	}

	public int GetHighestScore()
	{
		int highest = 0;
		foreach (LevelInfo levelInfo in this.levels)
		{
			highest = Mathf.Max(highest, levelInfo.BestPoints);
		}
		return highest;
	}
}

/*
 * Achievement checks, each overriding Check to read game progress. Package completion comes from
 * product data, passed levels from the user profile, and Facebook and duel flags from the app. The
 * place-based checks take a leaderboard place from the caller, where lower is better.
 */
using UnityEngine;
namespace Vellatix
{
	public class ClearCompletePackageAchievement : Achievement 
	{
		public int PackageIndex;
		
		public override bool Check()
		{
			return IsAllLevelsCompleteInPackage();
		}
		
		private bool IsAllLevelsCompleteInPackage()
		{
			// Only the upper bound is checked; an index past the end logs an error and fails
			// rather than throwing.
			if (PackageIndex < ProductInfo.Instance.packages.Length) 
			{
				// Every level must be passed before each one is tested for a clear victory, and
				// one non-clear level fails the achievement.
				if (ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length)
				{
					foreach (LevelInfo levelInfo in ProductInfo.Instance.packages[PackageIndex].levels)
					{
						if (!levelInfo.IsClearVictory)
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}
			else
			{
				Debug.LogError("Achievements. Wrong package index! " + this.name);
				return false;
			}
		}
	}
}

public class CompleteLevelAchievement : Achievement
{
	public int LevelsCount = 1;

	public override bool Check()
	{
		return GetCompleteLevelCount() >= this.LevelsCount;
	}

	private int GetCompleteLevelCount()
	{
		int count = 0;
		// Counts passed entries in the profile's level results; for example, three passed levels
		// meet a LevelsCount of 3.
		foreach (UserProfile.LevelResults item in GSApp.UserProfile.Levels)
		{
			if (item.IsPassed)
			{
				count++;
			}
		}
		return count;
	}
}
namespace Vellatix
{
	public class CompletePackageAchievement : Achievement 
	{
		public int PackageIndex;
		
		public override bool Check()
		{
			return IsAllLevelsCompleteInPackage();
		}
		
		private bool IsAllLevelsCompleteInPackage()
		{
			if (PackageIndex < ProductInfo.Instance.packages.Length)
			{
                // Same comparison as the clear-victory variant, without the per-level check.
                return ProductInfo.Instance.packages[PackageIndex].PassedLevel == ProductInfo.Instance.packages[PackageIndex].levels.Length;
			}
			else
			{
				Debug.LogError("Achievements. Wrong package index! " + this.name);
				return false;
			}
		}
	}
}

public class ConnectToFacebookAchievement : Achievement
{
	public override bool Check()
	{
		return GSApp.HasEverLoggedInFb;
	}
}

public class DuelsWinsAchievement : Achievement
{
	public int DuelsWinCount = 1;

	public override bool Check()
	{
		return GSApp.DuelsWon >= this.DuelsWinCount;
	}
}

public class InviteFacebookFriendAchievement : Achievement
{
	public override bool Check()
	{
		return GSApp.HasEverInvitedFriend;
	}
}

public class ReachTopAnyAchievement : Achievement
{
	public int MinimumTopPlace = 100;

	public override bool Check(int number)
	{
		// Example: with the default limit of 100, place 57 passes and place 101 does not.
		return number <= this.MinimumTopPlace;
	}
}

public class ReachTopInLevelsAchievement : Achievement
{
	public int LevelsCount = 5;

	public int MinimumTopPlace = 100;

	/// <summary>
	/// Persisted through GenerateKey, so two achievements with the same LevelsCount and
	/// MinimumTopPlace share one counter.
	/// </summary>
	private int CompletedLevelsCount
	{
		get
		{
			return PlayerPrefs.GetInt(this.GenerateKey(), 0);
		}
		set
		{
			PlayerPrefs.SetInt(this.GenerateKey(), value);
		}
	}

	private string GenerateKey()
	{
		// With the default settings this yields "A_5_100".
		return string.Format("A_{0}_{1}", LevelsCount, MinimumTopPlace);
	}

	public override bool Check(int number)
	{
		if (number <= this.MinimumTopPlace)
		{
			// Each qualifying call adds one, so the same level reported twice counts twice, and
			// the count keeps growing after the goal is met.
			this.CompletedLevelsCount++;
		}
		return this.CompletedLevelsCount >= this.LevelsCount;
	}
}

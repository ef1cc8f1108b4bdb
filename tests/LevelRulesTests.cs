/*
 * Checks the level and package rules of ProductInfo directly, without the screens. The rules
 * covered are: what Report keeps as best results, which coins and duel wins it adds, and how
 * PassedLevel, unlocking, clearing and buying decide which levels can be played. They also check
 * that results survive a restart.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelRulesTests : GameTest
{
	private static LevelInfo Level(string scene)
	{
		// Returns null for an unknown scene, as the last test checks for Desert1.
		return ProductInfo.Instance.GetLevel(scene);
	}

	[Fact]
	public void FinishedLevelKeepsItsResultsAcrossRestart()
	{
		// Restart reloads everything from storage, so each value in the array, from best time to
		// coins, must have been saved by Report.
		Assert.Equal(2000, Level("Hills2").Report(100f, 25f, GSBonusPositions.First, 30, true));
		Restart();
		LevelInfo level = Level("Hills2");
		Assert.Equal(new object[] { true, 25f, 2000, GSBonusPositions.First, true, true, 2, 30, 0 }, new object[] { level.IsPassed, level.BestTime, level.BestPoints, level.Stars, level.IsClearVictory, level.Unlocked, level.package.PassedLevel, GSApp.Moneys, ProductInfo.Instance.GetPackage("pack.canyon").PassedLevel });
	}

	[Fact]
	public void ReportKeepsTheBestAndCountsDuelsWonOnlyAgainstSlowerOpponents()
	{
		LevelInfo level = Level("Hills1");
		// An opponent time of 20 means the first run, also 20, only ties and doesn't count as a
		// won duel.
		level.OpponentScore = new ScoreInfo { time = 20f };
		level.Report(50f, 20f, GSBonusPositions.First | GSBonusPositions.Second, 5, false);
		Assert.Equal(0, GSApp.DuelsWon);
		// Trace: the slower 40 s run returns 1000 points, but the first run's best time of 20,
		// best points of 1500 and stars First|Second are kept. Its clear flag makes IsClearVictory
		// true, and its 5 coins bring the total to 10. The 19 s run then sets a new best time, all
		// three stars and one won duel, and its unclear flag doesn't reset IsClearVictory.
		Assert.Equal(1000, level.Report(100f, 40f, GSBonusPositions.Second | GSBonusPositions.Third, 5, true));
		Assert.Equal(new object[] { 20f, 1500, GSBonusPositions.First | GSBonusPositions.Second, true, 10, 0 }, new object[] { level.BestTime, level.BestPoints, level.Stars, level.IsClearVictory, GSApp.Moneys, GSApp.DuelsWon });
		level.Report(10f, 19f, GSBonusPositions.First | GSBonusPositions.Second | GSBonusPositions.Third, 0, false);
		Assert.Equal(new object[] { 19f, 1500, (GSBonusPositions)7, true, 1 }, new object[] { level.BestTime, level.BestPoints, level.Stars, level.IsClearVictory, GSApp.DuelsWon });
		// Without an opponent score, even a faster run wins no duel.
		level.OpponentScore = null;
		level.Report(10f, 10f, GSBonusPositions.First, 0, false);
		Assert.Equal(1, GSApp.DuelsWon);
	}

	[Fact]
	public void PassedLevelIsTheFurthestFinishedPerPackage()
	{
		// Finishing Hills1 after Hills3 doesn't lower PassedLevel from 3, and the Canyon finish
		// counts only for its own package.
		Level("Hills3").Report(1f, 50f, GSBonusPositions.First, 0, true);
		Level("Hills1").Report(1f, 50f, GSBonusPositions.First, 0, true);
		Level("Canyon1").Report(1f, 50f, GSBonusPositions.First, 0, true);
		Assert.Equal(3, Level("Hills1").package.PassedLevel);
		Assert.Equal(1, Level("Canyon1").package.PassedLevel);
	}

	[Fact]
	public void UnlockOpensTheLevelAndThoseBeforeItAndMakesItFree()
	{
		PackageInfo hills = ProductInfo.Instance.GetPackage("pack.hills");
		Level("Hills1").Report(1f, 50f, GSBonusPositions.First, 0, true);
		// With Hills1 passed, Hills4 costs 1000 coins to unlock.
		Assert.Equal(1000, Level("Hills4").GetUnlockPrice());
		// Unlocking Hills4 also unlocks Hills1 to Hills3, but not Hills5 or other packages. Its
		// price then drops to 0, while Hills5 costs 1500.
		LevelInfo.Unlock(Level("Hills4"));
		Assert.Equal(new bool[] { true, true, true, true, false }, System.Array.ConvertAll(hills.levels, l => l.Unlocked));
		Assert.False(Level("Canyon1").Unlocked);
		Assert.Equal(new int[] { 0, 1500 }, new int[] { Level("Hills4").GetUnlockPrice(), Level("Hills5").GetUnlockPrice() });
		Assert.True(Level("Hills4").CanPlay);
		Restart();
		Assert.True(Level("Hills2").Unlocked);
	}

	[Fact]
	public void ClearDropsResultsButKeepsUnlockedLevels()
	{
		LevelInfo level = Level("Hills2");
		level.Report(100f, 25f, GSBonusPositions.Third, 30, true);
		// A shadow file is written next to the level data, so the test can check through HasShadow
		// that Clear drops it.
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "Hills2Shadow.txt"), "x");
		Level("Canyon2").Report(100f, 25f, GSBonusPositions.Third, 30, true);
		ProductInfo.Instance.Clear();
		Restart();
		level = Level("Hills2");
		// Unlocked flags survive Clear, and the 60 coins from the two reports stay, while best
		// results, stars, shadow and PassedLevel are reset.
		Assert.Equal(new object[] { false, 0f, 0, (GSBonusPositions)0, false, false, 0, 0, true, true, 60 }, new object[] { level.IsPassed, level.BestTime, level.BestPoints, level.Stars, level.IsClearVictory, level.HasShadow, level.package.PassedLevel, Level("Canyon2").BestPoints, level.Unlocked, Level("Canyon2").Unlocked, GSApp.Moneys });
	}

	[Fact]
	public void PackagesGiveFreeBoughtAndPlayableLevels()
	{
		// The padded, mixed-case id finds the same package, so GetPackage trims and ignores case.
		PackageInfo hills = ProductInfo.Instance.GetPackage(" Pack.Hills ");
		PackageInfo canyon = ProductInfo.Instance.GetPackage("pack.canyon");
		// Level 1 counts as bought and level 2 is playable without a purchase, while level 2 isn't
		// bought and level 3 isn't playable yet.
		Assert.Equal(new bool[] { true, true, false, false }, new bool[] { hills.IsBoughtLevel(1), hills.CanPlayLevel(2), hills.IsBoughtLevel(2), hills.CanPlayLevel(3) });
		hills.PassedLevel = 3;
		// With PassedLevel at 3, levels 3 and 4 are playable, but level 5 stays closed even with
		// Unlocked set, since the package isn't bought.
		Level("Hills5").Unlocked = true;
		Assert.Equal(new bool[] { true, true, false }, new bool[] { hills.CanPlayLevel(3), hills.CanPlayLevel(4), hills.CanPlayLevel(5) });
		Assert.False(canyon.CanPlayLevel(3));
		Assert.True(ProductInfo.Instance.IsShowAd);
		// Buying unlockAllPacks makes every package's levels count as bought and turns ads off,
		// without setting IsBought on a package.
		ProductInfo.Instance.unlockAllPacks.IsBought = true;
		Assert.Equal(new bool[] { true, false, false }, new bool[] { canyon.IsBoughtLevel(3), hills.IsBought, ProductInfo.Instance.IsShowAd });
		Assert.Null(Level("Desert1"));
		// An unknown package id throws a UnityException, whereas an unknown level only gives null.
		Assert.Throws<UnityException>(() => ProductInfo.Instance.GetPackage("pack.desert"));
	}
}

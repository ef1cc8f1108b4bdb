/*
 * Walks through the screens from the splash to a level. Covered are the guest login and menu, the
 * package and level lists with their results and locks, and buying and unlocking levels. Also
 * covered are back buttons, the exit, message and question dialogs, the options toggles, clearing
 * data, and the info and update pages. Tests drive the game with Play commands naming a panel and
 * a button, then check Current, the printed output and the stored state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the menu and the way from it to a level, and the screens around them.
/// </summary>
public class NavigationTests : GameTest
{
	private static LevelInfo Hills(int index)
	{
		// Index 0 is the first level of the hills package.
		return ProductInfo.Instance.GetPackage("pack.hills").levels[index];
	}

	private static bool Active(string path)
	{
		return Program.Find(path).activeSelf;
	}

	private static string Sprite(string path)
	{
		return Panel<UISprite>(path).spriteName;
	}

	private string Menu(params string[] commands)
	{
		// The two-second wait lets the splash pass before the guest button is clicked; the printed
		// text of both Play calls is returned together.
		return Play("wait 2", "click viberConnect Guest") + Play(commands);
	}

	// A button the scene would hold: an object under a panel, its script set up before it wakes.
	[Fact]
	public void SplashWaitsThenShowsViberConnectWithoutStoredToken()
	{
		// The warning is printed between 1 and 2.5 seconds after the start. Without a stored
		// token, the connect panel is shown and nobody is logged in.
		Assert.DoesNotContain("Warning: False", Play("wait 1"));
		Assert.Contains("Warning: False", Play("wait 1.5"));
		Assert.Equal("viberConnect", Current);
		Assert.False(Social.IsLoggedIn);
	}

	[Fact]
	public void GuestGetsTheMenuWithCoinsAndTheLoginButton()
	{
		GSApp.Moneys = 250;
		// The menu prints the coin count when shown, and "show" prints it again after a change,
		// here from 250 to 300.
		Assert.Contains("moneys: 250", Menu());
		Assert.Equal("menu", Current);
		// A guest sees the login button and not the invite button.
		Assert.True(Active("menu/viberLogin"));
		Assert.False(Active("menu/viberInvite"));
		GSApp.Moneys = 300;
		Assert.Contains("moneys: 300", Play("show"));
	}

	[Fact]
	public void PlayListsPackagesAndTheirLevelsWithResultsAndLocks()
	{
		LevelInfo first = Hills(0);
		// One stored result for the first level supplies the values its item must show: stars
		// First and Third, and a clear victory.
		first.Report(100f, 31.5f, GSBonusPositions.First | GSBonusPositions.Third, 0, true);
		string shown = Menu("click menu Play");
		// The grid has one item per package, and the first package shows its locked mark.
		Assert.Equal(ProductInfo.Instance.packages.Length, Program.Find("packages/grid").transform.childCount);
		Assert.Contains("grid/00/title: Hills", shown);
		Assert.Contains("grid/01/title: Canyon", shown);
		Assert.True(Active("packages/grid/00/locked"));
		Play("click packages/grid/00");
		Assert.Equal("levels", Current);
		Assert.Same(ProductInfo.Instance.packages[0], Panel<UILevels>("levels").package);
		Assert.Equal(5, Program.Find("levels/grid").transform.childCount);
		string item = "levels/grid/item(Clone)";
		// Expected: title "1", the time with two decimals, the points with group separators,
		// stars0 to stars2 as on, off, on for First|Third, and the cup for the clear victory.
		// Items after the first add an index in brackets to their path.
		Assert.Equal(new string[] { "1", "31.50", first.BestPoints.ToString("#,##0"), "level_star", "level_star_no", "level_star", "level_cup" },
			new string[] { Panel<UILabel>(item + "/title").text, Panel<UILabel>(item + "/time").text, Panel<UILabel>(item + "/points").text, Sprite(item + "/stars0"), Sprite(item + "/stars1"), Sprite(item + "/stars2"), Sprite(item + "/cup") });
		item += "[1]";
		// The unplayed second level shows dashes and the "no" sprites.
		Assert.Equal(new string[] { "2", "-", "-", "level_star_no", "level_cup_no" },
			new string[] { Panel<UILabel>(item + "/title").text, Panel<UILabel>(item + "/time").text, Panel<UILabel>(item + "/points").text, Sprite(item + "/stars0"), Sprite(item + "/cup") });
		bool[] locked = new bool[5];
		for (int i = 0; i < 5; i++)
			locked[i] = Active("levels/grid/item(Clone)[" + i + "]/locking");
		// The first two levels are open; levels 3 to 5 show their locking mark.
		Assert.Equal(new bool[] { false, false, true, true, true }, locked);
	}

	[Fact]
	public void PlayableLevelOpensItsScoresAndBackReturnsToTheLevels()
	{
		Online();
		// Online, the board ad panel appears after login, so it is closed first. A playable level
		// opens its score panel showing the logged-in user's name.
		string shown = Menu("click garredexADPanel Close", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]");
		Assert.Equal("levelScores", Current);
		Assert.Same(Hills(0), Panel<UILevelScores>("levelScores").level);
		Assert.Contains("userName: Boris", shown);
		Play("click levelScores Back");
		Assert.Equal("levels", Current);
	}

	[Fact]
	public void LevelOfUnboughtPackageStartsItsPurchaseWhichBillingRefuses()
	{
		// Level index 2, the third level, needs the package to be bought. Clicking it starts the
		// package purchase, which billing refuses with a message; Ok goes back to the levels, and
		// nothing is bought.
		string shown = Menu("click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[2]");
		Assert.Contains("Purchase pack.hills", shown);
		Assert.Equal("message", Current);
		Assert.Equal("Purchases is not available on your system", Panel<UIMessage>("message").text.text);
		Play("click message Ok");
		Assert.Equal("levels", Current);
		Assert.False(Hills(2).IsBought);
	}

	[Fact]
	public void BoughtLockedLevelUnlocksForCoinsOnlyOnYesWithEnoughCoins()
	{
		// With the package bought and 2000 coins, level index 3 asks to be unlocked for 1500. No
		// changes nothing, and Yes leaves 500 coins and opens the level. Level index 4 also costs
		// 1500, more than the 500 left, so Yes leads to the coin shop instead, with coins
		// unchanged.
		GSApp.UserProfile.AddPurchase(Hills(0).package.unlock.androidID);
		GSApp.Moneys = 2000;
		Menu("click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[3]");
		Assert.Equal("quest", Current);
		Assert.Equal("Unlock this level for 1500 coins?", Panel<UIQuest>("quest").text.text);
		Play("click quest No");
		Assert.Equal(new object[] { "levels", 2000, false, true }, new object[] { Current, GSApp.Moneys, Hills(3).CanPlay, Active("levels/grid/item(Clone)[3]/locking") });
		Play("click levels/grid/item(Clone)[3]", "click quest Yes");
		Assert.Equal(new object[] { "levels", 500, true, false }, new object[] { Current, GSApp.Moneys, Hills(3).CanPlay, Active("levels/grid/item(Clone)[3]/locking") });
		Play("click levels/grid/item(Clone)[4]", "click quest Yes");
		Assert.Equal(new object[] { "inapp", 500, false }, new object[] { Current, GSApp.Moneys, Hills(4).CanPlay });
		Play("click inapp Back");
		Assert.Equal("levels", Current);
	}

	[Fact]
	public void BackReturnsFromShopLinksUpgradeAndLevels()
	{
		// Pairs of a menu button and the panel it opens. The loop steps by two, opening each panel
		// and checking that its Back returns to the menu.
		string[] opens = { "menu GetMoreCoins", "inapp", "menu GMGOpen", "links", "menu ShowUpgrade", "upgrade" };
		Menu();
		for (int i = 0; i < opens.Length; i += 2)
		{
			Play("click " + opens[i]);
			Assert.Equal(opens[i + 1], Current);
			Play("click " + opens[i + 1] + " Back");
			Assert.Equal("menu", Current);
		}
		// ShowPackages on the root goes back from the second package's levels to the package list.
		Play("click menu Play", "click packages/grid/01", "click / ShowPackages");
		Assert.Equal("packages", Current);
	}

	[Fact]
	public void ExitDialogReturnsOnNoAndQuitsOnYes()
	{
		Menu("click menu ShowExitDialog");
		Assert.Equal("Do you really want to quit?", Panel<UIQuest>("quest").text.text);
		Play("click quest No");
		Assert.Equal("menu", Current);
		// Host.Quitting stays false after No; only Yes prints Quit and sets it.
		Assert.False(Host.Quitting);
		Assert.Contains("Quit", Play("click menu ShowExitDialog", "click quest Yes"));
		Assert.True(Host.Quitting);
	}

	[Fact]
	public void MessageOkReturnsToThePanelBeforeThenRunsItsHandler()
	{
		Hills(0).Report(100f, 31.5f, GSBonusPositions.First, 0, true);
		// Offline, loading world scores shows the no-connection message while the score panel
		// still says it is loading.
		Menu("click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]", "click levelScores LoadWorldScores");
		Assert.Equal("message", Current);
		Assert.Equal("No internet connection.", Panel<UIMessage>("message").text.text);
		Assert.Equal("Loading scores...", Panel<UILabel>("levelScores/progressLabel").text);
		// Ok first returns to levelScores and then runs the message's handler, which clears the
		// progress label and shows the offline rank text.
		Play("click message Ok");
		Assert.Equal("levelScores", Current);
		Assert.Equal("", Panel<UILabel>("levelScores/progressLabel").text);
		Assert.Equal("You are offline", Panel<UILabel>("levelScores/playerRankLabel").text);
	}

	[Fact]
	public void ToggleFlipsItsOptionAndKeepsItAcrossRestart()
	{
		// The first run flips both toggles and restarts. The second run expects the flipped
		// sprites, which shows the options were stored and read back on load; Music starts on and
		// the accelerometer off.
		for (int run = 0; run < 2; run++)
		{
			Menu();
			Play("click / ShowPanel options");
			UIToggleButton[] toggles = new UIToggleButton[] { Panel<UIToggleButton>("options/Music"), Panel<UIToggleButton>("options/Accelerometer") };
			Assert.Equal(new string[] { run == 0 ? "toggleOn" : "toggleOff", run == 0 ? "toggleOff" : "toggleOn" }, new string[] { toggles[0].Sprite.spriteName, toggles[1].Sprite.spriteName });
			if (run == 0)
			{
				Play("click options/Music", "click options/Accelerometer");
				Assert.Equal(new object[] { false, "toggleOff", false, true, "toggleOn", true }, new object[] { toggles[0].State, toggles[0].Sprite.spriteName, UserPrefs.Get(UserPrefs.Options.Music), toggles[1].State, toggles[1].Sprite.spriteName, UserPrefs.Get(UserPrefs.Options.Accelerometer) });
				Restart();
			}
		}
	}

	[Fact]
	public void ClearDataAsksThenClearsProgressAndTheFirstRunFlags()
	{
		LevelInfo level = Hills(2);
		level.Report(100f, 31.5f, GSBonusPositions.Second, 0, true);
		GSApp.HasEverTutorialShow = true;
		GSApp.HasDefaultControlChoised = true;
		// No keeps the third level's best time of 31.5 and the package's PassedLevel of 3.
		Menu("click / ShowPanel options", "click options ClearAllData", "click quest No");
		Assert.Equal(new object[] { "options", 31.5f, 3 }, new object[] { Current, level.BestTime, level.package.PassedLevel });
		// Yes clears the level results and also resets the tutorial and default-control flags,
		// then shows a message whose Ok returns to options.
		Play("click options ClearAllData", "click quest Yes");
		Assert.Equal("Your progress has been cleared.", Panel<UIMessage>("message").text.text);
		Assert.Equal(new object[] { 0f, (GSBonusPositions)0, false, 0, false, false }, new object[] { level.BestTime, level.Stars, level.IsPassed, level.package.PassedLevel, GSApp.HasEverTutorialShow, GSApp.HasDefaultControlChoised });
		Play("click message Ok");
		Assert.Equal("options", Current);
		Assert.Contains("OpenURL " + ProductInfo.Instance.supportUrl, Play("click options Support"));
	}

	[Fact]
	public void InfoAndUpdateButtonsAndUrlOpenTheirPages()
	{
		Menu();
		Assert.Contains("OpenURL " + ProductInfo.Instance.supportUrl, Play("click / ShowPanel info", "click info Support"));
		Assert.Contains("OpenURL http://games.example/", Play("click info/url"));
		// NotNow raises TotalUpdateShow to 1 without setting MADE_UPDATE. UpdateNow opens the
		// store page and sets MADE_UPDATE to 1, leaving the count at 1.
		Play("click / ShowPanel update", "click update NotNow");
		Assert.Equal(new object[] { "menu", 1, 0 }, new object[] { Current, GSApp.TotalUpdateShow, PlayerPrefs.GetInt("MADE_UPDATE") });
		Assert.Contains("OpenURL http://itunes.apple.com/", Play("click / ShowPanel update", "click update UpdateNow"));
		Assert.Equal(new object[] { "menu", 1, 1 }, new object[] { Current, GSApp.TotalUpdateShow, PlayerPrefs.GetInt("MADE_UPDATE") });
	}
}

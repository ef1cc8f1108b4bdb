/*
 * Checks the ad and promotion features through scripted play: the menu banner, the focus-count and
 * level-finish full-screen ads, the country-based rotation of ad networks, the free-games button
 * and links, the board ad panel and its callbacks, the no-video screen, the quality tiers and the
 * menu tips. Each test drives the game with Play commands and asserts on the returned printed
 * text, on Current (the panel shown) and on static flags. The ad classes keep their state in
 * statics, so the constructor clears them before every test, and Dispose restores any culture a
 * test has switched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Prime31;
using UnityEngine;
using Xunit;

public class AdsTests : GameTest, IDisposable
{
	/// <summary>
	/// Captured when the instance is built, before the test body runs, so Dispose can restore
	/// whatever culture the thread had; Culture() changes both values for the whole thread.
	/// </summary>
	private readonly CultureInfo culture = CultureInfo.CurrentCulture;
	private readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

	/// <summary>
	/// xUnit builds a fresh instance for every test, so this runs before each one. The reset fields
	/// are static and would otherwise carry the ad list, the rotation index and the completed-level
	/// count from one test into the next; the two promotion statics are public and are reset
	/// directly.
	/// </summary>
	public AdsTests()
	{
		SetStatic(typeof(FullScreenAds), "AdInfos", null);
		SetStatic(typeof(FullScreenAds), "index", 0);
		SetStatic(typeof(AdMobFENNEREL), "LevelCompleted", 0);
		GMGButtonCheck.shouldShowGMGButton = false;
		GMGLinkCheck.GMG_LINK = string.Empty;
	}

	/// <summary>
	/// Because the class names IDisposable again in its base list, the interface call made after
	/// each test maps to this method rather than to the hidden base one. base.Dispose() stays last
	/// so the base teardown still runs after the cultures are restored.
	/// </summary>
	public new void Dispose()
	{
		CultureInfo.CurrentCulture = culture;
		CultureInfo.CurrentUICulture = uiCulture;
		base.Dispose();
	}

	private static void SetStatic(Type type, string name, object value)
	{
		// GetField returns null when no private static field has this name, so a renamed field
		// fails here with a NullReferenceException instead of silently leaving old state in place.
		type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
	}

	private static void Culture(string name)
	{
		// The same CultureInfo is assigned to both, so formatting and the interface language
		// always agree within a test.
		CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(name);
	}


	/// <summary>
	/// Each pause/resume pair is one return of focus to the app. The printed text of all pairs is
	/// concatenated, so a single Contains can check whether any of them showed an ad.
	/// </summary>
	private string Resume(int times)
	{
		string printed = string.Empty;
		for (int i = 0; i < times; i++)
			printed += Play("pause", "resume");
		return printed;
	}

	[Fact]
	public void BannerShowsWithTheMenuOnlyAndGoesForGoodWithAPurchase()
	{
		// Before the guest login the menu isn't up yet, so no banner may be requested during the
		// splash wait.
		Assert.DoesNotContain("AdMob banner SmartBanner", Play("wait 3"));
		Play("click viberConnect Guest");
		Assert.True(AdMobFENNEREL.haveBanner);
		// The banner follows the menu: opening the invite panel or the login hides it, going back
		// shows it again, and entering a level hides it too.
		Play("click menu ViberInvite");
		Assert.False(AdMobFENNEREL.haveBanner);
		Play("click viberInvite Close");
		Assert.True(AdMobFENNEREL.haveBanner);
		UI.instance.ShowViberLogin();
		Assert.False(AdMobFENNEREL.haveBanner);
		Play("click viberConnect Guest", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]");
		Assert.Equal("game", Current);
		Assert.False(AdMobFENNEREL.haveBanner);
		Restart();
		Play("wait 3", "click viberConnect Guest");
		Assert.True(AdMobFENNEREL.haveBanner);
		// A completed package purchase turns ads off. The banner goes at once and isn't requested
		// again when the message's Ok returns to the menu.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "pack.canyon" });
		Assert.False(AdMobFENNEREL.haveBanner);
		Assert.DoesNotContain("AdMob banner SmartBanner", Play("click message Ok"));
		Assert.Equal("menu", Current);
		Assert.False(AdMobFENNEREL.haveBanner);
	}

	[Fact]
	public void FullScreenAdShowsFromTheFourthCountedResumeButNotOnComingBackFromOne()
	{
		Play("wait 3", "click viberConnect Guest");
		// Trace: the skipped resume and the one made while SkipIAPFocus is set don't count. The
		// next three count 1 to 3 with no ad, and the fourth counted one shows an interstitial,
		// leaving AD_FocusCount at 4. Counts 5 and 6 show nothing, and count 7 shows the next ad.
		AdMobFENNEREL.SkipNextFocusCount = true;
		Assert.DoesNotContain("ShowFullscreen", Resume(1));
		AdMobFENNEREL.SkipIAPFocus = true;
		Assert.DoesNotContain("ShowFullscreen", Resume(1));
		AdMobFENNEREL.SkipIAPFocus = false;
		Assert.DoesNotContain("ShowFullscreen", Resume(3));
		Assert.Contains("StartApp interstitial", Resume(1));
		Assert.Equal(4, PlayerPrefs.GetInt("AD_FocusCount"));
		Assert.DoesNotContain("ShowFullscreen", Resume(2));
		Assert.Contains("ShowFullscreen", Resume(1));
	}

	[Fact]
	public void FullScreenAdShowsAtTheThirdLevelFinishOfAnEarlyLaunch()
	{
		Play("wait 3", "click viberConnect Guest", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]");
		// Two finishes of the first level, each followed by Restart, show nothing; the third
		// finish shows the ad while the finish panel stays current.
		Assert.DoesNotContain("ShowFullscreen", Play("trigger Finish", "click finish Restart", "trigger Finish", "click finish Restart"));
		Assert.Contains("ShowFullscreen", Play("trigger Finish"));
		Assert.Equal("finish", Current);
	}

	[Theory]
	[InlineData(4, false, "147")]
	[InlineData(4, true, "")]
	public void LevelFinishAdsFollowTheLaunchCountWhileAdsAreOn(int launches, bool boughtCoins, string shown)
	{
		// Init runs before the static launch settings are set. Each loop pass appends i when that
		// finish printed ShowFullscreen.
		AdMobFENNEREL.Init();
		GSApp.TotalLaunchesSinceUpdate = launches;
		GSApp.IsUserBuyCoins = boughtCoins;
		string levels = string.Empty;
		for (int i = 1; i <= 9; i++)
		{
			if (Printed(() => AdMobFENNEREL.ShowFullscreenBanner(AdMobFullscreenShowConditions.LevelFinish)).Contains("ShowFullscreen"))
				levels += i;
		}
		Assert.Equal(shown, levels);
	}

	// The next full-screen ad: the stand-in that printed it, then the reported network and country.
	private string Show()
	{
		string printed = Printed(() => FullScreenAds.showFullScreen(FullScreenAds.FOCUS_AD));
		// Group 1 of the first regex is the word before "interstitial", and group 1 of the second
		// is the rest of the GA line. For a printout naming Chartboost and reporting "chartboost
		// RU", the result is "Chartboost chartboost RU".
		return Regex.Match(printed, "(\\w+) interstitial").Groups[1].Value + " " + Regex.Match(printed, "GA ad: (.*)").Groups[1].Value.Trim();
	}

	[Fact]
	public void InterAdListOfThePlayersCountryRotatesWithEachShow()
	{
		Culture("en-US");
		Online();
		Play("wait 1");
		Assert.Equal("US", PlayerPrefs.GetString("CountryCode"));
		// Only the start of the stored server answer is checked: a US row listing applovin, then
		// chartboost.
		Assert.StartsWith("US+applovin+chartboost", PlayerPrefs.GetString("ServerAnswer"));
		string shows = string.Empty;
		for (int i = 0; i < 5; i++)
			shows += Show() + ", ";
		Assert.Equal("AppLovin applovin US, Chartboost chartboost US, StartApp startapp US, AppLovin applovin US, AppLovin applovin US, ", shows);
	}

	[Fact]
	public void ParseRespondTakesTheCountryRowElseTheLastAndAnEmptyPlaceFallsBackToStartApp()
	{
		PlayerPrefs.SetString("CountryCode", "RU");
		// Rows are split on '*' and places on '+', and the first field of a row is its country. RU
		// matches its own row, whose one place gives chartboost on the first show. The second show
		// finds no place at its index and falls back to StartApp, reporting only the country.
		FullScreenAds.ParseRespond("US+applovin*RU+chartboost*ALL+applovin");
		Assert.Equal("Chartboost chartboost RU", Show());
		Assert.Equal("StartApp RU", Show());
		PlayerPrefs.SetString("CountryCode", "DE");
		// DE has no row, so the last (ALL) row is used. The expected applovin is its third place,
		// which matches the rotation index left at 2 by the two RU shows.
		FullScreenAds.ParseRespond("US+chartboost*RU+chartboost*ALL+startapp+startapp+applovin");
		Assert.Equal("AppLovin applovin DE", Show());
	}

	[Fact]
	public void FreeGamesButtonAndLinkFollowThePlayersCountry()
	{
		Culture("ru-RU");
		Online();
		Play("wait 1");
		// Under the ru-RU culture, the country check enables the button and chooses the Russian
		// free-games link.
		Assert.True(GMGButtonCheck.shouldShowGMGButton);
		Play("wait 2", "click viberConnect Guest", "click / ShowPanel menu");
		Assert.True(Program.Find("menu/GMGButton").activeSelf);
		Assert.Equal("http://games.example/free/ru", GMGLinkCheck.GMG_LINK);
		// With no row for the player's country in this response, the link is expected to become x,
		// the value of the last row.
		UnityEngine.Object.FindObjectOfType<GMGLinkCheck>().ParseResponse("US+u*XX+x");
		Assert.Equal("x", GMGLinkCheck.GMG_LINK);
	}

	[Fact]
	public void LinksListEachGameOnceAndTheirButtonHidesWithoutTheSwitch()
	{
		// Opening the links panel twice must not add the games again: the grid keeps three
		// children.
		Assert.Contains("grid/02/title: Farm Days", Play("wait 3", "click viberConnect Guest", "click menu GMGOpen", "click links Back", "click menu GMGOpen"));
		Assert.Equal(3, Program.Find("links/grid").transform.childCount);
		Assert.Contains("MoreGamesLinkClick Block Puzzle", Play("click links/grid/00", "click links Back"));
		// shouldShowGMGButton was reset to false in the constructor, so the menu button stays
		// hidden although the links panel itself works.
		Assert.False(Program.Find("menu/GMGButton").activeSelf);
	}

	[Fact]
	public void GarredexAdShowsTheCountrysBoardOfTheFreeOrFullListAndItsClickOpensIt()
	{
		Culture("en-US");
		Online();
		Play("wait 3", "click viberConnect Guest");
		// Online under en-US, the board ad panel comes up straight after login instead of the
		// menu; its click opens the country's free board link and goes on to the menu.
		Assert.Equal("garredexADPanel", Current);
		Assert.Contains("OpenURL http://boards.example/free/us", Play("click garredexADPanel"));
		Assert.Equal("menu", Current);
		// After a coin purchase, the next launch sets the panel to the full list's board for the
		// same country.
		GSApp.IsUserBuyCoins = true;
		Restart();
		Play("wait 3", "click viberConnect Guest");
		Assert.Equal("http://boards.example/full/us", UI.instance.garredexADPanel.link);
	}

	[Fact]
	public void GarredexAdOfTheThirdLocationIsOnlyInitialised()
	{
		Culture("fr-FR");
		Online();
		// The location counter is stored under the prefix followed by the base link. Set to 3, the
		// panel is only initialised with the base link, and the menu shows directly.
		PlayerPrefs.SetInt("ADS_LOCATIONhttp://boards.example/free", 3);
		Play("wait 3", "click viberConnect Guest");
		Assert.Equal("menu", Current);
		Assert.Equal("http://boards.example/free", UI.instance.garredexADPanel.link);
	}

	[Fact]
	public void GarredexCallbacksReportAndFallBackToAFullScreenAd()
	{
		Play("wait 3", "click viberConnect Guest");
		GarredexAdsManager manager = UnityEngine.Object.FindObjectOfType<GarredexAdsManager>();
		// Each callback is sent by name through SendMessage with the same argument. Only the first
		// two fall back to a full-screen interstitial, and all five print a garredex report.
		foreach (string callback in new string[] { "AdAlreadyInstalled", "ShowDefaultAd", "Log", "ShowAd", "AdFailToLoad" })
		{
			string printed = Printed(() => manager.SendMessage(callback, "m"));
			Assert.Equal(callback == "AdAlreadyInstalled" || callback == "ShowDefaultAd", printed.Contains("StartApp interstitial"));
			Assert.Contains("GA garredex ads: ", printed);
		}
	}

	[Fact]
	public void VideoButtonWithNoVideoReadyShowsTheNoVideoScreenWhoseOkGoesBack()
	{
		// No video is ready in this run, so ShowVideo opens noVideo.
		Play("wait 3", "click viberConnect Guest", "click menu ShowVideo");
		Assert.Equal("noVideo", Current);
		Play("click noVideo OK");
		Assert.Equal("menu", Current);
	}

	[Fact]
	public void QualityStartsNormalOnThePhoneAndCyclesWithItsReplacements()
	{
		// Play() with no commands just starts the game; the quality level starts at Normal on the
		// phone.
		Play();
		Quality quality = Quality.Instance;
		Assert.Equal(QualityLevels.Normal, Quality.Level);
		Assert.Same(quality.NormalAdditionQualitySettings.FontRef, quality.FontInstance.replacement);
		// ChangeQuality returns the new level's name and points the font, UI atlas and game atlas
		// replacements at that level's settings. The order is Normal, Good, Bad, then back to
		// Normal.
		Assert.Equal("Good", quality.ChangeQuality());
		Assert.Same(quality.GoodAdditionQualitySettings.UIAtlasRef, quality.UIAtlasInstance.replacement);
		Assert.Equal("Bad", quality.ChangeQuality());
		Assert.Same(quality.BadAdditionQualitySettings.GameAtlasRef, quality.GameAtlasInstance.replacement);
		Assert.Equal("Normal", quality.ChangeQuality());
		Assert.Same(quality.NormalAdditionQualitySettings.FontRef, quality.FontInstance.replacement);
	}

	[Fact]
	public void JapaneseAndKoreanKeepTheirFontsAtEveryTier()
	{
		Culture("ja-JP");
		Play();
		// For Japanese and Korean, the font replacement stays the language font whatever the tier,
		// including after a tier change under the Korean culture.
		Assert.Same(Quality.Instance.JapanesFont, Quality.Instance.FontInstance.replacement);
		Culture("ko-KR");
		Quality.Instance.ChangeQuality();
		Assert.Same(Quality.Instance.KoreanFont, Quality.Instance.FontInstance.replacement);
	}

	private UISprite Tip(UIThreeSec.ShowCondition condition)
	{
		// Tips are found under menu by the condition's enum name, and glow holds the sprite that
		// fades.
		return (UISprite)Panel<UIThreeSec>("menu/" + condition).glow;
	}

	[Fact]
	public void MenuTipGlowsWhileItsConditionHoldsAndEndsAtItsRestingAlpha()
	{
		// Buying coins changes which tips apply. After the glow has run, both tips rest at 0.6
		// alpha, and only the facebook tip has a Rotation added.
		GSApp.IsUserBuyCoins = true;
		Play("wait 3", "click viberConnect Guest");
		UISprite facebook = Tip(UIThreeSec.ShowCondition.facebookTip);
		UISprite money = Tip(UIThreeSec.ShowCondition.moneyTip);
		Play("wait 1.3");
		Assert.True(facebook.alpha > 0.7f);
		Play("wait 9");
		Assert.Equal(0.6f, facebook.alpha, 3);
		Assert.NotNull(facebook.GetComponent<Rotation>());
		Assert.Null(money.GetComponent<Rotation>());
		Assert.Equal(0.6f, money.alpha, 3);
	}
}

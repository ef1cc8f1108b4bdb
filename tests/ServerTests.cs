/*
 * Drives the game through scripted UI commands against the online stubs to check the level scores
 * panel, the race modes, notifications, ad boards and the server-routed Facebook graph call. Most
 * tests reach the scores panel through ToHills1, then assert on the text log that Play returns or
 * on the live panels. Private reads, writes or calls non-public members by reflection. ResetAds
 * uses it to clear static ad state, which otherwise carries over between tests in the same
 * process.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServerTests : GameTest
{
	/// <summary>
	/// Script steps shared by the tests; each string is passed to Play as one command.
	/// </summary>
	private const string Menu = "click garredexADPanel Close";
	private const string Hills1 = "click levels/grid/item(Clone)[0]";
	private const string Ride = "trigger Finish";

	private static UILevelScores Scores
	{
		get { return Panel<UILevelScores>("levelScores"); }
	}

	private static LevelInfo Level
	{
		get { return ProductInfo.Instance.GetLevel("Hills1"); }
	}

	/// <summary>
	/// The login word is appended to the viberConnect click, so "Guest" enters without Viber and
	/// "Connect" goes through it. The returned log holds what the scores panel showed when it
	/// opened.
	/// </summary>
	private string ToHills1(string login)
	{
		return Play("wait 3", "click viberConnect " + login, Menu, "click menu Play", "click packages/grid/00", Hills1);
	}

	/// <summary>
	/// Looks name up as a field first and, only when no field matches, as a method whose parameter
	/// types equal the runtime types of args. On the field path a first argument is written before
	/// the value is read back, so one call can both set and return. Target is null for static
	/// members. Type.GetTypeArray rejects null elements, so a null argument works only on the field
	/// path.
	/// </summary>
	private static object Private(Type type, string name, object target, params object[] args)
	{
		const BindingFlags all = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
		FieldInfo field = type.GetField(name, all);
		if (field == null)
			return type.GetMethod(name, all, null, Type.GetTypeArray(args), null).Invoke(target, args);
		if (args.Length > 0)
			field.SetValue(target, args[0]);
		return field.GetValue(target);
	}

	/// <summary>
	/// GSAd keeps the ids, the boards waiting for them and the country for the whole process.
	/// </summary>
	private static void ResetAds()
	{
		// The args array is built explicitly so that it holds one null element; passing null alone
		// would make params treat it as the whole array.
		Private(typeof(GSAd), "ids", null, new object[] { null });
		Private(typeof(GSAd), "renderers", null, new object[] { null });
		Private(typeof(GSAd), "countryCode", null, string.Empty);
	}

	[Fact]
	public void ScoresOpenNearThePlayerAndTheWorldTabShowsRankedRows()
	{
		Online();
		Directory.CreateDirectory(data);
		// A fixed device id makes the guest's generated name predictable: the assertion expects
		// "Rider" followed by the id's first four characters.
		File.WriteAllText(Path.Combine(data, "DeviceId.txt"), "5c2e8b71d09a4f36a1b2c3d4e5f60718");
		string near = ToHills1("Guest");
		Assert.Contains("grid/002/userName: Rider 5c2e", near);
		Assert.Contains("playerRankLabel: You are #3", near);
		// The player's rank must stay the same when switching from the near view to the world tab.
		string world = Play("click levelScores LoadWorldScores");
		Assert.Contains("OnLoadScoresComplete", world);
		Assert.Contains("grid/000/position: 1.", world);
		Assert.Contains("grid/000/time: 0:25.30", world);
		Assert.Contains("grid/004/userName: Chen", world);
		Assert.Contains("playerRankLabel: You are #3", world);

		// UpdatePlayerRank is called directly to check its formatting: 1234 is shown with a group
		// separator, and a negative position clears the label instead of showing a rank.
		LevelScoreContainer container = new LevelScoreContainer();
		container.Position = 1234;
		Private(typeof(UILevelScores), "UpdatePlayerRank", Scores, container);
		Assert.Equal("You are #1,234", Scores.playerRankLabel.text);
		container.Position = -1;
		Private(typeof(UILevelScores), "UpdatePlayerRank", Scores, container);
		Assert.Equal(string.Empty, Scores.playerRankLabel.text);
	}

	[Fact]
	public void ANewBestRanksTheGuestAndAFasterOneMovesItUp()
	{
		Online();
		// A fresh guest has no time on the level yet, so no rank is shown.
		Assert.DoesNotContain("You are #", ToHills1("Guest"));
		// The 30 second wait makes the first ride slow, so it ranks fifth. The second ride has no
		// wait, is faster, and moves the guest to first.
		Assert.Contains("playerRankLabel: You are #5", Play("click levelScores Alone", "wait 30", Ride, "click finish Back", Hills1));
		Assert.Contains("playerRankLabel: You are #1", Play("click levelScores Alone", Ride, "click finish Back", Hills1));
	}

	[Fact]
	public void FriendsTabShowsTheInviteAndFriendsAndDropsASecondLoad()
	{
		Online();
		// The stub hands this token to the Viber app, so Connect logs in as an account with
		// friends.
		Environment.SetEnvironmentVariable("STUBS_VIBER_TOKEN", "viber-token-anna");
		ToHills1("Connect");
		// The friends load is sent as a message and the world tab is clicked at once. The asserted
		// rows are the friends list, so the load started second is dropped while the first is
		// still pending.
		Program.Find("levelScores").SendMessage("LoadFriendsScores");
		string shown = Play("click levelScores LoadWorldScores");
		Assert.Contains("grid/001/userName: Boris", shown);
		Assert.Contains("grid/002/userName: Anna", shown);
		Assert.Contains("playerRankLabel: You are #4", shown);
		Assert.DoesNotContain("Dario", shown);
	}

	[Fact]
	public void OfflineScoresRaceAloneThenShowOfflineAndWarnOnTabs()
	{
		// Online is never called here, so the stubs cannot be reached and entering the level
		// starts a solo race with no opponent.
		ToHills1("Guest");
		Assert.Equal("game", Current);
		Assert.Null(Level.OpponentScore);
		Play(Ride, "click finish Back", Hills1);
		// After the offline ride, the scores panel has an empty grid and the offline label in
		// place of a rank.
		Assert.Equal(new object[] { "levelScores", 0, "You are offline" }, new object[] { Current, Scores.grid.transform.childCount, Scores.playerRankLabel.text });
		Assert.Contains("text: No internet connection.", Play("click levelScores LoadWorldScores"));
		Play("click message Ok");
		Assert.Equal(new object[] { "levelScores", "You are offline" }, new object[] { Current, Scores.playerRankLabel.text });
	}

	[Fact]
	public void EachRaceModeLoadsTheLevelWithItsOpponent()
	{
		Online();
		ToHills1("Guest");
		Play("click levelScores Alone");
		Assert.Equal("game", Current);
		Assert.Null(Level.OpponentScore);

		// Skip races against the player's own saved run. Its opponent has no user id, the contents
		// of Hills1Shadow.txt as its shadow, and the current bike and character.
		Play(Ride, "click finish Back", Hills1, "click levelScores Skip");
		ScoreInfo own = Level.OpponentScore;
		Assert.Equal(new object[] { null, File.ReadAllText(Path.Combine(data, "Hills1Shadow.txt")), "Bike1", GSApp.Character }, new object[] { own.userId, own.shadow, own.bike, own.character });

		Play(Ride, "click finish Back", Hills1, "click levelScores Random");
		Assert.NotEmpty(Level.OpponentScore.shadow);
		Assert.NotNull(Level.OpponentScore.userId);

		// Fight on a grid row loads the level against that row's user, with the shadow fetched
		// from the server.
		Play(Ride, "click finish Back", Hills1, "click levelScores/grid/001 Fight");
		Assert.Equal(new object[] { "game", "Hills1", "Boris" }, new object[] { Current, Application.loadedLevelName, Level.OpponentScore.userName });
		Assert.StartsWith("0,0,1,0,0;10,118.6", Level.OpponentScore.shadow);
	}

	[Fact]
	public void MenuCountsFetchedNotificationsThatAreConfirmedAndKeptNewestFirst()
	{
		// NewCount is static and can keep a value from earlier tests, so it is zeroed before the
		// menu fetches.
		Private(typeof(NotificationController), "newCount", null, 0);
		Online();
		string menu = Play("wait 3", "click viberConnect Guest", Menu, "wait 2");
		Assert.Contains("NotificationsCount: 2", menu);
		Assert.True(Panel<UIMenu>("menu").NotificationButton.gameObject.activeSelf);

		Play("click menu Play", "click packages Back", "wait 2");
		Assert.Equal(new int[] { 2, 1 }, NotificationController.Notifications.ConvertAll(n => n.id).ToArray());
		Assert.Equal(2, NotificationController.NewCount);

		// After a restart the list is read back from PlayerPrefs, where records are joined with
		// '|'.
		Restart();
		Assert.Equal(new int[] { 2, 1 }, Array.ConvertAll(PlayerPrefs.GetString("Notifications").Split('|'), r => Notification.Deserialize(r).id));
	}

	[Fact]
	public void NotificationsKeepTheNewestTwenty()
	{
		// Seeds 19 local notifications, ids 100 to 118. The server adds ids 1 and 2, making 21, so
		// keeping twenty newest by id gives 118 down to 100 and then 2, and drops 1.
		for (int id = 100; id < 119; id++)
		{
			Hashtable hash = new Hashtable();
			hash["id"] = id;
			hash["level_id"] = "Hills1";
			hash["text"] = "Hills | Canyon";
			NotificationController.Notifications.Add(new Notification((JsonNode)hash));
		}
		Online();
		Play("wait 3", "click viberConnect Guest", Menu, "wait 2");
		Assert.Equal(20, NotificationController.Notifications.Count);
		Assert.Equal(new int[] { 118, 2 }, new int[] { NotificationController.Notifications[0].id, NotificationController.Notifications[19].id });
		Assert.Equal(20, PlayerPrefs.GetString("Notifications").Split('|').Length);
		// The text itself holds " | ", yet it round-trips intact, so the stored form must keep the
		// separator inside a record from splitting it.
		Assert.Equal("Hills | Canyon", Notification.Deserialize(PlayerPrefs.GetString("Notifications").Split('|')[0]).text);
	}

	[Fact]
	public void NotificationsScreenListsMarksReadRemovesForGoodAndFights()
	{
		Online();
		string shown = Play("wait 3", "click viberConnect Guest", Menu, "wait 2", "click menu ShowNotifications");
		Assert.Contains("Text: Chen beat you on Hills#2!", shown);
		Assert.Contains("Text: Boris beat you on Hills#1!", shown);
		Assert.Equal(0, NotificationController.NewCount);
		Assert.False(NotificationController.Notifications[0].isNew);

		// Remove takes out the first row. Fight on the row left behind then loads its level
		// against that notification's sender.
		Play("click notifications/Grid/ViewSource(Clone) Remove", "click notifications/Grid/ViewSource(Clone) Fight");
		Assert.Equal(new object[] { "game", "Hills1", "Boris" }, new object[] { Current, Application.loadedLevelName, Level.OpponentScore.userName });
		Assert.NotEmpty(Level.OpponentScore.shadow);

		Restart();
		// The kept notification is stored already read, and the fetch after the restart does not
		// bring the removed one back.
		Assert.False(Notification.Deserialize(PlayerPrefs.GetString("Notifications")).isNew);
		Play("wait 3", "click viberConnect Guest", Menu, "wait 2", "click menu ShowNotifications");
		Assert.False(Panel<UINotifications>("notifications").Empty.activeSelf);
		Play("click notifications/Grid/ViewSource(Clone) Remove");
		Assert.True(Panel<UINotifications>("notifications").Empty.activeSelf);
		Assert.Equal(string.Empty, PlayerPrefs.GetString("Notifications"));
	}

	[Fact]
	public void AdBoardsShowTheCountrysImagesFetchedOnceADayAndCached()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The culture is changed only for this test and restored in finally, so later tests keep
		// theirs.
		CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
		try
		{
			Online();
			ResetAds();
			ToHills1("Guest");
			Play("click levelScores Alone", "wait 0.1");
			Assert.Equal(4, GameObject.Find("AdBoard").GetComponent<Renderer>().material.mainTexture.width);
			// The ids and the day of year are saved, so another start on the same day skips the
			// fetch.
			Assert.Equal(new object[] { "401", DateTime.Now.DayOfYear }, new object[] { PlayerPrefs.GetString("ads_ids"), PlayerPrefs.GetInt("ads_updated_at") });
			Assert.True(File.Exists(Path.Combine(data, "ads/401.png")));

			Restart();
			// With the stub host cleared, the 4-pixel image can only come from the cached file
			// under ads.
			Environment.SetEnvironmentVariable("STUBS_HOST", null);
			ResetAds();
			ToHills1("Guest");
			Play("wait 0.1");
			Assert.Equal(4, GameObject.Find("AdBoard").GetComponent<Renderer>().material.mainTexture.width);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void FacebookGetAsksTheGraphThroughTheServer()
	{
		Online();
		JsonNode reply = null;
		NameValueCollection args = new NameValueCollection();
		args.Add("fields", "installed");
		args.Add("access_token", "facebook-token-kate");
		Facebook.FacebookGet("100000000000101/friends", args, node => reply = node);
		// The reply arrives through the callback, so one frame is run before it is read.
		Host.Frame();
		Assert.Equal(new object[] { "100000000000102", true, false }, new object[] { reply.GetList("data")[0].GetString("id"), reply.GetList("data")[0].GetBool("installed"), reply.GetList("data")[1].GetBool("installed") });
	}
}

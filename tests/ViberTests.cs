/*
 * Checks Viber login across the splash, the connect panel, the menu and options, plus friends
 * scores, the invite screen, avatars and the Facebook menu rewards. Device turns the stubs on,
 * sets the token the stub Viber app returns, and can store a token under em_viber_token as if left
 * by an earlier session. Rows and Shown read what the screens currently show. Social and Viber
 * keep static state between tests, so one test resets it by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ViberTests : GameTest
{
	private const string Connect = "click viberConnect Connect";
	private const string CloseAd = "click garredexADPanel Close";
	/// <summary>
	/// Three commands joined with '|'; tests split them before passing them to Play.
	/// </summary>
	private const string Levels = "click menu Play|click packages/grid/00|click levels/grid/item(Clone)[0]";

	/// <summary>
	/// A null account unsets the variable, so the stub app has no token to return. The stored token
	/// is saved before the splash reads it.
	/// </summary>
	private void Device(string account, string stored)
	{
		Online();
		Environment.SetEnvironmentVariable("STUBS_VIBER_TOKEN", account);
		if (stored != null)
		{
			PlayerPrefs.SetString("em_viber_token", stored);
			PlayerPrefs.Save();
		}
	}

	private static bool Shown(string path)
	{
		return Program.Find(path).activeSelf;
	}

	private static string Message
	{
		get { return Panel<UIMessage>("message").text.text; }
	}

	/// <summary>
	/// Inactive rows are skipped, so the result lists only the rows the screen shows.
	/// </summary>
	private static string Rows(string grid)
	{
		List<string> names = new List<string>();
		foreach (Transform row in Program.Find(grid).transform)
		{
			if (row.gameObject.activeSelf)
				names.Add(row.name);
		}
		return string.Join(",", names.ToArray());
	}

	private static bool Avatar(string row)
	{
		return Panel<UILevelScoreView>("levelScores/grid/" + row).avatar.mainTexture != null;
	}

	[Fact]
	public void SplashLogsInWithAStoredTokenTheServerAccepts()
	{
		Device(null, "viber-token-anna");
		string shown = Play("wait 3", CloseAd);
		Assert.Equal("menu", Current);
		Assert.Equal("Anna", Social.UserInfo.Name);
		Assert.True(Viber.IsFriendLoaded);
		Assert.Equal(4, Viber.Friends.Count);
		// Logging in from the stored token also loads friends and starts the heartbeat.
		Assert.Contains("Viber hearthbeat fired", shown);
	}

	[Fact]
	public void SplashClearsATokenTheServerRejects()
	{
		Device(null, "old-token");
		Play("wait 3");
		Assert.Equal("viberConnect", Current);
		// A token the server rejects is removed, and the game stays on the connect panel.
		Assert.False(PlayerPrefs.HasKey("em_viber_token"));
		Assert.False(Social.IsLoggedIn);
	}

	[Fact]
	public void SplashKeepsTheStoredTokenWhenTheServerCannotBeReached()
	{
		// Online is not called here, so the server cannot be reached; the token is kept and the
		// menu offers login again.
		PlayerPrefs.SetString("em_viber_token", "viber-token-anna");
		Play("wait 3");
		Assert.Equal("menu", Current);
		Assert.True(PlayerPrefs.HasKey("em_viber_token"));
		Assert.True(Shown("menu/viberLogin"));
	}

	[Fact]
	public void ConnectShowsTheMissingAppThenALoginFailure()
	{
		Online();
		Play("wait 3", Connect);
		Assert.Equal("viberConnect", Current);
		Assert.True(Shown("viberConnect/missingMessage"));
		ViberEvents.RaiseLoginFail();
		Assert.True(Shown("viberConnect/errorMessage"));
		Assert.False(Shown("viberConnect/missingMessage"));
	}

	[Fact]
	public void ConnectWithTheViberAppLogsInAndStoresTheToken()
	{
		Device("viber-token-anna", null);
		Play("wait 3", Connect, CloseAd);
		Assert.Equal("menu", Current);
		Assert.Equal("viber-token-anna", PlayerPrefs.GetString("em_viber_token"));
		// The user id is the Viber id with a "V:" prefix.
		Assert.Equal("V:10001001", Social.UserInfo.Id);
	}

	[Fact]
	public void ServerRejectingTheViberAppsTokenLogsOut()
	{
		Device("unknown-token", null);
		Play("wait 3", Connect, CloseAd);
		Assert.False(PlayerPrefs.HasKey("em_viber_token"));
		Assert.True(Shown("menu/viberLogin"));
	}

	[Theory]
	[InlineData(null)]
	[InlineData("http://127.0.0.1:1")]
	public void MenuLoginWithoutConnectionSaysThereIsNoInternet(string host)
	{
		Environment.SetEnvironmentVariable("STUBS_HOST", host);
		Environment.SetEnvironmentVariable("STUBS_VIBER_TOKEN", "viber-token-anna");
		Play("wait 3", "click viberConnect Guest", "click menu ViberLogin", "wait 3.5");
		Assert.Equal("message", Current);
		Assert.Equal("No internet connection.", Message);
		Assert.False(Social.IsLoggedIn);
	}

	[Fact]
	public void MenuShowsLoginOrInviteByLoginState()
	{
		Device("viber-token-anna", null);
		Play("wait 3", "click viberConnect Guest", CloseAd);
		Assert.True(Shown("menu/viberLogin"));
		Assert.False(Shown("menu/viberInvite"));
		Play("click menu ViberLogin");
		Assert.False(Shown("menu/viberLogin"));
		Assert.True(Shown("menu/viberInvite"));
	}

	[Fact]
	public void FriendsTabLogsInThenShowsFriendsWhoPlay()
	{
		Device("viber-token-anna", null);
		Play("wait 3", "click viberConnect Guest", CloseAd);
		Play(Levels.Split('|'));
		string shown = Play("click levelScores LoadFriendsScores", "show");
		Assert.True(Social.IsLoggedIn);
		// Only the log after the last show is checked, so rows from the near view cannot satisfy
		// the asserts.
		string friends = shown.Substring(shown.LastIndexOf("> show"));
		Assert.Contains("userName: Boris", friends);
		Assert.Contains("userName: Chen", friends);
		Assert.Contains("userName: Anna", friends);
		Assert.DoesNotContain("Dario", friends);
		Play("click levelScores Invite");
		// The invite screen lists only friends who do not play.
		Assert.Equal("Eva,Fedor", Rows("viberInvite/grid"));
		Play("click viberInvite Close");
		Assert.Equal("levelScores", Current);
	}

	[Fact]
	public void InviteScreenListsFiltersAndInvitesFriendsWithoutTheGame()
	{
		Device("viber-token-anna", null);
		Play("wait 3", Connect, CloseAd, "click menu ViberInvite");
		Assert.Equal("Eva,Fedor", Rows("viberInvite/grid"));
		Play("click viberInvite OnSearchChange V");
		Assert.Equal("Eva", Rows("viberInvite/grid"));
		// A friend who was invited drops off the list. The server then refuses the next invite,
		// and with no host at all the send fails with the generic error.
		Play("click viberInvite Close", "click menu ViberInvite", "click viberInvite/grid/Eva Invite");
		Assert.Equal("Invites were sent", Message);
		Play("click message Ok", "click menu ViberInvite");
		Assert.Equal("Fedor", Rows("viberInvite/grid"));
		Play("click viberInvite/grid/Fedor Invite");
		Assert.Equal("Sorry, an invitation cannot be sent to this user.", Message);
		Play("click message Ok", "click menu ViberInvite");
		Environment.SetEnvironmentVariable("STUBS_HOST", null);
		Play("click viberInvite/grid/Fedor Invite");
		Assert.StartsWith("Oops! Something went wrong!", Message);
	}

	[Fact]
	public void InvitedFriendReturnsAfterADay()
	{
		Device("viber-token-anna", null);
		// Invite times are stored as UTC ticks. The one older than a day is forgotten and its key
		// deleted, so that friend is listed again. The one under a day keeps its friend hidden.
		PlayerPrefs.SetString("inv_10002001", DateTime.UtcNow.AddHours(-25).Ticks.ToString());
		PlayerPrefs.SetString("inv_10002002", DateTime.UtcNow.AddHours(-23).Ticks.ToString());
		Play("wait 3", Connect, CloseAd, "click menu ViberInvite");
		Assert.Equal("Eva", Rows("viberInvite/grid"));
		Assert.False(PlayerPrefs.HasKey("inv_10002001"));
	}

	[Fact]
	public void FriendsAreSortedNumbersFirstThenByName()
	{
		// The comparer is a non-public nested type, so it is created by reflection. Numeric names
		// sort by value, putting 9 before 10, and come before the other names in alphabetical
		// order.
		var comparer = (IComparer<ViberUserInfo>)Activator.CreateInstance(typeof(Viber).GetNestedType("FriendComparer", System.Reflection.BindingFlags.NonPublic));
		var friends = new List<ViberUserInfo>();
		foreach (string name in new string[] { "Bob", "10", "Ann", "9" })
			friends.Add(new ViberUserInfo(name, name, null, false));
		friends.Sort(comparer);
		Assert.Equal("9,10,Ann,Bob", string.Join(",", friends.ConvertAll(f => f.Name).ToArray()));
	}

	[Fact]
	public void AvatarsShowViberPhotosForGuestsAndFriendsButNoneForOtherNetworks()
	{
		// As in a new process: Social's Viber lives on across tests.
		typeof(Viber).GetProperty("User").SetValue(Social.Viber, null);
		// FriendsIds is static, so it is cleared too.
		typeof(Viber).GetProperty("FriendsIds").SetValue(null, null);
		Device("viber-token-boris", null);
		Play("wait 3", "click viberConnect Guest", CloseAd);
		Play(Levels.Split('|'));
		Play("show");
		Assert.True(Avatar("000") && Avatar("001") && Avatar("003"));
		Play("click levelScores LoadFriendsScores", "show", "show");
		Assert.True(Avatar("001") && Avatar("003"));
		Assert.False(Avatar("002"));
		UITexture texture = Panel<UILevelScoreView>("levelScores/grid/001").avatar;
		texture.mainTexture = null;
		// Ids with a G: or W: prefix load no photo, so the cleared texture stays empty.
		Social.GetAvatar("G:10001002", texture);
		Social.GetAvatar("W:10001002", texture);
		Play("show");
		Assert.Null(texture.mainTexture);
	}

	[Fact]
	public void OptionsLogoutForgetsTheTokenAndBringsBackLogin()
	{
		Device("viber-token-anna", null);
		Play("wait 3", Connect, CloseAd, "click / ShowPanel options", "click options ViberLogout", "click / ShowPanel menu");
		Assert.False(PlayerPrefs.HasKey("em_viber_token"));
		// Logout clears both the stored token and the one held in memory.
		Assert.Equal(string.Empty, Viber.Token);
		Assert.True(Shown("menu/viberLogin"));
		Assert.False(Shown("menu/viberInvite"));
	}

	[Fact]
	public void FacebookLikeOpensThePageAndInviteChecksAchievements()
	{
		Play("wait 3", "click viberConnect Guest");
		Assert.True(Shown("menu/facebookLikeMoney") && Shown("menu/facebookInviteMoney"));
		// Like logs the page it opens. Invite records the achievement after a wait, and both
		// reward buttons then hide.
		string opened = Printed(Facebook.Create().Like);
		((Facebook)Facebook.Create()).Invite("100000000000102");
		Play("wait 1");
		Assert.StartsWith("OpenURL http://m.facebook.com/", opened);
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementInviteFriend"));
		Assert.False(Shown("menu/facebookLikeMoney") || Shown("menu/facebookInviteMoney"));
	}
}

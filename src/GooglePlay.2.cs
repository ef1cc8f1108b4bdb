/*
 * Provides the Google Play game-network side of sign-in. Create hands out one shared instance.
 * When OnGameLoginSucceed runs, it records that a game-network login happened. It then stores a
 * SocialUserInfo whose Id carries a "GP:" prefix and raises OnLoginSuccess. The prefix keeps these
 * ids apart from other networks' ids.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GooglePlay : ISocialGameNetwork
{
    private const string GPGSId = "YOUR_GPGS_CLIENT_ID";
    private const string GPGSLeaderboardId = "YOUR_GPGS_LEADERBOARD_ID";
    private const string GPGSPrefix = "GP:";

    private static ISocialGameNetwork instance;
    /// <summary>
    /// These events have no default handler, so they are null until something subscribes.
    /// </summary>
    public event Action OnLoginSuccess;
    public event Action<string> OnLoginFailed;

    private SocialUserInfo socialUserInfo;
    private List<string> _friendsIds;

    public static ISocialGameNetwork Create()
    {
        return instance ?? (instance = new GooglePlay());
    }

    public void Login()
    {
    }

    private void OnGameLoginSucceed(string userId)
    {
        Debug.Log("ONLOGINSUCEED");
        GSApp.HasEverLoggedInGameNetwork = true;
        socialUserInfo = new SocialUserInfo(string.Empty);
        socialUserInfo.Id = FormatId(userId);

        // The null check is needed because the event has no default handler.
        if(OnLoginSuccess != null)
            OnLoginSuccess();
    }

    private string FormatId(string id)
    {
        // For example, "123" becomes "GP:123".
        return GPGSPrefix + id;
    }

    public void ShowAchievements()
    {
    }

    public void Logout()
    {
    }

    public void PostScores(int scores)
    {
    }

    public void GetFriendsId(Action<List<string>> onComplete)
    {
        // Answers only from _friendsIds; while that list is null, onComplete is not called.
        if (_friendsIds != null) onComplete(_friendsIds);
    }

    public bool IsSignedIn
    {
        get { return true; }
    }

    public SocialUserInfo User
    {
		get { return socialUserInfo; }
    }
}

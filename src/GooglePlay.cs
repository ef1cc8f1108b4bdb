/*
 * Declares a static Google Play games service surface covering sign-in state, user data,
 * leaderboard display and score submission and retrieval. LevelScoreContainer carries a level's
 * score list and the player's position to GetScores callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class GooglePlayGameService
{
    public static bool IsSignedIn { get { return false; } }
    public static string UserId { get { return string.Empty; } }
    public static string UserName { get { return string.Empty; } }
    public static void Init() { }
    public static void Authenticate() { }
    public static void ShowLeaderboard() { }
    public static void SubmitScores(int scores) { }
    public static void GetScores(string level, Action<LevelScoreContainer> completed, Action onError = null) { }
}

public class LevelScoreContainer
{
    public List<ScoreInfo> Scores;
    public int Position;

    public LevelScoreContainer()
    {
        Scores = new List<ScoreInfo>();
        // A Position of -1 marks that no rank has been set; Scores starts empty, so it is never
        // null after construction.
        Position = -1;
    }
}

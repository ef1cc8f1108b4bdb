/*
 * Gives the rest of the game one static entry point to social features. The static constructor
 * creates the single ISocialNetwork through Viber.Create. Login, LoginGame and Like go through a
 * lazily created SocialMonoBehaviour worker, which runs the action only after a connectivity check
 * passes. Friend ids are read from the Viber network's FriendsInGameIds.
 */
using UnityEngine;
using System;

public static class Social {

	private static ISocialNetwork socialNetwork;
	private static ISocialGameNetwork gameNetwork;
	private static SocialMonoBehaviour _worker;

	static Social()
	{
		// Runs once, before the first access to any Social member.
		socialNetwork =  Viber.Create();
	}

	public static ISocialNetwork Network
	{
		get {return socialNetwork;}
	}

	private static SocialMonoBehaviour worker
	{
		get
		{
			// The worker GameObject is created on first use and reused after that; Unity's null
			// check also recreates it if the object was destroyed.
			if(_worker == null)
				_worker = new GameObject ("Social_worker", typeof(SocialMonoBehaviour)).GetComponent<SocialMonoBehaviour>();
			return _worker;
		}
	}
	
	public static bool IsLoggedIn
	{
		get { return socialNetwork.IsSignedIn; }
	}
	
	public static bool IsGameLoggedIn
	{
		get { return false; }
	}
	
	public static Viber Viber
	{
		// The "as" cast yields null when the network is not a Viber instance.
		get {return socialNetwork as Viber;}
	}
	
	public static void Login()
	{
		// Login is skipped without a network; with one, it runs only after the worker's connection
		// check succeeds.
		if(socialNetwork != null)
			worker.Try(socialNetwork.Login);
	}
	
	public static void Logout()
	{
		socialNetwork.Logout();
	}
	
	public static void LoginGame()
	{
		if(gameNetwork != null)
			worker.Try(gameNetwork.Login);
	}


	public static void Invite()
	{
		UI.instance.ShowInvite();
	}

	public static void GetFriendsIds(Action<string[]> onComplete)
	{
		// Reads Viber.FriendsInGameIds synchronously, so onComplete runs before this method
		// returns.
		onComplete.Invoke(Viber.FriendsInGameIds.ToArray());
	}
	
	public static void Like()
	{
		if(socialNetwork != null)
			worker.Try(socialNetwork.Like);
	}
	
	public static void Share()
	{
	}

	public static void PostScores(int scores)
	{
		if(IsGameLoggedIn)
			gameNetwork.PostScores(scores);
	}

	public static void ShowAchievements()
	{
		if(gameNetwork != null)
			gameNetwork.ShowAchievements();
	}
	
	public static void OpenLeaderboard()
	{
	}
	
	public static SocialUserInfo UserInfo
	{
		get { return socialNetwork.User; }
	}
	
	public static SocialUserInfo GameUserInfo
	{
		get { return gameNetwork.User; }
	}
	
	public static void GetAvatar(string id, UITexture tex)
	{
		socialNetwork.GetAvatar(id, tex);
	}
}

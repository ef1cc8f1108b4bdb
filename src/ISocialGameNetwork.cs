/*
 * Game-service sign-in, score posting and achievements, plus a friend id list delivered by
 * callback.
 */
using System;
using System.Collections.Generic;

public interface ISocialGameNetwork
{
	bool IsSignedIn { get; }

	SocialUserInfo User { get; }

	void Login();

	void PostScores(int scores);

	void ShowAchievements();

	void GetFriendsId(Action<List<string>> onComplete);
}

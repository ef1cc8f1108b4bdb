/*
 * Social login and logout with a success event, likes, and avatar loading into a texture.
 */
using System;

public interface ISocialNetwork
{
	event Action OnLoginSuccess;

	bool IsSignedIn { get; }

	SocialUserInfo User { get; }

	void Login();

	void Logout();

	void Like();

	void GetAvatar(string id, UITexture tex);
}

/*
 * Connects to the Facebook Graph API for the ISocialNetwork interface. Create hands out one shared
 * instance. GET requests go through Server.JsonGet against a fixed versioned base URI. After login
 * succeeds, OnLoginSucceeded builds a SocialUserInfo and asynchronously fills its Id and Name from
 * "me". GetFriendsId then uses that Id to ask which friends have the app installed and caches the
 * answer in _friendsIds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;

public class Facebook : ISocialGameNetwork, ISocialNetwork
{
    #region Facebook Parameters

    /// <summary>
    /// Base URI that Server.JsonGet prefixes to every relative path; GetAvatar instead formats it
    /// into a full URL itself.
    /// </summary>
    private const string _graphURI = "https://graph.facebook.com/v2.2";
    private const string _pathMe = "me";
    /// <summary>
    /// The user id fills the placeholder, so id "123" gives the relative path "123/friends".
    /// </summary>
    private const string _pathFriends = "{0}/friends";
    private const string _pathAvatar = "{0}/{1}/picture";

    #endregion

    #region Events

    /// <summary>
    /// Starting with an empty handler lets the event be raised without a null check.
    /// </summary>
    public event Action OnLoginSuccess = () => { };

    public event Action<string> OnLoginFailed = (string s) => { };

    #endregion

    #region Fields
    private static ISocialNetwork instance;
    /// <summary>
    /// Filled by the GetFriendsId response: the user's own id first, then each friend reported as
    /// installed.
    /// </summary>
    private List<string> _friendsIds;
    private readonly string[] _readPermissions = new string[] { "user_about_me" };
    private readonly string[] _writePermissions = new string[] { "publish_actions" };
    private SocialUserInfo socialUserInfo;
    private const string _appAccessToken = "";
    #endregion 
	
    #region Properties

    public bool IsSignedIn
    {
        get { return false; }
    }

    public SocialUserInfo User
    {
        get { return socialUserInfo;}
    }

    #endregion

    #region Singleton Constructors

    public static ISocialNetwork Create()
    {
        return instance ?? (instance = new Facebook());
    }
	
    #endregion

    #region API methods

    /// <summary>
    /// Static, so it can be called without an instance; the completion callback receives the parsed
    /// JsonNode of the response.
    /// </summary>
    public static void FacebookGet(string path, NameValueCollection args,
        Action<JsonNode> completed)
    {
            Server.JsonGet(_graphURI, path, args, completed);
    }

    public static void FacebookPost(string path, NameValueCollection args,
        Action<JsonNode> completed)
    {
    }

    #endregion
    #region ISocialNetwork impletentation

    public void Login()
    {
        LoginAction();
    }

    void OnLoginSucceeded()
    {
		
        // The event name depends on whether GSApp.HasEverLoggedInFb was already set.
        if (!GSApp.HasEverLoggedInFb)
            GALocal.FlurryEvent("FB first connect");
        else
            GALocal.FlurryEvent("FB auto connect");
		
        // LoginAction clears this flag before a login attempt, so it is true again only after a
        // successful login.
        GSApp.FacebookAutoConnect = true;
        socialUserInfo = new SocialUserInfo(string.Empty);
		

        // The request is asynchronous, so Id and Name stay unset until the callback runs; the
        // achievement check below runs before they arrive.
        FacebookGet(_pathMe, new NameValueCollection()
            { 
                { "access_token", socialUserInfo.AccessToken}
            },
            delegate(JsonNode node)
            {
                socialUserInfo.Id = node.GetString("id");
                socialUserInfo.Name = node.GetString("name");
            }
        );
        Vellatix.Achievements.CheckAtSocial();
    }

    void LoginAction()
    {
        AdMobFENNEREL.SkipNextFocusCount = true;
		GSApp.FacebookAutoConnect = false;
    }

    void ReauthorizeWithWritePermissions()
    {
    }

    public void Invite(string id)
    {
        GSApp.HasEverInvitedFriend = true;
        Vellatix.Achievements.CheckAtSocial();
    }

    private void InviteAction(Dictionary<string, string> args)
    {
    }

    public void Share(Dictionary<string, string> args)
    {
    }

    void ShareAction(Dictionary<string, string> args)
    {
    }

    bool CheckWritePermissions()
    {
        return true;
    }

    public void Like()
    {
        GSApp.HasEverLiked = true;
        // The liked flag is set before the page opens, regardless of what the user does there.
        Application.OpenURL(ProductInfo.facebookPageUrl);
    }

    public void Logout()
    {
    }

    public void ShowAchievements()
    {
    }

    public void PostScores(int scores)
    {
    }

    public void GetAvatar(string id, UITexture tex)
    {
        // Null or empty ids load nothing.
        if(string.IsNullOrEmpty(id))return;
        // Ids starting with "G" or "W" are skipped; GooglePlay ids carry the "GP:" prefix and so
        // fall in this case.
        if(id.StartsWith("G")||id.StartsWith("W"))return;
        
        Server.GetMaterial(tex, String.Format(_pathAvatar, _graphURI, id), true);
    }
	
    public void GetFriendsId(Action<List<string>> onComplete)
    {
        if (_friendsIds != null) onComplete(_friendsIds);
        var path = string.Format(_pathFriends, socialUserInfo.Id);
        // Asking for the "installed" field lets the callback keep only friends who have the app.
        FacebookGet(path, new NameValueCollection() { 
            { "fields", "installed" },
            { "access_token", socialUserInfo.AccessToken}},
            delegate(JsonNode node)
            {
                // Each response rebuilds the cache from scratch; for data holding two friends with
                // only one installed, the list becomes [own id, that friend's id].
                _friendsIds = new List<string>();
            _friendsIds.Add(socialUserInfo.Id);
            foreach (var friend in node.GetList("data"))
            {
                if(friend.GetBool("installed"))
                _friendsIds.Add(friend.GetString("id"));
            }
            onComplete(_friendsIds);
            });
    }
    #endregion
}

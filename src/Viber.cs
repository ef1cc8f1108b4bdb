/*
 * Signs the player in to Viber, keeps the session token in PlayerPrefs and loads the player's
 * profile and contacts into static lists. Create returns one shared instance whose constructor
 * listens for ViberEvents.OnLoginSuccess. Login either replays a stored token or starts the
 * wrapper's login, and both routes end in OnLoginSuccessHandler, which saves the token and calls
 * GrabProfile. Requests go through a lazily created ViberMonoBehaviour worker, whose heartbeat
 * starts after a valid profile and stops on Logout. A failed or non-zero-status profile or
 * contacts response logs the player out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Vellatix;
using UnityEngine;

public class Viber : ISocialGameNetwork, ISocialNetwork
{
    public const string SERVER = "https://apps.viber.com";
    const string _fbGraphURI = "https://graph.facebook.com/v2.2";
    const string _fbPathAvatar = "{0}/{1}/picture";
    const string _vbPathAvatar = "http://share.api.viber.com/1/photo_download?object_id={0}&filetype=JPG";
    const string _vbTokenKey = "em_viber_token";
    public static bool IsFriendLoaded;
    public static event Action FriendsLoaded;

    /// <summary>
    /// Puts contacts with numeric names first, ordered by value, then the rest by string
    /// comparison; "12", "3" and "Ann" sort as "3", "12", "Ann".
    /// </summary>
    class FriendComparer : IComparer<ViberUserInfo> 
    {
        public int Compare(ViberUserInfo x, ViberUserInfo y)
        {
            int xValue, yValue;
            var xValid = int.TryParse(x.Name, out xValue);
            var yValid = int.TryParse(y.Name, out yValue);
            if (xValid && yValid)
                return xValue.CompareTo(yValue);
            if (!xValid && !yValid)
                return x.Name.CompareTo(y.Name);
            if (xValid)
                return -1;
            return 1;
        }
    }

    static ISocialNetwork instance;
    static ViberMonoBehaviour _worker;

    public Viber()
    {
        ViberEvents.OnLoginSuccess += OnLoginSuccessHandler;
    }

    #region ISocialGameNetwork implementation

    public event Action OnLoginSuccess;
    public event Action<string> OnLoginFailed;

    public static string StoredToken
    {
        get
        {
            return PlayerPrefs.GetString(_vbTokenKey, string.Empty);
        }
    }

    public static string Token 
    {
        get;
        set;
    }

    public static ISocialNetwork Create()
    {
        if (instance == null)
            instance = new Viber();
        return instance;
    }

    /// <summary>
    /// Created on first access as a new GameObject, and created again if the old one was destroyed,
    /// because Unity's overloaded == reports destroyed objects as null.
    /// </summary>
    static ViberMonoBehaviour worker
    {
        get 
        {
            if (_worker == null)
            {
                var go = new GameObject("Viber_worker", typeof(ViberMonoBehaviour));
                _worker = go.GetComponent<ViberMonoBehaviour>();
            }
            return _worker;
        }
    }

    public static List<ViberUserInfo> Friends
    {
        get; private set;
    }

    public static List<string> FriendsIds
    {
        get; private set;
    }

    public static List<string> FriendsInGameIds
    {
        get; private set;
    }

    ~Viber()
    {
        ViberEvents.OnLoginSuccess -= OnLoginSuccessHandler;
    }

    void OnLoginSuccessHandler(string token)
    {
        // Token is set before GrabProfile because the worker builds its request bodies from
        // Viber.Token.
        Token = token;
        SaveToken();
        GrabProfile();
        if (OnLoginSuccess != null) OnLoginSuccess();
    }

    void ManualOnLoginSuccesssHandler(string token)
    {
        // Only the stored-token route from Login passes through here, so connect tracking is not
        // done for the wrapper's login event.
        AdjustController.TrackConnect();
        OnLoginSuccessHandler(token);
    }

    void SaveToken()
    {
        PlayerPrefs.SetString(_vbTokenKey, Token);
        PlayerPrefs.Save();
    }

    public void GrabProfile()
    {
        // The lists are replaced before either request returns, so callers see empty lists until
        // the responses arrive; the two requests run independently and may finish in either order.
        Friends = new List<ViberUserInfo>();
        FriendsIds = new List<string>();
        FriendsInGameIds = new List<string>();

        worker.GetProfile((bool success, JsonNode node) =>
            {
                if (success)
                {
                    var status = node.GetInt("status", -1);
                    if (status == 0)
                    {
                        User = new SocialUserInfo(string.Empty);
                        // Ids in the lists carry a "V:" prefix, and the player's own id is added
                        // to both lists so it matches like a friend's.
                        User.Id = "V:" + node.GetString("Id");
                        User.Name = node.GetString("Name");   
                        User.AvatarURI = node.GetString("Photo");

                        FriendsIds.Add(User.Id);
                        FriendsInGameIds.Add(User.Id);

                        worker.StartHearthbeat();
                    }
                    else
                        Logout();               
                }
                else
                    Logout();        
            });
        worker.GetFriends((bool success, JsonNode node) =>
            {        
                if (success)
                {
                    var status = node.GetInt("status", -1);
                    if (status == 0)
                    {
                        var appAddressBook = node.GetNode("AppAddressBook");                

                        // Contacts arrive as an object keyed by Viber id; every key goes into
                        // FriendsIds, and only those with Has true go into FriendsInGameIds.
                        var ids = ClrUnityUtils.ToList(ClrUnityUtils.Cast<string>(appAddressBook.ToHashtable().Keys));
                        foreach(var id in ids)
                        {
                            FriendsIds.Add("V:" + id);
                            var friend = appAddressBook.GetNode(id);

                            Friends.Add(new ViberUserInfo(
                                id,
                                friend.GetString("Name"),
                                friend.GetString("Photo"),
                                friend.GetBool("Has")));

                            if (friend.GetBool("Has"))
                                FriendsInGameIds.Add("V:" + id);

                        }
                        Friends.Sort(new FriendComparer());
                        IsFriendLoaded = true;
                        if (FriendsLoaded != null) FriendsLoaded();
                    }
                    else
                        Logout();
                }
                else
                    Logout();
            });
    }

    public bool TokenExist
    {
        get
        {
            return PlayerPrefs.HasKey(_vbTokenKey);
        }
    }

    public void Login()
    {
        // A stored token is reused as is; if it does not work, GrabProfile's failed or
        // non-zero-status responses call Logout, which deletes the key.
        if (PlayerPrefs.HasKey(_vbTokenKey))
            ManualOnLoginSuccesssHandler(PlayerPrefs.GetString(_vbTokenKey));
        else
            ViberWrapper.Login();
    }

    public void Logout()
    {
        Token = string.Empty;
        // Stopping by name works only because StartHearthbeat starts the coroutine by name.
        worker.StopCoroutine("C_Hearthbeat");
        PlayerPrefs.DeleteKey(_vbTokenKey);
        PlayerPrefs.Save();
    }

    public void GetFriendsId(Action<List<string>> onComplete)
    {
        // onComplete runs at once with the current list, which is still empty if the contacts have
        // not loaded.
        onComplete(FriendsIds);
    }

    public SocialUserInfo User
    {
        get; private set;
    }

    public bool IsSignedIn
    {
        get { return !string.IsNullOrEmpty(Token); }
    }

    public void Invite(string id, Action<bool, JsonNode> callback)
    {
        worker.Invite(id, callback);
    }

    public void Invite(string id) {}

    public void Share(Dictionary<string, string> args) {}
    public void Like() {}

    public void GetAvatar(string id, UITexture tex)
    {
        // This check has no body of its own, so it guards the following if; ids that start with G
        // or W, or that have six characters or fewer, load no avatar.
        if (!string.IsNullOrEmpty(id))

        if (!id.StartsWith("G") && !id.StartsWith("W") && id.Length > 6)
        {
            // The player's own photo comes from User and a known contact's from Friends; any other
            // "V:" id is put into the photo URL unchanged, prefix included.
            if (id.StartsWith("V:"))
            { 
                // User and FriendsIds stay null until the first login, so both are checked first.
                if (User != null && User.Id == id && !string.IsNullOrEmpty(User.AvatarURI))
                    Server.GetMaterial(tex, string.Format(_vbPathAvatar, User.AvatarURI), true);
                else
                if (FriendsIds != null && FriendsIds.Contains(id))
                 {
                    var friend = Friends.Find(x => x.Id == id);
                    if (friend != null)
                    {
                        if (!string.IsNullOrEmpty(friend.Photo))
                            Server.GetMaterial(tex, string.Format(_vbPathAvatar, friend.Photo), true);
                    }
                 }
                else
                    Server.GetMaterial(tex, string.Format(_vbPathAvatar, id), true);
            }       
            else
                Server.GetMaterial(tex, string.Format(_fbPathAvatar, _fbGraphURI, id), true);
        }
    }

    #endregion
    #region ISocialNetwork implementation
    public void PostScores(int scores) {}
    public void ShowAchievements() {}
    #endregion
}

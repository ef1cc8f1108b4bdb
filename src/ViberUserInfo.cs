/// <summary>
/// Plain data holders: SocialUserInfo describes the signed-in user of a network, and ViberUserInfo
/// describes one Viber contact.
/// </summary>
public class SocialUserInfo
{
    public string Id;
    public string AccessToken;
    public string Name;
    public string AvatarURI;

    public SocialUserInfo(string accessToken)
    {
        AccessToken = accessToken;
    }
}

public class ViberUserInfo
{
    public string Id;
    public string RealId;
    public string Name;
    public string Photo;
    public bool AppInstalled;

    public ViberUserInfo(string id, string name, string photo, bool installed)
    {
        // The "V:" prefix keeps the id apart from other networks' ids; for example, "42" becomes
        // "V:42", while RealId keeps "42".
        Id = "V:" + id;
        RealId = id;
        Name = name;
        Photo = photo;
        AppInstalled = installed;
    }
}

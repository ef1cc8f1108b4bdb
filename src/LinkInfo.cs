/*
 * Describes an external link entry whose url is a store page built from marketId.
 */
using UnityEngine;

public class LinkInfo : ScriptableObject
{
    public string title;

    public string appstoreId;

    public string marketId;

    public string spriteName;

    public string url
    {
        get
        {
            return ProductInfo.GetFullVersionUrl(this.marketId, this.appstoreId);
        }
    }
}

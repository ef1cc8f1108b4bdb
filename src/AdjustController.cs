/*
 * Tracking calls that each only write a debug log line; the purchase call logs the item's
 * androidID and price and ignores json and signature.
 */
using UnityEngine;

public static class AdjustController
{
	public static void TrackPurchase(string json, string signature, GSInappItem item)
	{
		Debug.Log(string.Format("Adjust purchase: {0} {1}", item.androidID, item.price));
	}

	public static void TrackConnect()
	{
		Debug.Log("Adjust connect");
	}

	public static void TrackInvite()
	{
		Debug.Log("Adjust invite");
	}

	public static void TrackGuest()
	{
		Debug.Log("Adjust guest");
	}
}

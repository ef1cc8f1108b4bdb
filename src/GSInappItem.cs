/*
 * Describes one in-app product and connects it to the store and the saved profile. Purchase hands
 * the Android ID and an optional callback to GSInappAndroid. Assigning true to IsBought then
 * records the purchase. A product counts as bought when it is free or when either of its store IDs
 * is in the profile's purchase list.
 */
using Vellatix;
using System;
using UnityEngine;

public class GSInappItem : MonoBehaviour
{
	public string title;

	public string countNumber;

	public string iosID;

	public string iosIDHigh;

	public string androidID;

	public float price;

	public int amount;

	public string spritename;

	public bool isBestseller;

	public bool nonConsumable;

	public bool hideInShop;

	public bool IsBought
	{
		get
		{
			// A price of exactly 0 counts as owned, so free items never need a store round trip.
			return this.price == 0f || GSApp.UserProfile.Purchases.Contains(this.iosID) || GSApp.UserProfile.Purchases.Contains(this.androidID);
		}
		// Only true does anything. Assigning false leaves the profile and counters unchanged.
		set
		{
			if (value)
			{
				Messenger.Invoke("PurchaseSucceeded");
				GSApp.LaunchesCountWhenUserBuyPurchase = GSApp.TotalLaunchesSinceUpdate;
				GSApp.InappsCount++;
				// Only non-consumables are added to the profile, and only under androidID, which
				// is the ID the getter checks on this platform. Consumables such as coin packs
				// just set IsUserBuyCoins.
				if (this.nonConsumable)
				{
					GSApp.UserProfile.AddPurchase(this.androidID);
					GSApp.LaunchesCountWhenUserBuyLevel = GSApp.TotalLaunchesSinceUpdate;
				}
				else
				{
					GSApp.IsUserBuyCoins = true;
				}
				// Persists the counters and flags written above right away.
				PlayerPrefs.Save();
			}
		}
	}

	public void Purchase(Action callback = null)
	{
		AdMobFENNEREL.SkipIAPFocus = true;
		Debug.Log("Purchase " + this.androidID);
		// The callback is stored statically before the purchase starts, so a later Purchase call
		// replaces any callback still pending.
		GSInappAndroid.ResultPopupCallback = callback;
		GSInappAndroid.Purchase(this.androidID);
	}
}

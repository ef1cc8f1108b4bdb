// Stand-in for the Google Play billing plugin (Prime31): billing is never supported; tests raise the other events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string originalJson;
		public string signature;
	}

	public class GoogleSkuInfo
	{
	}

	public static class GoogleIAB
	{
		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init: billing not supported");
			GoogleIABManager.RaiseBillingNotSupported("billing is not supported on this device");
		}

		/// <summary>
		/// This and the two calls below only log and raise no event, whereas Prime31's plugin sends
		/// each request to Google Play and reports the result through GoogleIABManager's events.
		/// </summary>
		public static void queryInventory(string[] skus)
		{
			Debug.Log("GoogleIAB.queryInventory " + string.Join(", ", skus));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Debug.Log("GoogleIAB.purchaseProduct " + sku);
		}

		public static void consumeProduct(string sku)
		{
			Debug.Log("GoogleIAB.consumeProduct " + sku);
		}
	}

	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

		internal static void RaiseBillingNotSupported(string error)
		{
			if (billingNotSupportedEvent != null)
				billingNotSupportedEvent(error);
		}

		public static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		public static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		public static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		public static void RaisePurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		public static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}
	}
}

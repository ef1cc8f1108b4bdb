/*
 * Handles Google Play in-app billing through the GoogleIAB plugin: it tracks billing support,
 * starts purchases and restores owned items. Once billing is reported supported, it waits one
 * second and queries the inventory for every product ID in ProductInfo. Owned items from that
 * query, and new purchases, are matched by product ID against pack unlocks, the two unlock-all
 * offers and the in-app items; a match adds money, sets IsBought and sends PurchaseSucceeded.
 * Consumable in-app items are consumed through the plugin, and the consume-success handler credits
 * their amount. IS_AVAILABLE is static and gates both purchases and inventory queries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;


public class GSInappAndroid : MonoBehaviour
{
	private const string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	/// <summary>
	/// Callback passed along with each purchase result message.
	/// </summary>
	public static System.Action ResultPopupCallback;
	
	/// <summary>
	/// Only the billing support events set this, so until billingSupportedEvent arrives, Purchase
	/// declines and RestorePurchases skips the query.
	/// </summary>
	private static bool IS_AVAILABLE = false;
	
	public static void Purchase(string itemId)
	{
		if(IS_AVAILABLE){
			Debug.Log("Item purchasing....");
			// The second argument is the developer payload sent with the purchase.
			GoogleIAB.purchaseProduct(itemId, "magic");
		}else{
			UI.instance.Message("InApp purchases", "Purchases is not available on your system", null);
		}
	}

	public static void RestorePurchases()
	{
		ProductInfo _productInfo = ProductInfo.Instance;
		
		List<string> list = new List<string>();
		
		// Collects every known product ID, taking a pack's unlock ID only where the pack has an
		// unlock.
		foreach(PackageInfo pack in _productInfo.packages){
			if(pack.unlock != null){
				list.Add(pack.unlock.androidID);
			}
		}
		
		list.Add(_productInfo.unlockAllPacks.androidID);
		list.Add(_productInfo.unlockAllPacksSpecialOffer.androidID);
		
		foreach(GSInappItem info in _productInfo.inappItems){
			list.Add(info.androidID);
		}
		
		if(IS_AVAILABLE){
			GoogleIAB.queryInventory(list.ToArray());
		}
	}
	
	void Start()
	{
		// OnEnable subscribes before Start runs, so the billing support events that follow setup
		// are received.
		GoogleIAB.init(key);
	}

	IEnumerator restore()
	{
		yield return new WaitForSeconds(1);
		RestorePurchases();
	}
	
	
	#region iab handlers
	
	void OnEnable()
    {
		// Each subscription is paired with a removal in OnDisable, so a disabled or destroyed
		// object receives no further events.
		GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
		
		GoogleIABManager.queryInventorySucceededEvent += HandleGoogleIABManagerqueryInventorySucceededEvent;
		
		GoogleIABManager.purchaseSucceededEvent += HandleIABAndroidManagerpurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += HandleGoogleIABManagerconsumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += HandleGoogleIABManagerPurchaseFailedEvent;
    }
	
    void OnDisable()
    {
		GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;

		GoogleIABManager.queryInventorySucceededEvent -= HandleGoogleIABManagerqueryInventorySucceededEvent;
		
		GoogleIABManager.purchaseSucceededEvent -= HandleIABAndroidManagerpurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= HandleGoogleIABManagerconsumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= HandleGoogleIABManagerPurchaseFailedEvent;
    }

    void BillingSupportedEvent()
    {
        IS_AVAILABLE = true;
		Debug.Log("InApp system is available");
		// The restore runs one second after billing becomes available.
		StartCoroutine(restore());
    }

    void BillingNotSupportedEvent(string error)
    {
        IS_AVAILABLE = false;
        Debug.Log("billingNotSupportedEvent: " + error);
    }

	void HandleGoogleIABManagerPurchaseFailedEvent (string error, int code)
	{
		UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.PurchaseFailMessage), ResultPopupCallback);
	}

	void HandleGoogleIABManagerqueryInventorySucceededEvent (List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
	{
		// Maps each product ID to whether it was already marked bought before this query; in-app
		// items always map to false.
		Dictionary<string, bool> list = new Dictionary<string, bool>();
		ProductInfo data = ProductInfo.Instance;
		foreach(PackageInfo info in ProductInfo.Instance.packages){
			if(info.unlock != null){
				list[info.unlock.androidID] = info.unlock.IsBought;
			}
		}
		list[data.unlockAllPacks.androidID] = data.unlockAllPacks.IsBought;
		list[data.unlockAllPacksSpecialOffer.androidID] = data.unlockAllPacksSpecialOffer.IsBought;
		
		foreach(GSInappItem info in data.inappItems){
			list[info.androidID] = false;
		}

		foreach(GooglePurchase item in arg1){
			// Each owned purchase passes its earlier bought flag, so an unlock already marked
			// bought is not paid out again.
			checkInventory(item, list[item.productId]);
		}
	}
	
	/// <summary>
	/// Returns true when the purchase matches a known product. Unlocks are always marked bought,
	/// but add money only when bought is false. In-app items ignore bought: each time one shows up
	/// owned it is consumed and credited.
	/// </summary>
	private bool checkInventory(GooglePurchase purchase, bool bought)
	{
		ProductInfo info = ProductInfo.Instance;
		foreach(PackageInfo pack in ProductInfo.Instance.packages){
			if(pack.unlock != null && pack.unlock.androidID == purchase.productId){
				pack.unlock.IsBought = true;
				if(!bought)
					GSApp.Moneys += pack.unlock.amount;
				Messenger.Invoke("PurchaseSucceeded");
				return true;
			}
		}
		
		if(info.unlockAllPacks.androidID == purchase.productId){
			info.unlockAllPacks.IsBought = true;
			if(!bought)
				GSApp.Moneys += info.unlockAllPacks.amount;
			Messenger.Invoke("PurchaseSucceeded");
			return true;
		}
		
		if(info.unlockAllPacksSpecialOffer.androidID == purchase.productId){
			info.unlockAllPacksSpecialOffer.IsBought = true;
			if(!bought)
				GSApp.Moneys += info.unlockAllPacksSpecialOffer.amount;
			Messenger.Invoke("PurchaseSucceeded");
			return true;
		}
		
		foreach(GSInappItem inapp in ProductInfo.Instance.inappItems){
			if(inapp.androidID == purchase.productId){
				// This one product ID also sets GSApp.IsUserBuy100Coins.
				if(inapp.androidID == "coins100_1"){
					GSApp.IsUserBuy100Coins = true;
				}
				GoogleIAB.consumeProduct(purchase.productId);
				GSApp.Moneys += inapp.amount;
				inapp.IsBought = true;
				UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.ThxForPurchase), ResultPopupCallback);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Credits the consumed in-app item, marks it bought and passes ResultPopupCallback along with
	/// the thank-you text.
	/// </summary>
	void HandleGoogleIABManagerconsumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		ProductInfo info = ProductInfo.Instance;
		foreach(GSInappItem inapp in ProductInfo.Instance.inappItems){
			if(inapp.androidID == purchase.productId){
				GSApp.Moneys += inapp.amount;
				inapp.IsBought = true;
				UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.ThxForPurchase), ResultPopupCallback);
				return;
			}
		}
	}

	void HandleIABAndroidManagerpurchaseSucceededEvent (GooglePurchase purchase)
	{
		checkPurchase(purchase, true);
	}

	/// <summary>
	/// For in-app items this only requests consumption, tracks the purchase and returns; their
	/// money is added when the consume succeeds. Unlocks add money, are marked bought and are
	/// tracked at once. The two unlock-all checks do not return, so both are always tested.
	/// </summary>
	private void checkPurchase(GooglePurchase purchase, bool showMessage)
	{
		ProductInfo info = ProductInfo.Instance;
		foreach(GSInappItem inapp in ProductInfo.Instance.inappItems){
			if(inapp.androidID == purchase.productId){
				GoogleIAB.consumeProduct(purchase.productId);
				Messenger.Invoke("PurchaseSucceeded");
				AdjustController.TrackPurchase(purchase.originalJson, purchase.signature, inapp);
				return;
			}
		}
		
		foreach(PackageInfo pack in ProductInfo.Instance.packages){
			if(pack.unlock && pack.unlock.androidID == purchase.productId){
				GSApp.Moneys += pack.unlock.amount;
				pack.unlock.IsBought = true;
				if(showMessage)
					UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.ThxForPurchase), ResultPopupCallback);
				Messenger.Invoke("PurchaseSucceeded");
				
				AdjustController.TrackPurchase(purchase.originalJson, purchase.signature, pack.unlock);
				return;
			}
		}
		
		if(info.unlockAllPacks.androidID == purchase.productId){
			GSApp.Moneys += info.unlockAllPacks.amount;
			info.unlockAllPacks.IsBought = true;
			if(showMessage)
				UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.ThxForPurchase), ResultPopupCallback);
			Messenger.Invoke("PurchaseSucceeded");
			
			AdjustController.TrackPurchase(purchase.originalJson, purchase.signature, info.unlockAllPacks);
		}

		if(info.unlockAllPacksSpecialOffer.androidID == purchase.productId){
			GSApp.Moneys += info.unlockAllPacksSpecialOffer.amount;
			info.unlockAllPacksSpecialOffer.IsBought = true;
			if(showMessage)
				UI.instance.Message(string.Empty, Localizator.Get(LocalizatorStrings.ThxForPurchase), ResultPopupCallback);
			Messenger.Invoke("PurchaseSucceeded");
			
			AdjustController.TrackPurchase(purchase.originalJson, purchase.signature, info.unlockAllPacksSpecialOffer);
		}

	}

	#endregion
}

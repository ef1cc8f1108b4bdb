/*
 * Checks the shops by logging in as a guest, then driving panels with clicks or firing billing
 * events directly through GoogleIABManager's Raise methods. Printed captures what an action logs,
 * which shows which billing calls or URL opens it made. Bought builds a purchase carrying only a
 * product id, which is all the purchase handlers here are given. Coin, package and ad state are
 * read back from GSApp and ProductInfo, and some tests restart to check that they were stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// The coin shop and its billing, the free coins, and the rider and bike shops.
/// </summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Waits past the splash and chooses Guest on the Viber connect panel, then runs the given
	/// commands. With none, it leaves the game at the menu.
	/// </summary>
	private string Menu(params string[] commands)
	{
		Play("wait 2", "click viberConnect Guest");
		return Play(commands);
	}


	private static GooglePurchase Bought(string id)
	{
		GooglePurchase purchase = new GooglePurchase();
		purchase.productId = id;
		return purchase;
	}

	private static string Label(string path)
	{
		return Panel<UILabel>(path).text;
	}

	private static void AssertMessage(LocalizatorStrings text)
	{
		Assert.Equal("message", Current);
		Assert.Equal(Localizator.Get(text), UI.instance.message.text.text);
	}

	// Shop views are named "01 viewSource(Clone)": a click path can't type the space.
	[Fact]
	public void CoinShopListsVisibleItemsFollowsCoinsAndBuysOnlyWithBilling()
	{
		string shop = Menu("click menu GetMoreCoins");
		Assert.Contains("grid/02 viewSource(Clone)/title: 12,500\n  grid/02 viewSource(Clone)/price: $1.99", shop);
		UIInappView[] views = UI.instance.inapp.grid.GetComponentsInChildren<UIInappView>();
		// Views are in grid order, and only the second item carries a badge.
		Assert.Equal(new int[] { 5000, 12500, 40000, 100000 }, views.Select(v => v.item.amount));
		Assert.Equal(new bool[] { false, true, false, false }, views.Select(v => v.badge.activeSelf));
		// The coin label follows a direct change to Moneys without any further step.
		GSApp.Moneys = 250;
		Assert.Equal("250", Label("inapp/moneysLabel"));

		// Before billing support is raised, Buy shows the unavailable message and makes no billing
		// call.
		Assert.DoesNotContain("GoogleIAB", Printed(() => views[1].SendMessage("Buy")));
		Assert.Equal("Purchases is not available on your system", UI.instance.message.text.text);
		Play("click message Ok");
		GoogleIABManager.RaiseBillingSupported();
		views = UI.instance.inapp.grid.GetComponentsInChildren<UIInappView>();
		Assert.Contains("GoogleIAB.purchaseProduct coins.medium", Printed(() => views[1].SendMessage("Buy")));
		Assert.Equal("inapp", Current);
	}

	[Fact]
	public void BillingRestoresThenCoinPackIsConsumedBeforeCredited()
	{
		Menu("click menu GetMoreCoins");
		GoogleIABManager.RaiseBillingSupported();
		// About a second after billing support is reported, the inventory is queried for the packs
		// and starter coins.
		Assert.Contains("GoogleIAB.queryInventory pack.hills, pack.canyon, pack.all, pack.all.offer, coins.starter", Play("wait 1.1"));
		// A successful coin purchase is first consumed, and coins are credited only when the
		// consume succeeds: 0 before, 12500 after.
		Assert.Contains("GoogleIAB.consumeProduct coins.medium", Printed(() => GoogleIABManager.RaisePurchaseSucceeded(Bought("coins.medium"))));
		Assert.Equal(0, GSApp.Moneys);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(Bought("coins.medium"));
		Assert.Equal(12500, GSApp.Moneys);
		AssertMessage(LocalizatorStrings.ThxForPurchase);
		// Buying coins also turns ads off.
		Assert.False(ProductInfo.Instance.IsShowAd);
	}

	/// <summary>
	/// The pack.all row checks the canyon package, so buying the bundle also marks that package
	/// bought. The restart confirms the purchase was stored.
	/// </summary>
	[Theory]
	[InlineData("pack.hills", 1000, "pack.hills")]
	[InlineData("pack.all", 5000, "pack.canyon")]
	public void UnlockIsStoredCreditedAndTurnsAdsOff(string id, int coins, string package)
	{
		Menu();
		Assert.True(AdMobFENNEREL.haveBanner);
		Assert.True(ProductInfo.Instance.IsShowAd);
		GoogleIABManager.RaisePurchaseSucceeded(Bought(id));
		Assert.Equal(coins, GSApp.Moneys);
		AssertMessage(LocalizatorStrings.ThxForPurchase);
		Assert.False(AdMobFENNEREL.haveBanner);
		Assert.False(ProductInfo.Instance.IsShowAd);
		Restart();
		Assert.True(ProductInfo.Instance.GetPackage(package).IsBought);
	}

	[Fact]
	public void FailedPurchaseTellsAndRestoredInventoryCreditsOnlyWhatWasNotOwned()
	{
		Menu("click menu GetMoreCoins");
		GoogleIABManager.RaisePurchaseFailed("canceled", 1);
		AssertMessage(LocalizatorStrings.PurchaseFailMessage);
		Assert.Equal(0, GSApp.Moneys);

		// pack.hills is already recorded, so restoring it credits nothing. The canyon pack and the
		// small coins together must give 7000, and the coins are consumed so that they can be
		// bought again.
		GSApp.UserProfile.AddPurchase("pack.hills");
		List<GooglePurchase> owned = new List<GooglePurchase> { Bought("pack.hills"), Bought("pack.canyon"), Bought("coins.small") };
		string log = Printed(() => GoogleIABManager.RaiseQueryInventorySucceeded(owned, new List<GoogleSkuInfo>()));
		Assert.Equal(2000 + 5000, GSApp.Moneys);
		Assert.Contains("GoogleIAB.consumeProduct coins.small", log);
		Assert.True(ProductInfo.Instance.GetPackage("pack.canyon").IsBought);
	}

	[Fact]
	public void OptionsRestorePurchasesOnlyWhenBillingIsAvailable()
	{
		Menu("click / ShowPanel options");
		// Before billing support, restore makes no query at all.
		Assert.DoesNotContain("queryInventory", Play("click options RestorePurchases"));
		GoogleIABManager.RaiseBillingSupported();
		Assert.Contains("GoogleIAB.queryInventory pack.hills", Play("click options RestorePurchases"));
	}

	[Fact]
	public void FreeShopPaysEachLinkOnceAndOpensOnlyWithLinksLeft()
	{
		Menu("click menu GetMoreCoins", "click inapp EarnForFree");
		Assert.Equal("freeShop", Current);
		Assert.True(Program.Find("freeShop/grid/00/plusCoins").activeSelf);
		string clicks = Play("click freeShop/grid/00", "click freeShop/grid/00");
		// Each click opens the store page, but the link pays 100 only once and loses its
		// plus-coins badge.
		Assert.Equal(2, clicks.Split(new string[] { "OpenURL market://details?id=com.example.blockpuzzle" }, StringSplitOptions.None).Length - 1);
		Assert.Equal(100, GSApp.Moneys);
		Assert.Null(Program.Find("freeShop/grid/00/plusCoins"));

		Assert.Contains("grid/00/title: Space Racer", Play("click freeShop Back", "click inapp EarnForFree"));
		// The two remaining links pay 100 each, for 300 in all. With no links left, EarnForFree
		// keeps the coin shop open.
		Play("click freeShop/grid/00", "click freeShop/grid/01", "click freeShop Back", "click inapp EarnForFree");
		Assert.Equal("inapp", Current);
		Assert.Equal("300", Label("inapp/moneysLabel"));
	}

	[Fact]
	public void RiderShopBuysSellsAtTheShownPriceAndWornPartsRideInLevels()
	{
		Assert.Contains("grid/Helmet2/price: 500", Menu("click menu ShowUpgrade", "click upgrade Rider"));
		GSApp.Moneys = 1000;
		Play("click customize/grid/Helmet2 Buy");
		Assert.Equal(500, GSApp.Moneys);
		// Once bought, the item shows its sell price of 250. A confirmed sale refunds that amount,
		// giving 750, and restores the buy price.
		Assert.Equal("250", Label("customize/grid/Helmet2/price"));
		Assert.Equal("500", Label("customize/moneys"));
		Play("click customize/grid/Helmet2 Sell");
		Assert.Equal(Localizator.Get(LocalizatorStrings.SellItemRequest), UI.instance.quest.text.text);
		Play("click quest Yes");
		Assert.Equal(750, GSApp.Moneys);
		Assert.Equal("500", Label("customize/grid/Helmet2/price"));

		// Helmet3 is not owned, so wearing it does not replace the worn Helmet2.
		Play("click customize/grid/Helmet2 Buy", "click customize/grid/Helmet2 Wear", "click customize/grid/Helmet3 Wear");
		Assert.Equal("Helmet2", UI.instance.customize.character.GetParts().First(p => p.group == GSRiderPart.Group.Head).name);
		Assert.Contains("Helmet2", GSApp.Character);
		// Selling the worn helmet leaves the customize panel open, and the rider in the level
		// still wears it.
		Play("click customize/grid/Helmet2 Sell");
		Assert.Equal("customize", Current);
		Play("click customize Back", "click upgrade Back", "click menu Play", "click packages/grid/00", "click levels/grid/item(Clone)[0]", "click levelScores Alone");
		Assert.Contains("Helmet2", LevelScene.Rider.GetComponent<GSCharacter>().Config);
	}

	[Fact]
	public void BuyingNeedsMoreCoinsThanThePriceElseOffersTheCoinShop()
	{
		Menu("click menu Upgrade");
		// 300 coins are too few for Gloves2, so the game offers the coin shop instead. Going back
		// from it changes neither the coins nor the item.
		GSApp.Moneys = 300;
		Play("click customize/grid/Gloves2 Buy");
		Assert.Equal(Localizator.Get(LocalizatorStrings.BuyMoreCoinsRequest), UI.instance.quest.text.text);
		Play("click quest Yes");
		Assert.Equal("inapp", Current);
		Play("click inapp Back");
		Assert.Equal("customize", Current);
		Assert.Equal(300, GSApp.Moneys);
		Assert.False(Resources.Load<GSRiderPart>("Meshes/Gloves2").IsBought);
	}

	[Fact]
	public void ShopShortcutsReturnWhereTheyOpenedAndTheWornBikeIsKept()
	{
		// Back returns to whichever panel opened the bike shop: upgrade here, the menu below.
		Menu("click menu ShowUpgrade", "click upgrade Bike", "click bikeCustomize Back");
		Assert.Equal("upgrade", Current);
		Play("click upgrade Back", "click menu UpgradeBike", "click bikeCustomize Back");
		Assert.Equal("menu", Current);
		UpgradeItem item = Panel<UpgradeItem>("menu/upgradeItem");
		// A disabled UpgradeItem ignores the click and stays on the menu.
		item.enabled = false;
		Play("click menu/upgradeItem");
		Assert.Equal("menu", Current);
		item.enabled = true;
		GSApp.Moneys = 2000;
		Play("click menu/upgradeItem", "click bikeCustomize/grid/Bike2 Buy", "click bikeCustomize/grid/Bike2 Wear");
		Assert.Equal("Bike2", GSApp.Bike);
		Play("click bikeCustomize Back");
		Assert.Equal("menu", Current);
	}
}

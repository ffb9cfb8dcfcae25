using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The store: the store tab's packs, purchases through the billing stand-ins (unpaid unless a test pays),
// receipts, the packs the funding panel offers, IAP sales. (The free-coin button and the
// instant-crown button are in BossTests, the funding panel's opening in MainMenuTests.)
public class StoreTests : IDisposable
{
	GameServer.Server server;

	public StoreTests()
	{
		GoogleIAB.TestReset();
		AmazonIAP.TestReset();
	}

	// The store is chosen when the IAP model is enabled and disabled: the flag changes only while no
	// scene is up, so each model leaves the events of the store it listened to.
	public void Dispose()
	{
		if (GameModel.isAmazonAppStore)
		{
			Engine.Reset();
			GameModel.isAmazonAppStore = false;
		}
		server?.Dispose();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	// Runs frames in small steps while the server's answers come in on their own threads.
	static bool WaitFor(GameHost host, Func<bool> iDone)
	{
		for (int i = 0; i < 400 && !iDone(); i++)
		{
			host.Wait(0.05f);
			Thread.Sleep(10);
		}
		return iDone();
	}

	static GameHost OpenStore(string iSave = null)
	{
		GameHost host = Scene.Start(iSave);
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(1f);
		Assert.True(host.Press("StoreTabButton"));
		host.Wait(0.5f);
		return host;
	}

	static BankMenuItemScript Pack(IAPItem iItem)
	{
		return Object.FindObjectsOfType<BankMenuItemScript>().Single(b => b.iapItem == iItem);
	}

	static string Sku(IAPItem iItem)
	{
		return IAPModel.GetIAPIdentifier(iItem);
	}

	static bool IsSaleTagShown(IAPItem iItem)
	{
		return Pack(iItem).salesTagGO.activeSelf;
	}

	// === Jobs, from the start ===

	[Fact]
	public void TheStoreTabListsEveryPackWithTheDefaultTitleAndPriceWhileTheStoreHasNotAnswered()
	{
		GameHost host = OpenStore();

		Assert.False(IAPModel.instance.iAPModelInitialized);
		Assert.Equal(GHConst.IAP_TYPE_COUNT, Object.FindObjectsOfType<BankMenuItemScript>().Length);
		Assert.Contains("button Bank_coins1", host.ShowScreen());
		Assert.Contains("text TitleText: 5000 Coins", host.ShowScreen());
		Assert.Contains("text PriceText: $1.99", host.ShowScreen());
		Assert.Equal("580 Diamonds", Pack(IAPItem.diamonds2).titleText.Text);
		Assert.Equal("$99.99", Pack(IAPItem.diamonds6).priceText.Text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BuyingAPackIsAnsweredUnpaidAndGrantsNothing()
	{
		GameHost host = OpenStore();
		float coins = Scene.Player.GetCoins();

		Assert.True(host.Press("Bank_coins1"));
		host.Wait(1f);

		Assert.Equal(coins, Scene.Player.GetCoins());
		Assert.Equal(0, Scene.Player.totalIAPBought);
		Assert.Equal(string.Empty, Scene.Player.backupIAPProductIdentifier);
		Assert.DoesNotContain(host.ShowScreen(), l => l.Contains("Thank you!"));
		Assert.Empty(Engine.Exceptions);
	}

	// A purchase the test pays is verified with the server; when the server cannot be reached the pack
	// is still given, with the sale's 50% while the first-visit sale is on.
	[Fact]
	public void APaidPurchaseIsGrantedWhenTheServerCannotBeReached()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenStore(save);
		float coins = Scene.Player.GetCoins();
		Assert.True(host.Press("Bank_coins2"));

		GoogleIAB.TestCompletePurchase(Sku(IAPItem.coins2));
		Assert.True(WaitFor(host, () => Scene.Player.totalIAPBought == 1));

		Assert.Equal(coins + 14000 * 1.5f, Scene.Player.GetCoins());
		Assert.Contains("text Title: Thank you!", host.ShowScreen());
		Assert.Contains("text Description: Thanks for purchasing! Your 50% sale bonus has been added.", host.ShowScreen());
		Assert.Equal(string.Empty, Scene.Player.backupIAPProductIdentifier);
		Assert.False(Scene.Player.isHacker);
		host.Wait(0.1f);
		Scene.Start(save);
		Assert.Equal(1, Scene.Player.totalIAPBought);
		Assert.Empty(Engine.Exceptions);
	}

	// A receipt whose answer had not come when the game stopped is verified at the next start; the
	// server stand-in answers "not verified": nothing is given and the player is marked, also at a later
	// start without the server.
	[Fact]
	public void AReceiptBackedUpAtTheStopIsVerifiedAtTheNextStartAndNeverGranted()
	{
		string save = Scene.NewSaveFolder();
		Scene.Start(save);
		GooglePurchase purchase = GoogleIAB.TestCompletePurchase(Sku(IAPItem.coins2));
		Assert.Equal(purchase.originalJson, Scene.Player.backupIAPProductIdentifier);
		GameModel.instance.saveModel.SetNeedToSavePlayerModel();
		GameModel.instance.saveModel.SaveGame();

		server = GameServer.Server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		GameHost host = Scene.Start(save);
		Assert.True(WaitFor(host, () => Scene.Player.isHacker));

		Assert.Contains(server.Calls, c => c.Path == "actions/iap_verify/android" && c.Body.Contains(purchase.orderId));
		Assert.Equal("iap_hacker", Scene.Player.hackerType);
		Assert.Equal(string.Empty, Scene.Player.backupIAPProductIdentifier);
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Equal(0, Scene.Player.totalIAPBought);

		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Scene.NoServer);
		host = Scene.Start(save);
		host.Wait(3f);
		Assert.Equal(string.Empty, Scene.Player.backupIAPProductIdentifier);
		Assert.True(Scene.Player.isHacker);
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFewCoinsForAStageOpenTheFundingPanelWhosePaidPackLetsHimBuyIt()
	{
		GameHost host = Scene.Start();
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(1f);
		Assert.True(host.Press("StageTabButton"));
		Assert.True(host.Press("Stage_Tibet"));	// 5000 coins, he has 500

		Assert.Equal(StageState.Locked, GameModel.instance.GetStageInfo(StageID.Tibet).stageState);
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Equal("Not enough Coins", Scene.Text(host, "Title"));
		Assert.Equal("You need 4500 Coins", Scene.Text(host, "Description"));
		FundingPanelScript panel = Object.FindObjectOfType<FundingPanelScript>();
		Assert.Equal("5000 Coins", panel.cheapItemTitleText.Text);
		Assert.Equal("$1.99", panel.cheapItemPriceText.Text);

		Assert.True(host.Press("CheapItemButton"));
		Assert.Equal(500f, Scene.Player.GetCoins());
		GoogleIAB.TestCompletePurchase(Sku(IAPItem.coins1));
		Assert.True(WaitFor(host, () => Scene.Player.totalIAPBought == 1));
		Assert.Equal(5500f, Scene.Player.GetCoins());
		Assert.Null(Object.FindObjectOfType<FundingPanelScript>());

		host.Wait(0.5f);
		Assert.True(host.Press("YesButton"));	// the thank-you panel
		Assert.True(host.Press("Stage_Tibet"));
		Assert.Equal(StageState.Constructing, GameModel.instance.GetStageInfo(StageID.Tibet).stageState);
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	// The first visit to the store starts the first-time sale of 48 hours; at the next start the sale
	// carries on where it was and the store pops it up, once, and its button opens the store tab.
	[Fact]
	public void TheFirstStoreVisitStartsASaleThatCarriesOnAndPopsUpOnceAtTheNextStart()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenStore(save);
		Assert.True(IAPModel.instance.isIAPSalesOn);
		Assert.True(IsSaleTagShown(IAPItem.coins1));
		Assert.StartsWith("47:59:", Scene.Text(host, "SalesTimerText"));
		Assert.Null(Object.FindObjectOfType<IAPSalesPanelScript>());
		Assert.Equal(1, Scene.Player.iapSalesCount);
		DateTime end = Scene.Player.iapSalesEndTime;

		host = OpenStore(save);
		Assert.Equal(end, Scene.Player.iapSalesEndTime);
		Assert.Equal("Multiplier", Scene.Text(host, "Title"));
		Assert.True(host.Press("CloseMenuButton"));
		host.Wait(1f);
		Assert.True(host.Press("YesButton"));
		host.Wait(1f);
		Assert.Contains("button Bank_coins1", host.ShowScreen());
		Assert.Null(Object.FindObjectOfType<IAPSalesPanelScript>());

		Assert.True(host.Press("WeaponTabButton"));
		Assert.True(host.Press("StoreTabButton"));
		Assert.Null(Object.FindObjectOfType<IAPSalesPanelScript>());
		Assert.Equal(1, Scene.Player.iapSalesCount);

		host = OpenStore(save);
		Assert.True(IAPModel.instance.isIAPSalesOn);
		Assert.Null(Object.FindObjectOfType<IAPSalesPanelScript>());
		Assert.Equal(end, Scene.Player.iapSalesEndTime);
		Assert.Empty(Engine.Exceptions);
	}

	// === Rules ===

	[Fact]
	public void WhenTheStoreAnswersThePacksShowItsTitlesAndPrices()
	{
		GoogleIAB.TestSetCatalog(new GoogleSkuInfo(Sku(IAPItem.coins1), "Bag of coins", "1,99 €", ""));
		GameHost host = OpenStore();

		Assert.True(IAPModel.instance.iAPModelInitialized);
		Assert.Equal("Bag of coins", Pack(IAPItem.coins1).titleText.Text);
		Assert.Equal("1,99 €", Pack(IAPItem.coins1).priceText.Text);
		Assert.Equal("$4.99", Pack(IAPItem.coins2).priceText.Text);	// not listed: the default
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnAmazonAPaidReceiptIsGrantedWhenTheServerCannotBeReached()
	{
		Engine.Reset();
		GameModel.isAmazonAppStore = true;
		GameHost host = OpenStore();
		float coins = Scene.Player.GetCoins();
		Assert.True(host.Press("Bank_coins3"));	// the store lists nothing: the request is not sent
		host.Wait(1f);
		Assert.Equal(coins, Scene.Player.GetCoins());

		AmazonIAP.TestCompletePurchase(Sku(IAPItem.coins3));
		Assert.True(WaitFor(host, () => Scene.Player.totalIAPBought == 1));
		Assert.Equal(coins + 30000 * 1.5f, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	// Speeding up a stage an hour from arriving costs 12 diamonds; with 10 the panel offers diamond
	// packs for the 2 missing.
	[Fact]
	public void ADiamondShortfallOffersDiamondPacksForWhatIsMissing()
	{
		GameHost host = Scene.Start();
		GameModel.instance.playerModel.AddCoins(15000, IncomeType.None);
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(1f);
		Assert.True(host.Press("StageTabButton"));
		Assert.True(host.Press("Stage_Aquarium"));
		Assert.True(host.Press("Stage_Aquarium"));

		Assert.Equal("Not enough Diamonds", Scene.Text(host, "Title"));
		Assert.Equal("You need 2 Diamonds", Scene.Text(host, "Description"));
		FundingPanelScript panel = Object.FindObjectOfType<FundingPanelScript>();
		Assert.Equal("220 Diamonds", panel.cheapItemTitleText.Text);
		Assert.EndsWith(" Diamonds", panel.valueItemTitleText.Text);
		Assert.Equal(10f, Scene.Player.GetDiamonds());
		Assert.Empty(Engine.Exceptions);
	}

	// The sale's 50% is still given to a purchase that ends within two minutes after the sale does.
	[Fact]
	public void APackPaidJustAfterTheSaleEndsStillGetsTheSaleBonus()
	{
		GameHost host = Scene.Start();
		host.Wait(1f);	// past the start's check of a backed-up receipt
		DateTime now = GameModel.instance.GetCurrentUTCDateTime();
		Scene.Player.iapSalesEndTime = now.AddSeconds(-100);
		GoogleIAB.TestCompletePurchase(Sku(IAPItem.coins1));
		Assert.True(WaitFor(host, () => Scene.Player.totalIAPBought == 1));
		Assert.Equal(500f + 7500, Scene.Player.GetCoins());

		Scene.Player.iapSalesEndTime = now.AddSeconds(-130);
		GoogleIAB.TestCompletePurchase(Sku(IAPItem.coins1));
		Assert.True(WaitFor(host, () => Scene.Player.totalIAPBought == 2));
		Assert.Equal(500f + 7500 + 5000, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	// The cheap pack is the smallest that covers more than the need; the largest when none does.
	[Fact]
	public void TheCheapPackIsTheSmallestThatCoversTheNeed()
	{
		Scene.Start();
		IAPModel iap = IAPModel.instance;
		Assert.Equal(IAPItem.coins1, iap.GetCheapItem(true, 1));
		Assert.Equal(IAPItem.coins2, iap.GetCheapItem(true, 5000));
		Assert.Equal(IAPItem.coins5, iap.GetCheapItem(true, 82000));
		Assert.Equal(IAPItem.coins6, iap.GetCheapItem(true, 180000));
		Assert.Equal(IAPItem.coins6, iap.GetCheapItem(true, 10000000));
		Assert.Equal(IAPItem.diamonds1, iap.GetCheapItem(false, 219));
		Assert.Equal(IAPItem.diamonds2, iap.GetCheapItem(false, 220));
		Assert.Equal(IAPItem.diamonds6, iap.GetCheapItem(false, 10000000));
	}

	// The value pack is one of the three largest, drawn at random among those that cover the need.
	[Fact]
	public void TheValuePackIsALargePackThatCoversTheNeed()
	{
		Scene.Start();
		IAPModel iap = IAPModel.instance;
		Func<bool, int, HashSet<IAPItem>> draws = (coins, need) =>
			new HashSet<IAPItem>(Enumerable.Range(0, 300).Select(i => iap.GetValueItem(coins, need)));

		Assert.Equal(new HashSet<IAPItem> { IAPItem.coins4, IAPItem.coins5, IAPItem.coins6 }, draws(true, 100));
		Assert.Equal(new HashSet<IAPItem> { IAPItem.coins5, IAPItem.coins6 }, draws(true, 82000));
		Assert.Equal(new HashSet<IAPItem> { IAPItem.coins6 }, draws(true, 180000));
		Assert.Equal(new HashSet<IAPItem> { IAPItem.diamonds4, IAPItem.diamonds5, IAPItem.diamonds6 }, draws(false, 10));
		Assert.Equal(new HashSet<IAPItem> { IAPItem.diamonds6 }, draws(false, GameModel.instance.serverVars.IAPAmount[(int)IAPItem.diamonds5]));
	}

	// Without a bank visit a player who never bought gets no sale; one who bought gets a 24 hour sale
	// 30 days after his last one ended, one who saw the first-time sale and never bought after 14.
	[Fact]
	public void ARecurringSaleStartsOnlyAfterItsDaysSinceTheLastSale()
	{
		Scene.Start();
		PlayerInfo info = Scene.Player;
		DateTime now = GameModel.instance.GetCurrentUTCDateTime();
		IAPModel.instance.CheckAndSetIAPSale();
		Assert.False(IAPModel.instance.isIAPSalesOn);

		info.firstIAPBonusShown = true;
		info.iapSalesEndTime = now.AddDays(-13.5);
		IAPModel.instance.CheckAndSetIAPSale();
		Assert.False(IAPModel.instance.isIAPSalesOn);
		info.iapSalesEndTime = now.AddDays(-14);
		IAPModel.instance.CheckAndSetIAPSale();
		Assert.True(IAPModel.instance.isIAPSalesOn);
		Assert.InRange((info.iapSalesEndTime - now).TotalHours, 23.9, 24.1);

		Scene.Start();
		info = Scene.Player;
		info.IncrementIAPBought(IAPItem.coins1);
		info.iapSalesEndTime = now.AddDays(-29.5);
		IAPModel.instance.CheckAndSetIAPSale();
		Assert.False(IAPModel.instance.isIAPSalesOn);
		info.iapSalesEndTime = now.AddDays(-30);
		IAPModel.instance.CheckAndSetIAPSale();
		Assert.True(IAPModel.instance.isIAPSalesOn);
		Assert.InRange((info.iapSalesEndTime - now).TotalHours, 23.9, 24.1);
		Assert.Empty(Engine.Exceptions);
	}

	// The tick counts the player's sale end against the clock and ends the sale when it is reached.
	[Fact]
	public void TheSaleEndsWhenItsTimeRunsOut()
	{
		GameHost host = OpenStore();
		Assert.True(IAPModel.instance.isIAPSalesOn);
		Scene.Player.iapSalesEndTime = GameModel.instance.GetCurrentUTCDateTime().AddSeconds(1);
		Thread.Sleep(1100);
		host.Wait(1.1f);

		Assert.False(IAPModel.instance.isIAPSalesOn);
		Assert.False(IsSaleTagShown(IAPItem.coins1));
		Assert.Null(Scene.Text(host, "SalesTimerText"));
		Assert.Empty(Engine.Exceptions);
	}
}

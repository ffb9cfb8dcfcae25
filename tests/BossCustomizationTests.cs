/*
 * Drives the boss customization menu end to end: each test starts a scene with Scene.Start,
 * presses buttons by name on the GameHost, lets simulated time pass with Wait, and then checks the
 * boss model, the player's coins and diamonds, the text on screen and, in most tests, that
 * Engine.Exceptions stayed empty. The menu is reached either from the main menu's boss tab, as
 * OpenCustomization does, or straight from the HUD button. Tests of saving give Scene.Start a
 * fresh save folder, then start a second scene on that same folder and read the results back
 * through the model. The figures asserted rest on a start of 500 coins and 10 diamonds, which the
 * failed purchases leave untouched.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossCustomizationTests
{
	// The customization menu for the current profile, from the boss tab's edit button.
	static GameHost OpenCustomization(string iSave = null)
	{
		GameHost host = Scene.Start(iSave);
		// Each press is wrapped in Assert.True, so a button that Press reports it could not press
		// fails the test at that step rather than at a later, less telling assertion.
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("BossTabButton"));
		Assert.True(host.Press("EditButton"));
		host.Wait(0.5f);
		return host;
	}

	/// <summary>
	/// Both properties read GameModel.instance at every access rather than holding on to it, so
	/// after a test starts a second scene on a save they follow the model that scene set up.
	/// </summary>
	static BossCustomizationProfile Profile
	{
		get { return GameModel.instance.bossModel.currentSelectedBoss; }
	}

	static BossModel Bosses
	{
		get { return GameModel.instance.bossModel; }
	}

	[Fact]
	public void OpeningListsTheItemsAndTakesTheBossOffTheStage()
	{
		GameHost host = OpenCustomization();
		Assert.True(HUD.isBossCustomizationMenuOpen);
		Assert.Equal(Profile.bossName, Scene.Text(host, "NameText"));
		// While the menu is open the boss's head stands left of x = -2; the closing tests check
		// that it has come back to the right of that line.
		Assert.True(Scene.Boss.head.transform.position.x < -2f);
		Assert.True(host.Press("CategoryButtonHat"));
		string[] screen = host.ShowScreen().ToArray();
		// ShowScreen gives one string per shown element, such as "button Hat_None", so Contains on
		// the array matches a whole line and not part of one.
		Assert.Contains("button Hat_None", screen);
		Assert.Contains("button Hat_Viking", screen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APickedItemIsWornAtOnceAndBoughtWithCoins()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("CategoryButtonHat"));
		// Picking an item puts it on the profile and on the boss's hat sprite before anything is
		// paid; the cost text then shows the cap's 500 coins.
		Assert.True(host.Press("Hat_BaseballCap"));
		Assert.Equal(HatID.BaseballCap, Profile.hatID);
		Assert.True(Scene.Boss.head.hatSprite.gameObject.activeSelf);
		Assert.Equal("500", Scene.Text(host, "CostText"));

		Assert.True(host.Press("BuyButton"));
		// The 500 coins held at the start minus the cap's 500 leaves exactly 0.
		Assert.Equal(0f, Scene.Player.GetCoins());
		Assert.True(Bosses.allHatInfo[HatID.BaseballCap].isBought);
		Assert.DoesNotContain("button BuyButton", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ADiamondItemIsBoughtWithDiamonds()
	{
		GameHost host = OpenCustomization();
		// Mouth10 is locked at the start, so the player is given the XP for level 10 before the
		// item is picked.
		GameModel.instance.playerModel.AddXP(Scene.Player.GetXPForLevel(10));
		Assert.True(host.Press("CategoryButtonMouth"));
		Assert.True(host.Press("Mouth_Mouth10"));
		Assert.Equal("15", Scene.Text(host, "CostText"));

		// Both balances are read after the XP is added, so anything the level-up itself changes
		// does not upset the comparison; only diamonds may drop, by the 15 shown.
		float coins = Scene.Player.GetCoins(), diamonds = Scene.Player.GetDiamonds();
		Assert.True(host.Press("BuyButton"));
		Assert.Equal(diamonds - 15, Scene.Player.GetDiamonds());
		Assert.Equal(coins, Scene.Player.GetCoins());
		Assert.True(Bosses.allMouthInfo[MouthID.Mouth10].isBought);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFewCoinsOpenTheFundingPanelAndBuyNothing()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("CategoryButtonShoe"));
		// Nike's 600 coins exceed the 500 the player holds, so the buy opens FundingPanelScript
		// and the 500 stay where they were.
		Assert.True(host.Press("Shoe_Nike"));	// 600 coins
		Assert.True(host.Press("BuyButton"));
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.False(Bosses.allShoeInfo[ShoeID.Nike].isBought);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALockedItemOpensTheLockedPanelWhoseFasterButtonBuysIt()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("Hat_Beanie"));	// level 2, 800 coins
		Assert.NotNull(Object.FindObjectOfType<LockedCustomizationPanelScript>());
		Assert.DoesNotContain("button BuyButton", host.ShowScreen());

		// The player holds 10 diamonds; adding 30 makes 40, exactly Beanie's instant diamond
		// price, so the faster button can pay it and leave 0.
		GameModel.instance.AddDiamonds(30, IncomeType.None);
		Assert.True(host.Press("FasterButton"));
		host.Wait(0.2f);
		BossCustomizationInfo beanie = Bosses.allHatInfo[HatID.Beanie];
		Assert.True(beanie.isBought && beanie.isUnlocked);
		Assert.Equal(0f, Scene.Player.GetDiamonds());	// 800 / 20
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Null(Object.FindObjectOfType<LockedCustomizationPanelScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheFasterButtonWithTooFewDiamondsBuysNothing()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("Hat_Beanie"));
		// Without the extra 30, the starting 10 diamonds fall short of the price of 40, so the
		// faster button opens the funding panel and spends nothing.
		Assert.True(host.Press("FasterButton"));
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());
		Assert.False(Bosses.allHatInfo[HatID.Beanie].isBought);
		Assert.Equal(10f, Scene.Player.GetDiamonds());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheNameFieldsKeyboardRenamesTheBossUnlessCanceled()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenCustomization(save);
		Assert.True(host.Press("NameField"));
		// Close("Bob") confirms the keyboard with that text, which becomes the boss's name.
		TouchScreenKeyboard.shown.Close("Bob");
		host.Wait(0.1f);
		Assert.True(host.Press("NameField"));
		// Here a text is typed but Close(null) is given, the cancel case: the name has to stay Bob
		// and must not become Tom.
		TouchScreenKeyboard.shown.text = "Tom";
		TouchScreenKeyboard.shown.Close(null);
		host.Wait(0.1f);
		Assert.Equal("Bob", Scene.Text(host, "NameText"));
		Assert.True(host.Press("CloseButton"));
		host.Wait(1f);
		Assert.Contains("text DisplayName: Bob", host.ShowScreen());

		// A second scene started on the same save folder reads the name back from that save.
		Scene.Start(save).Wait(1f);
		Assert.Equal("Bob", Profile.bossName);
	}

	[Fact]
	public void TheHUDButtonOpensTheMenuAsTheEditButtonDoesAndAVoiceChosenThereIsSaved()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = Scene.Start(save);
		// Opens the menu from the HUD instead of through the main menu's boss tab, then steps the
		// voice while the hat category is shown.
		Assert.True(host.Press("OpenBossCustomizationMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("VoiceButton"));
		Assert.True(host.Press("CloseButton"));
		host.Wait(1f);
		Assert.Contains("button Boss_0", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);

		Scene.Start(save).Wait(1f);
		// One press of the voice button moved the voice from Default to Default + 1, and that has
		// to survive the restart.
		Assert.Equal(BossVoiceID.Default + 1, Profile.bossVoiceID);
	}

	[Fact]
	public void TheVoiceButtonStepsThroughTheVoicesAndWrapsAround()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("VoiceButton"));
		Assert.Equal(BossVoiceID.Default + 1, Profile.bossVoiceID);
		Assert.Equal("2", Scene.Text(host, "VoiceText"));
		// Trace: the first press gave index 1; BOSS_VOICE_COUNT - 1 more presses bring it to
		// BOSS_VOICE_COUNT, which wraps to Default, shown as "1" because VoiceText counts from 1.
		for (int i = 1; i < GHConst.BOSS_VOICE_COUNT; i++)
			Assert.True(host.Press("VoiceButton"));
		Assert.Equal(BossVoiceID.Default, Profile.bossVoiceID);
		Assert.Equal("1", Scene.Text(host, "VoiceText"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClosingBringsTheBossBackDressedInWhatWasBoughtOnTheBossTab()
	{
		GameHost host = OpenCustomization();
		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("Hat_BaseballCap"));
		Assert.True(host.Press("BuyButton"));
		Assert.True(host.Press("Hat_HardHat"));	// only looked at: the cap, bought, goes back on
		Assert.True(host.Press("CloseButton"));	// the locked panel's
		Assert.True(host.Press("CategoryButtonShoe"));
		Assert.True(host.Press("Shoe_Nike"));	// tried on, not bought

		// This CloseButton closes the customization menu itself; the profile then goes back to
		// what was bought, so the cap stays on and the Nike shoes, never paid for, give way to
		// JoeShoes.
		Assert.True(host.Press("CloseButton"));
		host.Wait(1f);
		Assert.False(HUD.isBossCustomizationMenuOpen);
		Assert.Equal(HatID.BaseballCap, Profile.hatID);
		Assert.Equal(ShoeID.JoeShoes, Profile.shoeID);
		Assert.True(Scene.Boss.head.hatSprite.gameObject.activeSelf);
		Assert.True(Scene.Boss.head.transform.position.x > -2f);
		Assert.Contains("button Boss_0", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DefaultRowsAreOwnedAndOthersWaitForTheirLevel()
	{
		// Only a scene is started, without opening the menu, so the rows are checked as the model
		// sets them up.
		Scene.Start();
		Assert.True(Bosses.allBossBaseInfo[BossBaseID.JoeBase].isBought);
		Assert.True(Bosses.allHatInfo[HatID.None].isBought);
		Assert.True(Bosses.allClothingInfo[ClothingID.BlackSuit].isBought);
		BossCustomizationInfo cap = Bosses.allHatInfo[HatID.BaseballCap];
		Assert.True(cap.isUnlocked && !cap.isBought);
		BossCustomizationInfo beanie = Bosses.allHatInfo[HatID.Beanie];
		Assert.False(beanie.isUnlocked);
		// 40 diamonds is the sum the locked-panel test has the player hold before pressing the
		// faster button.
		Assert.Equal(40f, beanie.GetInstantDiamondBuyCost());
		Assert.False(Bosses.allMouthInfo[MouthID.Mouth10].isUnlocked);
	}

	[Fact]
	public void ALevelUpUnlocksItemsAndMarksThemAndTheirCategoryNew()
	{
		GameHost host = OpenCustomization();
		// XP for level 2 is what Beanie waits for, so it turns unlocked and new while the menu is
		// already open.
		GameModel.instance.playerModel.AddXP(Scene.Player.GetXPForLevel(2));
		host.Wait(0.2f);
		BossCustomizationInfo beanie = Bosses.allHatInfo[HatID.Beanie];
		Assert.True(beanie.isUnlocked && beanie.isNew);
		MainMenuScript menu = HUD.instance.mainMenu;
		// customizeBossCategoryButton and customizeBossCategoryNewIcon are indexed alike, so the
		// hat button's position in the first picks its new icon in the second.
		int hat = System.Array.IndexOf(menu.customizeBossCategoryButton, menu.customizeBossCategoryButton.First(b => b.name == "CategoryButtonHat"));
		Assert.True(menu.customizeBossCategoryNewIcon[hat].activeSelf);

		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("Hat_Beanie"));
		// Picking the item clears its new mark, and being unlocked now it shows its coin price
		// instead of opening the locked panel.
		Assert.False(beanie.isNew);
		Assert.Null(Object.FindObjectOfType<LockedCustomizationPanelScript>());
		Assert.Equal("800", Scene.Text(host, "CostText"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheBoughtAndWornItemsAreSaved()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenCustomization(save);
		Assert.True(host.Press("CategoryButtonHat"));
		Assert.True(host.Press("Hat_BaseballCap"));
		Assert.True(host.Press("BuyButton"));
		Assert.True(host.Press("VoiceButton"));
		Assert.True(host.Press("CloseButton"));
		host.Wait(1f);

		// The second scene on the same folder has to show the cap bought and worn, the voice moved
		// on by one and all 500 coins spent.
		Scene.Start(save).Wait(1f);
		Assert.True(Bosses.allHatInfo[HatID.BaseballCap].isBought);
		Assert.Equal(HatID.BaseballCap, Profile.hatID);
		Assert.Equal(BossVoiceID.Default + 1, Profile.bossVoiceID);
		Assert.Equal(0f, Scene.Player.GetCoins());
	}

	// The boss prefab failing to load at the start: no boss (and no try after try for ever); the
	// menu opens and closes on no boss, and the close spawns him once the prefab loads.
	[Fact]
	public void WithTheBossPrefabMissingAtTheStartTheMenuOpensOnNoBossAndItsCloseSpawnsHim()
	{
		string copy = Scene.ResourcesCopy();
		// Deleting Boss.json from a copy of the resources, not from the real ones, makes the boss
		// prefab fail to load for this test alone.
		System.IO.File.Delete(System.IO.Path.Combine(copy, "Boss/Boss.json"));
		Resources.root = copy;
		GameHost host = Scene.Start();
		// Resources.root is reset right after the start, so that later loads, such as the one the
		// menu's close makes, go back to the usual resources and find the boss prefab.
		Resources.root = null;
		Assert.Null(Scene.Boss);
		Engine.Exceptions.Clear();	// the start's own calls on the boss

		Assert.True(host.Press("OpenBossCustomizationMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("CloseButton"));
		host.Wait(1f);
		Assert.False(HUD.isBossCustomizationMenuOpen);
		Assert.True(Scene.Boss.head.transform.position.x > -2f);
		Assert.Empty(Engine.Exceptions);
	}
}

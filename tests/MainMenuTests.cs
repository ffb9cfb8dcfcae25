/*
 * Checks the main menu through the GameHost: opening and closing it, its tabs, list scrolling,
 * buying, building and speeding up stages, and boss profiles. OpenTab starts the game, optionally
 * in the tablet layout or from a save folder, opens the menu and presses a tab. Shown looks for an
 * exact "button <name>" line in ShowScreen. Tests that take a NewSaveFolder start again on the
 * same folder to prove the change was saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static GameHost OpenTab(string iTab, bool iTablet = false, string iSave = null)
	{
		GameHost host = Scene.Start(iSave, iTablet);
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press(iTab));
		return host;
	}

	static bool Shown(GameHost iHost, string iButton)
	{
		// An exact line match, so a clipped or hidden button does not count as shown.
		return iHost.ShowScreen().Contains("button " + iButton);
	}

	static StageInfo Stage(StageID iStageID)
	{
		return GameModel.instance.GetStageInfo(iStageID);
	}

	[Fact]
	public void OpenAndCloseTheMenuAndSwitchItsTabs()
	{
		GameHost host = OpenTab("StageTabButton");
		Assert.True(HUD.isMainMenuOpen);
		Assert.True(Shown(host, "Stage_Office"));
		Assert.False(Shown(host, "Weapon_MingVase"));

		Assert.True(host.Press("BossTabButton"));
		// The boss tab lists the existing profiles and a Boss_New slot.
		Assert.True(Shown(host, "Boss_0") && Shown(host, "Boss_New"));
		Assert.False(Shown(host, "Stage_Office"));

		Assert.True(host.Press("CloseMenuButton"));
		host.Wait(0.5f);
		Assert.False(HUD.isMainMenuOpen);
		Assert.False(Shown(host, "Boss_0"));
		Assert.True(Shown(host, "OpenMenuButton"));
		Assert.Empty(Engine.Exceptions);
	}

	// A list's visible area is centred on it and clips the items outside it; scrolled to the end, the
	// list shows its last item.
	[Fact]
	public void AListsLastItemIsScrolledToAndPressedOnATablet()
	{
		GameHost host = OpenTab("CategoryButtonKnife", true);
		Assert.True(Shown(host, "Weapon_Crowbar"));
		// Before scrolling, Nunchuk is not listed, so pressing it fails.
		Assert.False(Shown(host, "Weapon_HandSlap"));	// on the screen, below the area
		Assert.False(host.Press("Weapon_Nunchuk"));

		// Scrolling the knife list to 1 reaches its end, hides Crowbar and makes Nunchuk
		// pressable.
		Assert.True(host.Scroll("WeaponScrollListKnife", 1f));
		Assert.False(Shown(host, "Weapon_Crowbar"));
		Assert.True(host.Press("Weapon_Nunchuk"));
		host.Wait(0.5f);
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());	// 1000 coins, he has 500
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SelectingAnOwnedStageLoadsItResetsTheBossAndIsSaved()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenTab("StageTabButton", false, save);
		// The first press builds Secret; the second, after it arrives, selects it.
		Assert.True(host.Press("Stage_Secret"));	// free, and built in no time
		host.Wait(1.5f);
		BossScript before = Scene.Boss;

		Assert.True(host.Press("Stage_Secret"));
		host.Wait(1f);
		Assert.Equal(StageID.Secret, PlayScene.instance.GetCurrentStageID());
		Assert.Equal(StageID.Secret, Scene.Player.lastSelectedStage);
		Assert.NotNull(Object.FindObjectOfType<StageScript>());
		Assert.NotNull(Scene.Boss);
		// A boss from before that is still the same object would mean the boss was not reset.
		Assert.False(before != null && before == Scene.Boss);
		Assert.Empty(Engine.Exceptions);

		// Starting again on the same save shows that the stage choice and its unlocked state were
		// stored.
		Scene.Start(save).Wait(1f);
		Assert.Equal(StageID.Secret, PlayScene.instance.GetCurrentStageID());
		Assert.Equal(StageState.Unlocked, Stage(StageID.Secret).stageState);
	}

	[Fact]
	public void ABoughtStageArrivesAfterItsConstructionTime()
	{
		GameHost host = OpenTab("StageTabButton");
		Assert.True(host.Press("Stage_Secret"));
		// A bought stage is Constructing first; after 1.5 s Secret is Unlocked and the arrival
		// message shows.
		Assert.Equal(StageState.Constructing, Stage(StageID.Secret).stageState);

		host.Wait(1.5f);
		Assert.Equal(StageState.Unlocked, Stage(StageID.Secret).stageState);
		Assert.Contains("text MessageText: Your stage has arrived!", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnArrivingStageIsSpedUpWithDiamonds()
	{
		GameHost host = OpenTab("StageTabButton");
		GameModel.instance.AddCoins(4500, IncomeType.None);
		Assert.True(host.Press("Stage_Tibet"));
		// The 4500 added to the 500 a start has all go on Tibet, so it costs 5000 here.
		Assert.Equal(0f, Scene.Player.GetCoins());
		Assert.Equal(StageState.Constructing, Stage(StageID.Tibet).stageState);

		host.Wait(1.5f);
		// Tibet is still under construction after 1.5 s; pressing it again pays diamonds to finish
		// it at once.
		Assert.Equal(StageState.Constructing, Stage(StageID.Tibet).stageState);
		float diamonds = Scene.Player.GetDiamonds();
		Assert.True(host.Press("Stage_Tibet"));
		Assert.Equal(StageState.Unlocked, Stage(StageID.Tibet).stageState);
		Assert.Equal(diamonds - 6, Scene.Player.GetDiamonds());	// 30 minutes left at 0.2 a minute
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFewCoinsOpenTheFundingPanelAndSpendNothing()
	{
		GameHost host = OpenTab("StageTabButton");
		Assert.True(host.Press("Stage_Tibet"));
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());
		// Without enough coins the press opens the funding panel and leaves Tibet Locked with the
		// coins untouched.
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Equal(StageState.Locked, Stage(StageID.Tibet).stageState);

		GameModel.instance.AddCoins(4500, IncomeType.None);
		Assert.True(host.Press("Stage_Tibet"));
		// Diamonds are set to zero by subtracting the whole total, and the panel is destroyed so
		// the next find only sees a new one.
		GameModel.instance.playerModel.playerInfo.ChangeDiamonds(-Scene.Player.GetDiamonds());
		Object.Destroy(Object.FindObjectOfType<FundingPanelScript>().gameObject);
		host.Wait(0.1f);
		Assert.True(host.Press("Stage_Tibet"));	// no diamonds to speed it up
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());
		Assert.Equal(StageState.Constructing, Stage(StageID.Tibet).stageState);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SelectingABossProfileSwitchesTheBossAndIsSaved()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenTab("BossTabButton", false, save);
		GameModel.instance.AddDiamonds(10, IncomeType.None);
		Assert.True(host.Press("Boss_New"));
		host.Wait(0.5f);
		Assert.True(host.Press("YesButton"));
		host.Wait(1f);
		BossModel bossModel = GameModel.instance.bossModel;
		Assert.Equal(2, bossModel.GetTotalBossCustomizationProfiles());
		Assert.Equal(1, bossModel.currentSelectedBoss.bossIndex);
		// The 10 added to the 10 a start has are all spent, so the new profile costs 20 here.
		Assert.Equal(0f, Scene.Player.GetDiamonds());
		Assert.True(Shown(host, "Boss_1"));

		Assert.True(host.Press("Boss_0"));
		host.Wait(1f);
		Assert.Equal(0, bossModel.currentSelectedBoss.bossIndex);
		Assert.Equal(0, Scene.Player.lastSelectedBossIndex);
		Assert.NotNull(Scene.Boss);
		// Exactly one EditButton line must be listed.
		Assert.Single(host.ShowScreen(), l => l == "button EditButton");
		Assert.Empty(Engine.Exceptions);

		Scene.Start(save).Wait(1f);
		Assert.Equal(2, GameModel.instance.bossModel.GetTotalBossCustomizationProfiles());
		Assert.Equal(0, GameModel.instance.bossModel.currentSelectedBoss.bossIndex);
	}

	[Fact]
	public void ANewProfileWithTooFewDiamondsIsNotAdded()
	{
		GameHost host = OpenTab("BossTabButton");
		Assert.True(host.Press("Boss_New"));
		host.Wait(0.5f);
		Assert.True(host.Press("YesButton"));
		Assert.NotNull(Object.FindObjectOfType<FundingPanelScript>());
		Assert.Equal(1, GameModel.instance.bossModel.GetTotalBossCustomizationProfiles());
		// With only 10 diamonds, YesButton opens the funding panel and spends nothing.
		Assert.Equal(10f, Scene.Player.GetDiamonds());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheArrivalTimerCountsDownAndSurvivesARestart()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenTab("StageTabButton", false, save);
		GameModel.instance.AddCoins(4500, IncomeType.None);
		Assert.True(host.Press("Stage_Tibet"));
		host.Wait(2.5f);
		// Substring(16) removes the 16-character prefix "text TimerText: ", leaving the h:mm:ss
		// time.
		string timer = host.ShowScreen().Single(l => l.StartsWith("text TimerText: ")).Substring(16);
		// After 2.5 s of a 30-minute build the timer reads 0:29:5x.
		Assert.StartsWith("0:29:5", timer);
		Assert.True(Stage(StageID.Tibet).GetArrivingTimeLeft() < System.TimeSpan.FromMinutes(30));
		Assert.Equal(6f, Stage(StageID.Tibet).GetCostToSpeedUp());
		host.Wait(0.5f);

		// After the restart the build is still running with 29 to 30 minutes left, and the coins
		// stay spent.
		Scene.Start(save);
		StageInfo tibet = Stage(StageID.Tibet);
		Assert.Equal(StageState.Constructing, tibet.stageState);
		Assert.InRange(tibet.GetArrivingTimeLeft().TotalMinutes, 29, 30);
		Assert.Equal(0f, Scene.Player.GetCoins());
	}
}

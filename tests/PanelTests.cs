/*
 * Drives the game's panels through a GameHost as a player would: it presses named buttons, taps
 * screen points and waits game time, then checks the screen dump, the models and the scene
 * objects. Every test begins with Start, which clears the static delegates before Scene.Start
 * builds a fresh world. Tests that check saving pass a folder from Scene.NewSaveFolder, call
 * SaveGame and start again on that folder. CollectXP, ReachLevel and GrenadeOnHisHead build the
 * play state the panels need, and each test ends by asserting that Engine.Exceptions is empty.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The panels: options, objectives, level-up, the multiplier bar, alerts and confirmations.
public class PanelTests
{
	// Scene.Start builds a new world, but the game's static delegates keep the handlers of the
	// objects of earlier starts (the HUD and the bar never take theirs off): those are dropped first.
	static GameHost Start(string iSave = null)
	{
		// Assigning null drops every handler at once, whoever added it, so only the new world's
		// objects answer the next XP, multiplier, objective, language or boss-death event.
		PlayerInfo.updateXPDelegate = null;
		PlayerInfo.updateMultiplierDelegate = null;
		ObjectiveInfo.completeObjectiveDelegate = null;
		GameModel.changedLanguageDelegate = null;
		BossScript.bossDeathDelegate = null;
		// A null iSave is passed on as it is; the save tests pass the same folder twice to read
		// back what the first world saved.
		return Scene.Start(iSave);
	}

	/// <summary>
	/// The half-second wait lets the menu open before OptionButton is pressed. Each Press is
	/// asserted true, so a button that is not there fails here and not in a later step.
	/// </summary>
	static void OpenOptions(GameHost iHost)
	{
		Assert.True(iHost.Press("OpenMenuButton"));
		iHost.Wait(0.5f);
		Assert.True(iHost.Press("OptionButton"));
		iHost.Wait(0.1f);
	}

	// XP lying on the stage floor (items of a few points each), every item tapped as a player collects it.
	static void CollectXP(GameHost iHost, int iXP)
	{
		// The target counts from the XP already held, so the helper works at any level and after
		// XP added directly to the model.
		float target = Scene.Player.GetXP() + iXP;
		PlayScene.instance.DropXPOnGround(iXP);
		// Ends once the target is reached or after 2000 rounds, so drops that never come end in
		// the assertion below instead of looping forever.
		for (int i = 0; i < 2000 && Scene.Player.GetXP() < target; i++)
		{
			// Only XP items are picked; other drop types are left lying on the floor.
			StageDropItemScript drop = Object.FindObjectsOfType<StageDropItemScript>().FirstOrDefault(d => d.rewardType == RewardType.Xp);
			if (drop == null)
			{
				// No XP item is out yet, so 0.05 s of game time passes before looking again.
				iHost.Wait(0.05f);
				continue;
			}
			// Tap takes screen pixels, so the item's world position goes through the main camera
			// first.
			Vector3 p = PlayScene.instance.mainCamera.WorldToScreenPoint(drop.transform.position);
			iHost.Tap(p.x, p.y);
		}
		// Exact equality: the tapped items must add up to iXP, not merely reach it.
		Assert.Equal(target, Scene.Player.GetXP());
	}

	// Level iLevel reached in play, with the HUD's level-gated buttons brought back by the menu.
	static void ReachLevel(GameHost iHost, int iLevel)
	{
		// GetXPForLevel is used as the total XP for iLevel, so from a fresh start collecting that
		// much lands the player on that level.
		CollectXP(iHost, (int)Scene.Player.GetXPForLevel(iLevel));
		// Opening and then closing the menu is what brings back the HUD's level-gated buttons,
		// such as ObjectiveButton.
		Assert.True(iHost.Press("OpenMenuButton"));
		iHost.Wait(0.5f);
		Assert.True(iHost.Press("CloseMenuButton"));
		iHost.Wait(0.5f);
	}

	// A grenade tapped just above his head falls on it and goes off.
	static void GrenadeOnHisHead(GameHost iHost)
	{
		// The grenade is selected through PlayScene directly, and the 0.2 s wait lets the
		// selection take effect before the tap.
		PlayScene.instance.SelectWeapon(WeaponID.Grenade);
		iHost.Wait(0.2f);
		// The tap is aimed 0.1 right of and 0.3 above the head in world units, so the grenade
		// drops onto it. The 4 s wait covers the fall and the blast.
		Vector3 p = PlayScene.instance.mainCamera.WorldToScreenPoint(Scene.Boss.headTransform.position + new Vector3(0.1f, 0.3f, 0));
		iHost.Tap(p.x, p.y);
		iHost.Wait(4f);
	}

	static bool CompleteIconShown()
	{
		// The icon is hidden by moving it to GHConst.POS_OFF_SCREEN, so any other local position
		// counts as shown.
		return HUD.instance.objectiveCompleteIcon.transform.localPosition != GHConst.POS_OFF_SCREEN;
	}

	static string[] Descriptions(GameHost iHost)
	{
		// ShowScreen lines look like "text DescriptionText: Earn 500 coins". The prefix is 22
		// characters, so Substring(22) leaves the texts in screen order, and the result is empty
		// when no such line is on screen.
		return iHost.ShowScreen().Where(l => l.StartsWith("text DescriptionText: ")).Select(l => l.Substring(22)).ToArray();
	}

	// The stand-in's buttons take no touches, so a hold is its down event, frames, then the release's
	// up and pressed events.
	static void HoldButton(GameHost iHost, string iName, float iSeconds)
	{
		// First throws when no button has that name, which stops the test at once.
		tk2dButton button = Object.FindObjectsOfType<tk2dButton>().First(b => b.name == iName);
		// Each event is read from its non-public instance field on tk2dButton and is later called
		// with the button as its one argument.
		Func<string, Delegate> handler = e => (Delegate)typeof(tk2dButton).GetField(e, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button);
		handler("ButtonDownEvent").DynamicInvoke(button);
		// The wait between the down and up events is the hold time the button's handlers see.
		iHost.Wait(iSeconds);
		handler("ButtonUpEvent").DynamicInvoke(button);
		// Up comes before pressed, in the order a release raises them.
		handler("ButtonPressedEvent").DynamicInvoke(button);
	}

	//============ the jobs ========

	[Fact]
	public void OptionsTogglesAreSavedAndLinksOpenTheirURLs()
	{
		// A fresh folder means that the settings read back in the second world come only from this
		// test's save.
		string save = Scene.NewSaveFolder();
		GameHost host = Start(save);
		OpenOptions(host);
		Assert.Equal("Options", Scene.Text(host, "Title"));
		// Each press turns its setting from its default to off: the sound is muted, the boss voice
		// volume goes to 0, and the bubble and notifications are switched off.
		foreach (string button in new[] { "SoundButton", "BossVoiceButton", "BossTalkBubbleButton", "PushNotificationButton" })
			Assert.True(host.Press(button));
		Assert.True(GameModel.gameMuted);
		Assert.Equal(0, GameModel.bossVoiceVolume);
		Assert.False(GameModel.bossTalkBubbleIsOn);
		Assert.False(GameModel.allowNotification);

		// OpenedURLs keeps growing across tests, so only the entries after this count are
		// compared, in press order. The rate link comes from AdsModel and the other two are fixed.
		int opened = Application.OpenedURLs.Count;
		Assert.True(host.Press("RateButton"));
		Assert.True(host.Press("MoreGamesButton"));
		Assert.True(host.Press("StudioButton"));
		Assert.Equal(new[] { AdsModel.instance.GetRateGameURL(), "https://www.studio.example/games", "https://www.studio.example/" }, Application.OpenedURLs.Skip(opened));
		Assert.True(host.Press("CloseButton"));
		// CloseButton destroys the options panel, not just hides it.
		Assert.Null(Object.FindObjectOfType<OptionPanelScript>());
		// The save is written explicitly before the world is replaced.
		GameModel.instance.SaveGame();

		// The second world starts on the same folder, so all four settings must come back from the
		// save.
		host = Start(save);
		Assert.True(GameModel.gameMuted);
		Assert.Equal(0, GameModel.bossVoiceVolume);
		Assert.False(GameModel.bossTalkBubbleIsOn);
		Assert.False(GameModel.allowNotification);
		OpenOptions(host);
		OptionPanelScript panel = Object.FindObjectOfType<OptionPanelScript>();
		// With each setting off, its "off" sprite shows COLOR_REGULAR. Turning the sound back on
		// below makes that sprite COLOR_HIDDEN.
		Assert.Equal(GHConst.COLOR_REGULAR, panel.soundOffSprite.color);
		Assert.Equal(GHConst.COLOR_REGULAR, panel.bossVoiceOffSprite.color);
		Assert.Equal(GHConst.COLOR_REGULAR, panel.bossTalkBubbleOffSprite.color);
		Assert.Equal(GHConst.COLOR_REGULAR, panel.pushNotificationOffSprite.color);
		Assert.True(host.Press("SoundButton"));
		Assert.False(GameModel.gameMuted);
		Assert.Equal(GHConst.COLOR_HIDDEN, panel.soundOffSprite.color);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AFlagChangesTheLanguageAndTheOpenTextsAndIsKept()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = Start(save);
		// The collected XP raises the player from level 1 to level 2.
		CollectXP(host, 100);	// the multiplier bar shows from level 2
		OpenOptions(host);
		// The multiplier bar's description is checked in English before the language changes.
		Assert.Equal("x Multiplier", Scene.Text(host, "DescriptionText"));
		Assert.True(host.Press("LanguageButton"));
		Assert.Contains("button FlagFrance", host.ShowScreen());
		Assert.DoesNotContain("button FlagTurkey", host.ShowScreen());	// no texts in that language

		// The flag sets the language and closes the options panel, and texts already on screen are
		// redrawn in the new language.
		Assert.True(host.Press("FlagFrance"));
		Assert.Equal(Language.French, GameModel.language);
		Assert.Null(Object.FindObjectOfType<OptionPanelScript>());
		Assert.Equal("x Multiplicateur", Scene.Text(host, "DescriptionText"));
		// The menu is still open after the flag closes the options, so OptionButton is pressed
		// without reopening the menu.
		Assert.True(host.Press("OptionButton"));
		Assert.Equal("Options", Scene.Text(host, "Title"));
		Assert.Contains("text Text2: Note-nous", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);

		// The language is kept in the save and read back by the next start.
		Start(save);
		Assert.Equal(Language.French, GameModel.language);
		// Set back to English, because the other tests read English texts.
		GameModel.instance.ChangeLanguage(Language.English);
	}

	[Fact]
	public void HoldingTheStudioButtonShowsTheSupportCodeFromTheServer()
	{
		using GameServer.Server server = GameServer.Server.Start(0);
		// Port 0 lets the server take a free port, and the variable is set before Start so the
		// game's first calls go to this server.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		try
		{
			GameHost host = Start();
			// Waits for the start's sync to give the player a token, in up to 200 rounds of 0.05 s
			// game time plus 10 ms real sleep so the server's answer can arrive on its thread.
			for (int i = 0; i < 200 && Scene.Player.evtaZoToken == ""; i++)	// the start's sync answered
			{
				host.Wait(0.05f);
				Thread.Sleep(10);
			}
			OpenOptions(host);
			int opened = Application.OpenedURLs.Count;
			// A 2.2 s hold, not a tap, is what asks the server for the code; the panel titled GHID
			// appears when the answer comes in.
			HoldButton(host, "StudioButton", 2.2f);
			for (int i = 0; i < 200 && !host.ShowScreen().Contains("text Title: GHID"); i++)
			{
				host.Wait(0.05f);
				Thread.Sleep(10);
			}
			Assert.Contains("text Description: " + Scene.Player.deviceID, host.ShowScreen());
			// The hold's release opens no link, unlike a press of StudioButton.
			Assert.Equal(opened, Application.OpenedURLs.Count);
			Assert.Empty(Engine.Exceptions);
		}
		finally
		{
			// Cleared in finally so that later tests start without this server even when an
			// assertion fails.
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		}
	}

	[Fact]
	public void DeleteAccountAsksThenTellsHowByMail()
	{
		GameHost host = Start();
		OpenOptions(host);
		Assert.True(host.Press("DeleteAccountButton"));
		Assert.Contains("text Title: Delete Account", host.ShowScreen());
		// No closes the confirmation, so no Description text is left on screen.
		Assert.True(host.Press("NoButton"));
		Assert.Null(Scene.Text(host, "Description"));

		Assert.True(host.Press("DeleteAccountButton"));
		// Yes replaces the confirmation with an alert whose description tells how to ask for
		// deletion by mail.
		Assert.True(host.Press("YesButton"));
		Assert.Contains("accountdeletion@studio.example", Scene.Text(host, "Description"));
		// The alert's Yes closes only the alert; the options panel stays open.
		Assert.True(host.Press("YesButton"));
		Assert.Null(Scene.Text(host, "Description"));
		Assert.NotNull(Object.FindObjectOfType<OptionPanelScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMetObjectiveShowsTheIconAndCollectingPaysAndShiftsTheContainers()
	{
		GameHost host = Start();
		// Before the unlock level the HUD shows no objectives button.
		Assert.DoesNotContain("button ObjectiveButton", host.ShowScreen());
		ReachLevel(host, GHConst.LEVEL_TO_UNLOCK_OBJECTIVES);
		Assert.Contains("button ObjectiveButton", host.ShowScreen());
		Assert.False(CompleteIconShown());

		// With 1 HP left, a single grenade knocks the boss out.
		Scene.Boss.SetBossHealthTo(1);
		GrenadeOnHisHead(host);	// the knock-out meets "Knock out the boss once"
		Assert.Equal(ObjectiveState.Complete, ObjectiveModel.instance.GetObjectiveInfo(ObjectiveID.ObjBossKill1).objectiveState);
		Assert.True(CompleteIconShown());

		// Opening the objectives panel hides the complete icon again.
		Assert.True(host.Press("ObjectiveButton"));
		host.Wait(0.5f);
		Assert.False(CompleteIconShown());
		// The descriptions come in slot order A, B, C, and the first slot shows its progress as
		// 1/1.
		Assert.Equal(new[] { "Knock out the boss once", "Revive the boss once", "Earn 500 coins" }, Descriptions(host));
		Assert.Contains("text ProgressText: 1/1", host.ShowScreen());
		float diamonds = Scene.Player.GetDiamonds();
		Assert.True(host.Press("CollectButton"));
		// The 1.5 s wait lets the containers finish shifting after the collect.
		host.Wait(1.5f);

		// Collecting pays 5 diamonds and counts one collected objective. B and C move up, and a
		// new objective fills the last slot.
		Assert.Equal(diamonds + 5, Scene.Player.GetDiamonds());
		Assert.Equal("1", Scene.Text(host, "CollectedCount"));
		Assert.Equal(new[] { "Revive the boss once", "Earn 500 coins", "Knock out the boss 3 times" }, Descriptions(host));
		ObjectivePanelScript panel = Object.FindObjectOfType<ObjectivePanelScript>();
		// When the shift is done, each container is back at its anchor position.
		Assert.Equal(panel.positionA.position, panel.containerA.transform.position);
		Assert.Equal(panel.positionB.position, panel.containerB.transform.position);
		Assert.Equal(panel.positionC.position, panel.containerC.transform.position);
		// None of the remaining objectives is complete, so no collect button is shown.
		Assert.DoesNotContain("button CollectButton", host.ShowScreen());
		Assert.True(host.Press("CloseButton"));
		Assert.Null(Object.FindObjectOfType<ObjectivePanelScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnXPLevelUpToANewRankShowsThePanelAndPaysTheReward()
	{
		GameHost host = Start();
		// Added straight to the model, this puts the player 100 XP short of level 6, so the
		// collected XP crosses into the new rank during play.
		GameModel.instance.playerModel.AddXP(Scene.Player.GetXPForLevel(6) - 100);
		float diamonds = Scene.Player.GetDiamonds();
		CollectXP(host, 100);

		Assert.Equal(6, Scene.Player.GetLevel());
		// The panel appears as soon as the level is reached; its texts are read after 4 s.
		Assert.NotNull(Object.FindObjectOfType<LevelUpPanelScript>());
		host.Wait(4f);
		Assert.Equal("6", Scene.Text(host, "LevelText"));
		Assert.Equal("TRAINEE", Scene.Text(host, "NewRankText"));
		// The reward is rankUpDiamondReward from the server vars, and the panel shows the same
		// amount that is paid.
		Assert.Equal(GameModel.instance.serverVars.rankUpDiamondReward.ToString(), Scene.Text(host, "RewardText"));
		Assert.Equal(diamonds + GameModel.instance.serverVars.rankUpDiamondReward, Scene.Player.GetDiamonds());
		Assert.True(host.Press("DarkScreen"));
		Assert.Null(Object.FindObjectOfType<LevelUpPanelScript>());

		// Cycling the menu shows level 6 there and brings back the objectives button.
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.Equal("6", Scene.Text(host, "LevelText"));
		Assert.True(host.Press("CloseMenuButton"));
		host.Wait(0.5f);
		Assert.Contains("button ObjectiveButton", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheMultiplierBarShowsTheMultiplierAsItRises()
	{
		GameHost host = Start();
		// The bar shows from level 2, reached with these 100 XP.
		CollectXP(host, 100);
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		// With nothing extra the multiplier reads 100%.
		Assert.Equal("100%", Scene.Text(host, "PercentageText"));
		MultiplierBarScript bar = Object.FindObjectOfType<MultiplierBarScript>();

		Assert.True(host.Press("Weapon_MingVase"));	// one more weapon owned
		Assert.Equal("105%", Scene.Text(host, "PercentageText"));
		// At 105% the front bar fills 0.05 of maxBarWidth, so the bar shows only the part above
		// 100%, checked to 3 decimals.
		Assert.Equal(0.05f * bar.maxBarWidth, bar.frontBar.scale.x, 3);
		Assert.Equal(bar.orange, bar.frontBar.color);
		// A rise also spawns the increase effect in the scene.
		Assert.NotNull(GameObject.Find("IncreaseMultiplierEffect(Clone)"));

		Assert.True(host.Press("CloseMenuButton"));
		host.Wait(0.5f);
		// Closing the menu takes the bar's text off the screen.
		Assert.Null(Scene.Text(host, "PercentageText"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AlertAndConfirmationPanelsAnswerTheirCallersAndClose()
	{
		GameHost host = Start();
		PanelModel panels = HUD.instance.panelModel;
		string answer = null;
		// Each callback records which answer ran, so the test can tell which button called which
		// handler.
		panels.CreateConfirmationPanel(p => answer = "yes", p => answer = "no", p => answer = "close", "Title?", "Text?");
		host.Wait(0.1f);
		// "Text" is the label of the first button, which reads Yes on a confirmation.
		Assert.Equal("Yes", Scene.Text(host, "Text"));
		Assert.True(host.Press("NoButton"));
		Assert.Equal("no", answer);
		// No closes the panel and runs only its own callback.
		Assert.Null(Object.FindObjectOfType<PanelScript>());

		panels.CreateConfirmationPanel(p => answer = "yes", p => answer = "no", p => answer = "close", "Title?", "Text?");
		host.Wait(0.1f);
		// Tapping the dark background counts as a close, not as a No.
		Assert.True(host.Press("DarkScreen"));
		Assert.Equal("close", answer);

		// Null No and close handlers are accepted, and Yes still runs its callback.
		panels.CreateConfirmationPanel(p => answer = "yes", null, null, "Title?", "Text?");
		host.Wait(0.1f);
		Assert.True(host.Press("YesButton"));
		Assert.Equal("yes", answer);

		// An alert has one button, labelled Okay, that closes it.
		panels.CreateAlertPanel("Hello", "World");
		host.Wait(0.1f);
		Assert.Equal("World", Scene.Text(host, "Description"));
		Assert.Equal("Okay", Scene.Text(host, "Text"));
		Assert.True(host.Press("YesButton"));
		Assert.Null(Object.FindObjectOfType<PanelScript>());
		Assert.Empty(Engine.Exceptions);
	}

	//============ the rules ========

	[Fact]
	public void OnlyActiveObjectivesCountAndOnlyCompleteOnesAreCollected()
	{
		Start();
		ObjectiveModel model = ObjectiveModel.instance;
		// A fresh world starts with these three objectives in slots A, B and C.
		Assert.Equal(new[] { ObjectiveID.ObjBossKill1, ObjectiveID.ObjWakeUp1, ObjectiveID.ObjMoney1 }, new[] { model.objectiveA, model.objectiveB, model.objectiveC });

		// Progress is ignored for an objective that is not in a slot.
		model.AddToObjective(ObjectiveID.ObjTrivia30, 1);	// not active
		Assert.Equal(0, model.GetObjectiveInfo(ObjectiveID.ObjTrivia30).currentCount);
		// An objective cannot be collected before it is complete.
		Assert.False(model.CollectObjective(ObjectiveID.ObjMoney1));
		GameModel.instance.playerModel.AddCoins(800, IncomeType.None);
		// The 800 coins stop the progress at 500, the target.
		Assert.Equal(500, model.GetObjectiveInfo(ObjectiveID.ObjMoney1).currentCount);
		Assert.False(model.CollectObjective(ObjectiveID.ObjTrivia30));

		float diamonds = Scene.Player.GetDiamonds();
		// The first collect pays and returns true; the second returns false and pays nothing, so
		// only 5 diamonds are added.
		Assert.True(model.CollectObjective(ObjectiveID.ObjMoney1));
		Assert.False(model.CollectObjective(ObjectiveID.ObjMoney1));
		Assert.Equal(diamonds + 5, Scene.Player.GetDiamonds());
		// A and B keep their objectives, and the next one, ObjBossKill2, fills the freed slot and
		// becomes the newest.
		Assert.Equal(new[] { ObjectiveID.ObjBossKill1, ObjectiveID.ObjWakeUp1, ObjectiveID.ObjBossKill2 }, new[] { model.objectiveA, model.objectiveB, model.objectiveC });
		Assert.Equal(ObjectiveID.ObjBossKill2, model.newestObjective);
		Assert.Equal(1, model.numCollectedObjective);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALevelObjectiveStartsFromTheLevelNowAndTheSlotsAreKeptInTheSave()
	{
		string save = Scene.NewSaveFolder();
		Start(save);
		ObjectiveModel model = ObjectiveModel.instance;
		// The XP goes in first, so "Reach level 6" is complete the moment it enters a slot.
		GameModel.instance.playerModel.AddXP(Scene.Player.GetXPForLevel(6));
		// Collect until "Reach level 6" comes into a slot: it is complete as it comes.
		while (model.GetObjectiveInfo(ObjectiveID.ObjLevel6).objectiveState == ObjectiveState.InProgress)
		{
			// Slot A is always filled to its target and collected, which moves the later
			// objectives up.
			ObjectiveInfo info = model.GetObjectiveInfo(model.objectiveA);
			info.AddProgress(info.targetCount);
			Assert.True(model.CollectObjective(info.objectiveID));
		}
		Assert.Equal(ObjectiveState.Complete, model.GetObjectiveInfo(ObjectiveID.ObjLevel6).objectiveState);
		// The slots and the count are taken before the save so they can be compared after the
		// reload.
		ObjectiveID[] slots = { model.objectiveA, model.objectiveB, model.objectiveC };
		int collected = model.numCollectedObjective;
		GameModel.instance.SaveGame();

		Start(save);
		model = ObjectiveModel.instance;
		Assert.Equal(slots, new[] { model.objectiveA, model.objectiveB, model.objectiveC });
		Assert.Equal(collected, model.numCollectedObjective);
		// An objective collected before the save comes back Hidden.
		Assert.Equal(ObjectiveState.Hidden, model.GetObjectiveInfo(ObjectiveID.ObjBossKill1).objectiveState);
		Assert.Equal(ObjectiveState.Complete, model.GetObjectiveInfo(ObjectiveID.ObjLevel6).objectiveState);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WhenAllAreCollectedPrestigeStartsThemOverAndOpensTheSecretStageOnce()
	{
		GameHost host = Start();
		ObjectiveModel model = ObjectiveModel.instance;
		ReachLevel(host, GHConst.LEVEL_TO_UNLOCK_OBJECTIVES);
		// When every objective is collected, slot A is left None and the loop ends.
		while (model.objectiveA != ObjectiveID.None)
		{
			ObjectiveInfo info = model.GetObjectiveInfo(model.objectiveA);
			info.AddProgress(info.targetCount);
			Assert.True(model.CollectObjective(info.objectiveID));
		}
		Assert.Equal(model.totalNumObjective, model.numCollectedObjective);

		Assert.True(host.Press("ObjectiveButton"));
		host.Wait(0.5f);
		// With everything collected, the panel lists no descriptions and offers prestige.
		Assert.Empty(Descriptions(host));
		// Prestige counts once, resets the collected count, puts ObjBossKill1 back in slot A and
		// sets ObjLevel6 in progress again.
		Assert.True(host.Press("PrestigeButton"));
		Assert.Equal(1, model.prestigeModeCount);
		Assert.Equal(0, model.numCollectedObjective);
		Assert.Equal(ObjectiveID.ObjBossKill1, model.objectiveA);
		Assert.Equal(ObjectiveState.InProgress, model.GetObjectiveInfo(ObjectiveID.ObjLevel6).objectiveState);
		// The first prestige moves play to the secret stage, closes the objectives panel and opens
		// an alert that says so.
		Assert.Equal(StageID.Secret, PlayScene.instance.GetCurrentStageID());
		Assert.Equal("You are now in prestige mode 1. The secret stage is now open!", Scene.Text(host, "Description"));
		Assert.Null(Object.FindObjectOfType<ObjectivePanelScript>());
		Assert.True(host.Press("YesButton"));

		// The stage is changed before the second round, so the check below shows that the second
		// prestige does not move play.
		PlayScene.instance.SelectStage(StageID.Office);
		while (model.objectiveA != ObjectiveID.None)
		{
			ObjectiveInfo info = model.GetObjectiveInfo(model.objectiveA);
			info.AddProgress(info.targetCount);
			model.CollectObjective(info.objectiveID);
		}
		Assert.True(host.Press("ObjectiveButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("PrestigeButton"));
		Assert.Equal(2, model.prestigeModeCount);
		Assert.Equal(StageID.Office, PlayScene.instance.GetCurrentStageID());
		Assert.Equal("You are now in prestige mode 2.", Scene.Text(host, "Description"));
		Assert.True(host.Press("YesButton"));
		Assert.True(host.Press("ObjectiveButton"));
		// The objectives panel shows one prestige icon per prestige count.
		Assert.Equal(2, Object.FindObjectsOfType<tk2dSprite>().Count(s => s.name == "PrestigeIcon(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Theory]
	[InlineData(99, 1, false, false)]
	[InlineData(100, 2, true, false)]
	[InlineData(1500, 6, true, true)]
	public void LevelsFollowTheXPAndOnlyANewRankBringsThePanelAndItsReward(int xp, int level, bool leveledUp, bool newRank)
	{
		Start();
		float diamonds = Scene.Player.GetDiamonds();
		// Both flags stay null unless the delegate runs, so the false cases show that it runs on
		// every AddXP with the level-up flag false.
		bool? sawLevelUp = null, sawNewRank = null;
		PlayerInfo.UpdateXPDelegate seen = (x, r, l, n) => { sawLevelUp = l; sawNewRank = n; };
		PlayerInfo.updateXPDelegate += seen;
		GameModel.instance.playerModel.AddXP(xp);
		// Removed before the frame, so only this AddXP is seen.
		PlayerInfo.updateXPDelegate -= seen;
		// One frame lets a level-up panel appear if the new rank opened one.
		Engine.Frame();

		// Traced: 99 XP stays at level 1, 100 reaches level 2 with no new rank, and 1500 reaches
		// level 6, where a new rank brings the panel and rankUpDiamondReward.
		Assert.Equal(level, Scene.Player.GetLevel());
		Assert.Equal(leveledUp, sawLevelUp);
		Assert.Equal(newRank, sawNewRank);
		Assert.Equal(newRank, Object.FindObjectOfType<LevelUpPanelScript>() != null);
		Assert.Equal(diamonds + (newRank ? GameModel.instance.serverVars.rankUpDiamondReward : 0), Scene.Player.GetDiamonds());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheLevelUpPanelCannotBeClosedInItsFirstSecondAndAHalf()
	{
		GameHost host = Start();
		GameModel.instance.playerModel.AddXP(1500);
		host.Wait(1f);
		// At 1 s the tap is taken but ignored, and the panel stays.
		Assert.True(host.Press("DarkScreen"));
		Assert.NotNull(Object.FindObjectOfType<LevelUpPanelScript>());
		// At 1.6 s, past the 1.5 s lock, the same tap closes it.
		host.Wait(0.6f);
		Assert.True(host.Press("DarkScreen"));
		Assert.Null(Object.FindObjectOfType<LevelUpPanelScript>());
		Assert.Empty(Engine.Exceptions);
	}
}

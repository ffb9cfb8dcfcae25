/*
 * Exercises weapon selection, purchase, upgrade, part assembly and firing. The tests press named
 * buttons or tap, hold and drag at screen points, then check weapon levels, the current weapon,
 * the coins, the boss's HP and which objects remain in the scene. OpenGunList presses main-menu
 * buttons, so it needs a started host; StartWithAK47 builds on it. Some tests restart over a save
 * folder to check that levels and assembly survive. Several overwrite a field on a live manager so
 * that a cooldown, a cap or a spray can be reached quickly.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponTests
{
	static WeaponInfo Info(WeaponID iWeaponID)
	{
		return GameModel.instance.GetWeaponInfo(iWeaponID);
	}

	static void OpenGunList(GameHost host)
	{
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("CategoryButtonGun"));
		host.Wait(0.2f);
	}

	// An owned gun picked on the weapon tab, with AK47 as a gun that the game already owns.
	static GameHost StartWithAK47()
	{
		GameHost host = Scene.Start();
		Info(WeaponID.AK47).UnlockWeapon();
		OpenGunList(host);
		Assert.True(host.Press("Weapon_AK47"));
		Assert.True(host.Press("CloseMenuButton"));
		host.Wait(1f);
		return host;
	}

	[Fact]
	public void PickingOwnedGunsSelectsThemAndThePreviousOneComesBack()
	{
		GameHost host = Scene.Start();
		Info(WeaponID.AK47).UnlockWeapon();
		Info(WeaponID.SnowballGun).UnlockWeapon();
		OpenGunList(host);
		// No message shows until a gun is picked. The first pick shows the shooting hint and
		// clears the AK47's new flag.
		Assert.Null(Scene.Text(host, "MessageText"));
		Assert.True(host.Press("Weapon_AK47"));
		Assert.Equal(WeaponID.AK47, PlayScene.instance.GetCurrentWeaponID());
		Assert.Equal("Tap the boss to shoot!", Scene.Text(host, "MessageText"));
		Assert.False(Info(WeaponID.AK47).isWeaponNew);
		Assert.True(host.Press("Weapon_SnowballGun"));
		host.Wait(0.2f);
		Assert.Equal(WeaponID.SnowballGun, PlayScene.instance.GetCurrentWeaponID());
		// Picking a second gun leaves two WeaponManager objects, so the earlier one is kept for
		// SwapPreviousWeapon to return to.
		Assert.Equal(2, Object.FindObjectsOfType<WeaponManager>().Length);

		PlayScene.instance.SwapPreviousWeapon();
		Assert.Equal(WeaponID.AK47, PlayScene.instance.GetCurrentWeaponID());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALockedGunIsBoughtOnlyWithEnoughCoins()
	{
		GameHost host = Scene.Start();
		float coins = Scene.Player.GetCoins();
		// The test depends on the starting balance being below the AK47's price; the first press
		// then leaves it Locked and spends nothing.
		Assert.True(coins < Info(WeaponID.AK47).costCoin);
		OpenGunList(host);
		Assert.True(host.Press("Weapon_AK47"));
		Assert.Equal(WeaponLevel.Locked, Info(WeaponID.AK47).weaponLevel);
		Assert.Equal(coins, Scene.Player.GetCoins());

		// Adding exactly costCoin lets the next press buy the gun. It becomes Unlocked and
		// selected, and the balance falls back to its starting value, which CoinText shows as a
		// whole number.
		GameModel.instance.playerModel.AddCoins(Info(WeaponID.AK47).costCoin, IncomeType.None);
		Assert.True(host.Press("Weapon_AK47"));
		host.Wait(0.5f);
		Assert.Equal(WeaponLevel.Unlocked, Info(WeaponID.AK47).weaponLevel);
		Assert.Equal(coins, Scene.Player.GetCoins());
		Assert.Equal(WeaponID.AK47, PlayScene.instance.GetCurrentWeaponID());
		Assert.Equal(((int)coins).ToString(), Scene.Text(host, "CoinText"));
	}

	[Fact]
	public void AnUpgradeIsPaidAndKeptInTheSave()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = Scene.Start(save);
		Info(WeaponID.AK47).UnlockWeapon();
		GameModel.instance.playerModel.AddCoins(Info(WeaponID.AK47).costUpgrade, IncomeType.None);
		float coins = Scene.Player.GetCoins();
		OpenGunList(host);
		// In upgrade mode a press pays costUpgrade instead of selecting, taking the unlocked AK47
		// straight to Maxed. Leaving for the stage tab ends the mode.
		Assert.True(host.Press("UpgradeWeaponButton"));
		Assert.True(HUD.instance.mainMenu.isInUpgradeMode);
		Assert.True(host.Press("Weapon_AK47"));
		Assert.Equal(WeaponLevel.Maxed, Info(WeaponID.AK47).weaponLevel);
		Assert.Equal(coins - Info(WeaponID.AK47).costUpgrade, Scene.Player.GetCoins());
		Assert.True(host.Press("StageTabButton"));
		Assert.False(HUD.instance.mainMenu.isInUpgradeMode);
		host.Wait(1f);

		Scene.Start(save);
		Assert.Equal(WeaponLevel.Maxed, Info(WeaponID.AK47).weaponLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APartsMadeWeaponIsAssembledOverTimeAndTheSaveKeepsIt()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = Scene.Start(save);
		WeaponModel weapons = GameModel.instance.weaponModel;
		WeaponPartID[] parts = Info(WeaponID.SteamPunk).GetWeaponPartsID();
		int[] counts = Info(WeaponID.SteamPunk).GetWeaponPartCounts();
		// One part short: nothing is taken.
		for (int i = 0; i < parts.Length; i++)
			weapons.AddWeaponPart(parts[i], counts[i] - (i == 0 ? 1 : 0));
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("CategoryButtonMagic"));
		// SteamPunk has to be scrolled to in the magic list before its button can be pressed.
		Assert.True(host.Scroll("WeaponScrollListMagic", 0.75f));
		Assert.True(host.Press("Weapon_SteamPunk"));
		Assert.Equal(WeaponLevel.Locked, Info(WeaponID.SteamPunk).weaponLevel);
		// With counts of 3 and 2, for example, the loop adds 2 and 2. The press is refused and the
		// second part still counts 2, so nothing was taken.
		Assert.Equal(counts[1], weapons.GetWeaponPartCount(parts[1]));

		// All of them: they are taken and the timer runs; a second press waits for it.
		weapons.AddWeaponPart(parts[0], 1);
		Assert.True(host.Press("Weapon_SteamPunk"));
		// A second press while Assembling takes nothing more and keeps the level; every part count
		// is zero.
		Assert.True(host.Press("Weapon_SteamPunk"));
		Assert.Equal(WeaponLevel.Assembling, Info(WeaponID.SteamPunk).weaponLevel);
		Assert.All(parts, part => Assert.Equal(0, weapons.GetWeaponPartCount(part)));
		host.Wait(1f);
		// One second after the start the timer reads 0:59 and some seconds, so assembly runs for
		// an hour.
		Assert.StartsWith("0:59:", Scene.Text(host, "TimerText"));

		// Restarted an hour later: the clock the game reads is the device's, so the start moves back.
		host = Scene.Start(save);
		Assert.Equal(WeaponLevel.Assembling, Info(WeaponID.SteamPunk).weaponLevel);
		// Moving assembleStartTime 60 minutes earlier means the next check finds the hour elapsed.
		// The weapon turns Unlocked with the ready message, and a further restart keeps it.
		Info(WeaponID.SteamPunk).assembleStartTime = Info(WeaponID.SteamPunk).assembleStartTime.AddMinutes(-60);
		host.Wait(1f);
		Assert.Equal(WeaponLevel.Unlocked, Info(WeaponID.SteamPunk).weaponLevel);
		Assert.Equal("Your weapon is ready!", Scene.Text(host, "MessageText"));

		Scene.Start(save);
		Assert.Equal(WeaponLevel.Unlocked, Info(WeaponID.SteamPunk).weaponLevel);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AGunFiredAtTheBossTakesHisHPAndDropsCoins()
	{
		GameHost host = StartWithAK47();
		BossScript boss = Scene.Boss;
		float hp = boss.currentHP;
		host.Tap(900, 300);
		host.Wait(1f);
		// One tap takes exactly 5 HP and leaves drop items; a one-second hold keeps firing for
		// more than 20.
		Assert.Equal(hp - 5, boss.currentHP);
		Assert.NotEmpty(Object.FindObjectsOfType<StageDropItemScript>());

		host.Hold(900, 300, 1f);
		host.Wait(1f);
		Assert.True(boss.currentHP < hp - 20);
		Assert.Empty(Engine.Exceptions);
	}

	// Shots start on the barrel: the Taser held low, near the floor, still reaches the boss.
	[Fact]
	public void ATaserHeldLowShootsFromItsBarrelAndHurtsTheBoss()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.TaserGun);
		host.Wait(0.2f);
		float hp = Scene.Boss.currentHP;
		host.Hold(250, 62, 0.35f);
		host.Wait(1f);
		Assert.True(Scene.Boss.currentHP < hp);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ATapWithinTheCooldownDoesNotFireAndTheMaximumCountCapsTheWeaponsOut()
	{
		GameHost host = StartWithAK47();
		BossScript boss = Scene.Boss;
		float hp = boss.currentHP;
		host.Tap(900, 300);
		host.Tap(900, 300);
		host.Wait(1f);
		// The second tap falls within the cooldown, so only one 5-HP hit lands.
		Assert.Equal(hp - 5, boss.currentHP);

		// The javelin launcher's targets stay where they are tapped, on the boss too (he is not
		// dragged), until its missile comes down.
		Info(WeaponID.JavelinLauncher).UnlockWeapon();
		PlayScene.instance.SelectWeapon(WeaponID.JavelinLauncher);
		host.Wait(0.5f);
		JavelinLauncherWeaponManager launcher = Object.FindObjectOfType<JavelinLauncherWeaponManager>();
		// With the cooldowns zeroed, three quick taps could all fire, so only the launcher's cap
		// holds them to two C4WeaponScript targets.
		launcher.coolDownClick = new float[] { 0, 0 };
		// The tap point is the boss's head raised 0.1 units and projected to screen space.
		Vector3 head = PlayScene.instance.mainCamera.WorldToScreenPoint(boss.head.transform.position + Vector3.up * 0.1f);
		hp = boss.currentHP;
		for (int i = 0; i < 3; i++)
			host.Tap(head.x, head.y);
		Assert.Equal(2, Object.FindObjectsOfType<C4WeaponScript>().Length);
		host.Wait(3f);
		// Three seconds later the targets are gone and the boss is hurt, so the cap is free again
		// and one new tap places one target.
		Assert.Empty(Object.FindObjectsOfType<C4WeaponScript>());
		Assert.True(boss.currentHP < hp);
		host.Tap(300, 500);
		Assert.Single(Object.FindObjectsOfType<C4WeaponScript>());
		Assert.Empty(Engine.Exceptions);
	}

	// The Steam Punk's three turrets, fired into the right wall by a drag that passes the gun: at that
	// cap a tap fires nothing and still puts the gun away.
	[Fact]
	public void AGunAtItsCapFiresNothingAndIsStillPutAway()
	{
		GameHost host = Scene.Start();
		Info(WeaponID.SteamPunk).UnlockWeapon();
		PlayScene.instance.SelectWeapon(WeaponID.SteamPunk);
		host.Wait(0.2f);
		// The drag sweeps right to left across the gun over 3.6 seconds, and the further 1.6
		// seconds pass before the three turrets are counted.
		host.Drag(1130, 630, 200, 630, 3.6f);
		host.Wait(1.6f);
		Assert.Equal(3, Object.FindObjectsOfType<SteamPunkWeaponScript>().Length);
		host.Tap(300, 500);
		Assert.Equal(3, Object.FindObjectsOfType<SteamPunkWeaponScript>().Length);
		// At the cap the tap adds no turret, yet the manager is still moved to
		// GHConst.POS_OFF_SCREEN.
		Assert.Equal(GHConst.POS_OFF_SCREEN, Object.FindObjectOfType<SteamPunkWeaponManager>().transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	// A bottle's spray weakens as it runs dry; the first shot after the reload flies again.
	[Theory]
	[InlineData(WeaponID.SauceGun)]
	[InlineData(WeaponID.Squid)]
	public void TheFirstShotAfterABottleIsRefilledFlies(WeaponID iWeaponID)
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(iWeaponID);
		host.Wait(0.2f);
		GameObject spray = Resources.Load("Weapons/BazookaBackSmoke") as GameObject;
		// All three spray slots get the same loaded prefab.
		Object.FindObjectOfType<GunWeaponManager>().shotPSOnBulletCreationPrefab = new[] { spray, spray, spray };
		// Twenty-one taps 0.2 seconds apart empty the bottle, and the two-second wait covers the
		// refill before the test shot.
		for (int i = 0; i < 21; i++)
		{
			host.Tap(900, 300);
			host.Wait(0.2f);
		}
		host.Wait(2f);
		host.Tap(900, 300);
		host.Wait(0.05f);
		// Single also requires exactly one projectile of this weapon in the scene at that moment;
		// its speed must exceed 1.
		WeaponScript shot = Object.FindObjectsOfType<WeaponScript>().Single(w => w.weaponID == iWeaponID);
		Assert.True(shot.GetComponent<Rigidbody>().velocity.magnitude > 1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachExtraFingerWeakensTheWeapons()
	{
		Scene.Start();
		// expected[n - 1] is the multiplier with n fingers down: 1, 0.6, 0.45, then 0.4 for four
		// or more. With no touches it returns to 1.
		float[] expected = { 1f, 0.6f, 0.45f, 0.4f, 0.4f };
		for (int fingers = 1; fingers <= expected.Length; fingers++)
		{
			Input.SetTouches(Enumerable.Range(0, fingers).Select(i => new Touch { fingerId = i, phase = TouchPhase.Stationary }).ToArray());
			Assert.Equal(expected[fingers - 1], PlayScene.instance.GetWeaponMultitouchNerfAmount());
		}
		Input.SetTouches();
		Assert.Equal(1f, PlayScene.instance.GetWeaponMultitouchNerfAmount());
	}

	[Fact]
	public void ThePoolsOverwriteTheirOldestObjectAndRemoveTheOldestOfAWeapon()
	{
		GameHost host = Scene.Start();
		GameObject shell = Resources.Load("Weapons/AK47Shell") as GameObject;
		// Fifty-one shells from one prefab: one frame later the first is destroyed while the
		// second and the last remain, so the 51st pushed out the oldest.
		GameObject[] shells = Enumerable.Range(0, 51).Select(i => WeaponManagerHandler.InstantiateWeapon(shell)).ToArray();
		host.Wait(1f / 60);
		Assert.True(shells[0] == null);
		Assert.True(shells[1] != null);
		Assert.True(shells[50] != null);

		GameObject bullet = Resources.Load("Weapons/AK47Bullet") as GameObject;
		GameObject first = WeaponManagerHandler.InstantiateWeapon(bullet, GHConst.POS_OFF_SCREEN);
		GameObject second = WeaponManagerHandler.InstantiateWeapon(bullet, GHConst.POS_OFF_SCREEN + Vector3.right);
		// RemoveWeaponGO for AK47 with 3 returns the earlier of the two bullets, which is gone
		// after the wait. With 0 it returns null.
		Assert.Same(first, WeaponManagerHandler.RemoveWeaponGO(WeaponID.AK47, 3));
		host.Wait(0.1f);
		Assert.True(first == null);
		Assert.True(second != null);
		Assert.Null(WeaponManagerHandler.RemoveWeaponGO(WeaponID.AK47, 0));
		Assert.Empty(Engine.Exceptions);
	}
}

/*
 * Checks the creature weapons. Each test selects a weapon on a newly started game, taps world
 * points mapped to pixels, waits, and asserts on that weapon's WeaponScript objects, the boss HP
 * and where the creatures end up. The theory makes one creature per weapon, waits long enough for
 * it to hurt the boss, then waits out the rest of its life. Other tests cover the count limit, the
 * titan's single instance, clinging to walls, kamikaze spawn corners and LWFSprite clip callbacks.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CreatureWeaponTests
{
	// The weapon as the weapon tab selects it, on a started game with the boss standing.
	static GameHost Pick(WeaponID iWeapon)
	{
		GameHost host = Scene.Start();
		host.Wait(1f);
		PlayScene.instance.SelectWeapon(iWeapon);
		host.Wait(0.1f);
		return host;
	}

	// The main camera shows world (x, y) at screen (568 + 320x, 320 + 320y).
	static void TapAt(GameHost host, float x, float y)
	{
		// For example world (0.5, -0.5) becomes pixel (728, 160).
		host.Tap(568 + 320 * x, 320 + 320 * y);
	}

	static WeaponScript[] Creatures(WeaponID iWeapon)
	{
		// Filtering on weaponID keeps creatures of other weapons out of the count.
		return Object.FindObjectsOfType<WeaponScript>().Where(w => w.weaponID == iWeapon).ToArray();
	}

	/// <summary>
	/// Each row gives the weapon, the tap point in world units, the seconds until its first hit,
	/// and the further seconds until it is gone; 0.5 s of slack is added to the last.
	/// </summary>
	[Theory]
	[InlineData(WeaponID.JackBox, 0.45f, -0.5f, 9f, 20f)]
	[InlineData(WeaponID.Snake, 0.3f, -0.9f, 4f, 12f)]
	[InlineData(WeaponID.Zombie, 0.5f, 0.5f, 8f, 3f)]
	[InlineData(WeaponID.Crabs, 0.5f, 0f, 8f, 8f)]
	[InlineData(WeaponID.Kamikaze, 0.2f, -0.3f, 1f, 0f)]
	[InlineData(WeaponID.AirTroop, 0.5f, 0.5f, 3f, 13f)]
	[InlineData(WeaponID.FlyingBird, 0.6f, -0.2f, 0.5f, 8f)]
	[InlineData(WeaponID.Mosquito, 0.5f, 0f, 4f, 1f)]
	[InlineData(WeaponID.TadPole, 0.6f, -0.4f, 1f, 2.5f)]
	[InlineData(WeaponID.SandWorm, 0.1f, 0.2f, 0.5f, 13f)]
	public void ATapMakesACreatureThatHurtsTheBossAndGoesWhenItsTimeIsUp(WeaponID iWeapon, float iX, float iY, float iAttackTime, float iRestOfLife)
	{
		GameHost host = Pick(iWeapon);
		float hp = Scene.Boss.currentHP;

		TapAt(host, iX, iY);
		Assert.Single(Creatures(iWeapon));
		host.Wait(iAttackTime);
		Assert.True(Scene.Boss.currentHP < hp);
		// A hit on the boss drops coins, so a coin drop is a second sign that the attack landed.
		Assert.Contains(Object.FindObjectsOfType<StageDropItemScript>(), d => d.rewardType == RewardType.Coins);

		host.Wait(iRestOfLife + 0.5f);
		Assert.Empty(Creatures(iWeapon));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASandWormRisingIntoSomethingElseLeavesTheBossWhereHeIs()
	{
		GameHost host = Pick(WeaponID.Crowbar);
		// A crowbar dropped on the floor away from the boss, then a worm rising under it.
		host.Tap(200, 400);
		host.Wait(1f);
		PlayScene.instance.SelectWeapon(WeaponID.SandWorm);
		host.Wait(0.1f);
		Vector3 head = Scene.Boss.headTransform.position;

		host.Tap(200, 200);
		host.Wait(1f);
		// The head x must match to one decimal place and HP must equal 200, so the rising worm
		// neither moved nor hurt him.
		Assert.Equal(head.x, Scene.Boss.headTransform.position.x, 1);
		Assert.Equal(200f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTitanRisesAtTheFirstTapAndStrikesWhereEachLaterTapIsUntilDeselected()
	{
		GameHost host = Pick(WeaponID.TapTitan);
		float hp = Scene.Boss.currentHP;

		TapAt(host, 0.3f, 0f);
		host.Wait(1f);
		// Assert.Single returns the one titan; it rises at the bottom edge, at y equal to minus
		// the camera's orthographic size.
		WeaponScript titan = Assert.Single(Creatures(WeaponID.TapTitan));
		Assert.Equal(-PlayScene.instance.mainCamera.orthographicSize, titan.transform.position.y, 2);
		Assert.True(Scene.Boss.currentHP < hp);

		hp = Scene.Boss.currentHP;
		TapAt(host, -0.2f, 0.3f);
		host.Wait(1f);
		// A later tap moves the same titan to x -0.2 instead of making a second one.
		Assert.Same(titan, Assert.Single(Creatures(WeaponID.TapTitan)));
		Assert.Equal(-0.2f, titan.transform.position.x, 2);
		Assert.True(Scene.Boss.currentHP < hp);

		// Selecting another weapon removes the titan.
		PlayScene.instance.SelectWeapon(WeaponID.Zombie);
		host.Wait(0.1f);
		Assert.Empty(Creatures(WeaponID.TapTitan));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheMaximumCountStopsOneMoreUntilACreatureGoes()
	{
		GameHost host = Pick(WeaponID.Zombie);
		// Four taps 0.3 s apart make only three zombies.
		for (int i = 0; i < 4; i++)
		{
			TapAt(host, 0.5f, 0.5f);
			host.Wait(0.3f);
		}
		Assert.Equal(3, Creatures(WeaponID.Zombie).Length);

		// After 10 s all of them are gone, and one tap makes a new zombie at once, with no wait.
		host.Wait(10f);
		Assert.Empty(Creatures(WeaponID.Zombie));
		TapAt(host, 0.5f, 0.5f);
		Assert.Single(Creatures(WeaponID.Zombie));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AClipPlayedOnceReportsItsEndAndItsHitWindowWhileALoopedClipNeverEnds()
	{
		Scene.Start();
		LWFSprite sprite = new GameObject("lwf").AddComponent<LWFSprite>();
		// Frames 5 to 7 form the hit window that weaponActiveDelegate reports as it opens and
		// closes.
		sprite.activeStartFrames = new int[]{5};
		sprite.activeEndFrames = new int[]{7};
		int ends = 0;
		string windows = "";
		sprite.animationCompleteDelegate += (iStart, iEnd) => ends++;
		sprite.weaponActiveDelegate += iActive => windows += iActive ? "1" : "0";

		// One play of frames 0 to 10 records "010" and a single completion.
		sprite.PlayClipOnce(0, 10);
		Engine.Run(1f);
		Assert.Equal(1, ends);
		Assert.Equal("010", windows);

		// The windows string keeps growing across both plays, so its first ten characters are the
		// "010" from the single play followed by "0101010" from the loop; ends stays 1 because a
		// loop never completes.
		sprite.PlayLoopedClip(0, 10);
		Engine.Run(2f);
		Assert.Equal(1, ends);
		Assert.Equal("0100101010", windows.Substring(0, 10));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMosquitoBuzzesBitesOnlyOnceItStopsWanderingThenClingsSilently()
	{
		GameHost host = Pick(WeaponID.Mosquito);
		float hp = Scene.Boss.currentHP;

		TapAt(host, 0.2f, -0.9f);
		MosquitoWeaponScript mosquito = Object.FindObjectOfType<MosquitoWeaponScript>();
		// After 0.5 s the looping buzz plays and the boss is not yet hurt.
		host.Wait(0.5f);
		AudioSource buzz = mosquito.GetComponentInChildren<AudioSource>();
		Assert.True(buzz.isPlaying && buzz.loop);
		Assert.Equal(hp, Scene.Boss.currentHP);

		// Once it bites, its parent is a BodyPart of the boss and the buzz has stopped.
		host.Wait(2.5f);
		Assert.True(Scene.Boss.currentHP < hp);
		Assert.NotNull(mosquito.transform.parent.GetComponent<BodyPart>());
		Assert.False(buzz.isPlaying);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASnakeClingsToTheNearestWall()
	{
		GameHost host = Pick(WeaponID.Snake);
		StageScript stage = PlayScene.instance.GetCurrentStage();

		// A tap near the floor and one at the far left, pixel (56, 352), put one snake on each
		// wall, parented to that wall object.
		TapAt(host, 0.3f, -0.9f);
		host.Wait(0.3f);
		TapAt(host, -1.6f, 0.1f);
		host.Wait(0.3f);

		WeaponScript[] snakes = Creatures(WeaponID.Snake);
		Assert.Contains(snakes, s => s.transform.parent.gameObject == stage.bottomWall);
		Assert.Contains(snakes, s => s.transform.parent.gameObject == stage.leftWall);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASnakeWhoseTimeIsUpLeavesWithoutStrikingABossDraggedIntoIt()
	{
		GameHost host = Pick(WeaponID.Snake);
		// A fixed seed makes the snake's random choices repeat on every run.
		Random.InitState(3);
		TapAt(host, -1.6f, 0.1f);
		WeaponScript snake = Assert.Single(Creatures(WeaponID.Snake));

		// Its 12 s are up and it plays its exit as the boss is dragged onto it.
		host.Wait(12.1f);
		Vector3 body = PlayScene.instance.mainCamera.WorldToScreenPoint(Scene.Boss.bodyTransform.position);
		// The boss body is dragged to pixel (60, 300), near the left-wall snake at (56, 352);
		// within 0.6 s the snake is destroyed and HP equals 200.
		host.Drag(body.x, body.y, 60, 300, 0.2f);
		host.Wait(0.6f);
		Assert.False(snake);
		Assert.Equal(200f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AKamikazeDivesFromTheTopCornerAcrossFromTheTouch()
	{
		GameHost host = Pick(WeaponID.Kamikaze);

		// A touch right of centre starts the kamikaze left of x -1.
		TapAt(host, 0.5f, 0f);
		Assert.True(Creatures(WeaponID.Kamikaze)[0].transform.position.x < -1f);
		host.Wait(1f);
		TapAt(host, -0.5f, 0f);
		// Single also proves that the first kamikaze has already gone; a touch on the left starts
		// the new one in the top right, beyond x 1 and y 1.
		WeaponScript bomber = Creatures(WeaponID.Kamikaze).Single();
		Assert.True(bomber.transform.position.x > 1f && bomber.transform.position.y > 1f);
		Assert.Empty(Engine.Exceptions);
	}
}

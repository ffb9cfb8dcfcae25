using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Thrown, launched and exploding weapons, picked as from the weapon tab and used by touches on the screen.
public class ThrownWeaponTests
{
	// Screen point of a world point (orthographic camera of size 1 on a 1136x640 screen).
	static Vector2 Screen(Vector3 iWorld)
	{
		return new Vector2(568 + 320 * iWorld.x, 320 + 320 * iWorld.y);
	}

	static GameHost Pick(WeaponID iWeaponID)
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(iWeaponID);
		host.Wait(0.2f);
		return host;
	}

	// A tap in the air a little above the boss's head (a tap on the boss himself drags him).
	static void TapAboveHead(GameHost host)
	{
		Vector2 p = Screen(Scene.Boss.head.transform.position + new Vector3(0.1f, 0.3f, 0));
		host.Tap(p.x, p.y);
	}

	// A swipe, beside the head, from iFrom to iTo (offsets from the head).
	static void Swipe(GameHost host, Vector3 iFrom, Vector3 iTo)
	{
		Vector3 head = Scene.Boss.head.transform.position;
		Vector2 a = Screen(head + iFrom), b = Screen(head + iTo);
		host.Drag(a.x, a.y, b.x, b.y, 0.1f);
	}

	[Fact]
	public void AGrenadeDroppedOnTheBossGoesOffHurtsHimPaysCoinsTimesTheMultiplierAndPushesHim()
	{
		GameHost host = Pick(WeaponID.Grenade);
		Scene.Player.SetMultiplier(1.5);
		BossScript boss = Scene.Boss;
		Vector3 head = boss.head.transform.position;
		TapAboveHead(host);
		host.Wait(1f);
		Assert.NotNull(Object.FindObjectOfType<GrenadeWeaponScript>());
		Assert.Equal(200f, boss.currentHP);

		host.Wait(1.5f);
		Assert.Null(Object.FindObjectOfType<GrenadeWeaponScript>());
		Assert.Equal(180f, boss.currentHP);
		Assert.True(boss.head.transform.position.x < head.x - 0.1f);
		host.Wait(1.5f);
		Assert.Equal(10 * 1.5f, Object.FindObjectsOfType<StageDropItemScript>().Where(d => d.rewardType == RewardType.Coins).Sum(d => d.amount));
		Assert.Empty(Engine.Exceptions);
	}

	// Three bombs a tap, up to the level's cap of six; a tap that lands on a bomb goes to the bomb.
	[Fact]
	public void EachTapThrowsThreeStickyBombsUpToTheCap()
	{
		GameHost host = Pick(WeaponID.StickyBomb);
		host.Tap(300, 500);
		host.Wait(0.6f);
		Assert.Equal(3, Object.FindObjectsOfType<StickyBombWeaponScript>().Length);
		host.Tap(300, 500);
		host.Wait(0.6f);
		Assert.Equal(6, Object.FindObjectsOfType<StickyBombWeaponScript>().Length);
		host.Tap(300, 500);
		host.Wait(0.6f);
		Assert.Equal(6, Object.FindObjectsOfType<StickyBombWeaponScript>().Length);

		// Where the cap does not stop creation, a tap at the cap swaps the oldest bomb for a new one.
		Object.FindObjectOfType<StickyBombWeaponManager>().maxCountPreventsCreation = false;
		host.Tap(300, 500);
		host.Wait(0.1f);
		Assert.Equal(6, Object.FindObjectsOfType<StickyBombWeaponScript>().Length);
		Assert.Empty(Engine.Exceptions);
	}

	// The bomb flies in from the side of the screen; over the head it splits and its seeds (two below
	// the maxed level) go off on him.
	[Fact]
	public void ASeedBombSplitsOverTheBossAndItsSeedsHurtHim()
	{
		GameHost host = Pick(WeaponID.SeedBomb);
		TapAboveHead(host);
		host.Wait(0.1f);
		Assert.True(Object.FindObjectOfType<SeedBombWeaponScript>().transform.position.x > 1f);
		for (int i = 0; i < 40 && Object.FindObjectOfType<SeedBombSeedWeaponScript>() == null; i++)
			host.Wait(1 / 60f);
		Assert.Equal(2, Object.FindObjectsOfType<SeedBombSeedWeaponScript>().Length);
		host.Wait(0.5f);
		Assert.Null(Object.FindObjectOfType<SeedBombWeaponScript>());
		Assert.Equal(195f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ANinjaStarWaitsItsCooldownThenCutsTheHead()
	{
		GameHost host = Pick(WeaponID.NinjaStar);
		TapAboveHead(host);
		host.Wait(1.5f);
		Assert.Equal(200f, Scene.Boss.currentHP);
		host.Wait(0.6f);
		Assert.Equal(195f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	// A tap fires the spear gun at the head; the spear sticks in it, stops colliding and rides along.
	[Fact]
	public void ASpearGunTapShootsASpearThatSticksInTheHead()
	{
		GameHost host = Pick(WeaponID.SpearGun);
		TapAboveHead(host);
		host.Wait(0.5f);
		SpearWeaponScript spear = Object.FindObjectOfType<SpearWeaponScript>();
		Assert.Equal(Scene.Boss.head.transform, spear.transform.parent);
		Assert.False(spear.GetComponent<Collider>().enabled);
		Assert.True(spear.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	// A thrown spear sticks in the head too but keeps its collider and loses its body.
	[Fact]
	public void AThrownSpearSticksInTheHeadKeepingItsCollider()
	{
		GameHost host = Pick(WeaponID.Spear);
		Swipe(host, new Vector3(-0.6f, 0.1f, 0), new Vector3(-0.3f, 0.1f, 0));
		host.Wait(0.3f);
		SpearNewWeaponScript spear = Object.FindObjectOfType<SpearNewWeaponScript>();
		Assert.Equal(Scene.Boss.head.transform, spear.transform.parent);
		Assert.True(spear.GetComponent<Collider>().enabled);
		Assert.Null(spear.GetComponent<Rigidbody>());
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	// A spear dropped onto one stuck in the head: the stuck one stays there, whatever hits it (a coin
	// dropped by the first hit), the dropped one hurts him too and the game goes on.
	[Fact]
	public void ASpearDroppedOnAStuckSpearLeavesTheGameGoingOn()
	{
		GameHost host = Pick(WeaponID.Spear);
		Swipe(host, new Vector3(-0.6f, 0.1f, 0), new Vector3(-0.3f, 0.1f, 0));
		host.Wait(0.8f);
		SpearNewWeaponScript stuck = Object.FindObjectOfType<SpearNewWeaponScript>();
		Vector2 p = Screen(stuck.transform.position + new Vector3(0, 0.6f, 0));
		host.Tap(p.x, p.y);
		host.Wait(2f);
		Assert.Equal(2, Object.FindObjectsOfType<SpearNewWeaponScript>().Length);
		Assert.Equal(Scene.Boss.head.transform, stuck.transform.parent);
		Assert.Equal(180f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	// The bow jumps toward the head from where the finger lands; pulled back and let go, the arrow
	// flies through the bow into the head and sticks. One that misses sticks in the wall.
	[Fact]
	public void APulledBowShootsAnArrowIntoTheHeadAndAMissSticksInTheWall()
	{
		GameHost host = Pick(WeaponID.BowAndArrow);
		Swipe(host, new Vector3(0.7f, 0.2f, 0), new Vector3(0.7f, -0.3f, 0));
		host.Wait(0.5f);
		Assert.Equal("Wall", Object.FindObjectOfType<ArrowWeaponScript>().transform.parent.tag);
		Assert.Equal(200f, Scene.Boss.currentHP);

		Swipe(host, new Vector3(-0.7f, 0.2f, 0), new Vector3(-1.0f, 0.3f, 0));
		host.Wait(0.3f);
		Assert.Contains(Object.FindObjectsOfType<ArrowWeaponScript>(), a => a.transform.parent == Scene.Boss.head.transform);
		Assert.Equal(194f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASlingshotTapHitsTheHeadWithARock()
	{
		GameHost host = Pick(WeaponID.Slingshot);
		TapAboveHead(host);
		host.Wait(0.5f);
		Assert.Equal(192f, Scene.Boss.currentHP);
		Assert.NotNull(Object.FindObjectOfType<SlingshotWeaponScript>());
		Assert.Empty(Engine.Exceptions);
	}

	// A vase that hits the head hard enough hurts him and breaks; its three shards fly only where
	// blood is shown (from the server's minimum level up).
	[Fact]
	public void AMingVaseBreaksOnTheHeadAndShowsShardsOnlyWithBlood()
	{
		GameHost host = Pick(WeaponID.MingVase);
		TapAboveHead(host);
		host.Wait(0.5f);
		Assert.Null(Object.FindObjectOfType<ShardMakerWeaponScript>());
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.Empty(Object.FindObjectsOfType<ShardsWeaponScript>());

		host = Pick(WeaponID.MingVase);
		GameModel.instance.serverVars.minLevelToShowBlood = 0;
		TapAboveHead(host);
		host.Wait(0.5f);
		Assert.Equal(3, Object.FindObjectsOfType<ShardsWeaponScript>().Length);
		Assert.Empty(Engine.Exceptions);
	}

	// An electric grenade overloads a tesla coil in its blast: the coil blows up and is gone.
	[Fact]
	public void AnElectricGrenadeOverloadsATeslaCoilInReach()
	{
		GameHost host = Pick(WeaponID.ElectricGrenade);
		GameObject coilGO = new GameObject("TeslaCoil");
		coilGO.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 1f);
		TeslaCoilWeaponScript coil = coilGO.AddComponent<TeslaCoilWeaponScript>();
		coil.weaponID = WeaponID.TeslaCoil;
		coilGO.transform.position = Scene.Boss.head.transform.position + new Vector3(0.5f, 0.1f, 0);
		TapAboveHead(host);
		host.Wait(2.5f);
		Assert.True(coil == null);
		Assert.Equal(180f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}
}

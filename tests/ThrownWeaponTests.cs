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

	[Fact]
	public void AGrenadeDroppedOnTheBossGoesOffHurtsHimPaysCoinsAndPushesHim()
	{
		GameHost host = Pick(WeaponID.Grenade);
		BossScript boss = Scene.Boss;
		Vector3 head = boss.head.transform.position;
		Vector2 p = Screen(head + new Vector3(0.1f, 0.3f, 0));
		host.Tap(p.x, p.y);
		host.Wait(1f);
		Assert.NotNull(Object.FindObjectOfType<GrenadeWeaponScript>());
		Assert.Equal(200f, boss.currentHP);

		host.Wait(1.5f);
		Assert.Null(Object.FindObjectOfType<GrenadeWeaponScript>());
		Assert.Equal(180f, boss.currentHP);
		Assert.NotEmpty(Object.FindObjectsOfType<StageDropItemScript>());
		Assert.True(boss.head.transform.position.x < head.x - 0.1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMaxedGrenadeHitsWithItsSecondLevelDamage()
	{
		GameHost host = Pick(WeaponID.Grenade);
		GameModel.instance.GetWeaponInfo(WeaponID.Grenade).UpgradeWeapon();
		BossScript boss = Scene.Boss;
		Vector2 p = Screen(boss.head.transform.position + new Vector3(0.1f, 0.3f, 0));
		host.Tap(p.x, p.y);
		host.Wait(2.5f);
		Assert.Equal(170f, boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ATapThrowsThreeStickyBombsAtOnce()
	{
		GameHost host = Pick(WeaponID.StickyBomb);
		host.Tap(300, 500);
		host.Wait(0.6f);
		Assert.Equal(3, Object.FindObjectsOfType<StickyBombWeaponScript>().Length);
		Assert.Empty(Engine.Exceptions);
	}
}

using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Melee, slash and held weapons picked in the play scene and used by touch.
public class MeleeWeaponTests
{
	static Vector3 ScreenOf(Vector3 iWorld)
	{
		return PlayScene.instance.mainCamera.WorldToScreenPoint(iWorld);
	}

	static Vector3 HeadOnScreen()
	{
		return ScreenOf(Scene.Boss.headTransform.position);
	}

	// A tap on empty space drops the melee weapon there; returns it where it lies on the floor.
	static MeleeWeaponScript DropMeleeWeapon(GameHost iHost, WeaponID iWeaponID)
	{
		PlayScene.instance.SelectWeapon(iWeaponID);
		iHost.Tap(200, 400);
		iHost.Wait(1);
		return Object.FindObjectOfType<MeleeWeaponScript>();
	}

	[Fact]
	public void ACrowbarSwungIntoTheBossTakesFullDamageAndDropsCoins()
	{
		GameHost host = Scene.Start();
		MeleeWeaponScript crowbar = DropMeleeWeapon(host, WeaponID.Crowbar);
		Vector3 from = ScreenOf(crowbar.transform.position), head = HeadOnScreen();

		host.Drag(from.x, from.y, head.x + 100, head.y - 60, 0.2f);

		// A dragged hit takes the crowbar's full damage, once: 10.
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.NotEmpty(Object.FindObjectsOfType<StageDropItemScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASlashAcrossTheBossHurtsHimAndTheBladeIsParkedOnRelease()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.HandSlap);
		Vector3 head = HeadOnScreen();

		host.Drag(head.x - 450, head.y, head.x + 250, head.y, 0.2f);

		Assert.Equal(195f, Scene.Boss.currentHP);
		Assert.Equal(GHConst.POS_OFF_SCREEN, Object.FindObjectOfType<SlashWeaponScript>().transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWhipReleasedBetweenTwoStrikesIsParked()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.Whip);
		Vector3 head = HeadOnScreen();

		// One strike (0.43 s), then the release within the 0.5 s before the next.
		host.Hold(head.x, head.y, 0.6f);
		host.Wait(1);
		Assert.Equal(GHConst.POS_OFF_SCREEN, Object.FindObjectOfType<WhipWeaponScript>().transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AHeldSausageSwingsOnceAndHurtsOnlyOnItsHitFrames()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.Sausage);
		Vector3 head = HeadOnScreen();

		// Above his head's middle: the free coin button lies below it.
		host.Tap(head.x, head.y + 20);
		SausageWeaponScript sausage = Object.FindObjectOfType<SausageWeaponScript>();
		Assert.Equal(200f, Scene.Boss.currentHP);
		Assert.False(sausage.GetComponent<Collider>().enabled);
		host.Wait(1);
		// One hurt a swing, then the sausage rests on Anim0.
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.Equal(WeaponLWFSprite.Animations.Anim0, sausage.GetComponent<WeaponLWFSprite>().currentAnimation);

		host.Wait(1);
		Assert.Equal(190f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SwipesBelowTheMinimumSpeedDoNoHarm()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.HandSlap);
		Vector3 head = HeadOnScreen();
		host.Drag(head.x - 450, head.y, head.x + 250, head.y, 3f);
		Assert.Equal(200f, Scene.Boss.currentHP);

		MeleeWeaponScript crowbar = DropMeleeWeapon(host, WeaponID.Crowbar);
		Vector3 from = ScreenOf(crowbar.transform.position);
		head = HeadOnScreen();
		host.Drag(from.x, from.y, head.x + 100, head.y - 60, 3f);
		Assert.Equal(200f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AMeleeWeaponFallingOnTheBossUndraggedHurtsLess()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.SelectWeapon(WeaponID.Crowbar);
		Vector3 head = HeadOnScreen();

		host.Tap(head.x, head.y + 320);
		host.Wait(1.5f);

		// Undragged: a tenth of the damage, once: 1.
		Assert.Equal(199f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}
}

/*
 * Each test starts a fresh scene, seeds Random and selects one special weapon the way the weapon
 * tab does, then drives it with Hold, Tap and Drag through the host. It reads the results from the
 * boss's HP, which starts at 200, from the main camera's position, which is (0, 0, -10) at rest,
 * and its orthographic size, which is 1 at rest, and from the time scale and the alpha of the
 * white light. The last two tests call PlayScene directly to check slow motion and the throttle on
 * managed instantiation.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The first-person nuke and card, the earthquake, the wrecking ball, the crossbow saw and the glowing
// disc, each selected as the weapon tab does and driven by touches through the host; then slow
// motion's revert and the managed-instantiate throttle of the play scene.
public class SpecialWeaponTests
{
	// A screen point away from the boss, who stands at the bottom centre.
	const float EmptyX = 900, EmptyY = 500;

	static GameHost StartWith(WeaponID iWeaponID)
	{
		// Random is seeded after Scene.Start, so the start's own random calls do not shift later
		// spawns.
		GameHost host = Scene.Start();
		// The random spawns and chances run the same way in every run.
		Random.InitState(1);
		PlayScene.instance.SelectWeapon(iWeaponID);
		// The 0.5 s wait lets the selected weapon settle before the first touch.
		host.Wait(0.5f);
		return host;
	}

	static Vector2 ScreenOf(Transform iTransform)
	{
		// Converting to Vector2 drops the depth and keeps the screen x and y.
		return PlayScene.instance.mainCamera.WorldToScreenPoint(iTransform.position);
	}

	static float WhiteAlpha()
	{
		// The white light's material alpha is used to read both the nuke's flash and the disc's
		// dimming.
		return PlayScene.instance.whiteLightController.GetComponent<Renderer>().material.color.a;
	}

	[Fact]
	public void NukeHeldUntilAimedFallsOnTheBossWithFlashZoomShakeAndSlowMotionThenTimeIsNormal()
	{
		GameHost host = StartWith(WeaponID.Nuclear);
		Camera cam = PlayScene.instance.mainCamera;
		Assert.True(PlayScene.instance.FPSCamera.enabled);
		// A 3 s hold on an empty point completes the aim, but the nuke is not launched yet.
		host.Hold(EmptyX, EmptyY, 3f);
		Assert.True(Object.FindObjectOfType<NuclearWeaponManagerScript>().nukeAimScript.isAiming);
		Assert.Null(Object.FindObjectOfType<NuclearWeaponScript>());

		// By 3.2 s later the nuke is out, the flash is bright and the camera is zoomed out.
		host.Wait(3.2f);
		Assert.NotNull(Object.FindObjectOfType<NuclearWeaponScript>());
		Assert.True(WhiteAlpha() > 0.5f);
		Assert.True(cam.orthographicSize > 1.5f);
		host.Wait(0.5f);
		Assert.NotEqual(new Vector3(0, 0, -10), cam.transform.position);

		BossScript boss = Scene.Boss;
		// Waits up to 300 frames of 1/60 s for the blast to kill the boss.
		for (int i = 0; i < 300 && !boss.IsBossDead(); i++)
			host.Wait(1 / 60f);
		Assert.True(boss.IsBossDead());
		// The kill sets time to a quarter speed, and it is back to normal 1.5 s later.
		Assert.Equal(0.25f, Time.timeScale);
		host.Wait(1.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(PlayScene.instance.isInSlowMotion);
		host.Wait(3.5f);
		// By then the zoom is back to 1 and the nuke is gone.
		Assert.Equal(1f, cam.orthographicSize);
		Assert.Null(Object.FindObjectOfType<NuclearWeaponScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void NukeReleasedBeforeTheAimCompletesLaunchesNothing()
	{
		GameHost host = StartWith(WeaponID.Nuclear);
		// A 1 s hold is too short: the aim is dropped and nothing is launched.
		host.Hold(EmptyX, EmptyY, 1f);
		Assert.False(Object.FindObjectOfType<NuclearWeaponManagerScript>().nukeAimScript.isAiming);
		host.Wait(0.5f);
		Assert.Null(Object.FindObjectOfType<NuclearWeaponScript>());
		Assert.Equal(200f, Scene.Boss.currentHP);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CardTappedOnTheBossFliesFromTheFPSHandAndHurtsHimWhileAMissHurtsNobody()
	{
		GameHost host = StartWith(WeaponID.Card);
		Assert.True(PlayScene.instance.FPSCamera.enabled);
		// The head's screen point is taken before any tap.
		Vector2 head = ScreenOf(Scene.Boss.head.transform);
		// A tap on an empty point hurts nobody.
		host.Tap(EmptyX, EmptyY);
		host.Wait(0.5f);
		Assert.Equal(200f, Scene.Boss.currentHP);
		// The top of the head: the HUD's free-coin button lies over its centre.
		host.Tap(head.x, head.y + 30);
		// The thrown card exists while it flies and is gone once it has hit.
		Assert.NotNull(Object.FindObjectOfType<FPSWeaponScript>());
		host.Wait(0.5f);
		Assert.True(Scene.Boss.currentHP < 200f);
		Assert.Null(Object.FindObjectOfType<FPSWeaponScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EarthquakeHeldShakesTheStageAndThrowsTheBossAboutHurtingHimUntilReleased()
	{
		GameHost host = StartWith(WeaponID.Earthquake);
		Camera cam = PlayScene.instance.mainCamera;
		Vector3 body = Scene.Boss.body.transform.position;
		// While the hold lasts, the camera shakes, the boss is hurt and his body is thrown more
		// than 0.2 away.
		host.Hold(EmptyX, EmptyY, 3f);
		Assert.NotEqual(new Vector3(0, 0, -10), cam.transform.position);
		Assert.True(Scene.Boss.currentHP < 200f);
		Assert.True((Scene.Boss.body.transform.position - body).magnitude > 0.2f);
		// 2 s after the release the camera is back at rest.
		host.Wait(2f);
		Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WreckingBallDraggedSwingsOnItsRopeAcrossTheStageHurtingTheBossAndANewOneReplacesIt()
	{
		GameHost host = StartWith(WeaponID.WreckingBall);
		// A short horizontal drag, from x 800 to x 950 in 0.2 s, sets the ball swinging.
		host.Drag(800, 500, 950, 500, 0.2f);
		WreckingBallWeaponScript ball = Object.FindObjectOfType<WreckingBallWeaponScript>();
		// Both bounds start at 0, so the check needs the ball to pass beyond 1.5 on each side
		// during the 3 s watched.
		float minX = 0, maxX = 0;
		for (int i = 0; i < 180; i++)
		{
			host.Wait(1 / 60f);
			minX = Mathf.Min(minX, ball.transform.position.x);
			maxX = Mathf.Max(maxX, ball.transform.position.x);
		}
		Assert.True(minX < -1.5f && maxX > 1.5f);
		Assert.True(Scene.Boss.currentHP < 200f);
		// A second drag replaces the ball, so only one is ever in the scene.
		host.Drag(800, 500, 950, 500, 0.2f);
		host.Wait(0.1f);
		Assert.Single(Object.FindObjectsOfType<WreckingBallWeaponScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CrossbowSawDrawnBackFromTheBossShootsASawThatCutsHimAndTheBowLeavesOnRelease()
	{
		GameHost host = StartWith(WeaponID.CrossbowSaw);
		// The bow is set where the touch begins and shoots away from where the finger is drawn back.
		host.Drag(888, 416, 984, 522, 0.5f);
		Assert.NotNull(Object.FindObjectOfType<CrossbowSawWeaponScript>());
		host.Wait(0.5f);
		Assert.True(Scene.Boss.currentHP < 200f);
		// After the release the bow's manager is parked off screen.
		Assert.Equal(GHConst.POS_OFF_SCREEN, Object.FindObjectOfType<CrossbowSawWeaponManager>().transform.position);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void GlowingDiscDimsTheLightAndASwipedDiscBouncesOffTheBossOnceThenHurtsHim()
	{
		GameHost host = StartWith(WeaponID.GlowingDisc);
		host.Wait(1f);
		// After 1 s the light has dimmed to an alpha of 0.7.
		Assert.Equal(0.7f, WhiteAlpha(), 2);
		host.Drag(900, 500, 700, 300, 0.1f);
		GlowingDiscWeaponScript disc = Object.FindObjectOfType<GlowingDiscWeaponScript>();
		Assert.NotNull(disc);
		host.Wait(0.5f);
		Assert.True(Scene.Boss.currentHP < 200f);
		// Unity's equality reports a destroyed object as null, so this passes once the disc has
		// been destroyed after its hit.
		Assert.True(disc == null);
		// A tap has no swipe: the disc flies at the boss's head by itself.
		float hp = Scene.Boss.currentHP;
		host.Tap(300, 500);
		host.Wait(2f);
		Assert.True(Scene.Boss.currentHP < hp);
		// Switching to another weapon brings the light back to 0 within 1.1 s.
		PlayScene.instance.SelectWeapon(WeaponID.Nuclear);
		host.Wait(1.1f);
		Assert.Equal(0f, WhiteAlpha());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SlowMotionRevertsAfterItsRealDurationAndALaterCallDecidesWhen()
	{
		GameHost host = Scene.Start();
		PlayScene scene = PlayScene.instance;
		scene.AlterTime(0.25f, 1f);
		// The fixed step scales with the time: 0.02 × 0.25 = 0.005.
		Assert.Equal(0.005f, Time.fixedDeltaTime, 5);
		host.Wait(0.5f);
		// The second call, at 0.5 s, sets a new end 1 s later, at 1.5 s. At 1.2 s the first call's
		// end has passed, yet time stays at 0.5; at 1.6 s both the time scale and the fixed step
		// are back to normal.
		scene.AlterTime(0.5f, 1f);
		host.Wait(0.7f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(scene.isInSlowMotion);
		host.Wait(0.4f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
		Assert.False(scene.isInSlowMotion);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ManagedInstantiateMakesTenObjectsATenthOfASecondAndNoneForAMissingPrefab()
	{
		GameHost host = Scene.Start();
		GameObject spark = Resources.Load("Weapons/GlowingDiscSpark") as GameObject;
		// A null prefab makes nothing.
		Assert.Null(PlayScene.instance.InstantiateManagedGO(null, Vector3.zero, Quaternion.identity));
		// Eleven calls in one frame: ten objects are made and the eleventh call returns null.
		GameObject[] made = Enumerable.Range(0, 11).Select(i => PlayScene.instance.InstantiateManagedGO(spark, Vector3.zero, Quaternion.identity)).ToArray();
		Assert.Equal(10, made.Count(g => g != null));
		Assert.Null(made[10]);
		// After 0.12 s the limit has cleared and a new object can be made.
		host.Wait(0.12f);
		Assert.NotNull(PlayScene.instance.InstantiateManagedGO(spark, Vector3.zero, Quaternion.identity));
		Assert.Empty(Engine.Exceptions);
	}
}

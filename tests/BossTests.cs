/*
 * Drives a started game through a GameHost to check the boss from end to end. Each test calls
 * Scene.Start and then acts through taps, drags, button presses or direct calls on BossScript and
 * PlayScene. It advances time with Wait and asserts on boss state, player totals, the lines
 * ShowScreen lists and the StageDropItemScript objects still in the scene. The helpers turn world
 * points into screen taps, throw a grenade at his head and total ground drops by reward type.
 * Every test ends by asserting that Engine.Exceptions is empty, so any exception raised during the
 * run fails it. bossDeathDelegate and GameModel.isRatedR are static, so tests that change them
 * undo the change themselves.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The boss: hits, death and revive, the crown, the drops he lets fall, dragging him, the stone boss.
public class BossTests
{
	/// <summary>
	/// Projects a world point through the main camera and drops the depth, giving the pixel
	/// coordinates that GameHost.Tap and Drag take.
	/// </summary>
	static Vector2 OnScreen(Vector3 iWorld)
	{
		Vector3 p = PlayScene.instance.mainCamera.WorldToScreenPoint(iWorld);
		return new Vector2(p.x, p.y);
	}

	// A grenade tapped just above his head falls on it and goes off.
	static void GrenadeOnHisHead(GameHost iHost)
	{
		PlayScene.instance.SelectWeapon(WeaponID.Grenade);
		// The short wait lets the weapon selection take effect before the tap.
		iHost.Wait(0.2f);
		Vector2 p = OnScreen(Scene.Boss.headTransform.position + new Vector3(0.1f, 0.3f, 0));
		iHost.Tap(p.x, p.y);
		// Four seconds give the grenade time to land and explode before the caller asserts.
		iHost.Wait(4f);
	}

	static float Dropped(RewardType iType)
	{
		// Sums the amounts instead of counting the items, so several drops of one type add up; the
		// result is 0 when nothing of that type lies on the ground.
		return Object.FindObjectsOfType<StageDropItemScript>().Where(d => d.rewardType == iType).Sum(d => d.amount);
	}

	[Fact]
	public void DeathFiresTheDelegateShowsTheHeartAndTheHeartRevivesHimForOne()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		int hearts = Scene.Player.GetRevives();
		int deaths = 0;
		// Counts calls to the static death delegate; it is removed right after the kill so that
		// later tests don't add to it.
		BossScript.BossDeathDelegate count = (d, w, b, c) => deaths++;
		BossScript.bossDeathDelegate += count;
		// At 1 HP a single grenade is enough to kill him.
		boss.SetBossHealthTo(1);

		GrenadeOnHisHead(host);
		BossScript.bossDeathDelegate -= count;

		Assert.True(boss.IsBossDead());
		Assert.Equal(1, deaths);
		Assert.True(Dropped(RewardType.Xp) > 0);
		// The heart button must be on screen after his death for this press to succeed.
		Assert.True(host.Press("HeartMenuButton"));
		host.Wait(0.5f);
		Assert.False(boss.IsBossDead());
		// A revive restores the maximum HP from PlayScene, costs exactly one heart, and removes
		// both the heart and free-coin buttons.
		Assert.Equal(PlayScene.instance.GetBossMaxHP(), boss.currentHP);
		Assert.Equal(hearts - 1, Scene.Player.GetRevives());
		Assert.DoesNotContain("button HeartMenuButton", host.ShowScreen());
		Assert.DoesNotContain("button FreeCoinButton", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheHeartWithNoneLeftOrOnALivingBossSpendsNothingAndHeSaysWhy()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("HeartMenuButton"));
		host.Wait(0.5f);
		// Pressing the heart on a living boss spends none of the five hearts a fresh start has.
		Assert.Equal(5, Scene.Player.GetRevives());
		Assert.Contains(Scene.Text(host, "bossText"), new[] { "I'm not dead yet!", "Save your hearts, I'm fine.", "Is that all you've got?" });

		// Spending every heart and forcing the dead state sets up the second case: a dead boss
		// with no hearts left.
		GameModel.instance.SpendHearts(Scene.Player.GetRevives());
		PlayScene.instance.SetBossStateToDead();
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("HeartMenuButton"));
		host.Wait(0.5f);
		// With no heart to spend he stays dead and answers with one of the no-hearts lines.
		Assert.True(boss.IsBossDead());
		Assert.Equal(0, Scene.Player.GetRevives());
		Assert.Contains(Scene.Text(host, "bossText"), new[] { "No more hearts... let me rest.", "You need a heart to wake me up." });
		Assert.Empty(Engine.Exceptions);
	}

	// A text table whose last key repeats an earlier one loads; he speaks that key's first lines.
	[Fact]
	public void ABossTextTableEndingOnARepeatedKeyLoadsAndHeStillSpeaks()
	{
		string copy = Scene.ResourcesCopy();
		// The extra row is appended to a copy of the resources, so the shared files stay
		// untouched.
		System.IO.File.AppendAllText(System.IO.Path.Combine(copy, "Documents/BossText.txt"), "\nNotDead,,,Again?,,,,,,,,\n");
		// Resources.root points at the copy only while Start loads and is cleared right after, so
		// other tests load the usual resources.
		Resources.root = copy;
		GameHost host = Scene.Start();
		Resources.root = null;
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("HeartMenuButton"));
		host.Wait(0.5f);
		// He gives the same three lines as a living boss does without the extra row.
		Assert.Contains(Scene.Text(host, "bossText"), new[] { "I'm not dead yet!", "Save your hearts, I'm fine.", "Is that all you've got?" });
		Assert.Empty(Engine.Exceptions);
	}

	// Tapped where the host's `show` lists it.
	[Fact]
	public void TappingADroppedCoinAddsItToTheTotals()
	{
		GameHost host = Scene.Start();
		PlayScene.instance.DropCoinsOnGround(1);
		// Two seconds let the coin land before its screen position is read.
		host.Wait(2f);
		float coins = Scene.Player.GetCoins();

		// Drops are listed as "drop Coins: 1, at X Y"; split on spaces, "drop Coins: 1, at 100
		// 200" gives fields 4 and 5 = "100" and "200", the screen point. Single fails unless there
		// is exactly one such coin.
		string[] p = host.ShowScreen().Single(l => l.StartsWith("drop Coins: 1, at ")).Split(' ');
		host.Tap(float.Parse(p[4]), float.Parse(p[5]));
		host.Wait(0.1f);

		Assert.Equal(coins + 1, Scene.Player.GetCoins());
		// A collected drop leaves the scene, so no drop object remains.
		Assert.Null(Object.FindObjectOfType<StageDropItemScript>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachDropAddsToItsOwnTotalAndTheFiftyFirstCollectsTheOldest()
	{
		GameHost host = Scene.Start();
		PlayScene scene = PlayScene.instance;
		float coins = Scene.Player.GetCoins(), diamonds = Scene.Player.GetDiamonds(), xp = Scene.Player.GetXP();
		int hearts = Scene.Player.GetRevives();
		WeaponModel weapons = GameModel.instance.weaponModel;
		// Part ids are summed from 1 to WEAPON_PART_ID_COUNT - 1, skipping id 0, so a random part
		// of any kind shows up as one more in the total.
		int parts = Enumerable.Range(1, GHConst.WEAPON_PART_ID_COUNT - 1).Sum(i => weapons.GetWeaponPartCount((WeaponPartID)i));
		scene.DropDiamondsOnGround(1);
		scene.DropHeartsOnGround(1);
		scene.DropXPOnGround(5);
		scene.DropRandomWeaponPart(1);
		host.Wait(0.5f);
		// CollectNow takes each drop at once, without a tap, so every total can be checked against
		// its own drop.
		foreach (StageDropItemScript item in Object.FindObjectsOfType<StageDropItemScript>())
			item.CollectNow();
		Assert.Equal(diamonds + 1, Scene.Player.GetDiamonds());
		Assert.Equal(hearts + 1, Scene.Player.GetRevives());
		Assert.Equal(xp + 5, Scene.Player.GetXP());
		Assert.Equal(parts + 1, Enumerable.Range(1, GHConst.WEAPON_PART_ID_COUNT - 1).Sum(i => weapons.GetWeaponPartCount((WeaponPartID)i)));

		// The earlier drops are already collected, so these 51 coins are the only items; at a
		// limit of 50 on the ground the oldest is collected, coins rise by exactly 1 and 50 items
		// remain.
		scene.DropCoinsOnGround(51);
		host.Wait(5.5f);
		Assert.Equal(coins + 1, Scene.Player.GetCoins());
		Assert.Equal(50, Object.FindObjectsOfType<StageDropItemScript>().Length);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void DraggingHimByTheHeadWhereHeSpawnsMovesHimAndLettingGoReleasesHim()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		Vector3 before = boss.headTransform.position;
		// The drag starts on the screen point of his head at spawn and moves 160 pixels right and
		// up over 0.5 s.
		Vector2 from = OnScreen(before);

		host.Drag(from.x, from.y, from.x + 160, from.y + 160, 0.5f);

		// The head must move more than 0.4 world units on both axes and the body must follow by
		// more than 0.3 in x.
		Assert.True(boss.headTransform.position.x > before.x + 0.4f && boss.headTransform.position.y > before.y + 0.4f);
		Assert.True(boss.bodyTransform.position.x > before.x + 0.3f);
		// After release he is no longer dragged and no object named Dragger is left.
		Assert.False(boss.IsBeingDragged());
		Assert.Null(GameObject.Find("Dragger"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TooFarFromHisSpotALivingBossIsRespawnedThereWithHisHPAndADeadOneIsMovedBack()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		Vector3 spot = PlayScene.instance.GetCurrentStage().defaultSpawnPos;
		boss.SetBossHealthTo(50);
		// Six units from the stage's default spawn point counts as too far while he is alive at 50
		// HP.
		boss.MoveBossTo(spot + new Vector3(6, 0, 0));
		host.Wait(0.1f);
		BossScript again = PlayScene.instance.GetCurrentBoss();
		// A new BossScript replaces him; the old one is destroyed, which Unity's bool conversion
		// reports as false. The new one keeps 50 HP and stands within 1 unit of the spot.
		Assert.NotSame(boss, again);
		Assert.False(boss);
		Assert.Equal(50, again.currentHP);
		Assert.True((again.bodyTransform.position - spot).magnitude < 1f);

		// A dead boss is not replaced; the same object is moved back near the spot and stays dead.
		again.SetToDead();
		again.MoveBossTo(spot + new Vector3(-6, 0, 0));
		host.Wait(0.1f);
		Assert.Same(again, PlayScene.instance.GetCurrentBoss());
		Assert.True(again.IsBossDead());
		Assert.True((again.bodyTransform.position - spot).magnitude < 1f);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ACrownGoesOverToTheNextBossAndHisDeathPaysIt()
	{
		GameHost host = Scene.Start();
		Scene.Boss.AddCrownToBoss(12, 2);
		// The crown added with 12 and 2 must show on the boss that SwitchBoss returns.
		BossScript next = PlayScene.instance.SwitchBoss();
		host.Wait(1f);
		Assert.True(next.crown.activeSelf);
		bool hadCrown = false;
		BossScript.BossDeathDelegate seen = (d, w, b, c) => hadCrown = c;
		BossScript.bossDeathDelegate += seen;

		// Damage equal to his current HP kills him; the delegate's last argument reports the
		// crown.
		next.AttackBoss(next.currentHP, 0, WoundID.NoWound, WeaponID.Grenade, next.head);
		BossScript.bossDeathDelegate -= seen;
		host.Wait(2f);

		Assert.True(hadCrown);
		Assert.False(next.crown.activeSelf);
		// His death hides the crown and drops 12 coins and 2 diamonds.
		Assert.Equal(12, Dropped(RewardType.Coins));
		Assert.Equal(2, Dropped(RewardType.Diamonds));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheInstantCrownButtonStartsABattleThatPaysDiamondsOnHisDeath()
	{
		GameHost host = Scene.Start();
		// The button is shown first and given 1 s before it is pressed.
		HUD.instance.ShowInstantCrownBossButton();
		host.Wait(1f);
		float diamonds = Scene.Player.GetDiamonds();
		ServerVars vars = GameModel.instance.serverVars;
		Assert.True(host.Press("InstantCrownBossButton"));
		BossScript boss = Scene.Boss;
		// The battle sets his HP to the server's instantBattleHP.
		Assert.Equal(vars.instantBattleHP, boss.currentHP);

		boss.AttackBoss(boss.currentHP, 0, WoundID.NoWound, WeaponID.Grenade, boss.head);

		// The diamonds are credited straight to the total on the kill, with no wait for drops:
		// instantBattleDiamonds plus instantBattleBonusDiamonds.
		Assert.Equal(diamonds + vars.instantBattleDiamonds + vars.instantBattleBonusDiamonds, Scene.Player.GetDiamonds());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void HisDeathOffersTheFreeCoinVideoAndWatchingItToTheEndPaysItsAmount()
	{
		GameHost host = Scene.Start();
		// The free-coin button is absent until he dies; then its amount text shows
		// checkOutVideoReward.
		Assert.DoesNotContain("button FreeCoinButton", host.ShowScreen());
		Scene.Boss.SetBossHealthTo(1);
		GrenadeOnHisHead(host);
		float reward = GameModel.instance.serverVars.checkOutVideoReward;
		Assert.Equal(reward.ToString(), Scene.Text(host, "FreeCoinAmountText"));
		float coins = Scene.Player.GetCoins();

		Assert.True(host.Press("FreeCoinButton"));
		Assert.True(host.Press("FreeCoinButton"));
		// After two presses the screen carries a "No video is available" line.
		Assert.Contains(host.ShowScreen(), l => l.Contains("No video is available"));
		// Waiting the full VideoAds.VideoLength pays the reward once, updates CoinText and removes
		// the button.
		host.Wait(VideoAds.VideoLength);

		Assert.Equal(coins + reward, Scene.Player.GetCoins());
		Assert.Equal((coins + reward).ToString(), Scene.Text(host, "CoinText"));
		Assert.DoesNotContain("button FreeCoinButton", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALimbIsCutOffOnlyWhereRatedRAndARevivePutsItBack()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		// While isRatedR is false, severing leaves the left hand's joint in place.
		boss.SeverBossLimb(BodyPartType.LeftHand);
		Assert.NotNull(boss.leftHand.GetComponent<ConfigurableJoint>());

		GameModel.isRatedR = true;
		// isRatedR is static, so the finally block resets it even when an assert fails.
		try
		{
			// Both the GameObject and BodyPartType overloads are called.
			boss.SeverBossLimb(boss.leftHand.gameObject);
			boss.SeverBossLimb(BodyPartType.Body);
			host.Wait(0.5f);
			Vector2 body = OnScreen(boss.bodyTransform.position);
			// Dragging the body 150 pixels up shows that the cut hand stays more than 0.4 units
			// away while the attached right hand stays within 0.35.
			host.Drag(body.x, body.y, body.x, body.y + 150, 0.3f);
			Assert.Null(boss.leftHand.GetComponent<ConfigurableJoint>());
			Assert.True((boss.leftHandTransform.position - boss.bodyTransform.position).magnitude > 0.4f);
			Assert.True((boss.rightHandTransform.position - boss.bodyTransform.position).magnitude < 0.35f);

			// A revive needs a dead boss and a heart; afterwards the left hand's joint connects to
			// the body's Rigidbody again and the hand is back within 0.35.
			PlayScene.instance.SetBossStateToDead();
			GameModel.instance.playerModel.AddHearts(1);
			PlayScene.instance.ReviveBoss();
			host.Wait(1f);
			Assert.Equal(boss.body.GetComponent<Rigidbody>(), boss.leftHand.GetComponent<ConfigurableJoint>().connectedBody);
			Assert.True((boss.leftHandTransform.position - boss.bodyTransform.position).magnitude < 0.35f);
		}
		finally
		{
			GameModel.isRatedR = false;
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AStoneBossShattersOnTheBossDeath()
	{
		GameHost host = Scene.Start();
		BossScript boss = Scene.Boss;
		// A stone boss instantiated from his prefab must be destroyed by his death.
		GameObject stone = (GameObject)Object.Instantiate(boss.stoneBossPrefab);
		host.Wait(0.1f);

		boss.AttackBoss(boss.currentHP, 0, WoundID.NoWound, WeaponID.Grenade, boss.body);
		host.Wait(2.5f);

		Assert.False(stone);
		// Afterwards the head joint's angular Z motion is Limited and the body sprite is white.
		Assert.Equal(ConfigurableJointMotion.Limited, boss.head.GetComponent<ConfigurableJoint>().angularZMotion);
		Assert.Equal(Color.white, boss.body.baseSprite.color);
		Assert.Empty(Engine.Exceptions);
	}
}

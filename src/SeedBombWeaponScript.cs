/*
 * Breaks a thrown seed bomb apart once it comes within a set horizontal distance of the boss head.
 * Update watches that distance and starts MoveBomb only once, guarded by moveBombStarted. MoveBomb
 * picks the travel direction, swaps the whole bomb for five loose parts, and pushes each part
 * through MoveBombPart. It then spawns seed projectiles through SpreadSeeds and destroys the bomb
 * after movePartTime. The aquarium stage changes the tuning in Start before any of this runs.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Seed count, forces and distances below are inspector values, and Start may overwrite three of
/// them for the aquarium stage.
/// </summary>
public class SeedBombWeaponScript : GrenadeWeaponScript {
	public float moveForce = 100f;
	public float movePartForce = 25f;
	public float antiGravityForce = 1f;
	public float torqueMultiplier = 0.1f;
	public float seedLaunchForce = 200f;
	public float seedLaunchForceAqua = 75f;
	public float seedSideForce = 50f;
	public float preExplosionTime = 1f;
	public GameObject SeedBombSeeds;
	public GameObject SeedBombLeft;
	public GameObject SeedBombRight;
	public GameObject SeedBombTop;
	public GameObject SeedBombBottom;
	public GameObject SeedBombCenter;
	public GameObject SeedBombFull;
	public float movePartTime = 0.25f;
	public Transform SeedBombLeftPosition;
	public Transform SeedBombRightPosition;
	public Transform SeedBombTopPosition;
	public Transform SeedBombBottomPosition;
	public Transform SeedBombCenterPosition;
	public float SeedBombLeftRotation;
	public float SeedBombRightRotation;
	public float SeedBombTopRotation;
	public float SeedBombBottomRotation;
	public float SeedBombCenterRotation;
	public Transform[] launcherPositions;
    public float minBossDistance = 0.3f;
    public float minBossDistanceAqua = 0.5f;
    protected float separateHeight = 1f;
    public float seedSpreadTime = 0.1f;
    public int baseLaunchers;
	
	protected BossScript boss;
	protected bool moveBombStarted = false;
	
	protected override void Start(){
        base.Start();
        float cameraHeight = PlayScene.instance.mainCamera.orthographicSize;
        // The value is 70% of the camera's orthographic half-height. For example, a size of 5
        // gives 3.5.
        separateHeight = cameraHeight * 0.7f;
		boss = PlayScene.instance.GetBoss();
		
		// Aquarium Related
		if(PlayScene.instance.GetCurrentStageID() == StageID.Aquarium){
			antiGravityForce = 0f;
			seedLaunchForce = seedLaunchForceAqua;
			minBossDistance = minBossDistanceAqua;
		}
		
		// deactivate the bomb parts
		if(SeedBombLeft != null && SeedBombRight != null && SeedBombTop != null && SeedBombBottom != null  && SeedBombCenter != null){
			SeedBombLeft.SetActive(false);
			SeedBombRight.SetActive(false);
			SeedBombTop.SetActive(false);
			SeedBombBottom.SetActive(false);
			SeedBombCenter.SetActive(false);
		}
	}
	
	protected override void Update(){
        base.Update();

        // catch boss if it's null
		if(boss == null){
			boss = PlayScene.instance.GetBoss();
		}

        // break the bomb when the bomb is near the boss
        if (boss != null && Mathf.Abs(theTransform.position.x - boss.head.transform.position.x) <= minBossDistance){
            // The flag keeps later frames inside the range from starting the break sequence again.
            if(moveBombStarted == false){
                moveBombStarted = true;
                StartCoroutine(MoveBomb());
            }
        }
	}
	
	protected virtual IEnumerator MoveBomb(){
		// collect the aim direction of the bomb:
		Rigidbody bombRB = this.gameObject.GetComponent<Rigidbody>();
		// The direction is reduced to straight right or left, taken from the sign of the bomb's
		// horizontal velocity. A bomb with no Rigidbody or zero x velocity counts as going right.
		Vector3 moveAmount = Vector3.right;
		if(bombRB != null){
			if(bombRB.velocity.x < 0f){
				moveAmount = Vector3.left;
			}
		}
		
		// deactivate the full bomb
		if(SeedBombFull != null){
			SeedBombFull.SetActive(false);
		}

		if(SeedBombLeft != null && SeedBombRight != null && SeedBombTop != null && SeedBombBottom != null  && SeedBombCenter != null){
			// activate the bomb parts
			SeedBombLeft.SetActive(true);
			SeedBombRight.SetActive(true);
			SeedBombTop.SetActive(true);
			SeedBombBottom.SetActive(true);
			SeedBombCenter.SetActive(true);
			
			// move the bomb parts toward aimed direction
			StartCoroutine(MoveBombPart(SeedBombLeft, SeedBombLeftPosition, SeedBombLeftRotation, movePartTime, moveAmount));
			StartCoroutine(MoveBombPart(SeedBombRight, SeedBombRightPosition, SeedBombRightRotation, movePartTime, moveAmount));
			StartCoroutine(MoveBombPart(SeedBombTop, SeedBombTopPosition, SeedBombTopRotation, movePartTime, moveAmount));
			StartCoroutine(MoveBombPart(SeedBombBottom, SeedBombBottomPosition, SeedBombBottomRotation, movePartTime, moveAmount));
			StartCoroutine(MoveBombPart(SeedBombCenter, SeedBombCenterPosition, SeedBombCenterRotation, movePartTime, moveAmount));
		}

        // spread the seeds
        StartCoroutine(SpreadSeeds(moveAmount));

		// destroy the bomb
		yield return new WaitForSeconds(movePartTime);
		// This runs after the part coroutines have already applied their impulses. The parts were
		// unparented in MoveBombPart, so they are not destroyed along with the bomb.
		this.DestroyWeapon();
	}
	
	/// <summary>
	/// Applies instant impulses to one part. The first pushes it toward its target transform, the
	/// second along the aim, and the third upward, and then a spin is added.
	/// </summary>
	protected virtual IEnumerator MoveBombPart(GameObject bombPart, Transform newPosTransform, float newRotationDegree, float moveTime, Vector3 bombAim) {
		if(bombPart != null){
			// movePos is to calculate the direction of bomb part movement
			// parent's position subtracted by the new local position corresponding to the parent new position
			// -> the direction of the bomb part movement is obtained
			Vector3 movePos = Vector3.zero;
			if(newPosTransform != null){
				movePos = newPosTransform.localPosition - bombPart.transform.localPosition;
				movePos = newPosTransform.position - bombPart.transform.position;
			}
			if(newRotationDegree != 0f){
			}
			// The part's local x before unparenting tells which side of the bomb it sits on. That
			// side sets the spin direction and strength.
			float pushSeedSign = bombPart.transform.localPosition.x;
			
			// Unparenting lets the part move freely and keeps it alive after the bomb object is
			// destroyed.
			bombPart.transform.parent = null;
			Rigidbody bombPartRB = bombPart.GetComponent<Rigidbody>();
			if(bombPartRB != null){
				// The part is switched from kinematic to physics-driven so the impulses below take
				// effect.
				bombPartRB.isKinematic= false;
				bombPartRB.AddForce(movePos.normalized * movePartForce, ForceMode.Impulse);

				bombPartRB.AddForce(bombAim.normalized * moveForce, ForceMode.Impulse);
				bombPartRB.AddForce(Vector3.up * antiGravityForce, ForceMode.Impulse);
				
				// Off-centre parts spin in proportion to their offset, and the spin axis flips
				// with the aim. With moveForce 100, torqueMultiplier 0.1 and local x 0.2, the
				// torque is 2 about forward when aiming right.
				if(pushSeedSign != 0f){
					if(bombAim.x > 0f){
						bombPartRB.AddTorque(Vector3.forward * moveForce * torqueMultiplier * pushSeedSign, ForceMode.Impulse);
					}else{
						bombPartRB.AddTorque(Vector3.back * moveForce * torqueMultiplier * pushSeedSign, ForceMode.Impulse);
					}
				}else{
					// A part sitting exactly at centre gets a tiny spin in a random direction, 1%
					// of the normal strength. With the defaults that is 100 × 0.1 × 0.01 = 0.1.
					if(Random.value <= 0.5f){
						bombPartRB.AddTorque(Vector3.back * moveForce * torqueMultiplier * 0.01f, ForceMode.Impulse);
					}else{
						bombPartRB.AddTorque(Vector3.forward * moveForce * torqueMultiplier * 0.01f, ForceMode.Impulse);
					}
				}
			}
		}
		yield return new WaitForSeconds(moveTime);
	}
	
	/// <summary>
	/// Spawns one seed at each launcher transform and pushes it along the aim plus a sideways
	/// impulse.
	/// </summary>
	public IEnumerator SpreadSeeds(Vector3 bombAim){
        if (SeedBombSeeds != null) {
            // launching the seed
            int launcherCount = launcherPositions.Length;
            // check if it's the base level weapon, launch only base number of seeds
            if(baseLaunchers < launcherCount && weaponLevelInInt == 0){
                launcherCount = baseLaunchers;
            }
            for (int launcherIndex = 0; launcherIndex < launcherCount; ++launcherIndex) {
                Vector3 seedPos = launcherPositions[launcherIndex].position;
                // The z is fixed so every seed sits at the same depth, whatever the launcher's own
                // z is.
                seedPos.z = -0.541f;

                GameObject seed = WeaponManagerHandler.InstantiateWeapon(SeedBombSeeds, false);
                if (seed != null) {
                    WeaponScript seedWSC = seed.GetComponent<WeaponScript>();
                    if (seedWSC != null) {
                            // Each seed receives this bomb's level and skin, so seeds match the
                            // weapon that launched them.
                            seedWSC.InitWeaponScript(seedPos, weaponLevelInInt);
                            seedWSC.InitializeCustomization(currentSkin);
                    }
                    seed.transform.rotation = theTransform.rotation;
                    seed.GetComponent<Rigidbody>().AddForce(bombAim.normalized * seedLaunchForce, ForceMode.Impulse);
                    // For a purely horizontal aim this cross product works out to straight up for
                    // launchers with positive local x and straight down for negative, whichever
                    // way the bomb flies. A launcher at local x 0 gives a zero vector and no side
                    // push.
                    Vector3 sideForceDir = Vector3.Cross(bombAim, Vector3.back * (launcherPositions[launcherIndex].localPosition.x) * (bombAim.x)).normalized * seedSideForce;
                    // The side push grows with the launcher's offset. With seedSideForce 50 and
                    // local x −0.2, the seed gets an impulse of 10 downward.
                    sideForceDir *= Mathf.Abs(launcherPositions[launcherIndex].localPosition.x);
                    seed.GetComponent<Rigidbody>().AddForce(sideForceDir, ForceMode.Impulse);
                }
            }
        }
        yield return new WaitForSeconds(seedSpreadTime);
	}
}

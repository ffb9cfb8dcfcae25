/*
 * A sword swing that turns to face the boss and plays one of five random animations. On trigger
 * contact it slices fruit for an objective. It hits the boss once per activation, with damage,
 * blood, a push and a chance to sever a limb. WeaponActiveHandler inverts the depth flag on
 * activation and places the sword in front of or behind the boss.
 */
using UnityEngine;

public class SamuraiSwordWeaponScript : HeldLWFWeaponScript {

	protected float severLimbChance = 0.1f;

	protected override void OnTriggerEnter(Collider collider) {
		// Fruit is checked before the alreadyHit guard, so fruit is sliced and counted even after
		// the boss was hit.
		FoodWeaponScript food = collider.gameObject.GetComponent<FoodWeaponScript>();
		if (food != null) {
			if (food.weaponID == WeaponID.Fruit) {
				ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia13, 1);
				food.DestroyWeapon();
			}
		}
		
		if (alreadyHit) {
			return;
		}
		
		if (collider.gameObject.tag == GHConst.TAG_BODY_PART) {
			alreadyHit = true;
			SendBossDamage(collider);
			SoundManager.instance.PlaySound(collideBossSounds, collider.gameObject);
			GameObject bloodPrefab = GetExplosionPrefabOnBoss();
			DoExplosion(bloodPrefab, explosionForce, explosionTorque, explosionRadius, explosionUpwardMult,
						collider.transform.position);
			if (collider.GetComponent<Rigidbody>() != null) {
				// Pushes the part away from the sword: the sword-to-part direction, normalized,
				// times 400.
				collider.GetComponent<Rigidbody>().AddForce((collider.transform.position - transform.position).normalized * 400, ForceMode.Acceleration);
			}
			if (GameModel.isRatedR && UnityEngine.Random.value < severLimbChance) {
				PlayScene.instance.GetBoss().SeverBossLimb(collider.gameObject, Vector3.up * 100, true);
			}
		}
	}

	public override void StartWeapon() {
		isStoppingAnimation = false;

		//face the boss
		if (boss == null) {
			boss = PlayScene.instance.GetBoss();
		}
		if (boss != null) {
			Vector3 directionTowardsBoss = theTransform.position - boss.body.transform.position;
			Quaternion angle = Quaternion.LookRotation(directionTowardsBoss, Vector3.forward);
			// Zeroing x and y leaves only the z and w components, a turn about the screen axis,
			// with the sword pointing away from the boss.
			angle.x = 0; angle.y = 0;
			theTransform.rotation = angle;

			if (angle.eulerAngles.z > 180) {
				theTransform.localScale = Vector3.one;
			} else {
				theTransform.localScale = new Vector3(-1, 1, 1);
			}
		}

		if (!isWeaponActive) {
			isWeaponActive = true;

			WeaponLWFSprite.Animations randomAnim;
			float r = UnityEngine.Random.value;


			// Each of the five bands covers 20%; only Anim1 sets the weapon behind the boss.
			if (r < 0.2f) {
				randomAnim = WeaponLWFSprite.Animations.Anim1;
				weaponInFrontOfBoss = false;
			} else if (r < 0.4f) {
				randomAnim = WeaponLWFSprite.Animations.Anim2;
				weaponInFrontOfBoss = true;
			} else if (r < 0.6f) {
				randomAnim = WeaponLWFSprite.Animations.Anim3;
				weaponInFrontOfBoss = true;
			} else if (r < 0.8f) {
				randomAnim = WeaponLWFSprite.Animations.Anim4;
				weaponInFrontOfBoss = true;
			} else {
				randomAnim = WeaponLWFSprite.Animations.Anim5;
				weaponInFrontOfBoss = true;
			}
			
			if(lwfScript != null){
				lwfScript.PlayAnimation(randomAnim, lwfScript.looped);
			}

			SoundManager.instance.PlaySound(creationSounds, gameObject);
		}
	}

	protected override void WeaponActiveHandler(bool isActive) {
		base.WeaponActiveHandler(isActive);
		if (isActive) {
			//if u put the weapon straight on top of boss, u want it to be in front
			weaponInFrontOfBoss = !weaponInFrontOfBoss;

			// Depth follows the inverted flag: BOSS_Z_OFFSET in front of the boss, -0.48 behind.
			Vector3 posTmp = theTransform.position;
			posTmp.z = weaponInFrontOfBoss ? BOSS_Z_OFFSET : -0.48f;
			theTransform.position = posTmp;
		}
	}
}

/*
 * A thrown food projectile. Dragging stays off for DRAG_WAIT_TIME after spawn. A collision counts
 * only when its squared relative speed reaches velocityToExplode. A counted collision with a body
 * part damages the boss, shows an explosion effect, attaches random remains and may start chewing.
 * Any other counted collision plays the wall sound and may leave remains. The weapon is then
 * destroyed, or, if canExplodeMultipleTimes is false, its threshold is raised so later collisions
 * are ignored.
 */
using UnityEngine;
using System.Collections;

public class FoodWeaponScript : WeaponScript {
  public GameObject[] prefabRemainsOnHead = null;
  public GameObject[] prefabRemainsOnBody = null;
  public GameObject[] prefabRemainsOnOther = null;
  public bool canAddRemainsToWall;
  public bool canExplodeMultipleTimes;
  public bool destroyOnHit = true;
  public float velocityToExplode = 20f;
  /// <summary>
  /// Seconds after Start before a DraggableObject can be dragged again.
  /// </summary>
  protected const float DRAG_WAIT_TIME = 0.8f;
  public bool chewingEnabled;

  protected override void Start()
  {
    base.Start();

		DraggableObject draggableComponent = gameObject.GetComponent<DraggableObject>();
		if (draggableComponent != null)
		{
			draggableComponent.isDraggable = false;
      StartCoroutine(WaitAndEnableDragging(DRAG_WAIT_TIME, draggableComponent));
		}
  }

  protected override void OnCollisionEnter(Collision collision)
  {
    // Compares squared speed, so the default of 20 means a relative speed of about 4.47.
    if (collision.relativeVelocity.sqrMagnitude >= this.velocityToExplode) {

			if (collision.gameObject.tag == GHConst.TAG_BODY_PART) {
        // About 10% of body-part hits use the variant damage call with false, and a living boss
        // then shows a surprised expression.
        if (Random.value > 0.9f) {
          SendBossDamage(collision, false);
					if (!PlayScene.instance.GetBoss().IsBossDead())
					{
						PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
					}
        } else {
          SendBossDamage(collision);
        }
        SoundManager.instance.PlaySound(collideBossSounds, transform.position);

        if(explosionPSOnBossPrefab[weaponLevelInInt] != null){
				  // The effect sits midway between this object and the hit object, with z fixed at
				  // -0.7.
				  Vector3 explosionPosition = (transform.position + collision.transform.position ) / 2;
				  explosionPosition.z = -0.7f;
          DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, explosionPosition );
        }

        float randomScale = 1;
        float randomPos = 0.1f;
        // check for head or body
        if (collision.gameObject.name == "head") {
          ShowFruitRemains(prefabRemainsOnHead, collision.gameObject.transform.position, collision.gameObject, randomScale, randomPos);
        } else {
          // Body hits get a tighter spread of remains than head hits: ±0.05 instead of ±0.1.
          randomScale = 0.5f;
          randomPos = 0.05f;
          ShowFruitRemains(prefabRemainsOnBody, collision.gameObject.transform.position, collision.gameObject, randomScale, randomPos);
        }
        // Chewing happens on roughly one hit in three, and only when chewingEnabled is set.
        if(Random.value <= 0.33 &&  chewingEnabled)
        {
          BossScript boss = PlayScene.instance.GetBoss();
          if(boss != null)
          {
            boss.PlayChewingAction(3);
          }
        }
        if (destroyOnHit) {
          DestroyWeapon();
        }
        else {
          if (!this.canExplodeMultipleTimes) {
            // A threshold of 100000 needs a relative speed of about 316, which in effect stops
            // further explosions.
            this.velocityToExplode = 100000;
          }
        }
      } else {

				SoundManager.instance.PlaySound(collideWallSounds, transform.position);

        // Non-body-part hits also take their effect from explosionPSOnBossPrefab at the weapon
        // level.
        if(explosionPSOnBossPrefab[weaponLevelInInt] != null){
				  Vector3 explosionPosition = (transform.position + collision.transform.position ) / 2;
				  explosionPosition.z = -0.7f;
        
          DoExplosion(explosionPSOnBossPrefab[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, explosionPosition );
        }

        // check for wall
        if (prefabRemainsOnOther != null  && prefabRemainsOnOther.Length >= 1) {
          // Random.Range with int bounds excludes the upper bound, so the index is always valid.
          CreateRemains(collision.gameObject, transform.position, prefabRemainsOnOther[Random.Range(0, prefabRemainsOnOther.Length)]);
        }

      }

      // Runs after either branch of the velocity check above.
      if (destroyOnHit) {
        DestroyWeapon();
      }
      else {
        if (!this.canExplodeMultipleTimes) {
          this.velocityToExplode = 100000;
        }
      }

    }
  }

  protected virtual void ShowFruitRemains(GameObject[] iRemains, Vector3 iPos, GameObject iObjectToAttach, float randomScale, float randomPos) {
    // A null or empty array means nothing is spawned.
    if (iRemains == null || iRemains.Length == 0) {
      return;
    }
    // position it
    float randomValue = randomPos;
    // Jitters the position by up to ±randomPos in x and y, with z fixed so the remains sit at a
    // set depth.
    Vector3 newPos = new Vector3(Random.Range(iPos.x - randomValue, iPos.x + randomValue), Random.Range(iPos.y - randomValue, iPos.y + randomValue), -0.51026f);

    // create the prefab
    int randomRemains = Random.Range(0, iRemains.Length);
    GameObject remains = (GameObject) MonoBehaviour.Instantiate(iRemains[randomRemains], newPos, Quaternion.identity);
    // randomize the rotation
    float angle = Random.value * 360;
    // A random spin about the view axis makes repeated remains look different.
    remains.transform.Rotate(Vector3.forward, angle);
    // Parenting makes the remains follow the hit object as it moves.
    remains.transform.parent = iObjectToAttach.transform;
  }

  private IEnumerator WaitAndEnableDragging(float seconds, DraggableObject dragScript)
  {
		yield return new WaitForSeconds(seconds);
		dragScript.isDraggable = true;
  }

}

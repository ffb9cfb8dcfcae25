/*
 * Explodes the RPG on any collision, or on entering an attack drone's trigger. In the drone case
 * it also destroys the drone and calls the optional destroyDroneDelegate.
 */
using UnityEngine;

public class RPGWeaponScript : GrenadeWeaponScript {
    public DestroyDroneDelegate destroyDroneDelegate;

    /// <summary>
    /// Plays the creation sound at the spawn position and does not call base.Start.
    /// </summary>
    protected override void Start() {
        SoundManager.instance.PlaySound(creationSounds, transform.position);
    }

    protected override void OnCollisionEnter(Collision iCollision) {
        DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, this.transform.position);
    }

    protected void OnTriggerEnter(Collider iCollider) {
        AttackDroneWeaponScript attackDroneWeaponScript = iCollider.gameObject.GetComponent<AttackDroneWeaponScript>();
        if (attackDroneWeaponScript != null) {
        	DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, this.transform.position);
        	attackDroneWeaponScript.DestroyWeapon();
            // The delegate is optional; without a subscriber the drone is still destroyed.
            if (destroyDroneDelegate != null) {
                destroyDroneDelegate();
            }
            
        }
    }


    //***************************** DELEGATE CLASSES *********************************

    public delegate void DestroyDroneDelegate();


}

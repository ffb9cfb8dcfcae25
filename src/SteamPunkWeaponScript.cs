/*
 * Turns a thrown grenade into a wall turret. A hit on anything but a wall, or any hit once the
 * boss is dead, makes it explode. A wall hit stops its trail, parents it to the wall and removes
 * its Rigidbody so it stays there. From then on, Update turns it toward the boss body and fires a
 * laser each time its cooldown runs out.
 */
using UnityEngine;

public class SteamPunkWeaponScript : GrenadeWeaponScript {
	public GameObject laser;
	public Transform laserEmitter; 
	public float laserSpeed;
	public ParticleSystem trail;
	
	public float shotCoolDown;
	private float currentCoolDown;
	private bool canShoot;
	
	private BossScript boss;
	
	/// <summary>
	/// Start is overridden without calling base, so the only thing that happens here is the
	/// creation sound.
	/// </summary>
	protected override void Start () {
     	SoundManager.instance.PlaySound(creationSounds, this.transform.position);
	}

	protected override void OnCollisionEnter(Collision collision) {		
		if (boss == null){
			boss = PlayScene.instance.GetBoss();
		}
		if (boss.IsBossDead()){
			DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
		}else if (collision.gameObject.tag == GHConst.TAG_WALL){
			trail.Stop();
            canShoot = true;
            gameObject.transform.parent = collision.transform;
            Destroy(gameObject.GetComponent<Rigidbody>());
		}else {
			DoExplosionWithDamage(explosionRadius, explosionForce, explosionUpwardMult, transform.position);
		} 
	}

	protected override void Update () {
		base.Update();
		
		if (canShoot){
			if (boss == null){
				boss = PlayScene.instance.GetBoss();
			}
            Quaternion lookAt = Quaternion.LookRotation(boss.body.transform.position - gameObject.transform.position, new Vector3(0, 0, -1));
            lookAt.x = 0;
            lookAt.y = 0;
            gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, lookAt, Time.deltaTime * 8f);
			
            // The cooldown starts at zero and only fires once it drops below zero, so the first
            // shot comes on the second Update after anchoring. After that, shots are spaced by
            // shotCoolDown plus about one frame.
            if (currentCoolDown >=0) {
                currentCoolDown -= Time.deltaTime;
            }
            else {
				currentCoolDown = shotCoolDown;
				if (!boss.IsBossDead()){
					GameObject tmpGO = Instantiate(laser) as GameObject;
					WeaponScript tmpScript = tmpGO.GetComponent<WeaponScript>();
					tmpScript.InitWeaponScript(laserEmitter.position, weaponLevelInInt);
					tmpGO.transform.rotation = transform.rotation;
					tmpGO.GetComponent<Rigidbody>().velocity = transform.up.normalized * laserSpeed;
				}
            }
		}
	}
}

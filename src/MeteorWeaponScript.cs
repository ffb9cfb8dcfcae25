/*
 * A meteor weapon that explodes once it falls to the stage floor. On exploding it scatters random
 * chunk prefabs that inherit its skin, runs the base explosion, may shake the camera, and destroys
 * itself. SetScale must run before the explosion, since it sets the number of chunks.
 */
using UnityEngine;

public class MeteorWeaponScript : WeaponScript {

	public GameObject[] MeteorChunkPrefab;

	private float explodeY;
	private bool hasExploded = false;

	public bool ScreenShake = true;

	protected override void Start ()
	{
		base.Start();

		// The floor plus the collider radius puts the trigger height where the sphere's bottom
		// reaches the floor.
		explodeY = PlayScene.instance.getStageFloorY() + gameObject.GetComponent<SphereCollider>().radius;
		GetComponent<Rigidbody>().angularVelocity = Vector3.back * (Random.Range(-10f, 10f));
	}

	protected override void Update ()
	{
		base.Update ();
		// Update keeps running until destruction, so hasExploded stops the explosion from
		// repeating.
		if(theTransform.position.y <= explodeY && !hasExploded)
		{
			SoundManager.instance.PlaySound(collideWallSounds, theTransform.position);
			DoExplosion(GetExplosionPrefabOnWall(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, theTransform.position);
			hasExploded = true;
		}
	}

	public void SetScale(float scale) {
		transform.localScale *= scale;

		// Only entries 0 and 1 are scaled, so both arrays need at least two entries.
		for(int i = 0; i <= 1; i++) {
			damage[i] *= scale;
			coinsPerHit[i] *= scale;
		}

		explosionTorque *= scale;
		explosionForce *= scale;
		explosionRadius *= scale;

		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();		

		if(particles != null)
		{
			foreach(ParticleSystem particle in particles)
			{
				particle.startSize *= scale;
				particle.startLifetime *= scale;
			}
		}
	}

	protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		// Only an exact x scale of 1 gives five chunks. For example, SetScale(0.5) makes x equal
		// 0.5 and gives three chunks.
		int numChunks = ( transform.localScale.x == 1f) ? 5 : 3;

		for(int i = 0; i < numChunks; i++)
		{
			Vector3 offset = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(0f, 0.2f), 0);
			Quaternion rot = Quaternion.Euler(0f, 0f, Random.Range(0, 360));
			// The integer Random.Range excludes its maximum, so any prefab index can be chosen.
			GameObject chunk = (GameObject)Instantiate(MeteorChunkPrefab[Random.Range(0, MeteorChunkPrefab.Length)],
				iPosition + offset, rot);

			MeteorChunkWeaponScript chunkScript = chunk.GetComponent<MeteorChunkWeaponScript>();


			if(chunkScript != null && isCustomizable) {
				chunkScript.SetSkin(currentSkin);
			}
		} // End for-loop

        base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition);
		if (ScreenShake)
		{
            PlayScene.instance.mainCameraScript.shakeCamera(0.2f, 0.025f);
		}
        DestroyWeapon();
	} // End of function

	public override void DestroyWeapon()
	{
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();
		// Particles are detached and stop emitting, so they are no longer children when the base
		// destruction runs.
		foreach(ParticleSystem particle in particles)
		{
			particle.transform.parent = null;
			particle.enableEmission = false;
		}
		base.DestroyWeapon();
	}
}

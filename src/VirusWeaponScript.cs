using UnityEngine;

/// <summary>
/// A flying creature: it drifts in a random direction for wanderTime seconds, then flies at the
/// boss's body, turning by turnRate, and always faces the way it flies.
/// </summary>
public class VirusWeaponScript : WeaponScript
{
	public float speed = 1.5f;
	public float turnRate = 2f;
	public float wanderTime = 1f;
	
	protected BossScript boss = null;
	protected bool isWandering = true;
	protected Vector3 wanderDirection = Vector3.right;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
		isWandering = true;
		wanderDirection = Quaternion.Euler(0, 0, Random.Range(0f, 360f)) * Vector3.right;
		Invoke("StopWandering", wanderTime);
	}
	
	protected void StopWandering()
	{
		isWandering = false;
	}
	
	protected virtual void FixedUpdate()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if(body == null)
		{
			return;
		}
		
		Vector3 direction = wanderDirection;
		if(!isWandering)
		{
			if(boss == null)
			{
				boss = PlayScene.instance.GetBoss();
			}
			if(boss != null)
			{
				direction = boss.body.transform.position - theTransform.position;
				direction.z = 0;
				direction = direction.normalized;
			}
		}
		
		body.velocity = Vector3.Lerp(body.velocity, direction * speed, turnRate * Time.deltaTime);
		
		if(body.velocity != Vector3.zero)
		{
			Quaternion lookRot = Quaternion.LookRotation(body.velocity, Vector3.back);
			lookRot.x = 0;
			lookRot.y = 0;
			theTransform.rotation = lookRot;
		}
	}
}

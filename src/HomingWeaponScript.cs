using UnityEngine;

/// <summary>
/// A projectile that knows the boss. With a homingStrength above 0 it bends its flight toward his
/// head, keeping its speed; it stops steering once its rigidbody is gone.
/// </summary>
public class HomingWeaponScript : WeaponScript
{
	public float homingStrength = 0f;
	
	protected BossScript boss = null;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
	}
	
	protected virtual void FixedUpdate()
	{
		if(homingStrength <= 0 || boss == null)
		{
			return;
		}
		
		Rigidbody body = GetComponent<Rigidbody>();
		if(body == null)
		{
			return;
		}
		
		Vector3 toHead = boss.head.transform.position - theTransform.position;
		toHead.z = 0;
		float flySpeed = body.velocity.magnitude;
		body.velocity = Vector3.Lerp(body.velocity, toHead.normalized * flySpeed, homingStrength * Time.deltaTime);
	}
}

using UnityEngine;

/// <summary>
/// A creature thrown at the boss that keeps pulling itself toward his head with seekAcceleration.
/// </summary>
public class SpikyGloveWeaponScript : WeaponScript
{
	public float seekAcceleration = 10f;
	
	protected BossScript boss = null;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
	}
	
	protected virtual void FixedUpdate()
	{
		if(boss == null)
		{
			return;
		}
		
		Vector3 toHead = boss.head.transform.position - theTransform.position;
		toHead.z = 0;
		GetComponent<Rigidbody>().AddForce(toHead.normalized * seekAcceleration, ForceMode.Acceleration);
	}
}

/*
 * A food weapon that tints the boss blue on its first body-part hit and, when it explodes, removes
 * any molotov fire touching the blast point before running the normal explosion.
 */
using UnityEngine;

public class SnowballWeaponScript : FoodWeaponScript {

	protected BossScript boss;
	public float changeColorTime = 1.5f;
	public float changeColorDuration = 3.5f;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
	}
	
	protected override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Snowball smaller changed color's duration
		if (!hasCollided && collision.gameObject.tag == GHConst.TAG_BODY_PART && boss != null)
		{
			boss.ChangeBossColour_New(new Color(0.3f,0.6f,1f,1f), changeColorTime, changeColorDuration, false, false);
		} 
		
		hasCollided = true; 
	}
	
	protected override void DoExplosion (GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
	{
		// The tiny 0.1 radius limits fire removal to objects right at the impact point.
		Collider[] hitColliders = Physics.OverlapSphere(iPosition, 0.1f);
		
		foreach (Collider c in hitColliders)
		{
			if (c == null)
				continue;
			MolotovFireScript fire = c.gameObject.GetComponent<MolotovFireScript>();
			if (fire != null)
			{
				GameObject.Destroy(fire.gameObject);
				
				Debug.Log ("Objective Complete: Put out fire with snowball.");
			}
		}
		
		base.DoExplosion(iExplosionPrefab, iForce, iTorque, iRadius, iUpwardMult, iPosition);
	}
	
    
}

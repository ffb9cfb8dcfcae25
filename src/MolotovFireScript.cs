using UnityEngine;

/// <summary>
/// Fire left by a thrown bottle or a burning chunk. It lights the flammable things it touches and,
/// while it touches the boss, burns him once every burnInterval seconds until it dies out
/// (destroyTime) or is put out.
/// </summary>
public class MolotovFireScript : WeaponScript
{
	public float burnInterval = 0.5f;
	
	protected float burnTimer = 0;
	
	protected override void Update()
	{
		base.Update();
		if(burnTimer > 0)
		{
			burnTimer -= Time.deltaTime;
		}
	}
	
	protected override void OnCollisionEnter(Collision iCollision)
	{
		// The first contact with the boss already burns him, so the next burn waits a full interval.
		if(!hasCollided && iCollision.gameObject.GetComponent<BodyPart>() != null)
		{
			burnTimer = burnInterval;
		}
		base.OnCollisionEnter(iCollision);
		Ignite(iCollision.gameObject);
	}
	
	protected void OnCollisionStay(Collision iCollision)
	{
		Burn(iCollision.gameObject);
	}
	
	protected void OnTriggerEnter(Collider iCollider)
	{
		Ignite(iCollider.gameObject);
		Burn(iCollider.gameObject);
	}
	
	protected void OnTriggerStay(Collider iCollider)
	{
		Burn(iCollider.gameObject);
	}
	
	protected void Ignite(GameObject iGO)
	{
		FlammableScript flammable = iGO.GetComponent<FlammableScript>();
		if(flammable != null)
		{
			flammable.SetOnFire();
		}
	}
	
	protected void Burn(GameObject iGO)
	{
		if(burnTimer > 0)
		{
			return;
		}
		
		BodyPart bp = iGO.GetComponent<BodyPart>();
		if(bp != null)
		{
			burnTimer = burnInterval;
			SendBossDamage(bp);
		}
	}
}

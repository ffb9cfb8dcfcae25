using UnityEngine;

/// <summary>
/// A weapon drawn by an LWF animation (the WeaponLWFSprite on it or a child). Its collider is on
/// from Start; during an animation it is on only over the hit frames, and each hit window hurts
/// the boss once.
/// </summary>
public class LWFWeaponScript : WeaponScript
{
	protected WeaponLWFSprite lwfScript = null;
	protected bool alreadyHit = false;
	
	protected override void Awake()
	{
		base.Awake();
		lwfScript = GetComponentInChildren<WeaponLWFSprite>();
		if(lwfScript != null && lwfScript.lwfSprite != null)
		{
			lwfScript.lwfSprite.animationCompleteDelegate += AnimationCompleteHandler;
			lwfScript.lwfSprite.weaponActiveDelegate += WeaponActiveHandler;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		SetColliderActive(true);
	}
	
	protected void SetColliderActive(bool iIsActive)
	{
		Collider weaponCollider = GetComponent<Collider>();
		if(weaponCollider != null)
		{
			weaponCollider.enabled = iIsActive;
		}
	}
	
	protected virtual void WeaponActiveHandler(bool iIsActive)
	{
		// The end of a hit window re-arms the weapon for the next one.
		if(!iIsActive)
		{
			alreadyHit = false;
		}
		SetColliderActive(iIsActive);
	}
	
	protected virtual void AnimationCompleteHandler(int iStartFrame, int iEndFrame)
	{
	}
	
	protected virtual void OnTriggerEnter(Collider iCollider)
	{
		if(alreadyHit)
		{
			return;
		}
		
		if(iCollider.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			alreadyHit = true;
			SendBossDamage(iCollider);
			SoundManager.instance.PlaySound(collideBossSounds, iCollider.gameObject);
			DoExplosion(GetExplosionPrefabOnBoss(), explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, iCollider.transform.position);
		}
	}
}

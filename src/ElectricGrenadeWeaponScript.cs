/*
 * Electric variant of the grenade. Its sprite blinks on and off while it exists. When it explodes
 * it overloads any tesla coil within the radius before the normal grenade explosion runs. Damage
 * it sends to the boss also electrifies the boss for a time set by weapon level.
 */
using UnityEngine;
using System.Collections;

public class ElectricGrenadeWeaponScript : GrenadeWeaponScript {

	public float[] electrifiedTime = new float[] {0.5f, 0.8f};

    protected override void Start()
    {
        base.Start();
		StartCoroutine(BlinkGrenade());
    }

	IEnumerator BlinkGrenade()
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		while (true)
		{
			// On and off sprites alternate every 0.3 s, a 0.6 s cycle, until the object is
			// destroyed.
			sprite.SetSprite("ElectricGrenadeOn");
			yield return new WaitForSeconds(0.3f);

			sprite.SetSprite("ElectricGrenadeOff");
			yield return new WaitForSeconds(0.3f);
		}
	}
    
    public override void DoExplosionWithDamage(float iRadius, float iPower, float iUpwardMult, Vector3 iPosition)
    {
        Collider[] colliders = Physics.OverlapSphere(iPosition, iRadius);
        foreach (Collider hit in colliders)
        {
            if (!hit) continue;
            
            TeslaCoilWeaponScript otherTeslaCoil = hit.gameObject.GetComponent<TeslaCoilWeaponScript>();
            // Only coils whose ID is TeslaCoil are overloaded.
            if (otherTeslaCoil != null && otherTeslaCoil.weaponID == 
				WeaponID.TeslaCoil)
            {
                otherTeslaCoil.Overload();
            }
        }

        // The base call runs after the overloads because it ends by destroying this weapon.
        base.DoExplosionWithDamage(iRadius, iPower, iUpwardMult, iPosition);
    }
    protected override void SendBossDamage(BodyPart iBodyPart)
    {
		// By default the boss stays electrified for 0.5 s at level 0 and 0.8 s at level 1.
		PlayScene.instance.GetBoss().PlayElectrifiedAction(electrifiedTime[weaponLevelInInt]);
        base.SendBossDamage(iBodyPart);
    }
}

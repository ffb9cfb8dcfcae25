using UnityEngine;

/// <summary>
/// A tesla coil set on the stage. An electric blast nearby overloads it: it blows up on the spot
/// and is gone.
/// </summary>
public class TeslaCoilWeaponScript : WeaponScript
{
	public void Overload()
	{
		if(isDestroyed)
		{
			return;
		}
		
		DoExplosion(theTransform.position);
		DestroyWeapon();
	}
}

/*
 * A weapon manager that picks each new weapon from a list of prefabs, either at random or in
 * round-robin order, and spawns it from a touch gesture. CreateWeapon checks the level's maximum
 * weapon count, may retire an existing weapon to make room, instantiates the prefab, hooks its
 * destroy delegate, initializes it at the touch end point and launches it along the drag vector.
 */
using UnityEngine;

public class MultiPrefabWeaponManager : WeaponManager 
{
	public GameObject[] weaponPrefabs;
	public bool 		randomWeapon = true;

	protected int currentIndex = 0;

	protected override void Start()
	{
		base.Start ();
	}

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		GameObject wepPrefab = GetPrefab ();
		WeaponScript wepScript = null;
		int weaponLevel = GetWeaponLevel ();
		bool maxCountSatisfied = false;
		// Creation is allowed when under the limit, or at any count when the limit does not block
		// creation.
		if (currentWeaponCount < maximumCount [weaponLevel] || (!maxCountPreventsCreation)) 
		{
			maxCountSatisfied = true;
		}
		
		// At or over a non-blocking limit, one weapon is removed using the prefab's destroyTime,
		// and the count drops before the new one adds to it.
		if (maxCountSatisfied && currentWeaponCount >= maximumCount [weaponLevel] && (!maxCountPreventsCreation) && wepPrefab.GetComponent<WeaponScript> () != null) 
		{
			WeaponManagerHandler.RemoveWeaponGO(weaponID, wepPrefab.GetComponent<WeaponScript> ().destroyTime );
			currentWeaponCount--;
		}
		if (maxCountSatisfied) 
		{
			GameObject newWeapon = WeaponManagerHandler.InstantiateWeapon (wepPrefab);
			if (newWeapon != null) 
			{
				newWeapon.name = wepPrefab.name;
				wepScript = newWeapon.GetComponent<WeaponScript> ();
				wepScript.destroyWeaponDelegate += DestroyWeaponHandler;
				currentWeaponCount++;
				Vector3 initPoint = iEndedPos;
				
				wepScript.InitWeaponScript (initPoint, GetWeaponLevel ());
				LaunchWeapon (wepScript, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}

		if (isCustomizable && wepScript != null) 
		{
			wepScript.InitializeCustomization(currentSkin);
		}

		return wepScript;
	}

	protected virtual GameObject GetPrefab()
	{
		GameObject wepPrefab = null;

		if (randomWeapon)
			wepPrefab = weaponPrefabs [Random.Range (0, weaponPrefabs.Length)];
		else 
		{
			wepPrefab = weaponPrefabs[currentIndex];
			// The index wraps, so with three prefabs it cycles 0, 1, 2, 0.
			currentIndex++;
			currentIndex %= weaponPrefabs.Length;
		}

		return wepPrefab;
	}

}

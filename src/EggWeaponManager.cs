/*
 * Creates and launches egg weapons, enforcing the level's maximum count. In rated-R mode it may
 * pick a rotten or blood egg prefab instead of the normal one. Each created egg is counted and
 * subscribed so its destruction reaches this manager.
 */
using UnityEngine;

public class EggWeaponManager : WeaponManager {

	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		WeaponScript retVal = null;
		int level = GetWeaponLevel();
		
		bool ok = false;
		// Creation is allowed when under the cap, when the cap is negative, or whenever
		// maxCountPreventsCreation is false.
		if (currentWeaponCount < maximumCount[level] || maximumCount[level] < 0 || maxCountPreventsCreation == false)
			ok = true;

		// If the positive cap is reached but creation is not blocked, asks the handler to remove
		// an existing weapon of this ID to make room.
		if (ok && maximumCount[level] > 0 && currentWeaponCount >= maximumCount[level] && !maxCountPreventsCreation
			&& weaponPrefab.GetComponent<WeaponScript>() != null)
			WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);

		// Create the weapon.
		if (ok)
		{
			GameObject weaponGO = null;

			GameObject prefab = weaponPrefab;
			if (GameModel.IsRatedR())
			{
				// Rotten is rolled first, and blood only if that roll fails. At level 0 that gives
				// 5% rotten and 0.95 * 0.05 = 4.75% blood.
				if (rottenEggPrefab != null && Random.value < chanceRottenEgg[level])
					prefab = rottenEggPrefab;
				else if (bloodEggPrefab != null && Random.value < chanceBloodEgg[level])
					prefab = bloodEggPrefab;
			}

			// Registered weapons go through the handler so it can track them for later removal.
			if (registerWeapon)
			{
				weaponGO = WeaponManagerHandler.InstantiateWeapon(prefab);
			}
			else
			{
				weaponGO = Instantiate(prefab) as GameObject;
			}

			if (weaponGO != null)
			{
				retVal = weaponGO.GetComponent<WeaponScript>();
				retVal.destroyWeaponDelegate += this.DestroyWeaponHandler;
				currentWeaponCount++;

				Vector3 position = iEndedPos;
				retVal.InitWeaponScript(position, level);
				// Launches along the swipe vector, from the touch start to its end.
				LaunchWeapon(retVal, iEndedPos - iBeganPos, iLaunchForce, tapToAutoAim);
			}
		}

		return retVal;
	}

	public GameObject rottenEggPrefab;
	public GameObject bloodEggPrefab;
	public float[] chanceRottenEgg = new float[] {0.05f, 0.1f};
	public float[] chanceBloodEgg = new float[] {0.05f, 0.1f};
}

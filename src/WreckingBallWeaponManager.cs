using UnityEngine;

public class WreckingBallWeaponManager : WeaponManager
{
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        if (iTouchedGO != null)
        {
            Debug.Log(iTouchedGO.gameObject.name);
        }
        WeaponScript weaponScript = null;

        int weaponLevel = GetWeaponLevel();

        bool okayToCreate = false;
        //the weaponManager creates if under the maximum number for the weapon level, or when the maximum doesn't prevent creation
        if (currentWeaponCount < maximumCount[weaponLevel] || maximumCount[weaponLevel] < 0 || !maxCountPreventsCreation)
        {
            okayToCreate = true;
        }

        //in this case when there is a max number that causes the YSM to destroy weapons in place of creating.
        if (okayToCreate && maximumCount[weaponLevel] > 0 && currentWeaponCount >= maximumCount[weaponLevel] && !maxCountPreventsCreation)
        {
            if (weaponPrefab.GetComponent<WeaponScript>() != null)
            {
                WeaponManagerHandler.RemoveWeaponGO(weaponID, weaponPrefab.GetComponent<WeaponScript>().destroyTime);
            }
        }

        //when true a new weapon is instantiated and configured
        if (okayToCreate)
        {
            GameObject weaponGO = null;
            if (registerWeapon)
            {
                weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
            }
            else
            {
                weaponGO = Instantiate(weaponPrefab);
            }

            if (weaponGO != null)
            {
                weaponScript = weaponGO.GetComponent<WeaponScript>();
                weaponScript.destroyWeaponDelegate += DestroyWeaponHandler;

                currentWeaponCount++;
                Vector3 aimVector = Vector3.zero;
                Vector3 weaponStartPos = Vector3.zero;

                // calculates a starting point for the weapon
                float orthoSize = PlayScene.instance.mainCamera.orthographicSize;
                // The start point sits half the orthographic size below the screen centre.
                Vector3 startOffset = new Vector3(0, -orthoSize / 2, 0);
                if (iEndedPos.x > 0)
                {
                    startOffset.x *= -1;
                }
                // The aim is passed to LaunchWeapon, which is empty here. The ball is never
                // launched; its script swings it.
                aimVector = iEndedPos - startOffset;
                weaponStartPos = startOffset;

                weaponScript.InitWeaponScript(weaponStartPos, GetWeaponLevel());
                LaunchWeapon(weaponScript, aimVector, launchForce, tapToAutoAim);
            }
        }

        //weaponScript can be null if the weapon can not be created, don't initialize customization
        if (isCustomizable && weaponScript != null)
        {
            weaponScript.InitializeCustomization(currentSkin);
        }

        return weaponScript;
    }

    // override to prevent the wrecking ball from being launched
    protected override void LaunchWeapon(WeaponScript iWeaponScript, Vector3 iLaunchVector, float iLaunchForce, bool iTapToAutoAim)
    {
    }
}

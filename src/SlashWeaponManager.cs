/*
 * Keeps one slash weapon, created on the first touch and reused afterwards. A touch begin creates
 * the weapon or moves it to the touch, and each move forwards to DoSlash. A touch end parks the
 * weapon at GHConst.POS_OFF_SCREEN before calling DoneSlash.
 */
using UnityEngine;

public class SlashWeaponManager : WeaponManager
{
    protected SlashWeaponScript slashWeaponScript;

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Builds the weapon at GHConst.POS_OFF_SCREEN with the current level and, if customizable, the
    /// current skin. Returns null when instantiation fails or the object has no WeaponScript.
    /// </summary>
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        WeaponScript returnValue = null;
        int weaponLevel = GetWeaponLevel();

        GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if(weaponGO != null)
        {
            returnValue = weaponGO.GetComponent<WeaponScript>();
        }
        if(returnValue != null)
        {
            returnValue.InitWeaponScript(GHConst.POS_OFF_SCREEN, weaponLevel);
        }
        if(isCustomizable && returnValue != null)
        {
            returnValue.InitializeCustomization(currentSkin);
        }

        return returnValue;
    }

    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        if(iTouchType == TouchType.OnBegan)
        {
            if(slashWeaponScript == null)
            {
                // The weapon prefab must carry a SlashWeaponScript, because the result is used
                // without a null check.
                slashWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType) as SlashWeaponScript;
                slashWeaponScript.gameObject.transform.position = iEndedPos;
            }
            else if(slashWeaponScript != null)
            {
                // Creation sounds play only when the weapon is reused, not on first creation.
                SoundManager.instance.PlaySound(slashWeaponScript.creationSounds, iEndedPos);
                slashWeaponScript.gameObject.transform.position = iEndedPos;
            }
        }
        else if(iTouchType == TouchType.OnMoved)
        {
            if(slashWeaponScript != null)
            {
                slashWeaponScript.DoSlash(iTouchedGO, iBeganPos, iEndedPos);
            }
        }
        else if(iTouchType == TouchType.OnEnded)
        {
            if(slashWeaponScript != null)
            {
                // Moved before DoneSlash, so that method sees the parked position.
                slashWeaponScript.gameObject.transform.position = GHConst.POS_OFF_SCREEN;
                slashWeaponScript.DoneSlash();
            }

        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The weapon is a separate object, so it is destroyed along with the manager.
        if(slashWeaponScript != null && slashWeaponScript.gameObject != null)
        {
            Destroy(slashWeaponScript.gameObject);
        }
    }
}

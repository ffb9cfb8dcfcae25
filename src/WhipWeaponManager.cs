using UnityEngine;

/// <summary>
/// Subclass of WeaponManager that is created specifically for the WhipWeapon
/// Makes use of a persisting WeaponScript for whip drag effect
/// </summary>
public class WhipWeaponManager : WeaponManager
{
    /// <summary>
    /// The one whip instance this manager uses. Each touch moves it; touches never create a new
    /// whip while this is set.
    /// </summary>
    protected WhipWeaponScript whipWeaponScript;
    protected BossScript boss;

    protected override void Start()
    {
        base.Start();
        if (whipWeaponScript == null)
        {
            // The whip is built in Start and parked off screen, so the first touch only has to
            // move it. OnBegan builds it again if it is gone.
            whipWeaponScript = CreateWeapon(null, GHConst.POS_OFF_SCREEN, GHConst.POS_OFF_SCREEN, 0, TouchType.OnBegan) as WhipWeaponScript;
        }
    }
    
    // this creates the weapon at off screen at the level
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
    {
        WeaponScript weaponScript = null;

        int weaponLevel = GetWeaponLevel();

        GameObject weaponGO = WeaponManagerHandler.InstantiateWeapon(weaponPrefab);
        if (weaponGO != null)
        {
            weaponScript = weaponGO.GetComponent<WeaponScript>();
        }

        if (weaponScript != null)
        {
            weaponScript.InitWeaponScript(GHConst.POS_OFF_SCREEN, weaponLevel);
        }

        return weaponScript;
    }

    /// <summary>
    /// Handles player action of the whip based on touch.
    /// </summary>
    /// <param name="iTouchedGO">The GameObject that was touched.</param>
    /// <param name="iBeganPos">The position where the touch event began.</param>
    /// <param name="iEndedPos">The position where the touch event ended.</param>
    /// <param name="iTouchType">Type of touch event.</param>
    public override void WeaponManagerAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
    {
        switch (iTouchType)
        {
            case TouchType.OnBegan:
                if (whipWeaponScript == null)
                {
                    whipWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, launchForce, iTouchType) as WhipWeaponScript;
                }
                if (whipWeaponScript != null)
                {
                    // A lerp of 0 snaps the whip to the touch when the touch begins. OnMoved uses
                    // 0.5, which closes half the remaining gap on each move event, so the whip
                    // trails the finger.
                    whipWeaponScript.MoveWeapon(iTouchedGO, iBeganPos, iEndedPos, 0);
                    whipWeaponScript.StartWhip();
                }
                break;
            case TouchType.OnMoved:
                if (whipWeaponScript != null)
                {
                    whipWeaponScript.MoveWeapon(iTouchedGO, iBeganPos, iEndedPos, 0.5f);
                }
                break;
            case TouchType.OnEnded:
                if (whipWeaponScript != null)
                {
                    // This only flags the whip to stop. It leaves the screen once its current
                    // animation or cooldown ends.
                    whipWeaponScript.StopWhip();
                }
                break;
        }
    }

    protected override void OnDestroy()
    {
        if (whipWeaponScript != null)
        {
            // The whip is its own GameObject, so it is destroyed along with the manager.
            Destroy(whipWeaponScript.gameObject);
        }

        base.OnDestroy();
    }
}

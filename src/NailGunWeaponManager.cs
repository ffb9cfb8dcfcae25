using UnityEngine;

/// <summary>
/// Nail gun that alternates between two magazine frames on each shot and hides the magazine when
/// ammo runs out.
/// </summary>
public class NailGunWeaponManager : GunWeaponManager
{
    private const int OBJECTIVE_NAIL_FOOT = 50;

    public tk2dSprite[] MagFrame; // this is on/off for mag frame change anim
    private int frame = 0;				// mag frame for use to set the right one on/off
    private int NailFoot = 0;
    
    protected override void Start()
    {
        base.Start();

        // Assumes MagFrame holds at least two entries; frame 1 starts visible although frame
        // begins at 0.
        MagFrame[1].GetComponent<Renderer>().enabled = true;
    }
    
    protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos,
        float iLaunchForce, TouchType iTouchType)
    {

        // when called, turn off the "bad" frame and turn on "good"
        MagFrame[frame].GetComponent<Renderer>().enabled = false;
        // Toggles between 0 and 1.
        frame = frame ^ 1;
        if (ammoRemain > 0)
            MagFrame[frame].GetComponent<Renderer>().enabled = true;

        return base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType) as NailGunWeaponScript;
    }
    protected override void ReloadGun()
    {
        base.ReloadGun();
        // Shows the magazine halfway through the reload time for the current weapon level.
        Invoke("EnableMagFrame", reloadTime[GetWeaponLevel()] / 2); // frame turns on when mag timer is mid way through
    }

    private void EnableMagFrame()
    {
        // method for the delay in the above method
        MagFrame[frame].GetComponent<Renderer>().enabled = true;
    }
}

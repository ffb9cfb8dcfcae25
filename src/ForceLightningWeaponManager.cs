/*
 * Initialising applies the selected state immediately. When selected, the shared white light
 * controller is moved back and set to alpha 0.7 with black. When deselected, it is set to alpha 0
 * with gray.
 */
using UnityEngine;

public class ForceLightningWeaponManager : SlashWeaponManager
{
    public override void InitWeaponManager(WeaponID iWeaponID)
    {
        base.InitWeaponManager(iWeaponID);
        ReselectWeaponManager();
    }

    public override void ReselectWeaponManager()
    {
        base.ReselectWeaponManager();
        PlayScene.instance.whiteLightController.SetPositionBack();
        PlayScene.instance.whiteLightController.SetAlpha(0.7f, 1f, Color.black);
    }

    public override void DeselectWeaponManager()
    {
        base.DeselectWeaponManager();
        PlayScene.instance.whiteLightController.SetAlpha(0.0f, 1f, Color.gray);
    }
}

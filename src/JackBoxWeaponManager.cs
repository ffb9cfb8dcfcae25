/*
 * Starts the music clip on this object when a weapon is created while the count is zero, and fades
 * the white light to 0.8 alpha in black over 3 seconds. The music stops once a destroy leaves the
 * count at zero, and deselecting fades the light back to zero alpha in gray.
 */
using UnityEngine;

public class JackBoxWeaponManager : WeaponManager 
{
	public AudioClip	music;
	
	protected AudioSource	musicAS;
	
	protected override void Start()
	{
		base.Start();
		theTransform.position = Vector3.zero;
	}
	
	protected override WeaponScript CreateWeapon(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, float iLaunchForce, TouchType iTouchType)
	{
		if (currentWeaponCount == 0)
		{
			musicAS = SoundManager.instance.PlaySound(music, gameObject);
			PlayScene.instance.whiteLightController.SetPositionBack();
			PlayScene.instance.whiteLightController.SetAlpha(0.8f, 3f, Color.black);
		}
		
		// musicAS keeps the source from the zero-count creation, so later creations only set
		// looping on that same source again.
		if (musicAS != null)
		{
			musicAS.loop = true;
		}
		
		return base.CreateWeapon(iTouchedGO, iBeganPos, iEndedPos, iLaunchForce, iTouchType);
	}
	
	protected override void DestroyWeaponHandler(WeaponScript iWeaponScript)
	{
		base.DestroyWeaponHandler(iWeaponScript);
		
		if (currentWeaponCount == 0 && musicAS != null)
		{
			musicAS.Stop();
		}
	}
	
	public override void DeselectWeaponManager()
	{
		base.DeselectWeaponManager();
		PlayScene.instance.whiteLightController.SetAlpha(0f, 1f, Color.gray);
	}
}

using UnityEngine;

/// <summary>
/// An animated weapon held to the boss. It swings once when it appears; touching it swings it again,
/// a looped swing goes on while the finger stays on it, and it rests (Anim0) when a swing ends.
/// </summary>
public class HeldLWFWeaponScript : LWFWeaponScript
{
	protected BossScript boss = null;
	protected bool isWeaponActive = false;
	protected bool isStoppingAnimation = false;
	
	protected override void Start()
	{
		base.Start();
		boss = PlayScene.instance.GetBoss();
		StartWeapon();
		// No finger holds it yet, so the first swing is a single one.
		isStoppingAnimation = true;
	}
	
	public override void WeaponAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		base.WeaponAction(iTouchedGO, iBeganPos, iEndedPos, iTouchType);
		
		if(iTouchType == TouchType.OnEnded)
		{
			isStoppingAnimation = true;
		}
		else
		{
			StartWeapon();
		}
	}
	
	public virtual void StartWeapon()
	{
		isStoppingAnimation = false;
		if(!isWeaponActive)
		{
			isWeaponActive = true;
			if(lwfScript != null)
			{
				lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim1, lwfScript.looped);
			}
			SoundManager.instance.PlaySound(creationSounds, gameObject);
		}
	}
	
	protected override void AnimationCompleteHandler(int iStartFrame, int iEndFrame)
	{
		if(lwfScript.currentAnimation == WeaponLWFSprite.Animations.Anim0)
		{
			return;
		}
		
		isWeaponActive = false;
		if(lwfScript.looped && !isStoppingAnimation)
		{
			StartWeapon();
		}
		else
		{
			lwfScript.PlayAnimation(WeaponLWFSprite.Animations.Anim0, true);
		}
	}
}

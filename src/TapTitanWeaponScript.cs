/*
 * Plays a titan that slides horizontally to each tap and cycles through four attack animations,
 * each paired with its own effect sprite spawned in Start. When an animation completes, the titan
 * goes back to idle. The idle animation's enum value is the base offset for the attack animations,
 * so level 1 uses a different block of animations.
 */
using UnityEngine;

public class TapTitanWeaponScript : LWFWeaponScript {
	const int numOfAttackAnimation = 4;
	public GameObject playerfxLWFPrefab;
	private int currentAttackAnimation = 1;
	private WeaponLWFSprite[] playerfxLWFs = new WeaponLWFSprite[numOfAttackAnimation];
	public AudioClip[] attackSounds;

	protected override void Start ()
	{
		base.Start ();
		for (int i=0; i < numOfAttackAnimation; i++) {
			GameObject tmpGO = (GameObject)Instantiate (playerfxLWFPrefab, lwfScript.gameObject.transform.position, 	Quaternion.identity);
			tmpGO.transform.parent = lwfScript.gameObject.transform;
			tmpGO.gameObject.SetActive(true);
			if (i < numOfAttackAnimation) {
				playerfxLWFs [i] = tmpGO.GetComponent<WeaponLWFSprite>();
			}
		}
		// Start ends with one tap at the current position, so the titan attacks as soon as it
		// appears.
		PlayerTap (gameObject.transform.position);
	}
	
	public override void WeaponAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType) {
		if (iTouchType == TouchType.OnBegan) {
			PlayerTap(iBeganPos);
		}
		base.WeaponAction (iTouchedGO, iBeganPos, iEndedPos, iTouchType);
	}
	
	protected override void AnimationCompleteHandler(int startFrame, int endFrame) {
		PlayIdleAnimation ();
	}
	
	public void PlayerTap(Vector3 tapPosition){
		PlayHitAnimation();
		transform.position = new Vector3(tapPosition.x, transform.position.y, transform.position.z);
		
		if (lwfScript.lwfSprite.weaponActiveDelegate != null) {
			lwfScript.lwfSprite.weaponActiveDelegate(false);
			lwfScript.lwfSprite.weaponActiveDelegate(true);
		}
	}
	
	protected void PlayIdleAnimation() {
		if (lwfScript.lwfSprite.weaponActiveDelegate != null) {
			lwfScript.lwfSprite.weaponActiveDelegate (false);
		}
		lwfScript.PlayAnimation(GetIdleAnimation(), true);
	}
	
	WeaponLWFSprite.Animations GetIdleAnimation(){
		if (weaponLevelInInt == 1) {
			return WeaponLWFSprite.Animations.Anim5;
		}
		return WeaponLWFSprite.Animations.Anim0;
	}
	
	protected void PlayHitAnimation(){
		// The enum value is the attack index plus the idle base: at level 1, with Anim5 as idle,
		// index 2 gives Anim5's value plus 2.
		WeaponLWFSprite.Animations animToPlay = (WeaponLWFSprite.Animations)currentAttackAnimation + (int)GetIdleAnimation();
		lwfScript.PlayAnimation(animToPlay, false);
		
		SoundManager.instance.PlaySound(attackSounds, transform.position);
		playerfxLWFs[currentAttackAnimation - 1].PlayAnimation(animToPlay, false);
		
		// Cycles the index 1, 2, 3, 4, 1. For example, 4 gives 1 + (3 + 1) % 4 = 1.
		currentAttackAnimation = (1 + ((currentAttackAnimation - 1) + 1) % numOfAttackAnimation);
	}
}

/*
 * Runs a rhythm-timed automatic gun. When a touch begins, the gun is placed beside the boss head,
 * aimed, flipped and started on WubWub. WubWub plays an intro clip, waits a set delay and starts
 * LoopTheWubz to repeat the song. It then fires a shot on each beat toward the latest touch point,
 * stored in lastEndPos. Touch movement re-aims the gun, and touch end stops both coroutines and
 * the current audio and parks the gun off screen.
 */
using UnityEngine;
using System.Collections;

public class DubstepGunWeaponManagerScript : GunWeaponManager
{
	float songBPM = 100;
	
	//intros
	public float[] dubBPMs = new float[2];
	public float[] startWubDelay = new float[2];
	public AudioClip[] dubIntros = new AudioClip[2];

	//songs
	public AudioClip[] dubSongs = new AudioClip[2];
	
	private bool bowSqueeWubWubWub = false;
	
	//determine when to shoot based on rhythm. first beat is always shoot
	float[] timing = new float[]{1,0.5f,0.5f,0.5f,0.5f,1,1,1,1,1,1};
	int timingCount = 0;
	
	private AudioSource currentAudio;
	
	public GenericLWFScript dubGunLWF;

	Vector3 lastEndPos = Vector3.zero;
	
	protected override void Start ()
	{
	
		base.Start();
		
		if (dubGunLWF!=null)
		{
			// When the one-shot clip started on touch begin finishes, this delegate switches the
			// sprite to a looped clip.
			dubGunLWF.lwfSprite.animationCompleteDelegate += AnimationCompleteDelegate;
		}
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		bool isTheNextBeatReady = bowSqueeWubWubWub == false && coolDownTimer <= 0;
		lastEndPos = iEndedPos;

		if (boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}
		
		if (iTouchType == TouchType.OnBegan)
		{

			weaponActive = true;
			bowSqueeWubWubWub = true;
			timingCount = 0;
			
		
			Vector3 headDir = boss != null ? (boss.head.transform.position - iBeganPos).normalized : Vector3.zero;
			// Nudges the gun 0.3 units from the touch point toward the boss head; with no boss the
			// direction is zero, so the touch point is kept.
			Vector3 adjustedPos = iBeganPos + headDir * 0.3f;
		
			if (isGunInFrontOfBoss)
				adjustedPos.z = BOSS_Z_OFFSET;
			else
				adjustedPos.z = -0.48f;
		
			theTransform.position = adjustedPos;
			
			// Recoil is measured from this local position, so it must be captured after the gun
			// has been placed.
			recoilOrigin = theTransform.localPosition;
			
			
			//Play faster music
			StartCoroutine("WubWub");
			if (dubGunLWF != null)
			{
				dubGunLWF.lwfSprite.PlayClipOnce(0, 93);
			}
			
			if (boss != null)
			{
				RotateLauncher(theTransform.position - boss.head.transform.position);
				
				flipScale = 1;
				//change x direction if head is on the left
				if (boss.head.transform.position.x < theTransform.position.x)
					flipScale = -1;
				
				Vector3 localScale = theTransform.localScale;
				theTransform.localScale = new Vector3(flipScale * Mathf.Abs(localScale.x), localScale.y, localScale.z);
			}
			
			initialAutoFireTimer = coolDownInitialAutoFire;
		}
		else if (iTouchType == TouchType.OnMoved)
		{
			Vector3 rotateVec = (iEndedPos - theTransform.position);
			RotateLauncher(rotateVec);
		}
		else if (iTouchType == TouchType.OnEnded)
		{
			StopCoroutine("WubWub");
			StopCoroutine("LoopTheWubz");
			
			if (currentAudio != null) 
			{
				currentAudio.Stop();
				currentAudio = null;	
			}
			
			if (allowManualFiring && coolDownTimer <= 0)
			{
				bowSqueeWubWubWub = true;
			}
		}
		
		if (iTouchType == TouchType.OnEnded)
		{
			recoilStart = -1;
			theTransform.position = GHConst.POS_OFF_SCREEN;
			weaponActive = false;	
			bowSqueeWubWubWub = true;
		}
		
	}
	
	public void AnimationCompleteDelegate(int startFrame, int endFrame)
	{
		dubGunLWF.lwfSprite.PlayLoopedClip(94, 8);
	}
	
	public IEnumerator WubWub()
	{
		currentAudio = SoundManager.instance.PlaySound(dubIntros[0]);
		
		yield return new WaitForSeconds(startWubDelay[0]);
		
		StartCoroutine("LoopTheWubz");
		
		while (bowSqueeWubWubWub)
		{
			//quick recoil, cannot use the regular do animation because we cannot start it w/o touch input
			
			if (recoilDist.Length > 0 && recoilTime.Length > 0)
			{
				DoRecoil(lastEndPos - theTransform.position);
			}
			
			CreateWeapon(null, theTransform.position, lastEndPos, launchForce, TouchType.OnMoved);
			
			if (dubGunLWF != null)
			{
				dubGunLWF.lwfSprite.PlayClipOnce(103, 41);
			}
			
			// Example: with dubBPMs[0] at 120, beat index 1 gives 60/120*0.5 = 0.25 s until the
			// next shot, and the index cycles from 0 to 9 as timingCount grows.
			int currentBeat = timingCount % (timing.Length-1);
			float nextDelay;
			
			nextDelay = 60 / dubBPMs[0] * timing[currentBeat];
			
			timingCount ++;
			
			PlayScene.instance.mainCameraScript.ZoomToSize(0.96f, nextDelay/4, 0, nextDelay/4);

			yield return new WaitForSeconds(nextDelay);
		}
	}
	
	public IEnumerator LoopTheWubz()
	{	
		while (true)
		{
			currentAudio = SoundManager.instance.PlaySound(dubSongs[0]);
			// Clip length in seconds is samples divided by frequency, and 0.08 s is trimmed so the
			// next play starts just before the previous one ends.
			float clipLength = dubSongs[0].samples * (1f/dubSongs[0].frequency);
			clipLength -= 0.08f; //delay for processing
		
			yield return new WaitForSeconds(clipLength);
		}	
	}
	
}

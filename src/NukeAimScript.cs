/*
 * Animates the nuke reticle: it follows the boss head, spins three rings, and slides three aim
 * markers from outer start points to their end offsets in proportion to timer. It also fades its
 * sprites and lights counters. timer climbs to launchDuration while isAiming and falls back to 0
 * otherwise, and the weapon manager reads both to allow a launch.
 */
using UnityEngine;
using System.Collections;

public class NukeAimScript : MonoBehaviour 
{
	public float timer = 0;
	public bool isAiming = false;
	private Transform headTransform = null;
	private Transform theTransform;
	public Transform circle1;
	public Transform circle2;
	public Transform circle3;
	public Transform aim1;
	public Transform aim2;
	public Transform aim3;
	
	private float circle1RotateSpeed = -50;
	private float circle2RotateSpeed = 50;
	private float circle3RotateSpeed = -50;
	
	private Vector3 aim1BeginPos;
	public tk2dSprite[] allCounters;
	private Vector3 aim2BeginPos;
	private Vector3 aim3BeginPos;
	public tk2dSprite[] allSprites;
	private float launchDuration = 3.5f;
	private float aimMoveSpeed = 50.0f;
	private Vector3 aim1EndPos = new Vector3(0, 0.156f, 0);
	private float aimDistance = 1.6f;
	private Vector3 aim2EndPos = new Vector3(-0.1392911f, -0.08041987f, 0);
	private Vector3 aim3EndPos = new Vector3(0.1374825f, -0.07937548f, 0);
	
	private void Start () 
	{
		theTransform = transform;
		// Start points sit aimDistance from centre, minus each end offset. aim1 is at y 1.6 -
		// 0.156 = 1.444, aim3 at (1.6·0.866, -0.8) minus its end, about (1.248, -0.721), and aim2
		// mirrors aim3 in x.
		aim1BeginPos = new Vector3(0, aimDistance - aim1EndPos.y, 0);
		aim3BeginPos = new Vector3(aimDistance * 0.8660254f, aimDistance * -0.5f, 0);
		aim3BeginPos = aim3BeginPos - aim3EndPos;
		aim2BeginPos = aim3BeginPos;
		aim2BeginPos.x *= -1;
		for (int i=0; i<allSprites.Length;i++)
		{
			if (allSprites[i] == null)
			{
				continue;
			}
			Color theColor = allSprites[i].color;
			theColor.a = 0;
			allSprites[i].color = theColor;
		}
		aim1.position = aim1BeginPos;
		aim2.position = aim2BeginPos;
		aim3.position = aim3BeginPos;
	}
	
	private void Update () 
	{
		
		FollowHeadTransform();
		
		if (isAiming == true)
		{
			if (timer >= launchDuration)
			{
				timer = launchDuration;
			}
			else
			{
				timer += Time.deltaTime;
			}
		}
		else
		{
			if (timer <= 0)
			{
				timer = 0;
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
		
		// Rings spin forward while aiming and reverse while the aim winds down.
		float ratio = 1;
		if (isAiming == false)
		{
			ratio = -1;
		}
		
		circle1.Rotate(new Vector3(0, 0, circle1RotateSpeed * Time.deltaTime * ratio));
		circle2.Rotate(new Vector3(0, 0, circle2RotateSpeed * Time.deltaTime * ratio));
		circle3.Rotate(new Vector3(0, 0, circle3RotateSpeed * Time.deltaTime * ratio));
		// Linear in timer: at 1.75 s, half of 3.5, each marker is halfway from its start to its
		// end offset.
		aim1.localPosition = aim1BeginPos + (aim1EndPos - aim1BeginPos) * timer / launchDuration;
		aim2.localPosition = aim2BeginPos + (aim2EndPos - aim2BeginPos) * timer / launchDuration;
		aim3.localPosition = aim3BeginPos + (aim3EndPos - aim3BeginPos) * timer / launchDuration;
		

		SetOpacity(Time.deltaTime);
	}
	
	public void StartAiming(Transform iHeadTransform)
	{
		headTransform = iHeadTransform;
		isAiming = true;

		// About 80% of the time the boss looks sad; otherwise it rages with a laugh, but only if
		// it is alive.
		if(Random.value < 0.8f)
		{
			PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Sad);
		}
		else if(PlayScene.instance.GetBoss().IsBossDead() == false)
		{
			PlayScene.instance.GetBoss().SetBossExpressionWithSound(BossExpression.Rage, BossSound.LongLaugh);
		}
	}
	
	private void FollowHeadTransform()
	{
		if (headTransform != null)
		{
			Vector3 newPos = headTransform.position;
			// A fixed z of -0.7 keeps the reticle at one depth whatever the head's z.
			newPos.z = -0.7f;
			theTransform.position = newPos;
		}
	}
	
	public void StopAiming()
	{
		isAiming = false;
		PlayScene.instance.GetBoss().SetBossExpression(BossExpression.Normal);
	}

	public IEnumerator StopAimingSoon(float iTime)
	{
		yield return new WaitForSeconds(iTime);
		StopAiming();
	}

	private void SetOpacity(float iDeltaTime)
	{
		// Alpha changes 0.5 per second. From 0 it reaches the 0.9 cap after 1.8 s of aiming and
		// fades to 0 once aiming stops.
		float speed = 0.5f;
		speed *= iDeltaTime;
		if (isAiming == true)
		{
			for (int i=0; i<allSprites.Length; i++)
			{
				if (allSprites[i] == null)
				{
					continue;
				}
				Color theColor = allSprites[i].color;
				theColor.a += speed;
				float maxAlpha = 0.9f;
				if (theColor.a > maxAlpha)
				{
					theColor.a = maxAlpha;
				}
				allSprites[i].color = theColor;
				
			}
		}
		else
		{
			for (int i=0;i<allSprites.Length; i++)
			{
				if (allSprites[i] == null)
				{
					continue;
				}
				Color theColor = allSprites[i].color;
				theColor.a -= speed;
				if (theColor.a < 0)
				{
					theColor.a = 0;
				}
				allSprites[i].color = theColor;
			}
		}
		// set counter
		for (int i=0;i<allCounters.Length;i++)
		{
			if (allCounters[i] == null)
			{
				continue;
			}
			int count = allCounters.Length;
			// Counter i is lit while i < timer / launchDuration × count. With 5 counters at timer
			// 1.75 that bound is 2.5, so counters 0 to 2 are lit. Counters hide as timer falls but
			// relight only while aiming.
			if (i >= (timer / launchDuration) * count)
			{
				allCounters[i].color = GHConst.COLOR_HIDDEN;
			}
			else
			{
				if (isAiming == true)
				{
					allCounters[i].color = GHConst.COLOR_REGULAR;
				}
			}
		}
	}
}

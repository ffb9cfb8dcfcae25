/*
 * Shakes the boss after a hard hit. When the crowbar strikes a body-part collider fast enough,
 * OnCollisionEnter caches the boss and arms ten pulses. Update then pushes the boss's head and
 * body sideways, alternating direction every 0.02 s with shrinking strength. Each hit also has a
 * 30% chance of starting the boss's hypnotised action.
 */
using System;
using UnityEngine;

public class CrowbarMeleeWeaponScript : SwordActionMeleeWeaponScript
{
   protected int turn = 1;
   protected float vibrateDelay;
   protected float vibrateNum;
   protected float minVelocityToVibrate = 50.0f;
   protected float timesToVibrate = 10.0f;
   /// <summary>
   /// Indexed by weaponLevelInInt, so it holds one strength per level.
   /// </summary>
   public float[] vibrateForce = new float[2]{2000.0f,2000.0f};
   protected float timeBetweenVibration = 0.02f;
   private BossScript boss;

   protected override void Start()
   {
      base.Start();
   }

   protected override void Update()
   {
      base.Update();
      if(vibrateDelay > 0.0f)
      {
         vibrateDelay -= Time.deltaTime;
      }
      if(boss == null)
      {
         return;
      }
      if(vibrateNum > 0.0f
      && vibrateDelay <= 0.0f)
      {
         // The force falls off linearly, then flips sign through turn. At level 0 the pulses are
         // 2000, -1800, 1600 and so on, down to ±200 when vibrateNum reaches 1.
         boss.head.GetComponent<Rigidbody>().AddRelativeForce(vibrateForce[weaponLevelInInt] * (vibrateNum/timesToVibrate) * turn,0.0f,0.0f);
         boss.body.GetComponent<Rigidbody>().AddRelativeForce(vibrateForce[weaponLevelInInt] * (vibrateNum/timesToVibrate) * turn,0.0f,0.0f);
         vibrateNum--;
         vibrateDelay = timeBetweenVibration;
         turn *= -1;
      }

   }

   // Collision
   protected override void OnCollisionEnter (Collision iCollision)
   {
      // Run the original function
      base.OnCollisionEnter(iCollision);

      // Get velocity for weights

      boss = PlayScene.instance.GetBoss();
      // This is the squared speed, so the threshold of 50 means a speed of about 7.07.
      float velocity = gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude;
      if(velocity >= minVelocityToVibrate
      && boss != null
      && iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
      {
         // A new hit restarts the full ten pulses but keeps the current sign of turn.
         vibrateNum = timesToVibrate;

         // Make her happy
         if(UnityEngine.Random.value > 0.7f)
         {
            BossScript hypnotisedBoss = PlayScene.instance.GetBoss();
            hypnotisedBoss.PlayHypnotisedAction(1.0f);
         }

      }

   }

   protected override void OnDragBegin ()
   {
      IsBeingDragged = true;
      lastX = transform.position.x;

      GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
      // Same as the base method, except the crowbar is held turned to 90 degrees on z instead of
      // upright.
      GHTool.RotateTo (gameObject, new Vector3(0, 0, 90), 0.5f);
   }
}

/*
 * Turns a draggable melee weapon into a swinging one. Update compares its own IsBeingDragged flag
 * with dragScript.isBeingDragged and fires OnDragBegin, OnDragMoved or OnDragEnd on each change.
 * While held, horizontal hand speed becomes a rotation about z, capped at ±MAX_ANGLE degrees per
 * frame.
 */
using UnityEngine;

public class SwordActionMeleeWeaponScript : MeleeWeaponScript
{

   protected bool IsBeingDragged = false;

   // Variables
   protected float lastX = 0;
   protected float velocity = 0;
   protected float MAX_ANGLE = 90;
   public bool useRotationAction = true;
   public float MIN_VELOCITY_TO_FLIP = 4f;

   protected override void Update ()
   {
      base.Update ();

      // A missing dragger only logs; a missing dragScript also stops the drag handling.
      if (dragger == null)                                                          // If this item has no dragger
      {
         print("The Dragger is Null");                                              // Message
      }

      if (dragScript == null)                                                       // If this item has no dragScript
      {
         print("The DragScript is Null");                                           // Message
         return;
      }

      if (IsBeingDragged)                                                           // If still being dragged
      {
         if (dragScript.isBeingDragged)                                             // OnDragMoved running
         {
            OnDragMoved ();
         }
         else                                                                       // OnDragEnd
         {
            OnDragEnd ();
         }
      }
      else if (dragScript.isBeingDragged)                                           // OnDragBegin
      {
         OnDragBegin ();
      }
   }

   protected virtual void OnDragBegin ()
   {
      IsBeingDragged = true;
      lastX = transform.position.x;                                                 // The swing's speed counts from here

      // Freezing rotation keeps physics from turning the weapon while the swing code controls it.
      GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
      GHTool.RotateTo (gameObject, Vector3.zero, 0.5f);
   }

   protected virtual void OnDragMoved ()
   {
      if (useRotationAction)
      {
         // This is the displacement since lastX divided by this frame's time. If lastX has not
         // been moved on, small motions build up across frames. For example, 0.1 left in 0.02 s
         // gives 5, and 3 gives 150, which is clamped to 90.
         float tmpAngle = (lastX - transform.position.x) / Time.deltaTime;
         velocity = tmpAngle;
         if (velocity > MAX_ANGLE)
         {
            velocity = MAX_ANGLE;
         }
         else if (velocity < -MAX_ANGLE)
         {
            velocity = -MAX_ANGLE;
         }

         if (Mathf.Abs (tmpAngle) > MIN_VELOCITY_TO_FLIP)
         {
            // lastX only advances after a rotation, so slower movement is not lost.
            lastX = transform.position.x;
            transform.Rotate(new Vector3(0, 0, 1), velocity);    // Rotate to flip a rock
         }

      }
   }

   protected virtual void OnDragEnd ()
   {
      IsBeingDragged = false;
      // Z rotation is unfrozen so the released weapon can spin in its plane.
      GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

      if (!useRotationAction)
      {
         GetComponent<Rigidbody> ().AddTorque(Vector3.forward * 25);
      }
   }

}

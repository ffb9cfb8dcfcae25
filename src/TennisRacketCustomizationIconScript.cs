/*
 * Swings the icon back and forth about the point one unit below it on the local down axis,
 * rotating around world z. swingTimer ramps between -swingTime and swingTime and maps linearly to
 * an angle between -swingAngle and swingAngle.
 */
using UnityEngine;

public class TennisRacketCustomizationIconScript : MonoBehaviour
{
    protected float swingTimer;
    protected bool swingingRight;

    public float swingAngle = 45f;
    public float swingTime = 0.075f;

    // Update is called once per frame
    void Update()
    {
        if (swingingRight)
        {
            swingTimer += Time.deltaTime;
            // At the end of a swing the timer is clamped and the direction flips.
            if (swingTimer >= swingTime)
            {
                swingingRight = false;
                swingTimer = swingTime;
            }
            // For example, a timer of 0.0375 with swingTime 0.075 gives 22.5 degrees.
            float newAngle = (swingTimer / swingTime) * swingAngle;
            // Rotating by target minus current z sets the angle each frame instead of accumulating
            // it.
            transform.RotateAround(transform.position + transform.rotation * (Vector3.down), Vector3.forward, newAngle - transform.rotation.eulerAngles.z);
        }
        else
        {
            swingTimer -= Time.deltaTime;
            if (swingTimer <= -swingTime)
            {
                swingingRight = true;
                swingTimer = -swingTime;
            }
            float newAngle = (swingTimer / swingTime) * swingAngle;
            transform.RotateAround(transform.position + transform.rotation * (Vector3.down), Vector3.forward, newAngle - transform.rotation.eulerAngles.z);
        }
    }
}

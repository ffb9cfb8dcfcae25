/*
 * Moves a particle emitter clockwise around a rectangle (topLeft, topRight, bottomRight,
 * bottomLeft, then back) with emission on, looping while the object is active. Start splits
 * orbitDuration between the horizontal and vertical sides so that every side is crossed at the
 * same speed, and can start the loop at once. An optional pause, with emission off, follows each
 * lap. StartTrail and StopTrail start and stop the coroutine by its name.
 */
using System.Collections;
using UnityEngine;

public class StarTrailScript : MonoBehaviour
{
    public ParticleSystem starTrail;
    /// <summary>
    /// Seconds spent tweening over one lap, not counting the 0.05 s gaps or waitDuration.
    /// </summary>
    public float orbitDuration = 2.8f;
    public bool autoStart;
    public Transform topLeft,
        topRight,
        bottomLeft,
        bottomRight;
    /// <summary>
    /// Values of 0.01 or less mean laps run back to back with no pause.
    /// </summary>
    public float waitDuration;

    private float horizontalTime,
        verticalTime;
    /// <summary>
    /// Decides whether emission turns back on after a pause.
    /// </summary>
    private bool isTrailOn;

    void Start()
    {
        if (starTrail != null)
        {
            starTrail.enableEmission = false;
        }

        //Calc horizontal, vertical period (must move at same speed)
        float hLength = topRight.localPosition.x - topLeft.localPosition.x;
        float vLength = topRight.localPosition.y - bottomRight.localPosition.y;

        // Half the lap covers one horizontal and one vertical side, split in proportion to length.
        // For example, h = 4, v = 2 and orbitDuration 2.8 give horizontalTime = 1.4 * 4 / 6 ≈
        // 0.933 and verticalTime ≈ 0.467, so both sides move at about 4.29 units per second.
        horizontalTime = 0.5f * orbitDuration * hLength / (vLength + hLength);
        verticalTime = 0.5f * orbitDuration - horizontalTime;

        if (autoStart)
        {
            StartTrail();
        }
    }

    public void StartTrail()
    {
        // Starting by name is what lets StopCoroutine with the same string stop it.
        StartCoroutine("StartTrailEnum");
        isTrailOn = true;
    }

    public void StopTrail()
    {
        StopCoroutine("StartTrailEnum");
        starTrail.enableEmission = false;
        isTrailOn = false;
    }

    IEnumerator StartTrailEnum()
    {
        if (
            (starTrail == null)
            || (topLeft == null)
            || (topRight == null)
            || (bottomRight == null)
            || (bottomLeft == null)
        )
        {
            yield break;
        }

        //Move star trail to top-left and wait for it to sit still
        starTrail.transform.localPosition = topLeft.localPosition;
        yield return new WaitForSeconds(0.01f);

        starTrail.enableEmission = true;
        // Each tween is followed by 0.05 s more than its duration, so the next move starts only
        // after the last one ends; a lap therefore takes orbitDuration plus 0.2 s.
        float EXTRA_WAIT = 0.05f;

        // Unity also stops coroutines when the GameObject is deactivated, so StartTrail has to be
        // called again after reactivation.
        while (gameObject.activeInHierarchy)
        {
            GHTool.MoveTo(
                starTrail.gameObject,
                topRight.localPosition,
                horizontalTime,
                0.0f,
                EZAnimation.EASING_TYPE.Linear
            );
            yield return new WaitForSeconds(horizontalTime + EXTRA_WAIT);

            GHTool.MoveTo(
                starTrail.gameObject,
                bottomRight.localPosition,
                verticalTime,
                0.0f,
                EZAnimation.EASING_TYPE.Linear
            );
            yield return new WaitForSeconds(verticalTime + EXTRA_WAIT);

            GHTool.MoveTo(
                starTrail.gameObject,
                bottomLeft.localPosition,
                horizontalTime,
                0.0f,
                EZAnimation.EASING_TYPE.Linear
            );
            yield return new WaitForSeconds(horizontalTime + EXTRA_WAIT);

            GHTool.MoveTo(
                starTrail.gameObject,
                topLeft.localPosition,
                verticalTime,
                0.0f,
                EZAnimation.EASING_TYPE.Linear
            );
            yield return new WaitForSeconds(verticalTime + EXTRA_WAIT);

            // Emission is off during the pause, so the emitter makes no particles while it waits
            // at topLeft.
            if (waitDuration > 0.01f)
            {
                starTrail.enableEmission = false;
                yield return new WaitForSeconds(waitDuration);

                if (isTrailOn)
                {
                    starTrail.enableEmission = true;
                }
            }
        }

        yield return null;
    }
}

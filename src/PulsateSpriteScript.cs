/*
 * On start, runs an endless coroutine that pulses the object's scale. It requests GHTool.ScaleTo
 * up, then down, then back to the original scale OSCIL times. Each step waits its duration plus a
 * small margin, and each burst ends with a WAIT_NEXT_OSCIL rest.
 */
using UnityEngine;
using System.Collections;

public class PulsateSpriteScript : MonoBehaviour
{
    public Vector3 SCALE_UP = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 SCALE_DOWN = new Vector3(0.93f, 0.93f, 0.93f);
    public Vector3 SCALE_ORIGINAL = new Vector3(1f, 1f, 1f);
    public float DUR_UP = 0.25f;
    public float DUR_DOWN = 0.06f;
    public float DUR_ORIGINAL = 0.01f;
    public float WAIT_NEXT_OSCIL = 0.4f;
    public int OSCIL = 3;

    // Use this for initialization
    void Start()
    {
        StartPulsateHotIcon();
    }

    void StartPulsateHotIcon()
    {
        // Stopping by name before starting keeps a repeat call from leaving two loops driving the
        // scale at once.
        StopCoroutine("PulsateHotIconHelper");
        StartCoroutine("PulsateHotIconHelper");
    }

    void StopPulsateHotIcon()
    {
        StopCoroutine("PulsateHotIconHelper");
    }

    private IEnumerator PulsateHotIconHelper()
    {
        while (true)
        {
            // With OSCIL zero or less the burst is skipped and the loop only rests.
            for (int i = 0; i < OSCIL; i++)
            {
                GHTool.ScaleTo(gameObject, SCALE_UP, DUR_UP);
                GHTool.ScaleTo(gameObject, SCALE_UP, DUR_UP);
                GHTool.ScaleTo(gameObject, SCALE_UP, DUR_UP);
                // The extra 0.005 s lets each step's duration elapse before the next target is
                // issued; with defaults one oscillation lasts about 0.25+0.06+0.01+0.015 = 0.335
                // s.
                yield return new WaitForSeconds(DUR_UP + 0.005f);
                GHTool.ScaleTo(gameObject, SCALE_DOWN, DUR_DOWN);
                GHTool.ScaleTo(gameObject, SCALE_DOWN, DUR_DOWN);
                GHTool.ScaleTo(gameObject, SCALE_DOWN, DUR_DOWN);
                yield return new WaitForSeconds(DUR_DOWN + 0.005f);
                GHTool.ScaleTo(gameObject, SCALE_ORIGINAL, DUR_ORIGINAL);
                GHTool.ScaleTo(gameObject, SCALE_ORIGINAL, DUR_ORIGINAL);
                GHTool.ScaleTo(gameObject, SCALE_ORIGINAL, DUR_ORIGINAL);
                yield return new WaitForSeconds(DUR_ORIGINAL + 0.005f);
            }
            // With OSCIL of 3, a burst of about 1.005 s is followed by a 0.4 s rest.
            yield return new WaitForSeconds(WAIT_NEXT_OSCIL);
        }
    }
}

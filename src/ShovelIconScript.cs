using UnityEngine;
using System.Collections;

/// <summary>
/// Makes a blood overlay on the shovel icon pulse in rated-R mode. Its alpha rises from 0 and falls
/// back toward 0.1 in steps of 0.1, one step every waitTime1, with a waitTime2 pause before each
/// half. The coroutine then starts itself again, so the pulse repeats while the object lives.
/// </summary>
public class ShovelIconScript : MonoBehaviour {
    public float waitTime1 = 0.1f;
    public float waitTime2 = 0.5f;
    public tk2dSprite NewBlood;

    void Start()
    {
        if(NewBlood != null && GameModel.IsRatedR())
        {
            StartCoroutine(FadeBlood());
        }
    }

    void Update()
    {

   
    }

    // Blood Animation
    IEnumerator FadeBlood()
    {

        yield return new WaitForSeconds(waitTime2);

        for (float i = 0f; i < 1f; i += 0.1f)
        {
            yield return new WaitForSeconds(waitTime1);

            Color col = NewBlood.color;
            col.a = i;
            NewBlood.color = col;
        }

        yield return new WaitForSeconds(waitTime2);

        for (float i = 1f; i > .1f ; i -= 0.1f)
        {
            yield return new WaitForSeconds(waitTime1);

            Color col = NewBlood.color;
            col.a = i;
            NewBlood.color = col;
        }
        StartCoroutine(FadeBlood());

    }
    
}

/*
 * On start, picks one sprite name from allImage, either uniformly or by imageWeight when weighted
 * is set. It applies the name to an attached tk2dSprite if one exists.
 */
using UnityEngine;

public class RandomizeImageScript : MonoBehaviour
{

    public string[] allImage;
    public bool weighted;
    public float[] imageWeight;
    void Start()
    {
        if (allImage.Length > 0)
        {
            string image = string.Empty;
            if (weighted)
            {
                // Weights must pair one to one with images; on a mismatch the error is logged and
                // the sprite is left unchanged.
                if (allImage.Length != imageWeight.Length)
                {
                    Debug.LogError("allImage.Length != imageWeight.Length. Please check prefab settings.");
                    return;
                }
                float weightsum = 0f;
                foreach (float w in imageWeight)
                    weightsum += w;
                // The draw walks the cumulative weights. With weights {1,3} and a draw of 2.5,
                // subtracting 1 leaves 1.5 and subtracting 3 leaves -1.5, so the second image
                // wins.
                float imagewt = Random.Range(0f, weightsum);
                for (int i = 0; i < allImage.Length; i++)
                {
                    imagewt -= imageWeight[i];
                    if (imagewt <= 0)
                    {
                        image = allImage[i];
                        break;
                    }
                }
            }
            else
            {
                // The integer overload of Random.Range excludes its maximum, so the index stays in
                // range.
                image = allImage[Random.Range(0, allImage.Length)];
            }
            tk2dSprite sprite = GetComponent<tk2dSprite>();
            if (sprite != null)
                sprite.SetSprite(image);
        }
    }
}

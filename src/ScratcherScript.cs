/*
 * Drives a scratch-card pad. Start copies the material's texture into a writable Texture2D. Update
 * then maps the mouse position onto that texture and clears a small disc of pixels. A coroutine
 * uploads the edits in batches. Once more than half the counted pixels are transparent on mouse
 * release, fullyScratchedCallback fires. On low-end devices, the first allowed scratch instead
 * fades the whole pad and completes it at once. ResetScratch restores the cover from the untouched
 * original texture.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Special note: if you are using this script for an object without uv mapping, you will
/// need to make adjustments to the collider (because of how the collider gets the hit location).
/// </summary>
public class ScratcherScript : MonoBehaviour 
{ 
	private Material scratchMat;
	private int initialPixelCount;

	public Camera viewCamera;
	private Texture2D tex;
	public tk2dSprite bgSprite;
	public tk2dSprite prizeSprite;
	public GHSpriteText prizeAmount;
	public GameObject coinGameObject;
	private RewardID prizeId;
	private float percentErased = 0;
	private bool doneScratching = false;
	private bool canScratch = false;

	public FullyScratchedCallback fullyScratchedCallback = null;
	public CanIScratch canIScratch = null;
	public FirstScratchCallback firstScratchCallback = null;

	/// <summary>
	/// This holds the unscratched source texture. ResetScratch rebuilds the cover from it.
	/// </summary>
	private Texture2D originalTexture;
	private bool needToApply = false;
	private float colliderDiameter;
	private float scale;

    public delegate bool CanIScratch(ScratcherScript iScratchScript);
    public delegate void FirstScratchCallback(ScratcherScript iScratchScript);
	public delegate void FullyScratchedCallback(ScratcherScript iScratchScript);

	// Use this for initialization
	void Start () 
	{
		scratchMat = gameObject.GetComponent<Renderer>().material;
		originalTexture = (Texture2D)scratchMat.mainTexture;
		tex = new Texture2D(scratchMat.mainTexture.width, scratchMat.mainTexture.height);
		tex.SetPixels((scratchMat.mainTexture as Texture2D).GetPixels());
		tex.Apply();

		// The baseline for the erased percentage: the number of pixels whose alpha is at least
		// zero.
		initialPixelCount = tex.GetPixels().Where(color => color.a >= 0f).Select(color => color.a).Count();

		viewCamera = HUD.instance.hudCamera;
        if (coinGameObject != null)
        {
            coinGameObject.SetActive(false);
        }

        prizeAmount.gameObject.SetActive(false);
        colliderDiameter = (gameObject.GetComponent<Collider>() as SphereCollider).radius * 2;
        // Texels per world unit. For example, a 256-wide texture on a collider of radius 0.5 gives
        // 256 / 1 = 256.
        scale = (float)tex.width / colliderDiameter;

        if (!GameModel.IsLowEndDevice())
        {
            StartCoroutine(TextureApplyLoop());
        }
	}

    /// <summary>
    /// Uploading once every 0.1 seconds avoids calling Apply on every frame that draws. It only
    /// runs when Update has flagged changes.
    /// </summary>
    IEnumerator TextureApplyLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (needToApply)
            {
                tex.Apply();
                scratchMat.mainTexture = tex;
                needToApply = false;
            }
        }
    }

    public void SetPrizeSprite(string iSprite)
    {
        prizeSprite.SetSprite(iSprite);
    }

    public void SetPrizeAmount(int iAmount)
    {
        prizeAmount.gameObject.SetActive(true);
        prizeAmount.Text = string.Empty + iAmount;
    }

    public void ShowGrandPrize()
    {
        prizeSprite.gameObject.SetActive(false);
        prizeAmount.gameObject.SetActive(false);
        coinGameObject.SetActive(true);
    }
	
	public void ResetScratch()
	{
        // A new texture replaces the scratched one; the cover pixels come from originalTexture,
        // not from the material, which now holds the scratched copy; that copy is destroyed.
        Destroy(tex);
        tex = new Texture2D(scratchMat.mainTexture.width, scratchMat.mainTexture.height);
        tex.SetPixels(originalTexture.GetPixels());
        tex.Apply();
        scratchMat.mainTexture = tex;
        GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1f);

        doneScratching = false;
        canScratch = false;
        percentErased = 0f;
		
        prizeSprite.gameObject.SetActive(true);
        prizeAmount.gameObject.SetActive(false);
        coinGameObject.SetActive(false);

	}

	/// <summary>
	/// Only coordinates in the range (0, width] and (0, height] are written. Anything else is
	/// ignored.
	/// </summary>
	void SetPixelToClear(float iX, float iY)
	{
		if(iX <= 0 || iX > (tex.width))
		{
			return;
		}

		if(iY <= 0 || iY > (tex.height))
		{
			return;
		}

		tex.SetPixel((int)iX, (int)iY, Color.clear);
	}

	void Update ()
	{
		if(Input.mousePresent)
		{
			if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
			{
				//transform mouse position to world position
				Vector3 worldPosition = viewCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector3 localPos = gameObject.transform.position;
				Vector3 offset = worldPosition - localPos;
				// This converts the world offset from the pad's centre into texels. The next lines
				// shift it so the centre maps to the texture's middle. Example: with scale 256 and
				// a 256 texture, an offset of (0.1, -0.2) becomes (25.6, -51.2), then (153.6,
				// 76.8).
				offset.Scale(new Vector3(scale, scale, 1));

				offset.x += tex.width/2f;
				offset.y += tex.height/2f;

				if(offset.x <= 0 || offset.x > tex.width)
				{
					return;
				}
				
				if(offset.y <= 0 || offset.y > tex.height)
				{
					return;
				}

				if (canIScratch != null)
				{
					canScratch = canIScratch(this);
					if (!canScratch)
						return;
				}
				
				// It fires on any frame while percentErased is still zero, so it can repeat until
				// a scratch actually counts.
				if (firstScratchCallback != null && percentErased <= 0f)
				{
					firstScratchCallback(this);
				}

                // On low-end devices no per-pixel work is done. TextureApplyLoop was never
                // started, so the pad fades out and counts as fully scratched.
                if (GameModel.IsLowEndDevice())
                {
                    if (!doneScratching)
                    {
                        StartCoroutine("FadePad");
                        percentErased = 100;
                        doneScratching = true;
                        if (fullyScratchedCallback != null)
                        {
                            fullyScratchedCallback(this);
                        }
                    }
                    return;
                }

				// i and j run from -5 to 4, and only offsets with i² + j² < 25 are cleared, giving
				// a rough disc around the touch point.
				int pixelRadius = 5;
				int pixelRadiusSquared = pixelRadius * pixelRadius;
				for (int i = -1 * pixelRadius; i < pixelRadius; ++i) 
				{
					for (int j = -1 * pixelRadius; j < pixelRadius; ++j) 
					{
						if (i*i + j*j < pixelRadiusSquared) 
						{
							SetPixelToClear((int)offset.x + i, (int)offset.y + j);
						}
					}
				}

                needToApply = true;

				// GetPixels reads the CPU copy that SetPixel just changed, so the count is current
				// even before the next Apply. For example, 500 cleared of 10000 counted gives 5.
				int count = tex.GetPixels().Where(color => color.a <= 0f).Select(color => color.a).Count();
				percentErased = (float)count / (float)initialPixelCount * 100;
			}

			// Completion is only checked on release, and it needs strictly more than 50 percent
			// erased.
			if(Input.GetMouseButtonUp(0) && !doneScratching && percentErased > 50)
			{
				doneScratching = true;
				if (fullyScratchedCallback != null)
				{
					fullyScratchedCallback(this);
				}
			}
		}
	}

    IEnumerator FadePad()
    {
        int iterations = 8;
        for (int i = 0; i < iterations; ++i)
        {
            // Over 8 steps, 0.1 seconds apart, alpha goes 1, 6/7, 5/7 and so on down to 0 at i =
            // 7.
            this.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1-(i / (iterations - 1f)));
            yield return new WaitForSeconds(0.1f);
        }
    }
}

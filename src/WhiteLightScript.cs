/*
 * Drives a tinted overlay that is parented under the main camera. Its material colour comes from a
 * tint and an alpha that either change at once or fade linearly over time, optionally after a
 * delay. The SetAlpha overloads record the start value, target and timing. Update interpolates
 * alpha each frame, applies it through doAlpha, and moves the object to z=100 while alpha is zero.
 * Start must run before any SetAlpha overload that reads fpsCamera.
 */
using UnityEngine;

public class WhiteLightScript : MonoBehaviour {
	
	private Camera fpsCamera;

    protected Material mat;
    protected Color color;
    protected float alpha;

    private float desiredAlpha;
    private float startingAlpha;

    /// <summary>
    /// A negative value means no fade is pending, and Update animates only while this is zero or
    /// more.
    /// </summary>
    private float startAnimTime = -1;
    private float animTime;

    private Color TimesColor = Color.white;

    protected Transform theTransform;

    private float startZ = -2;
	
	void Start()
	{
		theTransform = transform;
		fpsCamera = PlayScene.instance.FPSCamera;
		transform.parent = PlayScene.instance.mainCamera.transform;
		
        this.mat = this.GetComponent<Renderer>().material;
        this.color = this.mat.color;

        // Applies any alpha set before Start, which is zero if none was set.
        this.doAlpha(this.alpha);
	}
	
	private float clampAlpha(float ialpha)
	{
		if(ialpha < 0)
			return 0;
		if(ialpha > 1)
			return 1;
	
		return ialpha;	
	}
	
	public void SetPositionFront()
	{
		startZ = -2;
	}
	
	public void SetPositionBack()
	{
		startZ = -0.475f;
	}
	
	public void SetPosition(float iStartZ)
	{
		startZ = iStartZ;
	}
	
	public void SetAlpha(float ialpha)
	{
		SetAlpha(ialpha, Color.white);
	}
	
	public void SetAlpha(float ialpha, float ianimTime)
	{
		SetAlpha(ialpha, ianimTime, Color.white);
	}
	
	public void SetAlpha(float ialpha, float ianimTime, float idelay)
	{
		SetAlpha(ialpha, ianimTime, idelay, Color.white);
	}
	
	public void SetAlpha(float ialpha, Color iColor)
	{
		this.TimesColor = iColor;
		
		ialpha = this.clampAlpha(ialpha);
		this.startingAlpha = this.alpha;
        this.alpha = ialpha;
        this.doAlpha(this.alpha);

        //if we've turned off the camera previously now's a good time to turn it back on.
        if (this.alpha > 0 && !this.fpsCamera.enabled)
        {
            this.fpsCamera.enabled = true;
        }
    }
	
	public void SetAlpha(float ialpha, float ianimTime, Color iColor)
	{
		this.TimesColor = iColor;
		
		ialpha = this.clampAlpha(ialpha);
        // Fades start from the current alpha, so a fade interrupted midway continues from where it
        // stopped.
        this.startingAlpha = this.alpha;
        this.desiredAlpha = ialpha;
        this.startAnimTime = Time.time;
        this.animTime = ianimTime;
	}
	
	public void SetAlpha(float ialpha, float ianimTime, float idelay, Color iColor)
	{
		this.TimesColor = iColor;
		
		ialpha = this.clampAlpha(ialpha);
        this.startingAlpha = this.alpha;
        this.desiredAlpha = ialpha;
        // During the delay, alpha stays at its value from the moment of the call, and the new tint
        // takes effect only when the fade begins.
        this.startAnimTime = Time.time+idelay;
        this.animTime = ianimTime;
	}

	void Update()
	{
		if(alpha > 0)
			theTransform.position = new Vector3(theTransform.position.x, theTransform.position.y, startZ);
		else
			theTransform.position = new Vector3(theTransform.position.x, theTransform.position.y, 100);
		
        //if we've been turned on but the camera hasn't been turned on, do it now.
        if (this.alpha > 0 && !this.fpsCamera.enabled)
        {
            this.fpsCamera.enabled = true;
        }
		
        if (startAnimTime >= 0f && Time.time >= this.startAnimTime)
        {
            // An animTime of zero goes straight to the else branch, which avoids dividing by zero.
            if (Time.time < this.startAnimTime + animTime)
            {
                // Example: with start 0, target 1 and animTime 2, at 0.5 seconds in alpha is 0 + 1
                // × 0.25 = 0.25.
                this.alpha = startingAlpha + ((this.desiredAlpha - this.startingAlpha) * ((Time.time - this.startAnimTime) / this.animTime));
				this.doAlpha(this.alpha);
            }
            else
            {
                this.alpha = this.desiredAlpha;
				this.doAlpha(this.alpha);
                this.startAnimTime = -1;
            }
        }
    }

    private void doAlpha(float ialpha)
    {
        // The tint's own alpha is ignored, and only ialpha sets transparency.
        this.GetComponent<Renderer>().material.color = new Color(1.0f * this.TimesColor.r, 1.0f * this.TimesColor.g, 1.0f * this.TimesColor.b, ialpha);
    }
}

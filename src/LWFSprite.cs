using UnityEngine;

/// <summary>
/// Plays the frames of an LWF animation over game time. A clip runs from its first frame to that
/// frame plus the given count, each frame shown for 1/frameRate seconds; the end of a clip played
/// once is reported through animationCompleteDelegate, a looped clip starts over unreported. The
/// hit frames listed in activeStartFrames and activeEndFrames (inclusive pairs) turn
/// weaponActiveDelegate on while the playhead is inside them.
/// </summary>
public class LWFSprite : MonoBehaviour
{
	public delegate void AnimationCompleteDelegate(int iStartFrame, int iEndFrame);
	public delegate void WeaponActiveDelegate(bool iIsActive);
	
	public AnimationCompleteDelegate animationCompleteDelegate = null;
	public WeaponActiveDelegate weaponActiveDelegate = null;
	
	public float frameRate = 30f;
	public int[] activeStartFrames = new int[0];
	public int[] activeEndFrames = new int[0];
	
	public int currentFrame{get; private set;}
	
	private int startFrame = 0;
	private int endFrame = 0;
	private bool isLooped = false;
	private bool isPlaying = false;
	private bool isActiveFrame = false;
	private float frameTimer = 0;
	
	public void PlayClipOnce(int iStartFrame, int iFrameCount)
	{
		PlayClip(iStartFrame, iFrameCount, false);
	}
	
	public void PlayLoopedClip(int iStartFrame, int iFrameCount)
	{
		PlayClip(iStartFrame, iFrameCount, true);
	}
	
	public void StopClip()
	{
		isPlaying = false;
		currentFrame = startFrame;
		SetActiveFrame(false);
	}
	
	private void PlayClip(int iStartFrame, int iFrameCount, bool iIsLooped)
	{
		startFrame = iStartFrame;
		endFrame = iStartFrame + iFrameCount;
		isLooped = iIsLooped;
		isPlaying = true;
		frameTimer = 0;
		currentFrame = startFrame;
		
		// A new clip always tells its listeners whether its first frame hurts.
		isActiveFrame = IsActiveFrame(currentFrame);
		if(weaponActiveDelegate != null)
		{
			weaponActiveDelegate(isActiveFrame);
		}
	}
	
	void Update()
	{
		if(!isPlaying)
		{
			return;
		}
		
		frameTimer += Time.deltaTime;
		float frameTime = 1f / frameRate;
		while(isPlaying && frameTimer >= frameTime)
		{
			frameTimer -= frameTime;
			if(currentFrame < endFrame)
			{
				currentFrame++;
				SetActiveFrame(IsActiveFrame(currentFrame));
			}
			else
			{
				// A looped clip starts over unreported; a listener may start another clip.
				if(isLooped)
				{
					currentFrame = startFrame;
					SetActiveFrame(IsActiveFrame(currentFrame));
				}
				else
				{
					isPlaying = false;
					SetActiveFrame(false);
					if(animationCompleteDelegate != null)
					{
						animationCompleteDelegate(startFrame, endFrame);
					}
				}
			}
		}
	}
	
	private bool IsActiveFrame(int iFrame)
	{
		for(int i = 0; i < activeStartFrames.Length && i < activeEndFrames.Length; i++)
		{
			if(iFrame >= activeStartFrames[i] && iFrame <= activeEndFrames[i])
			{
				return true;
			}
		}
		return false;
	}
	
	private void SetActiveFrame(bool iIsActive)
	{
		if(isActiveFrame != iIsActive)
		{
			isActiveFrame = iIsActive;
			if(weaponActiveDelegate != null)
			{
				weaponActiveDelegate(isActiveFrame);
			}
		}
	}
}

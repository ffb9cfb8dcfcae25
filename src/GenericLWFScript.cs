using UnityEngine;

/// <summary>
/// Plays the one clip of the LWFSprite on the same object: startFrame and the frameCount frames
/// after it, once or looped.
/// </summary>
public class GenericLWFScript : MonoBehaviour
{
	public int startFrame = 0;
	public int frameCount = 0;
	public bool looped = false;
	
	private LWFSprite sprite = null;
	public LWFSprite lwfSprite
	{
		get
		{
			if(sprite == null)
			{
				sprite = GetComponent<LWFSprite>();
			}
			return sprite;
		}
	}
	
	public void PlayAnimation()
	{
		if(looped)
		{
			lwfSprite.PlayLoopedClip(startFrame, frameCount);
		}
		else
		{
			lwfSprite.PlayClipOnce(startFrame, frameCount);
		}
	}
	
	public void StopAnimation()
	{
		lwfSprite.StopClip();
	}
}

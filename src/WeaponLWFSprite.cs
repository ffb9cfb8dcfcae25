using UnityEngine;

/// <summary>
/// The animations of a weapon's LWF sprite, by name. Each one is a clip of the LWFSprite on the
/// same object: animationStartFrames and animationFrameCounts are indexed by Animations.
/// </summary>
public class WeaponLWFSprite : MonoBehaviour
{
	public enum Animations
	{
		Anim0 = 0,
		Anim1,
		Anim2,
		Anim3,
		Anim4,
		Anim5,
		Anim6,
		Anim7,
		Anim8,
		Anim9
	}
	
	public bool looped = false;
	public int[] animationStartFrames = new int[10];
	public int[] animationFrameCounts = new int[10];
	
	public Animations currentAnimation{get; private set;}
	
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
	
	public void PlayAnimation(Animations iAnimation, bool iIsLooped)
	{
		// Set first: the clip reports its hit frames as soon as it starts.
		currentAnimation = iAnimation;
		
		int index = (int)iAnimation;
		if(iIsLooped)
		{
			lwfSprite.PlayLoopedClip(animationStartFrames[index], animationFrameCounts[index]);
		}
		else
		{
			lwfSprite.PlayClipOnce(animationStartFrames[index], animationFrameCounts[index]);
		}
	}
}

using UnityEngine;

/// <summary>
/// Plays an impact sound each time its object hits something at minImpactSpeed or faster.
/// </summary>
public class SoundOnImpact : MonoBehaviour
{
	public SoundEnum impactSound = SoundEnum.soundImpact13;
	public float minImpactSpeed = 1f;
	
	void OnCollisionEnter(Collision iCollision)
	{
		if(iCollision.relativeVelocity.magnitude >= minImpactSpeed)
		{
			SoundManager.instance.PlaySound(impactSound);
		}
	}
}

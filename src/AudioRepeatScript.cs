using UnityEngine;

/// <summary>
/// Plays loopSound over and over on its object from Start until StopLoop.
/// </summary>
public class AudioRepeatScript : MonoBehaviour
{
	public AudioClip loopSound;
	
	protected AudioSource loopSource = null;
	
	void Start()
	{
		loopSource = SoundManager.instance.PlaySound(loopSound, gameObject);
		if(loopSource != null)
		{
			loopSource.loop = true;
		}
	}
	
	public void StopLoop()
	{
		if(loopSource != null)
		{
			loopSource.Stop();
			loopSource = null;
		}
	}
}

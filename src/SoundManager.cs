using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds. Each sound gets its own object with an AudioSource, at a position or
/// following an object, which is removed when the clip ends; the end is announced through
/// endOfSoundClipDelegate with the clip's name and the instance id of the object it followed.
/// Sounds play muted while the game is muted.
/// </summary>
public class SoundManager : MonoBehaviour {

	public delegate void EndOfSoundClipDelegate(string iClipName, int iInstanceID);
	public static EndOfSoundClipDelegate endOfSoundClipDelegate;

	private static SoundManager sharedInstance = null;
	public static SoundManager instance{
		get{
			return sharedInstance;
		}
	}

	// Indexed by SoundEnum; entry 0 (none) stays empty.
	public AudioClip[] sounds;

	private List<AudioSource> playingSources = new List<AudioSource>();
	private List<int> playingOwnerIDs = new List<int>();

	void Awake () {
		sharedInstance = this;
	}

	void Update () {
		for (int i = playingSources.Count - 1; i >= 0; i--){
			AudioSource source = playingSources[i];
			// A sound following an object goes with it when that object is destroyed.
			if (source == null){
				playingSources.RemoveAt(i);
				playingOwnerIDs.RemoveAt(i);
				continue;
			}
			source.mute = GameModel.gameMuted;
			if (!source.isPlaying){
				string clipName = source.clip.name;
				int ownerID = playingOwnerIDs[i];
				playingSources.RemoveAt(i);
				playingOwnerIDs.RemoveAt(i);
				Destroy(source.gameObject);
				if (endOfSoundClipDelegate != null){
					endOfSoundClipDelegate(clipName, ownerID);
				}
			}
		}
	}

	public AudioSource PlaySound(SoundEnum iSound){
		if (iSound == SoundEnum.none){
			return null;
		}
		return PlaySound(sounds[(int)iSound]);
	}

	// Without a position the sound follows the sound manager.
	public AudioSource PlaySound(AudioClip iClip){
		return PlaySound(iClip, gameObject, 1f);
	}

	public AudioSource PlaySound(AudioClip[] iClips){
		return PlaySound(PickClip(iClips));
	}

	public AudioSource PlaySound(AudioClip iClip, Vector3 iPosition){
		return PlaySound(iClip, iPosition, 1f);
	}

	public AudioSource PlaySound(AudioClip[] iClips, Vector3 iPosition){
		return PlaySound(PickClip(iClips), iPosition, 1f);
	}

	public AudioSource PlaySound(AudioClip[] iClips, Vector3 iPosition, float iVolume){
		return PlaySound(PickClip(iClips), iPosition, iVolume);
	}

	public AudioSource PlaySound(AudioClip iClip, Vector3 iPosition, float iVolume){
		if (iClip == null){
			return null;
		}
		GameObject soundGO = new GameObject("Sound " + iClip.name);
		soundGO.transform.position = iPosition;
		return StartSource(soundGO, iClip, iVolume, soundGO.GetInstanceID());
	}

	public AudioSource PlaySound(AudioClip iClip, GameObject iFollowedObject){
		return PlaySound(iClip, iFollowedObject, 1f);
	}

	public AudioSource PlaySound(AudioClip[] iClips, GameObject iFollowedObject){
		return PlaySound(PickClip(iClips), iFollowedObject, 1f);
	}

	public AudioSource PlaySound(AudioClip iClip, GameObject iFollowedObject, float iVolume){
		if (iClip == null){
			return null;
		}
		GameObject soundGO = new GameObject("Sound " + iClip.name);
		soundGO.transform.parent = iFollowedObject.transform;
		soundGO.transform.localPosition = Vector3.zero;
		return StartSource(soundGO, iClip, iVolume, iFollowedObject.GetInstanceID());
	}

	// One clip of the set at random; an empty set plays nothing.
	private AudioClip PickClip(AudioClip[] iClips){
		if (iClips == null || iClips.Length == 0){
			return null;
		}
		return iClips[Random.Range(0, iClips.Length)];
	}

	private AudioSource StartSource(GameObject iSoundGO, AudioClip iClip, float iVolume, int iOwnerID){
		AudioSource source = iSoundGO.AddComponent<AudioSource>();
		source.clip = iClip;
		source.volume = iVolume;
		source.mute = GameModel.gameMuted;
		source.Play();
		playingSources.Add(source);
		playingOwnerIDs.Add(iOwnerID);
		return source;
	}
}

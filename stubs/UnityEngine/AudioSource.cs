// Stand-in for the engine's AudioSource: silent; keeps its settings, and plays from Play until Stop
// or, unless it loops, until its clip's length (scaled by pitch) has passed in unscaled time.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		bool playing;
		float startTime;

		public bool isPlaying
		{
			get
			{
				if (!playing || clip == null || !isActiveAndEnabled)
					return false;
				return loop || pitch == 0f || Time.unscaledTime - startTime < clip.length / Math.Abs(pitch);
			}
		}

		public void Play()
		{
			playing = true;
			startTime = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}

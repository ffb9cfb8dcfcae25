// Stand-in for the engine's AudioClip: a named, silent clip; a blank one lasts a second at 44.1 kHz.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples = 44100;
		public int frequency = 44100;

		public float length
		{
			get { return (float)samples / frequency; }
		}
	}
}

// Stand-in for the engine's ParticleSystem: draws nothing; keeps its settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public bool loop = true;

		public void Play()
		{
		}

		public void Stop()
		{
		}
	}
}

// Stand-in for the engine's Time: simulated; a frame advances 1/60 s times timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public const float FrameLength = 1f / 60f;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>
		/// No range check here; Unity's timeScale setter rejects values outside 0 to 100.
		/// </summary>
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}

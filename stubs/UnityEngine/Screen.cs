// Stand-in for the engine's Screen: the size the host gives.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1136;
		public static int height = 640;
	}
}

// Stand-in for the engine's Application: the save folder the host gives, and opened URLs kept for a look.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android
	}

	public static class Application
	{
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-save");
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static readonly List<string> OpenedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}
}

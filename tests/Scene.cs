using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Helpers: a game started by the host on a fresh save folder, and what the tests read off it.
public static class Scene
{
	public static string NewSaveFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	// Tests never reach the game's own server: unless a test points the game at the server stand-in,
	// it calls a closed port of this machine and its failure handlers run.
	public const string NoServer = "http://127.0.0.1:9/";

	public static GameHost Start(string saveFolder = null, bool tablet = false)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", NoServer);
		GameHost host = GameHost.Start(saveFolder ?? NewSaveFolder(), tablet);
		host.Wait(1f);
		return host;
	}

	// A copy of the game's Resources/ folder, for a test to change and point Resources.root at.
	public static string ResourcesCopy()
	{
		string copy = NewSaveFolder();
		foreach (string file in Directory.GetFiles(Resources.root, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(copy, Path.GetRelativePath(Resources.root, file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return copy;
	}

	public static string Text(GameHost host, string name)
	{
		string line = host.ShowScreen().FirstOrDefault(l => l.StartsWith("text " + name + ": "));
		return line == null ? null : line.Substring(("text " + name + ": ").Length);
	}

	public static PlayerInfo Player
	{
		get { return GameModel.instance.playerModel.playerInfo; }
	}

	public static BossScript Boss
	{
		get { return Object.FindObjectOfType<BossScript>(); }
	}
}

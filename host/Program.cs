// The start: `dotnet run --project host [commands-file]`. Reads one command a line from the file or
// standard input: wait S | tap X Y | hold X Y S | drag X1 Y1 X2 Y2 S | press NAME [S] | type [TEXT] | scroll LIST POS
// | show | quit.
using System;
using System.Globalization;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-save");
		GameHost host = GameHost.Start(save, Environment.GetEnvironmentVariable("GAME_TABLET") == "1");
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			Func<int, float> f = i => float.Parse(w[i], CultureInfo.InvariantCulture);
			Console.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				case "wait": host.Wait(f(1)); break;
				case "tap": host.Tap(f(1), f(2)); break;
				case "hold": host.Hold(f(1), f(2), f(3)); break;
				case "drag": host.Drag(f(1), f(2), f(3), f(4), w.Length > 5 ? f(5) : 0.3f); break;
				case "press":
					if (!host.Press(w[1], w.Length > 2 ? f(2) : 0f))
						Console.WriteLine("no button " + w[1] + " on the screen");
					break;
				case "scroll":
					if (!host.Scroll(w[1], f(2)))
						Console.WriteLine("no list " + w[1] + " on the screen");
					break;
				case "show":
					foreach (string s in host.ShowScreen())
						Console.WriteLine("| " + s);
					break;
				case "type":
					UnityEngine.TouchScreenKeyboard keyboard = UnityEngine.TouchScreenKeyboard.shown;
					if (keyboard == null || !keyboard.active)
						Console.WriteLine("no keyboard open");
					else
					{
						keyboard.Close(w.Length > 1 ? line.Trim().Substring(4).Trim() : null);
						host.Wait(UnityEngine.Time.FrameLength);
					}
					break;
				case "quit": return 0;
				default: Console.WriteLine("unknown command " + w[0]); break;
			}
		}
		return 0;
	}
}

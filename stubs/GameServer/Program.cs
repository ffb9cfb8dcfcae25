// Stand-in for the game's server: the console start of Server.cs. Usage: GameServer [port] (0 or none = a free
// port); prints the URL it listens on as its first line, then one line a call; stops on Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			using (Server server = Server.Start(port, null, Console.Out))
			{
				Console.WriteLine(server.Url);
				ManualResetEventSlim done = new ManualResetEventSlim();
				Console.CancelKeyPress += (sender, e) => { e.Cancel = true; done.Set(); };
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => done.Set();
				done.Wait();
			}
			return 0;
		}
	}
}

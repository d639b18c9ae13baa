// Stand-in for the game's server: command line entry of the console server in Server.cs.
// Usage: GameServer [--port P] [--reward N]; without --port it listens on 8203, 8204 and 8205.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int		nReward	= -1;
			int[]	nPorts	= new int[] { 8203, 8204, 8205 };
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--reward" && i + 1 < args.Length)
				{
					nReward	= int.Parse(args[++i]);
				}
				else if (args[i] == "--port" && i + 1 < args.Length)
				{
					nPorts	= new int[] { int.Parse(args[++i]) };
				}
				else
				{
					Console.Error.WriteLine("usage: GameServer [--port P] [--reward N]");
					return 2;
				}
			}

			Server	server	= new Server(nReward);
			server.Start(nPorts);
			Console.WriteLine("listening on 127.0.0.1 port " + string.Join(", ", server.Ports) + (nReward >= 0 ? ", reward " + nReward : ""));
			// Runs until the process is killed (Ctrl+C).
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}

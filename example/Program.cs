using System;

/// <summary>
/// The start: hosts the boot scene and 2_GameScene, reads commands one a line from standard input
/// (wait, tap, hold, touch, key, show, quit; # starts a comment) and paces frames in real time.
/// "--scene NAME" loads that scene first instead of the boot scene (TestScene: TestInit's start).
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		Host host = new Host(true, Console.Out);
		int nScene = Array.IndexOf(args, "--scene") + 1;
		host.Boot(nScene > 0 && nScene < args.Length ? args[nScene] : BootScene.NAME);
		host.Run(Console.In);
	}
}

using System;

/// <summary>
/// The start: hosts the boot scene and 2_GameScene, reads commands one a line from standard input
/// (wait, tap, hold, touch, key, show, quit; # starts a comment) and paces frames in real time.
/// </summary>
static class Program
{
	static void Main(string[] args)
	{
		Host host = new Host(true, Console.Out);
		host.Boot();
		host.Run(Console.In);
	}
}

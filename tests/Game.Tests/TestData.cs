using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One temporary data folder for the whole run: the options file path is fixed the first time
// CXMLManager is used.
static class TestData
{
	private static string s_strPath;

	/// <summary>Boots the host to the menu, past the first-run tutorial.</summary>
	public static void BootToMenu(Host host)
	{
		Use();
		CXMLManager.Init();
		CXMLManager.SetOptionData(10, 1);
		host.Boot();
		host.Execute("wait 8");
	}

	public static GameManager Game() { return GameObject.Find("Main").GetComponent<GameManager>(); }

	/// <summary>
	/// Drops the messages that an earlier test's network callbacks left in CMsgRouter's queue: the
	/// queue is static, and a new process would start with it empty. A router with no scene
	/// standing drops them.
	/// </summary>
	public static void DropMessages()
	{
		Thread.Sleep(100);
		Engine.Reset();
		new GameObject("MsgRouter").AddComponent<CMsgRouter>();
		Engine.Step();
	}

	/// <summary>Runs frames until the ball falls through the kick window, then kicks.</summary>
	public static void Kick(Host host)
	{
		Transform trsBall = Game().m_trsBall;
		for (int i = 0; i < 500 && !(trsBall.rigidbody.velocity.y < -20f && trsBall.position.y < 45f); ++i)
		{
			host.Frames(1);
		}
		host.Execute("key A");
		host.Execute("wait 0.5");
	}

	/// <summary>Lets the ground take the hearts, a second at a time, while the game is playing.</summary>
	public static void WaitGameOver(Host host, System.Func<bool> isPlaying)
	{
		for (int i = 0; i < 60 && isPlaying(); ++i)
		{
			host.Execute("wait 1");
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, sleeping a little each frame so that the server's
	/// answers arrive; ConnectManager's waits use the wall clock, which these frames outrun.
	/// </summary>
	public static bool WaitFor(Host host, System.Func<bool> isDone)
	{
		for (int i = 0; i < 2000 && !isDone(); ++i)
		{
			Thread.Sleep(1);
			host.Frames(1);
		}
		return isDone();
	}

	/// <summary>The game is logged in and ConnectManager has seen it (step 0).</summary>
	public static bool IsLoggedIn() { return NetManager._IsNetworkOK() && LoadingManager.GetConnectManager().m_nConnectStep == 0; }

	/// <summary>Points the game at the test data folder before anything reads it.</summary>
	public static void Use() { string strPath = Path; }

	public static string Path
	{
		get
		{
			if (s_strPath == null)
			{
				s_strPath = Directory.CreateTempSubdirectory("game-tests-").FullName;
				Application.persistentDataPath = s_strPath;
				// The game's server is the stand-in on this machine, never the fixed address.
				System.Environment.SetEnvironmentVariable("GAME_SERVER_IP", "127.0.0.1");
			}
			return s_strPath;
		}
	}
}

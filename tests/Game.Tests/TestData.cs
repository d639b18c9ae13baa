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

	/// <summary>Runs frames until the ball falls through the given height.</summary>
	public static void WaitBallFalling(Host host, float fHeight)
	{
		Transform trsBall = Game().m_trsBall;
		for (int i = 0; i < 500 && !(trsBall.rigidbody.velocity.y < -20f && trsBall.position.y < fHeight); ++i)
		{
			host.Frames(1);
		}
	}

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

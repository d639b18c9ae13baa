using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The test scene's start: TestInit loads the options and connects at once.
/// </summary>
public class TestSceneTests
{
	[Fact]
	public void TestInitLoadsTheOptionsAndConnects()
	{
		Host host = new Host(false, TextWriter.Null);
		TestData.Use();
		File.Delete(TestData.Path + "/_BallData.dat");
		host.Boot("TestScene");

		Assert.True(File.Exists(TestData.Path + "/_BallData.dat"));
		ConnectManager csConnect = GameObject.Find("ConnectManager").GetComponent<ConnectManager>();
		Assert.Equal(2, csConnect.m_nConnectStep);
		// The answer (refused, or a server's) reaches ConnectManager through MsgRouter.
		for (Stopwatch sw = Stopwatch.StartNew(); csConnect.m_nConnectStep == 2 && sw.ElapsedMilliseconds < 5000; )
		{
			host.Frames(1);
		}
		Assert.NotEqual(2, csConnect.m_nConnectStep);
		host.Quit();
	}
}

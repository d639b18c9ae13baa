/*
 * Both tests drive the game with the host's tap and wait commands and read its state from scene
 * objects. The first deletes the saved data before booting, checks that the recording stops at the
 * tip, then checks that tapping the tip reaches the menu and saves option 10 as 1. The second
 * exits at one tutorial's tip and checks that the next tutorial plays through to the tutorial
 * menu.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheFirstRunReachesTheTipGoesOnAndEndsAtTheMenuDone()
	{
		Host host = new Host(false, TextWriter.Null);
		TestData.Use();
		File.Delete(TestData.Path + "/_BallData.dat");
		// A phone set to a comma-decimal language reads the recording as it was written.
		CultureInfo ciBefore = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		host.Boot();
		host.Execute("wait 9.5");
		// The culture is restored before any assertion, so a failing check cannot leave it
		// changed.
		CultureInfo.CurrentCulture = ciBefore;
		Assert.Equal(GAME_STATE.TUTORIAL, TestData.Game().m_eGameState);
		Assert.Equal(102.389f, TestData.Game().m_trsBall.position.y, 0.01f);
		Assert.Equal("GameTip0", GameObject.Find("GameTip").GetComponent<GUITexture>().texture.name);
		Assert.Equal(Define.STRING_CONTINUE, GameObject.Find("TutorialNotice").GetComponent<SpriteText>().Text);
		// Paused at the tip: the recording does not go on by itself.
		host.Execute("wait 2");
		Assert.Equal(GAME_STATE.TUTORIAL, TestData.Game().m_eGameState);

		host.Execute("tap GameTip");
		host.Execute("wait 0.5");
		Assert.Equal(GAME_STATE.MENU, TestData.Game().m_eGameState);
		// A fresh option object makes the asserted value come from the file, not from memory.
		CXMLManager.m_clsOptionData = new COptionData();
		CXMLManager.LoadXMLData(TestData.Path + "/_BallData.dat");
		Assert.Equal(1, CXMLManager.GetOptionData(10));
	}

	[Fact]
	public void AnExitAtTheTipLeavesNoPauseForTheNextTutorial()
	{
		Host host = new Host(false, TextWriter.Null);
		TestData.BootToMenu(host);
		host.Execute("tap 4.Tutorial");
		host.Execute("wait 1.2");
		host.Execute("tap 0.Tutorial0");
		host.Execute("wait 4");
		Assert.True(GameObject.Find("TutorialManager").GetComponent<TutorialManager>().m_isPause);
		host.Execute("tap TutorialExit");
		host.Execute("wait 1");
		Assert.Equal(GAME_STATE.TUTORIALMENU, TestData.Game().m_eGameState);

		host.Execute("tap 1.Tutorial1");
		host.Execute("wait 1.5");
		Assert.Equal(GAME_STATE.TUTORIAL, TestData.Game().m_eGameState);
		host.Execute("wait 4");
		Assert.Equal(GAME_STATE.TUTORIALMENU, TestData.Game().m_eGameState);
	}
}

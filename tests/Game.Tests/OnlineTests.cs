/*
 * Drives the host through the shop, online menu and match scenes with xUnit, checking screen
 * texts, button states and saved options. The purchase test runs the game server in-process and
 * captures Console output into a StringWriter. WaitLog polls that log while frames run, because
 * the server's answers arrive in real time. Console.Out and the player name variable are swapped
 * for a test and restored in finally. Static CXMLManager state is set up before each boot to the
 * menu.
 */
extern alias server;

using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Buying the package, online services and the realtime match through the host's scenes and the
/// plug-in stand-ins.
/// </summary>
public class OnlineTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so every test gets its own host, whose output
	/// writer here is TextWriter.Null.
	/// </summary>
	private readonly Host m_host = new Host(false, TextWriter.Null);

	private static string Text(string strName) { return GameObject.Find(strName).GetComponent<SpriteText>().Text; }
	private static CUIBase Button(string strName) { return GameObject.Find(strName).GetComponent<CUIBase>(); }
	private static UIMain UIMainOfScene() { return GameObject.Find("UIMain").GetComponent<UIMain>(); }

	// Runs frames until the console (the server stand-in's log) has the line.
	private void WaitLog(StringWriter log, string strLine)
	{
		string strLog = string.Empty;
		// The loop runs up to 200 rounds of one frame and a 10 ms sleep, which is about two
		// seconds of waiting plus frame time. After that, the assert reports the log it last read.
		for (int i = 0; i < 200 && !strLog.Contains(strLine); ++i)
		{
			m_host.Frames(1);
			Thread.Sleep(10);
			// Console.SetOut installs a synchronized wrapper that locks on itself, so locking it
			// keeps another thread from writing into the StringWriter while it is read.
			lock (Console.Out)
			{
				strLog = log.ToString();
			}
		}
		Assert.Contains(strLine, strLog);
	}

	[Fact]
	public void ThePackageIsAnsweredUnpaidAndOnlyATestsOwnCallMakesItPaid()
	{
		server::GameServer.Server csServer = new server::GameServer.Server(-1);
		// The server is stopped in finally, so a failed assert does not leave its ports taken for
		// later tests.
		csServer.Start(8203, 8204, 8205);
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// Billing starts as on a first boot: init, then the supported and inventory answers.
			CXMLManager.m_isInitStart = false;
			CXMLManager.m_isBillingEnable = false;
			CXMLManager.m_isInAppInit = false;
			TestData.BootToMenu(m_host);
			// The paid info goes to the server only once logged in; its answers take real time.
			Assert.True(TestData.WaitFor(m_host, TestData.IsLoggedIn));
			Assert.True(CXMLManager.m_isBillingEnable);
			Assert.True(CXMLManager.m_isInAppInit);
			CXMLManager.SetOptionData(Define.OPTION_BALL_INFO_LOCK, 1);
			CXMLManager.ClearScore();

			m_host.Execute("tap 2.Shop");
			m_host.Execute("wait 1.2");
			m_host.Execute("tap 0.Package");
			m_host.Execute("wait 0.2");
			// Without SetNextPurchasePaid the purchase fails: the notice shows the failure text,
			// the server logs result=2 with no points, and the ball stays locked.
			Assert.Equal(Define.STRING_BUYPOINTFAIL, Text("NoticeText"));
			WaitLog(log, "paid appstore=0 result=2 buypoint=0");
			Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTION_BALL_INFO_LOCK));
			Assert.True(Button("4.Ball1").m_isNoUse);

			GoogleIAB.SetNextPurchasePaid();
			m_host.Execute("tap 0.Package");
			m_host.Execute("wait 0.2");
			Assert.Equal(Define.STRING_ITEMNAME + Define.STRING_BUYPACKAGE, Text("NoticeText"));
			WaitLog(log, "paid appstore=0 result=0 buypoint=1000");
			Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTION_BALL_INFO_LOCK));
			Assert.False(Button("4.Ball1").m_isNoUse);

			// Each answer reached the game once: one request a purchase.
			m_host.Execute("wait 0.5");
			// This gives any repeated answer extra time to reach the log before each result is
			// counted.
			Thread.Sleep(200);
			lock (Console.Out)
			{
				// The trailing space keeps the pattern from also matching longer result codes.
				Assert.Single(Regex.Matches(log.ToString(), "paid appstore=0 result=2 "));
				Assert.Single(Regex.Matches(log.ToString(), "paid appstore=0 result=0 "));
			}
		}
		finally
		{
			Console.SetOut(console);
			csServer.Stop();
		}
	}

	[Fact]
	public void SignInGivesTheRegisteredIdReloginSignsInAgainAndANewBestIsSubmitted()
	{
		string strName = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME");
		Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", "OnlinePlayer42");
		try
		{
			PlayGameServices.signOut();
			TestData.Use();
			CXMLManager.Init();
			// A different id and a point of 7 are seeded, so the asserts after the Online tap show
			// that signing in replaced the id and reset the point.
			CXMLManager.SetRegID("KR_12345");
			CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, 7);
			TestData.BootToMenu(m_host);
			Assert.True(PlayGameServices.isSignedIn());

			m_host.Execute("tap 1.Online");
			m_host.Execute("wait 1.2");
			Assert.False(Button("1.Match").m_isNoUse);
			Assert.Equal("OnlinePlay", CXMLManager.GetRegID());
			Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT));

			m_host.Execute("tap 0.Relogin");
			m_host.Execute("wait 0.2");
			Assert.False(PlayGameServices.isSignedIn());
			Assert.True(Button("1.Match").m_isNoUse);
			// While the player is signed out the Match button is disabled; the 4.5 s wait gives
			// the relogin time to sign in again.
			m_host.Execute("wait 4.5");
			Assert.True(PlayGameServices.isSignedIn());
			Assert.False(Button("1.Match").m_isNoUse);

			m_host.Execute("tap 4.OnlineBack");
			m_host.Execute("wait 1.2");
			GPGAchievementMetadata achievement = PlayGameServices.getAllAchievementMetadata().Find(a => a.achievementId == CXMLManager.m_strAchieve_Level1);
			// Steps are read before playing, so the later assert checks a rise of exactly one; an
			// achievement not yet listed counts as zero.
			int nSteps = achievement != null ? achievement.completedSteps : 0;
			m_host.Execute("tap 0.Start");
			TestData.Kick(m_host);
			TestData.WaitGameOver(m_host, () => TestData.Game().m_eGameState == GAME_STATE.PLAY);

			Assert.Equal("1", Text("ResultTotal"));
			Assert.Contains(PlayGameServices.getAllLeaderboardMetadata(), l => l.leaderboardId == CXMLManager.m_strLeaderBoardID && l.score >= 1);
			achievement = PlayGameServices.getAllAchievementMetadata().Find(a => a.achievementId == CXMLManager.m_strAchieve_Level1);
			Assert.True(achievement.isRevealed && achievement.isUnlocked);
			Assert.Equal(nSteps + 1, achievement.completedSteps);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_PLAYER_NAME", strName);
		}
	}

	[Fact]
	public void AMatchAgainstTheEchoedMirrorEndsInADrawStartsAgainAndLeaves()
	{
		TestData.BootToMenu(m_host);
		m_host.Execute("tap 1.Online");
		m_host.Execute("wait 1.2");
		m_host.Execute("tap 1.Match");
		m_host.Execute("wait 1");
		Assert.Equal(MATCH_STATE.PLAY, UIMainOfScene().m_eMatchState);
		Assert.Equal(GAME_STATE.PLAY, TestData.Game().m_eGameState);
		Assert.True(TestData.Game().m_objOtherPlay.activeSelf);
		// The opponent is this player's own echoed messages, so its name is the player's
		// registered id and both sides score alike.
		Assert.Equal(CXMLManager.GetRegID(), GameObject.Find("OtherName").GetComponent<GUIText>().text);
		Assert.Equal("5", Text("OtherHeart"));

		TestData.Kick(m_host);
		Assert.Equal("1", Text("PointText"));
		Assert.Equal("1", Text("OtherPoint"));
		TestData.WaitGameOver(m_host, () => UIMainOfScene().m_eMatchState == MATCH_STATE.PLAY);
		Assert.Equal(MATCH_STATE.RESULT, UIMainOfScene().m_eMatchState);
		Assert.Equal(Define.STRING_YOUDRAW, Text("MatchResultText"));

		m_host.Execute("tap 0.MatchAgain");
		// A late copy of the opponent's end, before its ready, does not end the match again.
		Assert.Equal(MATCH_STATE.WAITING, UIMainOfScene().m_eMatchState);
		// A late ENDPLAY message, injected while waiting for the opponent, must leave the state at
		// WAITING.
		MatchManager.OnReceiveMsg("ENDPLAY@1");
		Assert.Equal(MATCH_STATE.WAITING, UIMainOfScene().m_eMatchState);
		m_host.Execute("wait 1");
		Assert.Equal(MATCH_STATE.PLAY, UIMainOfScene().m_eMatchState);
		Assert.Equal("0", Text("OtherPoint"));
		TestData.WaitGameOver(m_host, () => UIMainOfScene().m_eMatchState == MATCH_STATE.PLAY);

		m_host.Execute("tap 1.MatchLeave");
		m_host.Execute("wait 1.2");
		Assert.Equal(MATCH_STATE.NONE, UIMainOfScene().m_eMatchState);
		Assert.Equal(GAME_STATE.ONLINE, TestData.Game().m_eGameState);
		Assert.NotNull(GameObject.Find("1.Match"));

		// The player cancels the waiting room: the room is left.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			// This makes the next waiting room end cancelled, so the Match tap leaves the room and
			// the match state returns to NONE.
			GPGMultiplayer.CancelNextWaitingRoom();
			m_host.Execute("tap 1.Match");
			WaitLog(log, "onWaitingRoomCompletedEvent = False");
			WaitLog(log, "GPGMultiplayer left");
			Assert.Equal(MATCH_STATE.NONE, UIMainOfScene().m_eMatchState);
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}

/*
 * Drives solo games through Host commands (tap, key, hold, touch, wait) and single frames. The
 * ball is placed by hand so that a key press lands a touch, and the tests then check the score
 * labels, hearts, mission icons, saved recordings, shop locks and options. TestData boots to the
 * menu and finds the GameManager. CXMLManager holds the options, including the best score, which
 * the tests set before a boot and read back after it.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Solo play, replay recording, shop and options through the host's scenes.
/// </summary>
public class PlayTests
{
	private readonly Host m_host = new Host(false, TextWriter.Null);

	private static string Text(string strName) { return GameObject.Find(strName).GetComponent<SpriteText>().Text; }
	/// <summary>
	/// Step nStep of the mission bar; its idle texture name ends in a digit that names the touch it
	/// wants.
	/// </summary>
	private static CUIBase Step(int nStep) { return GameObject.Find("UIMain").GetComponent<UIMain>().m_oaStep[nStep]; }

	// Drops the ball into the window of a touch in front of the character and presses its key:
	// A kick (distance 33), S knee (18), D heading (above the head).
	private void Touch(string strKey) { Touch(strKey, strKey == "A" ? 33f : (strKey == "S" ? 18f : 0f)); }

	/// <summary>
	/// The ball starts at a height set by the key (A 40, S 58, D 113) and falls at 60 units a
	/// second, so it reaches the touch window at once. Half a second then lets the touch resolve.
	/// For D, fLen 0 puts the ball straight above the character.
	/// </summary>
	private void Touch(string strKey, float fLen)
	{
		GameManager csGame = TestData.Game();
		float fHeight = strKey == "A" ? 40f : (strKey == "S" ? 58f : 113f);
		Vector3 v3Front = csGame.m_trsMainChar.forward;
		// Flattened before normalizing, so fLen is a horizontal distance even if the character
		// leans.
		v3Front.y = 0f;
		Vector3 v3Pos = csGame.m_trsMainChar.position + v3Front.normalized * fLen;
		csGame.m_trsBall.position = new Vector3(v3Pos.x, fHeight, v3Pos.z);
		csGame.m_trsBall.rigidbody.velocity = new Vector3(0f, -60f, 0f);
		m_host.Execute("key " + strKey);
		m_host.Execute("wait 0.5");
	}

	private void StartGame()
	{
		TestData.BootToMenu(m_host);
		m_host.Execute("tap 0.Start");
		m_host.Execute("wait 3");
	}

	[Fact]
	public void AKickScoresAndLostHeartsEndTheGameWithTheResultAndANewBest()
	{
		TestData.BootToMenu(m_host);
		CXMLManager.ClearScore();
		// Recordings already in the folder, or none if it is missing, so a new file shows up as a
		// larger count.
		string[] strBefore = Directory.Exists(TestData.Path + "/Resources") ? Directory.GetFiles(TestData.Path + "/Resources") : new string[0];
		m_host.Execute("tap 0.Start");
		TestData.Kick(m_host);
		Assert.Equal("1", Text("PointText"));

		bool isMission = false;
		// At most 60 one-second waits while playing; a mission counts if, at any of those seconds,
		// it is active and its Mission object is shown.
		for (int i = 0; i < 60 && TestData.Game().m_eGameState == GAME_STATE.PLAY; ++i)
		{
			m_host.Execute("wait 1");
			isMission |= TestData.Game().IsMission() && GameObject.Find("Mission") != null;
		}
		Assert.True(isMission);
		Assert.Equal(GAME_STATE.RESULT, TestData.Game().m_eGameState);
		Assert.Equal("1", Text("ResultKick"));
		Assert.Equal("1", Text("ResultTotal"));
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_POINT));
		// The game's frames were saved as a recording when it ended.
		Assert.True(Directory.GetFiles(TestData.Path + "/Resources", "_Play_*.xml").Length > strBefore.Length);
	}

	[Fact]
	public void TheMoveButtonMovesTheCharacterAfterTheGameSceneLoadsAgain()
	{
		StartGame();
		// The first load's controls, in use, are destroyed with its scene; the second load's are
		// registered.
		Application.LoadLevelAsync("2_GameScene");
		m_host.Execute("wait 3");
		m_host.Execute("tap 0.Start");
		m_host.Execute("wait 3");
		Vector3 v3Char = TestData.Game().m_trsMainChar.position;
		// Holds the on-screen Left control for one second; 5 units is the least movement accepted.
		m_host.Execute("hold Left 1");
		Vector3 v3Moved = TestData.Game().m_trsMainChar.position - v3Char;
		Assert.True(v3Moved.magnitude > 5f, "the character moved " + v3Moved);
	}

	[Fact]
	public void F5AndF6RecordAndSaveAReplayByHand()
	{
		StartGame();
		m_host.Execute("key Escape");
		Directory.CreateDirectory(TestData.Path + "/Resources");
		// Old recordings are removed, so the single file found afterwards is this one.
		foreach (string strFile in Directory.GetFiles(TestData.Path + "/Resources", "_Play_*.xml"))
		{
			File.Delete(strFile);
		}
		// Saved under a comma-decimal language, the recording keeps the decimal point it is read with.
		CultureInfo ciBefore = CultureInfo.CurrentCulture;
		// de-DE writes one and a half as 1,5, so any comma in the file would mean a number took
		// the culture's separator.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		m_host.Execute("key F5");
		m_host.Execute("wait 1");
		m_host.Execute("key F6");
		m_host.Execute("wait 0.1");
		CultureInfo.CurrentCulture = ciBefore;

		string[] strFiles = Directory.GetFiles(TestData.Path + "/Resources", "_Play_*.xml");
		Assert.Single(strFiles);
		Assert.Contains("<Data_", File.ReadAllText(strFiles[0]));
		Assert.DoesNotContain(",", File.ReadAllText(strFiles[0]));
	}

	[Fact]
	public void AGoodKickSendsTheBallUpAgainAndBackToTheBestDistance()
	{
		StartGame();
		GameManager csGame = TestData.Game();
		Touch("A", 28.5f);
		float fTop = 0f;
		// Runs up to 300 frames and stops once the ball falls back below 30; fTop keeps its
		// highest point on the way.
		for (int i = 0; i < 300 && !(csGame.m_trsBall.rigidbody.velocity.y < 0f && csGame.m_trsBall.position.y < 30f); ++i)
		{
			m_host.Frames(1);
			fTop = Mathf.Max(fTop, csGame.m_trsBall.position.y);
		}
		Vector3 v3Gap = csGame.m_trsBall.position - csGame.m_trsMainChar.position;
		v3Gap.y = 0f;
		Assert.True(fTop > 80f, "the ball rose to " + fTop);
		// The horizontal gap to the character must lie within JUDGE_GOODLEN of KICK_BESTDISTANCE.
		Assert.InRange(v3Gap.magnitude, Define.KICK_BESTDISTANCE - Define.JUDGE_GOODLEN, Define.KICK_BESTDISTANCE + Define.JUDGE_GOODLEN);
	}

	[Fact]
	public void ComboPointsGrowWhenTheTouchChanges()
	{
		StartGame();
		string[] strKeys = { "S", "A", "D", "D" };
		// Knee 2 + combo 1, kick 1 + combo 1, heading 3 + combo 2, heading again 3 without combo.
		string[] strPoints = { "3", "5", "10", "13" };
		for (int i = 0; i < strKeys.Length; ++i)
		{
			// The label holds the running total: 2+1 = 3, 3+1+1 = 5, 5+3+2 = 10, 10+3 = 13.
			Touch(strKeys[i]);
			Assert.Equal(strPoints[i], Text("PointText"));
		}
	}

	[Fact]
	public void EveryFifthComboAddsAHeartUpToTen()
	{
		StartGame();
		// Alternating S and A changes the touch each time, so all 25 touches are combo steps, and
		// every fifth adds a heart: 25 / 5 = 5.
		for (int i = 0; i < 25; ++i)
		{
			Touch(i % 2 == 0 ? "S" : "A");
		}
		Assert.Equal("+5", Text("HeartPlusText"));
		// At the cap a fifth combo step adds no heart, but its points still count.
		for (int i = 25; i < 30; ++i)
		{
			string strPoint = Text("PointText");
			Touch(i % 2 == 0 ? "S" : "A");
			Assert.NotEqual(strPoint, Text("PointText"));
		}
		Assert.Equal("+5", Text("HeartPlusText"));
	}

	[Fact]
	public void AMissionStepMustMatchItsTouch()
	{
		StartGame();
		GameManager csGame = TestData.Game();
		csGame.CreateMission();
		string strFirst = Step(0).m_Textures.nouse.name;
		// The last digit of the icon name indexes strKeys, so 0 is A, 1 is S and 2 is D. A
		// finished step shows that digit plus 3, and a failed one plus 6. For example,
		// MissionIcon1 wants S, the wrong touch is D, and a success shows MissionIcon4.
		int nFirst = strFirst[strFirst.Length - 1] - '0';
		string[] strKeys = { "A", "S", "D" };

		// A wrong first touch is ignored.
		Touch(strKeys[(nFirst + 1) % 3]);
		Assert.True(csGame.IsMission());
		Assert.Equal(strFirst, Step(0).m_Textures.nouse.name);

		Touch(strKeys[nFirst]);
		Assert.Equal("MissionIcon" + (nFirst + 3), Step(0).m_Textures.nouse.name);

		// The ball on the ground fails the next step and ends the mission.
		string strSecond = Step(1).m_Textures.nouse.name;
		for (int i = 0; i < 300 && csGame.IsMission(); ++i)
		{
			m_host.Frames(1);
		}
		Assert.False(csGame.IsMission());
		Assert.Equal("MissionIcon" + (strSecond[strSecond.Length - 1] - '0' + 6), Step(1).m_Textures.nouse.name);
	}
}

public class ShopAndOptionTests
{
	private readonly Host m_host = new Host(false, TextWriter.Null);

	private static CUIBase Shop(int nIndex) { return GameObject.Find("UIMain").GetComponent<UIMain>().m_uiShop[nIndex]; }

	/// <summary>
	/// Use comes before Init so that the options come from the test folder; the best score and
	/// baseline shop values are set before the boot reads them.
	/// </summary>
	private void BootWithBest(int nBest)
	{
		TestData.Use();
		CXMLManager.Init();
		CXMLManager.ClearScore();
		CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, nBest);
		CXMLManager.SetOptionData(Define.OPTION_BALL_INFO_LOCK, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_SHOESKIND, 0);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BALLKIND, 0);
		TestData.BootToMenu(m_host);
	}

	[Fact]
	public void ChosenShoesBallAndColourAreSavedAndShownOnTheCharacter()
	{
		BootWithBest(500);
		GameManager csGame = TestData.Game();
		m_host.Execute("tap 2.Shop");
		m_host.Execute("wait 1.2");
		m_host.Execute("tap 2.Shoes1");
		m_host.Execute("tap 5.Ball2");
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_SHOESKIND));
		Assert.Equal(2, CXMLManager.GetOptionData(Define.OPTIONTYPE_BALLKIND));
		// Once the choices apply, the character's material slot 2 must hold m_matChar[2] and the
		// ball must use mesh 2.
		Assert.Same(csGame.m_matChar[2], csGame.m_skinRenderChar.sharedMaterials[2]);
		Assert.Same(csGame.m_meshFootBall[2], csGame.m_objRealBall.GetComponent<MeshFilter>().mesh);

		// The colour square lies at GUI x 100..300, y 230..430: this touch is half saturated, 90 % bright.
		m_host.Execute("tap 6.ColorShirts");
		// x 200 is the middle of 100..300, which gives half saturation. y 550, counted from the
		// bottom of an 800-pixel screen, is GUI y 250, a tenth of the way down the square, which
		// gives 90 % brightness. The largest channel is therefore 0.9 and the smallest is half of
		// that, 0.45.
		m_host.Execute("touch 200 550");
		Color clrShirts = csGame.m_matColorItem[0].color;
		Assert.Equal(0.9f, clrShirts.r, 2);
		Assert.Equal(0.45f, clrShirts.g, 2);
		// OK stores the colour in the options and passes it to the shop swatch Shop(10).
		m_host.Execute("tap 100.ColorOK");
		Assert.Equal(229114114, CXMLManager.GetOptionData(Define.OPTIONTYPE_COLORSHIRTS));
		Assert.Equal(clrShirts.g, Shop(10).m_v4Color.g, 2);
	}

	[Fact]
	public void ShopItemsOpenAtTheirBestScores()
	{
		BootWithBest(0);
		// Shoes1 opens at 20, Ball1 at 50, Ball2 at 100, the colours at 500 (the package then hides).
		int[] nBests = { 0, 20, 50, 100, 500 };
		bool[][] isOpen =
		{
			new bool[] { false, false, false, false },
			new bool[] { true, false, false, false },
			new bool[] { true, true, false, false },
			new bool[] { true, true, true, false },
			new bool[] { true, true, true, true },
		};
		for (int i = 0; i < nBests.Length; ++i)
		{
			CXMLManager.SetOptionData(Define.OPTIONTYPE_POINT, nBests[i]);
			m_host.Execute("tap 2.Shop");
			m_host.Execute("wait 1.2");
			Assert.Equal(isOpen[i][0], !Shop(2).m_isNoUse);
			Assert.Equal(isOpen[i][1], !Shop(4).m_isNoUse);
			Assert.Equal(isOpen[i][2], !Shop(5).m_isNoUse);
			Assert.Equal(isOpen[i][3], !Shop(6).m_isNoUse);
			// Shop(0) stays usable for the first four bests and is hidden at 500.
			Assert.Equal(i < 4, !Shop(0).m_isNoUse);
			m_host.Execute("tap 9.ShopBack");
			m_host.Execute("wait 1.2");
		}
	}

	[Fact]
	public void OptionsAreObeyedAtOnceAndKeptAfterABoot()
	{
		// Every option gets a known value, so one tap on each button toggles it: BGM, effects and
		// the guide go from 1 to 0, camera mode from 1 to 2, and control from 0 to 1.
		TestData.BootToMenu(m_host);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_BGM, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_EFFECT, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_GUIDE, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CAMERAMODE, 1);
		CXMLManager.SetOptionData(Define.OPTIONTYPE_CONTROL, 0);
		CSoundManager csSound = LoadingManager.GetSoundManager();
		m_host.Execute("tap 3.Option");
		m_host.Execute("wait 1.2");
		foreach (string strButton in new string[] { "0.BGM", "1.Effect", "2.Guide", "3.Camera", "4.Control" })
		{
			m_host.Execute("tap " + strButton);
		}
		Assert.False(csSound.m_isBGM_On);
		Assert.False(csSound.m_BGM.GetComponent<AudioSource>().isPlaying);
		Assert.False(csSound.m_isSound_On);
		Assert.Equal(Define.V2_CAMERAMODE2.y, TestData.Game().m_clsCameraControl.m_fCamDistance);

		// A new boot reads the options back from the file, so the toggled values must have been
		// saved.
		m_host.Boot();
		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_BGM));
		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_EFFECT));
		Assert.Equal(0, CXMLManager.GetOptionData(Define.OPTIONTYPE_GUIDE));
		Assert.Equal(2, CXMLManager.GetOptionData(Define.OPTIONTYPE_CAMERAMODE));
		Assert.Equal(1, CXMLManager.GetOptionData(Define.OPTIONTYPE_CONTROL));
	}
}

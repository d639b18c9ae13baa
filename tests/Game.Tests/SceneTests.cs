/*
 * Boots the host and steps frames to check the loading sequence, back-key navigation through the
 * menu panels, a text fade, and how cameras and labels follow the character and the screen size.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Boot, menus and cameras through the host's scenes, frames stepped without sleeping.
/// </summary>
public class SceneTests
{
	private readonly Host m_host = new Host(false, TextWriter.Null);

	private void BootToMenu() { TestData.BootToMenu(m_host); }

	private static GameManager Game() { return TestData.Game(); }

	[Fact]
	public void BootStartsItsManagersAndLoadsTheGameSceneBehindTheLoadingImage()
	{
		TestData.Use();
		// Without the options file, the boot must write a new one.
		File.Delete(TestData.Path + "/_BallData.dat");
		m_host.Boot();
		bool isLoadingShown = false;
		// Runs up to 400 frames until the game scene's Main object exists, noting whether the
		// loading image showed in the meantime.
		for (int i = 0; i < 400 && GameObject.Find("Main") == null; ++i)
		{
			m_host.Frames(1);
			isLoadingShown |= GameObject.Find("LoadingImage") != null;
		}

		Assert.True(File.Exists(TestData.Path + "/_BallData.dat"));
		Assert.True(isLoadingShown);
		Assert.Equal("2_GameScene", Application.loadedLevelName);
		Assert.NotEqual(1, LoadingManager.GetConnectManager().m_nConnectStep);
		Assert.NotNull(AdMobAndroid.unitId);
		Assert.True(CXMLManager.m_isInitStart);
		m_host.Execute("wait 6");
		Assert.Null(GameObject.Find("LoadingImage"));
		Assert.True(PlayGameServices.isSignedIn());
	}

	[Fact]
	public void BackKeyReturnsFromSubMenusAndPlayAndLeavesFromTheMenu()
	{
		BootToMenu();
		Assert.Equal(GAME_STATE.MENU, Game().m_eGameState);

		// Each panel slides in for a second before its state is set.
		foreach (string strPanel in new string[] { "1.Online", "2.Shop", "3.Option", "4.Tutorial" })
		{
			m_host.Execute("tap " + strPanel);
			m_host.Execute("wait 1.2");
			Assert.NotEqual(GAME_STATE.MENU, Game().m_eGameState);
			m_host.Execute("key Escape");
			m_host.Execute("wait 1.2");
			Assert.Equal(GAME_STATE.MENU, Game().m_eGameState);
		}

		m_host.Execute("tap 3.Option");
		m_host.Execute("wait 1.2");
		m_host.Execute("tap 6.OptionBack");
		m_host.Execute("wait 1.2");
		Assert.Equal(GAME_STATE.MENU, Game().m_eGameState);

		// Start sets the play state at once, without a wait.
		m_host.Execute("tap 0.Start");
		Assert.Equal(GAME_STATE.PLAY, Game().m_eGameState);
		m_host.Execute("key Escape");
		Assert.Equal(GAME_STATE.MENU, Game().m_eGameState);

		// After half a second in the menu, a second Escape quits the host instead of changing
		// state.
		m_host.Execute("wait 0.5");
		Assert.False(m_host.IsQuit);
		m_host.Execute("key Escape");
		Assert.True(m_host.IsQuit);
	}

	[Fact]
	public void AFadedInTextFadesOutFromItsFullAlpha()
	{
		BootToMenu();
		GameObject objText = new GameObject("FadeText");
		objText.AddComponent<GUIText>();
		CUIText csText = objText.AddComponent<CUIText>();
		// A 0.1 s fade in has finished within the 0.2 s wait, so alpha is full.
		csText.FadeIn(0.1f);
		m_host.Execute("wait 0.2");
		Assert.Equal(1f, csText.m_v4Color.a);

		csText.FadeOut(1f);
		m_host.Frames(1);
		// One frame into a 1 s fade out, the alpha must still be above 0.9, so the fade starts
		// from the full alpha.
		Assert.True(csText.m_v4Color.a > 0.9f, "the fade out starts at " + csText.m_v4Color.a);
	}

	[Fact]
	public void CamerasFollowTheCharacterAndTextsScaleToTheScreen()
	{
		// Twice the 480 by 800 size restored at the end, so a label's position is double its base
		// position.
		Screen.width = 960;
		Screen.height = 1600;
		try
		{
			BootToMenu();
			Transform trsText = GameObject.Find("PointText").transform;
			Assert.Equal(2f * trsText.GetComponent<SpriteText>().GetBasePosition().x, trsText.position.x, 3);

			m_host.Execute("tap 0.Start");
			m_host.Execute("wait 3");
			Transform trsChar = Game().m_trsMainChar;
			Transform trsFollow = GameObject.Find("FollowCamera").transform;
			Vector3 v3Char = trsChar.position;
			Vector3 v3Follow = trsFollow.position;
			// Holds the left arrow for a second, then runs one second more.
			m_host.Execute("key LeftArrow 1");
			m_host.Execute("wait 1");

			Vector3 v3Moved = trsChar.position - v3Char;
			Assert.True(v3Moved.magnitude > 5f, "the character moved " + v3Moved);
			Vector3 v3FollowMoved = trsFollow.position - v3Follow;
			// The follow camera moves with the character across the ground, equal to one decimal
			// place in x and z.
			Assert.Equal(v3Moved.x, v3FollowMoved.x, 1);
			Assert.Equal(v3Moved.z, v3FollowMoved.z, 1);
			// The main camera looks at the character's focus point.
			Transform trsMain = GameObject.Find("Main Camera").transform;
			Vector3 v3Focus = trsChar.position + Vector3.up * Game().m_clsCameraControl.m_fFocusPoint;
			Assert.True(Vector3.Angle(trsMain.forward, v3Focus - trsMain.position) < 1f);
		}
		finally
		{
			// Restored even on failure, since the Screen size is shared with the tests that
			// follow.
			Screen.width = 480;
			Screen.height = 800;
		}
	}
}

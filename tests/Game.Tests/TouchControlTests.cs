using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The joystick and the move pad of 2_GameScene, by the messages of their elements and by
/// CControllerUI.UIProcess.
/// </summary>
public class TouchControlTests
{
	private readonly Host m_host = new Host(false, TextWriter.Null);

	private void BootToMenu() { TestData.BootToMenu(m_host); }

	private static CUIBase UI(string strName) { return GameObject.Find(strName).GetComponent<CUIBase>(); }

	[Fact]
	public void JoystickGlidesBackAndTheHeldMoveButtonDisablesAttackAndReset()
	{
		BootToMenu();
		CUIBase uiStick = UI("JoyStick");
		Vector2 v2Base = uiStick.GetBasePosition2();
		// Nothing in the game drags the stick, so the test puts it off its base.
		uiStick.SetPosition(v2Base + new Vector2(20f, 30f));
		m_host.Frames(1);
		m_host.Execute("tap JoyStick");
		m_host.Execute("wait 0.1");
		Vector2 v2Gliding = uiStick.GetPosition();
		Assert.True(v2Gliding.x > v2Base.x && v2Gliding.x < v2Base.x + 20f, "the stick is at " + v2Gliding);
		m_host.Execute("wait 0.2");
		Assert.Equal(v2Base, uiStick.GetPosition());

		CUIBase uiTarget = UI("TargetBall");
		m_host.Execute("tap TargetBall");
		Assert.Equal(new Vector2(73.5f, 75f), uiTarget.GetScale());

		Touch touch = HoldMoveButton();
		Assert.False(UI("AttackBtn").m_isActive);
		Assert.False(UI("ResetBtn").m_isActive);
		touch.phase = TouchPhase.Ended;
		Input.SetTouches(touch);
		m_host.Frames(1);
		Input.SetTouches();
		m_host.Frames(1);
		Assert.True(UI("AttackBtn").m_isActive);
		Assert.True(UI("ResetBtn").m_isActive);
		Assert.Equal(uiTarget.GetBaseScale2(), uiTarget.GetScale());
	}

	// A finger put on the move button and kept there.
	private Touch HoldMoveButton()
	{
		Touch touch = new Touch { position = Host.Centre("MoveBtn"), phase = TouchPhase.Began };
		Input.SetTouches(touch);
		m_host.Frames(1);
		touch.phase = TouchPhase.Stationary;
		Input.SetTouches(touch);
		m_host.Execute("wait 0.5");
		return touch;
	}

	[Fact]
	public void AFingerSlidingOffTheHeldMoveButtonLetsItGo()
	{
		BootToMenu();
		Touch touch = HoldMoveButton();
		Assert.False(UI("AttackBtn").m_isActive);

		// The finger slides to an empty spot and stays down there.
		touch.position = new Vector2(400f, 600f);
		touch.phase = TouchPhase.Moved;
		Input.SetTouches(touch);
		m_host.Execute("wait 0.2");
		Assert.True(UI("AttackBtn").m_isActive);
		Assert.True(UI("ResetBtn").m_isActive);
		Input.SetTouches();
	}

	[Fact]
	public void UIProcessPutsTheMoveButtonAboveTheFingerAndTargetsABall()
	{
		BootToMenu();
		CControllerUI csPad = GameObject.Find("MovePad").GetComponent<CControllerUI>();
		CUIBase uiMove = UI("MoveBtn");
		CUIBase uiTarget = UI("TargetBall");
		Vector2 v2Finger = Host.Centre("MoveBtn");

		csPad.UIProcess(INPUT_STATE.DOWNED, v2Finger);
		Assert.False(UI("AttackBtn").m_isActive);
		m_host.Frames(1);
		// Pixels count down from the top: 50 above the finger.
		Assert.Equal(new Vector2(v2Finger.x, 800f - v2Finger.y - 50f), uiMove.GetPosition());

		// A second finger on a ball while the button is held targets it.
		csPad.UIProcess(INPUT_STATE.DOWNED, Host.Centre("TargetBall"));
		Assert.Equal(new Vector2(73.5f, 75f), uiTarget.GetScale());

		Assert.True(csPad.UIProcess(INPUT_STATE.UP, v2Finger));
		Assert.Equal(uiTarget.GetBaseScale2(), uiTarget.GetScale());
		m_host.Frames(1);
		Assert.Equal(uiMove.GetBasePosition2(), uiMove.GetPosition());
		Assert.True(UI("AttackBtn").m_isActive);
	}
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game: builds the scenes, runs the frames (paced in real time
/// unless told not to), feeds touches and keys, and prints the screen as text.
/// </summary>
public class Host
{
	private readonly bool m_isRealTime;
	private readonly TextWriter m_out;
	private readonly Stopwatch m_watch = Stopwatch.StartNew();
	private bool m_isQuit;

	public Host(bool isRealTime, TextWriter output)
	{
		m_isRealTime = isRealTime;
		m_out = output;
	}

	public bool IsQuit { get { return m_isQuit; } }

	/// <summary>Registers the scenes and loads the first: the boot scene unless another is named.</summary>
	public void Boot(string strScene = BootScene.NAME)
	{
		Engine.Reset();
		Engine.RegisterScene(BootScene.NAME, BootScene.Build);
		Engine.RegisterScene("2_GameScene", GameScene.Build);
		Engine.RegisterScene(TestScene.NAME, TestScene.Build);
		Engine.LoadScene(strScene);
	}

	/// <summary>Runs the commands one a line until the input ends or the game quits.</summary>
	public void Run(TextReader input)
	{
		string strLine;
		while (!m_isQuit && (strLine = input.ReadLine()) != null)
		{
			Execute(strLine);
		}
		Quit();
	}

	public void Execute(string strLine)
	{
		string[] strArgs = strLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (strArgs.Length == 0 || strArgs[0].StartsWith("#") || m_isQuit)
		{
			return;
		}
		try
		{
			Command(strArgs, strLine);
		}
		catch (ArgumentException e)
		{
			m_out.WriteLine(e.Message);
		}
	}

	private void Command(string[] strArgs, string strLine)
	{
		switch (strArgs[0])
		{
			case "wait":
				Frames(Seconds(strArgs, 1, 1f));
				break;
			case "tap":
				Touch(Centre(strArgs[1]), 1);
				break;
			case "hold":
				Touch(Centre(strArgs[1]), Seconds(strArgs, 2, 1f));
				break;
			case "touch":
				Touch(new Vector2(Number(strArgs[1]), Number(strArgs[2])), 1);
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), strArgs[1], true);
				Input.SetKey(key, true);
				Frames(Seconds(strArgs, 2, 0f));
				Input.SetKey(key, false);
				Frames(1);
				break;
			case "show":
				m_out.Write(Show());
				break;
			case "quit":
				Quit();
				break;
			default:
				m_out.WriteLine("unknown command: " + strLine);
				break;
		}
	}

	private static float Number(string strValue) { return float.Parse(strValue, CultureInfo.InvariantCulture); }

	// Frames of S seconds, at least one.
	private static int Seconds(string[] strArgs, int nIndex, float fDefault)
	{
		float fSeconds = strArgs.Length > nIndex ? Number(strArgs[nIndex]) : fDefault;
		return Math.Max(1, (int)Math.Round(fSeconds / Time.fixedDeltaTime));
	}

	/// <summary>Runs n frames; the game's own quit ends them.</summary>
	public void Frames(int nCount)
	{
		for (int i = 0; i < nCount && !m_isQuit; ++i)
		{
			if (m_isRealTime)
			{
				int nWait = (int)(Time.time * 1000f - m_watch.ElapsedMilliseconds);
				if (nWait > 0)
				{
					Thread.Sleep(nWait);
				}
			}
			Engine.Step();
			if (Engine.isQuitRequested)
			{
				Quit();
			}
		}
	}

	// Touches the point for the frames given, then lifts for one frame.
	private void Touch(Vector2 v2Pos, int nFrames)
	{
		UnityEngine.Touch touch = new UnityEngine.Touch { position = v2Pos, phase = TouchPhase.Began };
		for (int i = 0; i < nFrames; ++i)
		{
			Input.SetTouches(touch);
			Frames(1);
			touch.phase = TouchPhase.Stationary;
		}
		touch.phase = TouchPhase.Ended;
		Input.SetTouches(touch);
		Frames(1);
		Input.SetTouches();
	}

	/// <summary>The centre of the visible UI element of that name, in pixels from the bottom left.</summary>
	public static Vector2 Centre(string strName)
	{
		GameObject obj = GameObject.Find(strName);
		GUITexture gui = obj != null ? obj.GetComponent<GUITexture>() : null;
		if (gui == null)
		{
			throw new ArgumentException("no visible UI element " + strName);
		}
		Rect rc = gui.GetScreenRect();
		return new Vector2(rc.x + rc.width / 2f, rc.y + rc.height / 2f);
	}

	/// <summary>Each visible UI element with its texture, and each non-empty text.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "--- screen at {0:F2} s ---", Time.time));
		foreach (GameObject obj in Engine.Hierarchy())
		{
			if (!obj.activeInHierarchy)
			{
				continue;
			}
			GUITexture gui = obj.GetComponent<GUITexture>();
			if (gui != null && gui.enabled && gui.texture != null && gui.color.a > 0f)
			{
				Rect rc = gui.GetScreenRect();
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "[{0}] {1} at {2:F0},{3:F0}", obj.name, gui.texture.name, rc.x + rc.width / 2f, rc.y + rc.height / 2f));
			}
			SpriteText spt = obj.GetComponent<SpriteText>();
			if (spt != null && spt.Text.Length > 0)
			{
				sb.AppendLine("\"" + spt.Text.Replace("\n", "\\n").Replace("\r", "") + "\" (" + obj.name + ")");
			}
			GUIText txt = obj.GetComponent<GUIText>();
			if (txt != null && txt.text.Length > 0)
			{
				sb.AppendLine("\"" + txt.text + "\" (" + obj.name + ")");
			}
		}
		return sb.ToString();
	}

	/// <summary>Quits as the phone's back-out does: OnApplicationQuit to every script.</summary>
	public void Quit()
	{
		if (!m_isQuit)
		{
			m_isQuit = true;
			Engine.Quit();
		}
	}
}

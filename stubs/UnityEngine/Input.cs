// Stand-in for the Unity 4 engine (UnityEngine): input as the host feeds it, touches, keys and
// the mouse, read by the game through Input.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Menu = 319,
		Mouse0 = 323,
	}

	public static class Input
	{
		private static readonly List<Touch> s_touches = new List<Touch>();
		private static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_prevKeys = new HashSet<KeyCode>();
		private static bool s_isMouse;
		private static bool s_isPrevMouse;

		public static int touchCount { get { return s_touches.Count; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_keys.Contains(key) && s_prevKeys.Contains(key); }

		/// <summary>
		/// Only button 0 is tracked here, so any other button number gives false in this stub,
		/// unlike Unity, which also reports the right (1) and middle (2) mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_isMouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_isMouse && !s_isPrevMouse; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_isMouse && s_isPrevMouse; }

		/// <summary>Host only: the touches of the coming frame.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			s_touches.Clear();
			s_touches.AddRange(touches);
			if (touches.Length > 0)
			{
				mousePosition = touches[0].position;
			}
			s_isMouse = touches.Length > 0 && touches[0].phase != TouchPhase.Ended;
		}

		/// <summary>Host only: presses or releases a key for the coming frames.</summary>
		public static void SetKey(KeyCode key, bool isDown)
		{
			if (isDown)
			{
				s_keys.Add(key);
			}
			else
			{
				s_keys.Remove(key);
			}
		}

		internal static void EndFrame()
		{
			s_prevKeys.Clear();
			s_prevKeys.UnionWith(s_keys);
			s_isPrevMouse = s_isMouse;
		}

		internal static void Reset()
		{
			s_touches.Clear();
			s_keys.Clear();
			s_prevKeys.Clear();
			s_isMouse = false;
			s_isPrevMouse = false;
		}
	}
}

// Stand-in for the Unity 4 engine (UnityEngine): the player loop. Scenes are built by builders
// that the host registers; each frame runs Start, FixedUpdate, physics, Update, Invoke timers and
// coroutines, animation and audio, LateUpdate, OnGUI and end-of-frame coroutines, then advances
// time by one fixed step. An exception in a script is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour m_owner;
			public string m_strName;
			public readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
			public object m_wait;
			public float m_fResumeAt;
			public int m_nFrame;
			public bool m_isDone;
			public Coroutine m_handle;
		}

		private class Invocation
		{
			public MonoBehaviour m_owner;
			public string m_strName;
			public float m_fTime;
		}

		private static readonly List<GameObject> s_objects = new List<GameObject>();
		private static readonly List<GameObject> s_building = new List<GameObject>();
		private static readonly List<Routine> s_routines = new List<Routine>();
		private static readonly List<Invocation> s_invokes = new List<Invocation>();
		private static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		private static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		private static bool s_isBuilding;
		private static string s_strPendingScene;
		private static AsyncOperation s_pendingLoad;
		private static int s_nLoadFrames;
		private static int s_nScene;

		/// <summary>Frames an asynchronous scene load takes before the new scene stands.</summary>
		public const int LOAD_FRAMES = 10;

		/// <summary>Host only: the name of the scene last loaded.</summary>
		public static string loadedLevelName { get; private set; }

		/// <summary>Host only: set by Application.Quit; the host then calls Quit.</summary>
		public static bool isQuitRequested { get; internal set; }

		/// <summary>Host only: registers the code that builds a scene's objects.</summary>
		public static void RegisterScene(string strName, Action builder) { s_scenes[strName] = builder; }

		/// <summary>Host only: loads a scene at once (the first scene of the program).</summary>
		public static void LoadScene(string strName) { DoLoad(strName); }

		/// <summary>Host only: disables every behaviour (OnDisable, as when the program ends), then
		/// forgets every object, timer and routine and sets time to 0. The objects are not marked
		/// destroyed, as the game's statics may still hold them.</summary>
		public static void Reset()
		{
			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (mb.m_isAwoken)
				{
					Call(mb, "OnDisable", null, false);
				}
			}
			s_objects.Clear();
			s_routines.Clear();
			s_invokes.Clear();
			s_destroys.Clear();
			s_pendingLoad = null;
			s_strPendingScene = null;
			isQuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		/// <summary>Host only: sends OnApplicationQuit to every behaviour, as the phone's back-out does.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours(false))
			{
				Call(mb, "OnApplicationQuit", null, false);
			}
		}

		/// <summary>Host only: runs one frame of Time.fixedDeltaTime.</summary>
		public static void Step()
		{
			if (s_pendingLoad != null)
			{
				++s_nLoadFrames;
				// Progress climbs 0.09 a frame, 0.45 after five frames, and stays at most 0.9
				// until the tenth frame builds the scene and sets it to 1, unlike Unity, where
				// progress follows the real loading work rather than a fixed frame count.
				s_pendingLoad.m_fProgress = Math.Min(0.9f, 0.9f * s_nLoadFrames / LOAD_FRAMES);
				if (s_nLoadFrames >= LOAD_FRAMES)
				{
					AsyncOperation op = s_pendingLoad;
					s_pendingLoad = null;
					DoLoad(s_strPendingScene);
					op.m_fProgress = 1f;
				}
			}

			foreach (MonoBehaviour mb in Behaviours(true))
			{
				if (!mb.m_isStarted && mb.m_isAwoken)
				{
					mb.m_isStarted = true;
					Call(mb, "Start", null, false);
				}
			}
			// One list for the frame: each message checks again that its receiver is still live.
			List<MonoBehaviour> behaviours = Behaviours(false);
			// FixedUpdate and the physics step run exactly once per frame here, since each frame
			// is one fixed step, unlike Unity, which may run them zero or several times per
			// rendered frame.
			Send(behaviours, "FixedUpdate");
			Physics.Simulate(Time.fixedDeltaTime);
			Send(behaviours, "Update");
			RunInvokes();
			RunRoutines(false);
			foreach (GameObject obj in Objects())
			{
				if (obj.activeInHierarchy)
				{
					foreach (Component c in obj.m_components.ToArray())
					{
						Animation ani = c as Animation;
						if (ani != null && ani.enabled)
						{
							ani.Advance(Time.deltaTime);
						}
						AudioSource src = c as AudioSource;
						if (src != null)
						{
							src.Advance(Time.deltaTime);
						}
					}
				}
			}
			Send(behaviours, "LateUpdate");
			// OnGUI is called once per frame, unlike Unity, which calls it at least twice a frame,
			// for layout and repaint, and again for each input event.
			Send(behaviours, "OnGUI");
			RunRoutines(true);
			RunDestroys();
			Time.Advance();
			Input.EndFrame();
		}

		internal static List<GameObject> Objects() { return new List<GameObject>(s_objects); }

		/// <summary>Host only: every object, each root followed by its children, depth first.</summary>
		public static List<GameObject> Hierarchy()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject obj in s_objects)
			{
				if (obj.transform.m_parent == null)
				{
					Collect(obj.transform, false, list);
				}
			}
			return list;
		}

		private static List<MonoBehaviour> Behaviours(bool isEnabledOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject obj in s_objects)
			{
				if (!obj.activeInHierarchy && isEnabledOnly)
				{
					continue;
				}
				foreach (Component c in obj.m_components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_isDestroyed && (!isEnabledOnly || mb.enabled))
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		private static void Send(List<MonoBehaviour> behaviours, string strMessage)
		{
			foreach (MonoBehaviour mb in behaviours)
			{
				if (!mb.m_isDestroyed && mb.m_isStarted && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					Call(mb, strMessage, null, false);
				}
			}
		}

		internal static void Register(GameObject obj)
		{
			obj.m_nScene = s_nScene;
			s_objects.Add(obj);
			if (s_isBuilding)
			{
				s_building.Add(obj);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			// Outside a scene build a component wakes when it is added, as in Unity.
			if (!s_isBuilding && c is Behaviour && c.gameObject.activeInHierarchy)
			{
				Wake((Behaviour)c);
			}
		}

		private static void Wake(Behaviour b)
		{
			if (b.m_isAwoken || b.m_isDestroyed)
			{
				return;
			}
			b.m_isAwoken = true;
			Call(b, "Awake", null, false);
			if (b.enabled && !b.m_isDestroyed)
			{
				Call(b, "OnEnable", null, false);
			}
		}

		internal static List<GameObject> ActiveSubtree(GameObject obj, bool isActiveOnly)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(obj.transform, isActiveOnly, list);
			return list;
		}

		private static void Collect(Transform t, bool isActiveOnly, List<GameObject> list)
		{
			if (isActiveOnly && !t.gameObject.activeInHierarchy)
			{
				return;
			}
			list.Add(t.gameObject);
			foreach (Transform child in t.m_children)
			{
				Collect(child, isActiveOnly, list);
			}
		}

		internal static void ActiveChanged(List<GameObject> before, List<GameObject> after)
		{
			foreach (GameObject obj in before)
			{
				if (!after.Contains(obj))
				{
					foreach (Component c in obj.m_components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.m_isAwoken)
						{
							// Deactivating an object stops its coroutines.
							mb.StopAllCoroutines();
							if (mb.enabled)
							{
								Call(mb, "OnDisable", null, false);
							}
						}
					}
				}
			}
			if (s_isBuilding)
			{
				return;
			}
			foreach (GameObject obj in after)
			{
				if (!before.Contains(obj))
				{
					foreach (Component c in obj.m_components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b == null)
						{
							continue;
						}
						if (!b.m_isAwoken)
						{
							Wake(b);
						}
						else if (b.enabled)
						{
							Call(b, "OnEnable", null, false);
						}
					}
				}
			}
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject obj = target as GameObject;
			if (obj == null && target is Component)
			{
				obj = ((Component)target).gameObject;
			}
			if (obj != null)
			{
				while (obj.transform.m_parent != null)
				{
					obj = obj.transform.m_parent.gameObject;
				}
				obj.m_isKept = true;
			}
		}

		internal static AsyncOperation LoadLevelAsync(string strName)
		{
			s_pendingLoad = new AsyncOperation();
			s_strPendingScene = strName;
			s_nLoadFrames = 0;
			return s_pendingLoad;
		}

		private static void DoLoad(string strName)
		{
			Action builder;
			if (!s_scenes.TryGetValue(strName, out builder))
			{
				Debug.LogError("Level '" + strName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject obj in Objects())
			{
				if (obj.transform.m_parent == null && !obj.m_isKept)
				{
					DestroyNow(obj);
				}
			}
			++s_nScene;
			loadedLevelName = strName;
			s_isBuilding = true;
			s_building.Clear();
			try
			{
				builder();
			}
			finally
			{
				s_isBuilding = false;
			}
			// The scene's objects wake once it has finished loading.
			foreach (GameObject obj in new List<GameObject>(s_building))
			{
				if (obj.activeInHierarchy)
				{
					foreach (Component c in obj.m_components.ToArray())
					{
						if (c is Behaviour)
						{
							Wake((Behaviour)c);
						}
					}
				}
			}
			s_building.Clear();
		}

		internal static void DestroyLater(Object obj, float fDelay)
		{
			if (!ReferenceEquals(obj, null))
			{
				s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + fDelay));
			}
		}

		private static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in s_destroys.ToArray())
			{
				if (pair.Value <= Time.time + 1E-05f)
				{
					s_destroys.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
		}

		private static void DestroyNow(Object target)
		{
			if (target.m_isDestroyed)
			{
				return;
			}
			GameObject obj = target as GameObject;
			if (obj == null)
			{
				Component c = (Component)target;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_isAwoken)
				{
					mb.StopAllCoroutines();
					if (mb.enabled && c.gameObject.activeInHierarchy)
					{
						Call(mb, "OnDisable", null, false);
					}
					Call(mb, "OnDestroy", null, false);
				}
				c.m_isDestroyed = true;
				c.gameObject.m_components.Remove(c);
				return;
			}
			foreach (GameObject child in ActiveSubtree(obj, false))
			{
				foreach (Component c in child.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_isAwoken)
					{
						mb.StopAllCoroutines();
						if (mb.enabled && child.activeInHierarchy)
						{
							Call(mb, "OnDisable", null, false);
						}
						Call(mb, "OnDestroy", null, false);
					}
					c.m_isDestroyed = true;
				}
				child.m_isDestroyed = true;
				s_objects.Remove(child);
			}
			obj.transform.parent = null;
		}

		// Finds a message method, private ones included, up the class chain. With a value, a
		// one-parameter method that takes it is preferred, else one without parameters.
		internal static MethodInfo FindMethod(Type type, string strName, object value, bool isValueless)
		{
			string strKey = type.FullName + ":" + strName + ":" + (isValueless ? "-" : (value == null ? "null" : value.GetType().FullName));
			MethodInfo found;
			if (s_methods.TryGetValue(strKey, out found))
			{
				return found;
			}
			MethodInfo noArgs = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != strName || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] pars = m.GetParameters();
					if (pars.Length == 0 && noArgs == null)
					{
						noArgs = m;
					}
					else if (pars.Length == 1 && !isValueless && found == null)
					{
						Type p = pars[0].ParameterType;
						if (value == null ? !p.IsValueType : p.IsInstanceOfType(value))
						{
							found = m;
						}
					}
				}
			}
			found = found ?? noArgs;
			s_methods[strKey] = found;
			return found;
		}

		internal static bool Call(Component c, string strName, object value, bool isWithValue)
		{
			MethodInfo m = FindMethod(c.GetType(), strName, value, !isWithValue);
			if (m == null)
			{
				return false;
			}
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is IEnumerator && c is MonoBehaviour)
				{
					StartRoutine((MonoBehaviour)c, (IEnumerator)result, strName);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string strName, float fDelay)
		{
			s_invokes.Add(new Invocation { m_owner = owner, m_strName = strName, m_fTime = Time.time + fDelay });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string strName)
		{
			s_invokes.RemoveAll(i => i.m_owner == owner && (strName == null || i.m_strName == strName));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string strName)
		{
			return s_invokes.Exists(i => i.m_owner == owner && i.m_strName == strName);
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (i.m_fTime <= Time.time + 1E-05f)
				{
					s_invokes.Remove(i);
					if (!i.m_owner.m_isDestroyed)
					{
						if (!Call(i.m_owner, i.m_strName, null, false))
						{
							Debug.LogError("Trying to Invoke method: " + i.m_owner.GetType().Name + "." + i.m_strName + " couldn't be called.");
						}
					}
				}
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string strName)
		{
			Routine r = new Routine { m_owner = owner, m_strName = strName, m_nFrame = Time.frameCount };
			r.m_handle = new Coroutine(r);
			r.m_stack.Push(routine);
			owner.m_routines.Add(r);
			s_routines.Add(r);
			// Runs at once up to its first yield, as in Unity.
			Resume(r);
			return r.m_handle;
		}

		private static void Resume(Routine r)
		{
			while (!r.m_isDone)
			{
				IEnumerator top = r.m_stack.Peek();
				bool isMore;
				try
				{
					isMore = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogError(e.ToString());
					isMore = false;
					r.m_stack.Clear();
				}
				if (!isMore)
				{
					if (r.m_stack.Count > 0)
					{
						r.m_stack.Pop();
					}
					if (r.m_stack.Count == 0)
					{
						r.m_isDone = true;
					}
					continue;
				}
				object wait = top.Current;
				if (wait is IEnumerator)
				{
					r.m_stack.Push((IEnumerator)wait);
					continue;
				}
				r.m_wait = wait;
				r.m_nFrame = Time.frameCount;
				WaitForSeconds seconds = wait as WaitForSeconds;
				if (seconds != null)
				{
					r.m_fResumeAt = Time.time + seconds.m_fSeconds;
				}
				return;
			}
		}

		private static void RunRoutines(bool isEndOfFrame)
		{
			foreach (Routine r in s_routines.ToArray())
			{
				if (r.m_isDone || r.m_owner.m_isDestroyed)
				{
					s_routines.Remove(r);
					r.m_owner.m_routines.Remove(r);
					r.m_isDone = true;
					continue;
				}
				bool isReady;
				if (r.m_wait is WaitForEndOfFrame)
				{
					isReady = isEndOfFrame;
				}
				else if (isEndOfFrame)
				{
					isReady = false;
				}
				else if (r.m_wait is WaitForSeconds)
				{
					isReady = r.m_fResumeAt <= Time.time + 1E-05f;
				}
				else if (r.m_wait is Coroutine)
				{
					isReady = ((Coroutine)r.m_wait).m_routine.m_isDone;
				}
				else if (r.m_wait is AsyncOperation)
				{
					isReady = ((AsyncOperation)r.m_wait).isDone;
				}
				else
				{
					isReady = r.m_nFrame < Time.frameCount;
				}
				if (isReady)
				{
					Resume(r);
				}
			}
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.Routine m_routine;
		internal Coroutine(Engine.Routine r) { m_routine = r; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;
		public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal float m_fProgress;
		public float progress { get { return m_fProgress; } }
		public bool isDone { get { return m_fProgress >= 1f; } }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		/// <summary>
		/// Assigning fixedDeltaTime is ignored and it always reads 0.02, unlike Unity, where the
		/// assigned step takes effect.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } set { } }
		/// <summary>
		/// deltaTime is the same fixed 0.02 in every frame, unlike Unity, where it is the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime; } }

		internal static void Advance()
		{
			++frameCount;
			// Time comes from the frame count, not a clock: after 50 frames Time.time is 1.0
			// however long the frames really took, unlike Unity, whose time follows real time and
			// its time scale.
			time = frameCount * fixedDeltaTime;
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0f;
		}
	}
}

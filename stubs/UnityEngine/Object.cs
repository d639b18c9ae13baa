// Stand-in for the Unity 4 engine (UnityEngine): the object model. Objects, game objects with
// their components and transform hierarchy, and behaviours with their messages, Invoke and
// coroutines. Frames are run by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private string m_strName = string.Empty;
		internal bool m_isDestroyed;

		public virtual string name
		{
			get { return m_strName; }
			set { m_strName = value ?? string.Empty; }
		}

		// "name (Type)", as Unity prints it; UIMain reads the button number from it.
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		private static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_isDestroyed; }

		// A destroyed object compares equal to null and is false, as in Unity.
		public static implicit operator bool(Object o) { return IsAlive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if (!IsAlive(a) || !IsAlive(b))
			{
				return !IsAlive(a) && !IsAlive(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.DestroyLater(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_isActiveSelf = true;
		internal bool m_isKept;
		internal int m_nScene;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_components.Add(new Transform(this));
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_isActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_isDestroyed)
				{
					return false;
				}
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					if (!t.gameObject.m_isActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_isActiveSelf == value)
			{
				return;
			}
			List<GameObject> before = Engine.ActiveSubtree(this, true);
			m_isActiveSelf = value;
			Engine.ActiveChanged(before, Engine.ActiveSubtree(this, true));
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject obj in Engine.Objects())
			{
				// In this stub a name containing slashes is compared whole against each object's
				// name, unlike Unity, which treats such a name as a path through the hierarchy.
				if (obj.name == name && obj.activeInHierarchy)
				{
					return obj;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_isDestroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_isDestroyed && c is T)
				{
					list.Add(c as T);
				}
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		// Depth first, in hierarchy order, as Unity returns them.
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			foreach (GameObject obj in Engine.ActiveSubtree(this, !includeInactive))
			{
				list.AddRange(obj.GetComponents<T>());
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool isReceived = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_components.ToArray())
				{
					if (c is MonoBehaviour && !c.m_isDestroyed)
					{
						isReceived |= Engine.Call(c, methodName, value, true);
					}
				}
			}
			if (!isReceived && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		/// <summary>
		/// In this stub the tag is read-only, unlike Unity, where a component's tag can also be set
		/// and then writes through to its game object.
		/// </summary>
		public string tag { get { return m_gameObject.tag; } }

		public T GetComponent<T>() where T : class { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : class { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_gameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
		public Camera camera { get { return m_gameObject.camera; } }
	}

	public class Behaviour : Component
	{
		private bool m_isEnabled = true;
		internal bool m_isAwoken;
		internal bool m_isStarted;

		public bool enabled
		{
			get { return m_isEnabled; }
			set
			{
				if (m_isEnabled == value)
				{
					return;
				}
				m_isEnabled = value;
				if (m_isAwoken && m_gameObject.activeInHierarchy)
				{
					Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Engine.Routine> m_routines = new List<Engine.Routine>();

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke() { Engine.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = Engine.FindMethod(GetType(), methodName, value, false);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			return Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, args), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Engine.Routine r in m_routines)
			{
				if (r.m_strName == methodName)
				{
					r.m_isDone = true;
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Engine.Routine r in m_routines)
			{
				r.m_isDone = true;
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		private Vector3 m_v3LocalPosition = Vector3.zero;
		private Quaternion m_qLocalRotation = Quaternion.identity;
		private Vector3 m_v3LocalScale = Vector3.one;

		internal Transform(GameObject obj) { m_gameObject = obj; }

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (m_parent != null)
				{
					m_parent.m_children.Remove(this);
				}
				// In this stub the local position, rotation and scale stay as they are, so the
				// world position can jump, unlike Unity, where assigning parent keeps the world
				// position, rotation and scale.
				m_parent = value;
				if (value != null)
				{
					value.m_children.Add(this);
				}
			}
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		public Transform Find(string name)
		{
			foreach (Transform child in m_children)
			{
				// In this stub only direct children are matched, by exact name, unlike Unity,
				// where a name with slashes is followed down the hierarchy as a path.
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		public Vector3 localPosition { get { return m_v3LocalPosition; } set { m_v3LocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
		public Vector3 localScale { get { return m_v3LocalScale; } set { m_v3LocalScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_v3LocalPosition : m_parent.TransformPoint(m_v3LocalPosition); }
			set { m_v3LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_qLocalRotation : m_parent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_v3LocalScale : Vector3.Scale(m_parent.lossyScale, m_v3LocalScale); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 v = m_qLocalRotation * Vector3.Scale(m_v3LocalScale, point) + m_v3LocalPosition;
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = m_parent == null ? point : m_parent.InverseTransformPoint(point);
			v = Quaternion.Inverse(m_qLocalRotation) * (v - m_v3LocalPosition);
			return new Vector3(Div(v.x, m_v3LocalScale.x), Div(v.y, m_v3LocalScale.y), Div(v.z, m_v3LocalScale.z));
		}

		private static float Div(float a, float b) { return Math.Abs(b) < 1E-10f ? 0f : a / b; }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 v3Dir = worldPosition - position;
			if (v3Dir.sqrMagnitude > 1E-10f)
			{
				rotation = Quaternion.LookRotation(v3Dir, worldUp);
			}
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
	}
}

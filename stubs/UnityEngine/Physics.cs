// Stand-in for the Unity 4 engine (UnityEngine): plain physics. Rigidbodies integrate gravity,
// forces and drag each fixed step; sphere and box colliders are axis-aligned; a trigger entered
// sends OnTriggerEnter to both objects; a solid collider without a rigidbody stops a moving body
// and bounces it by its PhysicMaterial's bounciness.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's rigid bodies and colliders in one pass per step. Each body with a live
	/// collider is integrated first. Its collider's axis-aligned box is then tested against the
	/// other live colliders, which sends OnTriggerEnter on a trigger pair's first touch or pushes
	/// the body out of a solid that has no rigidbody.
	/// </summary>
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
		Impulse = 1,
		VelocityChange = 2,
	}

	public class PhysicMaterial : Object
	{
		public float bounciness;

		public PhysicMaterial() { }
		public PhysicMaterial(string name) { this.name = name; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		private bool m_isSleeping;
		private Vector3 m_v3Force;
		private Vector3 m_v3Torque;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			m_isSleeping = false;
			switch (mode)
			{
				case ForceMode.Force: m_v3Force += force; break;
				case ForceMode.Acceleration: m_v3Force += force * mass; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.VelocityChange: velocity += force; break;
			}
		}

		public void AddTorque(Vector3 torque) { m_isSleeping = false; m_v3Torque += torque; }
		public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }

		public void Sleep()
		{
			m_isSleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp() { m_isSleeping = false; }

		internal void Integrate(float dt)
		{
			if (isKinematic || m_isSleeping)
			{
				m_v3Force = Vector3.zero;
				m_v3Torque = Vector3.zero;
				return;
			}
			Vector3 v3Accel = m_v3Force / mass;
			if (useGravity)
			{
				v3Accel += Physics.gravity;
			}
			velocity += v3Accel * dt;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity += m_v3Torque / mass * dt;
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			m_v3Force = Vector3.zero;
			m_v3Torque = Vector3.zero;
			transform.position = transform.position + velocity * dt;
			float fAngle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if (fAngle > 1E-04f)
			{
				transform.rotation = Quaternion.AngleAxis(fAngle, angularVelocity) * transform.rotation;
			}
		}
	}

	public class Collider : Component
	{
		private bool m_isEnabled = true;
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		public bool enabled { get { return m_isEnabled; } set { m_isEnabled = value; } }
		public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Rigidbody attachedRigidbody { get { return gameObject.rigidbody; } }

		internal bool IsLive { get { return m_isEnabled && !m_isDestroyed && gameObject.activeInHierarchy; } }

		// The world box the collider covers, axis-aligned.
		internal virtual void GetBounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
	}

	/// <summary>
	/// Overlap and raycast tests use the box around this sphere, so its corners count as contact,
	/// unlike Unity's round sphere collider.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			float r = WorldRadius;
			Vector3 c = WorldCenter;
			min = c - new Vector3(r, r, r);
			max = c + new Vector3(r, r, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box keeps to the world axes whatever its rotation, unlike Unity's box collider,
		/// which turns with its object.
		/// </summary>
		internal override void GetBounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			Vector3 c = transform.TransformPoint(center);
			min = c - half;
			max = c + half;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { s_touching.Clear(); }

		private static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject obj in Engine.Objects())
			{
				if (obj.activeInHierarchy)
				{
					foreach (Collider c in obj.GetComponents<Collider>())
					{
						if (c.enabled)
						{
							list.Add(c);
						}
					}
				}
			}
			return list;
		}

		internal static void Simulate(float dt)
		{
			List<Collider> colliders = LiveColliders();
			HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider own in colliders)
			{
				Rigidbody body = own.attachedRigidbody;
				if (body == null || !own.IsLive)
				{
					continue;
				}
				body.Integrate(dt);
				foreach (Collider other in colliders)
				{
					if (other == own || other.attachedRigidbody == body || !other.IsLive || !own.IsLive)
					{
						continue;
					}
					if (!Overlaps(own, other))
					{
						continue;
					}
					if (own.isTrigger || other.isTrigger)
					{
						KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own, other);
						touching.Add(pair);
						if (!s_touching.Contains(pair))
						{
							other.gameObject.SendMessage("OnTriggerEnter", own, SendMessageOptions.DontRequireReceiver);
							own.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
						}
					}
					else if (other.attachedRigidbody == null && !body.isKinematic)
					{
						Bounce(body, own, other);
					}
				}
			}
			// Pairs that stop touching get no OnTriggerExit here, unlike Unity.
			s_touching.Clear();
			s_touching.UnionWith(touching);
		}

		private static bool Overlaps(Collider a, Collider b)
		{
			Vector3 aMin, aMax, bMin, bMax;
			a.GetBounds(out aMin, out aMax);
			b.GetBounds(out bMin, out bMax);
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		// Pushes the body out along the axis of least overlap and reflects its speed on that axis.
		private static void Bounce(Rigidbody body, Collider own, Collider solid)
		{
			Vector3 aMin, aMax, bMin, bMax;
			own.GetBounds(out aMin, out aMax);
			solid.GetBounds(out bMin, out bMax);
			int nAxis = 0;
			float fPush = 0f;
			float fBest = float.MaxValue;
			for (int i = 0; i < 3; ++i)
			{
				float fUp = bMax[i] - aMin[i];
				float fDown = aMax[i] - bMin[i];
				float fDepth = Math.Min(fUp, fDown);
				if (fDepth < fBest)
				{
					fBest = fDepth;
					nAxis = i;
					fPush = fUp < fDown ? fUp : -fDown;
				}
			}
			Vector3 v3Push = Vector3.zero;
			v3Push[nAxis] = fPush;
			body.transform.position = body.transform.position + v3Push;
			Vector3 v = body.velocity;
			if (v[nAxis] * fPush < 0f)
			{
				float fBounce = (Bounciness(own) + Bounciness(solid)) * 0.5f;
				v[nAxis] = -v[nAxis] * fBounce;
				if (Math.Abs(v[nAxis]) < 2f)
				{
					v[nAxis] = 0f;
				}
				body.velocity = v;
			}
		}

		private static float Bounciness(Collider c) { return c.sharedMaterial != null ? c.sharedMaterial.bounciness : 0f; }

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				Vector3 min, max;
				c.GetBounds(out min, out max);
				// A ray that starts inside a collider hits it at distance 0 here, while Unity does
				// not report that collider.
				float fNear = 0f;
				float fFar = distance;
				bool isHit = true;
				for (int i = 0; i < 3 && isHit; ++i)
				{
					if (Math.Abs(dir[i]) < 1E-08f)
					{
						isHit = origin[i] >= min[i] && origin[i] <= max[i];
						continue;
					}
					float t1 = (min[i] - origin[i]) / dir[i];
					float t2 = (max[i] - origin[i]) / dir[i];
					fNear = Math.Max(fNear, Math.Min(t1, t2));
					fFar = Math.Min(fFar, Math.Max(t1, t2));
					isHit = fNear <= fFar;
				}
				if (isHit)
				{
					hits.Add(new RaycastHit { collider = c, distance = fNear, point = origin + dir * fNear });
				}
			}
			return hits.ToArray();
		}
	}
}

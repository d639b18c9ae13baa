// Stand-in for the Unity 4 engine (UnityEngine): animation and audio. An Animation holds named
// states with a length; playing ones advance with time by their speed and wrap mode. An
// AudioSource plays its clip for the clip's length, or loops it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public class AnimationState
	{
		public string name;
		public float length;
		public float speed = 1f;
		public float time;
		public float weight;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Once;
		public AnimationClip clip;
	}

	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> m_states = new List<AnimationState>();
		public WrapMode wrapMode = WrapMode.Once;

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.Add(new AnimationState { name = newName, length = clip.length, clip = clip, wrapMode = wrapMode });
		}

		public AnimationState this[string name]
		{
			get { return m_states.Find(s => s.name == name); }
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states).GetEnumerator(); }

		public bool isPlaying { get { return m_states.Exists(s => s.enabled); } }

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				return false;
			}
			// Play stops every other state here, unlike Unity, which by default stops only the
			// states on the same layer.
			foreach (AnimationState s in m_states)
			{
				if (s != state)
				{
					s.enabled = false;
				}
			}
			if (!state.enabled)
			{
				state.time = 0f;
			}
			state.enabled = true;
			state.weight = 1f;
			return true;
		}

		/// <summary>
		/// CrossFade starts the state at once with no blending and ignores fadeLength, unlike
		/// Unity, which fades the weights over time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState s in m_states)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in m_states)
			{
				if (!s.enabled)
				{
					continue;
				}
				s.time += dt * s.speed;
				if (s.length <= 0f)
				{
					continue;
				}
				if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
				{
					// PingPong wraps like Loop and restarts at 0, unlike Unity, where PingPong
					// plays the clip back and forth.
					s.time = Mathf.Repeat(s.time, s.length);
				}
				else if (s.wrapMode != WrapMode.ClampForever && s.time >= s.length)
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		private bool m_isPlaying;
		private float m_fTime;

		public bool isPlaying { get { return m_isPlaying; } }
		public float time { get { return m_fTime; } }

		public void Play()
		{
			m_isPlaying = clip != null;
			m_fTime = 0f;
		}

		public void Stop()
		{
			m_isPlaying = false;
			m_fTime = 0f;
		}

		public void Pause() { m_isPlaying = false; }

		internal void Advance(float dt)
		{
			if (!m_isPlaying)
			{
				return;
			}
			m_fTime += dt;
			if (m_fTime >= clip.length)
			{
				if (loop && clip.length > 0f)
				{
					m_fTime = Mathf.Repeat(m_fTime, clip.length);
				}
				else
				{
					m_isPlaying = false;
				}
			}
		}
	}
}

// Stand-in for the Unity engine's Animator, AnimationCurve and ParticleSystem: an animator keeps its parameters and the state played (its time advancing with the frames)
// and plays the states of its controller as the host registers them (no controller or clip file ships), a curve interpolates its keys, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public int fullPathHash { get; internal set; }

		internal int shortNameHash;

		public float normalizedTime { get; internal set; }

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == fullPathHash || hash == shortNameHash;
		}
	}

	public sealed class AnimationClip : Object
	{
		internal AnimationClip(string name)
		{
			this.name = name;
		}
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	/// <summary>A method of the behaviours on the animator's object, sent at a time of its clip (in seconds).</summary>
	public sealed class AnimationEvent
	{
		public float time { get; set; }

		public string functionName { get; set; }
	}

	/// <summary>A state of an animator's controller with its clip, as the host registers it (not Unity's API): the clip's
	/// length in seconds, its events, the state the controller goes on to at the clip's end (none: the last frame holds),
	/// and the states it goes to at once when a bool or trigger parameter is set (the trigger is used up).</summary>
	public sealed class AnimatorState
	{
		public string name;

		public float length = 1f;

		public List<AnimationEvent> events = new List<AnimationEvent>();

		public string next;

		public Dictionary<string, string> when = new Dictionary<string, string>();
	}

	public class Animator : Behaviour
	{
		static readonly object s_Trigger = new object();
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		AnimatorStateInfo m_State;
		bool m_Stopped;
		AnimatorState[] m_States = new AnimatorState[0];
		AnimatorState m_Playing;
		int m_NextEvent;

		/// <summary>The states of the animator's controller as the host registers them (not Unity's API), the first being the
		/// default state, entered whenever the animator starts running. With none, no clip plays and no event is sent.</summary>
		public AnimatorState[] states
		{
			get { return m_States; }
			set
			{
				m_States = value;
				if (isActiveAndEnabled)
				{
					Rewind();
				}
			}
		}

		/// <summary>Unity's hash of a state or parameter name (CRC-32 of its UTF-8 bytes).</summary>
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int i = 0; i < 8; i++)
				{
					crc = (crc & 1) != 0 ? crc >> 1 ^ 0xEDB88320 : crc >> 1;
				}
			}
			return (int)~crc;
		}

		public void SetInteger(string name, int value)
		{
			m_Parameters[name] = value;
		}

		public int GetInteger(string name)
		{
			object value;
			return m_Parameters.TryGetValue(name, out value) && value is int ? (int)value : 0;
		}

		public void SetBool(string name, bool value)
		{
			m_Parameters[name] = value;
		}

		/// <summary>The trigger stays set until a transition of the controller uses it.</summary>
		public void SetTrigger(string name)
		{
			m_Parameters[name] = s_Trigger;
		}

		/// <summary>Plays the state ("Layer.State" or "State" of the base layer); with no time given, a state already playing goes on.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			string fullName = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
			Enter(shortName, StringToHash(fullName), StringToHash(shortName), normalizedTime);
		}

		/// <summary>Plays the state of the hash; hash 0 stands for the state playing, as in Unity.</summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			AnimatorState state = stateNameHash == 0 ? m_Playing : Array.Find(m_States, s => StringToHash(s.name) == stateNameHash || StringToHash("Base Layer." + s.name) == stateNameHash);
			if (state != null)
			{
				Play(state.name, layer, normalizedTime);
			}
			else
			{
				Enter(null, stateNameHash == 0 ? m_State.fullPathHash : stateNameHash, stateNameHash == 0 ? m_State.shortNameHash : stateNameHash, normalizedTime);
			}
		}

		/// <summary>Holds the state where it is until the next Play.</summary>
		public void Stop()
		{
			m_Stopped = true;
		}

		void Enter(string name, int fullPathHash, int shortNameHash, float normalizedTime)
		{
			m_Stopped = false;
			bool same = m_State.fullPathHash == fullPathHash;
			m_State.m_Name = name ?? (same ? m_State.m_Name : null);
			m_State.fullPathHash = fullPathHash;
			m_State.shortNameHash = shortNameHash;
			if (!float.IsNegativeInfinity(normalizedTime))
			{
				m_State.normalizedTime = normalizedTime;
			}
			else if (!same)
			{
				m_State.normalizedTime = 0f;
			}
			m_Playing = Array.Find(m_States, s => StringToHash("Base Layer." + s.name) == fullPathHash);
			if (!same || !float.IsNegativeInfinity(normalizedTime))
			{
				m_NextEvent = m_Playing == null ? 0 : m_Playing.events.Count(e => e.time < m_State.normalizedTime * m_Playing.length);
			}
		}

		/// <summary>Run by the engine when the animator starts running (enabled on an active object): as in Unity, it starts
		/// over in its default state.</summary>
		internal void Rewind()
		{
			m_State = new AnimatorStateInfo();
			m_Playing = null;
			m_Stopped = false;
			if (m_States.Length > 0)
			{
				Play(m_States[0].name, 0, 0f);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return m_State;
		}

		/// <summary>The state that a transition at the clip's end goes to, once the clip has ended (the transition takes a frame).</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo next = new AnimatorStateInfo();
			if (m_Playing != null && m_Playing.next != null && m_State.normalizedTime >= 1f)
			{
				next.m_Name = m_Playing.next;
				next.fullPathHash = StringToHash("Base Layer." + m_Playing.next);
				next.shortNameHash = StringToHash(m_Playing.next);
			}
			return next;
		}

		/// <summary>The state played stands for its own clip.</summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (m_State.m_Name == null)
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo { clip = new AnimationClip(m_State.m_Name) } };
		}

		/// <summary>Run by the frame loop after Update while the animator is active and enabled: a registered state goes on to
		/// the state of a set parameter, or at the frame after its clip's end to its next state; else its time advances
		/// (a state not registered lasts one second), sending the clip's events that it passes.</summary>
		internal void Advance(float deltaTime)
		{
			if (m_Stopped)
			{
				return;
			}
			AnimatorState state = m_Playing;
			if (state == null)
			{
				m_State.normalizedTime += deltaTime;
				return;
			}
			foreach (KeyValuePair<string, string> transition in state.when)
			{
				object value;
				if (m_Parameters.TryGetValue(transition.Key, out value) && (value == s_Trigger || value is bool set && set))
				{
					if (value == s_Trigger)
					{
						m_Parameters.Remove(transition.Key);
					}
					Play(transition.Value, 0, 0f);
					return;
				}
			}
			if (state.next != null && m_State.normalizedTime >= 1f)
			{
				Play(state.next, 0, 0f);
				return;
			}
			m_State.normalizedTime += deltaTime / state.length;
			// An event may play another state or stop the animator: the events of this play end there.
			while (m_Playing == state && !m_Stopped && isActiveAndEnabled && m_NextEvent < state.events.Count && state.events[m_NextEvent].time <= m_State.normalizedTime * state.length)
			{
				gameObject.SendMessage(state.events[m_NextEvent++].functionName);
			}
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public struct Keyframe
	{
		[SerializeField] internal float m_Time;
		[SerializeField] internal float m_Value;
		[SerializeField] internal float m_InTangent;
		[SerializeField] internal float m_OutTangent;
	}

	/// <summary>Its keys come with the settings asset that holds it (serialized field m_Curve, sorted by time).</summary>
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Curve;

		public int length
		{
			get { return m_Curve == null ? 0 : m_Curve.Length; }
		}

		/// <summary>Cubic Hermite interpolation between the keys with their tangents; held at the ends.</summary>
		public float Evaluate(float time)
		{
			if (length == 0)
			{
				return 0f;
			}
			Keyframe first = m_Curve[0], last = m_Curve[m_Curve.Length - 1];
			if (time <= first.m_Time)
			{
				return first.m_Value;
			}
			if (time >= last.m_Time)
			{
				return last.m_Value;
			}
			int i = 1;
			while (m_Curve[i].m_Time < time)
			{
				i++;
			}
			Keyframe k0 = m_Curve[i - 1], k1 = m_Curve[i];
			float dt = k1.m_Time - k0.m_Time;
			if (float.IsInfinity(k0.m_OutTangent) || float.IsInfinity(k1.m_InTangent) || dt <= 0f)
			{
				return k0.m_Value;
			}
			float s = (time - k0.m_Time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.m_Value + (s3 - 2f * s2 + s) * dt * k0.m_OutTangent
				+ (-2f * s3 + 3f * s2) * k1.m_Value + (s3 - s2) * dt * k1.m_InTangent;
		}
	}

	public sealed class ParticleSystem : Component
	{
		float m_EmissionRate = 10f;

		public float startSpeed { get; set; } = 5f;

		public float startSize { get; set; } = 1f;

		/// <summary>Set by Play, cleared by Stop: nothing is simulated, so a system plays until stopped.</summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>As in Unity, the module writes through to its particle system.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system)
			{
				m_System = system;
			}

			public MinMaxCurve rate
			{
				get { return new MinMaxCurve(m_System.m_EmissionRate); }
				set { m_System.m_EmissionRate = value.constant; }
			}
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public float constant { get; set; }
		}
	}
}

// Stand-in for the Unity engine's Animator, AnimationCurve and ParticleSystem: an animator keeps its parameters and the state played (its time advancing with the frames), a curve interpolates its keys, nothing is drawn.
using System;
using System.Collections.Generic;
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

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
		AnimatorStateInfo m_State;
		bool m_Stopped;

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

		/// <summary>The trigger stays set: no controller consumes it.</summary>
		public void SetTrigger(string name)
		{
			m_Parameters[name] = true;
		}

		/// <summary>Plays the state ("Layer.State" or "State" of the base layer); with no time given, a state already playing goes on.</summary>
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			string shortName = stateName.Substring(stateName.LastIndexOf('.') + 1);
			string fullName = stateName.Contains(".") ? stateName : "Base Layer." + stateName;
			Enter(shortName, StringToHash(fullName), StringToHash(shortName), normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Enter(null, stateNameHash, stateNameHash, normalizedTime);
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
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return m_State;
		}

		/// <summary>No transitions run, so there is never a next state.</summary>
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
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

		/// <summary>Run by the frame loop after Update while the animator is active and enabled; no clips ship, so a state lasts one second.</summary>
		internal void Advance(float deltaTime)
		{
			if (!m_Stopped)
			{
				m_State.normalizedTime += deltaTime;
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

// Stand-in for the Unity engine's coroutines and the yield instructions the game uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		internal bool m_Finished;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		object m_Waiting;
		int m_YieldFrame;
		float m_YieldTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Root = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal bool WaitsOn(Coroutine other)
		{
			return ReferenceEquals(m_Waiting, other);
		}

		/// <summary>Tells whether what the coroutine waits on is over.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (m_Waiting is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || Time.frameCount <= m_YieldFrame)
			{
				return false;
			}
			if (m_Waiting is WaitForSeconds w)
			{
				return Time.time >= m_YieldTime + w.m_Seconds;
			}
			if (m_Waiting is Coroutine c)
			{
				return c.m_Finished;
			}
			if (m_Waiting is AsyncOperation op)
			{
				return op.isDone;
			}
			if (m_Waiting is IEnumerator e)
			{
				return !e.MoveNext();
			}
			return true;
		}

		/// <summary>Runs the coroutine to its next yield; a yielded enumerator runs nested, an exception is logged and ends it.</summary>
		internal void Advance()
		{
			while (!m_Finished && m_Stack.Count > 0)
			{
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_Finished = true;
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction))
				{
					m_Stack.Push(nested);
					continue;
				}
				if (current is Coroutine done && done.m_Finished)
				{
					// As in Unity, a nested coroutine that has already finished doesn't hold its caller for a frame.
					continue;
				}
				m_Waiting = current;
				m_YieldFrame = Time.frameCount;
				m_YieldTime = Time.time;
				return;
			}
			m_Finished = true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return m_Predicate(); }
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		/// <summary>
		/// The priority is only stored and nothing here reads it, whereas in Unity it sets the
		/// order in which queued asynchronous operations run.
		/// </summary>
		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;
	}
}

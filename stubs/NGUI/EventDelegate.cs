// Stand-in for NGUI's EventDelegate: a callback kept in a list that widgets and tweens run when their event happens.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
	}

	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		if (other == null)
		{
			return false;
		}
		return ReferenceEquals(this, other) || (mCallback != null && mCallback.Equals(other.mCallback));
	}

	public override int GetHashCode()
	{
		return mCallback == null ? 0 : mCallback.GetHashCode();
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		// A copy, so a callback that changes the list does not disturb this run.
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, new EventDelegate(callback));
	}

	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null)
		{
			return null;
		}
		// The same callback is kept once.
		foreach (EventDelegate del in list)
		{
			if (ev.Equals(del))
			{
				return del;
			}
		}
		list.Add(ev);
		return ev;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate ev = new EventDelegate(callback);
		list.Clear();
		list.Add(ev);
		return ev;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null)
		{
			return false;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			if (ev != null && ev.Equals(list[i]))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

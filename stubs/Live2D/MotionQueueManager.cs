// Stand-in for Live2D's live2d.MotionQueueManager: plays motions on a model with the engine's clock (Time.time) and tells when they are finished.
using System.Collections.Generic;
using UnityEngine;

namespace live2d
{
	public class MotionQueueManager
	{
		class Entry
		{
			public AMotion Motion;
			public int No;
			// Milliseconds of Time.time at the motion's first update; -1 until then.
			public long Start = -1;
		}

		readonly List<Entry> entries = new List<Entry>();
		int lastNo;

		// A new motion replaces the ones playing: they stop at once, and its own fade-in blends it in over the values they left.
		public int startMotion(AMotion motion)
		{
			entries.Clear();
			if (motion == null)
			{
				return -1;
			}
			lastNo++;
			entries.Add(new Entry { Motion = motion, No = lastNo });
			return lastNo;
		}

		// Applies the playing motions to the model; a motion whose duration has passed is applied at its end and is finished.
		// A motion of duration 0 is finished after its first update. Tells whether any motion was applied.
		public bool updateParam(ALive2DModel model)
		{
			long now = (long)(Time.time * 1000f);
			bool updated = false;
			foreach (Entry entry in entries.ToArray())
			{
				if (entry.Start < 0)
				{
					entry.Start = now;
				}
				long elapsed = now - entry.Start;
				int duration = entry.Motion.getDurationMSec();
				if (duration >= 0 && elapsed > duration)
				{
					elapsed = duration;
				}
				entry.Motion.updateParamExe(model, elapsed, Weight(entry.Motion, elapsed, duration));
				updated = true;
				if (duration >= 0 && elapsed >= duration)
				{
					entries.Remove(entry);
				}
			}
			return updated;
		}

		// Linear fades: in over the fade-in time from the start, out over the fade-out time before the end.
		static float Weight(AMotion motion, long elapsed, int duration)
		{
			float weight = 1f;
			if (motion.getFadeIn() > 0)
			{
				weight = Mathf.Min(weight, (float)elapsed / motion.getFadeIn());
			}
			if (duration >= 0 && motion.getFadeOut() > 0)
			{
				weight = Mathf.Min(weight, (float)(duration - elapsed) / motion.getFadeOut());
			}
			return Mathf.Clamp01(weight);
		}

		public bool isFinished()
		{
			return entries.Count == 0;
		}

		public bool isFinished(int motionQueueEntNo)
		{
			return entries.TrueForAll(e => e.No != motionQueueEntNo);
		}

		public void stopAllMotions()
		{
			entries.Clear();
		}
	}
}

/*
 * Declares a gauge contract that subclasses implement: an integer maximum and a float current
 * value.
 */
using UnityEngine;

namespace JALLELIX
{
	public abstract class GaugeBase : JallelixBehaviour
	{
		public abstract int MaxValue
		{
			get;
			set;
		}

		public abstract float CurrentValue
		{
			get;
			set;
		}
	}
}

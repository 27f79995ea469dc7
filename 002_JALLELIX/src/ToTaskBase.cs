/*
 * Abstract base for tasks that drive several GameObjects toward one value. It stores the targets,
 * the value, the duration, the easing and whether Run should wait for the duration; ScaleToMulti
 * builds on it.
 */
using UnityEngine;

namespace JALLELIX
{
	public abstract class ToTaskBase<T> : TaskBase
	{
		protected GameObject[] targets;
		protected T param;
		protected float timer;
		protected iTween.EaseType ease;
		protected bool wait;

		public ToTaskBase (ScenarioContext _context, GameObject[] _targets, T _param, float _timer, iTween.EaseType _ease, bool _wait)
			: base (_context)
		{
			targets = _targets;
			param = _param;
			timer = _timer;
			ease = _ease;
			wait = _wait;
		}
	} //ToTaskBase
}

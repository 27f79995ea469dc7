/*
 * Task that hands a motion name to the target Live2DModel's ReserveMotion and ends without waiting
 * for the motion to play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class SetMotionLive2D : TaskBase
	{
		private GameObject target;
		private string motionName;

		public SetMotionLive2D(ScenarioContext _context, GameObject _target, string _motionName)
			: base(_context)
		{
			target = _target;
			motionName = _motionName;
		}

		public override IEnumerator Run()
		{

			var model = target.GetComponent<Live2DModel>();

			model.ReserveMotion(motionName);

			yield return -1;
		}
	}
}

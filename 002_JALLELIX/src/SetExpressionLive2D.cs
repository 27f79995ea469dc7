/*
 * Task that sets an expression on the target's Live2DModel by appending the face suffix to the
 * model's Live2DName; for example, "x" and "_exp_01" give "x_exp_01". A null or empty face leaves
 * the expression as it is.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class SetExpressionLive2D : TaskBase
	{
		private GameObject target;
		private string face;


		public SetExpressionLive2D(ScenarioContext _context, GameObject _target, string _face)
			: base(_context)
		{
			target = _target;
			face = _face;
		}

		public override IEnumerator Run()
		{
			Live2DModel model = target.GetComponent<Live2DModel>();
			if(!string.IsNullOrEmpty(face)){
				model.SetExpression(model.Live2DName + face);
			}
			yield return -1;
		}
	}
}

/*
 * Pin type whose Update is empty, so PinBase.Update never runs for it.
 */
using UnityEngine;

namespace JALLELIX
{
	public class DamagePin : PinBase
	{
		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
		}

		protected override void Update ()
		{

		}
	}
}

/*
 * Pin whose drop queues party HP recovery at RecoveryRate percent, 30 here.
 */
using UnityEngine;

namespace JALLELIX
{
	public class RecoveryPin : PinBase
	{
		public virtual int RecoveryRate
		{
			get{ return 30; }
		}

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
		}
	}
}

/*
 * Pin whose drop queues a reload count change of minus ReloadNum, which is 1; its Update is empty.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ReloadPin : PinBase
	{
		public virtual int ReloadNum
		{
			get{ return 1; }
		}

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

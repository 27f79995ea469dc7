/*
 * Stop reaches the base class only while the Animator State is Enter, not Loop.
 */
using UnityEngine;

namespace JALLELIX
{
	public class BattleEndTelop : AnimatorControll
	{
		enum State
		{
			Enter,
			Loop
		}

		/// <summary> 停止処理 </summary>
		public override void Stop() 
		{
			if(Animator.GetInteger("State") == (int)State.Enter)
			{
				base.Stop();
			}
		}
	}
}

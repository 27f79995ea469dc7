/*
 * Shows a feeling balloon for a set time. The command looks up a balloon by Args[1], reads the
 * duration from Args[2], and queues a task that plays the balloon, waits, then triggers its exit.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class FeelingBalloon : AdventureParseBase
	{
		//==============================================================
		// public 変数
		//==============================================================
	
		//==============================================================
		// public メソッド
		//==============================================================
		
		/// <summary>コンストラクタ</summary>
		public FeelingBalloon()
		{}
		
		/// <summary>実行</summary>
		public override void Execute()
		{
			base.Execute();

			var adventure = AdventureContext;
			var control = AdventureHandler;
			var ui = control.UIController;
			
			var balloonAnimationController = ui.GetFeelingBalloon(Args[1]);
			// float.Parse reads the invariant culture and throws on malformed text.
			var dulation = float.Parse(Args[2], System.Globalization.CultureInfo.InvariantCulture);
			
			// Only the task is queued here; the balloon appears when the task runs.
			adventure.AddTask(new WaitBalloon(adventure, balloonAnimationController, dulation));
		}

		#region WaitBalloon
		private class WaitBalloon : AdventureTaskBase
		{
			private AnimatorControll Balloon;
			private float Dulation;

			public WaitBalloon(ScenarioContextAdventure context, AnimatorControll balloon, float dulation)
				: base(context)
			{
				Balloon = balloon;
				Dulation = dulation;
			}

			/// <summary>
			/// Timing uses Time.time, so the wait follows scaled game time. After the wait the Exit
			/// trigger is set, and the task keeps yielding until the controller reports IsDone.
			/// </summary>
			public override IEnumerator Run()
			{
				var startTime = Time.time;
			
				Balloon.gameObject.SetActive(true);
				Balloon.Play();
				
				while (Time.time - startTime < Dulation)
					yield return null;
				
				Balloon.Animator.SetTrigger("Exit");
				
				while (!Balloon.IsDone)
					yield return null;

				yield return -1;
			}
		}
		#endregion
	}
}

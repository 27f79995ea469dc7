/*
 * Tasks that scale GameObjects to an offset from their IBaseProperty.InitialScale, either one
 * target or many. A positive duration starts an iTween ScaleTo. While wait is true the task polls
 * each frame until the time passes and then stops the tweens. Otherwise the local scale is set at
 * once. The multi version can also loop the tween and then waits for loopTime instead of timer.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class ScaleTo<T> : BasicTask<T> where T : struct
	{
		public ScaleTo (ScenarioContext _context, GameObject _target, T _scale, float _timer = 0.0f, iTween.EaseType _ease = iTween.EaseType.linear, bool _wait = true)
			: base (_context, _target, _scale, _timer, _ease, _wait)
		{
		}
			
		public override IEnumerator Run ()
		{
			// Any tween named "scale" on the target is stopped before a new one starts.
			iTween.StopByName (target, "scale");

			// Convert.ChangeType returns the value unchanged when it is already a Vector3. Vector3
			// is not IConvertible, so any other T throws here.
			Vector3 scale = (Vector3)System.Convert.ChangeType (param, typeof(Vector3));
			IBaseProperty baseProperty = target.GetComponent<IBaseProperty> ();

			if (timer > 0.0f) {
				// The end scale is relative: InitialScale (1,1,1) plus param (0.5,0.5,0) gives
				// (1.5,1.5,1).
				Hashtable tween = iTween.Hash (
					                  "scale", baseProperty.InitialScale + scale,
					                  "time", timer, 
					                  "easetype", ease,
					                  "isLocal", true
				                  );

				iTween.ScaleTo (target, tween);

				float endtime = Time.time + timer;
				// With wait false the loop is skipped and the tween keeps running after the task
				// ends.
				while (wait) {
					float diff = endtime - Time.time;

					if (diff <= 0.0f) {
						iTween.StopByName (target, "scale");
						break;
					}

					yield return null;
				}
			} else {
				target.transform.localScale = baseProperty.InitialScale + scale;
			}

            yield return -1;
		}
	}

	public class ScaleToMulti<T> : ToTaskBase<T> where T : struct
	{
		private iTween.LoopType loopType;
		private float loopTime;
		public ScaleToMulti (ScenarioContext _context, GameObject[] _targets, T _alpha, float _timer = 0.0f, iTween.EaseType _ease = iTween.EaseType.linear, bool _wait = true,
			iTween.LoopType _loopType = iTween.LoopType.none, float _loopTime = 0.0f)
			: base (_context, _targets, _alpha, _timer, _ease, _wait)
		{
			loopType = _loopType;
			loopTime = _loopTime;
		}

		public override IEnumerator Run ()
		{


			Vector3 scale = (Vector3)System.Convert.ChangeType (param, typeof(Vector3));

			for(int i = 0; i < targets.Length; i++)
			{
				GameObject target = targets [i];

				iTween.StopByName (target, "scale");
				IBaseProperty baseProperty = target.GetComponent<IBaseProperty> ();
				Hashtable tween = null;

				// Without a loop type a tween is built only when timer > 0. With a loop type it
				// needs loopTime > 0, and each cycle still lasts timer.
				if (loopType == iTween.LoopType.none)
				{
					if (timer > 0.0f)
					{
						tween = iTween.Hash (
							"scale", baseProperty.InitialScale + scale,
							"time", timer,
							"easetype", ease,
							"isLocal", true
						);
					}
				}
				else
				{
					if (loopTime > 0.0f) {
						tween = iTween.Hash (
							"scale", baseProperty.InitialScale + scale,
							"time", timer,
							"easetype", ease,
							"isLocal", true,
							"looptype", loopType
						);
					}
				}



				// Runs only when a tween was built; otherwise the scale is set directly below.
				if (tween != null)
					iTween.ScaleTo (target, tween);
			}


			// For a loop, the wait lasts loopTime. For example, timer 0.5 and loopTime 2 give four
			// cycles before every target's tween is stopped.
			float time = timer;

			if (loopType != iTween.LoopType.none)
			{
				time = loopTime;

			}

			if (time > 0.0f) {
				float endtime = Time.time + time;
				while (wait) {
					float diff = endtime - Time.time;
					if (diff <= 0.0f) {
						for (int i = 0; i < targets.Length; i++) {
							iTween.StopByName (targets [i], "scale");
						}
						break;
					}

					yield return null;
				}
			} else {
				// Reached when the relevant duration is not positive; every target is then set
				// directly to its end scale.
				for (int i = 0; i < targets.Length; i++) {
					IBaseProperty baseProperty = targets [i].GetComponent<IBaseProperty> ();
					targets [i].transform.localScale = baseProperty.InitialScale + scale;
				}
			}

            yield return -1;
		}
	}
}

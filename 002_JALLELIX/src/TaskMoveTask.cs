/*
 * Tasks that move a target's color, alpha or local position toward a value over timer seconds with
 * iTween, or set the end value at once when the timer is not positive. While wait is set, Run
 * yields null each frame until the duration has passed and then stops the tween. Color and alpha
 * are then set to the exact end value, and positions are offsets from the start position that
 * IBaseProperty recorded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 色を徐々に指定値に変更するタスク
	/// </summary>
	public class ColorTo<T> : BasicTask<T> where T:struct
	{
		public ColorTo( ScenarioContext _context, GameObject _target, T _color, float _timer = 0.0f, iTween.EaseType _ease = iTween.EaseType.linear, bool _wait = true) : base( _context, _target, _color, _timer, _ease, _wait ) { }

		/// <summary>
		/// 実行
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// アニメーションを停止して参照を初期値に戻す
			iTween.StopByName(target, "value");

			// パラメータ用意
			var baseProperty = target.GetComponent<IBaseProperty>();

			// 時間が0以上は処理を実行する
			if ( timer > 0 )
			{
				// Each frame the tween sends the interpolated value to SetColor on the target,
				// starting from the current Color.
				Hashtable tween = iTween.Hash ( "from",baseProperty.Color, "to", param, "time", timer, "easetype", ease, "onupdate", "SetColor", "onupdatetarget", target );

				// アニメ発動
				iTween.ValueTo ( target, tween );
				// Completion is measured with Time.time: a start at 10.0 with a timer of 1.5 ends
				// at 11.5.
				float endtime = Time.time + timer;

				// アニメーション処理終了を待つ
				while(wait) {
					// When wait is false the loop is skipped, so Run goes straight to the final
					// assignment while the tween is still running.
					float diff = endtime - Time.time;
					if(diff <= 0.0f) {
						iTween.StopByName(target, "value");
						break;
					}
					yield return null;
				}
				// T must be Color here, because Convert.ChangeType passes a non-IConvertible value
				// through only when it already has the requested type and throws
				// InvalidCastException otherwise.
				baseProperty.Color = (Color)Convert.ChangeType(param, typeof(Color));
			}
			else
			{
				baseProperty.Color = (Color)Convert.ChangeType(param, typeof(Color));
			}
			yield return -1;
		}
	}

	/// <summary>
	/// アルファ値を徐々に指定値に変更するタスク
	/// </summary>
	public class AlphaTo<T> : BasicTask<T> where T:struct
	{
		public AlphaTo(ScenarioContext _context, GameObject _target, T _alpha, float _timer = 0.0f, iTween.EaseType _ease = iTween.EaseType.linear, bool _wait = true) : base(_context, _target, _alpha, _timer, _ease, _wait) { }

		/// <summary>
		/// 実行
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// アニメーションを停止して参照を初期値に戻す
			iTween.StopByName(target, "value");

			// パラメータ用意
			var baseProperty = target.GetComponent<IBaseProperty>();

			// 時間が0以上は処理を実行する
			if ( timer > 0 )
			{
				// The tween's onupdate names SetAlpha, which Widget provides, so each frame the
				// widget alpha is driven from its current value.
				Hashtable tween = iTween.Hash ( "from",baseProperty.Alpha, "to", param, "time", timer, "easetype", ease, "onupdate", "SetAlpha", "onupdatetarget", target );

				// アニメ発動
				iTween.ValueTo ( target, tween );
				float endtime = Time.time + timer;

				// アニメーション処理終了を待つ
				while(wait) {
					float diff = endtime - Time.time;
					if(diff <= 0.0f) {
						iTween.StopByName(target, "value");
						break;
					}
					yield return null;
				}
			}

			// Runs in both branches, and because float is IConvertible, T may be any numeric type;
			// for example, int 1 becomes 1.0f.
			baseProperty.Alpha = (float)Convert.ChangeType(param, typeof(float));
			yield return -1;
		}
	}

	/// <summary>
	/// 対象物が徐々に指定座標に移動するタスク
	/// </summary>
	public class MoveTo<T> : BasicTask<T> where T:struct
	{
		public MoveTo(ScenarioContext _context, GameObject _target, T _pos, float _timer = 0.0f, iTween.EaseType _ease = iTween.EaseType.linear, bool _wait = true) : base(_context, _target, _pos, _timer, _ease, _wait) { 
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// アニメーションを停止して参照を初期値に戻す
			iTween.StopByName(target, "move");

			// パラメータ用意
			Vector3 pos = (Vector3)Convert.ChangeType(param, typeof(Vector3));
			// The goal is InitialPosition plus the offset, and the ChangeType cast above requires
			// T to be Vector3.
			var baseProperty = target.GetComponent<IBaseProperty>();

			// 時間が0以上は処理を実行する
			if ( timer > 0 )
			{
				// HashTableは参照渡し
				Hashtable tween = iTween.Hash ( "position", baseProperty.InitialPosition+pos, "time", timer, "easetype", ease, "isLocal", true );

				// アニメ発動
				iTween.MoveTo ( target, tween );
				float endtime = Time.time + timer;

				// アニメーション処理終了を待つ
				while(wait) {
					float diff = endtime - Time.time;
					if(diff <= 0.0f) {
						// After the wait, the position is whatever the tween reached; no exact
						// final assignment follows.
						iTween.StopByName(target, "move");
						break;
					}
					yield return null;
				}
			} else {
				target.transform.localPosition = baseProperty.InitialPosition+pos;
			}
			yield return -1;
		}
	}
}

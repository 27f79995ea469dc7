/*
 * Shows a value from 0 to MaxValue as a bar width and a label with one decimal. Every write to
 * Value clamps it, resizes the bar and rewrites the label, and changing MaxValue clamps the
 * current value again. Enter and Exit move the gauge between 100 units below its IBaseProperty
 * initial position and that position while fading alpha over 0.3 seconds, then snap to the final
 * state. Exit also deactivates the object.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 制限時間表示ゲージ
	/// </summary>
	public class TimerGauge : JallelixBehaviour {
		#region 変数定義
		/// <summary>
		/// ゲージバー
		/// </summary>
		[SerializeField]
		[Header ("バー")]
		private UISprite	bar;
		/// <summary>
		/// ゲージの数値を表すラベル
		/// </summary>
		[SerializeField]
		[Header ("ラベル")]
		private UILabel		label;
		/// <summary>
		/// ゲージバーに表示する最大幅
		/// </summary>
		[SerializeField]
		[Header ("バーの最大幅")]
		private int			maxBarWidth = 368;
		/// <summary>
		/// ゲージバーに表示する最小幅
		/// </summary>
		[SerializeField]
		[Header ("バーの最小幅")]
		private int			minBarWidth = 24;
		/// <summary>
		/// 値の最大値
		/// </summary>
		private float		maxValue = 100.0f;
		/// <summary>
		/// 現在値
		/// </summary>
		private float		gaugeValue = 368.0f;
		#endregion
		#region 定義
		/// <summary>
		/// 最大値
		/// </summary>
		public float MaxValue
		{
			get
			{
				return maxValue;
			}
			set
			{
				maxValue = value;
				// Assigning through Value applies the new maximum and redraws; a value of 80
				// becomes 50 when the maximum drops to 50.
				Value = Mathf.Clamp(Value, 0.0f, maxValue);
			}
		}
		/// <summary>
		/// 値
		/// </summary>
		public float Value
		{
			get
			{
				return gaugeValue;
			}
			set
			{
				gaugeValue = Mathf.Clamp(value, 0.0f, maxValue);
				// Maps 0..max onto minBarWidth..maxBarWidth, so the bar never disappears; with 24
				// and 368, a value of 25 of 100 gives 344 × 0.25 + 24 = 110, and the int cast
				// truncates fractions.
				bar.width = (int)((maxBarWidth - minBarWidth) * (gaugeValue / maxValue)) + minBarWidth;
				// A value of 12.34 shows as "12.3".
				label.text = gaugeValue.ToString("0.0");
			}
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public void reset()
		{
			// Fills the gauge to its maximum and redraws it.
			Value = MaxValue;
		}
		#endregion
		#region コルーチン
		/// <summary>
		/// 開く
		/// </summary>
		public IEnumerator Enter (params object[] args)
		{
			using (new CoroutineScope(this))
			{
				IBaseProperty baseProperty = GetComponent<IBaseProperty>();

				// Enter starts 100 units below the initial position and rises into place.
				Vector3 from = baseProperty.InitialPosition - new Vector3(0.0f, 100.0f, 0.0f);
				Vector3 to = baseProperty.InitialPosition;
				iTween.EaseType ease = iTween.EaseType.easeOutBack;
				float time = 0.3f;

				transform.localPosition = from;
				baseProperty.Alpha = 0.0f;

				iTween.StopByName(gameObject, "move");
				iTween.StopByName(gameObject, "value");
				iTween.MoveTo(gameObject, iTween.Hash("position", to, "time", time, "easetype", ease, "isLocal", true));
				iTween.ValueTo(gameObject, iTween.Hash( "from", 0.0f, "to", 1.0f, "time", time, "easetype", ease, "onupdate", "SetAlpha"));

				// After the tween time, position and alpha are forced to their final values, so
				// the end state holds even if a tween has not quite finished.
				yield return new WaitForSeconds(time);

				transform.localPosition = to;
				baseProperty.Alpha = 1.0f;
			}
		}
		/// <summary>
		/// 閉じる
		/// </summary>
		public IEnumerator Exit (params object[] args)
		{
			using (new CoroutineScope(this))
			{
				IBaseProperty baseProperty = GetComponent<IBaseProperty>();

				Vector3 from = baseProperty.InitialPosition;
				Vector3 to = baseProperty.InitialPosition - new Vector3(0.0f, 100.0f, 0.0f);
				iTween.EaseType ease = iTween.EaseType.easeOutExpo;
				float time = 0.3f;

				transform.localPosition = from;
				baseProperty.Alpha = 1.0f;

				iTween.StopByName(gameObject, "move");
				iTween.StopByName(gameObject, "value");
				iTween.MoveTo(gameObject, iTween.Hash("position", to, "time", time, "easetype", ease, "isLocal", true));
				iTween.ValueTo(gameObject, iTween.Hash( "from", 1.0f, "to", 0.0f, "time", time, "easetype", ease, "onupdate", "SetAlpha"));

				yield return new WaitForSeconds(time);

				transform.localPosition = to;
				// Alpha is set back to 1 and the object is then hidden by deactivation.
				baseProperty.Alpha = 1.0f;
				gameObject.SetActive(false);
			}
		}
		#endregion
	}
}

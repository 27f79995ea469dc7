/*
 * Extends the shared level display with the EXP gauges and the coin cost, and hides the
 * current-EXP gauge whenever the level or the level cap would rise.
 */
using UnityEngine;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	///  錬金ステータスコントロール
	/// </summary>
	public class BuilderStatusControl : BuilderStatusControlBase
	{
		// コイン
		[SerializeField]
		private UILabel coinLabel;

		// EXPゲージ
		[SerializeField]
		protected UIProgressBar currentExpGauge;
		[SerializeField]
		private UIProgressBar newExpGauge;

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void UpdateView( BuilderStatusData data )
		{
			base.UpdateView( data );
			// EXP
			newExpGauge.value = data.NewLvProgress;

			// ゲームコイン
			coinLabel.text = string.Format( "{0:#,0}", data.ConsumeGameMoney );

			// 現在のexpゲージの表示
			// 値を設定
			currentExpGauge.value = data.CurrentLvProgress;

			// 変動していたら
			if( data.CurrentLv < data.NewLv )
			{
				currentExpGauge.gameObject.SetActive( false );
			}
			// Lv. Maxでかつベースの上限解放数は足りている場合には非表示
			else if( data.CurrentLv == data.CurrentMaxLv && data.NewMaxLv > data.CurrentMaxLv )
			{
				// Example: at level 50 with cap 50 and a new cap of 60, the first test fails
				// because 50 < 50 is false, and this branch hides the gauge.
				currentExpGauge.gameObject.SetActive( false );
			}
			else
			{
				// 表示
				currentExpGauge.gameObject.SetActive( true );
				newLevelLabel.color = Color.white;
			}
		}
	}
}

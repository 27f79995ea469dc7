/*
 * Fills the labels that every alchemy status view shares: current and new level, current and new
 * level cap, the EXP needed for the next level, and the limit-break indicator. A new level or cap
 * is coloured with the power-up colour when it exceeds the current one. Both subclasses shown call
 * this first and then fill their own fields.
 */
using UnityEngine;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// 録金コントローラーの基底クラス
	/// </summary>
	public class BuilderStatusControlBase : JallelixBehaviour
	{
		// レベル
		[SerializeField]
		protected UILabel currentLevelLabel;
		[SerializeField]
		protected UILabel currentLevelBaseLabel;
		[SerializeField]
		protected UILabel newLevelLabel;
		[SerializeField]
		protected UILabel newLevelBaseLabel;
		// EXP
		[SerializeField]
		protected UILabel nextExpLabel;
		// 限界突破オジェクト
		[SerializeField]
		protected LimitBreakObject limitBreakObject;

		/// <summary>
		/// 表示更新
		/// </summary>
		public virtual void UpdateView( BuilderStatusData data )
		{
			// レベル系
			currentLevelLabel.text = data.CurrentLv.ToString();
			currentLevelBaseLabel.text = data.CurrentMaxLv.ToString();
			newLevelLabel.text = data.NewLv.ToString();
			newLevelBaseLabel.text = data.NewMaxLv.ToString();

			// EXP
			nextExpLabel.text = string.Format( "{0:#,0}", data.NextExp );

			// レベルアップ表示の色
			// レベルが変動していたら
			if( data.CurrentLv < data.NewLv )
			{
				// Both the level colour and the cap colour are set on every call, so a view reused
				// for a smaller change goes back to white.
				newLevelLabel.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.LabelPowerUpColor;
			}
			else
			{
				newLevelLabel.color = Color.white;
			}

			// Baseレベルが変動していたら
			if( data.CurrentMaxLv < data.NewMaxLv )
			{
				newLevelBaseLabel.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.LabelPowerUpColor;
			}
			else
			{
				newLevelBaseLabel.color = Color.white;
			}

			// 限界突破残り回数
			limitBreakObject.SetLimitBreak( data.LimitBreakMax, data.LimitBreakCount, data.LimitBreakNum );
		}
	}
}

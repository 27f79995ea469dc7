/*
 * Shows the before-and-after HP and attack of an alchemy result on top of the level, level-cap,
 * EXP and limit-break labels filled by the base class, and tints the new values with the game's
 * power-up colour when the level rises.
 */
using UnityEngine;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// 錬金後ステータスコントロール
	/// </summary>
	public class BuilderResultStatusControl : BuilderStatusControlBase
	{
		// HP
		[SerializeField]
		private UILabel currentHpLabel;
		[SerializeField]
		private UILabel newHpLabel;

		// 攻撃力
		[SerializeField]
		private UILabel currentAttackLabel;
		[SerializeField]
		private UILabel newAttackLabel;

		/// <summary>
		/// ビュー更新
		/// </summary>
		public override void UpdateView( BuilderStatusData data )
		{
			base.UpdateView( data );
			currentHpLabel.text = data.CurrentHp.ToString();
			currentAttackLabel.text = data.CurrentAttack.ToString();
			newHpLabel.text = data.NewHp.ToString();
			newAttackLabel.text = data.NewAttack.ToString();

			// ステータスがアップしていたら色を変える
			bool up = false;
			// Only a level increase triggers the highlight, so a rise in HP or attack at the same
			// level leaves the new values white.
			if( data.NewLv > data.CurrentLv )
			{
				up = true;
			}
			if( up == true )
			{
				newHpLabel.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.LabelPowerUpColor;
				newAttackLabel.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.LabelPowerUpColor;
			}
			else
			{
				newHpLabel.color = Color.white;
				newAttackLabel.color = Color.white;
			}
		}
	}
}

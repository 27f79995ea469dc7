using System;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 敵PINのエフェクト
	/// </summary>
	public class EnemyPinAttackView : TrailGuidedMove
	{
		/// <summary>
		/// HPダメージ
		/// </summary>
		public int Damage { get; set; }

		/// <summary>
		/// ガイドに沿って移動する
		/// </summary>
		/// <param name="_target_pos">目標座標</param>
		/// <param name="_on_complete">終了時イベント</param>
		public override void GuidedMove(Vector3 _target_pos, Action _on_complete = null)
		{
			// The offset is reset each time before moving, so every flight starts from the same
			// lift of 0.5 on y.
			Initialize(null, null, null, null, null, new Vector3(0, 0.5f, 0));

			base.GuidedMove(_target_pos, _on_complete);
		}
	}
}

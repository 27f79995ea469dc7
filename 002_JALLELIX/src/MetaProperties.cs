/*
 * Asset of UI colors set in the inspector; ItemIcon reads IconDisableColor through
 * GameManager.MetaProperties. The field initializers are the values a newly created asset starts
 * with.
 */
using UnityEngine;


namespace JALLELIX
{
	// メタプロパティ
	public class MetaProperties : ScriptableObject
	{
		/* プロパティ */
		[SerializeField]
		[Header("非有効状態時のアイコンの色の設定")]
		private Color iconDisableColor = Color.white;
		public Color IconDisableColor { get { return iconDisableColor; } }

		[SerializeField]
		[Header("ラベルの警告時の色の設定")]
		private Color labelWarningColor = Color.red;
		public Color LabelWarningColor { get { return labelWarningColor; } }

		[SerializeField]
		[Header("ラベルのパワーアップ時の色の設定")]
		private Color labelPowerUpColor = Color.red;
		public Color LabelPowerUpColor { get { return labelPowerUpColor; } }
	}
	
	
}

/*
 * Holds game-wide tuning in a ScriptableObject asset: the delay before the connecting indicator
 * appears, limited to 0–1 by the inspector Range, and the download timeout, 60 by default.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ゲーム全体の設定ファイル
	/// </summary>
	public class GameProperties : ScriptableObject
	{
		[Header("通信中のインジケータを表示するまでの待機時間")]
		[SerializeField]
		[Range(0, 1.0f)]
		private float showIndicatorTime = 1.0f;

		public float ShowIndicatorTime
		{
			get
			{
				return this.showIndicatorTime;
			}
		}

		[Header("リソース、アセットバンドルのダウンロード時のタイムアウト待機時間")]
		[SerializeField]
		private float downloadWaitTime = 60.0f;

		public float DownloadWaitTime
		{
			get
			{
				return this.downloadWaitTime;
			}
		}
	}
}

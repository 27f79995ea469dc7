/*
 * Maintenance notice dialog built from DialogInfo.Params: index 0 is the start time, 1 the end
 * time and 2 a detail URL, all strings. Times are parsed and reformatted with the "f" pattern in
 * the culture named by the string table, and the message includes them only when an end time
 * exists. With a URL, the OK-plus-Detail group is shown and Detail opens that URL; without one,
 * only the OK group is shown. All buttons stay disabled from Awake until the open animation
 * completes.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// メンテナンスダイアログクラス
	/// </summary>
	public class MaintenanceDialog : DialogBase
	{
		// Assign in Prefab.

		[SerializeField]
		private UILabel captionLabel;
		[SerializeField]
		private UILabel messageLabel;

		[SerializeField]
		private GameObject okButtonGroup;
		[SerializeField]
		private UISpriteButton okButton1;
		[SerializeField]
		private GameObject okDetailButtonGroup;
		[SerializeField]
		private UISpriteButton okButton2;
		[SerializeField]
		private UISpriteButton detailButton;

		private DialogManager.DialogInfo dialogInfo;

		protected override void Awake()
		{
			base.Awake();

			okButton1.SetTapEvent(CloseButton_OnTap);
			okButton2.SetTapEvent(CloseButton_OnTap);
			detailButton.SetTapEvent(DetailButton_OnTap);

			SetInputEnable(false);
		}

		protected override void OpenDialogComplete()
		{
			base.OpenDialogComplete();

			SetInputEnable(true);
		}

		/// <summary>
		/// 開始時間
		/// </summary>
		public string StartTime { get; protected set; }
		/// <summary>
		/// 終了時間
		/// </summary>
		public string EndTime { get; protected set; }
		/// <summary>
		/// 詳細URL
		/// </summary>
		public string DetailURL { get; protected set; }

		/// <summary>ダイアログの見た目を設定する</summary>
		/// <param name="info">ダイアログの情報</param>
		/// <param name="depth">深度</param>
		public override void DialogSetting(DialogManager.DialogInfo info, int depth)
		{
			base.DialogSetting(info, depth);

			dialogInfo = info;

			// Params must hold at least three entries, each a string or null; any other type makes
			// these casts throw.
			StartTime = (string)dialogInfo.Params[0];
			EndTime = (string)dialogInfo.Params[1];

			var cinfo = new CultureInfo(JallelixStringList.GetString(JallelixStringList.Category.Default,
			                                                    (int)JallelixStringList.DefaultTable.CULTURE_INFO));

			if (!string.IsNullOrEmpty(StartTime))
			{
				// DateTime.Parse reads the text in the current culture and throws on text it
				// cannot parse; "f" gives a long date with a short time.
				StartTime = DateTime.Parse(StartTime).ToString("f", cinfo);
			}

			if (!string.IsNullOrEmpty(EndTime))
			{
				EndTime = DateTime.Parse(EndTime).ToString("f", cinfo);
			}

			//メンテナンスメッセージ
			if (string.IsNullOrEmpty(EndTime))
			{
				captionLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.ErrorTable.A_11);
				messageLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.ErrorTable.A_14);
			}
			else
			{
				captionLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.ErrorTable.A_11);
				messageLabel.text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error,
				                                                  (int)JallelixStringList.ErrorTable.A_12, StartTime, EndTime);
			}

			// A null or empty URL selects the group without the Detail button, so
			// DetailButton_OnTap is reachable only when a URL exists.
			DetailURL = (string)info.Params[2];

			if (string.IsNullOrEmpty(DetailURL))
			{
				okButtonGroup.SetActive(true);
				okDetailButtonGroup.SetActive(false);
			}
			else
			{
				okButtonGroup.SetActive(false);
				okDetailButtonGroup.SetActive(true);
			}
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			OnResultReceiver(Result);
		}

		private void CloseButton_OnTap(GameObject sender)
		{
			Result = DialogManager.DIALOG_RESULT.OK;
			CloseDialog();
		}

		private void DetailButton_OnTap(GameObject sender)
		{
			// Opens DetailURL through Unity's Application.OpenURL.
			Application.OpenURL(DetailURL);
		}

		/** 入力のON/OFF
		 * @param enable bool true:入力を受け取る false:入力を受け取らない
		 */
		private void SetInputEnable(bool enable)
		{
			// Toggling the button components' enabled flag is how taps are blocked during opening.
			okButton1.enabled = enable;
			okButton2.enabled = enable;
			detailButton.enabled = enable;
		}
	}
}

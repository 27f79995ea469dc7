/*
 * Dialog with a text field whose two OK buttons are enabled and white only while the field holds
 * text, and disabled and gray while it is empty. DialogSetting picks a single OK group or an
 * OK/Cancel group from the button type and fills the caption and message. OK stores YES and Cancel
 * stores NO, and both then close. The result is handed to the receiver only in
 * CloseDialogComplete.
 */
using UnityEngine;

using DIALOG_RESULT = JALLELIX.DialogManager.DIALOG_RESULT;

namespace JALLELIX
{
	/// <summary>InputNameDialog用カスタムクラス</summary>
	public class InputNameDialog : DialogBase
	{
		// Assign in Prefab.

		[SerializeField]
		private UILabel CaptionLabel;
		[SerializeField]
		private UILabel MessageLabel;

		[SerializeField]
		private UILabel PromptLabel;

		[SerializeField]
		private UIInput InputField;

		[SerializeField]
		private GameObject OkGroup;
		[SerializeField]
		private GameObject OkCancelGroup;
		[SerializeField]
		private UISpriteButton OkButton1;
		[SerializeField]
		private UISpriteButton OkButton2;

		[SerializeField]
		private UISpriteButton CancelButton;

		//--------------------------------------------------------------------------
		// プロパティ
		//--------------------------------------------------------------------------

		public string InputText
		{
			get { return InputField.value; }

			set { InputField.value = value; }
		}

		//--------------------------------------------------------------------------
		// イベント
		//--------------------------------------------------------------------------

		protected override void Awake()
		{
			base.Awake();

			OkButton1.SetTapEvent(OkButton_OnTap);
			OkButton2.SetTapEvent(OkButton_OnTap);
			CancelButton.SetTapEvent(CancelButton_OnTap);
		}

		protected override void Update()
		{
			base.Update();

			// This check runs every frame so the button state follows typing; a null or empty
			// value greys out both OK buttons.
			if (!string.IsNullOrEmpty(InputText))
			{
				OkButton1.SetEnable();
				OkButton2.SetEnable();
				OkButton1.GetComponent<UISprite>().color = Color.white;
				OkButton2.GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				OkButton1.SetDisable();
				OkButton2.SetDisable();
				OkButton1.GetComponent<UISprite>().color = Color.gray;
				OkButton2.GetComponent<UISprite>().color = Color.gray;
			}
		}

		/// <summary>ダイアログの見た目を設定する</summary>
		/// <param name="info">ダイアログの情報</param>
		/// <param name="depth">深度</param>
		public override void DialogSetting(DialogManager.DialogInfo info, int depth)
		{
			// 原則的にダイアログの見た目に関する処理は作らない
			// Inspector から配置するか、GameObject を非表示にしてあるダイアログを必要に応じて配置するようにする

			base.DialogSetting(info, depth);

			if (info.ButtonType == DialogManager.DIALOG_BUTTON_TYPE.OK)
			{
				OkGroup.SetActive(true);
				OkCancelGroup.SetActive(false);
			}
			else
			{
				OkGroup.SetActive(false);
				OkCancelGroup.SetActive(true);
			}

			CaptionLabel.text = info.Header;
			MessageLabel.text = info.Body;

			// Params[0], when present, must be a bool; it switches the manager's background on or
			// off.
			if (info.Params.Length > 0)
			{
				var bgActive = (bool)info.Params[0];
				DialogManager.Instance.SetBGActive(bgActive);
			}
		}

		/// <summary>入力欄の押下イベント</summary>
		public void Input_OnSubmit()
		{
		}

		public void SetPromptMessage(string message)
		{
			// The prompt label is optional; without it the message is dropped.
			if (PromptLabel != null)
			{
				PromptLabel.text = message;
			}
		}

		private void OkButton_OnTap(GameObject sender)
		{
			// The text is checked again on tap, so an empty field never produces YES.
			if (!string.IsNullOrEmpty(InputText))
			{
				OnOK();
			}
		}

		private void CancelButton_OnTap(GameObject sender)
		{
			OnCancel();
		}

		private void OnCancel()
		{
			Result = DIALOG_RESULT.NO;
			OnClose();
		}

		/// <summary>OKボタンを押したときに呼ばれる</summary>
		private void OnOK()
		{
			Result = DIALOG_RESULT.YES;
			OnClose();
		}

		private void OnClose()
		{
			CloseDialog();
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();

			// Result is delivered only after the base close has completed.
			OnResultReceiver(Result);
		}
	}
}

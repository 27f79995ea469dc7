/*
 * Collects a numeric user ID and a password for an account take-over. It closes with YES when both
 * are filled, or with NO on cancel. Start fills the field and error labels from the string list
 * and limits the ID field to digits. Update enables and tints the take-over button every frame,
 * depending on whether both fields hold text. The chosen Result goes to the receiver only when the
 * close completes.
 */
using UnityEngine;
using System;

namespace JALLELIX
{
	/// <summary>
	/// 引き継ぎダイアログ
	/// </summary>
	public class TakeOverDialog : DialogBase
	{
		/// <summary>
		/// 入力されたユーザIDを取得する
		/// </summary>
		public string InputUserId
		{
			get
			{
				// Returns null rather than an empty string when no input field is assigned, and
				// the string.IsNullOrEmpty checks treat that as not filled.
				if ( m_InputUserId != null )
				{
					return m_InputUserId.value;
				}
				return null;
			}
			set
			{
				if ( m_InputUserId != null )
				{
					m_InputUserId.value = value;
				}
			}
		}

		/// <summary>
		/// パスワードを設定する
		/// </summary>
		public string InputPassword
		{
			get
			{
				// Follows the same null rule as InputUserId.
				if ( m_InputPassword != null )
				{
					return m_InputPassword.value;
				}
				return null;
			}
			set
			{
				if ( m_InputPassword != null )
				{
					m_InputPassword.value = value;
				}
			}
		}

        #region フィールド
        /// <summary>ユーザIDの入力</summary>
		[SerializeField]
		UIInput m_InputUserId;

		/// <summary>パスワードの入力</summary>
		[SerializeField]
		UIInput m_InputPassword;

		/// <summary>タイトル</summary>
		[SerializeField]
		UILabel m_TitleLabel;

		/// <summary>ユーザIDのラベル</summary>
		[SerializeField]
		UILabel m_UserIdLabel = null;

		/// <summary>パスワードのラベル</summary>
		[SerializeField]
		UILabel m_PasswordLabel = null;

		/// <summary>エラーのラベル</summary>
		[SerializeField]
		UILabel m_ErrorLabel = null;

		/// <summary>引き継ぎボタン</summary>
		[SerializeField]
		UISpriteButton m_TakeOverButton = null;

		/// <summary>キャンセルボタン</summary>
		[SerializeField]
		UISpriteButton m_CancelButton = null;

		#endregion

		#region UNITY_FUNC
		protected override void Awake()
		{
			base.Awake();
			gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			if ( m_TakeOverButton != null )
			{
				m_TakeOverButton.SetTapEvent(OnTapedTakeOverButton);
			}

			if ( m_CancelButton != null )
			{
				m_CancelButton.SetTapEvent(OnTapedCancelButton);
			}
		}

		protected override void Start()
		{
			base.Start();

            // 入力フォームの文言をセット
            string text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CONTENT_00);
			if ( m_UserIdLabel != null )
			{
				m_UserIdLabel.text = text;
			}
            text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CONTENT_01);
			if ( m_PasswordLabel != null )
			{
				m_PasswordLabel.text = text;
			}
            text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CONTENT_ERROR);
            if ( m_ErrorLabel != null )
			{
				m_ErrorLabel.text = text;
			}

			if ( m_InputUserId != null )
			{
				// 入力
				m_InputUserId.keyboardType = UIInput.KeyboardType.NumberPad;
				// A non-numeric character is swapped for '\0', which UIInput treats as a rejected
				// character; Char.IsNumber also passes other Unicode numeric characters, not only
				// 0 to 9.
				m_InputUserId.onValidate = (string s,int charIndex,char addedChar) =>
					{
						if ( !Char.IsNumber( addedChar ) )
						{
							addedChar = '\0';
						}
						return addedChar;
					};
			}
		}


		protected override void Update()
		{
			base.Update();

			// 入力が終わったら引き継ぎボタンを有効にする
			if ( !string.IsNullOrEmpty(InputUserId) && !string.IsNullOrEmpty(InputPassword) )
			{
				m_TakeOverButton.SetEnable();
				m_TakeOverButton.GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				m_TakeOverButton.SetDisable();
				m_TakeOverButton.GetComponent<UISprite>().color = Color.gray;
			}
		}

		#endregion

        #region タップ
		private void OnTapedCancelButton( GameObject sender )
		{
			// キャンセルボタンをタップ
			Result = DialogManager.DIALOG_RESULT.NO;
            CloseDialog();
		}

		private void OnTapedTakeOverButton( GameObject sender )
		{
        	// Both fields are checked again, so a tap that arrives while either is empty does not
        	// close with YES.
        	if ( !string.IsNullOrEmpty(InputUserId) && !string.IsNullOrEmpty(InputPassword) )
			{
				// 引き継ぐボタンをタップ
				Result = DialogManager.DIALOG_RESULT.YES;
                CloseDialog();
			}
        }
		#endregion

        #region オーバーライド関数

		protected override void CloseDialogComplete()
		{
			// The receiver is called after the base close completes and gets YES from the
			// take-over button or NO from cancel.
			base.CloseDialogComplete();

            // 結果を返す
            OnResultReceiver(Result);
		}

		protected override void OpenDialogComplete()
		{
			base.OpenDialogComplete();
		}

		/// <summary>
		/// オーバーライド
		/// ダイアログを開く時のセッティング関数
		/// </summary>
		/// <param name="_receiver">
		/// ダイアログを閉じた時に結果を受け取る関数
		/// </param>
		public override void OpenDialog( Action<DialogManager.DIALOG_RESULT> _receiver )
		{
			base.OpenDialog(_receiver);
		}

		public override void Refresh()
		{
			base.Refresh();
		}

		#endregion
        
        /// <summary>
        /// タイトルをセットする
        /// </summary>
        public void SetTitle(string text)
        {
            // Does nothing when no title label is assigned.
            if ( m_TitleLabel != null )
            {
                m_TitleLabel.text = text;
            }
        }

        /// <summary>
        /// エラーテキストの表示
        /// </summary>
        /// <param name="vis"></param>
        public void VisibleErrorText( bool vis )
        {
			if ( m_ErrorLabel != null )
			{
				// Only toggles visibility; the text itself is set once in Start.
				m_ErrorLabel.gameObject.SetActive(vis);
			}
        }

    }
}

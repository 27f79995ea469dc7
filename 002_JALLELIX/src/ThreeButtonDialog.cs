/*
 * A dialog with header and body labels and up to three buttons, each reporting its own result
 * code. Non-null buttons join the base button list in Awake, and SetButtonInfo binds a tap handler
 * and a caption for each index. Buttons are turned off after a tap and back on in Refresh.
 */
using UnityEngine;
using System;

namespace JALLELIX
{
	public class ThreeButtonDialog : DialogBase
	{
		[SerializeField]
		private UILabel m_HeaderLabel;

		[SerializeField]
		private UILabel m_ContentsLabel;

		[SerializeField]
		private UISpriteButton[] m_ButtonList;

		[SerializeField]
		private UILabel[] m_ButtonLabelList;

		protected override void Awake()
		{
			base.Awake();

			if (m_ButtonList != null)
			{
				int count = 0;
				foreach (UISpriteButton button in m_ButtonList)
				{
					if (button != null)
					{
						buttonList.Add(button.gameObject);
						count++;
					}
				}
			}
		}

		public override void DialogSetting(DialogManager.DialogInfo info, int depth)
		{
			base.DialogSetting(info, depth);
		}

		public override void OpenDialog(Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			base.OpenDialog(_receiver);

			if (m_HeaderLabel != null)
			{
				m_HeaderLabel.text = Header;
			}

			if (m_ContentsLabel != null)
			{
				m_ContentsLabel.text = Body;
			}
		}

		public override void Refresh()
		{
			base.Refresh();
			for (int i = 0; i < buttonList.Count; i++)
			{
				DialogButton temp = buttonList[i].GetComponent<DialogButton>();

				temp.Enabled = true;
			}

			SetButtonAcitive( true );
		}

		protected override void OnTapButton( DialogManager.DIALOG_RESULT result )
		{
			base.OnTapButton(result);
			// Turning the buttons off after the first tap keeps a second tap from reporting
			// another result.
			SetButtonAcitive( false );
		}

		public void SetButtonInfo( int idx, string caption )
		{
			if (idx > -1)
			{
				if (m_ButtonList != null && idx < m_ButtonList.Length && m_ButtonList[idx] != null)
				{
					m_ButtonList[idx].SetTapEvent((GameObject sender) =>
					{
						// The index maps onto consecutive result codes starting at YES: index 0
						// gives YES, and index 2 gives YES plus 2. The lambda captures idx, so
						// each button keeps its own value.
						OnTapButton( (DialogManager.DIALOG_RESULT)( (int)DialogManager.DIALOG_RESULT.YES + idx ));
					});
				}

				if (m_ButtonLabelList != null && idx < m_ButtonLabelList.Length && m_ButtonLabelList[idx] != null)
				{
					m_ButtonLabelList[idx].text = caption;
				}
			}
		}
	}
}

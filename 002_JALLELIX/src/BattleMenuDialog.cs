/*
 * Battle menu showing the quest title: the return button resolves NO, the retire button YES, and
 * either result reaches the OpenDialog receiver once closing completes.
 */
using UnityEngine;

namespace JALLELIX
{
	public class BattleMenuDialog : DialogBase
	{
		public BattleMenuDialog()
		{
		}

		/// <summary>
		/// Write-only; it writes straight into the questName label, which must be assigned in the
		/// inspector.
		/// </summary>
		public string QuestTitle
		{
			set
			{
				questName.text = value;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			returnButton.SetTapEvent(OnReturnTaped);
			retireButton.SetTapEvent(OnRetireTaped);
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		void OnRetireTaped(GameObject _sender)
		{
			this.Result = DialogManager.DIALOG_RESULT.YES;
			this.CloseDialog();
		}

		void OnReturnTaped(GameObject _sender)
		{
			this.Result = DialogManager.DIALOG_RESULT.NO;
			this.CloseDialog();
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			this.OnResultReceiver(this.Result);
		}

		[SerializeField]
		UISpriteButton returnButton;

		[SerializeField]
		UISpriteButton retireButton;

		[SerializeField]
		UILabel questName;
	}
}

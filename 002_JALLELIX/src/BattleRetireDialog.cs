/*
 * Retire confirmation for battle: yes resolves YES, no resolves NO, and the receiver gets the
 * result once closing completes. Two setters write item counts and a money amount into labels
 * assigned in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	public class BattleRetireDialog : DialogBase
	{
		public BattleRetireDialog()
		{
		}

		protected override void Awake()
		{
			base.Awake();
			yesButton.SetTapEvent(OnYesTaped);
			noButton.SetTapEvent(OnNoTaped);
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		void OnYesTaped(GameObject _sender)
		{
			this.Result = DialogManager.DIALOG_RESULT.YES;
			this.CloseDialog();
		}

		void OnNoTaped(GameObject _sender)
		{
			this.Result = DialogManager.DIALOG_RESULT.NO;
			this.CloseDialog();
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			this.OnResultReceiver(this.Result);
		}

		/// <summary>
		/// アイテムのこの数を設定します
		/// </summary>
		public void SetItemBoxNum(params int[] _nums)
		{
			// Loops over the labels, not the numbers, so extra numbers are ignored and labels past
			// the last number keep their old text; for example, three labels given (4, 7) update
			// only the first two.
			for (int i = 0; i < itemNumLabels.Count; ++i)
			{
				if (_nums.Length <= i)
				{
					continue;
				}
				itemNumLabels[i].text = _nums[i].ToString();
			}
		}

		public void SetMoneyNum(int _num)
		{
			moneyNumLabel.text = _num.ToString();
		}

		[SerializeField]
		UISpriteButton yesButton;

		[SerializeField]
		UISpriteButton noButton;

		[SerializeField]
		List<UILabel> itemNumLabels;

		[SerializeField]
		UILabel moneyNumLabel;

	}
}

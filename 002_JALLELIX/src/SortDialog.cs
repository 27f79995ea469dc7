/*
 * Lets the player pick a sort order and filter flags, editing a copy of the player's SortData and
 * writing it back only from the apply button. Awake finds six sort buttons (tagged 0 to 5) and
 * three check boxes by fixed child paths. Start selects the radio button matching the stored sort
 * type and ticks the boxes from the stored filter bits. After that, taps change only the copy, and
 * the result reaches the receiver when the close completes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JALLELIX.Data;

namespace JALLELIX
{
	public class SortDialog : DialogBase
	{
		private RadioButtonController radioButtonController;
		private JALLELIX.Data.Sort currentSortData;
		private List<UISpriteButton> sortButtonList = new List<UISpriteButton>();
		private List<CheckBox> checkBoxList = new List<CheckBox>();

		protected override void Awake()
		{
			base.Awake();
			gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

			string[] sortButtonNames = { "GetOrderButton", "LevelOrderButton", "RarityOrderButton", "HPOrderButton","AttackOrderButton","AttributeOrderButton"};
			string path = "BG/BottomLine/ButtonRoot/";
			for (int i = 0; i < sortButtonNames.Length; i++)
			{
				UISpriteButton sortButton = transform.FindChild(path + sortButtonNames[i]).GetComponent<UISpriteButton>();
				
				sortButton.SetTapEvent(OnTapedSortButton);
				// The tag is the button's position in sortButtonNames and later becomes the
				// SortType value, so the name order must follow the SortType order; for example,
				// RarityOrderButton gets tag 2.
				sortButton.Tag = i;

				sortButtonList.Add(sortButton);
			}
			radioButtonController = transform.FindChild("BG/BottomLine/ButtonRoot").GetComponent<RadioButtonController>();
			currentSortData = new JALLELIX.Data.Sort();

			UISpriteButton applyButton = transform.FindChild("BG/ApplyButton").GetComponent<UISpriteButton>();
			applyButton.SetTapEvent(OnApplyButton);

			// check box
			string[] checkBoxNames = { "ArtsButton", "ScienceButton", "PhysicalButton"};
			path = "BG/TopLine/ButtonRoot/";
			for (int j = 0; j < checkBoxNames.Length; j++)
			{
				CheckBox checkBox = transform.FindChild(path + checkBoxNames[j]).GetComponent<CheckBox>();
				checkBoxList.Add(checkBox);
			}
		}

		protected override void Start()
		{
			base.Start();

			// プレイヤーの情報から現在の状態を表示
			JALLELIX.Data.Sort currentData = SingletonMonoBehaviour<GameManager>.Instance.Player.SortData;
			radioButtonController.SetRadioButtons((int)currentData.SortType, sortButtonList);
			// Working on a copy keeps the player's stored data unchanged until OnApplyButton.
			currentSortData = new JALLELIX.Data.Sort(currentData);
			SetCheckBox();
		}

		private void SetCheckBox()
		{
			// Index 0 is Arts, 1 is Science and 2 is Physical, matching the order of checkBoxNames
			// in Awake rather than the order of the tests below.
			bool[] checkedFlags = new bool[3];
			if ((currentSortData.FilterType & JALLELIX.Data.FilterType.Arts) != 0)
			{
				checkedFlags[0] = true;
			}

			if ((currentSortData.FilterType & JALLELIX.Data.FilterType.Physical) != 0)
			{
				checkedFlags[2] = true;
			}

			if ((currentSortData.FilterType & JALLELIX.Data.FilterType.Science) != 0)
			{
				checkedFlags[1] = true;
			}

			// IsChecked is set before the handler is attached, so the start state is applied
			// before OnCheckBoxChanged is listening; calling SetCheckBox a second time would
			// attach the handler twice.
			for (int i = 0; i < checkBoxList.Count; i++)
			{
				// trueの所には初めからチェックを入れておく
				checkBoxList[i].IsChecked = checkedFlags[i];
				checkBoxList[i].ButtonTag = i;
				// 配列に入っている順でタグ付けしていく
				checkBoxList[i].CheckBoxChanged += OnCheckBoxChanged;
			}
		}

		/// <summary>
		/// ソートダイアログの「OK」ボタンを押した時
		/// </summary>
		private void OnApplyButton(GameObject sender)
		{
            // Result starts as CANCEL and becomes OK only when the settings differ from the
            // player's stored ones, so an unchanged apply reports CANCEL.
            Result = DialogManager.DIALOG_RESULT.CANCEL;
			CloseDialog();

            // OKボタンを押した時のみ設定を更新
            if (currentSortData != SingletonMonoBehaviour<GameManager>.Instance.Player.SortData)
            {
                // ソートの処理が重いので
                SingletonMonoBehaviour<GameManager>.Instance.Player.SortData = null;
                SingletonMonoBehaviour<GameManager>.Instance.Player.SortData = currentSortData;
                Result = DialogManager.DIALOG_RESULT.OK;
            }
		}

		/// <summary>
		/// ソート方法のボタンを押した時が呼ばれる関数
		/// </summary>
		private void OnTapedSortButton(GameObject sender)
		{
			// Taps during a fade are ignored, leaving both the selection and the sort type as they
			// were.
			if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
            	return;
			}

			UISpriteButton button = sender.GetComponent<UISpriteButton>();
			int index = (int)button.Tag;
			
			// 違うボタンを選択していたらＳＥ鳴らす
			if (index != radioButtonController.SelectedIndex)
			{
				// The sound plays only when a different button is chosen; tapping the already
				// selected one is silent.
				button.IsSePlay = true;
			}
			else
			{
				button.IsSePlay = false;
			}

			radioButtonController.SelectedIndex = index;
			// The tag is cast straight to SortType; for example, tag 4 (AttackOrderButton) sets
			// SortType value 4.
			currentSortData.SortType = (JALLELIX.Data.SortType)index;
		}

		/// <summary>
		/// チェックボックスが変わった時に呼ばれる関数
		/// bool値を取得して、sortDataのFiltarTypeに格納
		/// </summary>
		/// <param name="sender"></param>
		private void OnCheckBoxChanged(GameObject sender)
		{
			CheckBox checkBox = sender.GetComponent<CheckBox>();
			int index = (int)checkBox.ButtonTag;
			
			// ビットの判定だったら糞長い
			if (index == 0)
			{
				// Each box sets or clears only its own bit; for example, unticking Science while
				// Arts and Science are set leaves only Arts.
				if (checkBox.IsChecked)
					currentSortData.FilterType |= JALLELIX.Data.FilterType.Arts;
				else
					currentSortData.FilterType &= ~JALLELIX.Data.FilterType.Arts;
			}

			else if (index == 1)
			{
				if (checkBox.IsChecked)
					currentSortData.FilterType |= JALLELIX.Data.FilterType.Science;
				else
					currentSortData.FilterType &= ~JALLELIX.Data.FilterType.Science;
			}

			else if (index == 2)
			{
				if (checkBox.IsChecked)
					currentSortData.FilterType |= JALLELIX.Data.FilterType.Physical;
				else
					currentSortData.FilterType &= ~JALLELIX.Data.FilterType.Physical;
			}
		}


		protected override void CloseDialog()
		{
			base.CloseDialog();
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			// The receiver is called only after the base close finishes.
			OnResultReceiver(Result);
		}


		public override void OpenDialog( Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			base.OpenDialog(_receiver);
		}

		public override void Refresh()
		{
			base.Refresh();
		}

		protected override void OnTapButton( DialogManager.DIALOG_RESULT sender)
		{
			base.OnTapButton(sender);
			CloseDialog();
		}
	}
}

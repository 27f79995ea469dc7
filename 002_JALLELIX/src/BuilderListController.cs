/*
 * Shows the cards to pick a builder base from. Activate displays owned cards against the maximum
 * and rebuilds the icon list with the base-select filter and current sort data. The sort button
 * opens a sort dialog whose OK result rebuilds the list, and an icon tap raises SelectedCard with
 * the card the list reports as selected.
 */
using UnityEngine;
using Data = JALLELIX.Data;

namespace JALLELIX
{
	public class BuilderListController : JallelixBehaviour
	{
		/// <summary>
		/// 素材カードのタップイベント通知.
		/// </summary>
		public event System.Action<Data.Card> SelectedCard = (a) => {};

		UILabel cardNumLabel = null;
		CardIconListControl cardIconListControl = null;

		protected override void Awake ()
		{
			base.Awake ();

			// ソートボタン
			UISpriteButton sortButton = transform.FindChild("DecorationLineBase/SortButton").GetComponent<UISpriteButton>();
			sortButton.SetTapEvent(OnTapedSortButton);

			// カード保持数ラベル
			cardNumLabel = transform.FindChild("PowerupPanel/PowerupCount/CardNumLabel").GetComponent<UILabel>();

			// カードリスト
			cardIconListControl = transform.FindChild("ScrollBG/ScrollView/ListBase").GetComponent<CardIconListControl>();
			// A list tap reaches OnSelectedCardChanged, which forwards the list's selected card
			// data rather than the sender.
			cardIconListControl.SelectedCardChanged += OnSelectedCardChanged;
		}

		/// <summary>
		/// 素材カード選択画面の表示.
		/// </summary>
		/// <param name="isRestoreScrollPos">素材カード選択画面内のソートを維持するか.</param>
		public void Activate(bool isRestoreScrollPos)
		{
			gameObject.SetActive(true);

			// プレイヤーの所有カード数
			SetCardNumLabel(SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Count, SingletonMonoBehaviour<GameManager>.Instance.Player.CardNumMax);

			// The caller decides whether the previous scroll position is kept, whereas the
			// confirmation screen always turns it off.
			cardIconListControl.IsRestoreScrollPos = isRestoreScrollPos;
			cardIconListControl.Initialize(CardIconListControl.FilterType.BuilderBaseSelect, Data.Sort.GetSortDataList(), -1);
		}

		/// <summary>
		/// カード保持数ラベルの表示.
		/// </summary>
		/// <param name="current">現在の所有カード数</param>
		/// <param name="max">所有できる最大カード数</param>
		void SetCardNumLabel(int current, int max)
		{
			// Formats as current/max; for example, 45 owned of 100 shows 45/100.
			cardNumLabel.text = current + "/" + max;
		}

		/// <summary>
		/// ソートボタンタップ時.
		/// </summary>
		/// <param name="sender">ソートボタンのGameObject.</param>
		void OnTapedSortButton(GameObject sender)
		{
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.SORT,
			                                                         DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty,
			                                                         OnClosingDialog);
		}

		/// <summary>
		/// ダイアログが閉じたときに呼ぶメソッド.
		/// </summary>
		/// <param name="_result">_result.</param>
		void OnClosingDialog(DialogManager.DIALOG_RESULT _result)
		{
			// The dialog is closed before the result is checked. Only OK rebuilds the list with
			// fresh sort data; any other result leaves it as it was.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			if(_result == DialogManager.DIALOG_RESULT.OK)
			{
				cardIconListControl.Initialize(CardIconListControl.FilterType.BuilderBaseSelect, Data.Sort.GetSortDataList(), -1);
			}
		}

		/// <summary>
		/// 素材カードリストでカードのタップイベント.
		/// </summary>
		/// <param name="sender">選択した素材カードのGameObject.</param>
		void OnSelectedCardChanged(GameObject sender)
		{
			SelectedCard(cardIconListControl.SelectedCardData);
		}
	}
}

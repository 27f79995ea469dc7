/*
 * Drives the battle menu HUD: the money counter, three item counters, the wave label and the menu
 * button. Pressing the button opens the battle menu dialog; choosing YES there opens the retire
 * dialog, and confirming that calls BattleRetire. Money gains run as a linear iTween from the
 * amount on screen to a running target. The item labels are the only store of item counts, so they
 * are parsed back from their text. The button follows BattleManager's touch-enable event, except
 * that it stays disabled after the game is cleared.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// メニュー画面を司るコントローラ
    /// </summary>
    public class MenuController : BattleBehaviour, IJallelixController
    {
        /// <summary>
        /// メニューボタン
        /// </summary>
        [SerializeField]
        private UISpriteButton menuButton;

        /// <summary>
        /// 所持ゲル箱
        /// </summary>
        [SerializeField]
        private UISprite gameMoneySprite;

        /// <summary>
        /// アイテム
        /// </summary>
        [SerializeField]
        private List<UISprite> itemSprite;

        /// <summary>
        /// 所持ゲル数
        /// </summary>
        [SerializeField]
        private UILabel gameMoneyLabel;

        /// <summary>
        /// アイテム数
        /// </summary>
        [SerializeField]
        private List<UILabel> itemLabel;

        /// <summary>
        /// WAVE数
        /// </summary>
        [SerializeField]
        private UILabel waveLabel;

        /// <summary>
        /// お金をためるのにかかる時間
        /// </summary>
        private readonly float ADD_MONEY_TIME = 1f;

        /// <summary>
        /// 現在のお金
        /// </summary>
        private int currentGameMoney;

        /// <summary>
        /// 加算後のお金
        /// </summary>
        private int targetGameMoney;

		/// <summary>
		/// 現在のアイテム
		/// </summary>
		private List<int> currentItem;

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The item display is fixed at three slots, so itemLabel must hold at least three
            // labels.
            currentGameMoney = 0;
			currentItem = new List<int>() { 0, 0, 0 };

            UpdateGameMoney(currentGameMoney);

           for(int i = 0; i < 3;++i)
            {
                UpdateItem(i, currentItem[i]);
            }
        }

        protected override void Start()
        {
            base.Start();
            // Both the tap handler and the touch-enable subscription are set up in Start, after
            // Awake has filled the labels.
            menuButton.SetTapEvent(ClickEvent);
            SingletonMonoBehaviour<BattleManager>.Instance.OnChangeTouchEnable += OnChangeTouchEnable;
        }

        /// <summary>
        /// ボタンを押したら、BattleMenuDialogを開く
        /// </summary>
        private void ClickEvent(GameObject _sender)
        {
            // バトル中のメニューダイアログを生成
            DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.BATTLE_MENU
                , DialogManager.DIALOG_BUTTON_TYPE.YES_NO, string.Empty, string.Empty, OnCloseBattleMenu);

            BattleMenuDialog battle_menu_dialog = dialog.GetComponent<BattleMenuDialog>();
            // The dialog title is the stage name, looked up in the master table by the current
            // battle's stage_id.
            battle_menu_dialog.QuestTitle = Data.Master.Instance.QuestStageTable[SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.stage_id].stage_name;
        }

		/// <summary>
		/// BattleMenuDialogを閉じた際の処理(YES/NOからの分岐)
		/// </summary>
		private void OnCloseBattleMenu(DialogManager.DIALOG_RESULT _result)
		{
			// YES moves on to the retire confirmation dialog and NO closes the menu; any other
			// result leaves the dialog open.
			switch (_result)
			{
				// バトルを終了
				case DialogManager.DIALOG_RESULT.YES:

					// BattleMenuダイアログ削除
					SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

					// バトル終了用のダイアログを生成
					DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.BATTLE_RETIRE
							, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, string.Empty, string.Empty, OnCloseBattleRetire);

					// The counts are parsed from the on-screen label text, so a money tween still
					// running passes its current value.
					BattleRetireDialog battle_retire_dialog = dialog.GetComponent<BattleRetireDialog>();

					//	アイテムの個数セット
					battle_retire_dialog.SetItemBoxNum(itemLabel.Select(_label => int.Parse(_label.text)).ToArray());

					//	お金の個数セット
					battle_retire_dialog.SetMoneyNum(int.Parse(gameMoneyLabel.text));
					break;

				// バトル続行
				case DialogManager.DIALOG_RESULT.NO:
					SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// BattleRetireDialogを閉じた際の処理(YES/NOからの分岐)
		/// </summary>
		private void OnCloseBattleRetire(DialogManager.DIALOG_RESULT _result)
        {
            switch (_result)
            {
                // Only YES retires, but the dialog is closed for every result.
                case DialogManager.DIALOG_RESULT.YES:
					SingletonMonoBehaviour<BattleManager>.Instance.BattleRetire();
					break;
                default:
                    break;
            }

            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }

        /// <summary>
        /// 所持ゲルを増やす
        /// </summary>
        public void AddGameMoney(int _money)
        {
            // ゲルの増加分だけ、iTweenをしてその分ラベル増やす
            iTween.Stop(this.gameObject, "value");
            // The running tween is stopped, and the new one starts from the amount on screen. For
            // example, with a target of 100, 60 showing mid-tween and 50 added, the new tween runs
            // from 60 to 150 over one second.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", currentGameMoney, "to", targetGameMoney + _money, "time", ADD_MONEY_TIME
                , "easetype", iTween.EaseType.linear, "onupdate", "UpdateGameMoney", "onupdatetarget", this.gameObject));
            // The target total is kept apart, since tween updates overwrite currentGameMoney
            // with middle values.
            targetGameMoney += _money;
        }

        /// <summary>
        /// 所持金を更新する
        /// </summary>
        private void UpdateGameMoney(int _value)
        {
            // Called directly and also by name as iTween's update callback, so currentGameMoney
            // always matches what the label shows.
            gameMoneyLabel.text = _value.ToString();
            currentGameMoney = _value;
        }

        /// <summary>
        /// アイテムを取得した時の処理
        /// </summary>
        public void AddItem(DropItemType _type,int _num = 1)
        {
            int type = (int)_type;
            // Only item types 0 to 2 have labels; any other value is ignored.
            if (type >= 3 || type < 0) return;
            AddItem((int)_type, _num);
        }

        /// <summary>
        /// アイテムを取得した時の処理
        /// </summary>
        private void AddItem(int _type, int _value)
        {
            // Adds to the number parsed from the label; for example, "4" plus 2 becomes "6".
            itemLabel[_type].text = (int.Parse(itemLabel[_type].text) + _value).ToString();
        }

        private void UpdateItem(int _type, int _value)
        {
            itemLabel[_type].text = _value.ToString();
        }

        /// <summary>
        /// ゲルの座標
        /// </summary>
        public Vector3 GetGameMoneyPosition()
        {
            return gameMoneySprite.gameObject.transform.localPosition;
        }

        /// <summary>
        /// アイテムの座標
        /// 星の個数から、どのアイテムの座標を返すかを決定する
        /// </summary>
        public Vector3 GetItemPosition(int _rarity)
        {
            // Rarity is mapped to a drop item type, and that type's number is used as the index
            // into itemSprite.
            DropItemType dropType = JallelixUtility.GetDropItemType((Rarity)_rarity);
            return itemSprite[(int)dropType].gameObject.transform.localPosition;
        }

        /// <summary>
        /// 再開時の設定を行う
        /// </summary>
        public void SetResumeNumber(int _money_count, List<int> _item_counts)
        {
            // The target is set to the same value, so the next AddGameMoney adds to the restored
            // amount instead of to 0.
            UpdateGameMoney(_money_count);
            targetGameMoney = _money_count;

			// Writes one slot per saved count and leaves any remaining slots as they were.
			for (int i = 0; i < _item_counts.Count; ++i)
            {
                UpdateItem(i, _item_counts[i]);
            }
        }

        public void UpdateWaveLabel(int _current, int _max)
        {
            // For example, wave 2 of 5 shows "2/5".
            waveLabel.text = _current + "/" + _max;
        }

		private void OnChangeTouchEnable(bool _enable)
        {
            // After game clear the button stays disabled, whatever the touch state.
            if (Context.BattlePhase == (int)BattleManager.BATTLE_PHASE.GAME_CLEAR)
            {
                ChangeMenuButtonState(false);
            }
            else
            {
                ChangeMenuButtonState(_enable);
            }
        }

        private void ChangeMenuButtonState(bool _enable)
        {
            if (_enable == false)
            {
                menuButton.SetDisable();
            }
            else
            {
                menuButton.SetEnable();
            }
        }
    }
}

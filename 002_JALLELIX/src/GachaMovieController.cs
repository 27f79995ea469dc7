/*
 * Coordinates the locker boxes and the card dialogs that follow them. Init gives each box a colour
 * derived from the saved LockerColor by slot index. StartOpenLocker starts every box once and
 * enters Open, and OpenProc polls until no box is animating before opening the first card dialog.
 * Each dialog's close handler opens the next card's dialog until all are shown, then sets End,
 * which GachaMovie polls through IsEnd. StartAllLocker plays the full open without changing the
 * state.
 */
using UnityEngine;

namespace JALLELIX {
	public class GachaMovieController : JallelixBehaviour {
		/// <summary>
		/// None until StartOpenLocker, and End once the last dialog closes; Update only does work
		/// in Open and Dialog.
		/// </summary>
		private enum SEQ {
			None			= -1,
			Open			= 0,
			Dialog,	
			End
		};

		[SerializeField]
		private GachaMovieBoxController[]		m_BoxList		= null;


		private Data.GachaRestoreData			m_data			= null;
		private SEQ								m_seq			= SEQ.None;
		/// <summary>
		/// Index of the next card whose dialog should be opened.
		/// </summary>
		private int								m_open_idx		= 0;
			
		protected override void Awake() {
			base.Awake();
		}

		protected override void Start() {
			base.Start();
		}

		protected override void Update() {
			base.Update();

			switch(m_seq) {
				case SEQ.Open:			OpenProc();			break;
				case SEQ.Dialog:		DialogProc();		break;
			}
		}

		// ロッカーが開く
		private void OpenProc() {
			bool		is_animation_end		= true;
			// Defaults to 1 without data, so box 0 is still checked.
			int			play_count			= 1;
			if(m_data != null) {
				play_count	= m_data.GetPlayCount();
			}
			// Stops at the first box still animating and tries again next frame.
			for(int count = 0;count < play_count;count++) {
				GachaMovieBoxController		controller	= GetBoxController(count);
				if(controller != null) {
					if(controller.IsAnimation() == true) {
						is_animation_end	= false;
						break;
					}
				}
			}

			// アニメーションが終わったらダイアログ生成へ
			if(is_animation_end == true) {
				// Opens card 0 and advances the index to 1, so the first dialog close continues
				// with card 1.
				m_open_idx		= 0;
				InitDialog(m_open_idx);
				m_open_idx++;
				m_seq			= SEQ.Dialog;
			}
		}

		// ダイアログ
		private void DialogProc() {
		}

		// ダイアログ初期化
		private void InitDialog(int idx) {

			Api.Response.GachaCard					data			= null;
			if(m_data != null ) {
				if(m_data.CardList != null) {
					if(m_data.CardList.gacha_cards != null) {

						// An index outside the card list leaves data null, and a dialog with no
						// card is shown.
						if(idx < m_data.CardList.gacha_cards.Length) {
							data		= m_data.CardList.gacha_cards[idx];
						}
					}
				}
			}

			if(data != null && data.card != null) {

				Data.Card	card	= new Data.Card(data.card);
				var window = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.WEAPON_CARD,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					string.Empty,
					string.Empty,
					DialogResult) as WeaponCardDialog;
				if(window != null) {
					// A non-zero new_flg marks the card as new in the dialog.
					window.SetCardData(card, (data.new_flg != 0) ? true : false);
				}
			} else {
				var window = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.WEAPON_CARD,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					string.Empty,
					string.Empty,
					DialogResult) as WeaponCardDialog;
				if(window != null) {
					window.SetCardData(null, false);
				}
			}
		}

		// ダイアログ終了
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// The current dialog is closed before the next one is added.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// ガチャ結果再生
			if (m_data != null)
			{
				// End is reached only after the last card dialog is closed. With null data the
				// scene ends after the single dialog.
				if (m_open_idx < m_data.GetPlayCount())
				{
					// For example, with 3 cards: OpenProc shows card 0, the closes show cards 1
					// and 2, and the third close sets End.
					InitDialog(m_open_idx);
					m_open_idx++;
				}
				else
				{
					m_seq = SEQ.End;
				}
			}
			else
			{
				m_seq = SEQ.End;
			}
		}

		public void Init(Data.GachaRestoreData data) {
			// ガチャの色を元にロッカーの色を設定
			if(data != null) {
				int		play_count	= data.GetPlayCount();
				int		locker_color	= data.LockerColor;
				if(m_BoxList != null) {
					// If more cards were played than there are boxes, no box is initialized and
					// none becomes active.
					if(play_count <= m_BoxList.Length) {
						for(int count = 0;count < play_count;count++) {
							GachaMovieBoxController		controller	= m_BoxList[count];
							if(controller != null) {
								controller.Init( GachaColorLottery.ConvertColor(locker_color, count) );
							}
						}
					}
				}
			}

			// Stored even when null; the open and dialog steps then treat the play count as 1.
			m_data	= data;
		}

		public void StartOpenLocker() {
			// The guard makes repeat calls, including GachaMovie's locker step, no-ops once
			// opening has begun.
			if(m_seq == SEQ.None) {
				int		play_count		= 1;
				if(m_data != null) {
					play_count	= m_data.GetPlayCount();
				}
				for(int count = 0;count < play_count;count++) {
					GachaMovieBoxController		controller	= GetBoxController(count);
					if(controller != null) {
						controller.StartAnimation(false);
					}
				}
				m_seq	= SEQ.Open;
			}
		}

		public void StartAllLocker() {
			// The state stays None, so StartOpenLocker can still run afterwards.
			if(m_seq == SEQ.None) {
				int		play_count		= 1;
				if(m_data != null) {
					play_count	= m_data.GetPlayCount();
				}
				for(int count = 0;count < play_count;count++) {
					GachaMovieBoxController		controller	= GetBoxController(count);
					if(controller != null) {
						controller.StartAnimation(true);
					}
				}
			}
		}

		// 終わっているかどうか
		public bool IsEnd() {
			return (m_seq == SEQ.End) ? true : false;
		}

		// ボックスコントローラを取得する
		public GachaMovieBoxController GetBoxController(int idx) {
			if(m_BoxList != null) {
				// Out-of-range indexes return null, and callers skip those slots.
				if(idx > -1 && idx < m_BoxList.Length) {
					return m_BoxList[idx];
				}
			}
			return null;
		}
	}
}

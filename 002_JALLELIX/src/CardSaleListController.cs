/*
 * Manages the selection of cards to sell: it tracks up to CardSelectMax selected cards, shows
 * their count and summed price, and starts a confirmed sale through ConnectRequestCallback. Every
 * tap handler does nothing unless m_seq is Main, which only SetEnable(true) sets. Icon taps toggle
 * a selection and adjust the price incrementally. Activate, clear, sort and sale completion
 * recompute the price from the list instead. A selection saved on the way to CardDetail is
 * restored in Start, with locked cards dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JALLELIX.Data;
namespace JALLELIX
{
	public class CardSaleListController : JallelixBehaviour
	{
		public enum SEQ
		{
			None = -1,		// 無し
			Wait = 0,		// 待機
			Main,			// メイン
		}

		/// <summary>
		/// Upper limit on selected cards, enforced in OnSelectedCardChanged and shown as the
		/// denominator of the selection label.
		/// </summary>
		public const int CardSelectMax = 20;		// 選択数

		[SerializeField]
		private CardIconListControl m_CardIconListControl;	// アイコン一覧コントローラ
		
		[SerializeField]
		private UILabel m_CardNumLabel;			// 最大数ラベル
		
		[SerializeField]
		private UILabel m_SelectNumLabel;		// 選択数ラベル

		[SerializeField]
		private UISpriteButton m_SortButton;		// ソートボタン

		[SerializeField]
		private UISpriteButton m_SaleButton;		// 売却ボタン

		[SerializeField]
		private UISpriteButton m_ClearButton;		// クリアボタン

		[SerializeField]
		private UILabel m_SaleSumLabel;				// 売却額ラベル

		/// <summary>
		/// Holds the card data objects themselves. CardSaleController copies this list when leaving
		/// for CardDetail.
		/// </summary>
		public List<Card> SelectedCardList { get; private set; }						// 選択中カード一覧
		public Action<IEnumerable<int>, Action> ConnectRequestCallback{ get; set; }		// 接続リクエスト

		private SEQ m_seq = SEQ.None;	// シーケンス
		/// <summary>
		/// Running total of selected card prices, changed per tap and recomputed by SetSalePrice.
		/// CheckSaleStart_Coroutine reads it for the confirmation text.
		/// </summary>
		private int salePrice;

		/// <summary>
		/// Awakeイベント
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			SelectedCardList = new List<Card>();

			// アイコンリストコントローラ
			if (m_CardIconListControl != null)
			{
				m_CardIconListControl.SelectedCardChanged += OnSelectedCardChanged;
			}

			// ソートボタン
			if (m_SortButton != null)
			{
				m_SortButton.SetTapEvent(OnTapedSortButton);
			}

			// 売却ボタン
			if (m_SaleButton != null)
			{
				m_SaleButton.SetTapEvent(OnTapedSaleButton);
			}

			// クリアボタン
			if (m_ClearButton != null)
			{
				m_ClearButton.SetTapEvent(OnTapedClearButton);
			}

			// Input stays blocked until CardSaleController calls SetEnable(true) after the
			// slide-in.
			m_seq = SEQ.None;

			salePrice = 0;
			SetSaleSumLabel( salePrice );
		}

		/// <summary>
		/// Startイベント
		/// </summary>
		protected override void Start()
		{
			base.Start();
		
			// シーンから戻ってきた時
			if( SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "CardDetail" )
			{
				// シーン遷移時に保存していた、「選択している売却対象」を持つように
				var data = SingletonMonoBehaviour<GameManager>.Instance.Player.CardSaleRestoreData;
				if( data.SelectedSaleCardList != null )
				{
					// ロックされているカードを除外する
					for( var i = data.SelectedSaleCardList.Count - 1; i >= 0; --i )
					{
						// Locked cards are dropped so they cannot be sold. The loop runs backwards
						// so RemoveAt does not shift entries that are still to be checked.
						if( data.SelectedSaleCardList[i].IsLock )
						{
							data.SelectedSaleCardList.RemoveAt( i );
						}
					}

					// The filtered list is copied, and the saved data is cleared below so a later
					// visit does not restore it again.
					this.SelectedCardList = new List<Card>( data.SelectedSaleCardList );
				}
				data.Clear();
			}
		}

		/// <summary>
		/// 表示
		/// </summary>
		public void Activate( bool isRestoreScrollPos )
		{
			// オブジェクトをアクティブに
			this.gameObject.SetActive(true);

			// カード数ラベルを設定
			SetCardNumLabel( SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.Count, SingletonMonoBehaviour<GameManager>.Instance.Player.CardNumMax );
			// 選択数ラベルを設定
			SetSelectNumLabel( this.SelectedCardList.Count );

			// アイコンリストコントローラ
			if (m_CardIconListControl != null)
			{
				// カードアイコン一覧を初期化
				m_CardIconListControl.IsRestoreScrollPos = isRestoreScrollPos;
				// Rebuilds the icons with the sale filter and the current sort, then marks the
				// held selection and recomputes the price from it.
				m_CardIconListControl.Initialize(CardIconListControl.FilterType.Sale, Sort.GetSortDataList(true), -1);
				m_CardIconListControl.SetAllSelected(this.SelectedCardList);
				this.SetSalePrice();
			}
		}

		/// <summary>
		/// カード数ラベル設定
		/// </summary>
		/// <param name="current">現在のカード数</param>
		/// <param name="max">最大のカード数</param>
		private void SetCardNumLabel(int current, int max)
		{
			if (m_CardNumLabel != null)
			{
				m_CardNumLabel.text = current + "/" + max;
			}
		}

		/// <summary>
		/// 選択数ラベル設定
		/// </summary>
		/// <param name="current">現在の選択数</param>
		private void SetSelectNumLabel(int current)
		{
			if (m_SelectNumLabel != null)
			{
				// Example: 3 selected reads 3/20 and enables the sale button, while 0 selected
				// disables it.
				m_SelectNumLabel.text = current + "/" + CardSelectMax;
			}
			if( m_SaleButton != null )
			{
				if( current > 0 )
				{
					m_SaleButton.SetEnable();
				}
				else
				{
					m_SaleButton.SetDisable();
				}
			}
		}

		/// <summary>
		/// 売却額合計ラベル設定
		/// </summary>
		/// <param name="sum">売却額合計</param>
		private void SetSaleSumLabel(int sum)
		{
			if( m_SaleSumLabel != null )
			{
				m_SaleSumLabel.text = sum.ToString();
			}
		}

		/// <summary>
		/// 売却額計算
		/// </summary>
		private int GetSalePrice()
		{
			int sum = 0;
			foreach( var card in this.SelectedCardList)
			{
				// Null entries are skipped, so they add nothing to the total.
				if( card != null )
				{
					sum += card.Price;
				}
			}

			return sum;
		}

		/// <summary>
		/// 売却額更新
		/// </summary>
		private void SetSalePrice()
		{
			this.salePrice = this.GetSalePrice();
			this.SetSaleSumLabel( salePrice );
		}

		/// <summary>
		/// ソートボタンタップ時のイベント
		/// </summary>
		private void OnTapedSortButton(GameObject sender)
		{
			// メインシーケンスじゃなければ何もしない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			// ソートダイアログを表示
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.SORT, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, OnClosingDialog);
		}

		/// <summary>
		/// 売却ボタンタップ時のイベント
		/// </summary>
		private void OnTapedSaleButton(GameObject sender)
		{
			// メインシーケンスじゃなければ何もしない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			StartCoroutine(CheckSaleStart_Coroutine());
		}

		private IEnumerator CheckSaleStart_Coroutine()
		{
			// ダイアログが有る場合のみ処理を行う
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
			if (dialog_mgr != null)
			{
				GameManager game_mgr = SingletonMonoBehaviour<GameManager>.Instance;
				string header = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.ARMAMENT_SALE_CAPTION);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.ARMAMENT_SALE_CONFIRMATION_CONTENT);

				int price = this.salePrice;
				int money = 0;
				bool isHighRarity = false;
				
				if (game_mgr != null)
				{
					var player = game_mgr.Player;
					if ( player != null)
					{
						money = player.GameMoney;
					}
				}

				if( this.SelectedCardList != null )
				{
					// If any selected card ranks above Rare in the enum's order, the confirmation
					// text is swapped for the high-rarity caveat.
					isHighRarity = this.SelectedCardList.Any( p => p.Rarity > Rarity.Rare );
				}

				if( isHighRarity )
				{
					body = JallelixStringList.GetString( JallelixStringList.Category.Popup, JallelixStringList.Popup.SALE_HIGH_RARITY_CAVEAT_CONTENT );
				}

				// Both texts take {0} as the current money and {1} as the money after the sale:
				// holding 1000 with 350 selected gives 1000 and 1350.
				body = string.Format( body, money, money + price );
				var dialog = dialog_mgr.AddDialog( DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, header, body );

				// The coroutine yields each frame until the player answers.
				while (!dialog.IsFinished)
				{
					yield return null;
				}

				// Only YES sends the request; NO still falls through to closing the dialog.
				if ( dialog.Result == DialogManager.DIALOG_RESULT.YES )
				{
					// 売却リクエスト発行
					if (ConnectRequestCallback != null)
					{
						IEnumerable<int> card_ids = null;
						if( this.SelectedCardList != null )
						{
							// Select is lazy, so the IDs are read from the list only when the
							// request enumerates them.
							card_ids = this.SelectedCardList.Select( (Card card) => { return card.No; } );
						}

						if( card_ids != null)
						{
							// OnConnectComplete runs after CardSale has applied the result, so the
							// rebuild there sees the reduced card list.
							ConnectRequestCallback( card_ids, OnConnectComplete );
						}
					}
				}

				// ダイアログを閉じる
				dialog_mgr.CloseDialog();
			}
		}

		/// <summary>
		/// クリアボタンタップ時のイベント
		/// </summary>
		private void OnTapedClearButton(GameObject sender)
		{
			// メインシーケンスじゃなければ何もしない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			this.ClearSelected();
		}

		/// <summary>
		/// クリア
		/// </summary>
		private void ClearSelected()
		{
			if (m_CardIconListControl != null)
			{
				m_CardIconListControl.ClearAllSelected();
			}

			if (this.SelectedCardList != null)
			{
				// Removes every non-null entry, then the label and price are refreshed from what
				// remains.
				this.SelectedCardList.RemoveAll( (Card c) => { return c != null; } );
				this.SetSelectNumLabel( SelectedCardList.Count );
			}

			this.SetSalePrice();
		}

		/// <summary>
		/// ダイアログを閉じた時
		/// </summary>
		/// <param name="_result">ダイアログの結果</param>
		private void OnClosingDialog(DialogManager.DIALOG_RESULT _result)
		{
			// メインシーケンスでなければ通知を受け取らない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			switch (_result)
			{
				// After the sort dialog is confirmed, the icons are rebuilt with the new sort and
				// the selection is cleared along with them.
				case DialogManager.DIALOG_RESULT.OK:
					// アイコンリストコントローラ
					if (m_CardIconListControl != null)
					{
						// カードアイコン一覧を初期化
						m_CardIconListControl.Initialize(CardIconListControl.FilterType.Sale, Sort.GetSortDataList(true), -1);
					}

					this.ClearSelected();

					break;
			}
		}

		/// <summary>
		/// 選択されたカードが変更された時
		/// </summary>
		/// <param name="sender">押されたカードアイコン</param>
		private void OnSelectedCardChanged(GameObject sender)
		{
			// メインシーケンスでなければ通知を受け取らない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			CardIconButton card = null;

			// ボタンが押されたオブジェクトを保存しておく
			if (sender != null)
			{
				card = sender.GetComponent<CardIconButton>();
			}

			if (card != null)
			{
				// The toggle happens first. Over the limit, it is undone and the method returns
				// before any label changes.
				card.IsSelected = !card.IsSelected;
				if( SelectedCardList != null )
				{
					if (card.IsSelected == true)
					{
						// 上限以上のカードは出せない
						if (SelectedCardList.Count >= CardSelectMax)
						{
							// Example: with 20 already selected, a 21st tap flips the icon on and
							// straight back off.
							card.IsSelected = false;
							return;
						}

						SelectedCardList.Add(card.Data);
						// Example: selecting cards priced 100 and 250 gives 350, and deselecting
						// the 100 card leaves 250.
						salePrice += card.Data.Price;
					}
					else
					{
						SelectedCardList.Remove(card.Data);
						salePrice -= card.Data.Price;
					}

					this.SetSelectNumLabel( SelectedCardList.Count );
					this.SetSaleSumLabel(salePrice);
				}
			}
		}
	
		/// <summary>
		/// 接続完了通知
		/// </summary>
		private void OnConnectComplete()
		{
			var gameMgr = SingletonMonoBehaviour<GameManager>.Instance;
			JALLELIX.Data.Player playerData = null;
			var cardNum = 0;
			var cardMax = 0;
			if (gameMgr != null)
			{
				playerData = gameMgr.Player;
			}

			if (m_CardIconListControl != null)
			{
				// カードアイコン一覧を初期化
				m_CardIconListControl.Initialize(CardIconListControl.FilterType.Sale, Sort.GetSortDataList(true), -1);
			}

			this.ClearSelected();
			
			if (playerData != null)
			{
					// cardNum and cardMax stay 0 when there is no player data, so the label reads
					// 0/0.
					if (playerData.CardList != null)
					{
						cardNum = playerData.CardList.Count;
					}
				cardMax = playerData.CardNumMax;
			}
			// カード数ラベルを設定
			SetCardNumLabel(cardNum, cardMax);
		}

		/// <summary>
		/// 有効・無効切替
		/// </summary>
		/// <param name="flg">true: 有効 / false: 無効</param>
		public void SetEnable(bool flg)
		{
			// True opens input by setting Main. False sets Wait, under which every handler ignores
			// taps and icon changes.
			if (flg == true)
			{
				m_seq = SEQ.Main;
			}
			else
			{
				m_seq = SEQ.Wait;
			}
		}
	}
}

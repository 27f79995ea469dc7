/*
 * Runs the sale screen's sequence from fade-in through to leaving for CardTop, and gates sell
 * requests so input waits while one is pending. Update advances m_seq: FadeIn waits for the global
 * fade, SlideIn waits for the forward tween and then enables the list, Main is idle, and SlideOut
 * waits for the reverse tween before requesting CardTop. Requests from CardSaleListController pass
 * through OnConnectRequest to the CardSale callback, holding m_seq at Connect until completion.
 * The selection is saved when leaving for CardDetail so the list can restore it.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using JALLELIX.Api.Response;
using JALLELIX.Data;
namespace JALLELIX
{
	public class CardSaleController : JallelixBehaviour
	{
		/// <summary>
		/// 状態
		/// </summary>
		public enum STATE
		{
			Sale,		// 売却中
			Num,		// 数
		}

		// シーケンス
		public enum SEQ
		{
			None = -1,		// シーケンス無し
			FadeIn,			// フェードイン
			SlideIn,		// スライドイン
			Main,			// 表示メイン
			SlideOut,		// スライドアウト
			FadeOut,		// フェードアウト
			Connect,		// 接続中
		}

		/// <summary>
		/// Starts at None and becomes FadeIn in Awake. FadeOut and None have no case in Update, so
		/// the sequence stops there.
		/// </summary>
		private SEQ m_seq = SEQ.None;	// シーケンス
		private STATE m_state;			// 状態
		/// <summary>
		/// Assigned by CardSale in its Start. Without it, OnConnectRequest does nothing and the
		/// sequence stays in Main.
		/// </summary>
		public Action<IEnumerable<int>, Action> ConnectRequestCallback{ get; set; }													// 接続リクエスト

		[SerializeField]
		private CommonMenu m_CommonMenu;					// 共通メニュー
		
		[SerializeField]
		private CardSaleListController m_SaleListController;	// 売却カードリストコントローラ
		
		[SerializeField]
		private TweenAnimationController m_TweenController;		// スライドトゥイーンコントローラ

		/// <summary>
		/// Awakeイベント
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// シーケンスは「フェードイン」
			m_seq = SEQ.FadeIn;
		}
		/// <summary>
		/// Startイベント
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// 状態を「売却」に遷移
			SetState(STATE.Sale);

			if (m_SaleListController != null)
			{
				m_SaleListController.ConnectRequestCallback = this.OnConnectRequest;	// リクエスト接続
			}

			if (m_CommonMenu != null)
			{
				m_CommonMenu.TapedBackButton += OnTapedBackButton;	// 戻る
				m_CommonMenu.SetTitleLabel(JallelixStringList.Info.ORGANIZATION_SALE_TITLE);
				m_CommonMenu.CurrentScene.RequestChangingScene += OnRequestChangingScene;
			}
		}
		/// <summary>
		/// 更新イベント
		/// </summary>
		protected override void Update()
		{
			base.Update();

			var gameManager = SingletonMonoBehaviour<GameManager>.Instance;

			switch(m_seq)
			{
				// フェードイン
				case SEQ.FadeIn:
					// フェード中なら何もしない
					if (gameManager != null && gameManager.IsFade())
					{
						break;
					}
					// スライド開始
					if (m_TweenController != null)
					{
						// Plays the slide forward; Play(false) in OnTapedBackButton runs the same
						// tween in reverse.
						m_TweenController.Play(true);
					}
					// シーケンスはスライドイン
					m_seq = SEQ.SlideIn;
					break;
				// スライドイン
				case SEQ.SlideIn:
					// トゥイーンが再生中なら何もしない
					if (m_TweenController != null && m_TweenController.IsPlay())
					{
						break;
					}
					// 売却スクロールビューを開始
					if (m_SaleListController != null)
					{
						m_SaleListController.SetEnable(true);
					}
					// シーケンスは表示メイン
					m_seq = SEQ.Main;
					break;
				case SEQ.SlideOut:
					if (m_TweenController != null && m_TweenController.IsPlay())
					{
						break;
					}
					if (m_CommonMenu != null)
					{
						// カードトップへ戻る
						m_CommonMenu.CurrentScene.RequestChangeScene("CardTop");
					}
					m_seq = SEQ.FadeOut;
					break;
				case SEQ.Connect:
					// 通信コールバックが呼ばれるまで待つ
					break;
			}
		}

		/// <summary>
		/// 戻るボタンタップ時のイベント
		/// </summary>
		private void OnTapedBackButton(GameObject sender)
		{

			// メインじゃなければ何もしない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			// Ignoring taps outside Main keeps the exit from starting twice, or during a fade,
			// slide or pending request.
			switch (m_state)
			{
				// 売却中
				case STATE.Sale:
					if (m_TweenController != null)
					{
						// スライド開始
						m_TweenController.Play(false);
					}
					if (m_SaleListController != null)
					{
						m_SaleListController.SetEnable(false);
					}
					m_seq = SEQ.SlideOut;
					break;
			}
		}

		/// <summary>
		/// 状態を設定
		/// </summary>
		/// <param name="state">状態</param>
		private void SetState(STATE state)
		{
			m_state = state;

			switch (m_state)
			{
				// 売却中
				case JALLELIX.CardSaleController.STATE.Sale:
					if (m_CommonMenu != null)
					{
						// Start sets the title again with ORGANIZATION_SALE_TITLE right after this
						// call. The list is shown without restoring its scroll position, and only
						// when the common menu is assigned.
						m_CommonMenu.SetTitleLabel(1);
						if (m_SaleListController != null)
						{
							m_SaleListController.Activate( false );		// 表示
						}
					}
					break;
			}
		}

		// =================================================
		// 各種通信
		// =================================================

		/// <summary>
		/// リクエスト接続通知
		/// </summary>
		/// <param name="card_ids">カードID一覧</param>
		/// <param name="callback">コールバック</param>
		private void OnConnectRequest( IEnumerable<int> card_ids, Action callback)
		{
			// メインじゃなければ何もしない
			if (m_seq != SEQ.Main)
			{
				return;
			}

			if (ConnectRequestCallback != null)
			{
				// Set before the request call, so a request that finishes at once still ends in Main.
				m_seq = SEQ.Connect;
				// The wrapper runs the list's own completion first, then reopens input by
				// returning to Main.
				ConnectRequestCallback( card_ids,
					() =>
					{
						if( callback != null )
						{
							callback();
						}
						m_seq = SEQ.Main;
					} );
			}
		}

		private void OnRequestChangingScene( string name )
		{
			// The list is copied so later edits to the selection do not change the saved data.
			// CardSaleListController.Start reads it back when the previous scene is CardDetail.
			if( name == "CardDetail" )
			{
				// シーン遷移時に、選択状態などを保存しておく
				var data = SingletonMonoBehaviour<GameManager>.Instance.Player.CardSaleRestoreData;
				data.SelectedSaleCardList = new List<Data.Card>(m_SaleListController.SelectedCardList);
			}
		}
	}
}

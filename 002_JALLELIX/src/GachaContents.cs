/*
 * Fills one gacha panel's single, multi and detail buttons from a list of gacha entries and passes
 * taps on to the Action properties. Initialize treats the first entry as the single-play data and
 * the second as the multi-play data. For a friend-point gacha the multi button instead reuses the
 * single entry. Its play count is worked out from the player's points, and the same count decides
 * which buttons are enabled. Each tap handler drops taps made while the enclosing scroll view is
 * dragging, then invokes its Action with the stored entry. Initialize must run before any tap so
 * that the entries and the gacha type are in place.
 */
using UnityEngine;
using System.Collections.Generic;
using JALLELIX.Api.Response;

namespace JALLELIX { 
	public class GachaContents : JallelixBehaviour {
		/// <summary>
		/// Receives m_single_data, which is null when Initialize got a null or empty list.
		/// </summary>
		public System.Action<Api.Response.Gacha>                    TapedSingleGachaButton { get; set; }	// 単発ガチャボタン押下通知
		public System.Action<Api.Response.Gacha>                    TapedMultiGachaButton { get; set; }  // 連続ガチャボタン押下通知
		/// <summary>
		/// Receives the detail URL and the stored gacha type, and is only invoked when a non-empty
		/// URL is found.
		/// </summary>
		public System.Action<string, GachaType>        TapedDetailGachaButton { get; set; }   // ガチャ詳細ボタン押下通知
		[HeaderAttribute("バナーオブジェクト")]
		[SerializeField]
		private GameObject m_BannerObj                  = null;                         // バナーオブジェクト
		[HeaderAttribute("シングルボタン")]
		[SerializeField]
		private UISpriteButton m_SingleGachaButton      = null;                         // 単発ガチャボタン
		[SerializeField]
		[HeaderAttribute("連続ボタン")]
		private UISpriteButton m_MultiGachaButton       = null;                         // 連続ガチャボタン
		[SerializeField]
		[HeaderAttribute("ガチャ詳細ボタン")]
		private UISpriteButton m_DetailGachaButton      = null;                         // ガチャ詳細ボタン
		[SerializeField]
		[HeaderAttribute("連続ボタン用ガチャラベルテキスト")]
		private string m_MultiGachaText                 = string.Empty;                 // 連続ガチャボタンに表示するテキスト
		[HeaderAttribute("連続ボタン用ガチャラベル")]
		[SerializeField]
		private UILabel m_MultiGachaLabel               = null;                         // 連続ガチャボタンのテキストスロット
		[SerializeField]
		[HeaderAttribute("消費エビチケラベルテキスト")]
		private string m_JallelixTicketCreditText            = "消費　{0}枚";                // 消費エビチケ数テキスト
		[SerializeField]
		[HeaderAttribute("単発ボタン用消費ラベル")]
		private UILabel m_SingleCreditLabel             = null;                         // 単発ガチャボタンの消費エビチケ数テキスト
		[SerializeField]
		[HeaderAttribute("連続ボタン用消費ラベル")]
		private UILabel m_MultiCreditLabel              = null;                         // 連続ガチャボタンの消費エビチケ数テキスト
		[HeaderAttribute("消費フレンドポイントラベルテキスト")]
		[SerializeField]
		private string m_FriendPointCreditText          = "消費　{0}Pt";                // フレンドポイントガチャ消費テキスト
		// レスポンスのガチャデータ
		private Api.Response.Gacha m_single_data                     = null;                          // 単発ガチャデータ
		/// <summary>
		/// For a friend gacha, Initialize overwrites this with the single entry, so both fields
		/// then refer to the same entry.
		/// </summary>
		private Api.Response.Gacha m_multi_data                      = null;                          // 連続ガチャデータ
		/// <summary>
		/// Only set when a detail button is assigned and single data exists; otherwise it keeps its
		/// earlier value.
		/// </summary>
		private GachaType    type;
		protected override void Start() {
			base.Start();
		}
		// ガチャボタンのリストをもとに初期化
		public void Initialize(List<Api.Response.Gacha> datas) {
			// Both fields are cleared first, so re-initializing with a shorter list drops the old
			// entries. For example, a one-entry list leaves m_multi_data null.
			m_single_data = null;
			m_multi_data = null;
			// ガチャデータ設定
			if(datas != null) {
				int length = datas.Count;
				if(length > 0) {
					m_single_data = datas[0];
					if(length > 1) {
						m_multi_data = datas[1];
					}
				}
			}
			// Decided from the first entry alone. It chooses point versus ticket label text for
			// both buttons and switches the multi button to a count based on the player's points.
			bool isFriendGacha = GachaResponseRapper.IsFriendGacha(m_single_data);
			// 単発ボタン初期化
			if(m_SingleGachaButton != null) {
				// A missing single entry hides the button, but its tap event is still registered.
				m_SingleGachaButton.gameObject.SetActive( m_single_data != null );
				m_SingleGachaButton.SetTapEvent( OnTapedSingleGachaButton );
				if( m_SingleCreditLabel != null && m_single_data != null) {
					int credit = 0;
					// 消費エビチケ一枚分を求める
					if( m_single_data.play_count > 0 ) {
						// Cost of one play, using integer division: credit 500 over play_count 10
						// gives 50. A play_count of 0 or less leaves the cost at 0.
						credit = m_single_data.credit / m_single_data.play_count;
					}
					// テキスト設定
					if(isFriendGacha == true) {
						m_SingleCreditLabel.text = string.Format( m_FriendPointCreditText, credit );
					} else {
						m_SingleCreditLabel.text = string.Format( m_JallelixTicketCreditText, credit );
					}
				}
			}
			// 連続ボタン初期化
			if(m_MultiGachaButton != null) {
				int play_count = 0;
				int credit = 0;
				if(m_single_data != null && isFriendGacha == true) {
					// For a friend gacha, the count is how many plays the player's points cover,
					// capped by GachaResponseRapper.GetFriendPlayMax.
					play_count = CalcFriendMultiNum(m_single_data);
					SetFriendButtonPlayCount(play_count);
					// Here credit is the single entry's per-play cost. For example, credit 200 and
					// count 5 give 1000. A count below 2 shows the cost of 2 plays, 400, which
					// matches the "2" written on the label further down.
					credit = play_count * m_single_data.credit;
					if(play_count < 2) {
						credit = 2 * m_single_data.credit;
					}
					// Multi taps then pass the single entry to TapedMultiGachaButton.
					m_multi_data = m_single_data;
				} else if( m_multi_data != null) {
					play_count = m_multi_data.play_count;
					credit = m_multi_data.credit;
				}
				// For a ticket gacha with no second entry, the multi button stays hidden.
				m_MultiGachaButton.gameObject.SetActive( m_multi_data != null );
				m_MultiGachaButton.SetTapEvent( OnTapedMultiGachaButton );
				if( m_MultiGachaLabel != null ) {
					// Counts of 0 or 1 still show "2", the same fallback used for the friend-gacha
					// credit above.
					if(play_count > 1) {
						m_MultiGachaLabel.text = string.Format( m_MultiGachaText, play_count.ToString() );
					} else {
						m_MultiGachaLabel.text = string.Format( m_MultiGachaText, "2" );
					}
				}
				if( m_MultiCreditLabel != null ) {
					if(isFriendGacha == true) {
						m_MultiCreditLabel.text = string.Format( m_FriendPointCreditText, credit.ToString() );
					} else {
						m_MultiCreditLabel.text = string.Format( m_JallelixTicketCreditText, credit.ToString() );
					}		
				}
			}
			// ガチャ詳細ボタン初期化
			if(m_DetailGachaButton != null) {
				// The type is taken from the single entry and is later passed along with the
				// detail URL.
				m_DetailGachaButton.SetTapEvent( OnTapedDetailGachaButton );
				if(m_single_data != null) {
					type = (GachaType)m_single_data.gacha_type;
				}
			}
		}
		// 選択状態にする
		public void Select(int _id) {

		}

		// シングルガチャボタン押下時の呼ばれる関数
		private void OnTapedSingleGachaButton(GameObject sender) {
			if( sender == null ) {
				return;
			}
			// The button's UIDragScrollView points at the scroll view it sits in. A tap that
			// arrives while that view is dragging is discarded, so a scroll gesture does not start
			// a gacha.
			UIDragScrollView dragScrollView = sender.GetComponent<UIDragScrollView>();
			if(dragScrollView != null) {
				UIScrollView scrollView = dragScrollView.scrollView;
				if(scrollView != null ) {
					if(scrollView.isDragging) {
						// ドラッグ中なら振動などで判定しない
						return;
					}
				}
			}

			if( TapedSingleGachaButton != null ) {
				TapedSingleGachaButton(m_single_data);
			}
		}
		// マルチガチャボタン押下
		private void OnTapedMultiGachaButton(GameObject sender) {
			if( sender == null ) {
				return;
			}
			// Same drag filter as the single button, so swiping across the list never fires the
			// multi callback.
			UIDragScrollView dragScrollView = sender.GetComponent<UIDragScrollView>();
			if(dragScrollView != null) {
				UIScrollView scrollView = dragScrollView.scrollView;
				if(scrollView != null ) {
					if(scrollView.isDragging) {
						// ドラッグ中なら振動などで判定しない
						return;
					}
				}
			}

			if( TapedMultiGachaButton != null ) {
				TapedMultiGachaButton(m_multi_data);
			}
		}
		// ガチャ詳細ボタン押下
		private void OnTapedDetailGachaButton(GameObject sender) {
			if(sender == null) {
				return;
			}
			UIDragScrollView dragScrollView = sender.GetComponent<UIDragScrollView>();
			if(dragScrollView != null) {
				UIScrollView scrollView = dragScrollView.scrollView;
				if(scrollView != null) {
					if(scrollView.isDragging) {
						// ドラッグ中なら振動などで判定しない
						return;
					}
				}
			}

			if( TapedDetailGachaButton != null ) {
				// The URL comes from the single entry first and the multi entry second. An empty
				// or null result means the callback is never called.
				string url	= string.Empty;
				if(m_single_data != null) {
					url = m_single_data.url;
				} else if(m_multi_data != null) {
					url	= m_multi_data.url;
				}
				if( string.IsNullOrEmpty(url) == false ) {
					TapedDetailGachaButton(url,type);
				}
			}
		}

		// エビポイントからマルチガチャ回数を取得
		private int CalcFriendMultiNum(Api.Response.Gacha gacha) {
			// Returns 0 for a null gacha, a missing GameManager or Player, or a credit of 0 or
			// less, and the caller then disables both buttons.
			int num = 0;
			if(gacha != null) {
				GameManager  gameMgr	= SingletonMonoBehaviour<GameManager>.Instance;
				Data.Player		player	= null;
				if(gameMgr != null) {
					player	= gameMgr.Player;
				}
				if(player != null) {
					if(gacha.credit > 0) {
						// Integer division of the player's points by the cost per play: 1250
						// points at credit 200 gives 6, which is then capped at the friend play
						// maximum.
						num = player.JallelixPoint / gacha.credit;
						if(num > GachaResponseRapper.GetFriendPlayMax()) {
							num = GachaResponseRapper.GetFriendPlayMax();
						}
					}
				}
			}
			return num;
		}

		// フレンドガチャ時にガチャ回数が0回だったらボタンを無効化する
		private void SetFriendButtonPlayCount(int count) {
			// A count of 2 or more enables both buttons, a count of 1 enables only the single
			// button, and 0 disables both.
			if(count > 1) {
				if(m_SingleGachaButton != null) {
					m_SingleGachaButton.SetEnable();
				}
				if(m_MultiGachaButton != null) {
					m_MultiGachaButton.SetEnable();
				}
			} else if(count > 0) {
				if(m_SingleGachaButton != null) {
					m_SingleGachaButton.SetEnable();
				}
				if(m_MultiGachaButton != null) {
					m_MultiGachaButton.SetDisable();
				}
			} else {
				if(m_SingleGachaButton != null) {
					m_SingleGachaButton.SetDisable();
				}
				if(m_MultiGachaButton != null) {
					m_MultiGachaButton.SetDisable();
				}
			}
		}
		// ガチャデータを取得する
		public Api.Response.Gacha GetGachaData() {
			// The single entry is preferred; the multi entry is only returned when no single entry
			// was stored.
			if(m_single_data != null) {
				return m_single_data;
			}
			return m_multi_data;
		}
		// バナーの画像設定
		public void SetBannerTexture(Texture2D tex) {

			if( m_BannerObj != null ) {
				// The banner object needs a UITexture component; without one the call has no
				// effect.
				UITexture banner = m_BannerObj.GetComponent<UITexture>();
				if(banner != null ) {
					banner.mainTexture = tex;
				}
			}
		}
	}
}

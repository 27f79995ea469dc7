/*
 * Wires the friend top screen's buttons to public callbacks and fills in the friend count label.
 * Start reads the current and maximum friend counts from the player held by GameManager, registers
 * one private tap handler per configured button according to its type, and formats the label. Each
 * handler passes a tap on to its matching callback only after SetEnable(true) has put the screen
 * in the Enable state, so the owner decides when taps get through. SetButtonMark shows or hides
 * the mark object of every entry with a given type.
 */
using System;
using JALLELIX.Data;
using UnityEngine;

namespace JALLELIX {
	// フレンド（TOP画面）
	public class FriendTopController : JallelixBehaviour {
		// オブジェクトとイベントのセット用クラス
		[System.Serializable]
		public class ButtonEvent {
			// ボタンのオブジェクト
			public UISpriteButton m_button;

			// マークのオブジェクト
			public GameObject m_mark;

			// ボタンの種類
			public BUTTON_TYPE m_type;
		}

		// ボタンの種類
		public enum BUTTON_TYPE {
			Privilege,      // エビチケ特権
			Search,         // エビ＃検索
			List,           // お知らせ
			Check,          // 確認
		}

		// オブジェクトとイベントのセット用
		[SerializeField] private ButtonEvent[] m_ButtonEvent;

		// フレンド管理Num
		[SerializeField] private UILabel m_FriendNumLabel;

		// エビ特権ボタン
		public System.Action<GameObject> TapedPrivilegeButton { get; set; }

		// エビ#検索ボタン
		public System.Action<GameObject> TapedSearchButton { get; set; }

		// お知らせボタン
		public System.Action<GameObject> TapedListButton { get; set; }

		// 確認ボタン
		public System.Action<GameObject> TapedCheckButton { get; set; }

		// 状態
		private STATE m_state;

		// 状態
		private enum STATE {
			/// <summary>
			/// Disable is the first member and so the default value of m_state; taps are dropped
			/// until SetEnable(true) is called.
			/// </summary>
			Disable,    // 押せない状態
			Enable,     // 押せる状態
		}

		/// <summary>
		/// Holds the label's authored text, used as a format pattern with the current count as {0}
		/// and the maximum as {1}.
		/// </summary>
		private string m_default_friend_num_text = string.Empty;

		// 初期化
		protected override void Awake() {
			base.Awake();
		}

		// 開始
		protected override void Start() {
			base.Start();

			var game_mgr = GameManager.Instance;	// ゲームマネージャーを取得
			Player player = null;
			// Both counts stay 0 when there is no GameManager or player, so the label still
			// formats and shows 0 and 0.
			var friend_max = 0;			
			var currentFriendNum = 0;
			if(game_mgr != null) {
				player = game_mgr.Player;	// プレイヤーデータを取得
			}
			if(player != null) {
				currentFriendNum = player.CurrentFirendNum;
				friend_max = player.FriendMax;
			}

			if(m_ButtonEvent != null) {
				// Entries that are null or have no button are skipped; several entries with the
				// same type each get the same handler.
				foreach(var btn_evt in m_ButtonEvent) {
					if(btn_evt == null) {
						continue;
					}

					if(btn_evt.m_button != null) {
						// A type with no matching case registers nothing.
						switch(btn_evt.m_type) {
						case BUTTON_TYPE.Privilege:
							// イベントを登録
							btn_evt.m_button.SetTapEvent(OnTapedPrivilegeButton, null, null, null);
							break;
						case BUTTON_TYPE.Search:
							// イベントを登録
							btn_evt.m_button.SetTapEvent(OnTapedSearchButton, null, null, null);
							break;
						case BUTTON_TYPE.List:
							// イベントを登録
							btn_evt.m_button.SetTapEvent(OnTapedListButton, null, null, null);
							break;
						case BUTTON_TYPE.Check:
							// イベントを登録
							btn_evt.m_button.SetTapEvent(OnTapedCheckButton, null, null, null);
							break;
						}
					}
				}
			}

			if(m_FriendNumLabel != null) {
				// The authored text is read before it is overwritten; e.g. a pattern "{0}/{1}"
				// with 3 friends and a maximum of 50 becomes "3/50".
				m_default_friend_num_text = m_FriendNumLabel.text;
				m_FriendNumLabel.text = string.Format(m_default_friend_num_text,currentFriendNum,friend_max);
			}
		}

		// エビ特権ボタンからのイベント受信
		private void OnTapedPrivilegeButton(GameObject sender)
		{
			// Needs both the Enable state and a subscriber, otherwise the tap is silently ignored;
			// the other three handlers follow the same rule.
			if(m_state == STATE.Enable && TapedPrivilegeButton != null)
			{
				TapedPrivilegeButton(sender);	// イベントを発生させる
			}
		}

		// エビ#検索ボタンからのイベント受信
		private void OnTapedSearchButton(GameObject sender)
		{
			if(m_state == STATE.Enable && TapedSearchButton != null)
			{
				TapedSearchButton(sender);	// イベントを発生させる
			}
		}

		// お知らせボタンからのイベント受信
		private void OnTapedListButton(GameObject sender)
		{
			if(m_state == STATE.Enable && TapedListButton != null)
			{
				TapedListButton(sender);	// イベントを発生させる
			}
		}

		// 確認ボタンからのイベント受信
		private void OnTapedCheckButton(GameObject sender)
		{
			if(m_state == STATE.Enable && TapedCheckButton != null)
			{
				TapedCheckButton(sender);	// イベントを発生させる
			}
		}

		// 無効化・有効化
		public void SetEnable(bool flg) {
			if(flg == true) {
				m_state = STATE.Enable;
			} else {
				m_state = STATE.Disable;
			}
		}

		// ボタンのマーク表示切替
		public void SetButtonMark(BUTTON_TYPE button_type, bool vis) {
			if(m_ButtonEvent != null) {
				// Changes every entry of the requested type that has a mark set, whatever m_state
				// is.
				foreach(var btn_evt in m_ButtonEvent) {
					if(btn_evt == null) {
						continue;
					}

					if(btn_evt.m_type == button_type) {
						if(btn_evt.m_mark != null) {
							btn_evt.m_mark.SetActive(vis);
						}
					}
				}
			}
		}
	}
}

/*
 * Runs the paged friend list view: the scroll view, the page label, the previous and next buttons,
 * the friend count label, and an info message shown when there is nothing to list. The buttons and
 * Init call ChangePage, which sets the labels and buttons from the scroll view's friend count and
 * page size. ChangePage then reports the page and size through FrendListRequestCallback, and the
 * owner supplies the entries through SetFriendList. Plate taps are forwarded through
 * OnTapedFriendButton to TapedFriendButton only while SetEnable(true) is in effect.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace JALLELIX
{
	public class FriendListController : JallelixBehaviour
	{
		private enum STATE
		{
			Disable = 0,
			Enable,
		}

		/// <summary>
		/// This state gates both plate taps and the page buttons.
		/// </summary>
		private STATE m_state;						// ユーザーを選択するかどうか
		/// <summary>
		/// SetPage keeps this at or below the last page index. It is -1 when there are no friends.
		/// </summary>
		private int m_page = 0;						// 現在のページ

		// アクセス用
		[SerializeField]
		private FriendListScrollView m_ScrollView;
		[SerializeField]
		private UILabel m_PageLabel;
		[SerializeField]
		private UISpriteButton m_PagePrevButton;
		[SerializeField]
		private UISpriteButton m_PageNextButton;
		[SerializeField]
		private UILabel m_FriendNumLabel;
		[SerializeField]
		private GameObject m_InfoObject;
		[SerializeField]
		private UILabel m_InfoLabel;

		/// <summary>
		/// Start keeps each label's designer text here as a format template. The page label takes
		/// the current and last page, and the count label takes the current and maximum friends.
		/// </summary>
		private string m_default_page_text = string.Empty;
		private string m_default_friend_num_text = string.Empty;

		// フレンド枠タップ操作用
		public System.Action<GameObject> TapedFriendButton { get; set; }
		// リストリクエストの処理
		public System.Action<int,int,bool> FrendListRequestCallback { get; set; }

		/// <summary>
		/// Entries per page. Returns 0 when there is no scroll view.
		/// </summary>
		public int ListMax
		{
			get {
				if (m_ScrollView != null) {
					return m_ScrollView.ListMax;
				}
				return 0;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			m_state = STATE.Disable;
			m_page = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// プレイヤー情報
			GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
			Data.Player player = null;
			int friend_num = 0;
			int friend_max = 0;
			if (gmgr != null) {
				player = gmgr.Player;
			}
			if (player != null) {
				friend_num = player.CurrentFirendNum;
				friend_max = player.FriendMax;
			}

			// スクロールビューのコールバック設定
			if (m_ScrollView != null) {
				m_ScrollView.TapedFriendButton = OnTapedFriendButton;
			}
			if (m_PageLabel != null) {
				// The template is saved before the label is cleared, so the label stays blank
				// until the first SetPage.
				m_default_page_text = m_PageLabel.text;
				m_PageLabel.text = string.Empty;
			}
			if (m_PagePrevButton != null) {
				m_PagePrevButton.SetTapEvent(ChangePagePrev);
			}
			if (m_PageNextButton != null) {
				m_PageNextButton.SetTapEvent(ChangePageNext);
			}
			if (m_FriendNumLabel != null) {
				m_default_friend_num_text = m_FriendNumLabel.text;
				m_FriendNumLabel.text = string.Format(m_default_friend_num_text, friend_num, friend_max);
			}
		}

		/// <summary>
		/// ページ管理を変更する
		/// </summary>
		/// <param name="page"></param>
		/// <param name="max"></param>
		private void SetPage(int page, int max)
		{
			if (m_PageLabel != null) {
				if (page < 0) {
					m_PageLabel.text = string.Empty;
				} else {
					// Shown 1-based, so page 0 with max 2 displays 1 and 3.
					m_PageLabel.text = string.Format(m_default_page_text, page+1, max+1);
				}
			}

			if (m_PagePrevButton != null) {
				if (page < 1) {
					m_PagePrevButton.SetDisable();
				} else {
					m_PagePrevButton.SetEnable();
				}
			}

			if (m_PageNextButton != null) {
				// Next is off on the last page and when there is no list.
				if (page < 0 || page >= max) {
					m_PageNextButton.SetDisable();
				} else {
					m_PageNextButton.SetEnable();
				}
			}

			// Only the upper end is clamped, so -1 is stored as is.
			if (page > max) {
				m_page = max;
			} else {
				m_page = page;
			}
		}

		/// <summary>
		/// ページを変更する
		/// </summary>
		/// <param name="page"></param>
		public void ChangePage(int page)
		{
			int num = 0;
			int list_max = ListMax;
			// Keeps the division below from using a page size of 0.
			list_max = list_max > 0 ? list_max : 1;
			if (m_ScrollView != null) {
				num = m_ScrollView.FriendNum;
			}
			if (num > 0) {
				// Computes the last page index. For example, 12 friends at 5 per page gives
				// (12-1)/5 = 2, so pages 0 to 2, and 10 friends gives 1.
				int page_max = (num-1) / list_max;
				SetPage(page, page_max);
			} else {
				SetPage(-1, 0);
			}
			if (FrendListRequestCallback != null) {
				// Reports the clamped page, not the one that was requested.
				FrendListRequestCallback(m_page, list_max, false);
			}
		}

		/// <summary>
		/// 戻るボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void ChangePagePrev(GameObject sender)
		{
			if (sender == null) {
				return;
			}
			if (m_state != STATE.Enable) {
				return;
			}
			if (m_page > 0) {
				ChangePage(m_page-1);
			}
		}

		/// <summary>
		/// 進むボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void ChangePageNext(GameObject sender)
		{
			if (sender == null) {
				return;
			}
			if (m_state != STATE.Enable) {
				return;
			}
			int num = 0;
			int list_max = 1;
			if (m_ScrollView != null) {
				num = m_ScrollView.FriendNum;
				list_max = m_ScrollView.ListMax;
				list_max = list_max > 0 ? list_max : 1;
			}
			if (num > 0) {
				// This bound is num / list_max. With 10 friends at 5 per page it allows moving
				// from page 1 to page 2, and ChangePage then clamps 2 back to the last page, 1.
				int page_max = num / list_max;
				if (m_page < page_max) {
					ChangePage(m_page+1);
				}
			}
		}

		/// <summary>
		/// リストを作成する
		/// </summary>
		public void Create()
		{
			if (m_ScrollView != null) {
				m_ScrollView.Create();
			}
		}
		/// <summary>
		/// 初期化する
		/// </summary>
		public void Init(int friend_num)
		{
			if (m_ScrollView != null) {
				m_ScrollView.Init(friend_num);
			}
			// An empty list passes -1, which blanks the page label and disables both buttons.
			if (friend_num > 0) {
				ChangePage(0);
			} else {
				ChangePage(-1);
			}
			// プレイヤー情報
			GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
			Data.Player player = null;
			int now_friend_num = 0;
			int friend_max = 0;
			if (gmgr != null) {
				player = gmgr.Player;
			}
			if (player != null) {
				now_friend_num = player.CurrentFirendNum;
				friend_max = player.FriendMax;
			}
			// Skipped until Start has saved the template.
			if (!string.IsNullOrEmpty(m_default_friend_num_text)) {
				if (m_FriendNumLabel != null) {
					m_FriendNumLabel.text = string.Format(m_default_friend_num_text, now_friend_num, friend_max);
				}
			}
		}

		/// <summary>
		/// フレンドリストを更新する
		/// </summary>
		/// <param name="friends"></param>
		public void SetFriendList(List<JALLELIX.Api.Response.Friend> friends)
		{
			if (m_ScrollView != null) {
				m_ScrollView.ResetScrollPosition();
				m_ScrollView.SetParamAll(friends);
			}
			if (m_InfoObject != null) {
				// The info message shows only when the owner passes null, which FriendList does
				// for an empty list or a page with no entries.
				m_InfoObject.SetActive(friends == null);
			}
		}

		/// <summary>
		/// ユーザーボタンを選択できるようにするかどうか
		/// </summary>
		public void SetEnable(bool flg)
		{
			if (flg) {
				m_state = STATE.Enable;
			} else {
				m_state = STATE.Disable;
			}

			if (m_ScrollView != null) {
				m_ScrollView.SetEnable(flg);
			}
		}

		/// <summary>
		/// ページを取得する
		/// </summary>
		/// <returns></returns>
		public int GetPage()
		{
			return m_page;
		}

		/// <summary>
		/// リストの作成が完了しているか確認する
		/// </summary>
		/// <returns></returns>
		public bool IsListCreated()
		{
			if (m_ScrollView != null && m_ScrollView.IsCreated()) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 表示テキストを変更する
		/// </summary>
		public void SetInfoText(string text)
		{
			if (m_InfoLabel != null) {
				m_InfoLabel.text = text;
			}
		}

		/// <summary>
		/// ユーザーボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void OnTapedFriendButton(GameObject sender)
		{
			// スクロール中の判定
			UIDragScrollView drag = sender.GetComponent<UIDragScrollView>();
			// A tap that arrives while the scroll view is being dragged is ignored.
			if (drag != null) {
				UIScrollView scroll_view = drag.scrollView;
				if (scroll_view != null && scroll_view.isDragging) {
					return;
				}
			}

			// Forwarded only while selection is enabled and a handler is set.
			if (m_state == STATE.Enable && TapedFriendButton != null) {
				TapedFriendButton(sender);
			}
		}
	}
}

/*
 * Drives the friend screen in one of two modes: browsing friends, where tapping a plate opens a
 * profile, or reviewing pending requests, where tapping opens an accept/reject dialog. Update
 * steps a state machine from Load through FadeIn and SlideIn to Main, and leaves by SlideOut;
 * Connect and Confirm are entered from Main and return to it. The whole list is fetched through
 * FriendApi into m_friend_list at start and replaced after each successful accept or reject.
 * FriendListController asks for pages through FrendListRequest, and ConnectProc slices the cached
 * array into one page. m_connect_flag is shared by the coroutines and the state machine, and no
 * page is produced while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Api;

using UnityEngine;

namespace JALLELIX
{
	public class FriendList : MetaSceneBehaviour
	{
		/// <summary>
		/// Chosen in Awake from the player's FriendRestoreData. List loads through GetFriendList
		/// and opens profiles on tap. Confirm loads through GetRequestFriendList and answers taps
		/// with the three-button dialog.
		/// </summary>
		public enum TYPE
		{
			List,
			Confirm,
		}

		/// <summary>
		/// Screen states stepped by Update. None and Main do no per-frame work. Main is the only
		/// state that accepts plate taps, page changes and the back button.
		/// </summary>
		private enum SEQ
		{
			None = -1,
			Load,
			FadeIn,
			SlideIn,
			Main,
			SlideOut,
			FadeOut,
			Connect,
			Confirm,
		}

		/// <summary>
		/// Always overwritten in Awake, which falls back to List when there is no restore data.
		/// </summary>
		private TYPE m_type	= TYPE.Confirm;	// リストのタイプ
		private SEQ m_seq	= SEQ.None;		// 状態

		// プレハブアクセス用
		[SerializeField]
		private JALLELIX.CommonMenu m_CommonMenu;
		[SerializeField]
		private FriendListController m_controller;
		[SerializeField]
		private TweenAnimationController m_TweenController;
		[SerializeField]
		private UI2DSprite m_BgSprite;
		[SerializeField]
		private GameObject m_TouchDetect;

		private FriendApi m_api;						// フレンドAPI
		/// <summary>
		/// Holds every entry from the last successful response. Page changes slice this array and
		/// never send a new request.
		/// </summary>
		private JALLELIX.Api.Response.Friend[] m_friend_list;// フレンドリスト

		private string m_next_scene_name	= string.Empty;	// 次のシーン名
		private ThreeButtonDialog m_three_dialog;			// 確認ダイアログ
		/// <summary>
		/// Kept from ConfirmRequest until the dialog is cancelled or postRequestFriendComplete
		/// runs, because the result coroutine uses the id for the request and the name for its
		/// message.
		/// </summary>
		private int m_confirm_user_id;					// 選択したユーザーのID
		private string m_confirm_user_name = string.Empty;	// 選択したユーザーの名前

		private bool m_back_scene;	// 遷移先を戻すフラグ
		/// <summary>
		/// Set while the list fetch is outstanding. While it is set, ConnectProc returns false and
		/// FadeInProc keeps waiting. A successful fetch or postRequestFriendComplete clears it.
		/// </summary>
		private bool m_connect_flag;	// 通信中フラグ

		/// <summary>
		/// ConnectProc starts a page slice at m_page * m_page_num. Both values come from the last
		/// call FrendListRequest accepted.
		/// </summary>
		private int m_page = 0;			// 現在のページ
		private int m_page_num = 0;		// 1ページに表示する数

		/// <summary>
		/// 生成時の初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// ゲームマネージャーから戻り状態を取得
			GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
			JALLELIX.Data.FriendRestoreData restore_data = null;
			FriendList.TYPE type = FriendList.TYPE.List;
			// Without a GameManager, player or restore data, the screen opens in List mode.
			if (gmgr != null && gmgr.Player != null) {
				restore_data = gmgr.Player.FriendRestoreData;
			}
			if (restore_data != null) {
				type = restore_data.ListType;
			}

			// メニューのイベント登録
			if (m_CommonMenu != null) {
				m_CommonMenu.TapedBackButton += OnTapedBackButton;
			}

			// 表示情報のコールバック設定
			if (m_controller != null) {
				// The controller calls this from every ChangePage, including the one inside its
				// own Init, so all page navigation passes through FrendListRequest.
				m_controller.FrendListRequestCallback = FrendListRequest;
			}

			// 初期化
			m_type = type;
			m_seq = FriendList.SEQ.None;
			m_three_dialog = null;
			m_confirm_user_id = 0;
			m_confirm_user_name = string.Empty;
			m_back_scene = false;
			m_connect_flag = false;
			m_page = 0;
			m_page_num = 0;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			base.Start();

			int disp_list_max = 0;

			// リストコントローラーの作成
			if (m_controller != null) {
				int info_label = (int) Common.DISPTXT_COMMON.FRIEND_NONE;
				m_controller.Create();
				// Taps stay disabled until SlideInProc finishes, so nothing can be selected while
				// loading.
				m_controller.SetEnable(false);
				if (m_type == TYPE.List) {
					m_controller.TapedFriendButton = ProfileRequest;
				} else {
					info_label = (int) Common.DISPTXT_COMMON.CONFIRM_NONE;
					m_controller.TapedFriendButton = ConfirmRequest;
				}
				m_controller.SetInfoText(JallelixStringList.GetString(JallelixStringList.Category.Common, info_label));
				disp_list_max = m_controller.ListMax;
			}

			// 背景の読み込み
			ResourceManager resource_mgr = SingletonMonoBehaviour<ResourceManager>.Instance;
			if (resource_mgr != null) {
				// Loaded asynchronously here and applied in LoadProc once the ResourceManager is
				// no longer loading.
				resource_mgr.LoadAsync<Sprite>("bg@bg04_1", ResourceGroup.Regident);
			}
			// 各変数の初期化
			m_api = GetComponent<FriendApi>();
			m_friend_list = null;

			// レベルの読み込み
			FrendListRequest(0, disp_list_max, true);

			if (m_CommonMenu != null) {
				if (m_type == TYPE.List) {
					m_CommonMenu.SetTitleLabel((int) Common.DISPTXT_COMMON.FRIEND);
				} else {
					m_CommonMenu.SetTitleLabel((int) Common.DISPTXT_COMMON.PROP_RECOVER);
				}
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			List<JALLELIX.Api.Response.Friend> friends = null;

			switch (m_seq) {
			case SEQ.Load:
				LoadProc();
				break;
			case SEQ.FadeIn:
				FadeInProc();	// フェードイン完了待ち
				break;
			case SEQ.SlideIn:
				SlideInProc();	// スライドイン完了待ち
				break;
			case SEQ.SlideOut:
				SlideOutProc();	// スライドアウト完了待ち
				break;
			case SEQ.FadeOut:
				FadeOutProc();	// フェードアウト完了待ち
				break;
			case SEQ.Connect:
				// The out value is discarded. In this state ConnectProc hands the page to the
				// controller itself.
				ConnectProc(out friends);	// 通信完了待ち
				break;
			case SEQ.Confirm:
				ConfirmProc();	// 確認ダイアログ完了待ち
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// 読み込みが完了してロードダイアログが終わるまでしばらく待つ
		/// </summary>
		private void LoadProc()
		{
			// リソースマネージャの読み込み待ちが終了したか
			ResourceManager resource_mgr = SingletonMonoBehaviour<ResourceManager>.Instance;
			// With no ResourceManager, the background counts as loaded.
			bool is_loaded = true;
			if (resource_mgr != null) {
				is_loaded = !SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading;
			}
			if (is_loaded) {
				if (m_BgSprite != null) {
					m_BgSprite.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>("bg@bg04_1");
				}
				GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
				if (gmgr != null) {
					gmgr.FadeIn(null);
				}
				m_seq = SEQ.FadeIn;
			}
		}

		/// <summary>
		/// フェードインの終了を待つ
		/// </summary>
		private void FadeInProc()
		{
			GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
			if (gmgr != null && gmgr.IsFade()) {
				return;
			}
			// Here true means keep waiting, because the list view is not built yet or the fetch is
			// still running.
			bool is_complete = false;
			if (m_controller != null) {
				if (!m_controller.IsListCreated()) {
					// リストの作成が完了するまで待つ
					is_complete = true;
				}
			}

			List<JALLELIX.Api.Response.Friend> friends;
			// change_seq false only slices the current page and leaves the state and controller
			// alone. The call returns false while m_connect_flag is set.
			is_complete |= !ConnectProc(out friends, false);

			if (!is_complete) {
				if (m_TweenController != null) {
					m_TweenController.Play(true);
				}
				if (m_controller != null) {
					// friends is null for an empty list, which makes the controller show its info
					// message.
					m_controller.SetFriendList(friends);
				}
				m_seq = SEQ.SlideIn;
			}
		}

		/// <summary>
		/// スライドインの終了を待つ
		/// </summary>
		private void SlideInProc()
		{
			if (m_TweenController != null && m_TweenController.IsPlay()) {
				return;
			}
			// Selection is enabled only after the slide-in animation ends.
			m_controller.SetEnable(true);
			m_seq = SEQ.Main;
		}

		/// <summary>
		/// スライドアウトの終了を待つ
		/// </summary>
		private void SlideOutProc()
		{
			// The getter check makes the setter run only on the first frame of the slide-out.
			if (!SingletonMonoBehaviour<GameManager>.Instance.GetEnabledLockContainer()) {
				SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);
			}

			if (m_TweenController != null && m_TweenController.IsPlay()) {
				return;
			}

			// 次の画面に遷移する
			m_TouchDetect.SetActive(false);
			// Only the back button sets m_back_scene. ProfileRequest leaves it false and sets the
			// next scene name to Profile.
			if (!m_back_scene) {
				RequestChangeScene(m_next_scene_name);
			} else {
				RequestChangeScene("FriendTop");
			}
			// FadeOutProc does nothing, so the screen stays in FadeOut while the scene change
			// runs.
			m_seq = SEQ.FadeOut;
		}

		/// <summary>
		/// フェードアウトの終了を待つ
		/// </summary>
		private void FadeOutProc()
		{
		}

		/// <summary>
		/// 通信完了の終了を待つ
		/// </summary>
		private bool ConnectProc(out List<JALLELIX.Api.Response.Friend> friends, bool change_seq=true)
		{
			// Builds the current page from the cached list and returns true once no request is
			// outstanding. While m_connect_flag is set, it returns false with friends null. With
			// change_seq true it also pushes the page to the controller and returns to Main.
			bool is_complete = false;
			friends = null;
			if (!m_connect_flag) {
				if (m_friend_list != null) {
					int list_num = m_friend_list.Length;
					int num = m_page * m_page_num;
					// A start index past the end steps back one page. For example, 10 friends at 5
					// per page on page 2 gives start 10, so m_page becomes 1 and the start becomes
					// 5.
					if (num >= list_num && m_page > 0) {
						m_page--;
						num = m_page * m_page_num;
					}
					// An empty list or a start still out of range leaves friends null.
					if (num > -1 && num < list_num) {
						friends = new List<JALLELIX.Api.Response.Friend>();
						// Takes at most m_page_num entries and stops at the end of the array. For
						// example, 12 friends at 5 per page on page 2 yields entries 10 and 11.
						for (int i = 0; i < list_num-num && i < m_page_num; i++) {
							friends.Add(m_friend_list[num+i]);
						}
					}
				}

				if (change_seq) {
					if (m_controller != null) {
						m_controller.SetFriendList(friends);
						// ChangePage calls back into FrendListRequest while m_seq is still
						// Connect, so that callback is dropped. Main is set only afterwards.
						// Setting Main first would turn the callback into another Connect on every
						// frame.
						m_controller.ChangePage(m_page);
					}
					m_seq = SEQ.Main;
				}
				is_complete = true;
			}
			return is_complete;
		}

		/// <summary>
		/// 確認ダイアログの終了を待つ
		/// </summary>
		private void ConfirmProc()
		{
			// Runs each frame in Confirm but acts only once the dialog reports finished. During
			// the accept or reject coroutine m_three_dialog is null, so the state stays Confirm
			// and taps stay blocked until postRequestFriendComplete moves on.
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
			if (m_three_dialog != null && m_three_dialog.IsFinished) {
				DialogManager.DIALOG_RESULT result = m_three_dialog.Result;	// 確認ダイアログの結果
				if (dialog_mgr != null) {
					dialog_mgr.CloseDialog();
				}
				// プレイヤー情報
				GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
				Data.Player player = null;
				// The counts are captured now for the limit check in postRequestFriendAccept. With
				// no player both are 0, and 0 >= 0 counts as full, so an accept is refused.
				int friend_num = 0;
				int friend_max = 0;
				if (gmgr != null) {
					player = gmgr.Player;
				}
				if (player != null) {
					friend_num = player.CurrentFirendNum;
					friend_max = player.FriendMax;
				}
				if (result == DialogManager.DIALOG_RESULT.YES) {
					// 承認を選択
					StartCoroutine(postRequestFriendAccept(m_confirm_user_id, false, friend_num, friend_max));
				} else if (result == DialogManager.DIALOG_RESULT.NO) {
					// 拒否を選択
					StartCoroutine(postRequestFriendAccept(m_confirm_user_id, true, friend_num, friend_max));
				} else {
					// Any other result returns to the list without sending anything.
					if (m_controller != null) {
						m_controller.SetEnable(true);
					}
					m_confirm_user_id = 0;
					m_confirm_user_name = string.Empty;
					// 確認前に戻る
					m_seq = SEQ.Main;
				}
				m_three_dialog = null;
			}
		}

		/// <summary>
		/// 戻るボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void OnTapedBackButton(GameObject sender)
		{
			// 確認中には動かないようにする
			if (m_seq != SEQ.Main) {
				return;
			}

			// トゥイーンアニメーションをスライドアウト
			if (m_TweenController != null) {
				m_TweenController.Play(false);
			}

			// ユーザー選択の無効化
			if (m_controller != null) {
				m_controller.SetEnable(false);
			}

			// This flag makes SlideOutProc go to FriendTop instead of m_next_scene_name.
			m_seq = SEQ.SlideOut;
			m_back_scene = true;
		}

		/// <summary>
		/// 表示ページを変更する。
		/// </summary>
		private void FrendListRequest(int page, int num, bool first=false)
		{
			// Called with first=true from Start and otherwise by the controller's ChangePage.
			// Later calls are accepted only in Main, so callbacks that arrive while loading,
			// confirming or redrawing are dropped.
			if (!first && m_seq != SEQ.Main) {
				// 確認中には動かないようにする
				return;
			}
			if (page > -1 && num > 0) {
				if (first) {
					m_seq = SEQ.Load;
				} else {
					// Later page changes never refetch. In the Connect state, ConnectProc only
					// reslices m_friend_list.
					m_seq = SEQ.Connect;
				}
				if (first && m_api != null) {
					if (m_type == TYPE.List) {
						StartCoroutine(getFriendList(false));
					} else {
						StartCoroutine(getFriendList(true));
					}
					m_connect_flag = true;
				}
				m_page = page;
				m_page_num = num;
			}
		}

		/// <summary>
		/// フレンドリストを取得する
		/// </summary>
		private IEnumerator getFriendList(bool request)
		{
			// request true fetches the pending-request list and false fetches the friend list.
			if (m_api == null) {
				yield break;
			}
			m_connect_flag = true;
			yield return null;

			// Http通信
			using (ApiRequest<JALLELIX.Api.Response.UserFriendList> req = SelectFriendListApi(m_api, request)) {
				yield return req;
				if (req.IsSuccess && req.Response != null) {
					// 情報更新
					UpdateFriendList(req.Response.friends, req.Response.user_data);
					// 処理終了
					m_connect_flag = false;
				} else if (req.IsTimeOut || req.IsNetworkError) {
					// The timeout dialog's retry callback starts this coroutine again.
					// m_connect_flag stays set meanwhile, so FadeInProc keeps waiting.
					yield return req.TimeOutError(this, () => StartCoroutine(getFriendList(request)));
				}
				else
				{
					yield return req.DefaultError(this);
				}
			}
		}

		/// <summary>
		/// フレンド取得方法を取得を選択する
		/// </summary>
		/// <param name="api"></param>
		/// <param name="request"></param>
		/// <return></return>
		private ApiRequest<JALLELIX.Api.Response.UserFriendList> SelectFriendListApi(FriendApi api, bool request)
		{
			if (api == null) {
				return null;
			}
			if (request) {
				return api.GetRequestFriendList();
			} else {
				return api.GetFriendList();
			}
		}

		/// <summary>
		/// フレンド要請の承認・拒否を送信する
		/// </summary>
		private IEnumerator postRequestFriendAccept(int user_id, bool reject, int friend_num, int friend_max)
		{
			yield return null;

			// An accept at or above the limit, such as friend_num 50 with friend_max 50, shows the
			// limit message without contacting the server. A reject is never blocked by the limit.
			if (!reject && friend_num >= friend_max) {
				// 所持数が上限だったら通信せずてやめる
				string dialog_title = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.FRIEND);
				string dialog_body = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.MAX_FRIEND);
				yield return postRequestFriendComplete(dialog_title, dialog_body);
				yield break;

			}

			// Http通信
			using (ApiRequest<JALLELIX.Api.Response.UserFriendList> req = postSelectAcceptOrReject(user_id, reject)) {
				yield return req;

				string dialog_title = string.Empty;
				string dialog_body = string.Empty;

				// A success without a response body still shows the completion dialog but keeps
				// the old cached list.
				if (req.IsSuccess) {
					// フレンド情報の更新
					if (req.Response != null) {
						UpdateFriendList(req.Response.friends, req.Response.user_data);
					}
					if (!reject) {
						dialog_title = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.ACCEPT_COMPLETE);
						dialog_body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.ACCEPT_COMPLETE_INFO, m_confirm_user_name);
						// The player's helper list is cleared only after an accept.
						SingletonMonoBehaviour<GameManager>.Instance.Player.ClearHelperList();
					} else {
						dialog_title = JallelixStringList.GetString(JallelixStringList.Category.Common, (int) Common.DISPTXT_COMMON.REJECT);
						dialog_body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.REJECT_COMPLETE_INFO, m_confirm_user_name);
					}
				} else {
					if (req.IsTimeOut || req.IsNetworkError) {
						// The retry restarts with the same arguments, so the friend counts
						// captured before the first attempt are reused.
						yield return req.TimeOutError(this, () => StartCoroutine(postRequestFriendAccept(user_id, reject, friend_num, friend_max)));
						yield break;
					} else if (req.ErrorCode == 703) {
						// フレンド要請がない場合
						dialog_title = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.FRIEND);
						dialog_body = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.FRIEND_NONE);
						dialog_body = string.Format(dialog_body, m_confirm_user_name);
					} else if (req.ErrorCode == 700) {
						// ErrorCode 700 shows an error dialog that includes the code and, once it
						// is dismissed, loads the Title scene.
						DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
						if (dialog_mgr != null) {
							string title = JallelixStringList.GetString(JallelixStringList.Category.Error, (int) Common.DISPTXT_ERROR.CANCEL_TITLE);
							string body = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int) Common.DISPTXT_ERROR.CANCEL_INFO, req.ErrorCode);
							DialogBase dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, body);
							while (dialog != null) {
								if (dialog.IsFinished) {
									break;
								}
								yield return null;
							}
							dialog_mgr.CloseDialog();
							SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Title", false);
						}
						yield break;
					} else {
						yield return req.DefaultError(this);
						yield break;
					}
				}
				// Both success and ErrorCode 703 reach this point, which shows the message and
				// then redraws the list.
				yield return postRequestFriendComplete(dialog_title, dialog_body);
			}
		}

		/// <summary>
		/// フレンド要請の完了ダイアログを出す
		/// </summary>
		private IEnumerator postRequestFriendComplete(string head, string body)
		{
			// Waits for the OK dialog, then clears the confirm data and m_connect_flag and sets
			// Connect. The next Update then rebuilds the current page from the list stored by
			// UpdateFriendList. All of this runs only when a DialogManager exists.
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
			if (dialog_mgr != null) {
				DialogBase dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
				while (dialog != null) {
					if (dialog.IsFinished) {
						break;
					}
					yield return null;
				}
				if (m_controller != null) {
					m_controller.SetEnable(true);
				}
				dialog_mgr.CloseDialog();
				m_three_dialog = null;
				m_confirm_user_id = 0;
				m_confirm_user_name = string.Empty;
				m_connect_flag = false;
				m_seq = SEQ.Connect;
			}
		}

		/// <summary>
		/// 承認または拒否するAPIを選択して送信する
		/// </summary>
		/// <param name="user_id"></param>
		/// <param name="reject"></param>
		/// <returns></returns>
		private ApiRequest<JALLELIX.Api.Response.UserFriendList> postSelectAcceptOrReject(int user_id, bool reject)
		{
			if (m_api != null) {
				if (!reject) {
					// 承認する
					return m_api.RequestFriendAccept(user_id);
				} else {
					// 拒否する
					return m_api.RequestFriendReject(user_id);
				}
			}
			return null;
		}

		/// <summary>
		/// フレンドボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void ProfileRequest(GameObject sender)
		{
			if (m_seq != SEQ.Main || sender == null) {
				return;
			}
			GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
			if (gmgr != null && gmgr.Player != null) {
				JALLELIX.Data.FriendRestoreData restore_data = gmgr.Player.FriendRestoreData;
				if (restore_data != null) {
					// フレンドプロフィール情報を取得する
					string support_id	= "test";
					int user_id	= 0;
					JALLELIX.Data.Card card = null;
					string user_name = "test";
					int user_rank	= 0;
					int friend_num	= 0;
					int friend_max	= 1;
					int clear_chapters = 0; 
					int total_login_counts = 0;
					int last_login = 0;
					int friend_status = 0;
					// Values come from the tapped plate's HelperPlateObj. Without one, the
					// defaults above are written.
					HelperPlateObj helper_plate = sender.GetComponent<HelperPlateObj>();
					if (helper_plate != null) {
						support_id = helper_plate.GetSuppertID();
						user_id = helper_plate.GetUserID();
						card = helper_plate.GetCard();
						user_name = helper_plate.GetUserName();
						user_rank = helper_plate.GetUserRank();
						friend_num = helper_plate.GetFriendNum();
						friend_max = helper_plate.GetFriendMax();
						clear_chapters = helper_plate.GetClearChapterCount();
						total_login_counts = helper_plate.GetTotalLoginCount();
						last_login = helper_plate.GetLastLogin();
						friend_status = helper_plate.GetFriendStatus();
					}
					// These values are stored in the player's FriendRestoreData before the scene
					// changes to Profile.
					restore_data.ProfileSupportId		= support_id;
					restore_data.ProfileUserId			= user_id;
					restore_data.ProfileCard			= card;
					restore_data.ProfileUserName		= user_name;
					restore_data.ProfileUserRank		= user_rank;
					restore_data.ProfileFriendNum		= friend_num;
					restore_data.ProfileFriendMax		= friend_max;
					restore_data.ProfileClearChapter	= clear_chapters;
					restore_data.ProfileTotalLoginCount	= total_login_counts;
					restore_data.ProfileLastLogin		= last_login;
					restore_data.ProfileFriendStatus	= friend_status;
				}
			}

			// トゥイーンアニメーションをスライドアウト
			if (m_TweenController != null) {
				m_TweenController.Play(false);
			}

			// ユーザー選択の無効化
			if (m_controller != null) {
				m_controller.SetEnable(false);
			}
			// m_TouchDetect is activated only on this exit. SlideOutProc deactivates it before
			// requesting the scene change.
			m_TouchDetect.SetActive(true);
			m_seq = SEQ.SlideOut;
			m_next_scene_name = "Profile";
			m_back_scene = false;
		}

		/// <summary>
		/// 確認付きボタンを押した時の処理
		/// </summary>
		/// <param name="sender"></param>
		private void ConfirmRequest(GameObject sender)
		{
			if (m_seq != SEQ.Main || sender == null) {
				return;
			}
			int user_id	= 0;
			string user_name = string.Empty;
			HelperPlateObj helper_plate = sender.GetComponent<HelperPlateObj>();
			if (helper_plate != null) {
				user_id = helper_plate.GetUserID();
				user_name = helper_plate.GetUserName();
			}
			// A sender without a HelperPlateObj leaves id 0 and an empty name here.
			m_confirm_user_id = user_id;
			m_confirm_user_name = user_name;
			// 確認ダイアログ
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
			if (dialog_mgr != null) {
				string title = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.ACCEPT_COMPLETE);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int) Common.DISPTXT_POPUP.CONFIRM_FRIEND);
				body = string.Format(body, user_name);
				m_three_dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.THREE_BUTTON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO_CANCEL, title, body) as ThreeButtonDialog;
				if (m_three_dialog != null) {
					m_three_dialog.SetButtonInfo(0, "承認");
					m_three_dialog.SetButtonInfo(1, "拒否");
					m_three_dialog.SetButtonInfo(2, "戻る");
				}
			}
			// Confirm blocks other taps until ConfirmProc sees the dialog finish.
			m_seq = SEQ.Confirm;
		}

		/// <summary>
		/// フレンドリスト情報を更新する
		/// </summary>
		private void UpdateFriendList(JALLELIX.Api.Response.Friend[] friends, JALLELIX.Api.Response.UserData data)
		{
			// Called after every successful fetch, accept or reject. It replaces the cached array,
			// updates the request badge and the player's data, and resets the controller's page
			// count.
			int friend_num = 0;
			m_friend_list = friends;

			// ここでフレンド要求数を数える。
			int request_counter = 0;
			if (m_friend_list != null) {
				foreach (JALLELIX.Api.Response.Friend helper in m_friend_list) {
					// Only entries with REQ_CONFIRM status count toward the badge on the common
					// menu.
					if (helper.friend_status == (int) JALLELIX.Api.Common.FRIEND_STAT.REQ_CONFIRM) {
						request_counter++;
					}
				}
			}
			m_CommonMenu.SetFriendRequestIcon(request_counter);

			if (m_friend_list != null) {
				GameManager gmgr = SingletonMonoBehaviour<GameManager>.Instance;
				Data.Player player = gmgr.Player;
				friend_num = m_friend_list.Length;
				if (player != null && data != null) {
					player.SetUserData(data);
				}
			}
			if (m_controller != null) {
				// Init receives the total entry count, not one page. In the shown flows, its
				// ChangePage callback reaches FrendListRequest while the state is not Main. The
				// callback therefore only updates the page controls, and the redraw happens in
				// FadeInProc or the Connect state.
				m_controller.Init(friend_num);
			}
		}
	}
}

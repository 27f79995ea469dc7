/*
 * Runs the gacha screen as a state machine that Update drives through m_seq: fade in, slide in, an
 * interactive Main state, confirmation or info dialogs, the gacha API call, then slide out and a
 * scene change. Start restores the last tab from the player's saved gacha data, hands tap
 * callbacks to the tab controller and starts a coroutine that fetches the gacha list and then
 * loads each banner texture. Tap handlers act only in Main; they disable input, open a dialog and
 * switch m_seq. The dialog states read the result and either return to Main, head for the shop or
 * run the gacha. m_connect_flag is set while an API coroutine runs and holds the fade-in and
 * connect states until it clears.
 */
using System.Collections;
using JALLELIX;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using UnityEngine;
using JALLELIX.Api;

namespace JALLELIX {
	// ガシャ画面
	public class Gacha : MetaSceneBehaviour {
		/// <summary>
		/// Update has no case for None or Main, so setting None halts the screen; the FadeOut
		/// handler does nothing each frame.
		/// </summary>
		private enum SEQ {
			None = -1,
			FadeIn = 0,
			SlideIn,
			Main,
			SlideOut,
			FadeOut,
			GachaDialog,
			GachaConnect,
			WebView,
			FullBox,
		};
		private DialogBase m_common_dialog;
		/// <summary>
		/// Gacha id, count and shortage flag are filled by StartDialog through out parameters when
		/// a play button is tapped, and used when the confirmation dialog answers YES.
		/// </summary>
		private int m_exec_gacha_id;
		private int m_exec_gacha_count;
		/// <summary>
		/// When true, SlideOutProc requests the previous scene instead of m_next_scene; only the
		/// back button sets it.
		/// </summary>
		private bool m_back_scene;
		private bool m_ticket_shortage;
		/// <summary>
		/// True while a list or execute API coroutine is running; FadeInProc and GachaConnectProc
		/// wait on it.
		/// </summary>
		private bool m_connect_flag;
		private SEQ m_seq = SEQ.None;
		private string m_next_scene = string.Empty;
		[SerializeField] private CommonMenu m_CommonMenu;
		[SerializeField] private GachaTabControll m_controller;
		[SerializeField] private TweenAnimationController m_TweenController;
		private GachaApi m_gacha_api;
		/// <summary>
		/// Handles kept so that SlideOutProc can stop these coroutines, if set, when the screen
		/// leaves.
		/// </summary>
		private Coroutine m_asset_bundle_loader;
		private Coroutine m_api_error_coroutine;

		protected override void Awake() {
			base.Awake();
			if(m_CommonMenu != null) {
				m_CommonMenu.TapedBackButton += OnTapedBackButton;	// 戻るボタンのイベントをセット
			}
			m_common_dialog = null;
			m_exec_gacha_id = 0;
			m_exec_gacha_count = 0;
			m_back_scene = false;
			m_ticket_shortage = false;
			// Default destination; the dialog states overwrite it with GachaMovie, Shop or
			// CardTop.
			m_next_scene = "MenuTop";
			m_asset_bundle_loader = null;
			m_api_error_coroutine = null;
		}

		protected override void Start() {
			base.Start();

			var game_mgr = GameManager.Instance;	// ゲームマネージャーを取得
			Player player = null;
			var jallelix_ticket = 0;
			var friend_point = 0;
			var reset_tab_id = 0;
			if(game_mgr != null) {
				player = game_mgr.Player;
			}

			if(player != null) {
				// The stored tab id is read and the restore data is then replaced with a fresh
				// object, so a tab saved by SuccessExecuteGachaApi is used only on the next Start.
				reset_tab_id = player.GachaRestoreData.GetTabID();
				player.GachaRestoreData = new GachaRestoreData();
				jallelix_ticket = player.JallelixTicket;	// エビチケ所持数
				friend_point = player.JallelixPoint;		// フレンドポイント所持数
			}

			m_gacha_api = GetComponent<GachaApi>();
			if(m_controller != null) {
				m_controller.TapedSingleGachaButton = OnTapedSingleGachaButton;
				m_controller.TapedMultiGachaButton = OnTapedMultiGachaButton;
				m_controller.TapedDetailGachaButton = OnTapedDetailGachaButton;
				// Input starts disabled; SlideInProc enables it once the slide-in tween ends.
				m_controller.SetEnable(false);
				m_controller.JallelixTicket = jallelix_ticket;
				m_controller.FriendPoint = friend_point;
				m_controller.Select(reset_tab_id, true);
			}

			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = false;
			}

			// The list fetch sets m_connect_flag before its first yield, so FadeInProc holds until
			// the fetch succeeds.
			StartCoroutine(GetGachaListApi());

			// BGM再生
			var audio_mgr = AudioManager.Instance;
			audio_mgr.PlayBGM(AtomCueList.BGM_SE_VC.BGM_HOME);
			
			// シーケンスを「FadeIn」に設定
			m_seq = SEQ.FadeIn;
		}

		/// <summary>
		/// Each frame runs the handler for the current step; in Main the screen reacts only to tap
		/// callbacks.
		/// </summary>
		protected override void Update() {
			switch(m_seq) {
			case SEQ.FadeIn:
				FadeInProc();
				break;
			case SEQ.SlideIn:
				SlideInProc();
				break;
			case SEQ.SlideOut:
				SlideOutProc();
				break;
			case SEQ.FadeOut:
				FadeOutProc();
				break;
			case SEQ.GachaDialog:
				GachaDialogProc();
				break;
			case SEQ.GachaConnect:
				GachaConnectProc();
				break;
			case SEQ.WebView:
				WebViewProc();
				break;
			case SEQ.FullBox:
				FullBoxProc();
				break;
			}
		}

		protected override void OnDestroy() {
			// リソースマネージャー取得
			var res_mgr = ResourceManager.Instance;
			if(res_mgr != null) {
				// パスを取得して文字列配列にする
				string[] paths = null;
				if(m_controller != null) {
					// Banner paths are rebuilt from the controller and unloaded under the same
					// "path@path" key that co_LoadBannerSprite loads them with.
					paths = m_controller.CreateBannerPathArray();
				}

				if(paths != null) {
					foreach(var path in paths) {
						if(string.IsNullOrEmpty(path) == false) {
							// その文字列を使用してリソースをアンロード
							res_mgr.Unload(path + "@" + path);
						}
					}
				}

				res_mgr.Unload(ResourceGroup.Gacha);
			}
		}

		private void FadeInProc() {
			// フェード中ならフェード処理がきることを待つ
			var game_mgr = GameManager.Instance;
			// Waits for the global fade and for the gacha list fetch to finish before starting the
			// slide-in tween.
			if(game_mgr != null && game_mgr.IsFade() == true) {
				return;
			}

			if(m_connect_flag == true) {
				return;
			}

			// スライドアニメーション再生
			if(m_TweenController != null) {
				m_TweenController.Play(true);
			}
			// BGM再生
			var audio_mgr = AudioManager.Instance;
			audio_mgr.PlayBGM(bgmId);
			
			// シーケンスを「SlideIn」にする
			m_seq = SEQ.SlideIn;
		}

		private void SlideInProc() {
			// スライドアニメーションが終わるまで待つ
			if(m_TweenController != null && m_TweenController.IsPlay() == true) {
				return;
			}

			if(m_controller != null) {
				m_controller.SetEnable(true);
			}

			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = true;
			}

			// チュートリアル開始処理
			StartCoroutine(StartTutorial_Coroutine());

			// シーケンスを進める
			m_seq = SEQ.Main;
		}

		// チュートリアル開始コルーチン
		private IEnumerator StartTutorial_Coroutine()
		{
			// Runs the tutorial step keyed "gacha01" once the screen has become interactive.
			yield return TutorialManager.Instance.Execute("gacha01");
		}

		private void SlideOutProc() {
			// スライドアニメーションが終わるまで待つ
			if(m_TweenController != null && m_TweenController.IsPlay() == true) {
				return;
			}
			
			// シーンを呼び出す
			if(m_back_scene == false) {
				// m_next_scene chooses the target unless the back button set m_back_scene, in
				// which case the previous scene is requested.
				RequestChangeScene(m_next_scene);
			} else {
				RequestBeforeChangeScene();
			}

			if(m_asset_bundle_loader != null) {
				StopCoroutine(m_asset_bundle_loader);
			}

			if(m_api_error_coroutine != null) {
				StopCoroutine(m_api_error_coroutine);
			}

			// シーケンスを進める
			m_seq = SEQ.FadeOut;
		}

		private void FadeOutProc() {

		}

		/// <summary>
		/// Polls until the confirmation dialog finishes. YES with enough points starts the execute
		/// API and targets GachaMovie, while YES with a shortage targets Shop without any API call.
		/// Both YES paths move to GachaConnect, and any other answer returns to Main.
		/// StartCoroutine runs ExecuteGachaApi up to its first yield at once, so m_connect_flag is
		/// already true when GachaConnectProc first polls.
		/// </summary>
		private void GachaDialogProc() {
			// ダイアログが正常に閉じたら
			if(m_common_dialog != null && m_common_dialog.IsFinished) {

				// 戻り値を確認
				if(m_common_dialog.Result == DialogManager.DIALOG_RESULT.YES) {
					//「はい」だったら

					if(m_ticket_shortage == false) {
						if(m_gacha_api != null) {
							// ガシャＡＰＩ実行
							StartCoroutine(ExecuteGachaApi(m_exec_gacha_id, m_exec_gacha_count));
							m_next_scene = "GachaMovie";
						}
					} else {
						m_next_scene = "Shop";
					}

					m_seq = SEQ.GachaConnect;
				} else {
					//「いいえ」だったら
					BackToMainParameter();
				}

				// ダイアログを閉じる
				var dialog_mgr = DialogManager.Instance;
				if(dialog_mgr != null) {
					dialog_mgr.CloseDialog();
				}
				// Clearing the reference stops this state from handling the same finished dialog
				// again on the next frame.
				m_common_dialog = null;
			}
		}

		private void GachaConnectProc() {
			if(m_connect_flag == true) {
				return;
			}

			if(m_TweenController != null) {
				m_TweenController.Play(false);
			}

			m_seq = SEQ.SlideOut;
		}

		/// <summary>
		/// The detail web view has a single OK button, so any finish closes it and returns to Main.
		/// </summary>
		private void WebViewProc() {
			// ダイアログが正常に閉じたら
			if(m_common_dialog != null && m_common_dialog.IsFinished) {
				// ダイアログを閉じる
				var dialog_mgr = DialogManager.Instance;
				if(dialog_mgr != null) {
					dialog_mgr.CloseDialog();
				}

				BackToMainParameter();
				m_common_dialog = null;
			}
		}

		/// <summary>
		/// Maps YES to Shop, NO to CardTop and any other result back to Main; in every case the
		/// stored gacha parameters and back flag are cleared.
		/// </summary>
		private void FullBoxProc() {
			if(m_common_dialog != null && m_common_dialog.IsFinished) {
				if(m_common_dialog.Result == DialogManager.DIALOG_RESULT.YES) {
					if(m_TweenController != null) {
						m_TweenController.Play(false);
					}

					m_seq = SEQ.SlideOut;
					m_next_scene = "Shop";
				} else if(m_common_dialog.Result == DialogManager.DIALOG_RESULT.NO) {
					if(m_TweenController != null) {
						m_TweenController.Play(false);
					}

					m_seq = SEQ.SlideOut;
					m_next_scene = "CardTop";
				} else {
					BackToMainParameter();
				}

				// ダイアログを閉じる
				var dialog_mgr = DialogManager.Instance;
				if(dialog_mgr != null) {
					dialog_mgr.CloseDialog();
				}

				m_common_dialog = null;
				m_exec_gacha_id = 0;
				m_exec_gacha_count = 0;
				m_back_scene = false;
				m_ticket_shortage = false;
			}
		}

		/// <summary>
		/// Works out the confirmation figures from the gacha and the player. For a ticket gacha the
		/// cost is the whole credit, shortage is set when tickets minus credit is negative, the API
		/// count is forced to 1 and play_count is shown as the multi count. For a friend gacha,
		/// multi plays as many times as the points allow, capped by GetFriendPlayMax. E.g. 250
		/// points, credit 100 and play_count 1 give 2 plays, 50 points left and an API count of 2
		/// (if the cap is at least 2). The friend path never sets shortage.
		/// </summary>
		private DialogBase StartDialog(JALLELIX.Api.Response.Gacha gacha, bool multi, out int gacha_id, out int gacha_count, out bool shortage) {
			// ゲームマネージャー取得
			var game_mgr = GameManager.Instance;
			Player player = null;
			// Popup text ids for the ticket gacha; the friend and shortage cases replace them
			// below.
			var titleTextID = 96;
			var bodyTextID = 97;
			var currentPoint = 0;
			var usePoint = 0;
			var multiNum = 0;
			var unitPrice = 0;
			
			gacha_id = 0;
			gacha_count = 0;
			shortage = false;
			
			if(game_mgr != null) {
				player = game_mgr.Player;
			}
			
			if(gacha != null) {
				gacha_id = gacha.gacha_id;
				gacha_count = gacha.play_count;

				if(GachaResponseRapper.IsJallelixGacha(gacha) == true) {
					if(player != null) {
						currentPoint = player.JallelixTicket;
					}

					usePoint = currentPoint - gacha.credit;
					shortage = usePoint < 0;
					if(shortage == true) {
						bodyTextID = 98;
					}
					gacha_count = 1;
					multiNum = gacha.play_count;
				} else if(GachaResponseRapper.IsFriendGacha(gacha) == true) {
					titleTextID = 106;
					bodyTextID = 107;
					if(player != null) {
						currentPoint = player.JallelixPoint;
					}

					if(multi == false) {
						multiNum = 1;
					} else {
						if(gacha.credit > 0) {
							// A credit of 0 or less leaves multiNum at 0 and skips the division,
							// so the API count becomes 0.
							multiNum = currentPoint / gacha.credit;
							if(multiNum > GachaResponseRapper.GetFriendPlayMax()) {
								multiNum = GachaResponseRapper.GetFriendPlayMax();
							}
						}
					}
					usePoint = currentPoint - (gacha.credit * multiNum);
					gacha_count = gacha_count * multiNum;
				}

				if(gacha.play_count > 0) {
					// Credit per play, using integer division: credit 250 over 3 plays gives 83.
					unitPrice = gacha.credit/gacha.play_count;
				} 
			}

			return StartDialog(titleTextID,bodyTextID,multi,multiNum,unitPrice,currentPoint,usePoint,shortage);
		}

		private DialogBase StartDialog(int head_id,int body_id,bool multi,int multi_num,int unit_price,int now_point,int used_point,bool shortage) {
			// ダイアログマネージャー取得
			var dialog_mgr = DialogManager.Instance;
			DialogBase ret_dialog = null;
			var head_txt = JallelixStringList.GetString(JallelixStringList.Category.Popup, head_id);
			var body_txt = JallelixStringList.GetString(JallelixStringList.Category.Popup, body_id);
			
			var multi_str = string.Empty;
			if(multi == true) {
				// The head takes the multi suffix as {0} only for multi plays; the body takes the
				// total price {0}, current points {1} and remaining points {2}.
				multi_str = multi_num.ToString() + "連";
			}
			
			head_txt = string.Format(head_txt, multi_str);
			body_txt = string.Format(body_txt, (multi_num*unit_price).ToString(), now_point, used_point);
			
			// 共通ダイアログを呼び出す
			if(dialog_mgr != null) {
				// On a shortage the button captions change, so YES leads to the shop instead of
				// playing.
				if(shortage == false) {
					ret_dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
					                                       DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
					                                       head_txt,
					                                       body_txt,
					                                       null,
					                                       "ガチャする","やめる"
					);
				} else {
					ret_dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON,
					                                       DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
					                                       head_txt,
					                                       body_txt,
					                                       null,
					                                       "ショップへ","キャンセル"
					);
				}
			}

			return ret_dialog;
		}

		/// <summary>
		/// Returns true and enters FullBox when the owned card count has reached CardNumMax,
		/// counting a null card list as 0; callers then skip the normal confirmation.
		/// </summary>
		private bool StartFullBoxDialog() {
			var game_mgr = GameManager.Instance;	// ゲームマネージャーを取得
			Player player = null;
			if(game_mgr != null) {
				player = game_mgr.Player;	// プレイヤーデータを取得
			}

			if(player != null) {
				var list_count = 0;
				if(player.CardList != null) {
					list_count = player.CardList.Count;
				}

				var num_max = player.CardNumMax;
				if(list_count >= num_max) {
					var dialog_mgr = DialogManager.Instance;

					if(dialog_mgr != null){
						var head_id = JallelixStringList.Popup.ARMAMENT_FRAME_OVER_CAPTION;
						var body_id = JallelixStringList.Popup.ARMAMENT_FRAME_OVER_CONTENT;
						var head_txt = JallelixStringList.GetString(JallelixStringList.Category.Popup, head_id);
						var body_txt = JallelixStringList.GetString(JallelixStringList.Category.Popup, body_id);

						var _dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.THREE_BUTTON,
						                        DialogManager.DIALOG_BUTTON_TYPE.YES_NO_CANCEL,
						                        head_txt,
						                        body_txt
						) as ThreeButtonDialog;

						if(_dialog != null) {
							_dialog.SetButtonInfo(0,"ショップへ");
							_dialog.SetButtonInfo(1,"編成へ");
							_dialog.SetButtonInfo(2,"閉じる");
						}

						m_common_dialog = _dialog;
					}

					m_seq = SEQ.FullBox;
					return true;
				}
			}

			return false;
		}

		// Banner画像群の読込み
		private IEnumerator co_LoadBannerSprite(string[] paths)
		{
			var res_mgr = ResourceManager.Instance;
			if(res_mgr != null) {
				if(paths != null) {
					foreach(var path in paths) {
						// Each banner loads under "path@path" in the Gacha group, one at a time,
						// waiting on the manager's IsLoading flag before the next starts.
						var file_name = path + "@" + path;
						res_mgr.LoadAsync<Texture2D>(file_name, ResourceGroup.Gacha);

						while(res_mgr.IsLoading == true) {
							yield return null;
						}
					}
				}

				if(m_controller != null) {
					// After all loads finish, the controller takes its current banner texture from
					// the resource manager.
					m_controller.SetCurrentBannerTexture(res_mgr);
				}
			}
		}

		// ガシャ一覧取得APIコール
		private IEnumerator GetGachaListApi() {
			// The flag is set before the first yield, so FadeInProc waits from the first frame.
			m_connect_flag = true;
			var api = GetComponent<GachaApi>();
			yield return null;

			// APIコールに成功したら
			if(api != null) {
				using(var req = api.GetGachaList()) {
					yield return req;
					
					if(req != null && req.IsSuccess == true) {
						m_asset_bundle_loader = SuccessGetGachaListApi(req.Response);
						m_connect_flag = false;
					} else {
						if(req != null) {
							// A timeout or network error shows a retry prompt whose callback
							// restarts this coroutine while m_connect_flag stays true; other
							// failures show the default error and set None, which stops the state
							// machine.
							if(req.IsTimeOut == true || req.IsNetworkError == true) {
								yield return req.TimeOutError(this, ()=> {
									StartCoroutine(GetGachaListApi());
								});
								yield break;
							}
						}
						yield return req.DefaultError(this);
						m_seq = SEQ.None;
					}
				}
			}
		}

		/// <summary>
		/// Returns the banner loader coroutine so that SlideOutProc can stop it; returns null when
		/// there is no list or the list is empty.
		/// </summary>
		private Coroutine SuccessGetGachaListApi(GachaList result) {
			if(result != null && m_controller != null) {
				m_controller.Init(result.gachas);
				if(result.gachas != null && result.gachas.Length > 0) {
					var paths = new string[result.gachas.Length];
					if(paths != null) {
						for(int i = 0; i < result.gachas.Length; i++) {
							paths[i] = result.gachas[i].image;
						}
					}

					return StartCoroutine(co_LoadBannerSprite(paths));
				}
			}

			return null;
		}

		// ガシャ実行APIコール
		private IEnumerator ExecuteGachaApi(int gacha_id, int gacha_count) {
			// The flag clears only after success, or after the error coroutine has finished, so
			// GachaConnectProc slides out once the outcome is settled.
			m_connect_flag = true;
			var api = GetComponent<GachaApi>();

			if(api != null) {
				using(var req = api.ExecuteGacha(gacha_id, gacha_count)) {
					yield return req;
					
					if(req != null && req.IsSuccess == true) {
						var game_mgr = GameManager.Instance;
						if(game_mgr != null) {
							SuccessExecuteGachaApi(req.Response, game_mgr.Player);
						}
					} else {
						yield return ErrorExecuteGachaApiError(req);
					}
				}
			}
			m_connect_flag = false;
		}

		private void SuccessExecuteGachaApi(GachaCardList result, Player player) {
			if(result != null && player != null) {
				// Received cards, skipping null entries, are gathered into a list whose enumerator
				// goes to AddUserCardList; a null gacha_cards passes a null enumerator.
				System.Collections.Generic.IEnumerator<Api.Response.Card> get_list = null;
				if(result.gacha_cards != null) {
					var list = new System.Collections.Generic.List<Api.Response.Card>();
					if(list != null) {
						foreach(var get in result.gacha_cards) {
							if(get != null) {
								list.Add(get.card);
							}
						}
						get_list = ((System.Collections.Generic.IEnumerable<Api.Response.Card>)list).GetEnumerator();
					}
				}

				player.AddUserCardList(get_list);				// ユーザーに獲得したカードを追加
				player.SetUserPoint(result.user_point);         // ユーザーポイントを設定
				
				var restore_data = player.GachaRestoreData;
				if(restore_data != null) {
					// The full result and the current tab are kept in the player's restore data,
					// and Start reads the tab back on the next visit.
					restore_data.CardList = result;
					if(m_controller != null) {
						restore_data.SetTabID(m_controller.TabID);
					}
				}
			}
		}

		private IEnumerator ErrorExecuteGachaApiError(ApiRequest<GachaCardList> req) {
			if(req == null) {
				yield break;
			}

			// Timeout and network errors show an error dialog and then load Title; GACHA_EXECUTE
			// shows its code and returns to Main; anything else gets the default error and None.
			var is_time_out = req.IsTimeOut || req.IsNetworkError;
			var error_code = req.ErrorCode;

			var dialog_mgr = DialogManager.Instance;
			if(dialog_mgr != null) {
				// タイムアウトの場合は「もう一度通信する」ダイアログ
				if(is_time_out == true) {
					var head_id = 1;
					var body_id = 4;
					
					yield return ErrorApiCommon(head_id, body_id, string.Empty, true);

					// 画面を呼び出す
					m_seq = SEQ.None;
					yield break;
				} if(error_code == Api.ErrorCode.GACHA_EXECUTE) {
					var head_id = 1;
					var body_id = 2;
					yield return ErrorApiCommon(head_id, body_id, error_code.ToString(), false);

					BackToMainParameter();
					yield break;
				}
			}

			// デフォルトの処理
			yield return req.DefaultError(this);
			m_seq = SEQ.None;
		}

		private IEnumerator ErrorApiCommon(int head_id,int body_id,string error_code,bool scene_change) {
			var head = JallelixStringList.GetString(JallelixStringList.Category.Error, head_id);
			var body = JallelixStringList.GetString(JallelixStringList.Category.Error, body_id);
			
			// The error code fills {0} only when one is given; the timeout dialog passes an empty
			// string and keeps its text unformatted.
			if(string.IsNullOrEmpty(error_code) == false) {
				body = string.Format(body, error_code);
			}
			
			var dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
			if(dialog != null) {
				while(dialog.IsFinished == false) {
					yield return null;
				}
			}
			// Closes only after the OK press, then loads Title when asked.
			DialogManager.Instance.CloseDialog();
			
			if(scene_change == true) {
				GameManager.Instance.LoadLevel("Title",false);
			}
		}

		/// <summary>
		/// Re-enables input and the footer and clears the pending gacha parameters; m_back_scene is
		/// left as it is.
		/// </summary>
		private void BackToMainParameter() {
			if(m_controller != null) {
				m_controller.SetEnable(true);
			}

			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = true;
			}

			// シーケンスを「Main」にする
			m_seq = SEQ.Main;
			m_exec_gacha_id = 0;
			m_exec_gacha_count = 0;
			m_ticket_shortage = false;
		}

		// 戻るボタン
		private void OnTapedBackButton(GameObject sender) {
			// Back is honoured only in Main, so it cannot interrupt a dialog, a connection or a
			// transition.
			if(m_seq != SEQ.Main) {
				return;
			}
			
			// スライドアニメーションを逆再生
			if(m_TweenController != null) {
				m_TweenController.Play(false);
			}
			
			if(m_controller != null) {
				m_controller.SetEnable(false);
			}

			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = false;
			}
			
			m_seq = SEQ.SlideOut;
			m_common_dialog = null;
			m_exec_gacha_id = 0;
			m_exec_gacha_count = 0;
			m_back_scene = true;
			m_ticket_shortage = false;
		} 

		// 単発ガシャ実行ボタン
		private void OnTapedSingleGachaButton(JALLELIX.Api.Response.Gacha gacha) {
			// Input is disabled before the box-full check, so the FullBox state must either
			// re-enable it through BackToMainParameter or leave the screen.
			if(m_seq != SEQ.Main) {
				return;
			}

			if(m_controller != null) {
				m_controller.SetEnable(false);
			}

			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = false;
			}


			if(StartFullBoxDialog() == true) {
				return;
			}

			// The out parameters write straight into the fields that GachaDialogProc uses on YES.
			m_common_dialog = StartDialog(gacha,false,out m_exec_gacha_id,out m_exec_gacha_count,out m_ticket_shortage);
			m_seq = SEQ.GachaDialog;
		}

		// 複数ガシャ実行ボタン
		private void OnTapedMultiGachaButton(JALLELIX.Api.Response.Gacha gacha) {
			if(m_seq != SEQ.Main) {
				return;
			}

			if(m_controller != null) {
				m_controller.SetEnable(false);
			}
			
			if(m_CommonMenu != null) {
				m_CommonMenu.IsFooterEnabled = false;
			}

			if(StartFullBoxDialog() == true) {
				return;
			}
			
			// Same flow as the single button, with multi true so that StartDialog works out a
			// multi count.
			m_common_dialog = StartDialog(gacha,true,out m_exec_gacha_id,out m_exec_gacha_count,out m_ticket_shortage);
			m_seq = SEQ.GachaDialog;
		} 

		// ガシャ詳細ボタン
		private void OnTapedDetailGachaButton(string url,GachaType type) {
			if(m_seq != SEQ.Main) {
				return;
			}

			// An empty url leaves the screen in Main with input still enabled.
			if(string.IsNullOrEmpty(url) == false) {
				var dialog_mgr = DialogManager.Instance;

				if(dialog_mgr != null) {
					m_common_dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK,
					                                       string.Empty,string.Empty);

					if(m_common_dialog != null) {
						var select_dialog = m_common_dialog.GetComponent<WebViewDialog>();
						if(select_dialog != null) {
							select_dialog.SetWebView(WebViewDialog.WebViewType.Gacha,url,GetGachaDetailTitleText(type));
						}
					}

					if(m_CommonMenu != null) {
						m_CommonMenu.IsFooterEnabled = false;
					}
					m_seq = SEQ.WebView;
				}
			}
		}

		/// <summary>
		/// Any type other than ticket or friend gets an empty title.
		/// </summary>
		private string GetGachaDetailTitleText(GachaType type) {
			var title_str = string.Empty;
			switch(type) {
			case GachaType.JallelixTicket:
				title_str = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_EBICHIKE_GACHA_CAPTION);
				break;
			case GachaType.Friend:
				title_str = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_FRIEND_GACHA_CAPTION);
				break;
			}
			
			return title_str;
		}

	}
}

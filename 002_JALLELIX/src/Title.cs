/*
 * Runs the title screen as a phase machine driven from Update. After the fade-in it waits for a
 * tap, then logs in, first agreeing to the user policy and creating a user when none exists, and
 * on success fades out to the Download scene. Two other buttons start side flows that hold the
 * phase while they run: account takeover, which on success sets the phase back to Login, and
 * deletion of the local user data. Tap handlers ignore input whenever the phase is not Wait, so
 * these flows cannot overlap. Login results pass between coroutines through the
 * isAgreedUserPolicy, isSuccess and isLoginSuccess fields.
 */
using JALLELIX.Api.Response;
using System.Collections;
using UnityEngine;

namespace JALLELIX
{	
	public class Title : SceneBehaviour
	{
		private enum ConnectStep
		{
			Start,
			Wait,
			Error,
			End,
			Num
		};
		
		/// <summary>
		/// nextPhase advances by adding one to the numeric value, so the member order FadeInWait,
		/// Wait, Login, LoginWait, Connect, End is the normal path and reordering them changes it.
		/// TakeOver and UserClear are only entered through setPhase.
		/// </summary>
		enum Phase
		{
			None,
			FadeInWait,
			Wait,
			Login,
			LoginWait,
			Connect,
			End,
			TakeOver,		// 引き継ぎ
			UserClear,
			Num,
		}
		[SerializeField]
		private GameObject tweenScale = null;

		[SerializeField]
		private Phase phase = Phase.None;
		int step = 0;

		/// <summary>
		/// True in every phase except Wait, which blocks all three title buttons during fades,
		/// login, takeover and deletion.
		/// </summary>
		private bool isLocked
		{
			get{ return phase != Phase.Wait; }
		}

		bool isAgreedUserPolicy;
		bool isLoginSuccess;
		bool isSuccess;

		//----------------------------------------------------------

		// 初期化処理
		protected override void Awake()
		{
			base.Awake ();

			// Resets shared manager state before any of this scene's dialogs or requests start.
			SingletonMonoBehaviour<ResourceManager>.Instance.Reset();
			SingletonMonoBehaviour<AssetBundleManager>.Instance.Reset();
			SingletonMonoBehaviour<DialogManager>.Instance.Reset();
			SingletonMonoBehaviour<GameManager>.Instance.ResetIndicators();

			// The buttons are found by GameObject name, so the scene must contain TapToStart,
			// InheritingBtn and UserClearBtn, each with a UISpriteButton, or these lines throw.
			GameObject tapObj = GameObject.Find ("TapToStart");
			UISpriteButton tapBtn = tapObj.GetComponent<UISpriteButton>();
			tapBtn.SetTapEvent (OnClick);
			// The button's own sound is turned off because OnClick plays the start sound itself.
			tapBtn.IsSePlay = false;

			GameObject inheritingBtnObj = GameObject.Find ("InheritingBtn");
			UISpriteButton inheritingBtn = inheritingBtnObj.GetComponent<UISpriteButton>();
			inheritingBtn.SetTapEvent(OnTapedInheritingbutton);

			// 端末削除ボタン
			GameObject destroyBtnObj = GameObject.Find ("UserClearBtn");
			UISpriteButton destroyBtn = destroyBtnObj.GetComponent<UISpriteButton>();
			destroyBtn.SetTapEvent(UserClearButton_OnTap);
		}

		// 初期化
		protected override void Start ()
		{
			base.Start ();

			// バージョン情報を表示
			SetVersion (JallelixProperty.AppVersion);
			SetSupportID( SingletonMonoBehaviour<GameManager>.Instance.SupportID );

			UserApi userapi = GetComponent<UserApi> ();
			// Without a created user there is nothing to delete, so the clear button is hidden.
			if( !( userapi.IsUserCreated ) )
			{
				// ユーザーを作っていない場合は削除ボタンを非表示にする
				HideUserClearButton ();
			}

			// タイトルBGMを再生
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(AtomCueList.BGM_SE_VC.BGM_TITLE);

			//タイトルボイス
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE (AtomCueList.BGM_SE_VC.VC_TITLE);

			//パーティカードコレクトを要求.
			SingletonMonoBehaviour<PartyTrackManager>.Instance.Initialize();

			// Start ends in FadeInWait, and Update takes over from there.
			setPhase (Phase.FadeInWait);

		}
		
		// 更新
		protected override void Update ()
		{
			switch( phase )
			{
			case Phase.None:
				// 何もしない.
				break;

			case Phase.FadeInWait:
				// フェードイン待ち
				if (!SingletonMonoBehaviour<GameManager>.Instance.IsFade()) {
					// Once the fade ends, the scale tween plays forward and nextPhase moves to
					// Wait, where taps are accepted.
					tweenScale.GetComponent<TweenScale> ().PlayForward ();
					nextPhase ();
				}
				break;
				
			case Phase.Wait:
				// タイトル表示～TapToStart
				break;
				
			case Phase.Login:
				// Login lasts one frame. It launches the coroutine and immediately moves on to
				// LoginWait, so the coroutine starts only once.
				StartCoroutine (Login_Coroutine ());
				nextPhase ();
				break;
				
			case Phase.LoginWait:
				// ログイン待ち
				if (!isCoroutineRunning) {
					if( isLoginSuccess )
					{
						nextPhase ();
					}
					else
					{
						phase = Phase.Wait;
						step = 0;
					}
				}
				break;
			
			case Phase.Connect:
				nextPhase();
				break;
				
			// End calls ChangScene, which sets None at once so the fade-out is requested only
			// once.
			case Phase.End:
				// フェードアウト後、シーン切り替え
				ChangScene();
				break;

			case Phase.TakeOver:
				// 引き継ぐボタンタップ後
				break;
			}
		}

		IEnumerator Login_Coroutine ()
		{
			// isSuccess starts true so that, when a user already exists and CreateUser_Coroutine
			// is skipped, the check below lets the login go ahead.
			isSuccess = true;

			// The scope covers the whole attempt. LoginWait checks isCoroutineRunning before
			// reading isLoginSuccess.
			using (new CoroutineScope(this))
			{
				bool isFinishedLogin = false;
				while (!isFinishedLogin)
				{
					UserApi api = GetComponent<UserApi> ();
		
					// A user is created only after the policy is accepted. Declining ends the
					// coroutine with isLoginSuccess unchanged.
					if (!api.IsUserCreated) {
						yield return StartCoroutine (UserPolicy_Coroutine ());
					
						if (!isAgreedUserPolicy) {
							yield break;
						}
					
						yield return StartCoroutine (CreateUser_Coroutine ());
					}
		
					// CreateUser_Coroutine leaves isSuccess false after a fatal request error,
					// which stops the login here.
					if (!isSuccess) {
						yield break;
					}

					using (ApiRequest<GameStart> loginReq = api.Login())
					{
						yield return loginReq;
						// On USER_NOT_FOUND the stored ID is cleared and the loop repeats,
						// checking IsUserCreated again. Any other failure shows the error and ends
						// the login.
						if (loginReq.IsSuccess)
						{
							// ゲーム状態の取得
							SingletonMonoBehaviour<GameManager>.Instance.GameState = loginReq.Response;

							isFinishedLogin = true;
							isLoginSuccess = true;
						}
						else if (loginReq.ErrorCode == Api.ErrorCode.USER_NOT_FOUND)
						{
							// ID存在せず
							api.ClearUserID();
						}
						else
						{
							// 致命的なエラー
							yield return StartCoroutine( Network_OnError(loginReq) );
							yield break;
						}
					}
				}
			}
		}

		IEnumerator UserPolicy_Coroutine (){
			// The policy is shown only while it has not been accepted, so later passes of the
			// login loop skip it.
			if (!isAgreedUserPolicy) {
				bool isFinish = false;
				while (!isFinish) {
					DialogManager dialogMan = SingletonMonoBehaviour<DialogManager>.Instance;
					DialogBase dialog = dialogMan.AddDialog (
					                    DialogManager.DIALOG_TYPE.USER_POLICY,
					                    DialogManager.DIALOG_BUTTON_TYPE.YES_NO
					                    );
					while (!dialog.IsFinished) {
						yield return null;
					}

					switch( (UserPolicyDialog.RESULT)dialog.Result ){
					case UserPolicyDialog.RESULT.ACCEPT:
						isAgreedUserPolicy = true;
						isFinish = true;
						break;
					
					case UserPolicyDialog.RESULT.CANCEL:
						isAgreedUserPolicy = false;
						isFinish = true;
						break;
					
					// Viewing the details leaves isFinish false, so after the web view finishes
					// the loop shows the policy dialog again.
					case UserPolicyDialog.RESULT.SHOW_DETAIL:
						isAgreedUserPolicy = false;
						WebViewDialog webview = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                     DialogManager.DIALOG_TYPE.WEBVIEW,
                                     DialogManager.DIALOG_BUTTON_TYPE.OK,
                                     string.Empty,
                                     string.Empty,
                                     (result)=>
                                     {
                                         SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                                     }) as WebViewDialog;
                                 webview.SetWebView (WebViewDialog.WebViewType.UserPolicy, string.Empty, string.Empty);

						while (!webview.IsFinished) {
							yield return null;
						}

						dialogMan.CloseDialog ();
						break;
					}
					dialogMan.CloseDialog ();
				}
			}
		}

		// ユーザー作成
		IEnumerator CreateUser_Coroutine ()
		{
			bool isFinished = false;
			string userName = null;
			bool isBack = false;

			while( !isFinished )
			{
				UserApi api = GetComponent<UserApi>();
				DialogManager dialogMan = SingletonMonoBehaviour<DialogManager>.Instance;

				// 名前入力ダイアログ
				string caption = JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.INPUT_USER_NAME_DIALOG_CAPTION );
				string message;

				// The normal prompt appears on the first pass or after the player backed out of
				// the confirmation. A filled-in name without backing out means the server rejected
				// it, so the error prompt is shown. For example, a rejected name "abc" reopens the
				// dialog with "abc" prefilled and the error message.
				if( string.IsNullOrEmpty( userName ) || isBack )
				{
					message = JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_MESSAGE );
				}
				else
				{
					message = JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_ERROR_MESSAGE );
				}

				InputNameDialog input_dialog = dialogMan.AddDialog(
					DialogManager.DIALOG_TYPE.INPUT_NAME,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					caption,
					message
				) as InputNameDialog;

				// Prefills the previous entry, which is null on the first pass.
				input_dialog.InputText = userName;

				while( !input_dialog.IsFinished )
				{
					yield return null;
				}

				userName = input_dialog.InputText;
				dialogMan.CloseDialog();

				// 名前入力確認
				string confirm_caption = JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.INPUT_USER_NAME_DIALOG_CAPTION );
				string confirm_message = JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.USER_NAME_DIALOG_CONFIRMATION );
				confirm_message = string.Format( confirm_message, userName );

				DialogBase confirm_dialog = dialogMan.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON,
					DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
					confirm_caption,
					confirm_message
				);

				// If no confirmation dialog is created, the name is sent without confirmation.
				if( confirm_dialog != null )
				{
					while( !confirm_dialog.IsFinished )
					{
						yield return null;
					}

					dialogMan.CloseDialog();

					// Any answer other than YES sets isBack and reopens the name dialog with the
					// entered name and the normal message.
					if( confirm_dialog.Result != DialogManager.DIALOG_RESULT.YES )
					{
						// 確認の結果戻ることにしたら戻る
						isBack = true;
						continue;
					}
				}

				isBack = false;

				using( ApiRequest<UserInfo> req = api.CreateUser( userName ) )
				{
					yield return req;

					// isSuccess tells Login_Coroutine whether to go on. An NG-word rejection
					// leaves it false and loops back to the name dialog, and a later success sets
					// it true again.
					isSuccess = req.IsSuccess;
					if( req.IsSuccess )
					{
						// ユーザーID保存
						UserInfo user_info = req.Response;
						// Saves the uuid, password and support ID returned for the new user.
						api.SaveUserID( user_info.uuid, user_info.password, user_info.user_data.support_id );
						
						// サポートIDの表示を更新
						SetSupportID( user_info.user_data.support_id );
						
						isFinished = true;
					}
					else if( req.ErrorCode == Api.ErrorCode.USER_NAME_NG_WORD )
					{
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.NAME_REGISTRATION_CAPTION );
						message = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.NAME_NG_ERROR_CONTENT );

						DialogBase errorDialog = dialogMan.AddDialog(
							DialogManager.DIALOG_TYPE.COMMON,
							DialogManager.DIALOG_BUTTON_TYPE.OK,
							caption,
							message
						);

						while( !errorDialog.IsFinished )
						{
							yield return null;
						}
						dialogMan.CloseDialog();
					}
					else
					{
						// 致命的なエラー
						yield return StartCoroutine( Network_OnError(req) );
						// After a fatal error the loop is left with isSuccess false.
						break;
					}
				}
			}
		}

		IEnumerator Network_OnError (ApiRequest req)
		{
			// User-creation and user-not-found errors get their own dialog showing the error code.
			// Every other code is handled by the request's DefaultError.
			if( req.ErrorCode == Api.ErrorCode.USER_CREATE || req.ErrorCode == Api.ErrorCode.USER_NOT_FOUND )
			{
				DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION ),
					JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.NOT_FOUND_USER_CONTENT, req.ErrorCode )
				);

				while( !dialog.IsFinished )
				{
					yield return null;
				}

				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			}
			else
			{
				yield return req.DefaultError( this );
			}
		}

		void HideUserClearButton(){
			GameObject userClearObj = GameObject.Find("UserClearBtn");
			userClearObj.SetActive(false);
		}

		void SetSupportID( string id )
		{
			GameObject supordObj = GameObject.Find ("ID");
			UILabel supordLabel = supordObj.GetComponent<UILabel> ();
			// Prefixes the label with "ID:". An empty id, as after deletion, leaves just the
			// prefix.
			supordLabel.text = "ID:" + id;
		}

		// バージョン番号
		void SetVersion( string ver)
		{
			GameObject versionObj = GameObject.Find ("Ver");
			UILabel versionLabel = versionObj.GetComponent<UILabel> ();
			// Activates the version label before setting its text.
			versionObj.SetActive (true);
			versionLabel.text = "Ver:" + ver;
		}

		void OnClick (GameObject sender)
		{
			// Ignored during a fade or outside the Wait phase. A valid tap moves Wait to Login
			// through nextPhase.
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() || isLocked)
				return;

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TITLE_START);
			nextPhase();
		}

		void OnTapedInheritingbutton(GameObject sender)
		{
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() || isLocked)
				return;

			// TakeOver locks the other buttons until the flow sets another phase.
			setPhase(Phase.TakeOver);
			StartCoroutine(UpdateTakeOver(string.Empty, string.Empty));
		}

		IEnumerator UpdateTakeOver(string user_id, string password, bool retry = false)
		{
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
			DialogBase dialog = null;

			// Waits one frame before opening the dialog.
			yield return null;

			if(dialog_mgr != null)
			{
				TakeOverDialog take_over = null;
				dialog = dialog_mgr.AddDialog(
					DialogManager.DIALOG_TYPE.TAKE_OVER,
					DialogManager.DIALOG_BUTTON_TYPE.YES_NO);
				take_over = dialog as TakeOverDialog;

				if(dialog != null && take_over != null)
				{
					// retry switches the caption and shows the error text, used when the previous
					// input was empty or rejected. The last entered values are prefilled either
					// way.
					if(retry == false)
					{
						take_over.SetTitle(JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CAPTION));
						take_over.VisibleErrorText(false);
					}
					else
					{
						take_over.SetTitle(JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CAPTION_ERROR));
						take_over.VisibleErrorText(true);
					}

					take_over.InputUserId = user_id;
					take_over.InputPassword = password;

					//-----
					while(dialog.IsFinished == false)
					{
						yield return null;
					}

					DialogManager.DIALOG_RESULT dialog_result = dialog.Result;

					if(take_over != null)
					{
						// The entered values are read before CloseDialog so they can be reused if
						// the connect has to be retried.
						user_id = take_over.InputUserId;
						password = take_over.InputPassword;
					}

					dialog_mgr.CloseDialog();

					if(dialog_result == DialogManager.DIALOG_RESULT.YES)
					{
						// The connect is repeated with the same ID and password as long as the
						// retry callback passed down is invoked during an attempt.
						bool connect_retry = false;

						do 
						{
							connect_retry = false;
							
							yield return StartCoroutine(UpdateTakeOverConnect(user_id, password, () =>
							{
								connect_retry = true;
							}));

						}while(connect_retry == true);
					}
					else
					{
						// Any answer other than YES cancels the takeover and unlocks the title.
						setPhase(Phase.Wait);
					}
				}
			}
		}

		IEnumerator UpdateTakeOverConnect(string support_id, string password, System.Action retry_callback)
		{
			// If either field is empty, no request is sent and the input dialog reopens in its
			// error state with the values entered so far.
			yield return null;

			// 引き継ぎIDとパスワードが入力されていなかった場合はリトライ
			if(string.IsNullOrEmpty(support_id) == true || string.IsNullOrEmpty(password) == true)
			{
				StartCoroutine(UpdateTakeOver(support_id, password, true));
			}
			else
			{
				UserApi api = GetComponent<UserApi>();
				// On success the returned uuid, password and support ID are stored and shown, as
				// after user creation.
				using(ApiRequest<UserInfo> req = api.Commit_MoveUser(support_id, password))
				{
					yield return req;

					if(req.IsSuccess == true)
					// リクエスト成功 = 通信成功 + レスポンス有り
					{
						UserInfo user = req.Response;

						// ユーザーID保存
						api.SaveUserID(user.uuid, user.password, user.user_data.support_id);
						
						// サポートIDの表示を更新
						SetSupportID(user.user_data.support_id);

						// After the completion dialog, SuccessTakeOverConnect sets Login, so
						// Update runs the normal login with the stored user.
						yield return SuccessTakeOverConnect();
					}
					else
					// リクエスト失敗
					{
						yield return ErrorTakeOverConnect(req, support_id, password, retry_callback);
					}
				}

			}

			yield break;
		}

		IEnumerator SuccessTakeOverConnect()
		{
			DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;

			if(dialog_mgr != null)
			{
				string head = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_INPUT_CAPTION);
				string body = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.TAKEOVER_COMPLETION_CONTENT);

				DialogBase dialog = dialog_mgr.AddDialog(
					DialogManager.DIALOG_TYPE.COMMON,
					DialogManager.DIALOG_BUTTON_TYPE.OK,
					head,
					body
				);

				if(dialog != null)
				{
					while(dialog.IsFinished == false)
					{
						yield return null;
					}

					dialog_mgr.CloseDialog();
				}
			}

			setPhase(Phase.Login);

			yield break;
		}

		IEnumerator ErrorTakeOverConnect(ApiRequest<UserInfo> req, string support_id, string password, System.Action retry_callback)
		{
			if(req != null)
			{
				// Timeouts and network errors go to TimeOutError with two actions. retry_callback
				// repeats the connect in UpdateTakeOver's loop, and the second action reopens the
				// input dialog in its error state.
				if(req.IsTimeOut == true || req.IsNetworkError == true)
				// リトライ可能なエラーの場合はリトライ表示
				{
					yield return req.TimeOutError(
						this,
						retry_callback,
						() =>
						{
							StartCoroutine(UpdateTakeOver(support_id, password, true));
						}
					);
				}
				else
				// 上記以外はサーバー通信が出来ないものとして、Titleへ遷移させます
				{
				    switch (req.ErrorCode)
				    {
				        // An unknown user or a moving-code error reopens the input in its error
				        // state with the entered values. Any other error shows the default error
				        // and returns to Wait.
				        case Api.ErrorCode.USER_NOT_FOUND:
				        case Api.ErrorCode.MOVING_CODE_ERROR:
				            {
				                StartCoroutine(UpdateTakeOver(support_id, password, true));
				                break;
				            }
				        default:
				            {
				                yield return req.DefaultError(this);
				                setPhase(Phase.Wait);
				                break;
				            }
				    }
				}
			}

			yield break;
		}
		
		// シーン切り替え
		void ChangScene()
		{
			// The scene change runs in the fade-out callback. Setting None right after stops
			// Update from calling this again on the following frames.
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=>{ ChangeScene( "Download", false); });
			setPhase(Phase.None);
		}

		// 次フェイズに移行
		void nextPhase()
		{
			// Example: from Login (3) this gives LoginWait (4). step is reset with every phase
			// change.
			this.phase = (Phase)((int)phase + 1);
			step = 0;
		}

		void setPhase(Phase phase)
		{
			this.phase = phase;
			step = 0;
		}

		// 次ステップに移行
		void nextStep()
		{
			step++;
		}
		
		// ステップを設定
		void setStep( int step )
		{
			this.step = step;
		}

		private void UserClearButton_OnTap(GameObject sender)
		{
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() || isLocked)
				return;

			StartCoroutine(DeleteUser()); 	// ユーザー削除API
		}

		private IEnumerator DeleteUser()
		{
			// UserClear locks the title buttons for the whole deletion. Wait unlocks them whatever
			// the outcome, because this resumes after deleteUser ends by any path.
			setPhase(Phase.UserClear);	// タイトル画面をロック
			yield return StartCoroutine( deleteUser() );
			setPhase(Phase.Wait);		// タイトル画面のロックを解除
		}

		private IEnumerator deleteUser()
		{
			// 「端末データを削除しますか？」（確認１ 所持枠等を含む端末に保存されているゲームデータを削除いたします。）
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
			    DialogManager.DIALOG_TYPE.COMMON,
				DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.CONFIRM_DELETE_USER_CAPTION ),
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.CONFIRM_DELETE_USER_CONTENT )
				);

			while (!dialog.IsFinished)
			{
				yield return null;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// Two separate confirmations are required, and NO on either one stops before any
			// request is sent.
			if (dialog.Result == DialogManager.DIALOG_RESULT.NO){ yield break; }   // NOの場合は何もしない

			// 「端末データを削除しますか？」（ 確認２　クローズされたゲームの端末に保存された以下のゲームデータをすべて削除いたします。 ）
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON,
				DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.FINAL_CONFIRM_DELETE_USER_CAPTION ),
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.FINAL_CONFIRM_DELETE_USER_CONTENT )
				);

			while (!dialog.IsFinished)
			{
				yield return null;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			if (dialog.Result == DialogManager.DIALOG_RESULT.NO){ yield break; }   // NOの場合は何もしない

			UserApi api = GetComponent<UserApi> ();

			// On success the stored ID and three local save keys are removed, the clear button is
			// hidden and the ID label is blanked, and then the completion notice is shown.
			using( ApiRequest req = api.DeleteUser() )
			{
				yield return req;

				if( req.IsSuccess )
				{
					api.ClearUserID();			// IDを削除
					
                    // チュートリアル
				    LocalSave.DeleteKey("EpisodeSaveData");
                    // 戦闘再開のためのデータ
				    LocalSave.DeleteKey("BattleWaveNo");
                    // サポートID
				    LocalSave.DeleteKey("SUPPORT_ID");
                    
					HideUserClearButton();
					SetSupportID( string.Empty );
				}
				else
				{
					// Error code 114 shows a communication-failure dialog with the code, and other
					// errors use DefaultError. Both paths end without the completion notice.
					if( req.ErrorCode == 114 )
					{
						//「削除対象のユーザーが存在しません。」
						dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
							DialogManager.DIALOG_TYPE.COMMON,
							DialogManager.DIALOG_BUTTON_TYPE.OK,
							JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION ),
							JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_FAILURE_CONTENT, req.ErrorCode )
							);

						while (!dialog.IsFinished)
						{
							yield return null;
						}

						SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
					}
					else
					{
						// 致命的なエラー
						yield return req.DefaultError(this);
					}
					yield break;
				}
			}

			// 「端末のデータを削除しました。」
			dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON,
				DialogManager.DIALOG_BUTTON_TYPE.OK,
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.NOTICE_DELETE_USER_CAPTION ),
				JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.NOTICE_DELETE_USER_CONTENT )
				);

			while (!dialog.IsFinished)
			{
				yield return null;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			
		    yield break;
		}
	}
}

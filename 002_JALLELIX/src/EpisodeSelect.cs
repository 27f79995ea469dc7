/*
 * Runs the episode selection scene. Start fetches the player's episode list and then their costume
 * list, one after the other. When the episodes arrive, it fills the list, opens the menu and fades
 * in with the BGM. Other components start the episode-start and costume-change requests through
 * the public methods. Each request sends its failure to OnError, which either reports retry or
 * no-retry through a callback or shows a dialog and may leave for the Title scene. Every scene
 * change goes through setNextScene, which fades out before loading.
 */
using UnityEngine;
using System.Collections;
using JALLELIX.Api.Response;

namespace JALLELIX {
	/// <summary>
	/// エピソード選択画面
	/// </summary>
	public class EpisodeSelect : MetaSceneBehaviour {
        /// <summary>
        /// Assigned only when the episode list request succeeds, so it is null before that.
        /// </summary>
        public JALLELIX.Api.Response.UserMemberEpisode[] Data { get { return data; } }
        public GameObject Live2DTexture { get { return live2DTexture; } }

        #region Member
        // 本体のライブ2Dの背景(活躍回数一致でキャラ登場)
        [SerializeField]
        private GameObject live2DTexture = null;
        // エピソードリスト
        [SerializeField]
        private EpisodeListControll episodeListControll = null;
        // エピソードメニュー
        [SerializeField]
        private EpisodeMenuControll episodeMenuControll = null;
        // コスチューム
        [SerializeField]
        private CostumeChangeControll costumeChangeControll = null;

        /// <summary>
        /// Stays None until Start sets Load, so Update does nothing before Start has run.
        /// </summary>
        private EState m_state = EState.None;
		private UserMemberEpisode[] data;
        /// <summary>
        /// memberID and costumeID are copied by PostCostumeChange so that the coroutine, and every
        /// retry pass of it, sends the same pair.
        /// </summary>
        private int memberID;
        private int costumeID;
		#endregion

		#region UnityMethod

		/// <summary>
		/// Turns off the base class's automatic fade-in, because this scene's fade-in is started in
		/// the success path of the episode list request.
		/// </summary>
		protected override void Awake(){
            base.Awake();

            //子シーンはmanagerから呼ばれるため無効化
            autoFadeInFlg = false;
		}
		
		/// <summary>
		/// The fetch is only started here and runs across frames, so m_state becomes Load before
		/// any response has arrived.
		/// </summary>
		protected override void Start(){
            base.Start();
			
			// エピソード情報取得
			GetEpisodeDataStart();

            m_state = EState.Load;

            // BGM_IDの決定
            bgmId = AtomCueList.BGM_SE_VC.BGM_EP_CHOICE;
		}

		/// <summary>
		/// Load lasts a single Update call, because UpdateLoad switches straight to Main and Main
		/// has no work, so the state machine does not wait for the fetch.
		/// </summary>
		protected override void Update(){
			switch( m_state ) {
			case EState.Load :
				UpdateLoad();
				break;
		    case EState.Main :
                break;
			}
		}

		#endregion

        #region Update

        private void UpdateLoad()
        {
            m_state = EState.Main;
        }

        #endregion

        #region privateMethod

        /// <summary>
        /// 本体のLive2DModelを取得する
        /// </summary>
        /// <returns>本体のLive2Dのコンポーネント</returns>
        private Live2DModel GetModel()
        {
            // Returns null when either the controller singleton or its current model is missing,
            // and otherwise returns the Live2DModel component of the current model.
            Live2DModelController controller = SingletonMonoBehaviour<Live2DModelController>.Instance;
            if (controller != null)
            {
                var model = controller.CurrentModel;
                if (model != null)
                {
                    return model.GetComponent<Live2DModel>();
                }
            }
            return null;
        }


		#endregion

        #region Api

        public void GetEpisodeDataStart()
        {
            StartCoroutine(GetEpisodeData_Coroutine());
        }

        /// <summary>
        /// The costume list is requested only after the episode list loop has exited, because each
        /// inner coroutine is awaited before the next one starts.
        /// </summary>
        public IEnumerator GetEpisodeData_Coroutine()
        {
            yield return StartCoroutine(GetEpisodeList_Coroutine());
            yield return StartCoroutine(GetUserCostumeList_Coroutine());
        }

        /// <summary>
        /// Each pass creates a fresh request inside using, so a failed request is disposed before
        /// the loop builds the next one. The loop ends on success or when OnError reports no retry
        /// through the callback.
        /// </summary>
        private IEnumerator GetEpisodeList_Coroutine()
        {
            var api = GetComponent<EpisodeApi>();
            var isFinished = false;

            while (!isFinished)
            {
                using (var req = api.GetEpisodeList())
                {
                    yield return req;

                    // 成功
                    if (req.IsSuccess)
                    {
                        // data is assigned before the plates are built, so anything that reads
                        // Data during CreateEpisodePlate sees the new list.
                        data = req.Response.user_member_episodes;
                        episodeListControll.CreateEpisodePlate();

                        episodeMenuControll.Open();
                        // Adds the first deck leader's voice cue sheet on the Leader channel
                        // before the fade-in, ahead of the PlayVoice call its callback may make.
                        SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(SingletonMonoBehaviour<GameManager>.Instance.Player.FirstDeckLeader.ID, AudioManager.VoiceChannel.Leader);

                        // ここで最初のみ
                        SingletonMonoBehaviour<GameManager>.Instance.FadeIn(()=>
                        {
                            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);

                            //HomeTopからの遷移なら、たまに「マスター」ボイスかSEを鳴らす
                            if (SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "HomeTop")
                            {
                                JallelixRandom random = new JallelixRandom();
                                if (random != null)
                                {
                                    if (random.Next(0, 2) == 0)
                                    {
                                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.VC_HOME_TO_EP);
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_HOME_TO_EP, -1);
                                    }
                                }
                            }
                        });
                        // Set after the fade-in has only been scheduled, so the loop exits while
                        // the fade and its sounds may still be running.
                        isFinished = true;

                    }
                    // 失敗
                    else
                    {
                        // OnError is awaited inside the using block. Its callback maps retry to
                        // another pass of the loop and no-retry to leaving it.
                        yield return StartCoroutine(OnError(req, (isRetry) =>
                        {
                            isFinished = !isRetry;
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same retry loop as the episode list. On success the whole response is handed to
        /// the player object through SetUserCostumeList.
        /// </summary>
        private IEnumerator GetUserCostumeList_Coroutine()
        {
            var api = GetComponent<UserApi>();
            var isFinished = false;

            while (!isFinished)
            {
                using (var req = api.GetUserCostumeList())
                {
                    yield return req;

                    // 成功
                    if (req.IsSuccess)
                    {
                        SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserCostumeList(req.Response);
                        isFinished = true;

                    }
                    // 失敗
                    else
                    {
                        yield return StartCoroutine(OnError(req, (isRetry) =>
                        {
                            isFinished = !isRetry;
                        }));
                    }
                }
            }
        }

        /// <summary>
		/// エピソード開始リクエスト
		/// </summary>
		public void GetEpisodeStart(){
			// This request has no retry loop. OnError gets a null callback, so a network failure
			// shows the timeout dialog and goes to Title, and a server error shows its dialog
			// once.
			StartCoroutine(PostEpisodeStart_Coroutine());
		}

		private IEnumerator PostEpisodeStart_Coroutine(){
			
			var api = GetComponent<EpisodeApi>();
			
			// The player's SelectedEpisodeID must be set before this is called. OnError also reads
			// it to look up the stamina cost when stamina is short.
			using (var req = api.StartEpisode(SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedEpisodeID)){
				yield return req;
				
				if (req.IsSuccess){
					// パーティ列情報を送信
                    SingletonMonoBehaviour<PartyTrackManager>.Instance.SendModeEvent(null);
                    // Stamina from the response is stored before the scene change to Episode,
                    // which is loaded with the loading flag set.
                    SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserStamina(req.Response.user_stamina);
					setNextScene("Episode", true);

				}else{
                    yield return StartCoroutine(OnError(req, null));
				}
			}
		}

        /// <summary>
        /// 衣装変更リクエスト
        /// </summary>
        public void PostCostumeChange(int member_id, int costume_id)
        {
            // The values are kept in fields because the coroutine reads them on every pass,
            // including retries.
            memberID = member_id;
            costumeID = costume_id;

            StartCoroutine(PostCostumeChange_Coroutine());
        }

        private IEnumerator PostCostumeChange_Coroutine()
        {
            var api = GetComponent<EpisodeApi>();
            var isFinished = false;

            while (!isFinished)
            {
                using (var req = api.ChangeCostume(memberID, costumeID))
                {
                    yield return req;

                    // 成功
                    if (req.IsSuccess)
                    {
                        // 変更
                        costumeChangeControll.CostumeChange(-1);
                        isFinished = true;

                    }
                    // 失敗
                    else
                    {
                        yield return StartCoroutine(OnError(req, (isRetry) =>
                        {
                            isFinished = !isRetry;
                        }));
                    }
                }
            }
        }

        /// APIエラー処理
        private IEnumerator OnError(ApiRequest req, System.Action<bool> retryCallback)
        {
            // 通信エラー(再試行)
            if (req.IsTimeOut || req.IsNetworkError)
            {
                // With a callback, TimeOutError lets the user choose. Retry reports true, and
                // OnError returns so the caller sends again. Declining reports false, requests
                // Title, and then never finishes, so the awaiting caller stays suspended.
                if (retryCallback != null)
                {
                    bool isRetry = false;
                    yield return req.TimeOutError(
                                  this
                                , () => { isRetry = true; }
                                , () => { isRetry = false; }
                                );
                    retryCallback(isRetry);
                    if (!isRetry)
                    {
                        setNextScene("Title", false);
                        // This endless wait holds the caller's coroutine while the fade-out and
                        // the Title load run.
                        while (true)
                        {
                            yield return null;
                        }
                    }
                }
                else
                {
                    // With no callback there is no retry. An OK dialog is shown, and once it has
                    // finished the scene goes to Title, followed by the same endless wait.
                    var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                DialogManager.DIALOG_TYPE.COMMON,
                                DialogManager.DIALOG_BUTTON_TYPE.OK,
                                JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.NotExistsAccountTitle),
				                JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.TimeoutMessage)
                                );

                    while (!dialog.IsFinished)
                    {
                        yield return null;
                    }
                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

                    setNextScene("Title", false);
                    while (true)
                    {
                        yield return null;
                    }
                }
            }
            // サーバーエラー
            else if (req.IsServerError)
            {
                var message = req.Error.message;
                var caption = "通信エラー";
                DialogBase dialog = null;
				
				// Each listed code builds its own dialog and breaks to the shared wait below. Any
				// other code is handled by DefaultError and leaves OnError without calling the
				// callback.
				switch (req.ErrorCode) {
					//スタミナ不足
					case Api.ErrorCode.USER_STAMINA_SHORTAGE:
					
					// The stamina cost of the selected episode comes from master data and is
					// formatted into the shortage message.
					int useStamina = Singleton<JALLELIX.Data.Master>.Instance.GetEpisodeMasterFromID(SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedEpisodeID).use_stamina;
					
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.StaminaShortageTitle);
					message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.StaminaShortageMessage, useStamina);
					
                    // A YES/NO dialog, whose result handler NoStaminaDialogResult sends YES to the
                    // Shop scene.
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
																				DialogManager.DIALOG_TYPE.COMMON,
																				DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
																				caption,
																				message,
																                NoStaminaDialogResult
																			);

					break;

					case Api.ErrorCode.CARD_NUM_LIMIT_OVER:
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.CardReceiptErrorTitle);
					message = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.CardReceiptErrorMessage);
                    // DialogClose closes this dialog whichever of the two buttons is pressed.
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
																				DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR,
																				DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
																				caption,
																				message,
																                DialogClose
																			);
					
					break;
					
					case Api.ErrorCode.NOT_OPEN_EPISODE:
					// データ齟齬が検知されたエラーダイアログ type=1
                    caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Title);
                    // The error code itself is formatted into the message. OK closes the dialog
                    // through DialogCloseToTitle and returns to Title, and the same holds for the
                    // next two codes.
                    message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Message, req.ErrorCode);
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                                    DialogManager.DIALOG_TYPE.COMMON,
                                                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                                                    caption,
                                                    message,
                                                    DialogCloseToTitle
                                                );
							
					break;
					
					case Api.ErrorCode.FRAUD_EPISODE_ID:
					// データ齟齬が検知されたエラーダイアログ type=2
                    caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Title);
                    message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Message, req.ErrorCode);
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                                    DialogManager.DIALOG_TYPE.COMMON,
                                                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                                                    caption,
                                                    message,
                                                    DialogCloseToTitle
                                                );
							
					break;
					
					case Api.ErrorCode.EPISODE_DATA_FRAUD_STATUS:
					// データ齟齬が検知されたエラーダイアログ type=3
                    caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Title);
                    message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Message, req.ErrorCode);
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                                    DialogManager.DIALOG_TYPE.COMMON,
                                                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                                                    caption,
                                                    message,
                                                    DialogCloseToTitle
                                                );
							
					break;
					
					case 118:
					// ゲームアカウントが見つからないエラーダイアログ
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.NotExistsAccountTitle);
					message = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.NotExistsAccountMessage);
					dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                                    DialogManager.DIALOG_TYPE.COMMON,
                                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                                    caption,
                                    message,
                                    DialogClose
                                );
                    break;

                    //それ以外
                    default:
                        yield return req.DefaultError(this);
                        yield break;
                }

                //ダイアログ終了まで待機
                while (!dialog.IsFinished)
                {
                    // Polls once per frame until the dialog reports it has finished.
                    yield return null;
                }
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

                // After any server-error dialog the caller is told not to retry, so its loop ends.
                if (retryCallback != null)
                {
                    retryCallback(false);
                }
            }
            yield break;
        }

        private void DialogClose(DialogManager.DIALOG_RESULT _result)
        {
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }

        private void DialogCloseToTitle(DialogManager.DIALOG_RESULT _result)
        {
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            setNextScene("Title", false);
        }

        //NoStamina
        private void NoStaminaDialogResult(DialogManager.DIALOG_RESULT _result)
        {
            // YES loads Shop with the default loading flag, and NO only closes the dialog.
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

            switch (_result)
            {
                case DialogManager.DIALOG_RESULT.YES:
                    setNextScene("Shop");
                    break;
                case DialogManager.DIALOG_RESULT.NO:
                    break;
            }
        }

        /// <summary>
        /// 次シーンIDリクエスト
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void setNextScene(string sceneName, bool loading = false){
			
			
			//フェードアウト中　or エフェクト処理中
			if ((SingletonMonoBehaviour<GameManager>.Instance.IsFade())) return;
			
			// Calls that arrive while GameManager reports a fade return at once. Otherwise the
			// level load starts only in the fade-out's completion callback.
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut( () => {
				// フェード終了直後に遷移
				SingletonMonoBehaviour<GameManager>.Instance.LoadLevel( sceneName, loading);
			});
		}
		
		#endregion
		
		#region StateMachine
		/// <summary>
		/// None until Start, Load for a single Update, and Main for the rest of the scene.
		/// </summary>
		private enum EState{
			None = -1,
			
			Load = 0,
			Main,
		}
		#endregion

    }
}

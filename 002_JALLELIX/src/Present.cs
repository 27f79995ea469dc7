/*
 * Drives the present-box scene. Start turns off the automatic fade-in, wires the receive-all event
 * and the scene-change hook, and runs StartProcess. StartProcess fetches the present list and
 * fades in and plays the transition only if that fetch succeeded. Receiving all presents calls the
 * API, updates user points, refreshes or empties the list and shows a result dialog. It shows a
 * card-receipt error dialog as well when some presents were not received. Leaving the scene is
 * deferred: the first change request is cancelled, the transition plays in reverse, and the stored
 * target scene is requested when the animation ends.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// プレゼントシーン制御.
	/// </summary>
	public class Present : MetaSceneBehaviour {
		#region consts
		/* none */
		#endregion

		#region enum
		/* none */
		#endregion

		#region delegate
		/* none */
		#endregion

		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		//プレゼントシーンコントローラ
		PresentController presentController;
		/// アニメーションコントローラ
		TransitionAnimationController controller;
		//プレゼント受け取った返答データ参照用
		JALLELIX.Api.Response.PresentReceive receiveData;
		/// <summary>
		/// Result of the latest list fetch; StartProcess and ReceiveAllPresents_Coroutine read it
		/// after yielding on GetUserPresentList_Coroutine.
		/// </summary>
		bool isSuccess;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();

			UI2DSprite spr = GameObject.Find("BG_Sprite").GetComponent<UI2DSprite>();
			spr.sprite2D = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>("bg@bg01_1");
		}

		protected override void Start()
		{
			// Cleared before base.Start, so the fade-in waits for StartProcess to load the list.
			autoFadeInFlg = false;
			base.Start();

			commonMenu.SetTitleLabel(JallelixStringList.Info.PRESENTBOX_TITLE);

			controller = UnityEngine.GameObject.Find("MetaUI").GetComponent<TransitionAnimationController>();
			controller.Initialize();

			presentController = GameObject.Find("PanelRoot").GetComponent<PresentController>();
			presentController.TapedReceiptButton += OnTapedReceiptButton;

			// Every scene change request from here on goes through OnRequestChangeScene first.
			RequestChangingScene += OnRequestChangeScene;

			StartCoroutine(StartProcess());
		}

		private IEnumerator StartProcess()
		{
			yield return StartCoroutine(GetUserPresentList_Coroutine());
			if(isSuccess == false)
			{
				// A failed fetch skips the fade-in and the forward transition; the error handling
				// in the fetch coroutine decides what follows.
				yield break;
			}
			
			SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
			while(SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
				yield return null;
			}
			// Plays only after GameManager reports the fade has finished.
			controller.PlayFoward();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			//ダイアログが開かれていたら
			if(SingletonMonoBehaviour<DialogManager>.Instance != null)
			{
				//ダイアログを閉じる
				SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
			}
		}
		#endregion

		#region public
		/* none */
		#endregion

		#region private
		/// -------------------------------------------------
		/// <summary>
		/// 受取ボタンクリック.
		/// </summary>
		private void OnTapedReceiptButton(GameObject sender)
		{
			// Cleared so a response from an earlier receive is never read for this one.
			receiveData = null;

			//プレゼントを受取
			StartCoroutine(ReceiveAllPresents_Coroutine());
		}

		private void OnRequestChangeScene(string name)
		{
            // Cancelling keeps this scene while the reverse transition plays, and
            // OnFinishedAnimation later requests CancelRequestSceneName. The handler removes
            // itself so that the later request is not cancelled again.
            IsRequestChangeSceneCancel = true;
			controller.PlayReverse();
			controller.FinishedAnimation += OnFinishedAnimation;

            //ここから正常にシーンが遷移するので、一時動作制限したシーンリクエストのコールバックを消しておく
            RequestChangingScene -= OnRequestChangeScene;

            SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);
		}
        
		/// -------------------------------------------------
		/// <summary>
		/// 遷移アニメーション再生完了　遷移先シーンに移動
		/// </summary>
		private void OnFinishedAnimation(GameObject sender)
		{
			//要求されていたシーンへ遷移
			RequestChangeScene(CancelRequestSceneName);

		}
		#endregion

		#region coroutine
		private IEnumerator GetUserPresentList_Coroutine() 
		{
			bool isRetry = false;

			// The same PresentBoxApi component serves every retry of the loop.
			PresentBoxApi api = GetComponent<PresentBoxApi>();

			do
			{
				isRetry = false;
				// Each attempt disposes its request before a retry builds a new one.
				using (ApiRequest<JALLELIX.Api.Response.UserPresentList> req = api.GetPresentList()) 
				{
					yield return req;
					
					// Stored on every attempt, so after a retry it reflects the last request.
					isSuccess = req.IsSuccess;
					if (req.IsSuccess)
					{
						presentController.Initialize(req.Response);
					}
					else if(req.IsTimeOut || req.IsNetworkError)
					{
						// The first callback sets isRetry and repeats the loop; the second changes
						// to UpdateUser instead.
						yield return req.TimeOutError(this, delegate {
							isRetry = true;
						}, delegate {
							ChangeScene("UpdateUser", false);
						});
					}
					else
					{
						// Other failures show the default error and end the loop with isSuccess
						// false.
						yield return req.DefaultError(this);
					}
				}
			}
			while(isRetry);
		}

		/// -------------------------------------------------
		/// <summary>
		/// プレゼントを受取.
		/// </summary>
		IEnumerator ReceiveAllPresents_Coroutine()
		{
			PresentBoxApi api = GetComponent<PresentBoxApi>();

            using (ApiRequest<JALLELIX.Api.Response.PresentReceive> req = api.ReceiveAllPresents())
            {
                yield return req;
                // On failure the error dialog runs first. A PRESENT_ACCEPT error then fetches the
                // list again, and the coroutine ends either way without a result dialog.
                if (req.IsSuccess)
                {
                    receiveData = req.Response;
                }
                else
                {
                    yield return StartCoroutine(Error_Coroutine(req));

                    if (req.ErrorCode == Api.ErrorCode.PRESENT_ACCEPT)
                    {
                        yield return StartCoroutine(GetUserPresentList_Coroutine());
                    }
                    yield break;
                }
            }

			// receiveData is set here, because every failure path above has already ended the
			// coroutine.
			SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(receiveData.user_point);
			
			//残りがあるなら
			if(receiveData.left_present_count > 0)
			{
				// With presents left, for example left_present_count 20, the list is fetched
				// again; with 0, Initialize(null) shows the empty view.
				yield return StartCoroutine(GetUserPresentList_Coroutine()); 
				if(isSuccess == false)
				{
					yield break;
				}
			}
			else
			{
				//表示を初期化
				presentController.Initialize(null);
			}

			//メッセージ作る
			string title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SOMEPRESENT_RECEIPT_CAPTION);
			// receive_count fills the placeholder in the result message.
			string mesage = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, JallelixStringList.Popup.SOMEPRESENT_RECEIPT_CONTENT, receiveData.receive_count);
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, mesage);
			// Plays the item-get sound once the dialog has opened; the handler is removed after
			// the dialog finishes.
			dialog.OpenComplete += OpenDialogComplete;

			while(dialog.IsFinished == false)
			{
				yield return null;
			}
			dialog.OpenComplete -= OpenDialogComplete;

			// 受け取れなかったプレゼントがあるならダイアログを出す
			if(receiveData.not_received_present_ids != null && receiveData.not_received_present_ids.Length > 0)
			{
				//メッセージ作る
				title = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CAPTION);
				mesage = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CONTENT);
				dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, 
				                                                                  title, mesage);

				while(dialog.IsFinished == false)
				{
					yield return null;
				}
			}

			//完全に閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
		}

		private void OpenDialogComplete(GameObject sender)
		{
			SingletonMonoBehaviour<AudioManager> .Instance .PlaySE (AtomCueList.BGM_SE_VC.SE_HOME_ITEM_GET);
		}

		/// -------------------------------------------------
		/// <summary>
		/// 通信エラー時のダイアログ表示.
		/// </summary>
		IEnumerator Error_Coroutine(ApiRequest req)
		{
			string title = string.Empty;
			string mesage = string.Empty;
			// Button and dialog type stay OK and COMMON in both handled branches below.
			DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			DialogManager.DIALOG_TYPE dialogType = DialogManager.DIALOG_TYPE.COMMON;

			// Timeouts and network errors share the retry text; PRESENT_ACCEPT has its own text.
			if(req.IsTimeOut || req.IsNetworkError)
			{
				title = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
				mesage = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
			}
			else if(req.ErrorCode == Api.ErrorCode.PRESENT_ACCEPT)
			{
				title = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.PRESENT_ERROR_CAPTION);
				mesage = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.PRESENT_ERROR_CONTENT);
			}
			else
			{
				// Any other error uses the request's default error and returns without this
				// method's own dialog.
				yield return req.DefaultError(this);
				yield break;
			}

			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(dialogType, buttonType, title, mesage);
			while(dialog.IsFinished == false)
			{
				yield return null;
			}

			//ダイアログを閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}
		#endregion

		#region virtual
		/* none */
		#endregion
	}
}

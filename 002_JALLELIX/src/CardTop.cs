/*
 * Runs the deck organisation scene. It adds UserApi and CardApi components and loads the player's
 * card and deck lists, unless it is returning from CardDetail or CardSelect. It then brings up the
 * organisation UI, fades in, plays music and a transition, and runs a tutorial step while input is
 * locked. Every scene-change request passes through OnRequestChangingScene, which holds the change
 * while edited decks are saved and re-issues it only on success. The same two scene names decide
 * whether OnDestroy unloads card resources, so fetched data and assets are kept across trips into
 * those screens.
 */
namespace JALLELIX {
	using UnityEngine;
	using JALLELIX.Api;
	using JALLELIX.Api.Request;
	using System;
	using System.Collections;
	using System.Linq;
	using System.Collections.Generic;

	public class CardTop : MetaSceneBehaviour
	{
		private TransitionAnimationController controller;

		// コントローラーたち
		private OrganizationController organizationController = null;

		protected override void Awake()
		{
			base.Awake();
			gameObject.AddComponent<UserApi>();
			gameObject.AddComponent<CardApi>();

			this.RequestChangingScene += new System.Action<string>( OnRequestChangingScene );
			Transform meta = GameObject.Find( "MetaUI" ).transform;
			this.organizationController = meta.FindChild( "PanelRoot" ).GetComponent<OrganizationController>();
		}

		// Use this for initialization
		protected override void Start()
		{
			// Both are set before base.Start is called. StartProcess then performs the fade-in and
			// plays bgmId itself once loading ends.
			autoFadeInFlg = false;
			bgmId = AtomCueList.BGM_SE_VC.BGM_HOME;

			base.Start();
			controller = transform.GetComponent<TransitionAnimationController>();
			controller.Initialize();

			this.StartCoroutine( this.StartProcess() );
		}

		private IEnumerator StartProcess()
		{
			// Input stays locked for the whole sequence and is released only after the tutorial
			// step.
			SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);
			SingletonMonoBehaviour<GameManager>.Instance.ShowIndicator(INDICATOR_TYPE.CONNECTING, 0f);

			// Returning from CardDetail or CardSelect reuses the lists the player object already
			// holds. Any other previous scene triggers fresh fetches, cards first and then decks.
			if (SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName != "CardDetail" &&
				SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName != "CardSelect")
			{
				yield return StartCoroutine(GetUserCardList_Coroutine());

				yield return StartCoroutine(GetUserDeckList_Coroutine());
			}

			// コントローラー読み込み・有効化
			this.organizationController.Load();
			this.organizationController.Activate();
			// One frame is yielded after activation, then the loop waits until ResourceManager has
			// no load running.
			yield return null;

			//資源待ち
			while (SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading)
			{
				yield return null;
			}

			// Initialized again now that the organisation UI and its resources are loaded.
			controller.Initialize();

			SingletonMonoBehaviour<GameManager>.Instance.HideIndicator(INDICATOR_TYPE.CONNECTING);
			SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
			while (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
				yield return null;
			}

			SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(true);

			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);

			controller.PlayFoward();
			while (controller.IsAnimation){
				yield return null;
			}

			// Waits for the "organization01" tutorial step to finish; only then is the input lock
			// released.
			yield return SingletonMonoBehaviour<TutorialManager>.Instance.Execute("organization01");

			SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer(false);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Card resources are kept when moving to CardDetail or CardSelect, matching the fetch
			// skip in StartProcess. The null check covers a ResourceManager that no longer exists.
			if (SingletonMonoBehaviour<ResourceManager>.Instance != null && NextSceneName != "CardDetail" && NextSceneName != "CardSelect")
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.Unload(ResourceGroup.Card);
			}
		}

		private void OnRequestChangingScene(string name)
		{
			// Only when the organisation controller reports changed decks is the change cancelled
			// and a save started. The footer stays off meanwhile.
			if (this.organizationController.IsChange)
			{
				IsRequestChangeSceneCancel = true;
				commonMenu.IsFooterEnabled = false;
				this.StartCoroutine(UpdateUserDecks_Coroutine());
			}
		}

		/// <summary>
		/// ユーザーのデッキ更新要求
		/// </summary>
		private IEnumerator UpdateUserDecks_Coroutine()
		{
			CardApi api = GetComponent<CardApi>();

			bool retry = false;
			do
			{
				retry = false;

				// Sends the deck numbers stored as values in UpdateDeckNoList, copied into a list.
				using (ApiRequest updateUserDecksRequest = api.UpdateUserDecks(this.organizationController.UpdateDeckNoList.Values.ToList<int>()))
				{
					yield return updateUserDecksRequest;
					if (updateUserDecksRequest.IsSuccess)
					{
						// The handler is dropped before the held scene request is re-issued. Left
						// in place, IsChange would still be true and the save would start again.
						this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
						RequestChangeScene(CancelRequestSceneName);
					}
					else if (updateUserDecksRequest.IsTimeOut || updateUserDecksRequest.IsNetworkError)
					{
						yield return updateUserDecksRequest.TimeOutError(this,
							() =>
							{
								retry = true;
							},
							() =>
							{
								this.ChangeScene("Title", false);
								this.gameObject.SetActive(false);
								this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
							}
						);
					}
					else
					{
						this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
						// The handler is removed on every server error. Only CARD_DECK_SET gets
						// the custom dialog; other codes get the default error handling.
						if (updateUserDecksRequest.ErrorCode == Api.ErrorCode.CARD_DECK_SET) {
							yield return StartCoroutine(Error_Coroutine(updateUserDecksRequest.Error));
						} else {
							yield return updateUserDecksRequest.DefaultError(this);
						}
					}
				}
			} while (retry);
		}

		#region APIメソッド
		/// <summary>
		/// ユーザー所有カード一覧取得要求
		/// </summary>
		private IEnumerator GetUserCardList_Coroutine()
		{
			UserApi api = GetComponent<UserApi>();
			
			bool retry = false;
			do
			{
				retry = false;

				// A new request is made on each pass. Only the first TimeOutError callback sets
				// retry.
				ApiRequest<JALLELIX.Api.Response.UserCard> userCardListRequest = api.GetUserCardList();
				using (userCardListRequest)
				{
					yield return userCardListRequest;
					// On success, the response is stored as the player's card list in GameManager.
					if (userCardListRequest.IsSuccess)
					{
						// 取得に成功した場合
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserCardList(userCardListRequest.Response);
					}
					else if (userCardListRequest.IsTimeOut || userCardListRequest.IsNetworkError)
					{
						yield return userCardListRequest.TimeOutError(this,
							() =>
							{
								retry = true;
							},
							()=>
							{
								ChangeScene("Title", false);
								this.gameObject.SetActive(false);
							}
						);
					}
					else
					{
						if (userCardListRequest.ErrorCode == Api.ErrorCode.CARD_NOT_FOUND) {
							yield return StartCoroutine(Error_Coroutine(userCardListRequest.Error));
						} else {
							yield return userCardListRequest.DefaultError(this);
						}
						// The object is deactivated after any server error. In Unity this stops
						// the coroutines running on this behaviour, so StartProcess does not go on
						// to load the UI.
						this.gameObject.SetActive(false);
					}
				}
			} while (retry);
		}

		/// <summary>
		/// デッキ一覧要求
		/// </summary>
		private IEnumerator GetUserDeckList_Coroutine()
		{
			UserApi api = base.GetComponent<UserApi>();
			
			bool retry = false;
			do
			{
				retry = false;
				ApiRequest<JALLELIX.Api.Response.UserDeckList> userDeckListRequest = api.GetUserDeckList();
				using (userDeckListRequest)
				{
					yield return userDeckListRequest;
					if (userDeckListRequest.IsSuccess)
					{
						// 取得に成功した場合

						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserDeckList(userDeckListRequest.Response);
					}
					else if (userDeckListRequest.IsTimeOut || userDeckListRequest.IsNetworkError)
					{
						yield return userDeckListRequest.TimeOutError(this,
							() =>
							{
								retry = true;
							},
							() =>
							{
								ChangeScene("Title", false);
								this.gameObject.SetActive(false);
							}
						);
					}
					else
					{
						// Either of these codes gets the custom dialog that leads to Title.
						if (userDeckListRequest.ErrorCode == Api.ErrorCode.CARD_NOT_EQUIPMENT ||
							userDeckListRequest.ErrorCode == Api.ErrorCode.DECK_NOT_FOUND) {
							yield return StartCoroutine(Error_Coroutine(userDeckListRequest.Error));
						} else {
							yield return userDeckListRequest.DefaultError(this);
						}
						this.gameObject.SetActive(false);
					}
				}
			} while (retry);
		}

		//---------------------------------------------------
		// エラーコルーチン
		//---------------------------------------------------
		private IEnumerator Error_Coroutine( JALLELIX.Api.Response.ApiError error ) {
			// 文言取得
			string caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION );
			// All four handled codes lead to Title. Here the move fades out first and calls
			// ChangeScene in the fade callback. Any other code leaves sceneName empty, so no
			// transition follows.
			string text = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT,new object[] {error.error_code });
			// シーン名
			string sceneName = string.Empty;
			DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			// トップに戻る
			if (error.error_code == Api.ErrorCode.CARD_NOT_FOUND) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			} else if (error.error_code == Api.ErrorCode.CARD_NOT_EQUIPMENT) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			} else if (error.error_code == Api.ErrorCode.DECK_NOT_FOUND) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			} else if (error.error_code == Api.ErrorCode.CARD_DECK_SET) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			}
			// ダイアログを表示して終了まで待つ
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, text);
			// Polls each frame until the dialog finishes.
			while( dialog.IsFinished == false ) {
				yield return null;
			}
			// ダイアログを閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// シーン遷移
			if (!string.IsNullOrEmpty(sceneName)) { 
				SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=>{ ChangeScene( sceneName ); });
			}
		}

		#endregion APIメソッドここまで

		public void OnClick(GameObject sender)
		{
			// Ignored while a fade is running. Otherwise it plays the start sound and fades out to
			// HomeTop.
			if (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
			{
				return;
			}

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_TITLE_START);
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => { ChangeScene("HomeTop"); });
		}

		private void SlideIn()
		{
		}

		private void SlideInComplete()
		{
		}

		private void SlideInCompleteScrollView()
		{
			// Finds the deck selector by path and enables its deck control when the scroll view's
			// slide-in completes.
			SelectDeckController selectDeckController = GameObject.Find("MetaUI/PanelRoot/SelectDeckController").GetComponent<SelectDeckController>();
			selectDeckController.SetActiveDeckControl(true);
		}
	}
}

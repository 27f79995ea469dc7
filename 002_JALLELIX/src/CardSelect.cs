/*
 * Runs the card selection scene. It adds a CardApi component, finds the CardSelectRootController
 * under the meta UI, and intercepts every scene-change request. If the controller reports that the
 * equipped card now differs from the one at entry, the leave is held, the footer is disabled, and
 * the new equipment is sent to the server; the held scene change is re-issued only on success.
 * Timeouts and network errors offer a retry or a return to Title. Two card error codes show a
 * dialog and then move to Title.
 */
namespace JALLELIX {
	using UnityEngine;
	using JALLELIX.Api;
	using JALLELIX.Data;
	using System.Collections;
	using System.Collections.Generic;

	public class CardSelect : MetaSceneBehaviour
	{
		/// <summary>
		/// Found by path in Awake. Its IsUpdate decides whether leaving needs a save, and its
		/// CurrentDeckMember says which member to save.
		/// </summary>
		private CardSelectRootController cardSelectController = null;

		protected override void Awake()
		{
			base.Awake();
			// Added here so that UpdateUserEquipment_Coroutine can fetch it later with
			// GetComponent.
			gameObject.AddComponent <CardApi>();

			this.RequestChangingScene += new System.Action<string>(OnRequestChangingScene);
			this.cardSelectController = GameObject.Find("MetaUI/PanelRoot/CardSelectRoot").GetComponent<CardSelectRootController>();

			IsTakeoverBGM = true;
		}

		protected override void Start()
		{
			base.Start();
		}

		private void OnRequestChangingScene(string name)
		{
			// If the card is unchanged, nothing happens and the requested change goes ahead.
			// Otherwise the cancel flag is set and the footer is turned off while the save runs.
			if (this.cardSelectController.IsUpdate)
			{
				IsRequestChangeSceneCancel = true;
				commonMenu.IsFooterEnabled = false;
				this.StartCoroutine(UpdateUserEquipment_Coroutine());
			}
		}

		/// <summary>
		/// ユーザー装備更新要求
		/// </summary>
		private IEnumerator UpdateUserEquipment_Coroutine()
		{
			CardApi api = GetComponent<CardApi>();

			List<int> memberIndexList = new List<int>();
			// Only the member being edited is sent, by its Index. For example, if member 3
			// changed, the list holds just 3.
			memberIndexList.Add(this.cardSelectController.CurrentDeckMember.Index);
			
			bool retry = false;
			// Each pass builds a fresh request. Only the first TimeOutError callback sets retry,
			// so the loop ends on success, on a server error, or when the second callback is
			// chosen.
			do
			{
				retry = false;

				using (ApiRequest updateUserEquipmentRequest = api.UpdateUserCurrentDeckEquipment(memberIndexList))
				{
					yield return updateUserEquipmentRequest;
					if (updateUserEquipmentRequest.IsSuccess)
					{
						// The handler is removed before the held target scene is requested again.
						// Left in place, IsUpdate would still be true, so this handler would
						// cancel the change and save again.
						this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
						RequestChangeScene(CancelRequestSceneName);
					}
					else if (updateUserEquipmentRequest.IsTimeOut || updateUserEquipmentRequest.IsNetworkError)
					{
						yield return updateUserEquipmentRequest.TimeOutError(this,
							() =>
							{
								retry = true;
							},
							() =>
							{
								// Giving up after a network error leaves for Title, hides this
								// object, and drops the handler so that transition is not
								// intercepted.
								this.ChangeScene("Title", false);
								this.gameObject.SetActive(false);
								this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
							}
						);
					}
					else
					{
						// Removed on every server error, so later scene changes, including the one
						// Error_Coroutine requests, are not caught again.
						this.RequestChangingScene -= new System.Action<string>(OnRequestChangingScene);
						if (updateUserEquipmentRequest.ErrorCode == Api.ErrorCode.CARD_NOT_EQUIPMENT ||
							updateUserEquipmentRequest.ErrorCode == Api.ErrorCode.CARD_FRAUD_PARAM) {
							yield return StartCoroutine(Error_Coroutine(updateUserEquipmentRequest.Error));
						} else {
							yield return updateUserEquipmentRequest.DefaultError(this);
						}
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
			// The dialog shows the generic unknown-error text formatted with the numeric error
			// code. Both handled codes lead to Title after OK. Any other code leaves sceneName
			// empty, so the dialog closes with no transition.
			string text = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT,new object[] {error.error_code });
			// シーン名
			string sceneName = string.Empty;
			DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			// トップに戻る
			if (error.error_code == Api.ErrorCode.CARD_NOT_EQUIPMENT) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			} else if (error.error_code == Api.ErrorCode.CARD_FRAUD_PARAM) {
				sceneName = "Title";
				buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			}
			// ダイアログを表示して終了まで待つ
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, text);
			// Polls once per frame until the dialog reports it is finished, then closes it before
			// any scene change.
			while( dialog.IsFinished == false ) {
				yield return null;
			}
			// ダイアログを閉じる
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// シーン遷移
			if (!string.IsNullOrEmpty(sceneName)) { 
				RequestChangeScene( sceneName );
			}
		}
	}
}

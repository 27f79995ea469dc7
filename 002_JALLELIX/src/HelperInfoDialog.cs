/*
 * Shows a popup after a battle about the helper player that was used. It fills a plate with the
 * helper's data, formats a point message, and pops the panel in and out with iTween scale tweens.
 * When the helper's FriendStatus is 0, only an OK button is offered; any other value offers Yes/No
 * buttons for sending a friend request. Yes starts a coroutine that calls FriendApi with the
 * plate's user ID, switches to a finished message on success, and sends failures through OnError.
 * The optional callback given to SetDialogData is stored and invoked only when the close tween
 * ends, just before the object is deactivated.
 */
using JALLELIX.Api.Response;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
	public class HelperInfoDialog : JallelixBehaviour
	{
		[SerializeField]
		private GameObject dialogObj;

		[SerializeField]
		private HelperPlateObj helperPlate;

		/// <summary>タイトルテキストオブジェクト</summary>
		[SerializeField]
		private GameObject titleTextObj;

		/// <summary>報酬付き申請メッセージテキストオブジェクト</summary>
		[SerializeField]
		private GameObject pointAndApplyTextObj;

		/// <summary>ASメッセージテキストオブジェクト</summary>
		[SerializeField]
		private GameObject pointTextObj;

		/// <summary>報酬付きメッセージ終了テキストオブジェクト</summary>
		[SerializeField]
		private GameObject applyEndTextObj;

		/// <summary>はい・いいえボタンオブジェクト</summary>
		[SerializeField]
		private GameObject yesNoButtonObj;

		/// <summary>OKボタンオブジェクト</summary>
		[SerializeField]
		private GameObject okButtonObj;

		/// <summary>OKボタン</summary>
		[SerializeField]
		private UISpriteButton okButton;

		/// <summary>はいボタン</summary>
		[SerializeField]
		private UISpriteButton yesButton;

		/// <summary>いいえボタン</summary>
		[SerializeField]
		private UISpriteButton noButton;

		/// <summary>
		/// Set by SetDialogData and run from EndCloseTween, so it fires after the panel has
		/// finished collapsing, not when a button is tapped.
		/// </summary>
		private Action callback;

		/// <summary>ポップアップイーズタイム</summary>
		[SerializeField]
		private float easeTime = .2f;

		/// <summary>
		/// Holds the panel's resting scale, because Close tweens the y scale to 0 and Open must put
		/// it back before ScaleFrom can animate upward again.
		/// </summary>
		private Vector3 dialogObjScale;

		//--------------------------------------------------------------------------

		//--------------------------------------------------------------------------

		protected override void Awake()
		{
			base.Awake();

			okButton.SetTapEvent(OnTapOKButton);
			yesButton.SetTapEvent(OnTapYesButton);
			noButton.SetTapEvent(OnTapNoButton);

			// Captured before any tween touches the panel; the root is then zeroed so nothing is
			// visible until Open sets it back to one.
			dialogObjScale = dialogObj.transform.localScale;

			// スケールを 0 にしておく
			gameObject.transform.localScale = Vector3.zero;
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
		}

		//--------------------------------------------------------------------------
		// 表示・非表示
		//--------------------------------------------------------------------------

		/// <summary>
		/// ダイアログを表示する.
		/// </summary>
		private void Open()
		{
			// スケーリングでポップアップ
			gameObject.transform.localScale = Vector3.one;
			// Restoring the stored scale first matters after a previous Close, which left y at 0;
			// ScaleFrom then grows y from 0 up to this scale on an ease-in cubic curve over
			// easeTime seconds.
			dialogObj.transform.localScale = dialogObjScale;
			Hashtable param = new Hashtable();
			param.Add("y", 0);
			param.Add("time", easeTime);
			param.Add("easetype", iTween.EaseType.easeInCubic);
			param.Add("islocal", true);
			// iTween sends this method name as a message to oncompletetarget, so renaming
			// EndOpenTween or EndCloseTween silently stops the completion call.
			param.Add("oncomplete", "EndOpenTween");
			param.Add("oncompletetarget", gameObject);
			iTween.ScaleFrom(dialogObj, param);
		}

		/// <summary>ダイアログを表示しきったときに呼ばれる</summary>
		private void EndOpenTween()
		{
		}

		/// <summary>
		/// ダイアログを消去する.
		/// </summary>
		private void Close()
		{
			// スケーリングでポップアップ
			gameObject.transform.localScale = Vector3.one;
			Hashtable param = new Hashtable();
			param.Add("y", 0);
			param.Add("time", easeTime);
			param.Add("easetype", iTween.EaseType.easeInCubic);
			param.Add("islocal", true);
			param.Add("oncomplete", "EndCloseTween");
			param.Add("oncompletetarget", gameObject);
			// Only the y scale shrinks to 0, so the panel collapses vertically before
			// EndCloseTween runs.
			iTween.ScaleTo(dialogObj, param);
		}

		/// <summary>ダイアログを消去しきったときに呼ばれる</summary>
		private void EndCloseTween()
		{
			// The callback runs while the object is still active; deactivation comes after it.
			if (this.callback != null)
				this.callback();

			// ダイアログを非表示
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Every text object's visibility and content is reset here, so the same instance can be
		/// reused for another helper by calling this again.
		/// </summary>
		public void SetDialogData(JALLELIX.Data.Helper helper, BattleData data, Action _callback = null)
		{
			// ダイアログを表示
			gameObject.SetActive(true);

			// ダイアログの表示内容を書き換え
			helperPlate.SetParam(0, helper, false);

			GameObject pointObj = null;

			// FriendStatus 0 gets the points-only layout closed by OK; any other value gets the
			// layout whose Yes button sends a friend request.
			if (helper.FriendStatus == 0)
			{
				pointAndApplyTextObj.SetActive(false);
				pointTextObj.SetActive(true);
				okButtonObj.SetActive(true);
				yesNoButtonObj.SetActive(false);
				applyEndTextObj.SetActive(false);
				titleTextObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_80);
				pointTextObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_81);
				pointObj = pointTextObj;
			}
			else
			{
				pointAndApplyTextObj.SetActive(true);
				pointTextObj.SetActive(false);
				yesNoButtonObj.SetActive(true);
				okButtonObj.SetActive(false);
				applyEndTextObj.SetActive(false);
				titleTextObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_78);
				pointAndApplyTextObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_77);
				pointObj = pointAndApplyTextObj;
			}

			UILabel pointLable = pointObj.GetComponent<UILabel>();
			// The label text was just reloaded from the string list, so its format placeholders
			// are fresh; the first argument is add_free_point and the second is the user's
			// free_point capped at FriendPointLimit, e.g. 1200 points with a limit of 1000 gives
			// 1000.
			pointLable.text = string.Format(pointLable.text, data.BattleStartData.add_free_point, Mathf.Min(data.BattleClearData.user_data.user_point.free_point, Singleton<Data.Master>.Instance.GameConfigData.FriendPointLimit));


			// Stored before Open, so it is already in place when the close tween eventually ends.
			callback = _callback;

			// ダイアログを開く
			Open();
		}

		/// <summary>報酬アイコンを更新</summary>
		/// <param name="reward">報酬</param>
		public void SetRewardIcon(JALLELIX.Data.RewardBase reward)
		{
		}

		/// <summary>OKボタン押下時に呼び出されます.</summary>
		private void OnTapOKButton(GameObject sender)
		{
			Close();
		}

		private void OnTapYesButton(GameObject sender)
		{
			this.PostFriendApplyStart();
		}

		private void OnTapNoButton(GameObject sender)
		{
			Close();
		}

		/// <summary>
		/// Swaps the request prompt and Yes/No buttons for the finished message and an OK button,
		/// whose tap then closes through Close.
		/// </summary>
		private void OnComplete()
		{
			pointAndApplyTextObj.SetActive(false);
			yesNoButtonObj.SetActive(false);
			applyEndTextObj.SetActive(true);
			okButtonObj.SetActive(true);
			applyEndTextObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_35);
		}

		public void PostFriendApplyStart()
		{
			StartCoroutine(PostFriendApply_Coroutine());
		}

		private IEnumerator PostFriendApply_Coroutine()
		{
			// FriendApi must be a component on this same GameObject.
			var api = GetComponent<FriendApi>();

			using (var req = api.RequestFriend(helperPlate.UserID))
			{
				yield return req;

				// A request the server reports as already sent is treated the same as a new
				// success.
				if (req.IsSuccess || req.ErrorCode == Api.ErrorCode.ALREADY_FRIEND_REQUESTED)
				{
					OnComplete();
				}
				else
				{
					// The retry lambda starts a fresh copy of this coroutine, which sends a
					// brand-new request.
					yield return StartCoroutine(OnError(req, () =>
					{
						StartCoroutine(PostFriendApply_Coroutine());
					}));
				}
			}
		}

		private IEnumerator OnError(ApiRequest req, Action _callback)
		{
			// Timeouts and network errors show the timeout dialog with the retry callback; errors
			// that are neither these nor server errors reach no branch.
			if (req.IsTimeOut || req.IsNetworkError)
			{
				yield return req.TimeOutError(this, () =>
				{
					_callback();
				});
			}
			else if (req.IsServerError)
			{
				// The server's message and a fixed caption are the defaults; codes 700 and 702
				// replace them with strings from the error table.
				var message = req.Error.message;
				var caption = "通信エラー";
				string nextScene = null;

				DialogBase dialog = null;

				switch (req.ErrorCode)
				{
				case 700: // 管理画面でメンテナンスに設定されている場合
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error,
					                                  (int)JallelixStringList.ErrorTable.A_15);
					message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error,
					                                        (int)JallelixStringList.ErrorTable.A_16, req.ErrorCode);
					dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, 
					                                          DialogManager.DIALOG_BUTTON_TYPE.OK,
					                                          caption, message);
					// Once this dialog is dismissed, the shared tail below loads this scene.
					nextScene = "Title";
					break;

				case 702: // クライアントのマスターデータバージョンが古い場合
					caption = JallelixStringList.GetString(JallelixStringList.Category.Error,
					                                  (int)JallelixStringList.ErrorTable.A_4);
					message = JallelixStringList.GetString(JallelixStringList.Category.Error,
					                                  (int)JallelixStringList.ErrorTable.A_5);

					dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, 
					                                          DialogManager.DIALOG_BUTTON_TYPE.OK,
					                                          caption, message);

					// Code 702 waits on its own dialog and leaves early through DialogClose, so it
					// never reaches the scene load.
					while (!dialog.IsFinished)
					{
						yield return null;
					}

					DialogManager.Instance.CloseDialog();

					DialogClose(DialogManager.DIALOG_RESULT.OK);
					yield break;

				default:
					// Any other server code is handled by the request's default error routine, and
					// then the coroutine ends.
					yield return req.DefaultError(this);
					yield break;
				}

				while (!dialog.IsFinished)
				{
					yield return null;
				}

				DialogManager.Instance.CloseDialog();

				// Only code 700 reaches this point, so nextScene is always "Title" here.
				SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(nextScene, false);

				// This loop never ends, so the waiting PostFriendApply_Coroutine never resumes
				// while the scene is loading.
				while (true)
				{
					yield return null;
				}
			}
		}
		/// <summary>OKボタンを押したときに呼ばれる</summary>
		/// <param name="_result">結果</param>
		private void DialogClose(DialogManager.DIALOG_RESULT _result)
		{
			// ダイアログを閉じる
			DialogManager.Instance.CloseDialog();
			// Also starts this popup's close tween, so the callback from SetDialogData still runs
			// when the tween finishes.
			Close();
		}
	}
}

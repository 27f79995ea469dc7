/*
 * Sends sell requests for the card IDs that CardSaleController forwards, and applies the server's
 * result to the player's data. Start hands ConnectRequest to the controller as its callback. The
 * coroutine runs the request, then on success removes the deleted card IDs and updates the point
 * total, or on failure runs the error path. After that, it calls the completion action. Network
 * and timeout failures end in a fade to the UpdateUser scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using JALLELIX.Api.Request;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace JALLELIX
{
	public class CardSale : MetaSceneBehaviour
	{
		[SerializeField]
		private CardSaleController m_Controller;	// コントローラ

		private CardApi m_card_api = null;			// 売却用API

		/// <summary>
		/// Awakeイベント
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// Startイベント
		/// </summary>
		protected override void Start()
		{
			base.Start();

			if (m_Controller != null)
			{
				m_Controller.ConnectRequestCallback = ConnectRequest;	// リクエスト接続コールバック
			}

			// Looked up on this same object. If it is absent, connectRequest skips the network
			// call and only runs the completion action.
			m_card_api = GetComponent<CardApi>();
		}

		/// <summary>
		/// 更新イベント
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}

		// 売却リクエスト
		private void ConnectRequest(IEnumerable<int> card_ids, Action onComplete)
		{
			StartCoroutine( this.connectRequest(card_ids, onComplete) );
		}

		private IEnumerator connectRequest(IEnumerable<int> card_ids, Action onComplete)
		{
			// リクエスト接続
			if( card_ids.Count() > 0 && m_card_api != null)
			{
				// The request is disposed when this block ends, after the success handling or the
				// error coroutine has finished.
				using( var request = m_card_api.SellCards( card_ids ) )
				{
					yield return request;

					if (request.IsSuccess)
					{
						ConnectRequestSuccess(request.Response);
					}
					else
					{
						yield return StartCoroutine(this.OnApiError(request));
					}
				}
			}

			// コールバック関数がある場合は呼び出しをかける
			if (onComplete != null)
			{
				// This is reached after an empty ID list, a failed request or a success alike, so
				// the caller leaves its waiting state in each of these cases.
				onComplete();
			}
		}

		/// <summary>
		/// 取得処理成功イベント
		/// </summary>
		/// <param name="result"></param>
		private void ConnectRequestSuccess(Api.Response.CardSell result)
		{
			if (result == null)
			{
				return;
			}

			// プレイヤーデータの取得
			var gameMgr = SingletonMonoBehaviour<GameManager>.Instance;
			JALLELIX.Data.Player playerData = null;
			if (gameMgr != null)
			{
				playerData = gameMgr.Player;
			}
	
			if (playerData != null)
			{
				if (playerData.CardList != null && result.delete_user_card_ids != null)
				{
					// Each ID the server reports as deleted is dropped from the local card list
					// before the completion action rebuilds the icons from that list.
					foreach (var id in result.delete_user_card_ids)
					{
						playerData.CardList.Remove(id);
					}
				}
				playerData.SetUserPoint( result.user_point );  // 所持Zを更新
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_CARD_SELL );
			}
		}

		private IEnumerator OnApiError(ApiRequest req)
		{
			// Timeout and network errors show a retry message, wait for the dialog to finish, then
			// fade to UpdateUser. Any other error goes to the request's default handling.
			if(req.IsTimeOut || req.IsNetworkError)
			{
				var head = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
				var body = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);

				var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);
				if (dialog != null)
				{
					while (dialog.IsFinished == false)
					{
						yield return null;
					}
				}

				SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

				SingletonMonoBehaviour<GameManager>.Instance.FadeOut( () => ChangeScene("UpdateUser", false) );
			}
			else
			{
				yield return req.DefaultError(this);
			}
		}
	}
}

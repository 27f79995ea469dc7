/*
 * Scene that sends the alchemy (card combine) request. Awake adds a CardApi component and
 * subscribes to the check controller's start-button event, and a tap starts a coroutine that sends
 * the base card number and the material numbers to the server. On success the response is stored
 * on the player's BuilderResultPassingData and the scene moves to "BuilderMovie". On failure
 * either a local dialog or the request's default error handling runs, and then the lock container
 * is released.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JALLELIX.Api.Response;
using JALLELIX.Data;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// 錬金シーン
	/// </summary>
	public class BuilderStart : MetaSceneBehaviour
	{
		// 錬金チェックコントローラー
		private BuilderCheckController builderCheckController;

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// APIのアタッチ
			gameObject.AddComponent<CardApi>();

			// 錬金チェックコントローラー
			GameObject metaUI = GameObject.Find( "MetaUI/PanelRoot" );
			builderCheckController = metaUI.transform.FindChild( "PowerupCheckRoot" ).GetComponent<BuilderCheckController>();
			builderCheckController.BulderStartButtonTaped += this.OnBulderStartButtonTaped;
		}

		/// <summary>
		/// 開始
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// フェードイン
			SingletonMonoBehaviour<GameManager>.Instance.FadeIn
			(
				() =>
				{
					// BGM再生
					SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM( bgmId );
				}
			);
		}

		/// <summary>
		/// 錬金開始ボタンタップ
		/// </summary>
		/// <param name="baseNo">ベースNo</param>
		/// <param name="materialNoList">素材Noリスト</param>
		private void OnBulderStartButtonTaped( int baseNo, IEnumerable<int> materialNoList )
		{
			StartCoroutine( CombineCard_Coroutine( baseNo, materialNoList ) );
		}

		/// <summary>
		/// 錬金実行
		/// </summary>
		/// <param name="baseNo">ベースNo</param>
		/// <param name="materialNoList">素材Noリスト</param>
		private IEnumerator CombineCard_Coroutine( int baseNo, IEnumerable<int> materialNoList )
		{
			// API取得
			CardApi api = GetComponent<CardApi>();

			// The using block disposes the request once either branch finishes, including after
			// the error dialogs yielded below.
			using( ApiRequest<CardLvUp> req = api.CombineCard( baseNo, materialNoList ) )
			{
				// 実行
				yield return req;
				if( req.IsSuccess == true )
				{
					Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;
					// 録金結果データを保存
					player.BuilderResultPassingData.ResultData = req.GetResponse<CardLvUp>();

					// シーン遷移
					RequestChangeScene( "BuilderMovie" );
				}
				else
				{
					// Network errors, timeouts and three card-specific error codes get the local
					// combine-failure dialog, and every other error code falls to the request's
					// own DefaultError handling.
					if( req.IsNetworkError == true || req.IsTimeOut == true ||
						req.ErrorCode == Api.ErrorCode.CARD_MATERIAL || req.ErrorCode == Api.ErrorCode.CARD_MIX_UNDESIRABLE || req.ErrorCode == Api.ErrorCode.CARD_FRAUD_PARAM )
					{
						yield return StartCoroutine( Error_Coroutine( req ) );	// エラー処理
					}
					else
					{
						yield return req.DefaultError( this );
					}

					// ロック解除
					SingletonMonoBehaviour<GameManager>.Instance.SetEnabledLockContainer( false );
				}
			}
		}

		/// <summary>
		/// エラー処理
		/// </summary>
		/// <param name="error"></param>
		IEnumerator Error_Coroutine( ApiRequest error )
		{
			// The defaults cover the card-specific error codes: the generic in-game error caption
			// with the combine-failure text, and no scene change.
			string caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION );	// ゲーム中エラー
			string text = JallelixStringList.GetString( JallelixStringList.Category.Error, 30 );		// 合成失敗
			DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			string sceneName = string.Empty;
			if( error.IsTimeOut == true || error.IsNetworkError == true )
			{
				caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );	// 通信エラー
				text = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT );		// メンテナンス中
				// Only communication failures set a destination, which sends the player to
				// "UpdateUser" after the dialog closes.
				sceneName = "UpdateUser";
			}

			// コモンダイアログ
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog( DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, text );
			// Polls once per frame until the player dismisses the dialog, then closes it before
			// any fade-out starts.
			while( dialog.IsFinished == false )
			{
				yield return null;
			}
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// エラー時のシーン遷移（メンテ中はユーザ情報取得へ）
			if( string.IsNullOrEmpty( sceneName ) == false )
			{
				// The scene change runs in the fade-out's completion callback, so it happens only
				// after the fade ends.
				SingletonMonoBehaviour<GameManager>.Instance.FadeOut( () => ChangeScene( sceneName, false ) );
			}
		}
	}
}

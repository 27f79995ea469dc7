/*
 * Card detail scene that saves a changed lock state before leaving. Its scene-change handler
 * checks whether the detail controller reports an update, and if so it cancels the pending change,
 * disables the footer and starts a coroutine that sends the card number to the lock API. On
 * success it unsubscribes the handler and repeats the cancelled scene change. A timeout or network
 * error offers a retry or a return to "Title".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using JALLELIX.Api.Response;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// カード詳細シーンコントローラー
	/// </summary>
	public class CardDetail : MetaSceneBehaviour
	{
		// カード詳細コントローラー
		private CardDetailRootController cardDetailController;

	    /// <summary>
	    /// 初期化
	    /// </summary>
	    protected override void Awake()
	    {
	        base.Awake();

			// APIのアタッチ
			gameObject.AddComponent<CardApi>();

			// 変更をリクエストされたときのメソッドを登録
			this.RequestChangingScene += this.OnRequestChangingScene;

			// カード詳細コントローラー
			cardDetailController = GameObject.Find( "MetaUI/PanelRoot/CardDetailRoot" ).GetComponent<CardDetailRootController>();

			IsTakeoverBGM = true;
	    }
	    
		/// <summary>
		/// 開始
		/// </summary>
		protected override void Start()
		{
			base.Start();
			
			commonMenu.SetFooterActive( false );
		}

		/// <summary>
		/// どこかへシーンチェンジされた時のイベント
		/// </summary>
		/// <param name="name"></param>
		private void OnRequestChangingScene( string name )
		{
			// カードの詳細でカードのロック状態を変更してきたらロック状態を保存しにいく
			if( cardDetailController.IsUpdate == true )
			{
				// シーン切り替えのリクエストをキャンセルする
				IsRequestChangeSceneCancel = true;

				// フッターを無効にしておく
				commonMenu.IsFooterEnabled = false;

				// ロック状態を保存
				StartCoroutine( UpdateUserCardLock_Coroutine() );
			}
		}

		/// <summary>
		/// カードのロック状態の更新
		/// </summary>
		/// <returns></returns>
		private IEnumerator UpdateUserCardLock_Coroutine()
		{
			// カードAPIを取得
			CardApi api = GetComponent<CardApi>();
			// The API takes a list, but only the one card shown in this scene is sent.
			List<int> cardNoList = new List<int>();
			cardNoList.Add( cardDetailController.CardData.No );
			
			bool retry = false;
			// 通信リトライのため、do-whileでラップ
			do
			{
				retry = false;
				using( ApiRequest req = api.UpdateUserCardLock( cardNoList ) )
				{
					yield return req;
					//
					// 通信成功
					//
					if( req.IsSuccess == true )
					{
						// コールを削除しておく（メニューのリストシーンへの遷移を処理してしまわないように）
						this.RequestChangingScene -= this.OnRequestChangingScene;

						// 本来シーン遷移をしようとしていたシーンへ変更
						RequestChangeScene( CancelRequestSceneName );
					}
					//
					// 通信失敗
					//
					else
					{
						if( req.IsTimeOut == true || req.IsNetworkError == true )
						{
							// The retry callback sets the flag that makes the do-while send a
							// fresh request, and the cancel callback leaves for "Title" and
							// unsubscribes the handler.
							yield return req.TimeOutError(
								this,
								// リトライ
								() => 
								{
									retry = true;
								},
								// キャンセル
								() => 
								{
									ChangeScene( "Title", false );
									gameObject.SetActive( false );

									// コールを削除しておく（メニューのリストシーンへの遷移を処理してしまわないように）
									this.RequestChangingScene -= this.OnRequestChangingScene;
								}
							);
						}
						else
						{
							// コールを削除しておく（メニューのリストシーンへの遷移を処理してしまわないように）
							this.RequestChangingScene -= this.OnRequestChangingScene;
							// For other errors the handler has already been removed, so a later
							// scene change is not intercepted and cancelled again while IsUpdate
							// stays true.
							yield return req.DefaultError( this );
						}
					}
				}
			}
			while( retry == true );
		}
	}
}

/*
 * Loads the player's data from the server when the scene starts, then sends the player on to the
 * next scene. Process fetches user data, cards, decks, costumes, members and items in turn. Each
 * fetch runs in a loop that sends the request again while OnError has set the shared isRetry flag.
 * Process then loads the tutorial state, recovers unsettled purchase receipts, and picks HomeTop,
 * the battle tutorial or the opening episode from the tutorial progress. Failures either lead back
 * to Title or deactivate this GameObject, which stops its coroutines.
 */
using JALLELIX.Api.Response;
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	public class UpdateUser : SceneBehaviour
	{
		/// <summary>
		/// Shared by all six fetch loops. Each attempt clears it first, and only OnError's OK
		/// action sets it.
		/// </summary>
		private bool	isRetry = false;

		protected override void Start()
		{
			base.Start();
			// BGMの再生
			SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM( AtomCueList.BGM_SE_VC.BGM_HOME );
			
			// データ更新
			StartCoroutine( Process() );

		}

		private IEnumerator Process()
		{
			// インジケータ表示
			SingletonMonoBehaviour<GameManager>.Instance.ShowIndicator( INDICATOR_TYPE.CONNECTING , 0.0f );
			// Each fetch, including any retries, finishes before the next one starts.
			yield return StartCoroutine( GetUserData_Coroutine() );
			yield return StartCoroutine( GetUserCardList_Coroutine() );
			yield return StartCoroutine( GetUserDeckList_Coroutine() );
			yield return StartCoroutine( GetUserCostumeList_Coroutine() );
			yield return StartCoroutine( GetUserMemberList_Coroutine() );
			yield return StartCoroutine( GetUserItemList_Coroutine());
			yield return SingletonMonoBehaviour<TutorialManager>.Instance.LoadState();
			
            // A tutorial error stops here, leaving the connecting indicator shown.
            if( SingletonMonoBehaviour<TutorialManager>.Instance.IsError )
            {
                // 致命的なエラー
                yield break;
            }

            // リカバリーレシートが存在していたら再送信を行う
            var purchMan = SingletonMonoBehaviour<PurchaseManager>.Instance;
            yield return purchMan.RecoverUnsettleReceipt();

            // With no error and no cancel, a notice is shown and all dialogs are closed. A
            // purchase error returns to Title. A cancel without an error shows nothing and
            // continues.
            if( !purchMan.IsError && !purchMan.IsCancel )
            {
                // ダイアログ
                var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                    DialogManager.DIALOG_TYPE.COMMON,
                    DialogManager.DIALOG_BUTTON_TYPE.OK,
                    JallelixStringList.GetString( JallelixStringList.Category.Common, 8 ),
                    JallelixStringList.GetString( JallelixStringList.Category.Common, 9 )
                );
                while( !dialog.IsFinished )
                {
                    yield return null;
                }

                SingletonMonoBehaviour<DialogManager>.Instance.CloseAll();
            }
            else if( purchMan.IsError )
            {
                // 購入エラーの場合はタイトルに戻る

                ChangeScene( "Title", false );
				yield break;
            }
            
			// An empty string is used when no read-news date was saved.
			SingletonMonoBehaviour<GameManager>.Instance.Player.ReadNewsDate = LocalSave.GetString("ReadNewsDate" , string.Empty);
            
			// インジケータ非表示
			SingletonMonoBehaviour<GameManager>.Instance.HideIndicator( INDICATOR_TYPE.CONNECTING );

            // With both tutorial flags done, the player goes to HomeTop. With the opening done but
            // not battleEnd, the tutorial battle starts. Otherwise Opening.txt and
            // BattleTutorialStart are set on the player before switching to Episode.
            if (SingletonMonoBehaviour<TutorialManager>.Instance.isCompleted("opening") == true )
            {

				if( SingletonMonoBehaviour<TutorialManager>.Instance.isCompleted("battleEnd") == true )
				{
	                // ホーム画面に戻る
	                ChangeScene("HomeTop", false);
				}
				else
				{
	                ChangeScene("BattleTutorialStart", false); // チュートリアル用に戦闘を開始させたい場合
				}
            }
            else
            {
                // オープニングからチュートリアルに入りたい場合
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetScriptFileName("Opening.txt", "BattleTutorialStart", string.Empty, string.Empty);
                ChangeScene( "Episode", true);
            }
		}

		// ユーザーデータ取得
		IEnumerator GetUserData_Coroutine ()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				// Cleared before each attempt so that a success ends the do-while.
				isRetry = false;
				using (ApiRequest<UserData> req = api.GetUserData())
				{
					yield return req;
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response);
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		// ユーザーカードリスト取得
		IEnumerator GetUserCardList_Coroutine ()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				isRetry = false;
				using (ApiRequest<UserCard> req = api.GetUserCardList())
				{
					yield return req;
					
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserCardList(req.Response );
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		// ユーザーデッキリスト取得
		IEnumerator GetUserDeckList_Coroutine ()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				isRetry = false;
				using (ApiRequest<UserDeckList> req = api.GetUserDeckList())
				{
					yield return req;
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserDeckList( req.Response );
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		// コスチュームリスト取得
		IEnumerator GetUserCostumeList_Coroutine ()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				isRetry = false;
				using (ApiRequest<UserCostumeList> req = api.GetUserCostumeList())
				{
					yield return req;
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserCostumeList( req.Response );
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		// メンバーリスト取得
		IEnumerator GetUserMemberList_Coroutine ()
		{
			UserApi api = GetComponent<UserApi>();
			do
			{
				isRetry = false;
				using (ApiRequest<UserMemberList> req = api.GetUserMemberList())
				{
					yield return req;
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserMemberList( req.Response );
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		//アイテムリスト取得
		IEnumerator GetUserItemList_Coroutine ()
		{
			UserApi api = GetComponent<UserApi> ();
			do
			{
				isRetry = false;
				using (ApiRequest<UserItem> req = api.GetUserItemList())
				{
					yield return req;
					if (req.IsSuccess == true)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserItemList( req.Response );
					}
					else
					{
						yield return StartCoroutine(OnError(req));
					}
				}
			} while (isRetry);
		}

		// エラー時処理
		private IEnumerator OnError (ApiRequest req)
		{
			// Retryable errors ask the player. OK sets isRetry so the calling loop sends the
			// request again, and cancel goes to Title and deactivates this object. The yield break
			// keeps the object active for the retry.
			if( req.IsTimeOut || req.IsNetworkError )
			{
				yield return req.TimeOutError
				(
					this,
					() =>
					{
						// OKの場合
						isRetry = true;
					},
					() =>
					{
						// キャンセルの場合(初期化してタイトルに戻る)
						ChangeScene("Title", false);
						gameObject.SetActive(false);
					}
				);

				yield break;
			}
			else if( req.IsServerError )
			{
				if( req.ErrorCode == Api.ErrorCode.USER_NOT_FOUND )
				{
					yield return StartCoroutine(Error_Coroutine(req.Error));
				}
				else
				{
					yield return req.DefaultError( this );
				}
			}
			
			// Server errors and any other failure end by deactivating this GameObject, which stops
			// Process and the fetch coroutine so no later step runs.
			gameObject.SetActive( false );
		}

		private IEnumerator Error_Coroutine(ApiError error)
		{
			string caption = string.Empty;
			string text = string.Empty;

			string sceneName = string.Empty;
			var buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
			
			// Only USER_NOT_FOUND fills the caption, text and target scene. For any other code the
			// dialog opens with empty strings and no scene change follows.
			if (error.error_code == Api.ErrorCode.USER_NOT_FOUND)	// IDが存在しない
			{
				caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
				text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.NOT_FOUND_USER_CONTENT, error.error_code);
				sceneName = "Title";
			}

			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				DialogManager.DIALOG_TYPE.COMMON,
				buttonType,
				caption,
				text);
				
			while (!dialog.IsFinished)
			{
				yield return null;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			
			if (!string.IsNullOrEmpty(sceneName))
			{
				ChangeScene(sceneName, false);
			}
		}
	}
}

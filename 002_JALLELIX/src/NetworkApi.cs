/*
 * Wraps each game API call in a yieldable request that shows a connecting indicator, stores the
 * session ID and game date the server returns, and decodes either an error body or a typed
 * response. NetworkApi subclasses build these requests through NetworkManager, adding the host's
 * API URL, the device UUID and the current session. After yielding a request, a caller can pass
 * failures to DefaultError or to TimeOutError. DefaultError picks a message from the failure kind
 * and server error code, may show a maintenance or version-up dialog, and usually returns to the
 * Title scene. TimeOutError asks the player whether to retry. NetworkProperties supplies the
 * version and revision values that NetworkManager sends as request headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	/// <summary>
	/// Untyped request for calls whose success body is not read; only a server error body is
	/// decoded.
	/// </summary>
	public class ApiRequest:NetworkRequest
	{
		/// <summary>
		/// Set in OnComplete only for server errors, and stays null after a timeout or network
		/// failure.
		/// </summary>
		public ApiError Error { get; protected set; }
		public int ErrorCode 
		{
			// Yields -1 whenever no error body was decoded, so a server error with an empty or
			// undecodable body falls to the default branch of the switch in defaultError.
			get{ if( Error != null ) { return Error.error_code; }  return  - 1; }
		}

		public ApiRequest(WWW www)
			:base( www )
		{
			Error = null;
			// The indicator is shown as soon as the request is built and only OnComplete hides it,
			// so the request must be yielded until it finishes.
			GameManager gm = SingletonMonoBehaviour< GameManager >.Instance;
			gm.ShowIndicator( INDICATOR_TYPE.CONNECTING, gm.GameProperties.ShowIndicatorTime );
		}

		protected override void OnComplete ()
		{
			// The base handler runs first so StatusCode, SessionID and GameDate are read from the
			// response headers before IsServerError and the copies below use them.
			base.OnComplete ();
			GameManager gm = SingletonMonoBehaviour< GameManager >.Instance;
			gm.HideIndicator( INDICATOR_TYPE.CONNECTING );
			// After a timeout or network failure StatusCode stays null, so IsServerError is true
			// here as well, but GetResponse then returns null and Error stays null.
			if( IsServerError )
			{
				Error = GetResponse<ApiError>();
			}

			// Only a non-empty header replaces the stored session, so a response without X-SESSION
			// keeps the previous session for later requests.
			if( !string.IsNullOrEmpty( SessionID ) )
			{
				gm.SessionID = SessionID;
			}

			if( !string.IsNullOrEmpty( GameDate ) )
			{
				gm.GameDate = GameDate;
			}
		}

		/// <summary>
		/// Runs on the given behaviour so the caller can yield the returned Coroutine; the same
		/// behaviour also hosts the nested dialog coroutines and, for maintenance, the temporary
		/// MaintenanceApi component.
		/// </summary>
		public Coroutine DefaultError( MonoBehaviour behaviour )
		{
			return behaviour.StartCoroutine( defaultError( behaviour ) );
		}
		protected IEnumerator defaultError( MonoBehaviour behaviour ) 
		{
			// A successful request does nothing here, so this can be yielded after every call
			// without checking first.
			if( !IsSuccess )
			{
				string caption = null;
				string message = null;
				// Title is the default destination and only the timeout branch clears it, so after
				// a timeout the player stays in the current scene.
				string nextScene = "Title";

				if( IsTimeOut )
				{
					caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
					message = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT );
					nextScene = null;
				}
				else if( IsNetworkError )
				{
					caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
					message = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT );
				}
				else if( IsServerError )
				{
					switch( ErrorCode )
					{
						// メンテナンス中
					case Api.ErrorCode.MAINTENANCE_ERROR:
						// Maintenance and version-up show their own dialogs and leave caption
						// null, so the common dialog below is skipped, but the move to Title still
						// follows.
						yield return behaviour.StartCoroutine( ShowMaintenanceDialog( behaviour ) );
						break;
						// バージョンが異なる
					case Api.ErrorCode.VERSION_UP:
						yield return behaviour.StartCoroutine( ShowVersionUpDialog( behaviour ) );
						break;
						// バイナリが不正
					case Api.ErrorCode.EXIST_RESOURCE_LATEST_REVISION:
					case Api.ErrorCode.EXIST_MASTER_LATEST_REVISION:
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );						
						message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.NEW_RESOURCE_CONTENT, ErrorCode );
						break; 
						// その他　ゲームが続行不可能なエラー
					case Api.ErrorCode.BAN_USER_ERROR:
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
						message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.VIOLATION_USER_CONTENT, ErrorCode );
						break;

					case Api.ErrorCode.USER:
					case Api.ErrorCode.USER_DATA:
					case Api.ErrorCode.USER_CONNECTION:
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
						message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.NOT_FOUND_USER_CONTENT, ErrorCode );
						// On the Title scene a title-specific wording is used, and the transition
						// below is skipped because the scene already matches.
						if( SingletonMonoBehaviour< GameManager >.Instance.CurrentSceneName == "Title" ) {
							message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.TITLE_NOT_FOUND_USER_CONTENT, ErrorCode );
						}
						break;

					case Api.ErrorCode.HEADER_FAILED:
					case Api.ErrorCode.HEADER_FAILED_UUID:
					case Api.ErrorCode.HEADER_FAILED_OS:
					case Api.ErrorCode.HEADER_FAILED_SESSION:
					case Api.ErrorCode.HEADER_FAILED_VERSION:
					case Api.ErrorCode.URL_FAILED:
					case Api.ErrorCode.BODY_FAILED:
					case Api.ErrorCode.MASTER_DATA_EMPTY:
					case Api.ErrorCode.DB_UPDATE:
					case Api.ErrorCode.FAILED_METHOD:
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
						message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_FAILURE_CONTENT, ErrorCode );
						if( SingletonMonoBehaviour< GameManager >.Instance.CurrentSceneName == "Title" ) {
							message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.TITLE_COMMUNICATION_FAILURE_CONTENT, ErrorCode );
						}
						break;

					default:
						caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION );
						message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT, ErrorCode );
						if( SingletonMonoBehaviour< GameManager >.Instance.CurrentSceneName == "Title" ) {
							message = JallelixStringList.GetStringFormat( JallelixStringList.Category.Error, JallelixStringList.Error.TITLE_UNKNOWN_ERROR_CONTENT, ErrorCode );
						}
						break;
					}
				}

				// エラー表示
				if( !string.IsNullOrEmpty( caption ) && !string.IsNullOrEmpty( message ) )
				{
					// Shown only when both caption and message were set; the loop polls each frame
					// until the OK button finishes the dialog, and then closes it.
					var dialog = SingletonMonoBehaviour< DialogManager >.Instance.AddDialog( DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message );
					while( !dialog.IsFinished )
					{
						yield return null;
					}

					SingletonMonoBehaviour< DialogManager >.Instance.CloseDialog();
				}

				// シーン遷移
				if( !string.IsNullOrEmpty( nextScene ) && SingletonMonoBehaviour< GameManager >.Instance.CurrentSceneName != nextScene )
				{
					// After the fade starts this coroutine never finishes, so a caller yielding
					// DefaultError stays suspended while the scene loads and never reaches its own
					// post-error code.
					SingletonMonoBehaviour<GameManager>.Instance.FadeOut( () => {
						SingletonMonoBehaviour<GameManager>.Instance.LoadLevel( nextScene, false );
					});

					while( true )
					{
						yield return null;
					}
				}
			}
		}

		/// <summary>
		/// Shows a yes/no retry dialog; the caller passes the action to repeat and, optionally, an
		/// action to run instead of returning to Title.
		/// </summary>
		public Coroutine TimeOutError( MonoBehaviour behaviour, Action retry_callback, Action cancel_callback = null )
		{
			return behaviour.StartCoroutine( timeOutError( retry_callback, cancel_callback ) );
		}
		protected IEnumerator timeOutError( Action retry_callback, Action cancel_callback )
		{
			DialogManager dialog_mgr = SingletonMonoBehaviour< DialogManager >.Instance;
			// If there is no DialogManager, or no dialog is created, the coroutine ends at once
			// and neither callback runs.
			if( dialog_mgr != null )
			{
				string caption = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION );
				string message = JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT );

				DialogBase dialog = dialog_mgr.AddDialog( DialogManager.DIALOG_TYPE.COMMON,	DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message );
				if( dialog != null )
				{
					while( !dialog.IsFinished )
					{
						yield return null;
					}

					// リトライ
					if( dialog.Result == DialogManager.DIALOG_RESULT.YES )
					{
						// Both callbacks run before CloseDialog below, while this dialog is still
						// open.
						if( retry_callback != null )
						{
							retry_callback();
						}
					}
					// キャンセル
					else
					{
						// キャンセルのコールバック
						if( cancel_callback != null )
						{
							cancel_callback();
						}
						// タイトルに戻す
						else
						{
							// Declining without a cancel callback loads Title directly, with no
							// fade, unlike defaultError.
							SingletonMonoBehaviour<GameManager>.Instance.LoadLevel( "Title", false );
						}
					}

					dialog_mgr.CloseDialog();
				}
			}
		}

		/// <summary>
		/// Fetches the maintenance period and detail link through a MaintenanceApi component on the
		/// behaviour's object. It reuses an existing component and removes the component afterwards
		/// only if it was added here.
		/// </summary>
		private IEnumerator ShowMaintenanceDialog( MonoBehaviour behaviour )
		{
			var api = behaviour.gameObject.GetComponent< MaintenanceApi >();
			bool isAdded = false;
			if( api == null )
			{
				api = behaviour.gameObject.AddComponent< MaintenanceApi >();
				isAdded = true;
			}

			// The using block disposes the request's WWW once the dialog or the fallback error
			// handling has finished.
			using( var req = api.GetMaintenanceInfo() )
			{
				yield return req;
				if( req.IsSuccess )
				{
					// The maintenance dialog gets an empty caption and message and receives the
					// start date, end date and detail URL as extra arguments.
					DialogBase dialog = SingletonMonoBehaviour< DialogManager >.Instance.AddDialog(
																											DialogManager.DIALOG_TYPE.MAINTENANCE, 
																											DialogManager.DIALOG_BUTTON_TYPE.OK, 
																											string.Empty, 
																											string.Empty, 
																											null, 
																											new object[]{ req.Response.start_date, req.Response.end_date, req.Response.detail_url }
																										);
					while( !dialog.IsFinished )
					{
						yield return null;
					}

					SingletonMonoBehaviour< DialogManager >.Instance.CloseDialog();
				}
				else
				{
					// If the maintenance lookup itself fails, that request's own DefaultError
					// handles it: a timeout stays on the scene, and other failures may send the
					// player to Title.
					yield return req.DefaultError( behaviour );
				}
			}

			if( isAdded )
			{
				UnityEngine.Object.Destroy( api );
			}
		}

		/// <summary>
		/// After the player confirms, opens a URL made by appending the platform store path from
		/// the string table to the host address.
		/// </summary>
		private IEnumerator ShowVersionUpDialog( MonoBehaviour behaviour )
		{
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog( 
																						DialogManager.DIALOG_TYPE.COMMON, 
																						DialogManager.DIALOG_BUTTON_TYPE.OK, 
																						JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.VERSION_UPGRADE_CAPTION ), 
																						JallelixStringList.GetString( JallelixStringList.Category.Error, JallelixStringList.Error.VERSION_UPDATE_RINK_CONTENT ) 
																					);
			while( !dialog.IsFinished )
			{
				yield return null;
			}

			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			// ストアに飛ばす
			Application.OpenURL( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.Address + JallelixStringList.GetString( JallelixStringList.Category.Default, JallelixStringList.Default.PLATFORM_STORE_URL ) );
		}
	}

	/// <summary>
	/// Typed request whose Response is unpacked from the body only on success; otherwise Response
	/// stays null and Error may hold the server error.
	/// </summary>
	public class ApiRequest<T>:ApiRequest where T : class
	{
		public T Response { get; protected set; }
		public ApiRequest(WWW www)
			:base( www )
		{}

		protected override void OnComplete()
		{
			// The base runs first so IsSuccess reflects the status header and Error is already
			// set.
			base.OnComplete();

			if( IsSuccess )
			{
				Response = GetResponse<T>();
			}
		}
	}

	/// <summary>
	/// Base for API components. Each helper joins the host's API URL to the endpoint path and sends
	/// the stored UUID and session, so a session updated by an earlier response is carried into
	/// later calls.
	/// </summary>
	public class NetworkApi:JallelixBehaviour
	{
		protected ApiRequest< T > GetRequest<T>( string api, Dictionary< string, string > args = null ) where T : class
		{
			// Only GET takes args, which become query parameters; the other verbs send entity as a
			// packed body.
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api,
													 					SingletonMonoBehaviour<GameManager>.Instance.UUID,
													 					SingletonMonoBehaviour<GameManager>.Instance.SessionID,
													 					args );
			return new ApiRequest<T>( www );
		}
		protected ApiRequest< T > PostRequest<T>( string api, object entity = null ) where T : class
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PostRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
																					   											SingletonMonoBehaviour<GameManager>.Instance.UUID,
																														SingletonMonoBehaviour<GameManager>.Instance.SessionID,
																					   											entity );
			return new ApiRequest<T>( www );
		}
		protected ApiRequest< T > PutRequest<T>( string api, object entity = null ) where T : class
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PutRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
																					   											SingletonMonoBehaviour<GameManager>.Instance.UUID,
																														SingletonMonoBehaviour<GameManager>.Instance.SessionID,
																					   											entity );
			return new ApiRequest<T>( www );
		}
		protected ApiRequest< T > PatchRequest<T>( string api, object entity = null ) where T : class
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PatchRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
																					   											SingletonMonoBehaviour<GameManager>.Instance.UUID,
																														SingletonMonoBehaviour<GameManager>.Instance.SessionID,
																					   											entity );
			return new ApiRequest<T>( www );
		}
		protected ApiRequest< T > DeleteRequest<T>( string api, object entity = null ) where T : class
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.DeleteRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
																					   											SingletonMonoBehaviour<GameManager>.Instance.UUID,
																														SingletonMonoBehaviour<GameManager>.Instance.SessionID,
																					   											entity );
			return new ApiRequest<T>( www );
		}


		/// <summary>
		/// Untyped variants for calls whose successful response body is not read.
		/// </summary>
		protected ApiRequest GetRequest( string api, Dictionary< string, string > args = null )
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api,
				SingletonMonoBehaviour<GameManager>.Instance.UUID,
				SingletonMonoBehaviour<GameManager>.Instance.SessionID,
				args );
			return new ApiRequest( www );
		}
		protected ApiRequest PostRequest( string api, object entity = null )
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PostRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
				SingletonMonoBehaviour<GameManager>.Instance.UUID,
				SingletonMonoBehaviour<GameManager>.Instance.SessionID,
				entity );
			return new ApiRequest( www );
		}
		protected ApiRequest PutRequest( string api, object entity = null )
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PutRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
				SingletonMonoBehaviour<GameManager>.Instance.UUID,
				SingletonMonoBehaviour<GameManager>.Instance.SessionID,
				entity );
			return new ApiRequest( www );
		}
		protected ApiRequest PatchRequest( string api, object entity = null )
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.PatchRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
				SingletonMonoBehaviour<GameManager>.Instance.UUID,
				SingletonMonoBehaviour<GameManager>.Instance.SessionID,
				entity );
			return new ApiRequest( www );
		}
		protected ApiRequest DeleteRequest( string api, object entity = null )
		{
			WWW www = SingletonMonoBehaviour<NetworkManager>.Instance.DeleteRequest( SingletonMonoBehaviour< GameManager >.Instance.JallelixHost.ApiURL + api, 
				SingletonMonoBehaviour<GameManager>.Instance.UUID,
				SingletonMonoBehaviour<GameManager>.Instance.SessionID,
				entity );
			return new ApiRequest( www );
		}
	}

	/// <summary>
	/// Supplies the version and revision values that NetworkManager writes into the headers of
	/// every request.
	/// </summary>
	public class NetworkProperties:INetworkProperties
	{
		public const string FORMAT_VERSION = "1.0.0"; 

		public string ApplicationVersion
		{
			get
			{ 
				return JallelixProperty.AppVersion; 
			}
		}
		public string FormatVersion
		{
			get
			{
				return FORMAT_VERSION;
			}
		}

		public string ResourceRevision
		{
			get
			{
				// The current resource revision held by DownloadManager, sent as
				// X-RESOURCE-REVISION.
				return SingletonMonoBehaviour<DownloadManager>.Instance.LatastRevision.ToString();
			}
		}

		public string MasterRevision
		{
			get
			{
				// The saved master table revision, or 0 when none has been stored yet.
				return LocalSave.GetInt( "MASTER_TABLE_REVISION" , 0 ).ToString();
			}
		}
	}

}

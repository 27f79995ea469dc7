/*
 * Tracks one WWW request as a yield instruction that Unity polls each frame. The wait ends when
 * the download completes or when its progress stalls past a limit. On completion it reads the
 * session, status and game date from custom response headers and sorts the result into timeout,
 * network error, server error or success. It unpacks the body on request, and subclasses extend
 * OnComplete.
 */
using UnityEngine;

public class NetworkRequest : CustomYieldInstruction, System.IDisposable
{
	/// <summary>
	/// X-STATUS-CODE must equal this exactly; a missing header counts as a server error.
	/// </summary>
	protected const string STATUS_NORMAL = "200";

	public WWW www { get; protected set; }
	public string StatusCode { get; protected set; }
	public string SessionID { get; protected set; }
	public string GameDate { get; protected set; }

	private float startTime;
	private float endTime;
	private float prevTime;
	private float prevProgress;

	public float ResponseTime { get { return endTime - startTime; } }

	/// <summary>
	/// Both completion and timeout stamp endTime and call OnComplete before returning false.
	/// </summary>
	public override bool keepWaiting 
	{
		get
		{
			if( www.isDone )
			{
				endTime = Time.realtimeSinceStartup;
				OnComplete();
				return false;
			}
		
			// Measures stalls, not total time: every rise in progress resets prevTime. With a
			// limit of 60, a download that keeps advancing never times out, but one stuck at 0.4
			// for over 60 seconds does. A value of zero or less disables the limit.
			if( MaxWaitTime > 0.0f )
			{
				if( www.progress > prevProgress )
				{
					prevProgress = www.progress;
					prevTime = Time.realtimeSinceStartup;
				}
				else
				{
					float elapsed = Time.realtimeSinceStartup - prevTime;
					if( elapsed > MaxWaitTime )
					{
						IsTimeOut = true;
						endTime = Time.realtimeSinceStartup;
						OnComplete();
						return false;
					}
				}
			}

			return true;
		}
	}

	public bool IsTimeOut { get; protected set; }
	public bool IsNetworkError { get { return !string.IsNullOrEmpty( www.error ); } }
	public bool IsServerError { get { return StatusCode != STATUS_NORMAL; } }
	public bool IsSuccess{ get{ return !IsTimeOut && !IsNetworkError && !IsServerError; } }

	public float MaxWaitTime { get; protected set; }

	public NetworkRequest( WWW www, float maxWaitTime )
	{
        Initialize( www, maxWaitTime );
	}

	public NetworkRequest( WWW www )
	{
		// Uses NetworkManager's inspector timeout.
		Initialize( www, SingletonMonoBehaviour<NetworkManager>.Instance.DefaultTimeOut );
	}

	private void Initialize( WWW www, float maxWaitTime )
	{
		IsTimeOut = false;
		MaxWaitTime = maxWaitTime;
        this.www = www;
		
		// 処理計測用処理
		startTime = Time.realtimeSinceStartup;
		endTime = 0.0f;
		
		prevTime = Time.realtimeSinceStartup;
		prevProgress = www.progress;
		
		SessionID = null;
		GameDate = null;
		StatusCode = null;
	}

	public void Dispose()
	{
		if( www != null )
		{
			www.Dispose();
		}
	}

	protected virtual void OnComplete()
	{
		// After a timeout or network error the headers are not read, so StatusCode stays null and
		// IsServerError is true too.
		if( !IsTimeOut && !IsNetworkError )
		{
			// 雑な処理
			if( www.responseHeaders.ContainsKey( "X-SESSION" ) )
			{
				SessionID = www.responseHeaders["X-SESSION"];
			}
			else
			{
				SessionID = null;
			}

			if( www.responseHeaders.ContainsKey( "X-STATUS-CODE" ) )
			{
				StatusCode = www.responseHeaders["X-STATUS-CODE"];
			}
			else
			{
				StatusCode = null;
			}

			// Unlike SessionID, GameDate keeps its earlier value when the header is absent.
			if( www.responseHeaders.ContainsKey( "X-GAME-DATE" ) )
			{
				GameDate = www.responseHeaders["X-GAME-DATE"];
			}
		}
	}

	public T GetResponse< T >() where T : class
	{
		return GetResponse( typeof( T ) ) as T;
	}
	public object GetResponse( System.Type type )
	{
		// Returns null after a timeout or network error, or for an empty body. Otherwise it
		// unpacks with NetworkManager's shared packer, and the generic form returns null if the
		// result is not a T.
		if( IsTimeOut || IsNetworkError )
		{
			return null;
		}

		if( www.bytes == null || www.bytes.Length <= 0 )
		{
			return null;
		}

		return SingletonMonoBehaviour<NetworkManager>.Instance.ObjectPacker.Unpack( type, www.bytes );
	}
}

/*
 * Builds the game's HTTP requests as Unity WWW objects. Each verb method passes into SendRequest,
 * which forms a query string, a header set and an optional MessagePack body. The intended verb is
 * sent in X-HTTP-Method-Override, together with device, version and revision headers. Initialize
 * must be given a properties source before the first request, because the headers read from it.
 * The same ObjectPacker is exposed so that responses are unpacked with it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using MsgPack;

public class NetworkManager:SingletonMonoBehaviour< NetworkManager >
{ 
	/// <summary>
	/// Sent unchanged as X-OS on every request.
	/// </summary>
	private const int mOS = 2;

	public enum METHOD_TYPE
	{
		GET = 0,
		POST,
		PUT,
		PATCH,
		DELETE,
		NUM
	}

	private ObjectPacker mObjectPacker = new ObjectPacker();
	private INetworkProperties mNetworkProperties;
	public ObjectPacker ObjectPacker { get { return mObjectPacker; } }

	[Header( "PG以外編集禁止" )]
	[SerializeField]
	private float TIME_OUT = 60.0f;
	
	public float DefaultTimeOut { get { return TIME_OUT; } }

	protected override void Awake()
	{
		base.Awake();
		InstanceObjectOnAwake( this.gameObject );
	}

	public void Initialize( INetworkProperties props )
	{
		mNetworkProperties = props;
	}


	public WWW GetRequest( string url, string uuid, string session, Dictionary< string, string > args )
	{
		return this.SendRequest( url, uuid, session, METHOD_TYPE.GET, null, args );
	}
	public WWW PostRequest( string url, string uuid, string session, object entity )
	{
		return this.SendRequest( url, uuid, session, METHOD_TYPE.POST, entity, null );
	}
	public WWW PutRequest( string url, string uuid, string session, object entity )
	{
		return this.SendRequest( url, uuid, session, METHOD_TYPE.PUT, entity, null );
	}
	public WWW PatchRequest( string url, string uuid, string session, object entity )
	{
		return this.SendRequest( url, uuid, session, METHOD_TYPE.PATCH, entity, null );
	}
	public WWW DeleteRequest( string url, string uuid, string session, object entity )
	{
		return this.SendRequest( url, uuid, session, METHOD_TYPE.DELETE, entity, null );
	}
	
	/// <summary>
	/// Always appends the current local time to the second. Arguments {id: 5} give
	/// url?id=5&amp;time= followed by 14 digits, and null arguments give url?time= followed by the
	/// digits. Keys and values are inserted as given.
	/// </summary>
	private	string CreateURL( string url, Dictionary< string, string > args )
	{
		string retVal = "?";
	
		if( args != null )
		{
			foreach( var arg in args )
			{
				retVal += arg.Key + "=" + arg.Value + "&";
			}
		}
		retVal += "time=" + System.DateTime.Now.ToString( "yyyyMMddHHmmss" );
		return url + retVal;
	}
	
	private Dictionary< string, string > CreateHeader( string uuid, string session, METHOD_TYPE method, object entity )
	{
		Dictionary< string, string > retVal = new Dictionary< string, string >();

		// get以外は必須
		if( method != METHOD_TYPE.GET )
		{
			// Every non-GET request gets a Content-Type: MessagePack when an entity is packed, and
			// a text type when the dummy body from CreateBody is sent.
			if( entity != null )
			{
				retVal.Add( "Content-Type", "application/x-msgpack" );
			}
			else
			{
				// ダミーとして投げる。バイナリサイズが0の場合、バイナリの送信ができなくなったので対処
				retVal.Add( "Content-Type", "text/plane" );
			}
		}

		if( !string.IsNullOrEmpty( uuid ) )
		{
			retVal.Add( "X-UUID", uuid );		
		}
		
		if( !string.IsNullOrEmpty( session ) )
		{
			retVal.Add( "X-SESSION", session );		
		}
		
		// WWW sends a POST whenever a body is present, so the intended verb goes here by name, for
		// example "PATCH".
		retVal.Add( "X-HTTP-Method-Override", method.ToString() );
		
		// デバイス情報を作成
		string device = SystemInfo.operatingSystem + " " + SystemInfo.deviceModel;
		// Desktop and editor builds send only the operating system string.
		if( Application.platform != RuntimePlatform.Android
		   && Application.platform != RuntimePlatform.IPhonePlayer )
		{		
			device = SystemInfo.operatingSystem;
		}
		
		// OSタイプを付与
		retVal.Add( "X-OS", mOS.ToString() );
		
		// Requires that Initialize was called, because mNetworkProperties is read here.
		retVal.Add( "X-APP-VERSION",  mNetworkProperties.ApplicationVersion );
		retVal.Add( "X-FORMAT-VERSION",  mNetworkProperties.FormatVersion );
		retVal.Add( "X-RESOURCE-REVISION", mNetworkProperties.ResourceRevision );
		retVal.Add( "X-MASTER-REVISION", mNetworkProperties.MasterRevision );

		// デバイス情報を付与
		retVal.Add( "X-DEVICE", device );
		
		return retVal;
	}
	
	private byte[] CreateBody( METHOD_TYPE method, object entity )
	{
		byte[] retVal = null;
		// get以外はbodyが必須
		if( method != METHOD_TYPE.GET )
		{
			if( entity != null )
			{
				// GET gets a null body.
				retVal = mObjectPacker.Pack( entity );
			}
			else
			{
				// ダミーとして投げる。バイナリサイズが0の場合、バイナリの送信ができなくなったので対処
				retVal = System.Text.Encoding.UTF8.GetBytes( "dummy" );
			}
		}
		
		return retVal;
	}
	
	private WWW SendRequest( string url, string uuid, string session, METHOD_TYPE method, object entity, Dictionary< string, string > args )
	{
		string post_url = CreateURL( url, args );
		Dictionary< string, string > headers = CreateHeader( uuid, session, method, entity );		
		byte[] body = CreateBody( method, entity );

        // A null body makes WWW send a GET, and a non-null body a POST.
        return new WWW( post_url, body, headers );
	}

}

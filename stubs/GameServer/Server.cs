// Stand-in for the game's server: answers the game's API on http://127.0.0.1:{port}/ with the game's own MessagePack classes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using JALLELIX.Api.Response;
using MsgPack;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1 only and handles one request at a time, so the handlers need no locks.
	/// The game sends every call as GET or POST with the real method in X-HTTP-Method-Override and
	/// reads the outcome from the X-STATUS-CODE header; the HTTP status itself stays 200, since the
	/// engine's WWW reports any other status as a network error and the game would not read the
	/// packed ApiError of the body.
	/// </summary>
	public class Server : IDisposable
	{
		public const string ApiPrefix = "/v1";
		/// <summary>
		/// Where the asset bundles lie, outside the API: /assets/{bundle name}.
		/// </summary>
		public const string AssetPrefix = "/assets/";

		private readonly HttpListener listener = new HttpListener();
		private readonly Routes routes = new Routes();
		private readonly ObjectPacker packer = new ObjectPacker();
		private Thread thread;

		public int Port { get; private set; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }
		public MasterData Master { get; private set; }
		public Store Store { get; private set; }
		public Bundles Bundles { get; private set; }
		/// <summary>
		/// While set, every call but GET /maintenance answers error 10, and GET /maintenance tells
		/// this.
		/// </summary>
		public MaintenanceInfo Maintenance { get; set; }
		/// <summary>
		/// When set, a request whose X-APP-VERSION differs answers error 2200 (version up).
		/// </summary>
		public string AppVersion { get; set; }
		/// <summary>
		/// The server's clock (stamina recovery, game date, login bonus days).
		/// </summary>
		public Func< DateTime > Clock { get; set; }
		/// <summary>
		/// The gacha draws follow it when set (a test seeds it to know what it draws); else they use the system's random numbers.
		/// </summary>
		public Random GachaRandom { get; set; }
		/// <summary>
		/// Gets one line per request when set.
		/// </summary>
		public TextWriter Log { get; set; }

		/// <param name="dataFolder">The master tables and asset bundles; by default GameServerData beside the program.</param>
		public Server( int port, string dataFolder = null )
		{
			Port = port;
			dataFolder = dataFolder ?? Path.Combine( AppContext.BaseDirectory, "GameServerData" );
			Master = new MasterData( dataFolder );
			Store = new Store( Master );
			Bundles = new Bundles( dataFolder );
			Clock = () => DateTime.Now;

			UserHandlers.Register( routes );
			ResourceHandlers.Register( routes );
			TutorialHandlers.Register( routes );
			CardHandlers.Register( routes );
			FriendHandlers.Register( routes );
			PresentHandlers.Register( routes );
			MissionHandlers.Register( routes );
			EpisodeHandlers.Register( routes );
			ChapterHandlers.Register( routes );
			BattleHandlers.Register( routes );
			GachaHandlers.Register( routes );
			ShopHandlers.Register( routes );

			listener.Prefixes.Add( Url );
		}

		public void Start()
		{
			listener.Start();
			thread = new Thread( Loop );
			thread.IsBackground = true;
			thread.Name = "GameServer";
			thread.Start();
		}

		public void Dispose()
		{
			if( listener.IsListening )
			{
				listener.Stop();
			}
			listener.Close();
			if( thread != null )
			{
				thread.Join();
				thread = null;
			}
		}

		/// <summary>
		/// A port on 127.0.0.1 that nothing listens on right now.
		/// </summary>
		public static int FreePort()
		{
			var probe = new TcpListener( IPAddress.Loopback, 0 );
			probe.Start();
			int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
			probe.Stop();
			return port;
		}

		private void Loop()
		{
			while( true )
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch( Exception e ) when( e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException )
				{
					return;
				}

				try
				{
					Handle( context );
				}
				catch( Exception e ) when( e is HttpListenerException || e is IOException || e is ObjectDisposedException )
				{
					// The client went away, or the server was stopped, before the answer was written.
					WriteLog( "reply failed: " + e.Message );
				}
			}
		}

		private void Handle( HttpListenerContext context )
		{
			HttpListenerRequest request = context.Request;
			var call = new Call();
			call.Server = this;
			call.Master = Master;
			call.Store = Store;
			call.Now = Clock();
			call.Method = ( request.Headers["X-HTTP-Method-Override"] ?? request.HttpMethod ).ToUpperInvariant();
			call.Path = request.Url.AbsolutePath;
			call.Query = request.QueryString;
			call.IsPacked = request.ContentType == "application/x-msgpack";
			using( var body = new MemoryStream() )
			{
				request.InputStream.CopyTo( body );
				call.Body = body.ToArray();
			}

			if( call.Method == "GET" && call.Path.StartsWith( AssetPrefix ) )
			{
				ServeBundle( context.Response, call.Path.Substring( AssetPrefix.Length ) );
				return;
			}

			object answer;
			string status = "200";
			try
			{
				string path = call.Path.StartsWith( ApiPrefix + "/" ) ? call.Path.Substring( ApiPrefix.Length ) : call.Path;
				if( Maintenance != null && path != "/maintenance" )
				{
					throw new ApiException( Err.Maintenance, "the server is in maintenance" );
				}
				if( AppVersion != null && request.Headers["X-APP-VERSION"] != AppVersion )
				{
					throw new ApiException( Err.VersionUp, "the game must be updated to version " + AppVersion );
				}
				Route route = routes.Find( call.Method, path, out call.Args );
				call.User = Authenticate( route.Auth, request.Headers["X-UUID"], request.Headers["X-SESSION"] );
				answer = route.Handler( call );
			}
			catch( ApiException e )
			{
				status = e.Status;
				answer = Error( e.Code, e.Message, null );
			}
			catch( Exception e )
			{
				status = "500";
				answer = Error( Err.Internal, e.Message, e.ToString() );
			}

			byte[] bytes = answer == null ? new byte[0] : packer.Pack( answer );
			HttpListenerResponse response = context.Response;
			response.StatusCode = 200;
			response.ContentType = "application/x-msgpack";
			response.AddHeader( "X-STATUS-CODE", status );
			response.AddHeader( "X-GAME-DATE", GameDate( call.Now ) );
			if( status == "200" && call.User != null && !string.IsNullOrEmpty( call.User.Session ) )
			{
				response.AddHeader( "X-SESSION", call.User.Session );
			}
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write( bytes, 0, bytes.Length );
			response.OutputStream.Close();
			WriteLog( call.Method + " " + call.Path + " -> " + status + ( status == "200" ? string.Empty : " (error " + ( (ApiError)answer ).error_code + ")" ) );
		}

		/// <summary>
		/// A bundle as a web server hands out a file: its bytes, or HTTP 404 when there is none.
		/// </summary>
		private void ServeBundle( HttpListenerResponse response, string name )
		{
			byte[] bytes = Bundles.Get( name );
			response.StatusCode = bytes != null ? 200 : 404;
			bytes = bytes ?? new byte[0];
			response.ContentType = "application/octet-stream";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write( bytes, 0, bytes.Length );
			response.OutputStream.Close();
			WriteLog( "GET " + AssetPrefix + name + " -> " + response.StatusCode );
		}

		/// <summary>
		/// Session calls need X-UUID of a known user and its current X-SESSION; Uuid calls only
		/// the header (the handler decides about an unknown user); None calls need nothing.
		/// </summary>
		private User Authenticate( Auth auth, string uuid, string session )
		{
			if( auth == Auth.None )
			{
				return null;
			}
			if( string.IsNullOrEmpty( uuid ) )
			{
				throw new ApiException( Err.HeaderUuid, "X-UUID is missing" );
			}
			User user = Store.Find( uuid );
			if( auth == Auth.Uuid )
			{
				return user;
			}
			if( user == null )
			{
				throw new ApiException( Err.UserNotFound, "no user has this uuid" );
			}
			if( string.IsNullOrEmpty( session ) || session != user.Session )
			{
				throw new ApiException( Err.HeaderSession, "the session is not valid; log in again" );
			}
			return user;
		}

		/// <summary>
		/// The game day, which turns over at the date_line hour of the game config.
		/// </summary>
		public string GameDate( DateTime now )
		{
			return now.AddHours( -Master.Config( "date_line", 0 ) ).ToString( "yyyy-MM-dd" );
		}

		private static ApiError Error( int code, string message, string trace )
		{
			var error = new ApiError();
			error.error_code = code;
			error.error_level = ( code == Err.Maintenance || code == Err.Ban || code >= 2000 ) ? 2 : 0;
			error.message = message;
			error.trace = trace;
			return error;
		}

		private void WriteLog( string line )
		{
			TextWriter log = Log;
			if( log != null )
			{
				log.WriteLine( "[GameServer] " + line );
			}
		}
	}

	public delegate object Handler( Call call );

	public enum Auth
	{
		Session,
		Uuid,
		None,
	}

	/// <summary>
	/// One request as a handler sees it.
	/// </summary>
	public class Call
	{
		private static readonly ObjectPacker packer = new ObjectPacker();

		public Server Server;
		public MasterData Master;
		public Store Store;
		public DateTime Now;
		public string Method;
		public string Path;
		public string[] Args;
		public NameValueCollection Query;
		public byte[] Body;
		public bool IsPacked;
		public User User;

		/// <summary>
		/// The path parameter at this index as a number.
		/// </summary>
		public int Arg( int index )
		{
			int value;
			if( !int.TryParse( Args[index], out value ) )
			{
				throw new ApiException( Err.UrlFailed, "'" + Args[index] + "' is not a number" );
			}
			return value;
		}

		/// <summary>
		/// The packed request object; the 'dummy' body of calls without one is refused.
		/// </summary>
		public T Read< T >() where T : class
		{
			if( !IsPacked || Body.Length == 0 )
			{
				throw new ApiException( Err.BodyFailed, "a packed " + typeof( T ).Name + " is expected" );
			}
			try
			{
				return (T)packer.Unpack( typeof( T ), Body );
			}
			catch( Exception e )
			{
				throw new ApiException( Err.BodyFailed, "the body is not a packed " + typeof( T ).Name + ": " + e.Message );
			}
		}
	}

	public class ApiException : Exception
	{
		public int Code { get; private set; }

		public ApiException( int code, string message )
			: base( message )
		{
			Code = code;
		}

		/// <summary>
		/// The X-STATUS-CODE sent with this error; the game only tells 200 from the rest.
		/// </summary>
		public string Status
		{
			get
			{
				switch( Code )
				{
				case Err.Maintenance: return "503";
				case Err.UrlFailed: return "404";
				case Err.FailedMethod: return "405";
				case Err.UserNotFound:
				case Err.UserFailedPassword:
				case Err.HeaderUuid:
				case Err.HeaderSession: return "401";
				case Err.Internal: return "500";
				default: return "400";
				}
			}
		}
	}

	/// <summary>
	/// Matches a method and a path like /users/{user_id}; a route with more fixed parts wins, so
	/// /users/home goes before /users/{user_id}.
	/// </summary>
	public class Routes
	{
		private class RouteEntry
		{
			public Route Route;
			public string[] Parts;
			public int Fixed;
		}

		private readonly List< RouteEntry > list = new List< RouteEntry >();

		public void Get( string path, Handler handler, Auth auth = Auth.Session ) { Add( "GET", path, handler, auth ); }
		public void Post( string path, Handler handler, Auth auth = Auth.Session ) { Add( "POST", path, handler, auth ); }
		public void Patch( string path, Handler handler, Auth auth = Auth.Session ) { Add( "PATCH", path, handler, auth ); }
		public void Delete( string path, Handler handler, Auth auth = Auth.Session ) { Add( "DELETE", path, handler, auth ); }

		private void Add( string method, string path, Handler handler, Auth auth )
		{
			var entry = new RouteEntry();
			entry.Route = new Route( method, handler, auth );
			entry.Parts = path.Trim( '/' ).Split( '/' );
			foreach( string part in entry.Parts )
			{
				if( !part.StartsWith( "{" ) )
				{
					entry.Fixed++;
				}
			}
			list.Add( entry );
		}

		public Route Find( string method, string path, out string[] args )
		{
			string[] parts = path.Trim( '/' ).Split( '/' );
			RouteEntry best = null;
			bool otherMethod = false;
			foreach( var entry in list )
			{
				if( !Matches( entry.Parts, parts ) )
				{
					continue;
				}
				if( entry.Route.Method != method )
				{
					otherMethod = true;
				}
				else if( best == null || entry.Fixed > best.Fixed )
				{
					best = entry;
				}
			}
			if( best == null )
			{
				if( otherMethod )
				{
					throw new ApiException( Err.FailedMethod, method + " is not allowed on " + path );
				}
				throw new ApiException( Err.UrlFailed, "no API at " + path );
			}

			var values = new List< string >();
			for( int i = 0; i < parts.Length; i++ )
			{
				if( best.Parts[i].StartsWith( "{" ) )
				{
					values.Add( Uri.UnescapeDataString( parts[i] ) );
				}
			}
			args = values.ToArray();
			return best.Route;
		}

		private static bool Matches( string[] pattern, string[] parts )
		{
			if( pattern.Length != parts.Length )
			{
				return false;
			}
			for( int i = 0; i < parts.Length; i++ )
			{
				if( !pattern[i].StartsWith( "{" ) && pattern[i] != parts[i] )
				{
					return false;
				}
			}
			return true;
		}
	}

	public class Route
	{
		public string Method { get; private set; }
		public Handler Handler { get; private set; }
		public Auth Auth { get; private set; }

		public Route( string method, Handler handler, Auth auth )
		{
			Method = method;
			Handler = handler;
			Auth = auth;
		}
	}

	/// <summary>
	/// The error codes the server answers with, the same numbers as the game's Api/ErrorCode.cs.
	/// </summary>
	public static class Err
	{
		public const int Maintenance = 10;
		public const int Ban = 20;
		public const int UserNotFound = 103;
		public const int UserNameNgWord = 104;
		public const int UserFailedPassword = 105;
		public const int UserItemShortage = 109;
		public const int UserStaminaFull = 110;
		public const int UserStaminaShortage = 112;
		public const int MovingCode = 113;
		public const int UserInit = 114;
		public const int UserMemberNotFound = 116;
		public const int UserCostumeNotWear = 118;
		public const int UserDeckMemberNotFound = 117;
		public const int CardNotFound = 201;
		public const int CardMaterial = 202;
		public const int CardLock = 205;
		public const int CardDeckSet = 206;
		public const int DeckCardOverlap = 230;
		public const int DeckNotFound = 231;
		public const int Gacha = 300;
		public const int GachaExecute = 301;
		public const int Shop = 400;
		public const int ShopReceiptDuplicate = 401;
		public const int CurrencyLimitOver = 403;
		public const int PointShortage = 502;
		public const int PresentNotFound = 601;
		public const int PresentAccept = 602;
		public const int FriendNotFound = 701;
		public const int MyFriendLimitOver = 702;
		public const int FriendLimitOver = 703;
		public const int AlreadyFriendRequested = 705;
		public const int MissionNonClear = 801;
		public const int CardNumLimitOver = 900;
		public const int ExtendMaxCardNumOver = 901;
		public const int BattleFraudStatus = 1001;
		public const int StageFraudStatus = 1002;
		public const int FraudStageId = 1003;
		public const int FraudUseFriend = 1004;
		public const int FraudTutorialQuest = 1005;
		public const int InvalidStageId = 1006;
		public const int InvalidClearHash = 1007;
		public const int ReceivedLoginBonus = 1101;
		public const int UsedSerialCode = 1201;
		public const int InvalidSerialCode = 1203;
		public const int NotOpenEpisode = 1301;
		public const int FraudEpisodeId = 1302;
		public const int EpisodeDataFraudStatus = 1303;
		public const int EvolutionNotFound = 1401;
		public const int EvolutionMaxLvShortage = 1402;
		public const int EvolutionMaterialShortage = 1403;
		public const int MasterDataEmpty = 2000;
		public const int HeaderUuid = 2101;
		public const int HeaderSession = 2103;
		public const int UrlFailed = 2105;
		public const int BodyFailed = 2106;
		public const int VersionUp = 2200;
		public const int FailedMethod = 9000;
		public const int Internal = 9999;
	}
}

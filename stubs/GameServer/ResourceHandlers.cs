// Stand-in for the game's server: MaintenanceApi, ResourceApi, MasterApi and SerialCodeApi.
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Api.Response;
using Req = JALLELIX.Api.Request;

namespace GameServer
{
	public static class ResourceHandlers
	{
		public const string FormatVersion = "1.0.0";

		public static void Register( Routes r )
		{
			r.Get( "/maintenance", Maintenance, Auth.None );
			r.Get( "/resources/urls/{version}", ResourceUrls, Auth.None );
			r.Get( "/resources/{format_version}", ChangeList, Auth.None );
			r.Get( "/resources/table/{name}/{format_version}", Table, Auth.None );
			r.Post( "/serialcode/input", SerialCode );
		}

		/// <summary>
		/// The maintenance the server is in (Server.Maintenance), or an empty info when none.
		/// </summary>
		private static object Maintenance( Call c )
		{
			return c.Server.Maintenance ?? new MaintenanceInfo();
		}

		/// <summary>
		/// The resource files: the manifest bundle, beside which DownloadManager finds every
		/// bundle it lists (Server.AssetPrefix), and the plain files there (the audio data).
		/// </summary>
		private static object ResourceUrls( Call c )
		{
			var manifest = new ResourceUrl();
			manifest.url = c.Server.Url.TrimEnd( '/' ) + Server.AssetPrefix + Bundles.ManifestName;
			manifest.revision = Bundles.Revision;
			manifest.file = Bundles.ManifestName;
			var list = new ResourceUrlList();
			list.resource_urls = new[] { manifest }.Concat( c.Server.Bundles.Plain.Select( name =>
			{
				var file = new ResourceUrl();
				file.url = c.Server.Url.TrimEnd( '/' ) + Server.AssetPrefix + name;
				file.revision = Bundles.Revision;
				file.file = name;
				return file;
			} ) ).ToArray();
			return list;
		}

		private static void CheckFormat( string version )
		{
			if( version != FormatVersion )
			{
				throw new ApiException( Err.UrlFailed, "no master data of format " + version );
			}
		}

		/// <summary>
		/// The master tables newer than the client's revision (?revision=), each as a "table"
		/// resource whose label and open_class are the class name of its rows.
		/// </summary>
		private static object ChangeList( Call c )
		{
			CheckFormat( c.Args[0] );
			int revision;
			int.TryParse( c.Query["revision"], out revision );
			var list = new ResourceList();
			list.latest_revision = MasterData.Revision;
			list.resources = c.Master.Names.Where( n => revision < MasterData.Revision ).Select( ( name, i ) =>
			{
				var resource = new Resource();
				resource.dl_id = i + 1;
				resource.format_version = FormatVersion;
				resource.category = "table";
				resource.url = Server.ApiPrefix + "/resources/table/" + name + "/" + FormatVersion;
				resource.label = name;
				resource.open_class = name;
				resource.revision = MasterData.Revision;
				return resource;
			} ).ToArray();
			return list;
		}

		/// <summary>
		/// One master table as MasterApi.MasterTable reads it: {rows: [...]}.
		/// </summary>
		private static object Table( Call c )
		{
			CheckFormat( c.Args[1] );
			System.Array rows = c.Master.Table( c.Args[0] );
			if( rows == null )
			{
				throw new ApiException( Err.MasterDataEmpty, "no master table " + c.Args[0] );
			}
			var table = new Dictionary< string, object >();
			table["rows"] = rows;
			return table;
		}

		/// <summary>
		/// A serial code of the catalog gives its rewards to the present box, once per user; 1203
		/// for an unknown code, 1201 for one used already.
		/// </summary>
		private static object SerialCode( Call c )
		{
			string code = ( c.Read< Req.SerialCodeInput >().serial_code ?? string.Empty ).Trim();
			int[][] rewards;
			if( !Catalog.SerialCodes.TryGetValue( code, out rewards ) )
			{
				throw new ApiException( Err.InvalidSerialCode, "no such serial code" );
			}
			if( !c.User.SerialCodes.Add( code ) )
			{
				throw new ApiException( Err.UsedSerialCode, "the serial code is used" );
			}
			foreach( int[] reward in rewards )
			{
				PresentHandlers.Add( c, c.User, reward, "Serial code " + code );
			}
			return Views.UserData( c, c.User );
		}
	}
}

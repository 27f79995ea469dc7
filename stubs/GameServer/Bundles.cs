// Stand-in for the game's server: the asset bundles it hands out, zip archives built from the folders of its data folder's AssetBundles, and the plain files of its data folder's Files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Each folder AssetBundles/name is the bundle "name" in the engine's format: a zip archive
	/// whose entries are the folder's files by their relative path ("common.txt" a text asset,
	/// "Sprite/bg01_1.png" a sprite). The manifest bundle "Android" lists every bundle with the
	/// MD5 of its archive as its hash, so a changed bundle is downloaded again.
	/// A folder named "prefix{a,b}" is the bundles "prefixa" and "prefixb", each holding its files, where "{}" in a
	/// file's name stands for the bundle's own part: "live2d_{0102,0103}/{}_model.bytes" is "0102_model.bytes" in the
	/// bundle "live2d_0102".
	/// Each adventure script Scripts/Name.txt is the bundle "name" holding "Name.txt.bytes",
	/// encrypted with the game's own Crypt and keys, as the game's script player reads it.
	/// </summary>
	public class Bundles
	{
		/// <summary>
		/// The name of the manifest bundle, as DownloadManager knows it.
		/// </summary>
		public const string ManifestName = "Android";

		/// <summary>
		/// The revision of the resource files; a client with an older one checks them all.
		/// </summary>
		public const int Revision = 1;

		private readonly SortedDictionary< string, byte[] > files = new SortedDictionary< string, byte[] >( StringComparer.Ordinal );

		/// <summary>
		/// The plain files (Files/Common/BGM_SE_VC.acb is "Common/BGM_SE_VC.acb"), handed out as they are, each a
		/// resource that the game keeps by that name in its cache folder.
		/// </summary>
		public readonly List< string > Plain = new List< string >();

		public Bundles( string folder )
		{
			string root = Path.Combine( folder, "AssetBundles" );
			var manifest = new StringBuilder();
			foreach( string dir in Directory.Exists( root ) ? Directory.GetDirectories( root ).OrderBy( d => d, StringComparer.Ordinal ) : Enumerable.Empty< string >() )
			{
				string name = Path.GetFileName( dir );
				int open = name.IndexOf( '{' );
				string[] parts = open < 0 ? new[] { string.Empty } : name.Substring( open + 1 ).TrimEnd( '}' ).Split( ',' );
				string[] paths = Directory.GetFiles( dir, "*", SearchOption.AllDirectories );
				foreach( string part in parts )
				{
					files[open < 0 ? name : name.Substring( 0, open ) + part] = Zip( paths.ToDictionary( f => Path.GetRelativePath( dir, f ).Replace( '\\', '/' ).Replace( "{}", part ), File.ReadAllBytes ) );
				}
			}
			foreach( string script in Directory.Exists( Path.Combine( folder, "Scripts" ) ) ? Directory.GetFiles( Path.Combine( folder, "Scripts" ), "*.txt" ) : new string[0] )
			{
				byte[] text = Crypt.EncryptText( File.ReadAllText( script ), JALLELIX.JallelixProperty.CryptKey1, JALLELIX.JallelixProperty.CryptKey2 );
				files[Path.GetFileNameWithoutExtension( script ).ToLowerInvariant()] = Zip( new Dictionary< string, byte[] > { { Path.GetFileName( script ) + ".bytes", text } } );
			}
			foreach( var bundle in files )
			{
				manifest.Append( bundle.Key ).Append( ' ' ).Append( Convert.ToHexString( MD5.HashData( bundle.Value ) ).ToLowerInvariant() ).Append( '\n' );
			}
			string plain = Path.Combine( folder, "Files" );
			foreach( string file in Directory.Exists( plain ) ? Directory.GetFiles( plain, "*", SearchOption.AllDirectories ).OrderBy( f => f, StringComparer.Ordinal ) : Enumerable.Empty< string >() )
			{
				string name = Path.GetRelativePath( plain, file ).Replace( '\\', '/' );
				files[name] = File.ReadAllBytes( file );
				Plain.Add( name );
			}
			files[ManifestName] = Zip( new Dictionary< string, byte[] > { { "AssetBundleManifest/AssetBundleManifest", Encoding.UTF8.GetBytes( manifest.ToString() ) } } );
		}

		/// <summary>
		/// The archive of a bundle or a plain file by its name, or null.
		/// </summary>
		public byte[] Get( string name )
		{
			byte[] bundle;
			return files.TryGetValue( name, out bundle ) ? bundle : null;
		}

		private static byte[] Zip( Dictionary< string, byte[] > entries )
		{
			using( var stream = new MemoryStream() )
			{
				using( var zip = new ZipArchive( stream, ZipArchiveMode.Create ) )
				{
					foreach( var entry in entries.OrderBy( e => e.Key, StringComparer.Ordinal ) )
					{
						ZipArchiveEntry file = zip.CreateEntry( entry.Key );
						// A fixed time keeps the archive, and so its hash, the same from run to run.
						file.LastWriteTime = new DateTimeOffset( 2000, 1, 1, 0, 0, 0, TimeSpan.Zero );
						using( Stream s = file.Open() )
						{
							s.Write( entry.Value, 0, entry.Value.Length );
						}
					}
				}
				return stream.ToArray();
			}
		}
	}
}

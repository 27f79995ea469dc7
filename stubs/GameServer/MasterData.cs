// Stand-in for the game's server: the master tables it hands out, read from CSV files of its data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using JALLELIX.Data;

namespace GameServer
{
	/// <summary>
	/// Each file Name.csv holds the rows of the game's class JALLELIX.Data.Name: a header line of
	/// property names, then one line of comma separated values per row (no quoting, as in the game's
	/// own CSV cache). The rows are objects of the game's class, so they pack with the property
	/// names as keys, as MasterApi.GetMasterTable reads them.
	/// </summary>
	public class MasterData
	{
		/// <summary>
		/// The revision of all tables; a client with an older MASTER_TABLE_REVISION gets them all.
		/// </summary>
		public const int Revision = 1;

		private readonly SortedDictionary< string, Array > tables = new SortedDictionary< string, Array >( StringComparer.Ordinal );

		public MasterData( string folder )
		{
			Assembly game = typeof( CardMaster ).Assembly;
			foreach( string file in Directory.GetFiles( folder, "*.csv" ) )
			{
				string name = Path.GetFileNameWithoutExtension( file );
				Type type = game.GetType( "JALLELIX.Data." + name );
				if( type == null )
				{
					throw new InvalidDataException( file + ": the game has no class JALLELIX.Data." + name );
				}
				tables[name] = Read( type, file );
			}
		}

		public IEnumerable< string > Names { get { return tables.Keys; } }

		/// <summary>
		/// The rows of a table by its name, or null.
		/// </summary>
		public Array Table( string name )
		{
			Array rows;
			return tables.TryGetValue( name, out rows ) ? rows : null;
		}

		public T[] Rows< T >()
		{
			Array rows = Table( typeof( T ).Name );
			return rows != null ? (T[])rows : new T[0];
		}

		public int Config( string name, int fallback )
		{
			GameConfigMaster row = Rows< GameConfigMaster >().FirstOrDefault( r => r.name == name );
			return row != null ? row.value : fallback;
		}

		public CardMaster Card( int cardId )
		{
			CardMaster row = Rows< CardMaster >().FirstOrDefault( r => r.card_id == cardId );
			if( row == null )
			{
				throw new ApiException( Err.MasterDataEmpty, "CardMaster has no card " + cardId );
			}
			return row;
		}

		public CardDetailMaster Detail( int cardId, int evolutionStep )
		{
			CardDetailMaster row = Rows< CardDetailMaster >().FirstOrDefault( r => r.card_id == cardId && r.evolution_step == evolutionStep );
			if( row == null )
			{
				throw new ApiException( Err.MasterDataEmpty, "CardDetailMaster has no card " + cardId + " at step " + evolutionStep );
			}
			return row;
		}

		/// <summary>
		/// The first row of a table whose property 'key' equals the value, or null.
		/// </summary>
		public object Find( string table, string key, int value )
		{
			Array rows = Table( table );
			if( rows == null )
			{
				return null;
			}
			PropertyInfo property = rows.GetType().GetElementType().GetProperty( key );
			foreach( object row in rows )
			{
				if( property != null && Equals( property.GetValue( row ), value ) )
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// A new T whose public fields take the values of the row's properties of the same name and
		/// type (a SkillMaster row as a CardSkill, a BulletMaster row as a Ball); null for no row.
		/// </summary>
		public static T Copy< T >( object row ) where T : class, new()
		{
			if( row == null )
			{
				return null;
			}
			var copy = new T();
			foreach( FieldInfo field in typeof( T ).GetFields() )
			{
				PropertyInfo property = row.GetType().GetProperty( field.Name );
				if( property != null && property.PropertyType == field.FieldType )
				{
					field.SetValue( copy, property.GetValue( row ) );
				}
			}
			return copy;
		}

		private static Array Read( Type type, string file )
		{
			string[] lines = File.ReadAllLines( file ).Where( l => l.Trim().Length > 0 ).ToArray();
			string[] header = lines.Length > 0 ? lines[0].Split( ',' ) : new string[0];
			var properties = new PropertyInfo[header.Length];
			for( int i = 0; i < header.Length; i++ )
			{
				properties[i] = type.GetProperty( header[i].Trim(), BindingFlags.Public | BindingFlags.Instance );
				if( properties[i] == null || !properties[i].CanWrite )
				{
					throw new InvalidDataException( file + ": " + type.Name + " has no property '" + header[i] + "'" );
				}
			}

			Array rows = Array.CreateInstance( type, Math.Max( 0, lines.Length - 1 ) );
			for( int n = 1; n < lines.Length; n++ )
			{
				string[] values = lines[n].Split( ',' );
				if( values.Length != header.Length )
				{
					throw new InvalidDataException( file + " line " + ( n + 1 ) + ": " + values.Length + " values for " + header.Length + " columns" );
				}
				object row = Activator.CreateInstance( type );
				for( int i = 0; i < values.Length; i++ )
				{
					Type target = properties[i].PropertyType;
					string text = values[i].Trim();
					object value = target == typeof( string ) ? values[i].Replace( @"\n", "\n" ) : ( text.Length == 0 ? Activator.CreateInstance( target ) : Convert.ChangeType( text, target, CultureInfo.InvariantCulture ) );
					properties[i].SetValue( row, value );
				}
				rows.SetValue( row, n - 1 );
			}
			return rows;
		}
	}
}

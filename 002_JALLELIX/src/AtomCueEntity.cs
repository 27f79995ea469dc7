/*
 * Resolves a string key to an integer id within one list per CueType. RestoreCueEntity builds the
 * instance from AtomCueEntity.bin, which is appended directly to the given prefix and decoded as
 * UTF-8, or returns null when ReadFile gives null.
 */
namespace JALLELIX
{
	using System.Text;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class AtomCueEntity
	{
		public const string AtomCueEntityPath = "/../CriAtomData/Assets/StreamingAssets/";

		public List<List<Entity>> table	=	new List<List<Entity>>();

		public int	GetCueID( CueType _type, string _cue_id )
		{
			// table is indexed by the enum value, so types past its end and missing keys both give
			// -1, and a duplicated key gives its first match.
			int n	=	(int)_type;
			if( n >= table.Count )
			{
				return -1;
			}

			var entity	=	table[ n ].Where( _value => _value.key == _cue_id ).FirstOrDefault();
			return entity != null ? entity.id : -1;
		}

		public static AtomCueEntity	RestoreCueEntity( string _path )
		{
			string filePath	=	_path + "AtomCueEntity.bin";

			var bytes	=	JallelixUtility.ReadFile( filePath );
			if( bytes != null )
			{
				string xmlData = Encoding.GetEncoding( "UTF-8" ).GetString( bytes );

				return JallelixUtility.XMLDeserializeFromString< AtomCueEntity >( xmlData );
			}

			return null;
		}

		public class Entity
		{
			public string key;
			public int    id;

			public Entity(){}

			public Entity( string _key, int _id )
			{
				key	=	_key;
				id	=	_id;
			}
		}
	}
}

using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MessagePack;

namespace MsgPack
{
	/// <summary>
	/// Packs an object as a MessagePack map of its fields by name (as ReflectionCache lists them,
	/// with those of its base classes) and unpacks such a map into a new object of a given type.
	/// Arrays and lists are MessagePack arrays, dictionaries are maps, enums are their integers.
	/// A truncated or malformed body throws; map keys that name no field are skipped.
	/// </summary>
	public class ObjectPacker
	{
		public byte[] Pack( object o )
		{
			var buffer = new ArrayBufferWriter< byte >();
			var writer = new MessagePackWriter( buffer );
			Write( ref writer, o );
			// Flush commits what the writer still buffers; without it WrittenSpan can miss the
			// tail of the body.
			writer.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		public object Unpack( Type type, byte[] buf )
		{
			var reader = new MessagePackReader( new ReadOnlyMemory< byte >( buf ) );
			object result = Read( ref reader, type );
			// A body followed by more bytes is rejected rather than read in part, so two packed
			// objects in one buffer throw.
			if( !reader.End )
			{
				throw new MessagePackSerializationException( "Unexpected bytes after the packed " + type.Name + " at offset " + reader.Consumed + "." );
			}
			return result;
		}

		private static void Write( ref MessagePackWriter writer, object o )
		{
			if( o == null )
			{
				writer.WriteNil();
				return;
			}

			Type type = o.GetType();
			// Enums reach these cases too, because GetTypeCode gives the underlying type's code.
			// Each integer goes out through long or ulong and the writer picks the shortest
			// encoding, so 5 takes one byte whatever its declared width.
			switch( Type.GetTypeCode( type ) )
			{
			case TypeCode.String: writer.Write( (string)o ); return;
			case TypeCode.Boolean: writer.Write( (bool)o ); return;
			case TypeCode.Char: writer.Write( (char)o ); return;
			case TypeCode.SByte:
			case TypeCode.Int16:
			case TypeCode.Int32:
			case TypeCode.Int64: writer.Write( Convert.ToInt64( o ) ); return;
			case TypeCode.Byte:
			case TypeCode.UInt16:
			case TypeCode.UInt32:
			case TypeCode.UInt64: writer.Write( Convert.ToUInt64( o ) ); return;
			case TypeCode.Single: writer.Write( (float)o ); return;
			case TypeCode.Double: writer.Write( (double)o ); return;
			}

			// Maps are tried before lists, so a type that is both packs as a map. Anything that is
			// neither falls through to its fields.
			var dictionary = o as IDictionary;
			if( dictionary != null )
			{
				writer.WriteMapHeader( dictionary.Count );
				foreach( DictionaryEntry entry in dictionary )
				{
					Write( ref writer, entry.Key );
					Write( ref writer, entry.Value );
				}
				return;
			}

			var list = o as IList;
			if( list != null )
			{
				writer.WriteArrayHeader( list.Count );
				foreach( object item in list )
				{
					Write( ref writer, item );
				}
				return;
			}

			List< KeyValuePair< string, FieldInfo > > fields = Fields( type );
			writer.WriteMapHeader( fields.Count );
			foreach( var field in fields )
			{
				writer.Write( field.Key );
				Write( ref writer, field.Value.GetValue( o ) );
			}
		}

		private static object Read( ref MessagePackReader reader, Type type )
		{
			if( reader.TryReadNil() )
			{
				// Nil gives the default of a value type: 0 for int, and null for int?, because a
				// boxed empty Nullable is null.
				return type.IsValueType ? Activator.CreateInstance( type ) : null;
			}
			// The type is unwrapped only after the nil check, so a nil stays null for a Nullable
			// target instead of becoming its underlying default.
			type = Nullable.GetUnderlyingType( type ) ?? type;

			object value = null;
			switch( Type.GetTypeCode( type ) )
			{
			case TypeCode.String: return reader.ReadString();
			case TypeCode.Boolean: return reader.ReadBoolean();
			case TypeCode.Char: return reader.ReadChar();
			case TypeCode.Single: return reader.ReadSingle();
			case TypeCode.Double: return reader.ReadDouble();
			case TypeCode.SByte: value = reader.ReadSByte(); break;
			case TypeCode.Int16: value = reader.ReadInt16(); break;
			case TypeCode.Int32: value = reader.ReadInt32(); break;
			case TypeCode.Int64: value = reader.ReadInt64(); break;
			case TypeCode.Byte: value = reader.ReadByte(); break;
			case TypeCode.UInt16: value = reader.ReadUInt16(); break;
			case TypeCode.UInt32: value = reader.ReadUInt32(); break;
			case TypeCode.UInt64: value = reader.ReadUInt64(); break;
			}
			// Only the integer cases set value, so a non-null value means an integer was read. An
			// enum is rebuilt from that integer.
			if( value != null )
			{
				return type.IsEnum ? Enum.ToObject( type, value ) : value;
			}

			if( type.IsArray )
			{
				int length = reader.ReadArrayHeader();
				Array array = Array.CreateInstance( type.GetElementType(), length );
				for( int i = 0; i < length; i++ )
				{
					array.SetValue( Read( ref reader, type.GetElementType() ), i );
				}
				return array;
			}

			if( type.IsGenericType && typeof( IDictionary ).IsAssignableFrom( type ) )
			{
				Type[] args = type.GetGenericArguments();
				var dictionary = (IDictionary)Activator.CreateInstance( type );
				int count = reader.ReadMapHeader();
				for( int i = 0; i < count; i++ )
				{
					object key = Read( ref reader, args[0] );
					// A repeated key overwrites the earlier one, so the last one wins.
					dictionary[key] = Read( ref reader, args[1] );
				}
				return dictionary;
			}

			if( type.IsGenericType && typeof( IList ).IsAssignableFrom( type ) )
			{
				Type itemType = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance( type );
				int length = reader.ReadArrayHeader();
				for( int i = 0; i < length; i++ )
				{
					list.Add( Read( ref reader, itemType ) );
				}
				return list;
			}

			// A non-public parameterless constructor is allowed. Fields absent from the map keep
			// what the constructor set.
			object o = Activator.CreateInstance( type, true );
			int fieldCount = reader.ReadMapHeader();
			for( int i = 0; i < fieldCount; i++ )
			{
				string name = reader.ReadString();
				FieldInfo field = FindField( type, name );
				if( field == null )
				{
					// Skip passes over the whole value, nested maps and arrays included, so the
					// next key stays aligned.
					reader.Skip();
					continue;
				}
				field.SetValue( o, Read( ref reader, field.FieldType ) );
			}
			return o;
		}

		/// <summary>
		/// The fields of the type and its base classes, each name once (the most derived wins):
		/// ReflectionCache lists a type's own private fields but not those of its base classes.
		/// </summary>
		private static List< KeyValuePair< string, FieldInfo > > Fields( Type type )
		{
			var names = new HashSet< string >();
			var fields = new List< KeyValuePair< string, FieldInfo > >();
			for( Type t = type; t != null && t != typeof( object ); t = t.BaseType )
			{
				foreach( var field in ReflectionCache.Lookup( t ).FieldMap )
				{
					// The walk starts at the type itself, so a derived field hides a base field of
					// the same name. Names run most derived class first.
					if( names.Add( field.Key ) )
					{
						fields.Add( field );
					}
				}
			}
			return fields;
		}

		private static FieldInfo FindField( Type type, string name )
		{
			// This searches in the same order as Fields, so a name unpacks into the same field
			// that packed it.
			for( Type t = type; t != null && t != typeof( object ); t = t.BaseType )
			{
				FieldInfo field;
				if( ReflectionCache.Lookup( t ).FieldMap.TryGetValue( name, out field ) )
				{
					return field;
				}
			}
			return null;
		}
	}
}

/*
 * Lets a dictionary be edited in the Unity Inspector by serializing it as a list of key/value pair
 * objects and building a Dictionary from that list on first access. After that the two can differ:
 * SetValue and ResetValue change only the table, while Count, IndexOfKey and IndexOfValue read
 * only the list, so Apply must run to copy table changes back into the serialized list. TPair must
 * derive from KeyAndValue and have a parameterless constructor, because converting back to the
 * list creates new pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// unityのインスペクタ上で扱えるディクショナリクラス
/// </summary>
namespace Serialize
{
	//************************************************************
	// 辞書テーブルクラス
	//************************************************************
	public class SerializableDictionary
	{
		//============================================================
		// 基底テーブル
		//============================================================
		[System.Serializable]
		public class TableBase<TKey, TValue, TPair> where TPair : SerializableDictionary.KeyAndValue<TKey, TValue>, new()
		{
			// シリアライズリスト
			[SerializeField]
			protected	List<TPair>			list;
			// 辞書
			protected	Dictionary<TKey, TValue>	table;

			//------------------------------------------------------------
			/// <summary>
			/// コンストラクタ
			/// </summary>
			//------------------------------------------------------------
			public TableBase()
			{
				// Only the list is created here; the table stays null until the first lookup, so
				// it is built from whatever the list holds then, such as the deserialized entries.
				this.list			= new List<TPair>();
			}

			//------------------------------------------------------------
			/// <summary>
			/// リストの総数を返す
			/// </summary>
			/// <returns>The count.</returns>
			//------------------------------------------------------------
			public int Count
			{
				// Counts the serialized list, not the table: after SetValue adds a new key to a
				// 3-entry list, Count stays 3 until Apply is called.
				get { return list.Count; }
			}

			//------------------------------------------------------------
			/// <summary>
			/// 辞書テーブルを取得
			/// </summary>
			/// <returns>The table.</returns>
			//------------------------------------------------------------
			public Dictionary<TKey, TValue> GetTable()
			{
				// The table is built once and cached, so later edits to the list, for example in
				// the Inspector while running, are not seen while the table is non-null.
				if( this.table == null )
				{
					// Throws if the list holds a duplicate key, and throws NullReferenceException
					// if the list is null, as it is after Terminate.
					this.table = ConvertListToDictionary( list );
				}

				return this.table;
			}

			//------------------------------------------------------------
			/// <summary>
			/// 指定のキーがテーブルに存在しているかどうか
			/// </summary>
			/// <returns><c>true</c> if this instance is value the specified key; otherwise, <c>false</c>.</returns>
			/// <param name="key">Key.</param>
			//------------------------------------------------------------
			public bool IsValue( TKey key )
			{
				// Going through GetTable builds the table if needed, so this works as the first
				// call on a fresh object.
				if( GetTable().Keys.Contains( key ) )
				{
					return true;
				}

				return false;
			}

			//------------------------------------------------------------
			/// <summary>
			/// テーブルから値を取得
			/// </summary>
			/// <returns>The value.</returns>
			/// <param name="key">Key.</param>
			//------------------------------------------------------------
			public TValue GetValue( TKey key )
			{
				// A missing key yields default(TValue) (null, 0 or false), so a stored default
				// value looks the same as an absent key; IsValue tells them apart.
				if( GetTable().Keys.Contains( key ) )
				{
					return GetTable()[key];
				}

				return default(TValue);
			}

			//------------------------------------------------------------
			/// <summary>
			/// テーブルに値をセットする
			/// 辞書テーブルにない場合は追加する
			/// </summary>
			/// <param name="key">Key.</param>
			/// <param name="value">Value.</param>
			//------------------------------------------------------------
			public void SetValue( TKey key, TValue value )
			{
				// GetTable has run by now, so this.table is non-null in both branches below; the
				// change reaches the serialized list only after Apply.
				if( GetTable().Keys.Contains( key ) )
				{
					// 辞書テーブルが存在したら
					this.table[key] = value;
				}
				else
				{
					// 辞書テーブルをなかったら追加
					this.table.Add( key, value );
				}
			}

			//------------------------------------------------------------
			/// <summary>
			/// 辞書テーブルを削除して、値を差し替える
			/// </summary>
			/// <returns>The value.</returns>
			/// <param name="key">Key.</param>
			//------------------------------------------------------------
			public TValue ResetValue( TKey key )
			{
				// Same lazy build as GetTable, done inline.
				if( this.table == null )
				{
					this.table = ConvertListToDictionary( this.list );
				}

				// 辞書テーブルが存在したら
				if( this.table.Keys.Contains( key ) )
				{
					TValue retValue = this.table[key];
					// The key is removed rather than given a new value, and its old value is
					// returned; the list still holds the entry until Apply.
					this.table.Remove( key );

					return retValue;
				}

				return default(TValue);
			}

			//------------------------------------------------------------
			/// <summary>
			/// 指定番目ののキーを返す
			/// </summary>
			/// <returns>The of key.</returns>
			/// <param name="index">Index.</param>
			//------------------------------------------------------------
			public TKey IndexOfKey( int index )
			{
				// Only the upper bound is checked, so a negative index reaches the list indexer
				// and throws ArgumentOutOfRangeException. Indexes follow list order, so keys added
				// by SetValue show up here only after Apply.
				if( index >= this.list.Count )
				{
					// 指定番目がない場合は規定値を返す
					return default(TKey);
				}

				// 指定番目の値をリストから返す
				SerializableDictionary.KeyAndValue<TKey, TValue> tKeyValue = this.list[index];
				return tKeyValue.Key;
			}

			//------------------------------------------------------------
			/// <summary>
			/// 指定番目の値を返す
			/// </summary>
			/// <returns>The of value.</returns>
			/// <param name="index">Index.</param>
			//------------------------------------------------------------
			public TValue IndexOfValue( int index )
			{
				// Same bounds rule as IndexOfKey: with 3 entries, index 3 returns default(TValue).
				if( index >= this.list.Count )
				{
					// 指定番目がない場合は規定値を返す
					return default(TValue);
				}

				// 指定番目の値をリストから返す
				SerializableDictionary.KeyAndValue<TKey, TValue> tKeyValue = this.list[index];
				return tKeyValue.Value;
			}

			//------------------------------------------------------------
			/// <summary>
			/// 辞書テーブルとリストを初期化
			/// </summary>
			//------------------------------------------------------------
			public void Reset()
			{
				// Unlike the constructor, this also creates the table, so it is empty but non-null
				// and GetTable will not rebuild it from the new list.
				this.table	= new Dictionary<TKey, TValue>();
				this.list	= new List<TPair>();
			}

			//------------------------------------------------------------
			/// <summary>
			/// この辞書テーブルを終了する
			/// </summary>
			//------------------------------------------------------------
			public void Terminate()
			{
				if( this.table != null )
				{
					this.table.Clear();
				}

				// Once both fields are null, lookups throw NullReferenceException until Reset
				// creates them again.
				this.table = null;

				if( this.list != null )
				{
					this.list.Clear();
				}

				this.list = null;
			}

			//------------------------------------------------------------
			/// <summary>
			///  辞書テーブルの更新情報をリストにコピー
			/// </summary>
			//------------------------------------------------------------
			public void Apply()
			{
				// Rebuilds the list in dictionary enumeration order; if the table was never built,
				// it is built from the list first.
				if( this.list != null )
				{
					// Called only to build the table. If the list is null, as after Terminate, the
					// table stays null and the conversion below yields an empty list.
					GetTable();
				}

				// A new list object replaces the old one, so a reference to the previous list held
				// elsewhere sees no later changes.
				this.list = ConvertDictionaryToList( this.table );
			}

			#region Private methods

			//------------------------------------------------------------
			/// <summary>
			/// リストから辞書テーブルへ変換
			/// </summary>
			/// <returns>The list to dictionary.</returns>
			/// <param name="list">List.</param>
			//------------------------------------------------------------
			private static Dictionary<TKey, TValue> ConvertListToDictionary( List<TPair> list )
			{
				Dictionary<TKey, TValue> newTable = new Dictionary<TKey, TValue>();

				foreach( TPair pair in list )
				{
					// Add, not the indexer, so a repeated key in the list throws ArgumentException
					// instead of keeping the last value; a null key throws ArgumentNullException.
					newTable.Add( pair.Key, pair.Value );
				}

				return newTable;
			}

			//------------------------------------------------------------
			/// <summary>
			/// 辞書テーブルからリストへ変換
			/// </summary>
			/// <returns>The dictionary to list.</returns>
			/// <param name="table">Table.</param>
			//------------------------------------------------------------
			private static List<TPair> ConvertDictionaryToList( Dictionary<TKey, TValue> table )
			{
				List<TPair> newList = new List<TPair>();

				// A null table gives an empty list instead of an exception, which Apply relies on
				// after Terminate.
				if( table != null )
				{
					foreach( var keyAndValue in table )
					{
						// This call is why TPair needs the new() constraint; each entry gets a
						// fresh pair object, and pairs from the old list are not reused.
						TPair pair = new TPair();
						pair.Key = keyAndValue.Key;
						pair.Value = keyAndValue.Value;
						newList.Add( pair );
					}
				}

				return newList;
			}

			#endregion
		}

		//============================================================
		// キーと値のペアを返す変数
		//============================================================
		[System.Serializable]
		public class KeyAndValue<TKey, TValue>
		{
			/// <summary>
			/// Public fields, because Unity's serializer stores fields, not properties, and the
			/// class's Serializable attribute lets each pair appear as a list element in the
			/// Inspector.
			/// </summary>
			public TKey Key;
			public TValue Value;
		}
	}
}

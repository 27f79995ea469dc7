/*
 * Adds no behaviour of its own: the constructor is empty, so Execute and the typed context
 * accessors all come from AdventureParseBase.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParsePerfect : AdventureParseBase
	{	
		//==============================================================
		// public 変数
		//==============================================================
	
		//==============================================================
		// public メソッド
		//==============================================================
		
		/// <summary>コンストラクタ</summary>
		public ParsePerfect()
		{}
	}
}

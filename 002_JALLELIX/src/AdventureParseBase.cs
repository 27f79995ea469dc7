/*
 * Gives adventure parse commands typed access to the shared scenario context and its handler.
 */
using UnityEngine;

namespace JALLELIX
{
	public class AdventureParseBase : ParseBase
	{
		//==============================================================
		// public メソッド
		//==============================================================

		/// <summary>コンストラクタ</summary>
		public AdventureParseBase()
		{}

		/// <summary>アドベンチャー用コンテキスト</summary>
		public ScenarioContextAdventure AdventureContext
		{
			// Yields null unless Context is a ScenarioContextAdventure, and AdventureHandler
			// depends on this cast succeeding.
			get { return Context as ScenarioContextAdventure; }
		}

		/// <summary>アドベンチャー用ハンドラ</summary>
		public ScenarioScriptsAdventure AdventureHandler
		{
			get { return AdventureContext.AdventureHandler; }
		}
	}
}

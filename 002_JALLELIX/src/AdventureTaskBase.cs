/*
 * Base class for adventure tasks: it passes the adventure context to TaskBase and exposes that
 * context and its handler through typed properties.
 */
using UnityEngine;

namespace JALLELIX
{
	public class AdventureTaskBase : TaskBase
	{
		//==============================================================
		// public メソッド
		//==============================================================

		/// <summary>コンストラクタ</summary>
		public AdventureTaskBase(ScenarioContextAdventure _context)
			: base(_context)
		{}

		/// <summary>アドベンチャー用コンテキスト</summary>
		public ScenarioContextAdventure AdventureContext
		{
			// Yields null if the stored context is not a ScenarioContextAdventure, and
			// AdventureHandler depends on it being non-null.
			get { return context as ScenarioContextAdventure; }
		}

		/// <summary>アドベンチャー用ハンドラ</summary>
		public ScenarioScriptsAdventure AdventureHandler
		{
			get { return AdventureContext.AdventureHandler; }
		}
	}
}

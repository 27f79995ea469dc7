using System;
using UnityEngine;
using Serialize;

namespace JALLELIX
{
	// アドベンチャーコンテキスト拡張

	/// <summary>
	/// 各アクションデータを管理する
	/// </summary>
	[Serializable]
	public class AdventureActionTable : SerializableDictionary.TableBase<int, ScenarioContextAdventure.AdventureScriptInfo, AdventureActionPair>
	{ }


	/// <summary>
	/// 各アクションデータのペア
	/// </summary>
	[Serializable]
	public class AdventureActionPair : SerializableDictionary.KeyAndValue<int, ScenarioContextAdventure.AdventureScriptInfo>
	{ }
}

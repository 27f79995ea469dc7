/*
 * Holds the per-scenario state of the adventure part. That state covers the int-keyed action
 * table, the current mode, the touched body part, the adventure and TTS states, the chosen labels,
 * and the persistent EpisodeSaveData. ScenarioScriptsAdventure creates one instance in Start and
 * writes input results into it, and the parsed commands and tasks read those values back. Points
 * is not stored here but passes straight through to SaveData. Save and Load move SaveData to and
 * from LocalSave as JSON under one key, and ClearSaveData deletes that key and resets the episode
 * resume flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Serialize;

namespace JALLELIX
{
	/// <summary>
	/// アドベンチャーコンテキスト (アドベンチャーパートのアニメ　データ) 一つ一つのシナリオをここで保管
	/// </summary>
	[Serializable]
	public class ScenarioContextAdventure : ScenarioContext
	{
		/// <summary>
		/// One serializable row of the action table, stored per int id in AdventureActionTable; it
		/// pairs a good-feel range and touch mode/point with an enable flag and the script label to
		/// use.
		/// </summary>
		[System.Serializable]
		public class AdventureScriptInfo
		{
			public int GoodFeelMin;
			public int GoodFeelMax;
			public ScenarioScriptsAdventure.ModeType TouchMode;
			public ScenarioScriptsAdventure.BodyPart TouchPoint;
			public bool Enable;
			public string ScriptLabel;
		}

		/// <summary>
		/// Immutable record pairing an inclusive-looking score range with a result id; values are
		/// fixed at construction and exposed read-only.
		/// </summary>
		public class AdventureResultInfo
		{
			int scoreMin;
			int scoreMax;
			int resultId;

			public AdventureResultInfo(int _min, int _max, int _id)
			{
				scoreMin = _min;
				scoreMax = _max;
				resultId = _id;
			}

			public int ScoreMin { get { return scoreMin; } }
			public int ScoreMax { get { return scoreMax; } }
			public int ResultId { get { return resultId; } }
		}

		[SerializeField, Header("アクションテーブルリスト")]
		private AdventureActionTable adventureActions;

		[Header("選択中のモード")]
		[SerializeField]
		private ScenarioScriptsAdventure.ModeType selectMode;

		[SerializeField, Header("選択した部位")]
		private ScenarioScriptsAdventure.BodyPart selectedPart;

		[SerializeField, Header("アドベンチャーの状態")]
		private ScenarioScriptsAdventure.StateType stateType;

		[SerializeField, Header("TTSのタイプ")]
		private ScenarioScriptsAdventure.TTSType ttsType;

		[SerializeField, Header("選んだ選択肢")]
		private List<string> selectLabels;

		/// <summary>
		/// Label-to-score map filled by SetScoreTable; Dictionary.Add means each label may be
		/// registered once.
		/// </summary>
		private Dictionary<string, int> scoreTable;
		private List<AdventureResultInfo> resultTable;

		/// <summary>
		/// saveData's field initializer runs before this body, so setting Points = 0 here writes
		/// into a fresh EpisodeSaveData rather than a null reference.
		/// </summary>
		public ScenarioContextAdventure(GameObject _handler) : base(_handler)
		{
			adventureActions = new AdventureActionTable();
			SelectMode = ScenarioScriptsAdventure.ModeType.None;
			SelectedPart = ScenarioScriptsAdventure.BodyPart.None;
			StateType = ScenarioScriptsAdventure.StateType.None;
			TTSType = ScenarioScriptsAdventure.TTSType.None;
			scoreTable = new Dictionary<string, int>();
			resultTable = new List<AdventureResultInfo>();
			selectLabels = new List<string>();
			Points = 0;
			NextScene = "HomeTop";
		}

		/// <summary>
		/// Looked up through the handler object's ScenarioScriptsAdventure component on every
		/// access, so it reflects that component's current Settings.
		/// </summary>
		public AdventureScriptsSetting Setting { get { return Handler.GetComponent<ScenarioScriptsAdventure>().Settings; } }

		public ScenarioScriptsAdventure.ModeType SelectMode { get { return selectMode; } set { selectMode = value; } }

		public ScenarioScriptsAdventure.BodyPart SelectedPart { get { return selectedPart; } set { selectedPart = value; } }

		public GameObject SelectedPartObject { get; set; }

		public bool isLongPress { get; set; }

		public bool isStroke { get; set; }

		public ScenarioScriptsAdventure.StateType StateType { get { return stateType; } set { stateType = value; } }

		public ScenarioScriptsAdventure.TTSType TTSType { get { return ttsType; } set { ttsType = value; } }

		public AdventureActionTable AdventureActions { get { return adventureActions; } }

		public bool TTSResutl { get; set; }
		public ScenarioScriptsAdventure AdventureHandler { get { return Handler as ScenarioScriptsAdventure; } }

		/// <summary>
		/// No backing field: reads and writes go to SaveData.Points, so after Load replaces
		/// saveData the value follows the loaded data.
		/// </summary>
		public int Points { get { return SaveData.Points; } set { SaveData.Points = value; } }

		public string NextScene { get; set; }

		public string StoryNo { get; set; }
		public string Title { get; set; }

		/// <summary>
		/// A missing id yields a new default AdventureScriptInfo (Enable false, ranges 0) instead
		/// of null, so callers can read fields without a null check.
		/// </summary>
		public AdventureScriptInfo GetAdventureAction(int _id)
		{
			if (adventureActions.IsValue(_id))
			{
				return adventureActions.GetValue(_id);
			}

			return new AdventureScriptInfo();
		}

		public void SetAdventureAction(int _id, AdventureScriptInfo _info)
		{
			adventureActions.SetValue(_id, _info);
		}

		/// <summary>
		/// Throws ArgumentException if the same label is added twice.
		/// </summary>
		public void SetScoreTable(string _label, int _score)
		{
			scoreTable.Add(_label, _score);
		}

		public void SetResultTable(AdventureResultInfo _info)
		{
			resultTable.Add(_info);
		}

		public void SetSelectLabel(string _label)
		{
			selectLabels.Add(_label);
		}

		/// <summary>
		/// Serialized with JsonUtility, which writes the public fields; the const FORMAT_VERSION is
		/// not part of the JSON, so Save copies it into FormatVersion. Two Live2D and two card
		/// slots exist by default.
		/// </summary>
		[Serializable]
		public class EpisodeSaveData
		{
			public const string FORMAT_VERSION = "1.0";

			public string FormatVersion = "";
			public string ScriptFileName = "";
			public string Label = "";
			public int Points = 0;
			public string LocationText = "";
			public string Bg = "";
			public string Bgm = "";
			public Live2DData[] Live2D = new Live2DData[] { new Live2DData(), new Live2DData() };
			public CardData[] Card = new CardData[] { new CardData(), new CardData() };

			[Serializable]
			public class Live2DData
			{
				public int Position = 0;
				public string ID = "";
				public string Face = "";
				public string Motion = "";
			}
			[Serializable]
			public class CardData
			{
				public int Position = 0;
				public string ID = "";
			}
		}
		private EpisodeSaveData saveData = new EpisodeSaveData();
		public EpisodeSaveData SaveData { get { return saveData; } }

		/// <summary>
		/// Stamps the current format version and the handler's script file name before serializing,
		/// then writes and flushes the JSON to LocalSave.
		/// </summary>
		public void Save()
		{
			SaveData.FormatVersion = EpisodeSaveData.FORMAT_VERSION;

			SaveData.ScriptFileName = AdventureHandler.ScriptFileName;

			string json = JsonUtility.ToJson(SaveData);
			Debug.Log(json);

			LocalSave.SetString("EpisodeSaveData", json);
			LocalSave.Save();
		}

		/// <summary>
		/// A missing or empty entry leaves the current saveData untouched; loaded data with a blank
		/// version is treated as the current format.
		/// </summary>
		public void Load()
		{
			string json = LocalSave.GetString("EpisodeSaveData", null);
			if (string.IsNullOrEmpty(json) == false)
			{
				saveData = JsonUtility.FromJson<EpisodeSaveData>(json);
				if (string.IsNullOrEmpty(saveData.FormatVersion))
				{
					saveData.FormatVersion = EpisodeSaveData.FORMAT_VERSION;
				}
			}
		}

		/// <summary>
		/// Deletes the stored key, replaces the in-memory data with defaults (Points back to 0) and
		/// clears the game's episode resume flag.
		/// </summary>
		public void ClearSaveData()
		{
			DeleteSaveDataFile();
			saveData = new EpisodeSaveData();
			SingletonMonoBehaviour<GameManager>.Instance.GameState.episode_resume_flg = 0;
		}

		public static void DeleteSaveDataFile()
		{
			LocalSave.DeleteKey("EpisodeSaveData");
		}
	}
}

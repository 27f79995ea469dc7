using System.Text;
using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// Thin wrapper over PlayerPrefs. Values go to disk only when Save is called or the app quits
	/// normally.
	/// </summary>
	public static class LocalSave
	{
		/// <summary>
		/// 全てのデータ削除
		/// </summary>
		public static void DeleteAll()
		{
			// This also removes UUID, PASSWORD and SUPPORT_ID, the keys this file lists for
			// identifying the player.
			PlayerPrefs.DeleteAll();
		}

		/// <summary>
		/// 指定されたKeyを持つデータの削除
		/// </summary>
		/// <param name="_key">Key.</param>
		public static void DeleteKey(string _key)
		{
			PlayerPrefs.DeleteKey(_key);
		}

		/// <summary>
		/// 指定されたKeyのデータを返します
		/// </summary>
		/// <returns>データ(ない場合はdefaultの値)</returns>
		/// <param name="_key">Key</param>
		/// <param name="_default">ない場合の初期値</param>
		public static float GetFloat(string _key, float _default = 0f)
		{
			return PlayerPrefs.GetFloat(_key, _default);
		}

		/// <summary>
		/// 指定されたKeyのデータを返します
		/// </summary>
		/// <returns>データ(ない場合はdefaultの値)</returns>
		/// <param name="_key">Key</param>
		/// <param name="_default">ない場合の初期値</param>
		public static int GetInt(string _key, int _default = 0)
		{
			return PlayerPrefs.GetInt(_key, _default);
		}

		/// <summary>
		/// 指定されたKeyのデータを返します
		/// </summary>
		/// <returns>データ(ない場合はdefaultの値)</returns>
		/// <param name="_key">Key</param>
		/// <param name="_default">ない場合の初期値</param>
		public static string GetString(string _key, string _default = null)
		{
			return PlayerPrefs.GetString(_key, _default);
		}

		/// <summary>
		/// 指定されたKeyを持っているか
		/// </summary>
		/// <returns><c>true</c> 持っている. <c>false</c> 持っていない.</returns>
		/// <param name="_key">Key</param>
		public static bool HasKey (string _key)
		{
			return PlayerPrefs.HasKey(_key);
		}

		/// <summary>
		/// データ保存
		/// </summary>
		public static void Save()
		{
			PlayerPrefs.Save();
		}

		/// <summary>
		/// データ保存
		/// </summary>
		/// <param name="_key">Key.</param>
		/// <param name="_value">Value.</param>
		public static void SetFloat(string _key, float _value)
		{
			PlayerPrefs.SetFloat(_key, _value);
		}

		/// <summary>
		/// データ保存
		/// </summary>
		/// <param name="_key">Key.</param>
		/// <param name="_value">Value.</param>
		public static void SetInt(string _key, int _value)
		{
			PlayerPrefs.SetInt(_key, _value);
		}

		/// <summary>
		/// データ保存
		/// </summary>
		/// <param name="_key">Key.</param>
		/// <param name="_value">Value.</param>
		public static void SetString(string _key, string _value)
		{
			PlayerPrefs.SetString(_key, _value);
		}
	}

	public class LocalSaveKey
	{
		// アプリUUID
		public const string UUID = "UUID";
		// ユーザIDごとのパスワード
		public const string PASSWORD = "PASSWORD";
		// 引き継ぎ番号
		public const string SUPPORT_ID = "SUPPORT_ID";
		// マスタデータの日付
		public const string MASTER_TABLE_REVISION = "MASTER_TABLE_REVISION";

		// 最新のリソースバージョン
		public const string LATEST_RESOURCE_REVISION = "LatastResourceRevision";

		// SEボリューム
		public const string SE_VOLUME = "SEVolume";
		// Bgmボリューム
		public const string BGM_VOLUME = "BgmVolume";
		// Voiceボリューム
		public const string VOICE_VOLUME = "VoiceVolume";

		// エピソードの状態を保存しておくキー
		public const string EPISODE_SAVE_DATA_KEY = "EpisodeSaveData";

		// バトルをリタイアしたWave番号を保存しておくキー
		public const string BATTLE_RETIRE_WAVE_NO = "BattleWaveNo";

		// ニュースを最後に読んだ日付
		public const string READ_NEWS_DATE = "ReadNewsDate";

		// ディープリンクスキーム
		public const string JALLELIX_DEEP_LINK_KEY = "ebibusou";

		// ローカルサーバ接続設定
		public const string DEBUG_USE_LOCAL_SERVER = "Debug_UseLocalServer";
	}
}

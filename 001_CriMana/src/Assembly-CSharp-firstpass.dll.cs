using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Static catalogue of the audio configuration, its cue sheets and their cues. All state sits in
/// one shared static field, so every caller sees and replaces the same instance, and nothing here
/// locks it.
/// </summary>
public class CriAtomAcfInfo
{
	/// <summary>
	/// Common fields for the configuration, each sheet and each cue. The defaults stay in place
	/// until a constructor overwrites them.
	/// </summary>
	public class InfoBase
	{
		/// <summary>
		/// For sheets and cues this number repeats the value used as a key or list position.
		/// Nothing here checks that the two stay equal.
		/// </summary>
		public int        id      ;
		public String   name    = "dummyCueSheet";
		public String   comment = String.Empty;
	}
	
	/// <summary>
	/// Describes one configuration file and owns the list of cue sheets registered under it.
	/// </summary>
	public class AcfInfo : InfoBase
	{
		public String           acfPath     = "dummyCueSheet.acf";
		/// <summary>
		/// Position in this list follows insertion order. In the built-in table each sheet's id
		/// equals its index, 0 for TITLE through 24 for VC_115, so a lookup by index and a lookup
		/// by id agree only while that order is kept.
		/// </summary>
		public List<AcbInfo>    acbInfoList = new List<AcbInfo>();
		/// <summary>
		/// Private and never read or written by the code here.
		/// </summary>
		private List<AcbInfo>   tmpAcbInfoList = new List<AcbInfo>();
        public string atomGuid = string.Empty;
        public string dspBusSetting = "DspBusSetting_0";
        /// <summary>
        /// GetCueInfoInternal fills this with sixteen names. A configuration found by GetCueInfo
        /// leaves it empty.
        /// </summary>
        public List<string>     aisacControlNameList = new List<string>();
        /// <summary>
        /// Holds the full path as GetFiles returned it, while acfPath holds only the file name.
        /// Only the file-scan path sets it, and the built-in table leaves it empty.
        /// </summary>
        public string acfFilePath = string.Empty;

        /// <summary>
        /// The five other fields are assigned from the arguments. acfFilePath and the two lists
        /// keep their initialisers.
        /// </summary>
        public AcfInfo( String n, int inId, String com, String inAcfPath, string _guid, string _dspBusSetting )
        {
            name        = n;
            id          = inId;
            comment     = com;  
            acfPath     = inAcfPath;
            atomGuid = _guid;
            dspBusSetting = _dspBusSetting;
        }
	}
	
	/// <summary>
	/// One cue sheet: the bank file, its stream file, and its cues keyed by cue id.
	/// </summary>
	public class AcbInfo : InfoBase
	{
		public String                       acbPath     = "dummyCueSheet.acb";
		public String                       awbPath     = "dummyCueSheet_streamfiles.awb";
		public string                       atomGuid    = string.Empty;
		/// <summary>
		/// Keys must be unique within one sheet. Dictionary.Add throws ArgumentException on a
		/// repeated key, so adding a cue id twice to the same sheet stops the whole build partway
		/// through. The same id may appear in different sheets.
		/// </summary>
		public Dictionary<int, CueInfo>     cueInfoList = new Dictionary<int, CueInfo>();
		public AcbInfo( String n, int inId, String com, String inAcbPath, String inAwbPath, string _guid )
		{
			name            = n;
			id              = inId;
			comment         = com;  
			acbPath         = inAcbPath;
			awbPath         = inAwbPath;
            atomGuid        = _guid;
		}
	}
	
	/// <summary>
	/// Name, id and free-text comment for one cue. The comment may be empty.
	/// </summary>
	public class CueInfo : InfoBase
	{
        public CueInfo(String n, int inId, String com)
        {
            name    = n;
            id      = inId;
            comment = com;
        }
    }


    /// <summary>
    /// Stays null until a scan finds a file or the built-in table is built. Callers should treat
    /// null as meaning no configuration is known.
    /// </summary>
    public static AcfInfo acfInfo = null;

    /**
    * @fn bool GetCueInfo(bool forceReload, string searchPath) : CueInfoを取得してCueSheet/CueNameの情報を取得する
    * @param forceReload     強制でリロードするかどうか
    * @param searchPath      検索するパス
    * @return                取得に成功したかどうか（true = 成功、false = 失敗）
    */
    public static bool GetCueInfo( bool forceReload, string searchPath )
    {
        // A forced reload does not clear acfInfo before scanning. If the folder has no .acf file,
        // the earlier instance survives, the method still returns true, and no message is logged.
        if( ( acfInfo == null ) || ( forceReload == true ) )
        {
            // Directory.GetFiles throws if searchPath is null, empty, malformed or does not exist,
            // and only the top level of the folder is listed. The exception reaches the caller,
            // and acfInfo keeps whatever value it had before.
            string[] allFilePath = Directory.GetFiles( searchPath );
            foreach( string s in allFilePath )
            {
                // The extension comparison is ordinal and case-sensitive, so a file named
                // "SOUND.ACF" is not matched. Changing backslashes to slashes first gives
                // Windows-style paths a separator that Path.GetExtension recognises on every
                // platform.
                if( Path.GetExtension( s.Replace( @"\", "/" ) ) == ".acf" )
                {
                    // The first match in the order GetFiles returns wins, and that order is not
                    // guaranteed. If a folder holds several .acf files, the chosen one can differ
                    // between machines.
                    acfInfo = new AcfInfo( Path.GetFileNameWithoutExtension( s ), 0, String.Empty, Path.GetFileName( s ), String.Empty, String.Empty );
                    acfInfo.acfFilePath = s;
                    break;
                }
            }
            
            // This check runs only when a scan was attempted. A cached instance from an earlier
            // successful call skips both the scan and the log message.
            if( acfInfo == null )
            {
                Debug.Log( "CriAtomAcfInfo.acfInfo is null. \"" + searchPath + "\"" );
            }
        }
        // True means an instance is held, whether it came from this scan, an earlier scan, or
        // GetCueInfoInternal. It does not show that the current searchPath contained a
        // configuration file.
        return acfInfo != null;
	}

	private static void GetCueInfoInternal()
	{
		// Rebuilds the catalogue from fixed data, replacing any instance that GetCueInfo loaded
		// from disk. Nothing in this class calls it, so the table only takes effect when a caller
		// invokes it explicitly.
		acfInfo = new AcfInfo(
			"ACF",
			0,
			String.Empty,
			"JALLELIX.acf",
			"4b433dc2-4103-4c2f-a07a-dcb6873ca380",
			"DspBusSetting_0" );

		// Sixteen control names are listed in order, so each name's position runs from 0 to 15.
		// Inserting or removing one shifts every name after it.
		acfInfo.aisacControlNameList.Add( "Any" );
		acfInfo.aisacControlNameList.Add( "Distance" );
		acfInfo.aisacControlNameList.Add( "AisacControl02" );
		acfInfo.aisacControlNameList.Add( "AisacControl03" );
		acfInfo.aisacControlNameList.Add( "AisacControl04" );
		acfInfo.aisacControlNameList.Add( "AisacControl05" );
		acfInfo.aisacControlNameList.Add( "AisacControl06" );
		acfInfo.aisacControlNameList.Add( "AisacControl07" );
		acfInfo.aisacControlNameList.Add( "AisacControl08" );
		acfInfo.aisacControlNameList.Add( "AisacControl09" );
		acfInfo.aisacControlNameList.Add( "AisacControl10" );
		acfInfo.aisacControlNameList.Add( "AisacControl11" );
		acfInfo.aisacControlNameList.Add( "AisacControl12" );
		acfInfo.aisacControlNameList.Add( "AisacControl13" );
		acfInfo.aisacControlNameList.Add( "AisacControl14" );
		acfInfo.aisacControlNameList.Add( "AisacControl15" );

		// The list is freshly created just above, so this Clear has nothing to remove. It does
		// make the build start from an empty list even if that creation step changes.
		acfInfo.acbInfoList.Clear();

		// One variable is reused for every sheet. Each cue added below goes to the most recently
		// created sheet, so a cue block must stay directly after its own AcbInfo.
		AcbInfo info = null;

		// BGM,SE,VC
		info = new AcbInfo(
		    "TITLE",
		    0,
			String.Empty,
			"TITLE.acb",
		    "TITLE.awb",
		    "d914d1ef-5ba3-4ea8-8467-474d57e09295" );
		// Register the sheet before adding its cues. The list keeps a reference to the same
		// object, so cues added afterwards are still visible through the list.
		acfInfo.acbInfoList.Add( info );
		// 1001 and 1002 lie well above the other ids, but they are dictionary keys and not
		// positions, so the gap takes no storage.
		info.cueInfoList.Add( 1001, new CueInfo( "BGM_TITLE", 1001, "タイトル画面BGM" ) );
		info.cueInfoList.Add( 1002, new CueInfo( "BGM_DL", 1002, "ホーム画面BGM" ) );
		// Cues 26 to 28 keep the same ids and names in BGM_SE_VC. A change made here should be
		// made in both sheets.
		info.cueInfoList.Add( 26, new CueInfo( "BGM_FO_001", 26, "BGMフェードアウト 1.5S" ) );
		info.cueInfoList.Add( 27, new CueInfo( "BGM_FO_002", 27, "BGMフェードアウト 1.5S" ) );
		info.cueInfoList.Add( 28, new CueInfo( "BGM_FI_001", 28, "BGMフェードアウト 1.5S" ) );
		info.cueInfoList.Add( 201, new CueInfo( "SE_TITLE_START", 201, "タイトルスタートボタン押下" ) );
		info.cueInfoList.Add( 128, new CueInfo( "SE_MENU_POPUP", 128, "ポップアップ表示アニメーション" ) );
		info.cueInfoList.Add( 52, new CueInfo( "SE_MENU_ENTER", 52, "ボタン押下" ) );
		info.cueInfoList.Add( 53, new CueInfo( "SE_MENU_BACK", 53, String.Empty ) );
		info.cueInfoList.Add( 54, new CueInfo( "SE_MENU_FLICK", 54, "フリック操作が有効な箇所" ) );
		// Cue 501 has the name VC_TITLE here and in BGM_SE_VC, while the VC_ sheets use id 1 for
		// that name. Looking a cue up by name gives a different id depending on which sheet is
		// searched.
		info.cueInfoList.Add( 501, new CueInfo( "VC_TITLE", 501, String.Empty ) );

		info = new AcbInfo(
		    "BGM_SE_VC",
		    1,
			String.Empty,
			"BGM_SE_VC.acb",
		    "BGM_SE_VC.awb",
		    "83e84566-d846-4664-b167-8187d8fc2cf3" );
		acfInfo.acbInfoList.Add( info );
		// This sheet repeats every cue of TITLE with the same id and name, then adds many more.
		// The two sheets are kept separately, so a change to a shared cue must be made in both.
		info.cueInfoList.Add( 1001, new CueInfo( "BGM_TITLE", 1001, "タイトル画面BGM" ) );
		info.cueInfoList.Add( 1002, new CueInfo( "BGM_DL", 1002, "ホーム画面BGM" ) );
		info.cueInfoList.Add( 1, new CueInfo( "BGM_OP", 1, "エピソード用BGM" ) );
		info.cueInfoList.Add( 3, new CueInfo( "BGM_HOME", 3, "ホーム画面BGM" ) );
		info.cueInfoList.Add( 6, new CueInfo( "BGM_GATYA", 6, "ガチャ演出BGM" ) );
		info.cueInfoList.Add( 4, new CueInfo( "BGM_SYNTHE", 4, "合成演出BGM" ) );
		info.cueInfoList.Add( 5, new CueInfo( "BGM_EVO", 5, "進化演出BGM" ) );
		info.cueInfoList.Add( 41, new CueInfo( "BGM_DIGEST_BATTLE_001", 41, "チャプター選択" ) );
		info.cueInfoList.Add( 42, new CueInfo( "BGM_DIGEST_BATTLE_002", 42, "チャプター選択" ) );
		info.cueInfoList.Add( 43, new CueInfo( "BGM_DIGEST_BATTLE_003", 43, "チャプター選択" ) );
		info.cueInfoList.Add( 44, new CueInfo( "BGM_DIGEST_BATTLE_004", 44, "チャプター選択" ) );
		info.cueInfoList.Add( 45, new CueInfo( "BGM_DIGEST_BATTLE_005", 45, "チャプター選択" ) );
		info.cueInfoList.Add( 46, new CueInfo( "BGM_DIGEST_BATTLE_006", 46, "チャプター選択" ) );
		info.cueInfoList.Add( 47, new CueInfo( "BGM_DIGEST_BATTLE_007", 47, "チャプター選択" ) );
		info.cueInfoList.Add( 48, new CueInfo( "BGM_DIGEST_BATTLE_008", 48, "チャプター選択" ) );
		info.cueInfoList.Add( 36, new CueInfo( "BGM_ADV_001", 36, "バトル開始前のシナリオパート" ) );
		info.cueInfoList.Add( 7, new CueInfo( "BGM_BATTLE_001", 7, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 8, new CueInfo( "BGM_BATTLE_002", 8, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 9, new CueInfo( "BGM_BATTLE_003", 9, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 10, new CueInfo( "BGM_BATTLE_004", 10, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 11, new CueInfo( "BGM_BATTLE_005", 11, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 12, new CueInfo( "BGM_BATTLE_006", 12, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 13, new CueInfo( "BGM_BATTLE_007", 13, "ザコバトルBGM" ) );
		// Keys are not added in ascending order, for example 15 before 14 here. Enumeration order
		// of a Dictionary is not defined, so code that needs sorted cue ids must sort them.
		info.cueInfoList.Add( 15, new CueInfo( "BGM_BATTLE_008", 15, "ザコバトルBGM" ) );
		info.cueInfoList.Add( 14, new CueInfo( "BGM_BOSS_BATTLE_001", 14, "ボスバトルBGM" ) );
		info.cueInfoList.Add( 18, new CueInfo( "BGM_BATTLE_RESULT", 18, "バトル_リザルト" ) );
		// BGM_EP_CHOICE has the same comment as BGM_BATTLE_RESULT. Comments are free text and
		// nothing reads them to drive behaviour here.
		info.cueInfoList.Add( 30, new CueInfo( "BGM_EP_CHOICE", 30, "バトル_リザルト" ) );
		info.cueInfoList.Add( 31, new CueInfo( "BGM_STORY_001", 31, "エピソード用BGM" ) );
		info.cueInfoList.Add( 32, new CueInfo( "BGM_STORY_002", 32, "エピソード用BGM" ) );
		info.cueInfoList.Add( 33, new CueInfo( "BGM_STORY_003", 33, "エピソード用BGM" ) );
		info.cueInfoList.Add( 22, new CueInfo( "JIN_BATTLE_LOSE", 22, "バトル_敗北表示" ) );
		info.cueInfoList.Add( 21, new CueInfo( "JIN_BATTLE_WIN", 21, "バトル_勝利表示" ) );
		info.cueInfoList.Add( 23, new CueInfo( "JIN_STORY_RESULT_CLEAR", 23, "エピソード_リザルト" ) );
		// Ids 26 to 28 reappear here with empty comments, while TITLE gives the same cues a
		// comment. Comments for a shared cue can differ between sheets.
		info.cueInfoList.Add( 26, new CueInfo( "BGM_FO_001", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "BGM_FO_002", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "BGM_FI_001", 28, String.Empty ) );
		info.cueInfoList.Add( 259, new CueInfo( "SE_GATYA_SKIP", 259, String.Empty ) );
		info.cueInfoList.Add( 278, new CueInfo( "SE_SYNTH_SKIP", 278, String.Empty ) );
		info.cueInfoList.Add( 283, new CueInfo( "SE_EVO_SKIP", 283, String.Empty ) );
		info.cueInfoList.Add( 201, new CueInfo( "SE_TITLE_START", 201, "タイトルスタートボタン押下" ) );
		info.cueInfoList.Add( 128, new CueInfo( "SE_MENU_POPUP", 128, "ポップアップ表示アニメーション" ) );
		info.cueInfoList.Add( 52, new CueInfo( "SE_MENU_ENTER", 52, "ボタン押下" ) );
		info.cueInfoList.Add( 53, new CueInfo( "SE_MENU_BACK", 53, String.Empty ) );
		info.cueInfoList.Add( 54, new CueInfo( "SE_MENU_FLICK", 54, "フリック操作が有効な箇所" ) );
		info.cueInfoList.Add( 441, new CueInfo( "SE_OPTION", 441, "ボタン押下" ) );
		info.cueInfoList.Add( 221, new CueInfo( "SE_HOME_ITEM_GET", 221, "新着アイテムの受け取り" ) );
		info.cueInfoList.Add( 222, new CueInfo( "SE_HOME_STAMINA_RE", 222, "課金アイテムを消費して行動力を回復したとき" ) );
		info.cueInfoList.Add( 223, new CueInfo( "SE_HOME_LOGIN_BONUS", 223, String.Empty ) );
		info.cueInfoList.Add( 231, new CueInfo( "SE_MISSION_HEART_FAVO_LV", 231, String.Empty ) );
		info.cueInfoList.Add( 232, new CueInfo( "SE_MISSION_FAVO_LEVELUP", 232, String.Empty ) );
		info.cueInfoList.Add( 233, new CueInfo( "SE_MISSION_HEART_MEMBER_LV", 233, String.Empty ) );
		info.cueInfoList.Add( 234, new CueInfo( "SE_MISSION_LEVELUP_POPUP", 234, String.Empty ) );
		info.cueInfoList.Add( 235, new CueInfo( "SE_MISSION_STAMP", 235, String.Empty ) );
		info.cueInfoList.Add( 241, new CueInfo( "SE_SHOP_BOX_EXPANSION", 241, "課金アイテムを消費してカード所持枠を拡張したとき" ) );
		info.cueInfoList.Add( 471, new CueInfo( "SE_GATYA_SHUTTER_NORMAL", 471, String.Empty ) );
		info.cueInfoList.Add( 472, new CueInfo( "SE_GATYA_SHUTTER_RED", 472, String.Empty ) );
		info.cueInfoList.Add( 473, new CueInfo( "SE_GATYA_SHUTTER_RAINBOW", 473, String.Empty ) );
		info.cueInfoList.Add( 256, new CueInfo( "SE_GATYA_LOCKER_NORMAL", 256, "ガチャ演出_開始" ) );
		info.cueInfoList.Add( 257, new CueInfo( "SE_GATYA_LOCKER_RED", 257, "ガチャ演出_開始" ) );
		info.cueInfoList.Add( 258, new CueInfo( "SE_GATYA_LOCKER_RAINBOW", 258, "ガチャ演出_開始" ) );
		info.cueInfoList.Add( 255, new CueInfo( "SE_GATYA_NEWCARD", 255, "新規カード獲得時の専用表示" ) );
		info.cueInfoList.Add( 474, new CueInfo( "SE_GATYA_NEWCARD_RARITY", 474, String.Empty ) );
		info.cueInfoList.Add( 475, new CueInfo( "SE_GATYA_NEWCARD_SKIP", 475, String.Empty ) );
		info.cueInfoList.Add( 261, new CueInfo( "SE_CARD_LOCK", 261, "カードロックを有効にしたとき" ) );
		info.cueInfoList.Add( 262, new CueInfo( "SE_CARD_SELL", 262, "カード売却実行" ) );
		info.cueInfoList.Add( 263, new CueInfo( "SE_CARD_CHANGE_ARM", 263, "武装カードを変更したときの切り替え演出" ) );
		info.cueInfoList.Add( 271, new CueInfo( "SE_SYNTHE_START", 271, "合成演出開始" ) );
		info.cueInfoList.Add( 272, new CueInfo( "SE_SYNTHE_RESULT_01", 272, "合成演出_リザルト_成功" ) );
		info.cueInfoList.Add( 273, new CueInfo( "SE_SYNTHE_RESULT_02", 273, "合成演出_リザルト_大成功" ) );
		info.cueInfoList.Add( 274, new CueInfo( "SE_SYNTHE_LEVELUP", 274, "合成演出_リザルト_レベルアップ" ) );
		info.cueInfoList.Add( 275, new CueInfo( "SE_SYNTH_MATERIAL_IN", 275, String.Empty ) );
		info.cueInfoList.Add( 276, new CueInfo( "SE_SYNTH_MATERIAL_USE", 276, String.Empty ) );
		info.cueInfoList.Add( 277, new CueInfo( "SE_SYNTH_PROGRESS", 277, String.Empty ) );
		info.cueInfoList.Add( 281, new CueInfo( "SE_EVO_START", 281, "進化演出_開始" ) );
		info.cueInfoList.Add( 282, new CueInfo( "SE_EVO_RESULT_SUCCESS", 282, "進化演出_リザルト_成功" ) );
		info.cueInfoList.Add( 461, new CueInfo( "SE_EVO_MATERIAL_IN", 461, String.Empty ) );
		info.cueInfoList.Add( 462, new CueInfo( "SE_EVO_MATERIAL_USE", 462, String.Empty ) );
		info.cueInfoList.Add( 463, new CueInfo( "SE_EVO_PROGRESS", 463, String.Empty ) );
		info.cueInfoList.Add( 70, new CueInfo( "SE_BATTLE_START", 70, "バトル(委員会活動)開始ロゴ" ) );
		info.cueInfoList.Add( 71, new CueInfo( "SE_BATTLE_ROUND", 71, "バトル進行_ラウンド表示" ) );
		info.cueInfoList.Add( 76, new CueInfo( "SE_BATTLE_STAGE_RESET", 76, "ピン台のリセット" ) );
		info.cueInfoList.Add( 77, new CueInfo( "SE_BATTLE_STAGE_OPEN", 77, "ピン台のリセット" ) );
		info.cueInfoList.Add( 75, new CueInfo( "SE_BULLET_CHANGE", 75, "弾の切り替え時" ) );
		info.cueInfoList.Add( 85, new CueInfo( "SE_BULLET_PULL", 85, "弾の引っ張り操作" ) );
		info.cueInfoList.Add( 86, new CueInfo( "SE_BULLET_CANCEL", 86, String.Empty ) );
		info.cueInfoList.Add( 87, new CueInfo( "SE_BULLET_GAUGE", 87, String.Empty ) );
		info.cueInfoList.Add( 88, new CueInfo( "SE_BULLET_EXCELLENT", 88, String.Empty ) );
		info.cueInfoList.Add( 89, new CueInfo( "SE_BULLET_EXCELLENT_ST", 89, String.Empty ) );
		info.cueInfoList.Add( 291, new CueInfo( "SE_BULLET_SHOT_NORMAL", 291, "弾の発射時" ) );
		info.cueInfoList.Add( 292, new CueInfo( "SE_BULLET_SHOT_REAM", 292, "弾の発射時" ) );
		info.cueInfoList.Add( 293, new CueInfo( "SE_BULLET_SHOT_BURST", 293, "弾の発射時" ) );
		info.cueInfoList.Add( 294, new CueInfo( "SE_BULLET_SHOT_SLASH_A", 294, "弾の発射時" ) );
		info.cueInfoList.Add( 295, new CueInfo( "SE_BULLET_SHOT_SLASH_B", 295, "弾の発射時" ) );
		info.cueInfoList.Add( 296, new CueInfo( "SE_BULLET_SHOT_SLASH_C", 296, "弾の発射時" ) );
		info.cueInfoList.Add( 297, new CueInfo( "SE_BULLET_SHOT_LASER", 297, "弾の発射時" ) );
		info.cueInfoList.Add( 298, new CueInfo( "SE_BULLET_SHOT_BOMB", 298, "弾の発射時" ) );
		info.cueInfoList.Add( 301, new CueInfo( "SE_BULLET_HIT_NORMAL", 301, "弾の着弾" ) );
		info.cueInfoList.Add( 302, new CueInfo( "SE_BULLET_HIT_REAM", 302, "弾の着弾" ) );
		info.cueInfoList.Add( 303, new CueInfo( "SE_BULLET_HIT_BURST", 303, "弾の着弾" ) );
		info.cueInfoList.Add( 304, new CueInfo( "SE_BULLET_HIT_SLASH", 304, "弾の着弾" ) );
		info.cueInfoList.Add( 305, new CueInfo( "SE_BULLET_HIT_LASER", 305, "弾の着弾" ) );
		info.cueInfoList.Add( 306, new CueInfo( "SE_BULLET_HIT_BOMB", 306, "弾の着弾" ) );
		info.cueInfoList.Add( 94, new CueInfo( "SE_PIN_FALL", 94, "飛ばされたピンが落下して光の柱が上がる" ) );
		info.cueInfoList.Add( 312, new CueInfo( "SE_PIN_ZAKO_ATTACK", 312, "台上に残ったザコピンが弾になって飛んでくる" ) );
		info.cueInfoList.Add( 314, new CueInfo( "SE_PIN_ZAKO_BUILDUP", 314, String.Empty ) );
		info.cueInfoList.Add( 315, new CueInfo( "SE_PIN_ZAKO_SHOT", 315, String.Empty ) );
		info.cueInfoList.Add( 313, new CueInfo( "SE_PIN_BOSS_ATTACK", 313, "台上に残ったボスピンが変化するとき" ) );
		info.cueInfoList.Add( 95, new CueInfo( "SE_ACTION_COMBO_001", 95, "コンボ　エフェクト1段階" ) );
		info.cueInfoList.Add( 96, new CueInfo( "SE_ACTION_COMBO_002", 96, "コンボ　エフェクト2段階" ) );
		info.cueInfoList.Add( 97, new CueInfo( "SE_ACTION_COMBO_003", 97, "コンボ　エフェクト3段階" ) );
		info.cueInfoList.Add( 98, new CueInfo( "SE_ACTION_COMBO_004", 98, "コンボ　エフェクト4段階" ) );
		info.cueInfoList.Add( 99, new CueInfo( "SE_ACTION_COMBO_005", 99, "コンボ　エフェクト5段階" ) );
		info.cueInfoList.Add( 102, new CueInfo( "SE_MEMBER_ATTACK", 102, "コンボカウント後、敵ターゲットに向けた攻撃エフェクト" ) );
		info.cueInfoList.Add( 331, new CueInfo( "SE_MEMBER_RECOVERY", 331, "HP回復のピンを落としたあとの効果エフェクト" ) );
		info.cueInfoList.Add( 114, new CueInfo( "SE_MEMBER_KNOCK_OUT", 114, "HPが0になって暗転するとき" ) );
		info.cueInfoList.Add( 72, new CueInfo( "SE_ENEMY_IN", 72, "敵_出現" ) );
		info.cueInfoList.Add( 106, new CueInfo( "SE_ENEMY_OUT", 106, "敵_消滅" ) );
		info.cueInfoList.Add( 341, new CueInfo( "SE_ENEMY_DROP_ITEM", 341, "アイテムドロップ" ) );
		info.cueInfoList.Add( 342, new CueInfo( "SE_ENEMY_DROP_ITEM_AFTER", 342, "飛んでいって上部アイコンにカウントアップ" ) );
		info.cueInfoList.Add( 351, new CueInfo( "SE_ENEMY_DROP_COIN", 351, "コインドロップ" ) );
		info.cueInfoList.Add( 352, new CueInfo( "SE_ENEMY_DROP_COIN_AFTER", 352, "飛んでいって上部アイコンにカウントアップ" ) );
		info.cueInfoList.Add( 81, new CueInfo( "SE_BOSS_WARNING", 81, "ボス_警告の演出" ) );
		info.cueInfoList.Add( 82, new CueInfo( "SE_BOSS_IN", 82, String.Empty ) );
		info.cueInfoList.Add( 83, new CueInfo( "SE_BOSS_MOVE_BACK", 83, String.Empty ) );
		info.cueInfoList.Add( 116, new CueInfo( "SE_BOSS_AURA", 116, String.Empty ) );
		info.cueInfoList.Add( 361, new CueInfo( "SE_BOSS_SKILL_DISTURB_RELOAD", 361, "ボス_特殊能力の発動エフェクト" ) );
		info.cueInfoList.Add( 362, new CueInfo( "SE_BOSS_SKILL_DISTURB_SKILL", 362, "ボス_特殊能力の発動エフェクト" ) );
		info.cueInfoList.Add( 363, new CueInfo( "SE_BOSS_SKILL_DAMAGE", 363, "ボス_特殊能力の発動エフェクト" ) );
		info.cueInfoList.Add( 364, new CueInfo( "SE_BOSS_SKILL_RECOVERY", 364, "ボス_特殊能力の発動エフェクト" ) );
		info.cueInfoList.Add( 109, new CueInfo( "SE_BOSS_OUT", 109, "ボス_消滅" ) );
		info.cueInfoList.Add( 371, new CueInfo( "SE_SKILL_USABLE", 371, "スキルが発動可能になったときの演出" ) );
		info.cueInfoList.Add( 101, new CueInfo( "SE_SKILL_CUTIN", 101, "スキル発動カットイン演出" ) );
		info.cueInfoList.Add( 381, new CueInfo( "SE_SKILL_NORMAL_DAMAGE", 381, "スキルエフェクト_通常ダメージ" ) );
		info.cueInfoList.Add( 382, new CueInfo( "SE_SKILL_PERCENT_DAMAGE", 382, "スキルエフェクト_割合ダメージ" ) );
		info.cueInfoList.Add( 383, new CueInfo( "SE_SKILL_RECOVERY", 383, "スキルエフェクト_HP回復" ) );
		info.cueInfoList.Add( 384, new CueInfo( "SE_SKILL_RELOAD", 384, "スキルエフェクト_リロード" ) );
		info.cueInfoList.Add( 125, new CueInfo( "SE_BATTLE_LOSE", 125, "バトル_敗北表示" ) );
		info.cueInfoList.Add( 110, new CueInfo( "SE_BATTLE_WIN", 110, "バトル_勝利表示" ) );
		info.cueInfoList.Add( 391, new CueInfo( "SE_BATTLE_RESULT_WINDOW", 391, "バトル_リザルト_ウィンドウ枠スライドIN" ) );
		info.cueInfoList.Add( 392, new CueInfo( "SE_BATTLE_RESULT_MONEY", 392, "バトル_リザルト_活動費カウントアップ" ) );
		info.cueInfoList.Add( 393, new CueInfo( "SE_BATTLE_RESULT_MONEY_STOP", 393, "バトル_リザルト_活動費カウントストップ" ) );
		info.cueInfoList.Add( 394, new CueInfo( "SE_BATTLE_RESULT_ITEM_OPEN", 394, "バトル_リザルト_宝箱オープン" ) );
		info.cueInfoList.Add( 396, new CueInfo( "SE_BATTLE_RESULT_CROWN", 396, String.Empty ) );
		info.cueInfoList.Add( 411, new CueInfo( "SE_STORY_CHOICE_CURTAIN_IN", 411, "エピソード選択画面_衣装着替え" ) );
		info.cueInfoList.Add( 412, new CueInfo( "SE_STORY_CHOICE_CURTAIN_OUT", 412, "エピソード選択画面_衣装着替え" ) );
		info.cueInfoList.Add( 421, new CueInfo( "SE_STORY_START", 421, "エピソード_開始ロゴ" ) );
		info.cueInfoList.Add( 423, new CueInfo( "SE_STORY_COUNTDOWN", 423, "選択肢の秒数カウントダウン" ) );
		info.cueInfoList.Add( 424, new CueInfo( "SE_STORY_COUNTDOWN_STOP", 424, "選択肢の秒数カウントダウン時間切れ" ) );
		info.cueInfoList.Add( 425, new CueInfo( "SE_STORY_DECISION", 425, "選択肢決定エフェクト発生時" ) );
		info.cueInfoList.Add( 427, new CueInfo( "SE_STORY_FEELING_GOOD", 427, String.Empty ) );
		info.cueInfoList.Add( 428, new CueInfo( "SE_STORY_FEELING_BAD", 428, String.Empty ) );
		info.cueInfoList.Add( 211, new CueInfo( "SE_TTS_GAGE_ON", 211, "TTS有効操作時に溜まっていくゲージ" ) );
		info.cueInfoList.Add( 212, new CueInfo( "SE_TTS_GAGE_OFF", 212, "TTS有効操作時に溜まっていくゲージ解除" ) );
		info.cueInfoList.Add( 213, new CueInfo( "SE_TTS_GAGE_MAX", 213, "TTS有効操作時に溜まっていくゲージMAX" ) );
		info.cueInfoList.Add( 214, new CueInfo( "SE_TTS_FAVO_RISE", 214, "TTS_好感度アップ" ) );
		info.cueInfoList.Add( 431, new CueInfo( "SE_STORY_RESULT_01", 431, "エピソード_リザルト_『よくできました』表示" ) );
		info.cueInfoList.Add( 432, new CueInfo( "SE_STORY_RESULT_02", 432, "エピソード_リザルト_『大変よくできました』表示" ) );
		info.cueInfoList.Add( 433, new CueInfo( "SE_STORY_RESULT_WINDOW", 433, "エピソード_リザルト_プレゼント枠スライドIN" ) );
		info.cueInfoList.Add( 434, new CueInfo( "SE_STORY_RESULT_ITEM_OPEN", 434, "エピソード_リザルト_宝箱オープン" ) );
		info.cueInfoList.Add( 442, new CueInfo( "VC_OPTION", 442, "エピソード選択画面_キャラタッチ反応" ) );
		info.cueInfoList.Add( 501, new CueInfo( "VC_TITLE", 501, String.Empty ) );
		info.cueInfoList.Add( 502, new CueInfo( "VC_HOME_TO_BATTLE", 502, "エピソード選択画面_キャラタッチ反応" ) );
		info.cueInfoList.Add( 503, new CueInfo( "VC_HOME_TO_EP", 503, "エピソード選択画面_キャラタッチ反応" ) );
		info.cueInfoList.Add( 504, new CueInfo( "VC_HOME_TO_MISSION", 504, "エピソード選択画面_キャラタッチ反応" ) );

		
		// VC
		info = new AcbInfo(
		    "VC_001",
		    2,
			String.Empty,
			"VC_001.acb",
		    "VC_001.awb",
		    "6304dd7d-f84c-40ae-9cfd-b2348ffc5aed" );
		acfInfo.acbInfoList.Add( info );
		// The eight sheets VC_001 to VC_008 use the same ids 1 to 43 with the same names, so a cue
		// is found by the pair of sheet and id. VC_004 alone adds id 44.
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_002
		info = new AcbInfo(
		    "VC_002",
		    3,
			String.Empty,
			"VC_002.acb",
		    "VC_002.awb",
		    "3c81c0a7-8027-4d91-b014-04f9e3bc4e20" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_003
		info = new AcbInfo(
		    "VC_003",
		    4,
			String.Empty,
			"VC_003.acb",
		    "VC_003.awb",
		    "52de32e4-da6a-4bb0-968c-7fc27530d3c5" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_004
		info = new AcbInfo(
		    "VC_004",
		    5,
			String.Empty,
			"VC_004.acb",
		    "VC_004.awb",
		    "988a12cf-7961-43c6-beaa-332d61e9ed90" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );
		// This is the only cue with id 44 in any voice sheet. Code that assumes every VC_00x sheet
		// has exactly 43 cues would miss it.
		info.cueInfoList.Add( 44, new CueInfo( "VC_HOSHINA_EXTRA", 44, String.Empty ) );

		// VC_005
		info = new AcbInfo(
		    "VC_005",
		    6,
			String.Empty,
			"VC_005.acb",
		    "VC_005.awb",
		    "abb92ae5-9ed2-4c6d-a22c-f6c3a4403ed3" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_006
		info = new AcbInfo(
		    "VC_006",
		    7,
			String.Empty,
			"VC_006.acb",
		    "VC_006.awb",
		    "ca577335-a4e2-4e14-ac13-98cf02b875e3" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_007
		info = new AcbInfo(
		    "VC_007",
		    8,
			String.Empty,
			"VC_007.acb",
		    "VC_007.awb",
		    "9629e76e-52e8-4de2-a28f-66bb351eddb6" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_008
		info = new AcbInfo(
		    "VC_008",
		    9,
			String.Empty,
			"VC_008.acb",
		    "VC_008.awb",
		    "69f2aaa6-17fb-46f1-b1b3-7cf92ff3ec67" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 1, new CueInfo( "VC_TITLE", 1, String.Empty ) );
		info.cueInfoList.Add( 2, new CueInfo( "VC_TITLE_START_MORNING", 2, String.Empty ) );
		info.cueInfoList.Add( 3, new CueInfo( "VC_TITLE_START_EVENING", 3, String.Empty ) );
		info.cueInfoList.Add( 4, new CueInfo( "VC_TITLE_START_GENERAL1", 4, String.Empty ) );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 18, new CueInfo( "VC_MISSION_CLEAR", 18, String.Empty ) );
		info.cueInfoList.Add( 19, new CueInfo( "VC_MISSION_DAILY", 19, String.Empty ) );
		info.cueInfoList.Add( 20, new CueInfo( "VC_MISSION_FAVO_RISE", 20, String.Empty ) );
		info.cueInfoList.Add( 21, new CueInfo( "VC_EP_CHOICE_COSTUME", 21, String.Empty ) );
		info.cueInfoList.Add( 22, new CueInfo( "VC_EP_CHOICE_CHARA", 22, String.Empty ) );
		info.cueInfoList.Add( 23, new CueInfo( "VC_EP_CHOICE_INTRODUCT", 23, String.Empty ) );
		info.cueInfoList.Add( 24, new CueInfo( "VC_EP_CHOICE_SURPRISE", 24, String.Empty ) );
		info.cueInfoList.Add( 25, new CueInfo( "VC_EP_CHOICE_EMBARRAS_1", 25, String.Empty ) );
		info.cueInfoList.Add( 26, new CueInfo( "VC_EP_CHOICE_EMBARRAS_2", 26, String.Empty ) );
		info.cueInfoList.Add( 27, new CueInfo( "VC_EP_CHOICE_ANGRY", 27, String.Empty ) );
		info.cueInfoList.Add( 28, new CueInfo( "VC_EP_LAUGH", 28, String.Empty ) );
		info.cueInfoList.Add( 29, new CueInfo( "VC_EP_SURPRISE_1", 29, String.Empty ) );
		info.cueInfoList.Add( 30, new CueInfo( "VC_EP_SURPRISE_2", 30, String.Empty ) );
		info.cueInfoList.Add( 31, new CueInfo( "VC_EP_QUESTION_1", 31, String.Empty ) );
		info.cueInfoList.Add( 32, new CueInfo( "VC_EP_QUESTION_2", 32, String.Empty ) );
		info.cueInfoList.Add( 33, new CueInfo( "VC_EP_NOD_1", 33, String.Empty ) );
		info.cueInfoList.Add( 34, new CueInfo( "VC_EP_NOD_2", 34, String.Empty ) );
		info.cueInfoList.Add( 35, new CueInfo( "VC_EP_ANGRY", 35, String.Empty ) );
		info.cueInfoList.Add( 36, new CueInfo( "VC_EP_DISSATISFY_1", 36, String.Empty ) );
		info.cueInfoList.Add( 37, new CueInfo( "VC_EP_DISSATISFY_2", 37, String.Empty ) );
		info.cueInfoList.Add( 38, new CueInfo( "VC_EP_TTS", 38, String.Empty ) );
		info.cueInfoList.Add( 39, new CueInfo( "VC_EP_RESULT_END", 39, String.Empty ) );
		info.cueInfoList.Add( 40, new CueInfo( "VC_EP_PERFECT", 40, String.Empty ) );
		info.cueInfoList.Add( 41, new CueInfo( "VC_EP_FAILURE", 41, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_101
		info = new AcbInfo(
			"VC_101",
			10,
			String.Empty,
			"VC_101.acb",
			"VC_101.awb",
			"b7c6747a-7ca4-4037-ab6a-c39a6075c77c" );
		// From here on the sheet ids run 10 to 24 while the sheet names run 101 to 115. The number
		// in the name does not match the id.
		acfInfo.acbInfoList.Add( info );
		// VC_101 to VC_115 each carry only ids 5 to 17, 42 and 43, which makes 15 cues. Ids 1 to 4
		// and 18 to 41 are not registered in these sheets, so a lookup that works on VC_001 can
		// fail here.
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_102
		info = new AcbInfo(
			"VC_102",
			11,
			String.Empty,
			"VC_102.acb",
			"VC_102.awb",
			"a9c84250-b597-44a1-8bd5-5f6a0c29227f" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_103
		info = new AcbInfo(
			"VC_103",
			12,
			String.Empty,
			"VC_103.acb",
			"VC_103.awb",
			"9ed62b2f-313e-44ca-a834-4e99c00f330b" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_104
		info = new AcbInfo(
			"VC_104",
			13,
			String.Empty,
			"VC_104.acb",
			"VC_104.awb",
			"37a1be94-512a-44f8-8a8a-5a572b6fc8de" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_105
		info = new AcbInfo(
			"VC_105",
			14,
			String.Empty,
			"VC_105.acb",
			"VC_105.awb",
			"233d3d21-4540-45e6-b645-df755477e0d2" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_106
		info = new AcbInfo(
			"VC_106",
			15,
			String.Empty,
			"VC_106.acb",
			"VC_106.awb",
			"a6b33125-e4d5-4da9-8ca5-7a94d886f409" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_107
		info = new AcbInfo(
			"VC_107",
			16,
			String.Empty,
			"VC_107.acb",
			"VC_107.awb",
			"3921ca83-a7b7-41f8-9d3a-d94acca45116" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_108
		info = new AcbInfo(
			"VC_108",
			17,
			String.Empty,
			"VC_108.acb",
			"VC_108.awb",
			"4a049854-ed05-46dd-8ec6-d2b9143d3652" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_109
		info = new AcbInfo(
			"VC_109",
			18,
			String.Empty,
			"VC_109.acb",
			"VC_109.awb",
			"03800636-08bd-441c-98ec-84b9b795ca75" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_110
		info = new AcbInfo(
			"VC_110",
			19,
			String.Empty,
			"VC_110.acb",
			"VC_110.awb",
			"2f4e8011-43df-4217-a3b7-7b4905471f7d" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_111
		info = new AcbInfo(
			"VC_111",
			20,
			String.Empty,
			"VC_111.acb",
			"VC_111.awb",
			"ed658c5b-d098-44df-8df1-8067552b2a40" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_112
		info = new AcbInfo(
			"VC_112",
			21,
			String.Empty,
			"VC_112.acb",
			"VC_112.awb",
			"e2504f89-4f0b-42cf-826c-b926e7fad789" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_113
		info = new AcbInfo(
			"VC_113",
			22,
			String.Empty,
			"VC_113.acb",
			"VC_113.awb",
			"be239aa0-70ca-4445-83fc-f2bbc50d2cb6" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_114
		info = new AcbInfo(
			"VC_114",
			23,
			String.Empty,
			"VC_114.acb",
			"VC_114.awb",
			"4cba9b4b-b5d9-4688-87a4-3ff29a2b7e06" );
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );

		// VC_115
		info = new AcbInfo(
			"VC_115",
			24,
			String.Empty,
			"VC_115.acb",
			"VC_115.awb",
			"a7dfb2d9-28e7-421e-8d24-e78dbd42538b" );
		// Last sheet, with id 24 and list index 24, giving 25 sheets in total. A new sheet added
		// after it would take id and index 25 if the id-equals-index pattern is kept.
		acfInfo.acbInfoList.Add( info );
		info.cueInfoList.Add( 5, new CueInfo( "VC_TITLE_START_GENERAL2", 5, String.Empty ) );
		info.cueInfoList.Add( 6, new CueInfo( "VC_TITLE_GET", 6, String.Empty ) );
		info.cueInfoList.Add( 7, new CueInfo( "VC_HOME_TO_BATTLE", 7, String.Empty ) );
		info.cueInfoList.Add( 8, new CueInfo( "VC_HOME_TO_EP", 8, String.Empty ) );
		info.cueInfoList.Add( 9, new CueInfo( "VC_HOME_TO_MISSION", 9, String.Empty ) );
		info.cueInfoList.Add( 10, new CueInfo( "VC_BATTLE_START", 10, String.Empty ) );
		info.cueInfoList.Add( 11, new CueInfo( "VC_MEMBER_ATTACK", 11, String.Empty ) );
		info.cueInfoList.Add( 12, new CueInfo( "VC_SKILL", 12, String.Empty ) );
		info.cueInfoList.Add( 13, new CueInfo( "VC_MEMBER_DAMAGE", 13, String.Empty ) );
		info.cueInfoList.Add( 14, new CueInfo( "VC_BATTLE_RETIRE", 14, String.Empty ) );
		info.cueInfoList.Add( 15, new CueInfo( "VC_BATTLE_CLEAR", 15, String.Empty ) );
		info.cueInfoList.Add( 16, new CueInfo( "VC_BATTLE_WIN", 16, String.Empty ) );
		info.cueInfoList.Add( 17, new CueInfo( "VC_BATTLE_LOSE", 17, String.Empty ) );
		info.cueInfoList.Add( 42, new CueInfo( "VC_SYNTHE_LEVELUP", 42, String.Empty ) );
		info.cueInfoList.Add( 43, new CueInfo( "VC_CARD_CHANGE_ARM", 43, String.Empty ) );
	}
}

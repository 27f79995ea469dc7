/*
 * Holds named integer values as public static int fields in two nested static classes, BGM_SE_VC
 * and Voice, plus a path fragment in CachePath. Nothing here reads or writes them; callers read a
 * field by its class-qualified name. Because the fields are static int rather than const, they are
 * not compile-time constants, cannot be case labels in a switch, and any code may reassign them at
 * runtime.
 */
using UnityEngine;
using JALLELIX;

public static class AtomCueList
{
	/// <summary>
	/// CachePath is static readonly, so unlike the int fields below it cannot change once the type
	/// is initialized.
	/// </summary>
	public static readonly string CachePath = "/Common/";

	#region	enum	StreamingCueSheet

	/// <summary>
	/// Field names carry the prefixes BGM_, SE_, JIN_ and VC_, mixed in one class. Declaration
	/// order is not numeric order: 26 to 28, 52 to 54, 128, 201, 501, 1001 and 1002 come before the
	/// run that starts at 1. Values also have gaps (2, 16, 17, 19 and 20 are absent, for example),
	/// so code must not walk a numeric range expecting a field at each step. As listed, no two
	/// fields in this class share a value.
	/// </summary>
	public static class BGM_SE_VC
	{
		public static int		BGM_FO_001			= 26					;	//!< Framework_開幕nagaraオープニング	
		public static int		BGM_FO_002			= 27					;	//!< Framework_nagaraメインログイン	
		public static int		BGM_FI_001			= 28					;	//!< Framework_フィニッシュ 再生	
		public static int		SE_MENU_ENTER		= 52					;	//!< Framework_決定	
		public static int		SE_MENU_BACK		= 53					;	//!< Framework_キャンセル	
		public static int		SE_MENU_FLICK		= 54					;	//!< Framework_フリック	
		public static int		SE_MENU_POPUP		= 128					;	//!< Framework_ポップアップ	
		public static int		SE_TITLE_START		= 201					;	//!< タイトル_TAP TO START	
		/// <summary>
		/// VC_TITLE is 501 here while Voice.VC_TITLE is 1, so the same name holds different numbers
		/// in the two classes and must be qualified by class. Importing both classes with using
		/// static makes the bare name ambiguous.
		/// </summary>
		public static int		VC_TITLE			= 501					;	//!< タイトル_TAP TO START	
		public static int		BGM_TITLE			= 1001					;	//!< タイトル画面_BGM	
		public static int		BGM_DL				= 1002					;	//!< 初回DL_BGM再生	
		public static int		BGM_OP				= 1						;	//!< オープニング_画面BGM	
		public static int		BGM_HOME			= 3						;	//!< ホーム_画面BGM	
		public static int		BGM_SYNTHE			= 4						;	//!< 合成_画面BGM	
		public static int		BGM_EVO				= 5						;	//!< 進化_画面BGM	
		public static int		BGM_GATYA			= 6						;	//!< ガチャ_画面BGM	
		/// <summary>
		/// BGM_BATTLE_001 to _007 run from 7 to 13, so for those n the value is 6 + n.
		/// BGM_BATTLE_008 breaks the pattern at 15 because 14 is taken by BGM_BOSS_BATTLE_001.
		/// </summary>
		public static int		BGM_BATTLE_001		= 7						;	//!< 戦闘BGM_ストリーム再生	
		public static int		BGM_BATTLE_002		= 8						;	//!< 戦闘BGM_2	
		public static int		BGM_BATTLE_003		= 9						;	//!< 戦闘BGM_3	
		public static int		BGM_BATTLE_004		= 10					;	//!< 戦闘BGM_4	
		public static int		BGM_BATTLE_005		= 11					;	//!< 戦闘BGM_5	
		public static int		BGM_BATTLE_006		= 12					;	//!< 戦闘BGM_6	
		public static int		BGM_BATTLE_007		= 13					;	//!< ムービーあり_戦闘3ターン目BGM_再生	
		public static int		BGM_BOSS_BATTLE_001	= 14					;	//!< ボスカットイン中BGM_再生	
		public static int		BGM_BATTLE_008		= 15					;	//!< ムービーあり_戦闘複数ターンBGM_再生	
		public static int		BGM_BATTLE_RESULT	= 18					;	//!< ホーム_クリアBGM_再生	
		public static int		JIN_BATTLE_WIN		= 21					;	//!< リザルト_鍛錬VW_FGSU（再生	
		public static int		JIN_BATTLE_LOSE		= 22					;	//!< リザルト_鍛錬VW_FGSU（再生	
		public static int		JIN_STORY_RESULT_CLEAR = 23					;	//!< 鍛錬VW_TGSU（再生	
		public static int		BGM_EP_CHOICE		= 30					;	//!< エピ_選択画面ストーリー	
		public static int		BGM_STORY_001		= 31					;	//!< エピ_ストーリー_場面1	
		public static int		BGM_STORY_002		= 32					;	//!< エピ_ストーリー_場面2	
		public static int		BGM_STORY_003		= 33					;	//!< エピ_ストーリー_場面3	
		public static int		BGM_ADV_001			= 36					;	//!< エピ_ストーリー_ADV_シリアス1	
		/// <summary>
		/// BGM_DIGEST_BATTLE_001 to _008 run from 41 to 48 without gaps, which is 40 + n. Adding 34
		/// to a BGM_BATTLE value gives its digest counterpart for 001 to 007 (7 + 34 = 41, 13 + 34
		/// = 47), but not for 008, where 15 + 34 = 49 while the digest field is 48.
		/// </summary>
		public static int		BGM_DIGEST_BATTLE_001 = 41					;	//!< 戦闘ダイジェストBGM_ダイジェスト再生	
		public static int		BGM_DIGEST_BATTLE_002 = 42					;	//!< 戦闘ダイジェストBGM_2	
		
		public static int		BGM_DIGEST_BATTLE_003 = 43					;	//!< 戦闘ダイジェストBGM_3	
		public static int		BGM_DIGEST_BATTLE_004 = 44					;	//!< 戦闘ダイジェストBGM_4	
		public static int		BGM_DIGEST_BATTLE_005 = 45					;	//!< 戦闘ダイジェストBGM_5	
		public static int		BGM_DIGEST_BATTLE_006 = 46					;	//!< 戦闘ダイジェストBGM_6	
		public static int		BGM_DIGEST_BATTLE_007 = 47					;	//!< ムービーありBGM_3_ダイジェスト再生	
		public static int		BGM_DIGEST_BATTLE_008 = 48					;	//!< BGM_8_ダイジェスト再生	

		/// <summary>
		/// From here to the end of the class, fields are declared in strictly ascending order, from
		/// 70 up to 504.
		/// </summary>
		public static int		SE_BATTLE_START = 70					;	/*!<	バトル_バトル開始*/
		public static int		SE_BATTLE_ROUND = 71					;	/*!<	バトル_9連画集表示*/
		public static int		SE_ENEMY_IN = 72					;	/*!<	バトル_ザコ登場*/
		public static int		SE_BULLET_CHANGE = 75					;	/*!<	バトル_弾切替*/
		public static int		SE_BATTLE_STAGE_RESET = 76					;	/*!<	バトル_盤面初期化*/
		public static int		SE_BATTLE_STAGE_OPEN = 77					;	/*!<	バトル_盤面オープン*/
		public static int		SE_BOSS_WARNING = 81					;	/*!<	バトル_ボス登場ワーニング*/
		public static int		SE_BOSS_IN = 82					;	/*!<	バトル_ボス登場*/
		public static int		SE_BOSS_MOVE_BACK = 83					;	/*!<	バトル_ボス奥の動き*/
		public static int		SE_BULLET_PULL = 85					;	/*!<	バトル_弾装填*/
		public static int		SE_BULLET_CANCEL = 86					;	/*!<	バトル_弾キャンセル*/
		public static int		SE_BULLET_GAUGE = 87					;	/*!<	バトル_弾ゲージで盛り上げ*/
		/// <summary>
		/// SE_BULLET_EXCELLENT and SE_BULLET_EXCELLENT_ST carry the same description and differ
		/// only in name and value, 88 and 89.
		/// </summary>
		public static int		SE_BULLET_EXCELLENT = 88					;	/*!<	バトル_弾色のエクセレント色狙い*/
		public static int		SE_BULLET_EXCELLENT_ST = 89					;	/*!<	バトル_弾色のエクセレント色狙い*/
		public static int		SE_PIN_FALL = 94					;	/*!<	バトル_ピンボールが奥で落ちる*/
		/// <summary>
		/// SE_ACTION_COMBO_001 to _005 are consecutive from 95 to 99, so combo step n from 1 to 5
		/// corresponds to 94 + n. A step of 6 would land on 100, which no field here holds.
		/// </summary>
		public static int		SE_ACTION_COMBO_001 = 95					;	/*!<	バトル_画面揺れと「るるるる」で盛り上げ*/
		public static int		SE_ACTION_COMBO_002 = 96					;	/*!<	バトル_画面揺れと「るるるる」で盛り上げ*/
		public static int		SE_ACTION_COMBO_003 = 97					;	/*!<	バトル_画面揺れと「るるるる」で盛り上げ*/
		public static int		SE_ACTION_COMBO_004 = 98					;	/*!<	バトル_画面揺れと「るるるる」で盛り上げ*/
		public static int		SE_ACTION_COMBO_005 = 99					;	/*!<	バトル_画面揺れと「るるるる」で盛り上げ*/
		public static int		SE_SKILL_CUTIN = 101					;	/*!<	バトル_味方スキル名カットイン*/
		public static int		SE_MEMBER_ATTACK = 102					;	/*!<	バトル_味方攻撃（フルバースト）*/
		public static int		SE_ENEMY_OUT = 106					;	/*!<	バトル_ザコ退場*/
		public static int		SE_BOSS_OUT = 109					;	/*!<	バトル_ボス退場*/
		public static int		SE_BATTLE_WIN = 110					;	/*!<	バトル_勝利*/
		public static int		SE_MEMBER_KNOCK_OUT = 114					;	/*!<	バトル_味方ノックアウト*/
		public static int		SE_BOSS_AURA = 116					;	/*!<	バトル_ボスのオーラ*/
		public static int		SE_BATTLE_LOSE = 125					;	/*!<	バトル_敗北*/
		public static int		SE_TTS_GAGE_ON = 211					;	/*!<	TTSパレット_好感度ゲージ_0%から順位に応じて数値表示が切り替わるまで*/
		public static int		SE_TTS_GAGE_OFF = 212					;	/*!<	TTSパレット_好感度ゲージ_数値表示が切り替わってから100%まで*/
		public static int		SE_TTS_GAGE_MAX = 213					;	/*!<	TTSパレット_好感度ゲージ_ONEが光る*/
		public static int		SE_TTS_FAVO_RISE = 214					;	/*!<	TTSパレット_好感度キャラカード登場*/
		public static int		SE_HOME_ITEM_GET = 221					;	/*!<	ホーム_物入手演出*/
		public static int		SE_HOME_STAMINA_RE = 222					;	/*!<	ホーム_魔力回復完了*/
		public static int		SE_HOME_LOGIN_BONUS = 223					;	/*!<	ホーム_TTS遷移*/
		public static int		SE_MISSION_HEART_FAVO_LV = 231					;	/*!<	ホーム_心をひとつに演出・好感度レベルを上げる*/
		public static int		SE_MISSION_FAVO_LEVELUP = 232					;	/*!<	ホーム_レベルアップポップアップ・好感度が上がるゲージ*/
		public static int		SE_MISSION_HEART_MEMBER_LV = 233					;	/*!<	ホーム_心をひとつに演出・ナカマレベルを上げる*/
		public static int		SE_MISSION_LEVELUP_POPUP = 234					;	/*!<	ホーム_レベルアップポップアップ・数値が増えるエフェクト*/
		public static int		SE_MISSION_STAMP = 235					;	/*!<	ホーム_ハンコ演出*/
		public static int		SE_SHOP_BOX_EXPANSION = 241					;	/*!<	ストレージ_箱拡張演出*/
		public static int		SE_GATYA_NEWCARD = 255					;	/*!<	ガチャ_NEWカード登場*/
		public static int		SE_GATYA_LOCKER_NORMAL = 256					;	/*!<	ガチャ_演出ロッカー*/
		public static int		SE_GATYA_LOCKER_RED = 257					;	/*!<	ガチャ_演出ロッカー*/
		public static int		SE_GATYA_LOCKER_RAINBOW = 258					;	/*!<	ガチャ_演出ロッカー（虹演出）*/
		public static int		SE_GATYA_SKIP = 259					;	/*!<	ガチャ_演出スキップ*/
		public static int		SE_CARD_LOCK = 261					;	/*!<	カード_選択ロック*/
		public static int		SE_CARD_SELL = 262					;	/*!<	カード_売却ランプ*/
		public static int		SE_CARD_CHANGE_ARM = 263					;	/*!<	カード_武器切り替え*/
		public static int		SE_SYNTHE_START = 271					;	/*!<	合成_開始*/
		public static int		SE_SYNTHE_RESULT_01 = 272					;	/*!<	合成_経験値をたくさんゲット*/
		public static int		SE_SYNTHE_RESULT_02 = 273					;	/*!<	合成_経験値をたくさんゲット*/
		public static int		SE_SYNTHE_LEVELUP = 274					;	/*!<	合成_レベルアップ*/
		public static int		SE_SYNTH_MATERIAL_IN = 275					;	/*!<	合成_素材2重スライド*/
		public static int		SE_SYNTH_MATERIAL_USE = 276					;	/*!<	合成_素材2重スライド*/
		public static int		SE_SYNTH_PROGRESS = 277					;	/*!<	合成_合成割合プログレス（増加時）*/
		public static int		SE_SYNTH_SKIP = 278					;	/*!<	合成_合成スキップ*/
		public static int		SE_EVO_START = 281					;	/*!<	進化_開始*/
		public static int		SE_EVO_RESULT_SUCCESS = 282					;	/*!<	進化_成功*/
		public static int		SE_EVO_SKIP = 283					;	/*!<	進化_演出スキップ*/
		/// <summary>
		/// The shot and hit groups are not parallel. Shot has three slash fields (294 to 296) and
		/// hit has one (304), so the offset between matching names shifts: NORMAL is 291 and 301
		/// (offset 10), while LASER is 297 and 305 and BOMB is 298 and 306 (offset 8). A hit value
		/// cannot be derived by adding a fixed number to a shot value.
		/// </summary>
		public static int		SE_BULLET_SHOT_NORMAL = 291					;	/*!<	弾発射・通常弾*/
		public static int		SE_BULLET_SHOT_REAM = 292					;	/*!<	弾発射・貫通弾*/
		public static int		SE_BULLET_SHOT_BURST = 293					;	/*!<	弾発射・バースト弾*/
		public static int		SE_BULLET_SHOT_SLASH_A = 294					;	/*!<	弾発射・スラッシュA*/
		public static int		SE_BULLET_SHOT_SLASH_B = 295					;	/*!<	弾発射・スラッシュB*/
		public static int		SE_BULLET_SHOT_SLASH_C = 296					;	/*!<	弾発射・スラッシュC（ボス）*/
		public static int		SE_BULLET_SHOT_LASER = 297					;	/*!<	弾発射・ビーム弾（ビーム）*/
		public static int		SE_BULLET_SHOT_BOMB = 298					;	/*!<	弾発射・ボム弾（ボム）*/
		public static int		SE_BULLET_HIT_NORMAL = 301					;	/*!<	弾ヒット・通常弾*/
		public static int		SE_BULLET_HIT_REAM = 302					;	/*!<	弾ヒット・貫通弾*/
		public static int		SE_BULLET_HIT_BURST = 303					;	/*!<	弾ヒット・バースト弾*/
		public static int		SE_BULLET_HIT_SLASH = 304					;	/*!<	弾ヒット・スラッシュ*/
		public static int		SE_BULLET_HIT_LASER = 305					;	/*!<	弾ヒット・ビーム弾（ビーム）*/
		public static int		SE_BULLET_HIT_BOMB = 306					;	/*!<	弾ヒット・ボム弾（爆発弾）*/
		public static int		SE_PIN_ZAKO_ATTACK = 312					;	/*!<	ピンボール・ザコ打撃*/
		public static int		SE_PIN_BOSS_ATTACK = 313					;	/*!<	ピンボール・ボス打撃*/
		public static int		SE_PIN_ZAKO_BUILDUP = 314					;	/*!<	ピンボール・ザコチャージ*/
		public static int		SE_PIN_ZAKO_SHOT = 315					;	/*!<	ピンボール・ザコチャージ解放*/
		public static int		SE_MEMBER_RECOVERY = 331					;	/*!<	盤面回復エフェクト*/
		public static int		SE_ENEMY_DROP_ITEM = 341					;	/*!<	アイテムドロップ*/
		public static int		SE_ENEMY_DROP_ITEM_AFTER = 342					;	/*!<	アイテム取得*/
		public static int		SE_ENEMY_DROP_COIN = 351					;	/*!<	コインドロップ*/
		public static int		SE_ENEMY_DROP_COIN_AFTER = 352					;	/*!<	コイン取得*/
		public static int		SE_BOSS_SKILL_DISTURB_RELOAD = 361					;	/*!<	ボス専用スキル_攻撃力、リロードタイム、レアリティ5の威力、封印（リロードタイム、レアリティ5の威力）封印　ボス攻撃MAX*/
		public static int		SE_BOSS_SKILL_DISTURB_SKILL = 362					;	/*!<	ボス専用スキル_スキル封印*/
		public static int		SE_BOSS_SKILL_DAMAGE = 363					;	/*!<	ボス専用スキル_攻撃力アップ*/
		public static int		SE_BOSS_SKILL_RECOVERY = 364					;	/*!<	ボス専用スキル_回復*/
		public static int		SE_SKILL_USABLE = 371					;	/*!<	スキル使用可能時*/
		public static int		SE_SKILL_NORMAL_DAMAGE = 381					;	/*!<	スキル発動・固定値ダメージ*/
		public static int		SE_SKILL_PERCENT_DAMAGE = 382					;	/*!<	スキル発動・和％ダメージ*/
		public static int		SE_SKILL_RECOVERY = 383					;	/*!<	スキル発動・回復*/
		public static int		SE_SKILL_RELOAD = 384					;	/*!<	スキル発動・リロードタイム低下*/
		public static int		SE_BATTLE_RESULT_WINDOW = 391					;	/*!<	戦闘リザルト_窓登場*/
		public static int		SE_BATTLE_RESULT_MONEY = 392					;	/*!<	戦闘リザルト_お金増える*/
		public static int		SE_BATTLE_RESULT_MONEY_STOP = 393					;	/*!<	戦闘リザルト_お金増え終わり*/
		public static int		SE_BATTLE_RESULT_ITEM_OPEN = 394					;	/*!<	戦闘リザルト_入手アイテム開け*/
		public static int		SE_BATTLE_RESULT_CROWN = 396					;	/*!<	戦闘リザルト_勲章ランプ*/
		public static int		SE_STORY_CHOICE_CURTAIN_IN = 411					;	/*!<	ストーリー_選択肢カーテン登場*/
		public static int		SE_STORY_CHOICE_CURTAIN_OUT = 412					;	/*!<	ストーリー_選択肢カーテン退場*/
		/// <summary>
		/// Story values are not consecutive: 422, 426, 429 and 430 are absent between
		/// SE_STORY_START and SE_STORY_RESULT_01.
		/// </summary>
		public static int		SE_STORY_START = 421					;	/*!<	ストーリー_開始*/
		public static int		SE_STORY_COUNTDOWN = 423					;	/*!<	ストーリー_カウントダウン*/
		public static int		SE_STORY_COUNTDOWN_STOP = 424					;	/*!<	ストーリー_カウントダウン終わり*/
		public static int		SE_STORY_DECISION = 425					;	/*!<	ストーリー_選択肢決定*/
		public static int		SE_STORY_FEELING_GOOD = 427					;	/*!<	ストーリー_好評*/
		public static int		SE_STORY_FEELING_BAD = 428					;	/*!<	ストーリー_不評*/
		public static int		SE_STORY_RESULT_01 = 431					;	/*!<	ストーリーリザルト_リザルトを盛り上げる1回目*/
		public static int		SE_STORY_RESULT_02 = 432					;	/*!<	ストーリーリザルト_リザルトを盛り上げる2回目*/
		public static int		SE_STORY_RESULT_WINDOW = 433					;	/*!<	ストーリーリザルト_窓登場*/
		public static int		SE_STORY_RESULT_ITEM_OPEN = 434					;	/*!<	ストーリーリザルト_入手アイテム開け*/
		/// <summary>
		/// VC_OPTION sits in this class at 442, right after SE_OPTION at 441; Voice has no field
		/// with this name.
		/// </summary>
		public static int		SE_OPTION = 441					;	/*!<	オプション_ボタン選択*/
		public static int		VC_OPTION = 442					;	/*!<	オプション_ボタン選択*/
		public static int		SE_EVO_MATERIAL_IN = 461					;	/*!<	進化・素材移動1*/
		public static int		SE_EVO_MATERIAL_USE = 462					;	/*!<	進化・素材移動2*/
		public static int		SE_EVO_PROGRESS = 463					;	/*!<	進化・進化割合プログレス*/
		/// <summary>
		/// SE_GATYA_SHUTTER_NORMAL, _RED and _RAINBOW (471 to 473) follow the same order as
		/// SE_GATYA_LOCKER_NORMAL, _RED and _RAINBOW (256 to 258), so each matching pair differs by
		/// exactly 215.
		/// </summary>
		public static int		SE_GATYA_SHUTTER_NORMAL = 471					;	/*!<	ガチャ_ローラーシャッター開く_通常演出*/
		public static int		SE_GATYA_SHUTTER_RED = 472					;	/*!<	ガチャ_ローラーシャッター開く_赤演出*/
		public static int		SE_GATYA_SHUTTER_RAINBOW = 473					;	/*!<	ガチャ_ローラーシャッター開く_虹演出*/
		public static int		SE_GATYA_NEWCARD_RARITY = 474					;	/*!<	ガチャ_NEWカード登場——レアリティ*/
		/// <summary>
		/// SE_GATYA_NEWCARD_SKIP (475) shares its description with SE_GATYA_SKIP (259), but the two
		/// are different values, so using one in place of the other yields a different number.
		/// </summary>
		public static int		SE_GATYA_NEWCARD_SKIP = 475					;	/*!<	ガチャ_演出スキップ*/
		/// <summary>
		/// VC_HOME_TO_BATTLE, VC_HOME_TO_EP and VC_HOME_TO_MISSION also exist in Voice with the
		/// values 7, 8 and 9. Here they are 502, 503 and 504, the highest values in the class apart
		/// from 1001 and 1002.
		/// </summary>
		public static int		VC_HOME_TO_BATTLE	=	502					;
		public static int		VC_HOME_TO_EP	=	503					;
		public static int		VC_HOME_TO_MISSION	=	504					;
	}

	/// <summary>
	/// Unlike BGM_SE_VC, Voice runs from 1 to 43 with no gaps and in declaration order, so each
	/// value from 1 to 43 names exactly one field here. These numbers overlap BGM_SE_VC's range:
	/// Voice.VC_HOME_TO_BATTLE and BGM_SE_VC.BGM_BATTLE_001 are both 7, so a bare int does not show
	/// which class it came from, and the class must be tracked alongside it.
	/// </summary>
	public static class Voice
	{
		public static int VC_TITLE								= 1						;	//!< タイトル
		public static int VC_TITLE_START_MORNING				= 2						;	//!< タイトル	TAP	to	start(朝)
		public static int VC_TITLE_START_EVENING				= 3						;	//!< タイトル	TAP	to	start(夕方)
		public static int VC_TITLE_START_GENERAL1				= 4						;	//!< タイトル	TAP	to	start(通常１)
		public static int VC_TITLE_START_GENERAL2				= 5						;	//!< タイトル	TAP	to	start(通常２)
		public static int VC_TITLE_GET							= 6						;	//!< タイトル	と	TAP	to	start間
		public static int VC_HOME_TO_BATTLE						= 7						;	//!< ホーム→バトルに行く時
		public static int VC_HOME_TO_EP							= 8						;	//!< ホーム→エピに行く時
		public static int VC_HOME_TO_MISSION					= 9						;	//!< ホーム→ミッションに行く時
		public static int VC_BATTLE_START						= 10					;	//!< バトル開始時
		public static int VC_MEMBER_ATTACK						= 11					;	//!< 味方攻撃時(バックショット)
		public static int VC_SKILL								= 12					;	//!< スキル発動時
		public static int VC_MEMBER_DAMAGE						= 13					;	//!< 被ダメ時(ダメージセリフ)
		public static int VC_BATTLE_RETIRE						= 14					;	//!< バトル離脱時
		public static int VC_BATTLE_CLEAR						= 15					;	//!< バトル完全クリア時(勝利時)
		public static int VC_BATTLE_WIN							= 16					;	//!< 見せ場発動時
		public static int VC_BATTLE_LOSE						= 17					;	//!< バトル敗北時
		public static int VC_MISSION_CLEAR						= 18					;	//!< ミッション達成時
		public static int VC_MISSION_DAILY						= 19					;	//!< 日課ミッション攻略を選択した時
		public static int VC_MISSION_FAVO_RISE					= 20					;	//!< ミッション達成による、好感度上昇時
		/// <summary>
		/// The seven VC_EP_CHOICE_ fields are consecutive, 21 to 27, so they span 21 + k for k from
		/// 0 to 6.
		/// </summary>
		public static int VC_EP_CHOICE_COSTUME					= 21					;	//!< エピソード選択
		public static int VC_EP_CHOICE_CHARA					= 22					;	//!< エピソード選択
		public static int VC_EP_CHOICE_INTRODUCT				= 23					;	//!< エピソード選択
		public static int VC_EP_CHOICE_SURPRISE					= 24					;	//!< エピソード選択
		public static int VC_EP_CHOICE_EMBARRAS_1				= 25					;	//!< エピソード選択
		public static int VC_EP_CHOICE_EMBARRAS_2				= 26					;	//!< エピソード選択
		public static int VC_EP_CHOICE_ANGRY					= 27					;	//!< エピソード選択
		public static int VC_EP_LAUGH							= 28					;	//!< エピソード中　笑い
		/// <summary>
		/// The numbered pairs SURPRISE, QUESTION, NOD and DISSATISFY each sit on adjacent values,
		/// with _2 one above _1 (29/30, 31/32, 33/34, 36/37). VC_EP_ANGRY at 35 separates NOD from
		/// DISSATISFY, so the pairs do not follow one uniform stride.
		/// </summary>
		public static int VC_EP_SURPRISE_1						= 29					;	//!< エピソード中　驚き（相手の発言を意味がわからない時）
		public static int VC_EP_SURPRISE_2						= 30					;	//!< エピソード中　驚き（序盤に自分の発言に対して感心してくれた時）
		public static int VC_EP_QUESTION_1						= 31					;	//!< エピソード中　疑問（相手の発言を意味がわからない時）
		public static int VC_EP_QUESTION_2						= 32					;	//!< エピソード中　疑問（序盤に自分の発言に対して感心してくれた時）
		public static int VC_EP_NOD_1							= 33					;	//!< エピソード中　頷き（話が平和な時）
		public static int VC_EP_NOD_2							= 34					;	//!< エピソード中　頷き（他人の発言に対して肯定的な時）
		public static int VC_EP_ANGRY							= 35					;	//!< エピソード中　怒り
		public static int VC_EP_DISSATISFY_1					= 36					;	//!< エピソード中　不満（自分の発言に対して満足してくれない時）
		public static int VC_EP_DISSATISFY_2					= 37					;	//!< エピソード中　不満（発言制限メーターが溜まった時）
		public static int VC_EP_TTS								= 38					;	//!< エピソード中　TTS発生時
		public static int VC_EP_RESULT_END						= 39					;	//!< エピソード結果画面遷移時(やめる)
		public static int VC_EP_PERFECT							= 40					;	//!< エピソード結果遷移中　好感度左から２番目以降の時
		public static int VC_EP_FAILURE							= 41					;	//!< エピソード結果遷移中　好感度一番左の時
		/// <summary>
		/// VC_SYNTHE_LEVELUP (42) and VC_CARD_CHANGE_ARM (43) have SE_ namesakes in BGM_SE_VC at
		/// 274 and 263, so the prefix and class decide which value is meant.
		/// </summary>
		public static int VC_SYNTHE_LEVELUP						= 42					;	//!< 合成でのレベルアップ時
		public static int VC_CARD_CHANGE_ARM					= 43					;	//!< 武装変更時
	}
	#endregion
}

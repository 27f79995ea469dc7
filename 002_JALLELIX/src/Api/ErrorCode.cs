namespace JALLELIX.Api
{
	/// <summary>
	/// エラーコード.
	/// </summary>
	#if DEVELOP_BUILD || ADHOC_BUILD || DEBUG
		public
	#else
		internal
	#endif
    static class ErrorCode
    {
		public const int PHP_E_ERROR                    = 1;
        public const int PHP_E_NOTICE                   = 8; // phpのE_NOTICEエラー.
        public const int MAINTENANCE_ERROR              = 10;//	メンテナンスエラー
        public const int BAN_USER_ERROR                 = 20;//	BAN済みユーザーエラー

        // User系エラー.
        public const int USER                           = 100;// ユーザー関連エラー
        public const int USER_CREATE                    = 101;// ユーザー作成エラー
        public const int USER_DATA                      = 102;// ユーザーデータ不正
        public const int USER_NOT_FOUND                 = 103;// ユーザー見つからない
        public const int USER_NAME_NG_WORD              = 104;// ユーザー名禁止ワードエラー
        public const int USER_FAILED_PASSWORD           = 105;// パスワード不正修正
        public const int USER_POINT_NOT_FOUND           = 106;// ユーザポイント見つからない
        public const int USER_CONNECTION                = 107;// ユーザ連携IDが異常
        public const int USER_ITEM_SHORTAGE             = 109;// アイテム不足
        public const int USER_STAMINA_FULL              = 110;// スタミナ回復の必要なし
        public const int USER_COLOR_EXIST               = 111;// ユーザーのカラーが存在した
		public const int USER_STAMINA_SHORTAGE			= 112;// スタミナが足りない
        public const int MOVING_CODE_ERROR              = 113;// 引越しコードが間違っている
        public const int USER_INIT_ERROR                = 114;// ユーザー通信切断時のBattle::INITで初期化した時のエラー
        public const int USER_MEMBER_DUPLICATE          = 115;	// ユーザー所持キャラクターの重複
		public const int USER_MEMBER_NOT_FOUND			= 116;	// ユーザー所持キャラクター見つからない
		public const int USER_DECK_MEMBER_NOT_FOUND		= 117;	// ユーザー デッキキャラクター見つからない
		public const int USER_COSTUME_NOT_WEAR			= 118;	// ユーザ カード所持しているのに、装備していない

		// カード系エラー.
		public const int CARD                           = 200;// カード系エラー
        public const int CARD_NOT_FOUND                 = 201;// カードが見つからない
        public const int CARD_MATERIAL                  = 202;// カード合成素材エラー
        public const int CARD_MIX_UNDESIRABLE           = 203;// カード合成置換NG
        public const int CARD_SELL_UNDESIRABLE          = 204;// カード売却NGカード
        public const int CARD_LOCK                      = 205;// カードロック状態エラー
        public const int CARD_DECK_SET                  = 206;// デッキ記録していないエラー
        public const int CARD_FRAUD_PARAM               = 207;// カード不正値
        public const int CARD_NOT_EQUIPMENT             = 208;// カード装備外

		public const int DECK_CARD_OVERLAP              = 230;// デッキ重複エラー
        public const int DECK_NOT_FOUND                 = 231;// デッキ見つからない

        // ガチャ系エラー.
        public const int GACHA                          = 300;// ガチャ系エラー
        public const int GACHA_EXECUTE                  = 301;// ガチャ排出エラー
        public const int GACHA_ITEM                     = 302;// ガチャ券エラー

		// ショップ系エラー.
		public const int SHOP                           = 400;// ショップ系エラー
        public const int SHOP_RECEIPT_DUPLICATE         = 401;// レシート重複エラー
		public const int SHOP_PAYMENT                   = 402;// 支払い額不正値
		public const int CURRENCY_LIMIT_OVER			= 403;// 通貨ストック上限エラー

        // 所持通貨関連
		public const int POINT_NOT_FOUND                = 501;// 通貨が見つからない
		public const int POINT_SHORTAGE                 = 502;// 通貨が不足

        // プレゼント関連.
        public const int PRESENT						= 600;// プレゼント
        public const int PRESENT_NOT_FOUND              = 601;// 未所持アイテム
        public const int PRESENT_ACCEPT                 = 602;// 不正受取り.

        // フレンド関連.
        public const int FRIEND_ERROR                   = 700;// フレンド関連エラー
        public const int FRIEND_NOT_FOUND               = 701;// フレンド見つからない
        public const int MY_FRIEND_LIMIT_OVER           = 702;// 自身フレンド上限
        public const int FRIEND_LIMIT_OVER              = 703;// 相手フレンド上限
        public const int LOCKED_FRIEND                  = 704;// フレンドお気に入り
        public const int ALREADY_FRIEND_REQUESTED       = 705;// 既にフレンド申請済み

        // ミッション関連.
        public const int MISSION_NON_CLEAR              = 801;// ミッション未クリアー.

        // カード所持数上限
        public const int CARD_NUM_LIMIT_OVER            = 900;// 所持しているカードの数が上限以上

        // アイテムストック上限
        public const int EXTEND_MAX_CARD_NUM_OVER       = 901; // カード所持数の上限拡張数が上限以上
        public const int EXTEND_MAX_ITEM_OVER           = 902; // アイテム所持数の上限拡張数が上限以上
		public const int DECK_COST_LIMIT_OVER           = 903; // デッキの合計コストが上限を超過.
		public const int RANKING_INVALID_DATA           = 904; // ランキングデータ不正

		// バトル＆不正送信関連
		public const int BATTLE_FRAUD_STATUS			= 1001;	// バトルデータにおかしい数値が流れている
		public const int STAGE_FRAUD_STATUS				= 1002;	// staticデータとおかしい数値が流れている
        public const int FRAUD_STAGE_ID					= 1003;    // 未開放のステージIDを送ってきた
        public const int FRAUD_USE_FRIEND               = 1004;	// デッキに不正なFriendを設定された.
		public const int FRAUD_TUTORIAL_QUEST			= 1005;	// チュートリアルステージを周回している
        public const int INVALID_STAGE_ID               = 1006;	// 存在しないステージID
		public const int INVALID_CLEAR_HASH				= 1007; // static.checkHashの値の不整合.

		// ログインボーナス関連
		public const int RECEIVED_LOGIN_BONUS = 1101;    // 既受取ログインボーナス情報.

        // シリアルコード関連
        public const int USED_SERIAL_CODE               = 1201;	// 使用済みシリアルコード.
        public const int GIVEN_SERIAL_USER              = 1202;	// 配布したユーザ以外が使用.
        public const int INVALID_SERIAL_CODE            = 1203;	// シリアルコードに不正な値.

        // エピソード関連
        public const int NOT_OPEN_EPISODE               = 1301; // 未開放のエピソード
		public const int FRAUD_EPISODE_ID				= 1302;		// エピソードidの不正値
        public const int EPISODE_DATA_FRAUD_STATUS      = 1303;//エピソードデータに不正な値がきている。
		// 進化
		public const int EVOLUTION_NOT_FOUND			= 1401;
		public const int EVOLUTION_MAX_LV_SHORTAGE		= 1402;
		public const int EVOLUTION_MATERIAL_SHORTAGE	= 1403;

		// システムエラー系.
		public const int MASTER_DATA_EMPTY              = 2000; // マスターデータが空の場合のエラーコード (データ改竄検知できる可能性)
		public const int NOT_FOUND_USER_LOG				= 2001;	// ユーザーログが見つからない

        public const int HEADER_FAILED                  = 2100; //	ヘッダーエラー
        public const int HEADER_FAILED_UUID             = 2101; // HTTPヘッダーに不正UUID
        public const int HEADER_FAILED_OS               = 2102; // HTTPヘッダーに不正OS
        public const int HEADER_FAILED_SESSION          = 2103; // HTTPヘッダーの不正session_id
        public const int HEADER_FAILED_VERSION          = 2104; // HTTPヘッダーの不正アプリバージョン
        public const int URL_FAILED                     = 2105; // 不正URL送信.
        public const int BODY_FAILED                    = 2106; // 不正Body送信.

        // バージョンアップ関連
		public const int VERSION_UP						= 2200; // アップデートが必要.
		public const int EXIST_RESOURCE_LATEST_REVISION	= 2201; // リソースは最新バージョン
		public const int EXIST_MASTER_LATEST_REVISION	= 2202; // マスターは最新バージョン

		// 処理の不備
		public const int DB_UPDATE						= 5000; // DBUpdateで不正な値がセットされた時のエラー

		public const int FAILED_METHOD					= 9000; // 不正メソッドアクセス

		// 以下は共通
		public const int ERROR = 9999; // 内部エラー
	}
}

/*
 * Keeps the game's text tables in memory as one integer-keyed dictionary per Category, where the
 * integer keys are the constants of the nested classes and the enums built from them.
 * LoadFromResources creates every dictionary empty and fills the Default and Error ones from text
 * assets under Resources. The LoadFromAssetBundle coroutine then replaces each dictionary whose
 * category name matches an asset in the "glossary" bundle. Both loaders hand the raw text to
 * LoadDictionary, which reads one "key,text" row per line. GetString and GetStringFormat only
 * read, so LoadFromResources has to run before any lookup and before the coroutine, which writes
 * into the existing array but does not create it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static holder whose only state is one static field, so every caller shares the same loaded text.
/// </summary>
public static class JallelixStringList
{
    /// <summary>
    /// Each member below Num is the index of its dictionary in the array. Its name is also how both
    /// loaders find its text: "Default" as a Resources path segment, "default" as an asset name in
    /// the bundle.
    /// </summary>
    public enum Category
    {
        /// <summary>
        /// Common is index 0; LoadFromResources leaves it empty, so its text comes only from the
        /// bundle.
        /// </summary>
        Common = 0,
        Popup,
        Error,
        Info,
        Default,
        
        /// <summary>
        /// Num is the count of categories, 5 here, and sizes the dictionary array. It has no
        /// dictionary of its own, and a new category has to go above it to be sized and loaded.
        /// </summary>
        Num,
    }
    
    /// <summary>
    /// Keys of the Common category. As in every table below, numbering starts at 1, and each key
    /// must match the first column of a row in that category's text or GetString throws.
    /// </summary>
    public static class Common
    {
        public const int FRIEND_DIALOG_TITLE_CONFIRM = 1;
        public const int FRIEND_LIST_NONE = 2;
        public const int FRIEND_CONFIRM_NONE = 3;
        public const int GACHA_POSSESSION_JALLELIX_TITLE = 4;
        public const int GACHA_POSSESSION_FRIEND_TITLE = 5;
        public const int GACHA_POSSESSION_JALLELIX_UNIT = 6;
        public const int GACHA_POSSESSION_FRIEND_UNIT = 7;
        public const int PURCHASE_DIALOG_TITLE_UNCOMPLETED = 8;
        public const int PURCHASE_DIALOG_UNCOMPLETED = 9;
    }
    
    /// <summary>
    /// Keys of the Default category. LoadFromResources loads this table and the Error table from
    /// Resources, so their rows are present before the bundle is read.
    /// </summary>
    public static class Default
    {
        public const int INPUT_USER_NAME_DIALOG_CAPTION = 1;
        public const int UPDATE_USER_NAME_DIALOG_CAPTION = 2;
        public const int USER_NAME_DIALOG_MESSAGE = 3;
        public const int USER_NAME_DIALOG_ERROR_MESSAGE = 4;
        public const int USER_NAME_DIALOG_CONFIRMATION = 5;
        public const int SYNC_MASTER_TABLE = 6;
        public const int TAKEOVER_INPUT_CAPTION = 7;
        public const int TAKEOVER_INPUT_CAPTION_ERROR = 8;
        public const int TAKEOVER_INPUT_CONTENT_00 = 9;
        public const int TAKEOVER_INPUT_CONTENT_01 = 10;
        public const int TAKEOVER_INPUT_CONTENT_ERROR = 11;
        public const int CONFIRM_DELETE_USER_CAPTION = 12;
        public const int CONFIRM_DELETE_USER_CONTENT = 13;
        public const int FINAL_CONFIRM_DELETE_USER_CAPTION = 14;
        public const int FINAL_CONFIRM_DELETE_USER_CONTENT = 15;
        public const int NOTICE_DELETE_USER_CAPTION = 16;
        public const int NOTICE_DELETE_USER_CONTENT = 17;
        public const int PLATFORM_STORE_URL = 18;
        public const int TAKEOVER_COMPLETION_CONTENT = 19;
        /// <summary>
        /// DefaultTable.CULTURE_INFO carries this same value, 20.
        /// </summary>
        public const int CULTURE_CODE = 20;
        public const int WEBVIEW_EBICHIKE_GACHA_CAPTION = 21;
        public const int WEBVIEW_FRIEND_GACHA_CAPTION = 22;
        public const int WEBVIEW_NOTICE_CAPTION = 23;
        public const int WEBVIEW_SETTLEMENT_CAPTION = 24;
        public const int WEBVIEW_ACCEPTABLE_CAPTION = 25;
        public const int WEBVIEW_PRIVACY_POLICY_CAPTION = 26;
        public const int WEBVIEW_QA_CAPTION = 27;
        public const int WEBVIEW_CREDIT_CAPTION = 28;
        public const int RETRY_DIALOG_YES_BUTTON = 29;
        public const int RETRY_DIALOG_NO_BUTTON = 30;
        public const int WEBVIEW_COMMERCIAL_TRANSACTION_CAPTION = 31;
        public const int LOADING_CAPTION = 32;
        public const int LOADING_ATTENTION = 33;
        public const int DOWNLOAD_CAPTION = 34;
        public const int DOWNLOAD_ATTENTION = 35;
    }
    
    /// <summary>
    /// Keys of the Error category. A name shared with Popup, such as STAMINA_SHORTAGE_CAPTION (33
    /// here, 66 in Popup), is a different key there, so each constant only works with its own
    /// Category.
    /// </summary>
    public static class Error
    {
        public const int COMMUNICATION_ERROR_CAPTION = 1;
        public const int EVENT_GACHA_TIMEOVER_CONTENT = 2;
        public const int NOT_FOUND_USER_CONTENT = 3;
        public const int COMMUNICATION_RETRY_CONTENT = 4;
        public const int COMMUNICATION_FAILURE_CONTENT = 5;
        public const int PURCHASE_FAILURE_CONTENT = 6;
        public const int VIOLATION_USER_CONTENT = 7;
        public const int NOT_FOUND_CARD_CONTENT = 8;
        public const int MAINTENANCE_DIALOG_CAPTION = 9;
        public const int MAINTENANCE_DIALOG_CONTENT = 10;
        public const int VERSION_UPGRADE_CAPTION = 11;
        public const int VERSION_UPDATE_RINK_CONTENT = 12;
        public const int VERSION_UPDATE_TITLE_CONTENT = 13;
        public const int NAME_REGISTRATION_CAPTION = 14;
        public const int NAME_NG_ERROR_CONTENT = 15;
        public const int TAKEOVER_ERROR_CAPTION = 16;
        public const int TAKEOVER_ERROR_CONTENT = 17;
        public const int EBICHIKE_PURCHASE_ERROR_CAPTION = 18;
        public const int EBICHIKE_PURCHASE_ERROR_CONTENT = 19;
        public const int FRIEND_SEARCH_ERROR_CAPTION = 20;
        public const int FRIEND_SEARCH_ERROR_CONTENT = 21;
        public const int UNKNOWN_ERROR_CAPTION = 22;
        public const int UNKNOWN_ERROR_CONTENT = 23;
        public const int PRESENT_ERROR_CAPTION = 24;
        public const int PRESENT_ERROR_CONTENT = 25;
        public const int PRESENT_ABSENT_ERROR_CAPTION = 26;
        public const int PRESENT_ABSENT_ERROR_CONTENT = 27;
        public const int LOGINBONUS_ERROR_CAPTION = 28;
        public const int LOGINBONUS_ERROR_CONTENT = 29;
        public const int NO_CAVEAT_CONTENT = 30;
        public const int COSTUME_ERROR_CAPTION = 31;
        public const int COSTUME_ERROR_CONTENT = 32;
        public const int STAMINA_SHORTAGE_CAPTION = 33;
        public const int EPISODE_STAMINA_SHORTAGE_CONTENT = 34;
        public const int FRIEND_LIMIT_CAPTION = 35;
        public const int FRIEND_LIMIT_CONTENT = 36;
        public const int ARMAMENT_FRAME_LIMIT_CAPTION = 37;
        public const int ARMAMENT_FRAME_LIMIT_CONTENT = 38;
        public const int STAMINA_RECOVERY_LIMIT_CAPTION = 39;
        public const int STAMINA_RECOVERY_LIMIT_CONTENT = 40;
        public const int EBICHIKE_SHORTAGE_CAPTION = 41;
        public const int EBICHIKE_SHORTAGE_CONTENT = 42;
        public const int ARMAMENT_FRAME_OVER_CAPTION = 43;
        public const int ARMAMENT_FRAME_OVER_CONTENT = 44;
        public const int EMERGENCY_MAINTENANCE_DIALOG_CONTENT = 45;
        public const int HELPER_APPLICATION_ERROR_CAPTION = 46;
        public const int HELPER_APPLICATION_ERROR_CONTENT = 47;
        public const int STRAGE_WRITE_ERROR_CAPTION = 48;
        public const int STRAGE_WRITE_ERROR_CONTENT = 49;
        public const int FRIEND_RELATED_ERROR_CAPTION = 50;
        public const int FRIEND_RELATED_ERROR_CONTENT = 51;
        public const int COMMUNICATION_RETRY_QUERY_CONTENT = 52;
        public const int NEW_RESOURCE_CONTENT = 53;
        public const int EPISODE_HUSH_ERROR_CONTENT = 54;
        public const int EPISODE_ID_ERROR_CONTENT = 55;
        public const int EPISODE_STATUS_ERROR_CONTENT = 56;
        public const int TITLE_NOT_FOUND_USER_CONTENT = 57;
        public const int TITLE_COMMUNICATION_FAILURE_CONTENT = 58;
        public const int TITLE_UNKNOWN_ERROR_CONTENT = 59;
        public const int QUEST_NOTHING_ERROR_CONTENT = 60;
        public const int CURRENCY_LIMIT_OVER_CAPTION = 61;
        public const int CURRENCY_LIMIT_OVER_CONTENT = 62;
    }
    
    /// <summary>
    /// Keys of the Info category, which LoadFromResources leaves empty, so it is filled only from
    /// the bundle.
    /// </summary>
    public static class Info
    {
        public const int BUILDER_BASE_SELECT_TITLE = 1;
        public const int SORTIE_TEAM_TITLE = 2;
        public const int ACTIVITY_RESULTS_TITLE = 3;
        public const int ORGANIZATION_TOP_TITLE = 4;
        public const int TEAM_ORGANIZATION_TITLE = 5;
        public const int ARMAMENT_CHANGE_TITLE = 6;
        public const int ARMAMENT_DETAIL_TITLE = 7;
        public const int SYNTHESIS_CONFIRMATION_TITLE = 8;
        public const int BUILDER_MATERIAL_SELECT_TITLE = 9;
        public const int SYNTHESIS_RESULT_TITLE = 10;
        public const int EVOLUTION_BASE_TITLE = 11;
        public const int EVOLUTION_CONFIRMATION_TITLE = 12;
        public const int EVOLUTION_MATERIAL_SELECT_TITLE = 13;
        public const int ORGANIZATION_SALE_TITLE = 14;
        public const int FRIEND_TOP_TITLE = 15;
        public const int FRIEND_SEARCH_TITLE = 16;
        public const int FRIEND_LIST_TITLE = 17;
        public const int FRIEND_APPLICATION_TITLE = 18;
        public const int OTHER_TOP_TITLE = 19;
        public const int PROFILE_TITLE = 20;
        public const int HELP_TITLE = 21;
        public const int FAQ_TITLE = 22;
        public const int PURCHASE_HISTORY_TITLE = 23;
        public const int PICTURE_BOOK_TITLE = 24;
        public const int PRESENTBOX_TITLE = 25;
        public const int BUILDER_START_TITLE = 26;
        public const int ARMAMENT_PARTICULARS_TITLE = 27;
        public const int HELPER_SELECT_TITLE = 28;
        public const int SORTIE_CONFIRMATION_TITLE = 29;
        public const int SHOP_TITLE = 30;
    }
    
    /// <summary>
    /// Keys of the Popup category, filled only from the bundle; with 202 keys it is the largest
    /// table here.
    /// </summary>
    public static class Popup
    {
        public const int TERMS_SERVICE_CAPTION = 1;
        public const int TERMS_SERVICE_CONTENT = 2;
        public const int NAME_REGISTRATION_CAPTION = 3;
        public const int NAME_INPUT_CONTENT = 4;
        public const int NAME_CONFIRMATION_CONTENT = 5;
        public const int NAME_COMPLETION_CONTENT = 6;
        public const int TAKEOVER_INPUT_CAPTION = 7;
        public const int TAKEOVER_INPUT_CONTENT = 8;
        public const int TAKEOVER_COMPLETION_CONTENT = 9;
        public const int USER_CLEAR_CAPTION = 10;
        public const int USER_OVERWRITE_CONTENT = 11;
        public const int FINAL_CONFIRMATION_CAPTION = 12;
        public const int DELETE_DATA_CONTENT = 13;
        public const int DELETEING_DATA_CAPTION = 14;
        public const int DELETING_DATA_CONTENT = 15;
        public const int CLEAR_COMPLETION_CAPTION = 16;
        public const int BACK_TITLE_CONTENT = 17;
        public const int ABOUT_CHOICES_CAPTION = 18;
        public const int ABOUT_CHOICES_CONTENT = 19;
        public const int ABOUT_TTS_CAPTION = 20;
        public const int ABOUT_TTS_CONTENT = 21;
        public const int ABOUT_BULLET_CAPTION = 22;
        public const int ABOUT_BULLET_CONTENT = 23;
        public const int ABOUT_ATTACK_CAPTION = 24;
        public const int ABOUT_ATTACK_CONTENT = 25;
        public const int ABOUT_CAMERA_CAPTION = 26;
        public const int ABOUT_CAMERA_CONTENT = 27;
        public const int ABOUT_ATTRIBUTE_CAPTION = 28;
        public const int ABOUT_ATTRIBUTE_CONTENT = 29;
        public const int ABOUT_SPECIAL_CAPTION = 30;
        public const int ABOUT_SPECIAL_CONTENT = 31;
        public const int ABOUT_BOSS_CAPTION = 32;
        public const int ABOUT_BOSS_CONTENT = 33;
        public const int ABOUT_SKILL_CAPTION = 34;
        public const int ABOUT_SKILL_CONTENT = 35;
        public const int LOST_GAME_CAPTION = 36;
        public const int LOST_GAME_CONTENT = 37;
        public const int ABOUT_FUNCTION_CAPTION = 38;
        public const int ABOUT_FUNCTION_CONTENT = 39;
        public const int ABOUT_PLEASE_CAPTION = 40;
        public const int ABOUT_PLEASE_CONTENT = 41;
        public const int ABOUT_ORGANIZATION_CAPTION = 42;
        public const int ABOUT_ORGANIZATION_CONTENT = 43;
        public const int ABOUT_STRENGTHENING_CAPTION = 44;
        public const int ABOUT_STRENGTHENING_CONTENT = 45;
        public const int ABOUT_EVOLUTION_CAPTION = 46;
        public const int ABOUT_EVOLUTION_CONTENT = 47;
        public const int ABOUT_GACHA_CAPTION = 48;
        public const int ABOUT_GACHA_CONTENT = 49;
        public const int ATTENDANCE_BONUS_CAPTION = 50;
        public const int ATTENDANCE_BONUS_CONTENT = 51;
        public const int SPECIAL_ATTENDANCE_CAPTION = 52;
        public const int SPECIAL_ATTENDANCE_CONTENT = 53;
        public const int NEW_ARMAMENT_CAPTION = 54;
        public const int NEW_ARMAMENT_CONTENT = 55;
        public const int PRESENT_RECEIPT_CAPTION = 56;
        public const int PRESENT_RECEIPT_CONTENT = 57;
        public const int SOMEPRESENT_RECEIPT_CAPTION = 58;
        public const int SOMEPRESENT_RECEIPT_CONTENT = 59;
        public const int RECEIPT_DEADLINE_CAPTION = 60;
        public const int RECEIPT_DEADLINE_CONTENT = 61;
        public const int COSTUME_RELEASE_CONDITIONS_CAPTION = 62;
        public const int COSTUME_RELEASE_CONDITIONS_CONTENT = 63;
        public const int STAMINA_CONSUMPTION_CONFIRMATION_CAPTION = 64;
        public const int STAMINA_CONSUMPTION_CONFIRMATION_CONTENT = 65;
        public const int STAMINA_SHORTAGE_CAPTION = 66;
        public const int EPISODE_STAMINA_SHORTAGE_CONTENT = 67;
        public const int EPISODE_RETIRE_CAPTION = 68;
        public const int EPISODE_RETIRE_CONTENT = 69;
        public const int EPISODE_RELEASE_CAPTION = 70;
        public const int EPISODE_RELEASE_CONTENT = 71;
        public const int ARMAMENT_FRAME_OVER_CAPTION = 72;
        public const int ARMAMENT_FRAME_OVER_CONTENT = 73;
        public const int PLEASE_MISSION_ACHIEVEMENT_CAPTION = 74;
        public const int REMUNERATION_RECEIPT_CONTENT = 75;
        public const int RANK_FAVORABILITY_LEVEL_UP_CAPTION = 76;
        public const int FAVORABILITY_LEVEL_UP_CONTENT = 77;
        public const int RANK_PLAYER_LEVEL_UP_CAPTION = 78;
        public const int RANK_PLAYER_LEVEL_UP_CONTENT = 79;
        public const int RANK_PLAYER_LEVEL_UP_BONUS_CONTENT = 80;
        public const int REINFORCED_SYNTHETIC_CAPTION = 81;
        public const int RANK_LEVEL_UP_BONUS_CONTENT = 82;
        public const int REINFORCED_HIGH_RARITY_CAVEAT_CONTENT = 83;
        public const int LEVEL_LIMIT_CAVEAT_CONTENT = 84;
        public const int REINFORCED_SYNTHETIC_CONFIRMATION_CONTENT = 85;
        public const int REINFORCED_COSTS_SHORTAGE_CONTENT = 86;
        public const int EVOLUTION_CONFIRMATION_CAPTION = 87;
        public const int EVOLUTION_CONFIRMATION_CONTENT = 88;
        public const int EVOLUTION_COSTS_SHORTAGE_CONTENT = 89;
        public const int EVOLUTION_ITEM_SHORTAGE_CONTENT = 90;
        public const int ARMAMENT_SALE_CAPTION = 91;
        public const int ARMAMENT_SALE_CONFIRMATION_CONTENT = 92;
        public const int SALE_HIGH_RARITY_CAVEAT_CONTENT = 93;
        public const int EBICHIKE_SINGLE_GACHA_CAPTION = 94;
        public const int EBICHIKE_5SHEETS_CONSUMPTION_CONFIRMATION_CONTENT = 95;
        public const int EBICHIKE_SUCCESSION_GACHA_CAPTION = 96;
        public const int EBICHIKE_50SHEETS_CONSUMPTION_CONFIRMATION_CONTENT = 97;
        public const int EBICHIKE_5SHEETS_SHORTAGE_CONTENT = 98;
        public const int EBICHIKE_50SHEETS_SHORTAGE_CONTENT = 99;
        public const int EVENT_SINGLE_GACHA_CAPTION = 100;
        public const int EVENT_SINGLE_GACHA_CONSUMPTION_CONFIRMATION_CONTENT = 101;
        public const int EVENT_SUCCESSION_GACHA_CAPTION = 102;
        public const int EVENT_SUCCESSION_GACHA_CONSUMPTION_CONFIRMATION_CONTENT = 103;
        public const int FRIEND_SINGLE_GACHA_CAPTION = 104;
        public const int FRIEND_SINGLE_GACHA_CONSUMPTION_CONFIRMATION_CONTENT = 105;
        public const int FRIEND_SUCCESSION_GACHA_CAPTION = 106;
        public const int RETIRE_SUCCESSION_GACHA_CONSUMPTION_CONFIRMATION_CONTENT = 107;
        public const int ARMAMENT_FRAME_UP_CAPTION = 108;
        public const int ARMAMENT_FRAME_UP_CONSUMPTION_CONFIRMATION_CONTENT = 109;
        public const int ARMAMENT_FRAME_UP_COMPLETION_CAPTION = 110;
        public const int ARMAMENT_FRAME_UP_COMPLETION_CONTENT = 111;
        public const int ARMAMENT_FRAME_LIMIT_CAPTION = 112;
        public const int ARMAMENT_FRAME_LIMIT_CONTENT = 113;
        public const int STAMINA_RECOVERY_CAPTION = 114;
        public const int STAMINA_RECOVERY_CONSUMPTION_CONFIRMATION_CONTENT = 115;
        public const int STAMINA_RECOVERY_COMPLETION_CAPTION = 116;
        public const int STAMINA_RECOVERY_COMPLETION_CONTENT = 117;
        public const int EBICHIKE_SHORTAGE_CAPTION = 118;
        public const int EBICHIKE_SHORTAGE_CONTENT = 119;
        public const int STAMINA_RECOVERY_LIMIT_CAPTION = 120;
        public const int STAMINA_RECOVERY_LIMIT_CONTENT = 121;
        public const int PURCHASE_LIMIT_OVER_CAPTION = 122;
        public const int PURCHASE_LIMIT_OVER_CONTENT = 123;
        public const int EBICHIKE_POSSESSION_OVER_CAPTION = 124;
        public const int EBICHIKE_POSSESSION_OVER_CONTENT = 125;
        public const int BATTLE_RETIRE_DIALOG_CONTENT = 126;
        public const int SCENARIO_SKIP_CONFIRMATION_CAPTION = 127;
        public const int SCENARIO_SKIP_CONFIRMATION_CONTENT = 128;
        public const int TURN_END_CAPTION = 129;
        public const int TURN_END_CONTENT = 130;
        public const int SKILL_NAME_CAPTION = 131;
        public const int SKILL_INVOCATION_CONTENT = 132;
        public const int SKILL_CHARGE_TIME_CONTENT = 133;
        public const int FRIEND_APPLICATION_CAPTION = 134;
        public const int FRIEND_APPLICATION_CONTENT = 135;
        public const int FRIEND_LIMIT_CAPTION = 136;
        public const int FRIEND_LIMIT_CONTENT = 137;
        public const int OPPONENT_FRIEND_LIMIT_CONTENT = 138;
        public const int NEW_BOSS_ARMAMENT_CAPTION = 139;
        public const int NEW_BOSS_ARMAMENT_CONTENT = 140;
        public const int FRIEND_SEARCH_CAPTION = 141;
        public const int FRIEND_ID_INPUT_CONTENT = 142;
        public const int FRIEND_PERMIT_CONFIRMATION_CONTENT = 143;
        public const int FRIEND_PERMIT_CONTENT = 144;
        public const int FRIEND_DENIAL_CONTENT = 145;
        public const int FRIEND_APPLICATION_SEND_CONTENT = 146;
        public const int FRIEND_APPLICATION_LIMIT_CAPTION = 147;
        public const int FRIEND_RELEASE_CAPTION = 148;
        public const int FRIEND_RELEASE_CONFIRMATION_CONTENT = 149;
        public const int FRIEND_RELEASE_CONTENT = 150;
        public const int NAME_CHANGE_CAPTION = 151;
        public const int TAKEOVER_PASS_ISSUE_CAPTION = 152;
        public const int TAKEOVER_PASS_ISSUE_CONTENT = 153;
        public const int TAKEOVER_PASS_CONFIRMATION_CAPTION = 154;
        public const int TAKEOVER_PASS_CONFIRMATION_CONTENT = 155;
        public const int PURCHASE_HISTORY_CAPTION = 156;
        public const int PURCHASE_HISTORY_CONTENT = 157;
        public const int EPISODE_RESUME_CAPTION = 158;
        public const int EPISODE_RESUME_CONTENT = 159;
        public const int BATTLE_RESUME_CAPTION = 160;
        public const int BATTLE_RESUME_CONTENT = 161;
        public const int BATTLE_CONTINUE_CAPTION = 162;
        public const int BATTLE_CONTINUE_CONTENT = 163;
        public const int BATTLE_CONTINUE_NO_TICKET_CAPTION = 164;
        public const int BATTLE_CONTINUE_NO_TICKET_CONTENT = 165;
        public const int FRIEND_POINT_SHORTAGE_CAPTION = 166;
        public const int FRIEND_POINT_SHORTAGE_CONTENT = 167;
        public const int FRIEND_APPLICATION_CONFIRM_CONTENT = 168;
        public const int FRIEND_APPLICATION_CONFIRM_CAPTION = 169;
        public const int FRIEND_PROCESSED_POINT_CAPTION = 170;
        public const int FRIEND_PROCESSED_POINT_CONTENT = 171;
        public const int MISSION_END_TIME_CONTENT = 172;
        public const int MISSION_RECEVING_CONTENT = 173;
        public const int MISSION_LAST_DAYS_CONTENT = 174;
        public const int MISSION_LAST_HOURS_CONTENT = 175;
        public const int MISSION_LAST_MINUTES_CONTENT = 176;
        public const int TUTORIAL_START_DIALOG_CAPTION = 177;
        public const int TUTORIAL_START_DIALOG_CONTENT = 178;
        public const int GET_DEEP_LINK_REWARD = 179;
        public const int SUCCESSION_LOGIN_BONUS_ACCEPTANCE_CONTENT = 180;
        public const int CUMULATIVE_LOGIN_BONUS_NOTICE_CONTENT = 181;
        public const int CUMULATIVE_LOGIN_BONUS_ACCEPTANCE_CONTENT = 182;
        public const int SEALED_SKILL_RELEASE_CAPTION = 183;
        public const int SEALED_SKILL_RELEASE_CONTENT = 184;
        public const int SEALED_SKILL_END_CAPTION = 185;
        public const int SEALED_SKILL_END_CONTENT = 186;
        public const int SORTIE_END_CAPTION = 187;
        public const int SORTIE_END_CONTENT = 188;
        public const int SKILL_KEY_CHOICE_CAPTION = 189;
        public const int SKILL_KEY_CHOICE_CONTENT = 190;
        public const int LV_NOT_ENOUGH_CONTENT = 191;
        public const int MATERIAL_NOT_ENOUGH_CONTENT = 192;
        public const int MONEY_NOT_ENOUGH_CONTENT = 193;
        public const int LV_MAX_CONTENT = 194;
        public const int MATERIAL_NOT_CHOICE_CONTENT = 195;
        public const int SEALED_SKILL_RELEASE_BEFORE_CONTENT = 196;
        public const int SKILL_KEY_PURCHASE_CONTENT = 197;
        public const int SEALED_SKILL_MAX_CONTENT = 198;
        public const int SKILL_KEY_BUY_CAPTION = 199;
        public const int SKILL_KEY_BUY_CONTENT = 200;
        public const int SKILL_KEY_OBTAIN_CAPTION = 201;
        public const int SKILL_KEY_OBTAIN_CONTENT = 202;
    }
    
    /// <summary>
    /// Keys of the Default category by use; each names the key of the Default table above.
    /// </summary>
    public enum DefaultTable
    {
        /// <summary>
        /// The enum value is the int key itself, so a lookup casts it back:
        /// GetString(Category.Default, (int)DefaultTable.CULTURE_INFO) reads key 20.
        /// </summary>
        CULTURE_INFO = Default.CULTURE_CODE,
    }

    /// <summary>
    /// Keys of the Error category by use (maintenance and server answers); each names the key of
    /// the Error table above.
    /// </summary>
    public enum ErrorTable
    {
        /// <summary>
        /// A_4 resolves to key 1. As in every enum below, the member name does not carry the key
        /// number, so the key comes only from the constant on the right.
        /// </summary>
        A_4 = Error.COMMUNICATION_ERROR_CAPTION,
        A_5 = Error.NEW_RESOURCE_CONTENT,
        A_11 = Error.MAINTENANCE_DIALOG_CAPTION,
        A_12 = Error.MAINTENANCE_DIALOG_CONTENT,
        A_14 = Error.EMERGENCY_MAINTENANCE_DIALOG_CONTENT,
        /// <summary>
        /// A_15 holds the same value 9 as A_11, and A_16 the same 45 as A_14, so each pair is one
        /// enum value: a switch cannot list both members of a pair, and ToString on such a value
        /// may yield either name.
        /// </summary>
        A_15 = Error.MAINTENANCE_DIALOG_CAPTION,
        A_16 = Error.EMERGENCY_MAINTENANCE_DIALOG_CONTENT,
    }

    /// <summary>
    /// Keys of the Error category for the common error dialogs; each names the key of the Error
    /// table above.
    /// </summary>
    public enum CommonError
    {
        /// <summary>
        /// Title and Message give keys 22 and 23 in the Error table.
        /// </summary>
        Title = Error.UNKNOWN_ERROR_CAPTION,
        Message = Error.UNKNOWN_ERROR_CONTENT,
        /// <summary>
        /// EvolutionCondition is the same value 23 as Message, and TimeoutTitle and
        /// NotExistsAccountTitle are both 1, so comparisons cannot tell these members apart.
        /// </summary>
        EvolutionCondition = Error.UNKNOWN_ERROR_CONTENT,
        TimeoutTitle = Error.COMMUNICATION_ERROR_CAPTION,
        TimeoutMessage = Error.COMMUNICATION_FAILURE_CONTENT,
        NotExistsAccountTitle = Error.COMMUNICATION_ERROR_CAPTION,
        NotExistsAccountMessage = Error.NOT_FOUND_USER_CONTENT,
        StaminaShortageTitle = Error.STAMINA_SHORTAGE_CAPTION,
        StaminaShortageMessage = Error.EPISODE_STAMINA_SHORTAGE_CONTENT,
        CardReceiptErrorTitle = Error.ARMAMENT_FRAME_OVER_CAPTION,
        CardReceiptErrorMessage = Error.ARMAMENT_FRAME_OVER_CONTENT,
    }

    /// <summary>
    /// Keys of the Popup category by use (friend, login bonus and rank-up dialogs); each names the
    /// key of the Popup table above.
    /// </summary>
    public enum PopupTable
    {
        /// <summary>
        /// A_35 resolves to Popup key 146 and A_38 to 71, and so on. Only Category.Popup holds
        /// these keys with these meanings, so pass them with that category.
        /// </summary>
        A_35 = Popup.FRIEND_APPLICATION_SEND_CONTENT,
        A_38 = Popup.EPISODE_RELEASE_CONTENT,
        A_42 = Popup.RANK_LEVEL_UP_BONUS_CONTENT,
        A_43 = Popup.RANK_FAVORABILITY_LEVEL_UP_CAPTION,
        A_44 = Popup.FAVORABILITY_LEVEL_UP_CONTENT,
        A_45 = Popup.RANK_PLAYER_LEVEL_UP_CAPTION,
        A_46 = Popup.RANK_PLAYER_LEVEL_UP_CONTENT,
        A_47 = Popup.RANK_PLAYER_LEVEL_UP_BONUS_CONTENT,
        A_77 = Popup.FRIEND_APPLICATION_CONFIRM_CONTENT,
        A_78 = Popup.FRIEND_APPLICATION_CONFIRM_CAPTION,
        A_80 = Popup.FRIEND_PROCESSED_POINT_CAPTION,
        A_81 = Popup.FRIEND_PROCESSED_POINT_CONTENT,
        A_127 = Popup.SUCCESSION_LOGIN_BONUS_ACCEPTANCE_CONTENT,
        A_128 = Popup.CUMULATIVE_LOGIN_BONUS_NOTICE_CONTENT,
        A_129 = Popup.CUMULATIVE_LOGIN_BONUS_ACCEPTANCE_CONTENT,
    }

    /// <summary>
    /// Keys of the Popup category for a received mission reward.
    /// </summary>
    public enum PopupLine
    {
        /// <summary>
        /// Keys 74 and 75 of the Popup table.
        /// </summary>
        MISSION_REWARD_GET_TITLE = Popup.PLEASE_MISSION_ACHIEVEMENT_CAPTION,
        MISSION_REWARD_GET = Popup.REMUNERATION_RECEIPT_CONTENT,
    }

    /// <summary>
    /// Keys of the Popup category for the evolution confirmation.
    /// </summary>
    public enum EvolutionStartPopup
    {
        /// <summary>
        /// Keys 87 and 88 of the Popup table.
        /// </summary>
        Caption = Popup.EVOLUTION_CONFIRMATION_CAPTION,
        Message = Popup.EVOLUTION_CONFIRMATION_CONTENT,
    }

    /// <summary>
    /// Keys of the Popup category for why a card cannot evolve yet.
    /// </summary>
    public enum EvolutionWarning
    {
        /// <summary>
        /// Keys 191 to 193 of the Popup table, one per missing requirement.
        /// </summary>
        LevelShortage = Popup.LV_NOT_ENOUGH_CONTENT,
        MeterialShortage = Popup.MATERIAL_NOT_ENOUGH_CONTENT,
        GameMoneyShortage = Popup.MONEY_NOT_ENOUGH_CONTENT,
    }

    /// <summary>
    /// One dictionary per Category index. It stays null until LoadFromResources runs, so any lookup
    /// or bundle load before that throws NullReferenceException. A dictionary is replaced, not
    /// merged, when the bundle supplies its category.
    /// </summary>
    private static Dictionary<int, string>[] dictionaries = null;
    
    /// <summary>
    /// Indexes the array by the category's integer value, then the dictionary by key. A key absent
    /// from the loaded text throws KeyNotFoundException rather than returning a default, and
    /// Category.Num lies past the end of the array.
    /// </summary>
    public static string GetString(Category category, int key)
    {
        return dictionaries[(int)category][key];
    }
    
    /// <summary>
    /// Fills the looked-up text with string.Format, so the text uses composite placeholders: a row
    /// "5,Lv {0}" with argument 10 gives "Lv 10". A placeholder index beyond the arguments passed
    /// throws FormatException, and literal braces in the text must be doubled.
    /// </summary>
    public static string GetStringFormat(Category category, int key, params object[] _params)
    {
        return string.Format( GetString(category, key), _params );
    }
    
    /// <summary>
    /// Resets every category to an empty dictionary, then fills the Default and Error ones from
    /// Resources. Calling it again discards anything loaded earlier, including bundle text.
    /// </summary>
    public static void LoadFromResources()
    {
        // 全部空で初期化
        dictionaries = new Dictionary<int, string>[(int)Category.Num];
        
        // Every slot gets a dictionary, so GetString on a category with no text throws
        // KeyNotFoundException instead of NullReferenceException.
        for(int i = 0; i < dictionaries.Length; i++)
        {
            dictionaries[i] = new Dictionary<int, string>();
        }

        // それぞれ読み込む
        Category[] categories =
        {
            Category.Default,
            Category.Error,
        };
        // Only these two categories are read here; Common, Popup and Info stay empty until the
        // bundle supplies them.
        foreach(var cat in categories)
        {
            // The enum name forms the path, e.g. "Common/Glossary/Error" for Category.Error, so
            // renaming a category member also changes the asset it loads.
            var path = "Common/Glossary/" + cat.ToString();
            var dic = dictionaries[(int)cat];
            
            var text = Resources.Load<TextAsset>(path);
            // Resources.Load returns null when no TextAsset exists at the path; the category then
            // keeps its empty dictionary and no error is raised.
            if(text != null)
            {
                LoadDictionary(dic, text.text);
            }
        }
    }

    /// <summary>
    /// Coroutine that reads every TextAsset in the "glossary" bundle and rebuilds the dictionary of
    /// each category whose lowercased name equals the asset's name. It must be started through a
    /// MonoBehaviour, and only after LoadFromResources has created the array.
    /// </summary>
    public static IEnumerator LoadFromAssetBundle()
    {
        // LoadAsync is given the bundle name. The returned state is polled each frame and is
        // disposed when this block ends, after all assets have been parsed.
        using(var state = SingletonMonoBehaviour<AssetBundleManager>.Instance.LoadAsync("glossary"))
        {
            // Yielding null resumes on the next frame, so the wait spreads over frames instead of
            // blocking.
            while(state.IsDone == false)
                yield return null;
            
            // Requests all TextAssets of the bundle at once as an AssetBundleRequest, which is
            // polled the same way until isDone.
            var req = state.AssetBundle.LoadAllAssetsAsync< TextAsset >();
            while(!req.isDone)
            {
                yield return null;
            }

            foreach(var asset in req.allAssets)
            {
                // allAssets is typed as UnityEngine.Object, so the cast skips anything that is not
                // a TextAsset.
                var textAsset = asset as TextAsset;

                if(textAsset != null)
                {
                    // The search runs over the real categories only, so an asset named "num"
                    // matches nothing. An asset whose name matches no category is skipped without
                    // error.
                    for(int i = 0; i < (int)Category.Num; i++)
                    {
                        var cat = (Category)i;
                        // The comparison is exact against the lowercased enum name: an asset named
                        // "popup" fills index 1, while "Popup" matches nothing.
                        if(cat.ToString().ToLower() == asset.name)
                        {
                            // A fresh dictionary replaces the one from LoadFromResources, so the
                            // bundle text wholly supersedes the Resources text for that category
                            // rather than adding to it.
                            dictionaries[i] = new Dictionary<int, string>();
                            LoadDictionary( dictionaries[i], textAsset.text);
                            // Each asset fills at most one category.
                            break;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Parses text with one "key,text" row per line into dic. Rows are added, never merged with an
    /// existing entry of the same key.
    /// </summary>
    private static void LoadDictionary(Dictionary<int, string> dic, string text)
    {
        // Trim drops whitespace around the whole text, and removing carriage returns makes Windows
        // and Unix line endings split the same way. The appended newline only adds an empty entry
        // that the split discards.
        var data = text.Trim().Replace("\r", string.Empty) + "\n";
        // RemoveEmptyEntries skips blank lines, so "1,a\n\n2,b" yields two rows.
        var rows = data.Split(new [] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        
        // Rows are added in file order, so when a key repeats, its first row is already stored
        // when Add fails.
        foreach(var row in rows)
        {
            // Only the first two fields are used: "3,a,b" stores "a" under key 3, so stored text
            // cannot contain a comma.
            var keyValue = row.Split(',');
            // int.Parse throws on a non-numeric key, a row without a comma throws
            // IndexOutOfRangeException, and a repeated key throws ArgumentException from Add; each
            // of these ends the load with the earlier rows kept. The two characters backslash and
            // n become Environment.NewLine, so a row "7,A\nB" stored literally yields A and B on
            // separate lines.
            dic.Add(int.Parse(keyValue[0]), keyValue[1].Replace("\\n", System.Environment.NewLine));
        }
    }
}

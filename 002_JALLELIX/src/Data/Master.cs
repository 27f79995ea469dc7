/*
 * Holds the game's master data tables in memory on one object and answers lookups against them.
 * LoadMasterTable reads each table from a ".bin" file in Unity's temporary cache folder through
 * loadTableFromChache, which parses the file with JallelixUtility.CSVReader. Most of the row lists
 * are then turned into dictionaries keyed by an id column, while the evolution material and enemy
 * line tables stay as lists. The table properties hand out the live collections, so callers share
 * state with this class and only see new instances after a reload replaces them. The query helpers
 * further down read those tables and expect LoadMasterTable to have returned true first.
 * DeleteMasterTableFile removes the cached files so that a later load has nothing to read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX.Data
{
    /// <summary>
    /// Every table field starts as an empty collection, so a lookup made before LoadMasterTable
    /// finds no rows rather than hitting null. Indexer-based helpers such as IsMaterialFromCardId
    /// throw KeyNotFoundException in that state.
    /// </summary>
    public class Master : Singleton<Master>
    {
        #region 定数
        public const bool USE_CRYPT_FILE = true;

        /// <summary>
        /// The category of an evolution material or a reward (the "category" column); the values
        /// are those of RewardCategory, with the point, sealed buff and ticket kinds besides.
        /// </summary>
        public enum CategoryType
        {
            GameMoney = 1,
            Point = 2,
            Card = 3,
            Item = 4,
            Transform = 5,
            Episode = 7,
            SealedBuff = 8,
            BarCurrency = 99,
        }
        #endregion

        #region マスタテーブル
        #region ステータスマスタ
        /// <summary>
        /// Keyed by the row's lv column. LoadMasterTable replaces this dictionary with a new one
        /// instead of clearing it, so a caller still holding the old instance keeps the old rows.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.UserStatusMaster> userStatusTable = new Dictionary<int, UserStatusMaster>();
        /// <summary>
        /// Like every table property here, it returns the field itself, not a copy. Anything a
        /// caller adds or removes is seen by all later lookups until the next load swaps in a new
        /// dictionary.
        /// </summary>
        public Dictionary<int, JALLELIX.Data.UserStatusMaster> UserStatusTable
        {
            get
            {
                return userStatusTable;
            }
        }
        #endregion
        #region メンバーマスタ
        /// <summary>
        /// Keyed by member_id. The member list, member count and name lookups below all scan its
        /// values rather than using the key.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MemberMaster> memberTable = new Dictionary<int, MemberMaster>();
        public Dictionary<int, JALLELIX.Data.MemberMaster> MemberTable
        {
            get
            {
                return memberTable;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Also keyed by member_id, so each member id can have only one profile row. A duplicate id
        /// makes ToDictionary throw, and LoadMasterTable turns that into a false result.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MemberProfileMaster> memberProfileTable = new Dictionary<int, MemberProfileMaster>();
        public Dictionary<int, JALLELIX.Data.MemberProfileMaster> MemberProfileTable
        {
            get
            {
                return memberProfileTable;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Keyed by the rank column of each row.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MemberRankMaster> memberRankTable = new Dictionary<int, MemberRankMaster>();
        public Dictionary<int, JALLELIX.Data.MemberRankMaster> MemberRankTable
        {
            get
            {
                return memberRankTable;
            }
        }
        #endregion
        #region カードマスタ
        /// <summary>
        /// Keyed by card_id. The material checks and GetRewardDisp index it directly, so an unknown
        /// id throws KeyNotFoundException rather than returning null.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.CardMaster> cardTable = new Dictionary<int, JALLELIX.Data.CardMaster>();
        public Dictionary<int, JALLELIX.Data.CardMaster> CardTable
        {
            get
            {
                return cardTable;
            }
        }
        #endregion
        #region カード詳細マスタ
        /// <summary>
        /// Keyed by card_detail_id. One card_id has a row per evolution_step, which is why the card
        /// and step lookups below scan the values linearly.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.CardDetailMaster> cardDetailTable = new Dictionary<int, CardDetailMaster>();
        public Dictionary<int, JALLELIX.Data.CardDetailMaster> CardDetailTable
        {
            get
            {
                return cardDetailTable;
            }
        }
        #endregion
        #region カードレベルマスタ
        /// <summary>
        /// Keyed by lv. GetCardLvFromExp walks this dictionary in enumeration order and relies on
        /// rows coming out in ascending need_exp order.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.CardLvMaster> cardLvTable = new Dictionary<int, CardLvMaster>();
        public Dictionary<int, JALLELIX.Data.CardLvMaster> CardLvTable
        {
            get
            {
                return cardLvTable;
            }
        }
        #endregion
        #region バレットマスタ
        private Dictionary<int, JALLELIX.Data.BulletMaster> ballTable = new Dictionary<int, BulletMaster>();
        public Dictionary<int, JALLELIX.Data.BulletMaster> BallTable
        {
            get
            {
                return ballTable;
            }
        }
        #endregion
        #region バレットタイプマスタ
        /// <summary>
        /// Keyed by ball_type_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.BulletTypeMaster> ballTypeTable = new Dictionary<int, BulletTypeMaster>();
        public Dictionary<int, JALLELIX.Data.BulletTypeMaster> BallTypeTable
        {
            get
            {
                return ballTypeTable;
            }
        }
        #endregion
        #region エピソードマスタ
        /// <summary>
        /// Keyed by episode_id. GetEpisodeMasterFromID returns null for a missing key, while the
        /// per-member query filters on member_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.EpisodeMaster> episodeTable = new Dictionary<int, EpisodeMaster>();
        public Dictionary<int, JALLELIX.Data.EpisodeMaster> EpisodeTable
        {
            get
            {
                return episodeTable;
            }
        }
        #endregion
        #region エピソードストーリーマスタ
        private Dictionary<int, JALLELIX.Data.EpisodeStoryMaster> episodeStoryTable = new Dictionary<int, EpisodeStoryMaster>();
        public Dictionary<int, JALLELIX.Data.EpisodeStoryMaster> EpisodeStoryTable
        {
            get
            {
                return episodeStoryTable;
            }
        }
        #endregion
        #region クエストチャプターグループマスタ
        /// <summary>
        /// Keyed by battle_chapter_group_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.QuestChapterGroupMaster> questChapterGroupTable = new Dictionary<int, QuestChapterGroupMaster>();
        public Dictionary<int, JALLELIX.Data.QuestChapterGroupMaster> QuestChapterGroupTable
        {
            get
            {
                return questChapterGroupTable;

            }
        }
        #endregion
        #region クエストチャプターマスタ
        /// <summary>
        /// Keyed by battle_chapter_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.QuestChapterMaster> questChapterTable = new Dictionary<int, QuestChapterMaster>();
        public Dictionary<int, JALLELIX.Data.QuestChapterMaster> QuestChapterTable
        {
            get
            {
                return questChapterTable;

            }
        }
        #endregion
        #region　クエストステージマスタ
        /// <summary>
        /// Keyed by stage_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.QuestStageMaster> questStageTable = new Dictionary<int, QuestStageMaster>();
        public Dictionary<int, JALLELIX.Data.QuestStageMaster> QuestStageTable
        {
            get
            {
                return questStageTable;

            }
        }
        #endregion
        #region 衣装マスタ
        /// <summary>
        /// Keyed by costume_id. GetRewardDisp uses it for costume rewards.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.CostumeMaster> costumeTable = new Dictionary<int, CostumeMaster>();
        public Dictionary<int, JALLELIX.Data.CostumeMaster> CostumeTable
        {
            get
            {
                return costumeTable;

            }
        }
        #endregion
        #region スキルマスタ
        /// <summary>
        /// Keyed by skill_id. It is loaded after the target and effect tables.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.SkillMaster> skillTable = new Dictionary<int, SkillMaster>();
        public Dictionary<int, JALLELIX.Data.SkillMaster> SkillTable
        {
            get
            {
                return skillTable;
            }
        }
        #endregion
        #region エフェクトマスタ
        /// <summary>
        /// Keyed by skill_effect_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.EffectMaster> effectTable = new Dictionary<int, EffectMaster>();
        public Dictionary<int, JALLELIX.Data.EffectMaster> EffectTable
        {
            get
            {
                return effectTable;
            }
        }
        #endregion
        #region ターゲットマスタ
        /// <summary>
        /// Keyed by skill_target_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.TargetMaster> targetTable = new Dictionary<int, TargetMaster>();
        public Dictionary<int, JALLELIX.Data.TargetMaster> TargetTable
        {
            get
            {
                return targetTable;

            }
        }
        #endregion
        #region サバイバルマスタ
        private Dictionary<int, JALLELIX.Data.ChallengeMaster> challengeTable = new Dictionary<int, ChallengeMaster>();
        public Dictionary<int, JALLELIX.Data.ChallengeMaster> ChallengeTable
        {
            get
            {
                return challengeTable;
            }
        }
        #endregion
        #region サバイバルタイプマスタ
        private Dictionary<int, JALLELIX.Data.ChallengeTypeMaster> challengeTypeTable = new Dictionary<int, ChallengeTypeMaster>();
        public Dictionary<int, JALLELIX.Data.ChallengeTypeMaster> ChallengeTypeTable
        {
            get
            {
                return challengeTypeTable;
            }
        }
        #endregion
        #region サバイバル報酬マスタ
        private Dictionary<int, JALLELIX.Data.ChallengeRewardMaster> challengeRewardTable = new Dictionary<int, ChallengeRewardMaster>();
        public Dictionary<int, JALLELIX.Data.ChallengeRewardMaster> ChallengeRewardTable
        {
            get
            {
                return challengeRewardTable;
            }
        }
        #endregion
        #region ミッションマスタ
        /// <summary>
        /// Keyed by mission_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MissionMaster> missionTable = new Dictionary<int, MissionMaster>();
        public Dictionary<int, JALLELIX.Data.MissionMaster> MissionTable
        {
            get
            {
                return missionTable;
            }
        }
        #endregion
        #region リワードカテゴリマスタ
        /// <summary>
        /// Keyed by category_id. GetRewardDisp indexes it with the raw category number, so an
        /// unknown category throws.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.RewardCategoryMaster> rewardCategoryTable = new Dictionary<int, RewardCategoryMaster>();
        public Dictionary<int, JALLELIX.Data.RewardCategoryMaster> RewardCategoryTable
        {
            get
            {
                return rewardCategoryTable;
            }
        }
        #endregion
        #region アイテムマスタ
        /// <summary>
        /// Keyed by item_id. GetItemMasterListFromCategory and GetRewardDisp read it.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.ItemMaster> itemTable = new Dictionary<int, ItemMaster>();
        public Dictionary<int, JALLELIX.Data.ItemMaster> ItemTable
        {
            get
            {
                return itemTable;
            }
        }
        #endregion
        #region アイテムカテゴマスタ
        /// <summary>
        /// Keyed by item_category_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.ItemCategoryMaster> itemCategoryTable = new Dictionary<int, ItemCategoryMaster>();
        public Dictionary<int, JALLELIX.Data.ItemCategoryMaster> ItemCategoryTable
        {
            get
            {
                return itemCategoryTable;
            }
        }
        #endregion
        #region メインストーリーマスタ
        /// <summary>
        /// Keyed by main_story_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MainStoryMaster> mainStoryTable = new Dictionary<int, MainStoryMaster>();
        public Dictionary<int, JALLELIX.Data.MainStoryMaster> MainStoryTable
        {
            get
            {
                return mainStoryTable;
            }
        }
        #endregion
        #region ゲームコンフィグマスタ
        /// <summary>
        /// This is the only table keyed by a string, the row's name column. Two rows with the same
        /// name make the whole load fail.
        /// </summary>
        private Dictionary<string, JALLELIX.Data.GameConfigMaster> gameConfigTable = new Dictionary<string, GameConfigMaster>();
        public Dictionary<string, JALLELIX.Data.GameConfigMaster> GameConfigTable
        {
            get
            {
                return gameConfigTable;
            }
        }
        /// <summary>
        /// LoadMasterTable creates this once, the first time it gets past the game config table,
        /// and keeps the same instance on later reloads. Before that point it is null.
        /// </summary>
        private GameConfig gameConfigData;
        public GameConfig GameConfigData
        {
            get
            {
                return gameConfigData;
            }
        }
        #endregion
        #region カード進化用素材マスタ
        /// <summary>
        /// Kept as a list because several rows can share a card_detail_id. LoadMasterTable writes
        /// the loaded list straight into this field, so a missing file leaves it null.
        /// </summary>
        private List<JALLELIX.Data.EvolutionMatrialMaster> evolutionMatrialTable = new List<EvolutionMatrialMaster>();
        public List<JALLELIX.Data.EvolutionMatrialMaster> EvolutionMatrialTable
        {
            get
            {
                return evolutionMatrialTable;
            }
        }
        #endregion

        #region エネミーセリフマスタ
        /// <summary>
        /// A list filtered by enemy_id on each query. Like the evolution material list, it is
        /// loaded straight into the field, so a missing file leaves it null.
        /// </summary>
        private List<JALLELIX.Data.EnemySerifMaster> enemySerifMasterTable = new List<EnemySerifMaster>();
        public List<JALLELIX.Data.EnemySerifMaster> EnemySerifMasterTable
        {
            get
            {
                return enemySerifMasterTable;
            }
        }
        #endregion
        #region メンバーセリフマスタ
        /// <summary>
        /// Keyed by serif_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.MemberSerifMaster> memberSerifMasterTable = new Dictionary<int, MemberSerifMaster>();
        public Dictionary<int, JALLELIX.Data.MemberSerifMaster> MemberSerifMasterTable
        {
            get
            {
                return memberSerifMasterTable;
            }
        }
        #endregion

        #region スキルカットインマスタ
        /// <summary>
        /// Keyed by skill_cut_in_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.SkillCutinMaster> skillCutinTable = new Dictionary<int, SkillCutinMaster>();
        public Dictionary<int, JALLELIX.Data.SkillCutinMaster> SkillCutinTable
        {
            get
            {
                return skillCutinTable;
            }
        }
        #endregion
        #region カットイン/ボイス封印（特訓ボード）
        /// <summary>
        /// Keyed by sealed_buff_id.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.SealedBuffMaster> sealedBuffTable = new Dictionary<int, SealedBuffMaster>();
        public Dictionary<int, JALLELIX.Data.SealedBuffMaster> SealedBuffTable
        {
            get
            {
                return sealedBuffTable;
            }
        }

        /// <summary>
        /// Keyed by buff_effect_id. It is the last table LoadMasterTable reads.
        /// </summary>
        private Dictionary<int, JALLELIX.Data.SealedBuffEffectMaster> sealedBuffEffectTable = new Dictionary<int, SealedBuffEffectMaster>();
        public Dictionary<int, JALLELIX.Data.SealedBuffEffectMaster> SealedBuffEffectTable
        {
            get
            {
                return sealedBuffEffectTable;
            }

        }
        #endregion

        #endregion

        /// <summary>
        /// Deletes every file in the cache folder whose name ends in "Master.bin", which covers the
        /// paths loadTableFromChache builds. Afterwards LoadMasterTable fails at its first table
        /// until the files are written again. Exceptions from the delete calls are not caught here.
        /// </summary>
        public void DeleteMasterTableFile()
        {
            foreach (string p in System.IO.Directory.GetFiles(Application.temporaryCachePath, "*Master.bin"))
            {
                System.IO.File.Delete(p);
            }
        }

        /// <summary>
        /// Reads the tables in a fixed order and returns false at the first file that is missing or
        /// does not parse. The tables loaded before that point have already been replaced, while
        /// the later ones keep their previous contents. Any exception, such as a duplicate key in
        /// ToDictionary, is also reported as false. The method returns true only when every table
        /// step succeeds.
        /// </summary>
        public bool LoadMasterTable()
        {
            try
            {
                {
                    List<JALLELIX.Data.UserStatusMaster> outResut;
                    // Each path is the cache folder plus the table name. loadTableFromChache
                    // appends ".bin" itself, so the name here must not include the extension.
                    if (!loadTableFromChache(Application.temporaryCachePath + "/UserStatusMaster", out outResut))
                    {
                        return false;
                    }
                    // ToDictionary throws ArgumentException if two rows share a lv value. The
                    // catch below turns that into a false result, and the same applies to every
                    // other ToDictionary call in this method.
                    userStatusTable = outResut.ToDictionary(p => p.lv, p => p);

                    List<JALLELIX.Data.MemberMaster> outMemberMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MemberMaster", out outMemberMasterResult))
                    {
                        return false;
                    }
                    memberTable = outMemberMasterResult.ToDictionary(p => p.member_id, p => p);

                    List<JALLELIX.Data.MemberProfileMaster> outMemberProfileMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MemberProfileMaster", out outMemberProfileMasterResult))
                    {
                        return false;
                    }
                    memberProfileTable = outMemberProfileMasterResult.ToDictionary(p => p.member_id, p => p);

                    List<JALLELIX.Data.MemberRankMaster> outMemberRankMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MemberRankMaster", out outMemberRankMasterResult))
                    {
                        return false;
                    }
                    memberRankTable = outMemberRankMasterResult.ToDictionary(p => p.rank, p => p);

                    List<JALLELIX.Data.CardMaster> outCardMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/CardMaster", out outCardMasterResult))
                    {
                        return false;
                    }
                    cardTable = outCardMasterResult.ToDictionary(p => p.card_id, p => p);

                    List<JALLELIX.Data.CardDetailMaster> outCardDetailMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/CardDetailMaster", out outCardDetailMasterResult))
                    {
                        return false;
                    }
                    cardDetailTable = outCardDetailMasterResult.ToDictionary(p => p.card_detail_id, p => p);

                    List<JALLELIX.Data.CardLvMaster> outCardLvMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/CardLvMaster", out outCardLvMasterResult))
                    {
                        return false;
                    }
                    cardLvTable = outCardLvMasterResult.ToDictionary(p => p.lv, p => p);

                    List<JALLELIX.Data.BulletMaster> outBallMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/BulletMaster", out outBallMasterResult))
                    {
                        return false;
                    }
                    // Unlike the other tables, this one is keyed by card_detail_id and filled row
                    // by row. The first row for a key wins and later duplicates are skipped
                    // instead of throwing. The dictionary is replaced on each load, so no
                    // entries from an earlier load stay.
                    ballTable = new Dictionary<int, BulletMaster>();
                    for (int i = 0; i < outBallMasterResult.Count; ++i)
                    {
                        if (!ballTable.ContainsKey(outBallMasterResult[i].card_detail_id))
                        {
                            ballTable.Add(outBallMasterResult[i].card_detail_id, outBallMasterResult[i]);
                        }
                    }

                    List<JALLELIX.Data.BulletTypeMaster> outBallTypeResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/BulletTypeMaster", out outBallTypeResult))
                    {
                        return false;
                    }
                    ballTypeTable = outBallTypeResult.ToDictionary(p => p.ball_type_id, p => p);

                    List<JALLELIX.Data.QuestChapterGroupMaster> outQuestChapterGroupMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/QuestChapterGroupMaster", out outQuestChapterGroupMasterResult))
                    {
                        return false;
                    }
                    questChapterGroupTable = outQuestChapterGroupMasterResult.ToDictionary(p => p.battle_chapter_group_id, p => p);

                    List<JALLELIX.Data.QuestChapterMaster> outQuestChapterMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/QuestChapterMaster", out outQuestChapterMasterResult))
                    {
                        return false;
                    }
                    questChapterTable = outQuestChapterMasterResult.ToDictionary(p => p.battle_chapter_id, p => p);

                    List<JALLELIX.Data.QuestStageMaster> outQuestMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/QuestStageMaster", out outQuestMasterResult))
                    {
                        return false;
                    }
                    questStageTable = outQuestMasterResult.ToDictionary(p => p.stage_id, p => p);

                    List<JALLELIX.Data.CostumeMaster> outCostumeMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/CostumeMaster", out outCostumeMasterResult))
                    {
                        return false;
                    }
                    costumeTable = outCostumeMasterResult.ToDictionary(p => p.costume_id, p => p);

                    List<JALLELIX.Data.TargetMaster> outTargetMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/TargetMaster", out outTargetMasterResult))
                    {
                        return false;
                    }
                    targetTable = outTargetMasterResult.ToDictionary(p => p.skill_target_id, p => p);

                    List<JALLELIX.Data.EffectMaster> outEffectMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/EffectMaster", out outEffectMasterResult))
                    {
                        return false;
                    }
                    effectTable = outEffectMasterResult.ToDictionary(p => p.skill_effect_id, p => p);

                    List<JALLELIX.Data.SkillMaster> outSkillMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/SkillMaster", out outSkillMasterResult))
                    {
                        return false;
                    }
                    skillTable = outSkillMasterResult.ToDictionary(p => p.skill_id, p => p);

                    List<JALLELIX.Data.MissionMaster> outMissionMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MissionMaster", out outMissionMasterResult))
                    {
                        return false;
                    }
                    missionTable = outMissionMasterResult.ToDictionary(p => p.mission_id, p => p);

                    List<JALLELIX.Data.RewardCategoryMaster> outRewardCategoryResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/RewardCategoryMaster", out outRewardCategoryResult))
                    {
                        return false;
                    }
                    rewardCategoryTable = outRewardCategoryResult.ToDictionary(p => p.category_id, p => p);

                    List<JALLELIX.Data.ItemMaster> outItemMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/ItemMaster", out outItemMasterResult))
                    {
                        return false;
                    }
                    itemTable = outItemMasterResult.ToDictionary(p => p.item_id, p => p);

                    List<JALLELIX.Data.ItemCategoryMaster> outItemCategoryMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/ItemCategoryMaster", out outItemCategoryMasterResult))
                    {
                        return false;
                    }
                    itemCategoryTable = outItemCategoryMasterResult.ToDictionary(p => p.item_category_id, p => p);

                    List<JALLELIX.Data.EpisodeMaster> outEpisodeMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/EpisodeMaster", out outEpisodeMasterResult))
                    {
                        return false;
                    }
                    episodeTable = outEpisodeMasterResult.ToDictionary(p => p.episode_id, p => p);

                    List<JALLELIX.Data.EpisodeStoryMaster> outEpisodeStoryMastergResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/EpisodeStoryMaster", out outEpisodeStoryMastergResult))
                    {
                        return false;
                    }
                    episodeStoryTable = outEpisodeStoryMastergResult.ToDictionary(p => p.episode_story_id, p => p);

                    List<JALLELIX.Data.GameConfigMaster> outGameConfigMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/GameConfigMaster", out outGameConfigMasterResult))
                    {
                        return false;
                    }
                    // Rebuilt from the freshly read rows on every load. The GameConfig object just
                    // below is not derived from these rows in this method.
                    gameConfigTable = outGameConfigMasterResult.ToDictionary(p => p.name, p => p);
                    // The null check means the instance is created once and survives reloads, so
                    // anything holding a reference to it keeps the same object.
                    if (gameConfigData == null)
                    {
                        gameConfigData = new GameConfig();
                    }

                    // The out argument is the field itself, so this table is replaced even when
                    // the call fails, since a missing file sets it to null.
                    if (!loadTableFromChache(Application.temporaryCachePath + "/EvolutionMatrialMaster", out evolutionMatrialTable))
                    {
                        return false;
                    }

                    List<JALLELIX.Data.MainStoryMaster> outMainStoryMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MainStoryMaster", out outMainStoryMasterResult))
                    {
                        return false;

                    }
                    mainStoryTable = outMainStoryMasterResult.ToDictionary(p => p.main_story_id, p => p);

                    List<JALLELIX.Data.SkillCutinMaster> outSkillCutinMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/SkillCutinMaster", out outSkillCutinMasterResult))
                    {
                        return false;
                    }
                    skillCutinTable = outSkillCutinMasterResult.ToDictionary(p => p.skill_cut_in_id, p => p);

                    // As with the evolution materials, the field is the out target and becomes
                    // null when the file is missing.
                    if (!loadTableFromChache(Application.temporaryCachePath + "/EnemySerifMaster", out enemySerifMasterTable))
                    {
                        return false;
                    }

                    List<JALLELIX.Data.MemberSerifMaster> outMemberSerifMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/MemberSerifMaster", out outMemberSerifMasterResult))
                    {
                        return false;
                    }
                    memberSerifMasterTable = outMemberSerifMasterResult.ToDictionary(p => p.serif_id, p => p);

                    List<JALLELIX.Data.SealedBuffMaster> outSealedBuffMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/SealedBuffMaster", out outSealedBuffMasterResult))
                    {
                        return false;

                    }
                    sealedBuffTable = outSealedBuffMasterResult.ToDictionary(p => p.sealed_buff_id, p => p);

                    List<JALLELIX.Data.SealedBuffEffectMaster> outSealedBuffEffectMasterResult;
                    if (!loadTableFromChache(Application.temporaryCachePath + "/SealedBuffEffectMaster", out outSealedBuffEffectMasterResult))
                    {
                        return false;

                    }
                    sealedBuffEffectTable = outSealedBuffEffectMasterResult.ToDictionary(p => p.buff_effect_id, p => p);

                }
            }
            catch (Exception)
            {
                // Every exception takes this path, including IO errors, missing keys and duplicate
                // keys. Nothing is logged, so the caller only learns that loading failed.
                return false;
            }
            return true;
        }
        

        /// <summary>
        /// Builds the file name by appending ".bin" to the given path. A missing file sets the list
        /// to null and returns false without reading anything. Otherwise the rows come from
        /// CSVReader, and only a null result counts as failure, so a file that yields zero rows
        /// succeeds with an empty list.
        /// </summary>
        private bool loadTableFromChache<T>(string path, out List<T> list) where T : class, new()
        {
            string p = path + ".bin";
            if (!System.IO.File.Exists(p))
            {
                list = null;
                return false;
            }
            list = JallelixUtility.CSVReader<T>(p, true);

            if (list != null)
            {
                return true;
            }


            return false;
        }

        /// <summary>
        /// Loads the text from Unity's Resources by path. Resources.Load returns null when no asset
        /// exists there, and in that case CSVParse is given an empty string rather than null.
        /// </summary>
        private List<T> loadTable<T>(string path) where T : class, new()
        {
            TextAsset textAsset;
            string str = string.Empty;
            textAsset = Resources.Load<TextAsset>(path);
            if (textAsset != null)
            {
                str = textAsset.text;
            }

            return JallelixUtility.CSVParse<T>(str);
        }

        public List<MemberMaster> GetJallelixMemberList()
        {
            // Keeps only members of type 1 and skips member_id 0, sorted by member_id.
            // GetJallelixMemberNum applies the same filter, so the count matches this list's
            // length.
            return memberTable.Values.Where(p => p.member_type_id == 1 && p.member_id != 0 ).OrderBy(p => p.member_id).ToList<MemberMaster>();
        }

        /// <summary>
        /// Counts in place without building or sorting a list.
        /// </summary>
        public int GetJallelixMemberNum()
        {
            return memberTable.Values.Count(p => p.member_type_id == 1 && p.member_id != 0);
        }

        /// <summary>
        /// Returns the first member, in the dictionary's enumeration order, whose name begins with
        /// the given text. An empty string matches any member, so it returns the first one. If
        /// nothing matches, First throws InvalidOperationException, and a null name throws inside
        /// StartsWith.
        /// </summary>
        public int GetMemberIDfromName(string name)
        {
            MemberMaster member = memberTable.Values.First(p => p.name.StartsWith(name));
            return member.member_id;
        }


        public int GetMemberIDFromAlphabetName(string name)
        {
            // The match is exact and case-sensitive, unlike the name lookup above. First throws if
            // no member has this alphabet value.
            MemberMaster member = memberTable.Values.First(p => p.alphabet == name);
            return member.member_id;
        }


        /// <summary>
        /// Returns null for an unknown id instead of throwing, unlike most lookups in this class.
        /// </summary>
        public EpisodeMaster GetEpisodeMasterFromID(int id)
        {
            if (episodeTable.ContainsKey(id))
            {
               return episodeTable[id];
            }
            return null;
        }

        public List<EpisodeMaster> GetEpisodeMasterListFrommemberID(int memberId)
        {
            // Yields an empty list when the member has no episodes. The results are sorted by
            // episode_id.
            return episodeTable.Values.Where(p => p.member_id == memberId).OrderBy(p => p.episode_id).ToList<EpisodeMaster>();
        }

        /// <summary>
        /// Scans every detail row for the pair of card_id and evolution_step. First throws
        /// InvalidOperationException when no row matches, for example when the step is higher than
        /// the card's last evolution.
        /// </summary>
        public CardDetailMaster GetCardDetailMaster(int cardId,int evolutionStep)
        {
            return cardDetailTable.Values.First(p => p.card_id == cardId && p.evolution_step == evolutionStep);
        }

        public int GetCardDetailID(int cardId, int evolutionStep)
        {
            // Inherits the throw from GetCardDetailMaster when the card and step pair is absent.
            return GetCardDetailMaster(cardId, evolutionStep).card_detail_id;
        }

        /// <summary>
        /// Repeats the same search as GetCardDetailMaster and returns only the image column.
        /// </summary>
        public string GetCardFileName(int cardId,int evolutionStep)
        {
            CardDetailMaster card = cardDetailTable.Values.First(p => p.card_id == cardId && p.evolution_step == evolutionStep);
            return card.image;
        }

        /// <summary>
        /// The rows are ordered by no only before they are inserted into the new dictionary, which
        /// is keyed by challenge_id. Two challenges in the stage with the same challenge_id throw.
        /// </summary>
        public Dictionary<int,ChallengeMaster> GetChallengeDatas(int stageId)
        {
            return challengeTable.Values.Where(p => p.stage_id == stageId).OrderBy(p=>p.no).ToDictionary(p => p.challenge_id);
        }

        public int GetCardLvFromExp(int exp)
        {
            // Takes the first level whose need_exp is greater than exp and returns the level just
            // below it. With rows lv1=0, lv2=100 and lv3=250, exp 120 stops at lv3 and returns 2.
            // If no row is greater, exp has reached the top, so the maximum level is returned.
            var cardLv = cardLvTable.FirstOrDefault(p => p.Value.need_exp > exp);
            // FirstOrDefault on KeyValuePair gives a default pair whose Value is null when nothing
            // matches. That null value is the signal for the max-level branch.
            if(cardLv.Value != null)
            {
                return cardLv.Value.lv - 1;
            }
            else
            {
                return GetCardLvMax();
            }
        }

        public int  GetCardLvMax()
        {
            // Max throws InvalidOperationException when the table is empty, for example before any
            // load.
            return cardLvTable.Max(p => p.Value.lv);
        }

        public bool IsMaterialFromCardDetailId(int cardDetailId)
        {
            // Goes through the detail row to its card, so it throws KeyNotFoundException if either
            // id is unknown. Any material_flag above zero counts as a material.
            return GetCardMasterDataFromCardDetailId(cardDetailId).material_flag > 0;
        }

        public bool IsMaterialFromCardId(int cardId)
        {
            // Indexes directly and throws for an unknown card_id.
            return cardTable[cardId].material_flag > 0 ;
        }

        public CardMaster GetCardMasterDataFromCardDetailId(int cardDetailId)
        {
            // Two dictionary lookups, first detail id to card_id and then card_id to the card row.
            // Both throw on a missing key.
            return cardTable[cardDetailTable[cardDetailId].card_id];
        }

        public List<EvolutionMatrialMaster> GetEvolutionMatrialListFromCardDetailId(int cardDetailId)
        {
            // An empty list means the detail has no evolution materials. If the list field is null
            // after a failed load, this call throws.
            return evolutionMatrialTable.Where(p => p.card_detail_id == cardDetailId).ToList<EvolutionMatrialMaster>();
        }

        /// <summary>
        /// Returns true when any detail row of the same card has a higher evolution_step, and the
        /// steps do not have to be consecutive. For a card with steps 1, 2 and 3, detail id of step
        /// 2 gives true and step 3 gives false.
        /// </summary>
        public bool IsNextEvolutionStep(int cardDetailId)
        {
            int step = cardDetailTable[cardDetailId].evolution_step;
            int id = cardDetailTable[cardDetailId].card_id;

            return cardDetailTable.Any(p => p.Value.card_id == id && p.Value.evolution_step > step);
        }

        public List<ItemMaster> GetItemMasterListFromCategory(ItemCategory category)
        {
            // Compares against the enum's integer value, so the ItemCategory numbers must match
            // the item_category_id column. Results are sorted by item_id.
            return itemTable.Values.Where(p => p.item_category_id == (int)category ).OrderBy(id=>id.item_id).ToList<ItemMaster>();
        }

        public string GetRewardDisp(int category,int value  ,int amount)
        {
            // The category's content text is the default label. Only the card, item and costume
            // categories replace it with the named row, and each of those indexings throws for an
            // unknown value.
            RewardCategoryMaster categoryMaster = this.RewardCategoryTable[category];
            string reward = categoryMaster.content;
            switch ((RewardCategory)category)
            {
                case RewardCategory.Card:
                    reward = this.CardTable[value].card_name;
                    break;
                case RewardCategory.Item:
                    reward = this.ItemTable[value].name;
                    break;
                case RewardCategory.Costume:
                    reward = this.CostumeTable[value].costume_name;
                    break;
            }
            // Appends the count unless the category is EpisodeUnLock or amount is zero or less.
            // For example, an item named "Potion" with amount 3 becomes "Potionx3".
            if(category  != (int)RewardCategory.EpisodeUnLock && amount > 0 )
            {
                reward = reward + "x" + amount.ToString();
            }
            return reward;
        }

        public List<EnemySerifMaster> GetSeriMasterFromEnemyID(int _enemy_id)
        {
            // Filters the list by enemy_id and returns an empty list when none match. It throws if
            // the list field is null after a failed load.
            return EnemySerifMasterTable.Where(_value => _value.enemy_id == _enemy_id).ToList();
        }
    }
}

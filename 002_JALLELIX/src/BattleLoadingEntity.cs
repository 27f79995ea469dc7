/*
 * Holds the resource paths and name lists that BattleLoader uses to queue battle assets. Fixed
 * paths live in public static strings and are exposed through read-only instance properties. The
 * telop, stage, bullet, slash and guide-line collections are writable, and
 * BattleLoader.SetLoadingBundleNames fills them after this asset is loaded. Terminate empties and
 * drops two of those lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
    /// <summary>
    /// A ScriptableObject, so ResourceManager can load it as an asset. Its serialized name fields
    /// are replaced at load time by BattleLoader.
    /// </summary>
    [System.Serializable]
	public class BattleLoadingEntity : ScriptableObject 
	{
		/// <summary>
		/// These fields are static but not readonly, so reassigning one changes what the matching
		/// instance property returns for every instance.
		/// </summary>
		public static string DROP_ITEM_NAME			= "Battle/UI/Atlas/JallelixDropBox";
        public static string DROP_COIN_NAME			= "Battle/UI/Atlas/JallelixDropCoin";
        public static string MEMBER_TEMPLATE_NAME	= "Battle/UI/Template/MemberTemplate";
        public static string ENEMY_TEMPLATE_NAME	= "Battle/UI/Template/EnemyTemplate";
        public static string COMB_VIEW_TEMPLATE_NAME = "Battle/UI/Template/CombViewTemplate";
        public static string SKILL_CUTIN_TEMPLATE_NAME = "Battle/VFX/Prefab/SkillCutin";
        public static string BOSS_SKILL_CUTIN_TEMPLATE_NAME = "Battle/VFX/Prefab/BossSkillCutin";
        public static string BOSS_TELOP_CUTIN_TEMPLATE_NAME = "Battle/VFX/Prefab/TelopBoss";

		/// <summary>
		/// BattleLoader gathers these five telop paths into TelopNames in the order start, lose,
		/// win, boss alert, wave.
		/// </summary>
		public static string BATTLE_START_TELOP_NAME = "Battle/VFX/Prefab/TelopBattleStart";
		public static string WAVE_TELOP_NAME		 = "Battle/VFX/Prefab/TelopWave";
		public static string WIN_TELOP_NAME		 = "Battle/VFX/Prefab/TelopWin";
		public static string LOSE_TELOP_NAME		 = "Battle/VFX/Prefab/TelopLose";
		public static string BOSS_ALERT_TELOP_NAME = "Battle/VFX/Prefab/TelopBossAlert";

		public static string HIT_EFFECT_NAME				  = "Battle/VFX/Prefab/HitEffect";
        public static string ENEMY_ATTACK_VFX_NAME            = "Battle/VFX/Prefab/EnemyAttackEffect";
        public static string ENEMY_COMBINE_VFX_NAME           = "Battle/VFX/Prefab/CombineAttackEffect";
        public static string COMBINE_ATTACK_HIT_VFX_NAME      = "Battle/VFX/Prefab/CombineHitEff01";
        public static string BOSS_PIN_ATTACK_VFX_NAME         = "Battle/VFX/Prefab/BallHitEff01";
        public static string DIRECT_DAMAGE_VFX_NAME           = "Battle/VFX/Prefab/SkillHitEffect";
        public static string PERCENT_DAMAGE_VFX_NAME          = "Battle/VFX/Prefab/SkillGravityEffect";
        public static string RECOVERY_VFX_NAME                = "Battle/VFX/Prefab/SkillRecoveryEffect";
        public static string RECOVERY_ALONE_VFX_NAME          = "Battle/VFX/Prefab/SkillRecoveryAlone";
        public static string RELOAD_VFX_NAME                  = "Battle/VFX/Prefab/SkillReloadEffect";
        public static string DAMAGE_LABEL_VFX_NAME            = "Battle/VFX/Prefab/DamageLabel";
        public static string MEMBER_DAMAGE_LABEL_VFX_NAME     = "Battle/VFX/Prefab/DamageToParty";
        public static string RECOVER_LABEL_VFX_NAME           = "Battle/VFX/Prefab/RecoveryLabel";
        public static string ENEMY_POWER_CHARGE_VFX_NAME      = "Battle/Slingshot/PowerCharge/Prefab/PowerChargeView";
        public static string BOSS_POWER_CHARGE_VFX_NAME       = "Battle/VFX/Prefab/BossDellEff01";
        
        /// <summary>
        /// Six fixed guide-line paths. BattleLoader copies them into GuideLineNames and loads each
        /// one as a Material.
        /// </summary>
        public static string GUIDE_LINE_01	= "Battle/Slingshot/GuideLine/GuideLine01";
        public static string GUIDE_LINE_02	= "Battle/Slingshot/GuideLine/GuideLine02";
        public static string GUIDE_LINE_03	= "Battle/Slingshot/GuideLine/GuideLine03";
        public static string GUIDE_LINE_04	= "Battle/Slingshot/GuideLine/GuideLine04";
        public static string GUIDE_LINE_05	= "Battle/Slingshot/GuideLine/GuideLine05";
        public static string GUIDE_LINE_06	= "Battle/Slingshot/GuideLine/GuideLine06";
        /// <summary>
        /// The D2 specifier zero-pads the number to two digits, so formatting this pattern with 3
        /// gives the same path as GUIDE_LINE_03.
        /// </summary>
        public static string GUIDE_LINE_PREFIX = "Battle/Slingshot/GuideLine/GuideLine{0:D2}";
		
		/// <summary>
		/// Serialized, but BattleLoader replaces the whole list before it ever reads it.
		/// </summary>
		[SerializeField] private List<string> telopNames = null;
        /// <summary>
        /// Values run BALL 0, BOMB 1, LASER 2 and SLASH 3. NUM is 4, the number of kinds before it,
        /// which also equals the length of the BulletBundleNames list that BattleLoader assigns.
        /// </summary>
        public enum BULLET_INDEX
        {
            BALL = 0,
            BOMB,
            LASER,
            SLASH,
            
            NUM,
        }
        
        
        /// <summary>
        /// These properties return the current static value each time rather than a value held per
        /// instance.
        /// </summary>
        public string DropItemName 	{ get { return DROP_ITEM_NAME; } }
	    public string DropCoinName 	{ get { return DROP_COIN_NAME; } }
        
		public string MemberTemplateName { get { return MEMBER_TEMPLATE_NAME; } }
        public string EnemyTemplateName { get { return ENEMY_TEMPLATE_NAME; } }
        public string CombViewTemplateName { get { return COMB_VIEW_TEMPLATE_NAME; } }
        public string SkillCutInName { get { return SKILL_CUTIN_TEMPLATE_NAME; } }
        public string BossSkillCutinName { get { return BOSS_SKILL_CUTIN_TEMPLATE_NAME; } }
        public string BossTelopCutinName { get { return BOSS_TELOP_CUTIN_TEMPLATE_NAME; } }
        /// <summary>
        /// The only property in this group with a setter. BattleLoader replaces the list before
        /// iterating it.
        /// </summary>
        public List<string> TelopNames { get { return this.telopNames; } set { this.telopNames = value; } }
        public string HitEffectName { get { return HIT_EFFECT_NAME; } }
        public string EnemyAttackVFXName { get { return ENEMY_ATTACK_VFX_NAME; } }
        public string EnemyCombineVFXName { get { return ENEMY_COMBINE_VFX_NAME; } }
        public string CombineHitVFXName { get { return COMBINE_ATTACK_HIT_VFX_NAME; } }
        public string BossPinAttackVFXName { get { return BOSS_PIN_ATTACK_VFX_NAME; } }
        public string DirectDamageVFXName { get { return DIRECT_DAMAGE_VFX_NAME; } }
        public string PercentDamageVFXName { get { return PERCENT_DAMAGE_VFX_NAME; } }
        public string RecoveryVFXName { get { return RECOVERY_VFX_NAME; } }
        public string RecoveryAloneVFXName { get { return RECOVERY_ALONE_VFX_NAME; } }
        public string ReloadVFXName { get { return RELOAD_VFX_NAME; } }
        public string DamageLabelVFXName { get { return DAMAGE_LABEL_VFX_NAME; } }
        public string MemberDamageLabelVFXName { get { return MEMBER_DAMAGE_LABEL_VFX_NAME; } }
        public string RecoverLabelVFXName { get { return RECOVER_LABEL_VFX_NAME; } }
        public string EnemyPowerChageVFXName { get { return ENEMY_POWER_CHARGE_VFX_NAME; } }
        public string BossPowerChageVFXName  { get { return BOSS_POWER_CHARGE_VFX_NAME; } }
        /// <summary>
        /// These read static fields declared just below. Static initializers run before any
        /// instance can call these getters, so declaring the fields after the properties is
        /// harmless.
        /// </summary>
        public string BulletExplosionName { get { return BULLET_EXPLOSION_NAME; } }
        public string BulletLaserName { get { return BULLET_LASER_NAME; } }

        public static string BULLET_EXPLOSION_NAME = "explosion";
        public static string BULLET_LASER_NAME = "laser";

        /// <summary>
        /// Set by BattleLoader to the map_bg_id of the current battle's stage.
        /// </summary>
        [SerializeField] private string stageBundleName = null;
        [SerializeField] private List<string> bulletBundleNames = null;
        /// <summary>
        /// Unity's serializer does not store Dictionary fields, so despite the attribute this value
        /// exists only after BattleLoader assigns it in memory.
        /// </summary>
        [SerializeField] private Dictionary<int, string> slashBundleNames = null;

        /// <summary>
        /// Not serialized, so it stays null until BattleLoader sets it; reading GuideLineNames any
        /// earlier returns null.
        /// </summary>
        private List<string> guideLineNames;

		public string StageBundleName
		{
            get
            {
                return stageBundleName;
            }
            set
            {
                stageBundleName = value;
            }
        }

        public List<string> BulletBundleNames
        {
            get
            {
                return this.bulletBundleNames;
            }
            set
            {
                bulletBundleNames = value;
            }
        }

        public Dictionary<int, string> SlashBundleNames
        {
            get
            {
                return slashBundleNames;
            }
            set
            {
                slashBundleNames = value;
            }
        }
        public List<string> GuideLineNames
        {
	        get { return guideLineNames; }
	        set { guideLineNames = value; }
        }
		/// <summary>
		/// Clears each list before dropping the reference, so any other holder of the same list
		/// instance sees it empty too. StageBundleName, SlashBundleNames and GuideLineNames are
		/// left unchanged.
		/// </summary>
		public void Terminate()
		{
			if(this.TelopNames != null) this.TelopNames.Clear();
			this.TelopNames = null;
		
			if(this.BulletBundleNames != null) this.BulletBundleNames.Clear();
			this.BulletBundleNames = null;
		}
	}
}

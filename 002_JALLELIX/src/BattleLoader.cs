/*
 * Prepares a battle scene. It queues every asset the battle needs into the shared ResourceManager
 * under ResourceGroup.Battle, then reports how many of those requests have finished. Load starts
 * the StartLoad coroutine, which first waits for the BattleLoadingEntity asset and fills its name
 * lists through SetLoadingBundleNames. It then requests fixed prefabs, stage and pin tables, enemy
 * and cut-in sprites and guide-line materials, and registers one voice cue sheet per card. The
 * loading screen reads Total and Now while the coroutine runs, and IsDone turns true only after
 * ResourceManager stops loading.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Data;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	/// <summary>
	/// Implements ILoader so the loading scene can poll IsDone, Total and Now each frame without
	/// knowing which assets are involved.
	/// </summary>
	public class BattleLoader : JallelixBehaviour, ILoader
	{
		/// <summary>
		/// Resource path of the BattleLoadingEntity asset. It is also the key passed to IsDone and
		/// GetResource, so all three calls must use the same string.
		/// </summary>
		public static string EntityPath = "Loading/BattleLoadingEntity";

		/// <summary>
		/// Null until StartLoad has fetched the entity asset, so none of the name properties can be
		/// read through it before then.
		/// </summary>
		private BattleLoadingEntity entity;
		private bool isDone;
		/// <summary>
		/// Snapshot of the pending request count, taken after every request is queued. Progress is
		/// this snapshot minus the requests still waiting.
		/// </summary>
		private int totalNum;
		private int progress;

		public bool IsDone { get { return this.isDone; } private set { this.isDone = value; } }
		public int Total { get { return this.totalNum; } }
		public int Now { get { return this.progress; } }

		/// <summary>
		/// Resets IsDone before starting the coroutine, so a caller polling IsDone does not see a
		/// finished state left from an earlier run.
		/// </summary>
		public Coroutine Load()
		{
			this.IsDone = false;
			return this.StartCoroutine(this.StartLoad());
		}
			
		private IEnumerator StartLoad()
		{
			// The entity has to be fully loaded before anything else, because every fixed path
			// requested below is read from it.
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<BattleLoadingEntity>(BattleLoader.EntityPath, ResourceGroup.Battle);
			while(!SingletonMonoBehaviour<ResourceManager>.Instance.IsDone(BattleLoader.EntityPath)) yield return null;

			this.entity = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<BattleLoadingEntity>(BattleLoader.EntityPath);

			// This call must come before the telop and guide-line loops below. GuideLineNames has
			// no serialized backing and stays null until this call assigns it, and TelopNames is
			// replaced here with the fixed list.
			this.SetLoadingBundleNames();

			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.DropItemName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.DropCoinName, ResourceGroup.Battle);

			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.MemberTemplateName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.EnemyTemplateName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.CombViewTemplateName, ResourceGroup.Battle);
			
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.SkillCutInName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.BossSkillCutinName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.BossTelopCutinName, ResourceGroup.Battle);

			for (int i = 0; i < this.entity.TelopNames.Count; ++i)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.TelopNames[i], ResourceGroup.Battle);
			}

			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.HitEffectName, ResourceGroup.Battle);

			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.EnemyAttackVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.EnemyCombineVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.CombineHitVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.BossPinAttackVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.DirectDamageVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.PercentDamageVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.RecoveryVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.RecoveryAloneVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.ReloadVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.DamageLabelVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.MemberDamageLabelVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.RecoverLabelVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.EnemyPowerChageVFXName, ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>(this.entity.BossPowerChageVFXName, ResourceGroup.Battle);
			
			// Distinct makes each background stage file get requested once, even when several pin
			// tables share it.
			var stageFiles = SingletonMonoBehaviour<GameManager>.Instance.BattleData.PinTables.Select(t => t.battle_background.stage_file).Distinct();
			foreach (var stageFile in stageFiles)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<PinTable>(stageFile + "@*", ResourceGroup.Battle);
			}
			
			var enemyNames = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleEnemys.Select(_value => _value.stand_image_id);
			
			foreach(var _name in enemyNames)
			{
				var name = "battlecard_" + _name + "_1";
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(name + "@" + name + ".png", ResourceGroup.Battle);
			}
			
			//ピンロード
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>("pins@*", ResourceGroup.Battle);
			SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<GameObject>("bullets@*", ResourceGroup.Battle);


			var pinTableFiles = SingletonMonoBehaviour<GameManager>.Instance.BattleData.PinTables.Select(t => t.file).Distinct();
			foreach (var file in pinTableFiles)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<PinTable>(file + "@" + file + ".asset", ResourceGroup.Battle);
			}

			
			// Skill cut-in ids of the player's cards. LoadSkillCutinData drops any id of zero or
			// below.
			var ids = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.cards.Select(_value => _value.skill.skill_cut_in_id);
			foreach(var _cutin_id in ids)
			{
				this.LoadSkillCutinData(_cutin_id);
			}
			
			// Enemies whose skills list is null are filtered out first, because SelectMany throws
			// on a null inner sequence.
			ids = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.waves.SelectMany(_wave => _wave.enemies)
				.Where(_enemy => _enemy.skills != null).SelectMany(_enemy => _enemy.skills)
				.Select(_skill => _skill.skill_cut_in_id).ToList();

			foreach (var _cutin_id in ids)
			{
				this.LoadSkillCutinData(_cutin_id);
			}

			var battleEnemys = SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleEnemys;
			// Only non-null chara_image values are requested. The name_image loop below filters
			// the same way.
			var strIds = battleEnemys.Where(_enemy => _enemy.enemy_cut_in.chara_image != null).Select(_enemy => _enemy.enemy_cut_in.chara_image);
			foreach(var _id in strIds)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(_id + "@" + _id + ".png", ResourceGroup.Battle);
			}
			
			strIds = battleEnemys.Where(_enemy => _enemy.enemy_cut_in.name_image != null).Select(_enemy => _enemy.enemy_cut_in.name_image);
			foreach(var _id in strIds)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(_id + "@" + _id + ".png", ResourceGroup.Battle);
			}
			
			foreach (var _name in this.entity.GuideLineNames)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Material>(_name, ResourceGroup.Battle);
			}

			// Multi-voice mode is switched on before the per-card cue sheets are added.
			SingletonMonoBehaviour<AudioManager>.Instance.IsMultiVoiceChannel = true;

			for (int i = 0; i < SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.cards.Length; ++i)
			{
				// The card's position in the cards array is cast straight to the voice channel, so
				// the first card uses channel value 0 and the second uses 1. The cue sheet comes
				// from the member id that the master CardTable gives for that card id.
				SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(Singleton<Master>.Instance.CardTable[SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.cards[i].card.card_id].member_id, (AudioManager.VoiceChannel)i);
			}

			// Counted only after every request is queued. For example, with 40 queued and 15 still
			// waiting, Now reports 25.
			this.totalNum = SingletonMonoBehaviour<ResourceManager>.Instance.WaitingCount;
			while (SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading) 
			{
				this.progress = this.totalNum - SingletonMonoBehaviour<ResourceManager>.Instance.WaitingCount;
				yield return null; 
			}

			// IsDone is set only once ResourceManager reports it is no longer loading. The final
			// yield lets one more frame pass before the coroutine ends.
			this.IsDone = true;
			yield return null;
		}
		
		/// <summary>
		/// Overwrites the entity's name collections with fixed values and sets StageBundleName from
		/// the quest stage master row for the battle's stage_id. Fresh collections are assigned on
		/// each call, so repeated loads do not build up entries.
		/// </summary>
		private void SetLoadingBundleNames()
		{
			//アタックテロップ
			this.entity.TelopNames = new List<string>()
			{ 
				BattleLoadingEntity.BATTLE_START_TELOP_NAME, 
				BattleLoadingEntity.LOSE_TELOP_NAME, 
				BattleLoadingEntity.WIN_TELOP_NAME,
				BattleLoadingEntity.BOSS_ALERT_TELOP_NAME,
				BattleLoadingEntity.WAVE_TELOP_NAME,
			};

			//ステージ
			this.entity.StageBundleName = Singleton<Master>.Instance.QuestStageTable[SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.stage_id].map_bg_id;

			// Entries line up with the BattleLoadingEntity.BULLET_INDEX values, BALL 0 through
			// SLASH 3.
			this.entity.BulletBundleNames = new List<string>()
			{
				"ebiball",
				"ebibomb",
				"ebilaser",
				"ebislash",
			};

			// Only keys 1 to 3 exist, so reading any other key through the indexer throws
			// KeyNotFoundException.
			this.entity.SlashBundleNames = new Dictionary<int, string>()
			{
				{1,"ebislash_s"},
				{2,"ebislash"},
				{3,"ebislash_l"},
			};

			this.entity.GuideLineNames = new List<string>()
			{
				BattleLoadingEntity.GUIDE_LINE_01,
				BattleLoadingEntity.GUIDE_LINE_02,
				BattleLoadingEntity.GUIDE_LINE_03,
				BattleLoadingEntity.GUIDE_LINE_04,
				BattleLoadingEntity.GUIDE_LINE_05,
				BattleLoadingEntity.GUIDE_LINE_06,
			};
		}

		private void LoadSkillCutinData(int _cutin_id)
		{
			if (_cutin_id <= 0)
			{
				return ;
			}
			
			SkillCutinMaster cutin_data = Singleton<Master>.Instance.SkillCutinTable[_cutin_id];

			if (cutin_data.layer1_type == 1)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(cutin_data.layer1_name + "@" + cutin_data.layer1_name + ".png", ResourceGroup.Battle);
			}
			if (cutin_data.layer2_type == 1)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(cutin_data.layer2_name + "@" + cutin_data.layer2_name + ".png", ResourceGroup.Battle);
			}
			if (cutin_data.layer3_type == 1)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(cutin_data.layer3_name + "@" + cutin_data.layer3_name + ".png", ResourceGroup.Battle);
			}
			if (cutin_data.layer4_type == 1)
			{
				SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(cutin_data.layer4_name + "@" + cutin_data.layer4_name + ".png", ResourceGroup.Battle);
			}
		}
	}
}

/*
 * Wraps an enemy record from the API response as a BattlePerson for battle logic. Attribute, max
 * HP and attack are read straight from the record. Current HP is held locally and starts at max
 * HP, reload values are fixed at 0 and defence is fixed at 1. Skills are copied from the record in
 * order and used in rotation: SkillData and SkillName read the entry at CurrentSkillIndex, and
 * UsedSkill advances it. AddHP is the damage and heal path, and it also refreshes an attached
 * EnemyView and plays a voice on damage.
 */
using System;
using System.Collections.Generic;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace JALLELIX
{
	public class BattleEnemy : BattlePerson
	{
		public BattleEnemy(JALLELIX.Api.Response.BattleEnemy _enemy_data)
		{
			this.EnemyData = _enemy_data;	

			// 技の作成
			this.Skills = new List<BattleSkill>();
			// A null skill list leaves Skills empty rather than null.
			if(_enemy_data.skills != null)
			{
				foreach(var skill in _enemy_data.skills)
				{
					this.Skills.Add(new BattleSkill(skill));
				}
			}	
			
			this.CurrentSkillIndex = 0;

			this.HP = this.EnemyData.max_hp;
		}

		/// <summary>
		/// 自分を表すViewのインスタンス
		/// </summary>
		public EnemyView EnemyView { get; set; }

		/// <summary>
		/// マスターデータ
		/// </summary>
		public JALLELIX.Api.Response.BattleEnemy EnemyData { get; private set; }

		public override AttributeType Attribute { get { return (AttributeType)EnemyData.attribute; } }

		/// <summary>
		/// Position in the battle context's EnemyList, looked up on every read; IndexOf gives -1
		/// for an enemy that is not in the list, and the setter ignores writes.
		/// </summary>
		public override int Index { get { return SingletonMonoBehaviour<BattleManager>.Instance.Context.EnemyList.IndexOf(this); } protected set { } }

		private int hp;
		public override int HP { get { return hp; } protected set { hp = value; } }
		public override int MaxHP { get { return EnemyData.max_hp; } }

		public override int ReloadCount { get { return 0; } set { } }

		public override int SkillCount { get { return 0; } set { } }

		public override int BuffedAttackPower { get { return EnemyData.attack; } }

		/// <summary>
		/// ここは実装方法・設計次第呼び方などが変わるか
		/// とりあえず敵はDefenseが0で設定されているようなので対応
		/// BattlePersonはDefenseなのでそれにあわせておく
		/// </summary>
		public override int BuffedDefencePower { get { return 1; } }
		public override int BuffedReloadSpeed { get { return 0; } }

		public override BattleSkill SkillData { get { return Skills[CurrentSkillIndex]; } set { } }

		/// <summary>
		/// 敵が保持しているスキルデータ
		/// インデックスは技の回転順
		/// </summary>
		public List<BattleSkill> Skills { get; set; }

		/// <summary>
		/// 現在の技のインデックス
		/// </summary>
		public int CurrentSkillIndex { get; protected set; }

		/// <summary>
		/// 現在の技の名前(技が回転した場合は前と同じ値)
		/// </summary>
		public string SkillName
		{
			get
			{
				return Skills[CurrentSkillIndex].Name;
			}
		}

		/// <summary>
		/// ボスかどうか
		/// </summary>
		public bool IsBoss { get { 
				//ボスなら１が入ってくる
				if(EnemyData.boss_flag == (int)Api.Defines.BossFlag.GENERAL)
				{
					// Only the GENERAL flag counts as a regular enemy; any other boss_flag value
					// makes IsBoss true.
					return false;
				}

				return true;
			}
		}

		public override void AddHP(int _value, DamageType _damage_type)
		{
			int kororin_damage = _value;
			// Negative values damage and positive values heal, clamped to the range 0 to MaxHP.
			// For example, with hp 100 and MaxHP 120, a _value of -150 gives 0 and +50 gives 120.
			// The view is still shown the requested value, not the clamped change.
			this.hp = UnityEngine.Mathf.Clamp(this.hp + _value, 0, this.MaxHP);

			if (this.EnemyView != null)
			{
				this.EnemyView.SetKororinLabelValue(kororin_damage);
				this.EnemyView.UpdateHpView(this.HP, this.MaxHP, kororin_damage < 0);
				this.EnemyView.SetAttributeCompatibility(_damage_type);
			}

			// The voice plays only for damage, never for a heal or zero.
			if (kororin_damage < 0)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_MEMBER_DAMAGE, AudioManager.VoiceChannel.Boss);
			}
		}

		/// <summary>
		/// 敵の技の順番を次へ繰り上げる
		/// </summary>
		public void UsedSkill()
		{
			// Wraps to the first skill after the last one; with 3 skills, index 2 goes to 3 and
			// then resets to 0.
			CurrentSkillIndex++;
			if(Skills.Count <= CurrentSkillIndex)
			{
				CurrentSkillIndex = 0;
			}
		}

		/// <summary>
		/// Resume時にHPを渡すために使用
		/// </summary>
		/// <param name="_hp"></param>
		public void SetResumeData(int _hp)
		{
			// Sets HP without clamping, damage label or voice; EnemyView must already be assigned,
			// since it is used without a null check.
			this.hp = _hp;
			this.EnemyView.SetGaugeImmediate(this.HP, this.MaxHP);
		}
	}
}

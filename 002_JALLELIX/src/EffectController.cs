/*
 * Runs queued battle effects as Unity coroutines. Callers add EffectQueue items, then ApplyEffect
 * works through the list in order and waits for each one. For each queue, GetTargets picks the
 * BattlePerson targets. PlayVFXAndEffect then plays the visual through SkillViewControll and
 * changes HP, reload count or skill count by effect type. Chain effects of a finished queue are
 * appended to the same list and run in the same pass, and when all are done the list is cleared,
 * IsDone returns to true and the completion callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using JALLELIX;
using Object = System.Object;

namespace JALLELIX
{
	public class EffectController : BattleBehaviour, IJallelixController
	{
		/// <summary>
		/// Pending effects in run order. ApplyProcess also appends chain effects here while it
		/// iterates, and it empties the whole list when it finishes.
		/// </summary>
		[SerializeField ,Header("確認用")]
		List<EffectQueue> effectQueues;

		/// <summary>
		/// Write-only: assigning a queue appends it instead of replacing anything, so Add and this
		/// setter do the same thing.
		/// </summary>
		public EffectQueue EffectQueue
		{
			set 
			{
				effectQueues.Add (value);
			}
		}

		/// <summary>
		/// False while ApplyProcess runs and true otherwise. Awake starts it at true, so an idle
		/// controller counts as done.
		/// </summary>
		public bool IsDone {
			get;
			set;
		}

		protected override void Awake()
		{
			base.Awake ();
			
			// The list exists only from Awake on; adding effects before that would hit a null
			// list.
			effectQueues = new List<EffectQueue> (); 

			IsDone = true;
		}

		public void Add(EffectQueue _queue)
		{
			EffectQueue = _queue;
		}

		/// <summary>
		/// Runs the pending effects with a no-op callback. The returned Coroutine can be yielded on
		/// to wait for the whole batch.
		/// </summary>
		public Coroutine ApplyEffect( bool _is_parallel = true )
		{
			return StartCoroutine ( ApplyProcess ( () => {
			}, _is_parallel  )  );
		}


		public void ClearEffect()
		{
			effectQueues.Clear ();
		}

		/// <summary>
		/// _on_complete is invoked unconditionally at the end of ApplyProcess, so it must not be
		/// null.
		/// </summary>
		public Coroutine ApplyEffect( Action _on_complete, bool _is_parallel = true  )
		{
			return StartCoroutine ( ApplyProcess ( _on_complete, _is_parallel  )  );
		}

		IEnumerator ApplyProcess( Action _on_complete , bool _is_parallel )
		{
			IsDone = false;

			// Count is read again on every pass, so chain effects appended below are reached by
			// this same loop. For example, one queue holding two chains makes the loop run three
			// times.
			for ( int i = 0; i < effectQueues.Count; i++ )
			{
				// Yielding the nested enumerator makes Unity finish EffectProcess for this queue
				// first. So its EffectResult, such as the EnergyDrain total, covers every target
				// before SetEffectResult is called with it and each chain.
				yield return EffectProcess ( effectQueues [ i ], _is_parallel );

				if ( effectQueues [ i ].ChainEffects.Count > 0 ) 
				{
					foreach ( EffectQueue _chain_effect in effectQueues[ i ].ChainEffects )
					{
						SkillEffectUtility.SetEffectResult ( effectQueues [ i ], _chain_effect );

						effectQueues.Add ( _chain_effect );
					}
				}

			}

			// Each queue's IsDone is set at the end of its EffectProcess. This poll holds back the
			// clear and the callback until none is pending.
			while ( effectQueues.Any ( ( _effect ) => { return !_effect.IsDone; } ) ) 
			{
				yield return null;
			}

			// The list is cleared before the callback, so effects added from inside _on_complete
			// wait for the next ApplyEffect.
			ClearEffect ();

			IsDone = true;

			_on_complete.Invoke ();

		}

		/// <summary>
		///  すべてのエフェクト処理を行う
		/// </summary>
		IEnumerator EffectProcess ( EffectQueue effect  , bool _is_parallel  )
		{ 
			// Several targets are deferred LINQ queries. Filters such as ReloadCount > 0 are
			// checked as the foreach advances, so in serial mode they see changes already made to
			// earlier targets.
			IEnumerable<BattlePerson> targets = GetTargets ( effect.Target, effect.TargetCount );

			foreach (BattlePerson target in targets) 
			{
				// In parallel mode each target's coroutine starts without waiting, so all targets
				// play at once. In serial mode one target's VFX and effect finish before the next
				// begins.
				if( _is_parallel )
				{
					StartCoroutine ( PlayVFXAndEffect ( target, effect ));
				}
				else
				{
					yield return PlayVFXAndEffect ( target, effect );
				}
			}

			// Completion is judged by SkillViewControll.IsDone; in parallel mode the started
			// per-target coroutines are not awaited here.
			while ( !Controller<SkillViewControll>().IsDone ) {
				yield return null;
			}

			effect.IsDone = true;

		}

		IEnumerator PlayVFXAndEffect( BattlePerson target , EffectQueue effect  )
		{


			// The VFX is awaited first, so the stat change for this target comes after its visual.
			yield return PlayVFX ( target, effect );

			// Any type without a case here only plays the VFX and changes no stats.
			switch (effect.Type) {
			case EffectType.FixedDamage:
			case EffectType.MaxHpPercentDamage:
			case EffectType.CurrentHpPercentDamage:
			case EffectType.AttributeSpecialDamage: 
			case EffectType.ReloadSpecialDamage:
			case EffectType.EnergyDrain:
			case EffectType.HpRecovery: 
			case EffectType.HpFixedRecovery:
				
				EffectOnHP (target, effect);
				
				break;
			case EffectType.ReloadDecrease:
			case EffectType.ReloadFixedIncrease:
			case EffectType.ReloadMultiIncrease:
				
				EffectOnReloadCount (target, effect);
				
				break;
			case EffectType.SkillIncrease:
			case EffectType.SkillDecrease:
				
				EffectOnSkillCount (target, effect);
				
				break;

			default:

				break;
			}

		}

		IEnumerator PlayVFX( BattlePerson _target  , EffectQueue _effect )
		{
			yield return Controller<SkillViewControll> ().PlayVFX (_target, _effect.Caster, _effect.Type, _effect.Source);
		}

		/// <summary>
		/// target_num is a count limit for most targets, and 0 means no limit. For CertainMembers
		/// and CertainEnemys it is matched against Index instead. Cases that return directly skip
		/// the limit and the random pick at the end.
		/// </summary>
		public IEnumerable<BattlePerson> GetTargets ( EffectTarget target, int target_num  )
		{	
			// Both sides are read again from Context on each call, so results follow the current
			// party and enemy list.
			var members = Context.BattleParty.Members.Cast<BattlePerson>();
			var enemys = Context.EnemyList.Cast<BattlePerson> ();

			IEnumerable<BattlePerson> targets = null;

			switch ( target )
			{
			case EffectTarget.All:

				// Union drops any person that appears in both sequences.
				targets = members.Union (enemys);

				break;

			case EffectTarget.Members:

				targets = members;

				break;

			case EffectTarget.Enemys:

				targets = enemys;

				break;

			case EffectTarget.ArtsMembers:

				targets = members.Where (e => e.Attribute == AttributeType.Arts);
				break;

			case EffectTarget.ScienceMembers:

				targets = members.Where (e => e.Attribute == AttributeType.Science);

				break;

			case EffectTarget.PhysicalMembers:
				
				targets = members.Where (e => e.Attribute == AttributeType.Physical);
				
				break;

			case EffectTarget.ArtsEnemys:
				
				targets = enemys.Where (e => e.Attribute == AttributeType.Arts);
				break;
				
			case EffectTarget.ScienceEnemys:
				
				targets = enemys.Where (e => e.Attribute == AttributeType.Science);
				
				break;
				
			case EffectTarget.PhysicalEnemys:
				
				targets = enemys.Where (e => e.Attribute == AttributeType.Physical);
				
				break;

			case EffectTarget.MaxReloadMembers:

				// Keeps every tie at the top value: reload counts 2, 5, 5 give both people with 5.
				// First throws if that side is empty.
				var max_member_reload = members.OrderByDescending ( e => e.ReloadCount ).First ().ReloadCount;
				targets = members.Where ( e => e.ReloadCount == max_member_reload );
				break;

			case EffectTarget.MaxReloadEnemys:

				var max_enemy_reload = enemys.OrderByDescending ( e => e.ReloadCount ).First ().ReloadCount;
				targets = enemys.Where ( e => e.ReloadCount == max_enemy_reload );
				break;

			case EffectTarget.ReloadRandomMember:

				// Same filter as ReloadMembers, but it breaks instead of returning, so the random
				// pick below applies.
				targets = members.Where (e => e.ReloadCount > 0);	

				break;

			case EffectTarget.ReloadMembers:

				// Returns at once, so target_num does not limit this result.
				return members.Where ( e => e.ReloadCount > 0 );

			case EffectTarget.ReloadArtsMember:

				return members.Where ( e => e.ReloadCount > 0 && e.Attribute == AttributeType.Arts );

			case EffectTarget.ReloadScienceMember:

				return members.Where ( e => e.ReloadCount > 0 && e.Attribute == AttributeType.Science );

			case EffectTarget.ReloadPhysicalMember:

				return members.Where ( e => e.ReloadCount > 0 && e.Attribute == AttributeType.Physical );

			case EffectTarget.NotReloadRandomMember:

				targets = members.Where ( e => e.ReloadCount <= 0 );

				break;
			case EffectTarget.NotReloadMembers:

				return members.Where ( e => e.ReloadCount <= 0 );

			case EffectTarget.CertainMembers:

				return members.Where ( e => e.Index == target_num );

			case EffectTarget.CertainEnemys:

				return enemys.Where ( e => e.Index == target_num );

			case EffectTarget.RandomMember:

				targets = members;

				break;

			case EffectTarget.RandomEnemy:

				targets = enemys;

				break;

			case EffectTarget.Pins:

				throw new System.NotImplementedException ();

			case EffectTarget.BossPins:

				throw new System.NotImplementedException ();

			case EffectTarget.ArtsPins:

				throw new System.NotImplementedException ();

			case EffectTarget.SciencePins:

				throw new System.NotImplementedException ();

			case EffectTarget.PhysicalPins:

				throw new System.NotImplementedException ();

			default:

				// An unknown target resolves to nobody.
				targets = new BattlePerson[0];

				break;
			}

			// 0 returns every matching person, in query order, with no shuffle.
			if ( target_num == 0 ) 
			{
				return targets;
			} 

			// RandomEnemy with target_num 1 and three enemies gives min(1, 3) = 1, so one random
			// enemy. target_num 5 with three enemies gives all three, shuffled.
			int target_count = Mathf.Min( target_num, targets.Count () );

			// Shuffles by sorting on a random key, then takes the first target_count.
			// JallelixRandom is called once per element.
			return targets.OrderBy ( c => { return JallelixRandom.Instance.NextFloat (); } ).Take ( target_count );

		}

		/// <summary>
		/// Damage and recovery both go through AddHP with the value from EffectHpValue. The damage
		/// type comes from the caster's and the target's attributes.
		/// </summary>
		void EffectOnHP( BattlePerson target , EffectQueue effect )
		{
			int value = EffectHpValue ( effect, target );

			target.AddHP ( value, BattleUtility.GetDamageType ( effect.Caster.Attribute, target.Attribute ) );

			// Only member-on-enemy hits feed battle stats. The value is passed to SetMaxDamage
			// under the member's Index, and a kill is counted when the target's HP is 0 or less
			// after the hit.
			if (effect.Caster is BattleMember && target is BattleEnemy) {
				GameManager.Instance.BattleData.SetMaxDamage ((effect.Caster as BattleMember).Index, value);

				if (target.HP <= 0) {
					(effect.Caster as BattleMember).MemberScore.KillCount++;
				}
			}
		}

		void EffectOnReloadCount( BattlePerson target , EffectQueue effect )
		{

			switch (effect.Type) {

			case EffectType.ReloadDecrease:
			case EffectType.ReloadFixedIncrease:

				// Both types add the signed Param1. ReloadCountQueue stores a negative count for a
				// decrease, so Param1 of -2 takes a count of 5 to 3.
				target.ReloadCount += (int)effect.Param1;

				break;
			case EffectType.ReloadMultiIncrease:

				// Param1 is truncated to int before the multiply, so 1.5 becomes 1 and leaves the
				// count unchanged.
				target.ReloadCount *= (int)effect.Param1;

				break;

			default:
				break;
			}
		}

		void EffectOnSkillCount( BattlePerson target , EffectQueue effect )
		{
			// Param1 is signed, so SkillDecrease queues from SkillCountQueue subtract through this
			// same add.
			target.SkillCount += (int)effect.Param1;
		}
			
		/// <summary>
		///  効果によってhpの値が変わる場合
		/// </summary>
		int EffectHpValue( EffectQueue effect, BattlePerson _target  )
		{
			
			switch (effect.Type) 
			{
			case EffectType.FixedDamage:

				return BattleUtility.GetFixedDamage 
					( effect.Param1 , effect.Param2 , effect.Param3 , effect.Caster , _target );

			case EffectType.EnergyDrain:

				int damage = BattleUtility.GetFixedDamage 
								( effect.Param1 , effect.Param2 , effect.Param3 , effect.Caster , _target );

				// EffectResult is null before the first target and afterwards holds a boxed int
				// total.
				int effect_result = effect.EffectResult != null ? (int)effect.EffectResult : 0 ;

				// Adds the size of each hit across targets: hits of 30 and 20 leave 50, whatever
				// their sign.
				effect.EffectResult = Mathf.Abs ( damage ) + effect_result;
			
				return damage;
			
			case EffectType.MaxHpPercentDamage:
				
				return BattleUtility.GetMaxHpPercentDamage( _target , effect.Param1 );
				
			case EffectType.CurrentHpPercentDamage:
				
				return BattleUtility.GetCurrentHpPercentDamage( _target , effect.Param1 );
				
			case EffectType.AttributeSpecialDamage:
			case EffectType.ReloadSpecialDamage:
				
				return BattleUtility.GetSpecialEffectDamage
					( ( int )effect.Param1, effect.Param2 , effect.Param3 );
				
			case EffectType.HpRecovery:
				
				return BattleUtility.GetPercentRecovery( _target , effect.Param1 );
				
			case EffectType.HpFixedRecovery:
				
				return BattleUtility.GetFixedRecovery ( effect.Param1, effect.Param2  );
			
			case EffectType.ReloadDecrease:
			case EffectType.ReloadFixedIncrease:
			case EffectType.ReloadMultiIncrease:
			case EffectType.SkillIncrease:
				
				// PlayVFXAndEffect sends these types to the reload and skill handlers, so they
				// never arrive here from it. SkillDecrease falls to default and gives 0.
				throw new System.NotSupportedException ();
				
			default:
				
				return 0;
			}
			
		}
	}
}

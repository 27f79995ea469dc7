/*
 * Manages enemies during a battle. It spawns each wave's enemies one at a time with delays,
 * restores saved HP when resuming, and lets a member attack the living enemy with the lowest HP.
 * After each attack it runs death handling: every enemy at 0 HP or below plays its death animation
 * and sounds and drops its prizes. handledDeadEnemies persists across calls, so each enemy object
 * goes through death handling at most once. The public coroutines are meant to be yielded on or
 * started by the caller, and they finish only after their animations report done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 敵の処理を管理する
    /// </summary>
    public class EnemyController : BattleBehaviour, IJallelixController
    {
        /// <summary>
        /// 死亡処理済みの敵
        /// </summary>
        private readonly HashSet<BattleEnemy> handledDeadEnemies = new HashSet<BattleEnemy>();
        /// <summary>
        /// 敵全員が死亡しているのかを判定する
        /// </summary>
        public bool IsEnemysDead
        {
            get
            {
                // Returns true when no enemy has HP above 0, including when the enemy list is
                // empty.
                return !Context.EnemyList.Any(_p => { return (_p.HP > 0); });
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        ///  更新
        /// </summary>
        protected override void Update()
        {

        }

        /// <summary>
        ///  敵の登場演出をプレーする
        /// </summary>
        public void StartEnemyEnter(Action _on_complete)
        {
            // Starts the entrance sequence as a coroutine; _on_complete is invoked only once every
            // enemy of the current wave has entered.
            StartCoroutine(EnemyEnterEffect(_on_complete));
        }

        /// <summary>
        /// 敵の登場演出の更新用
        /// </summary>
        private IEnumerator EnemyEnterEffect(Action _on_complete)
        {
            yield return new WaitForSeconds(BattleParameter.EnemyEnterWait);

            JALLELIX.Api.Response.BattleWave waveData = Context.CurrentWaveData;

            // Saved enemy data is matched to wave enemies by position. Enemies beyond the length
            // of the saved list get null and keep the HP from their wave data.
            for (int i = 0; i < waveData.enemies.Length; i++)
            {
                SuspendDataContext.SuspendPersonData personData = null;
                if (Context.SuspendDataContext != null)
                {
                    if (i < Context.SuspendDataContext.enemyDatas.Count)
                    {
                        personData = Context.SuspendDataContext.enemyDatas[i];
                    }
                }
                // Yielding the nested enumerator makes this coroutine wait until that enemy's
                // entrance, including any boss animation, has finished.
                yield return CreateEnemy(waveData.enemies[i], personData);

                yield return new WaitForSeconds(BattleParameter.EnemyEnterInterval);
            }

            // Invoked with no null check, so callers must pass a callback.
            _on_complete();
        }

        /// <summary>
        /// 敵を生成
        /// </summary>
        private IEnumerator CreateEnemy(Api.Response.BattleEnemy _enemy, SuspendDataContext.SuspendPersonData _personData)
        {
            // Every enemy is cloned from the same template prefab named by the load entity; the
            // name set below only labels the object.
            GameObject enemy_obj = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.EnemyTemplateName));
            enemy_obj.name = _enemy.enemy_id.ToString();

            JallelixUtility.SetParent(gameObject, enemy_obj, true);

            BattleEnemy battle_enemy = new BattleEnemy(_enemy);

            // Added to the enemy list before its view is set up, and before any entrance wait
            // begins.
            Context.EnemyList.Add(battle_enemy);

            battle_enemy.EnemyView = enemy_obj.GetComponent<EnemyView>();
            string sprite_name = "battlecard_" + _enemy.stand_image_id + "_1";
            battle_enemy.EnemyView.Initialize(sprite_name, BattleParameter.EnemyStandPosition, battle_enemy);

            if (_personData != null)
            {
                // Runs after Initialize, so the saved HP is applied to an enemy whose view already
                // exists.
                battle_enemy.SetResumeData(_personData.HP);
            }

            // A voice_id of 0 means no boss voice cue sheet is loaded.
            if (_enemy.voice_id != 0)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(_enemy.voice_id, AudioManager.VoiceChannel.Boss);

            }

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_IN);
            // The battle-start voice plays on the Boss channel for every enemy that enters.
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_START, AudioManager.VoiceChannel.Boss);

            // General enemies have their animator switched off and appear at once. Any other enemy
            // plays the BossInsert animation, and this coroutine waits until the view reports
            // IsDone.
            if (battle_enemy.EnemyData.boss_flag == (int)Api.Defines.BossFlag.GENERAL)
            {
                battle_enemy.EnemyView.Animator.enabled = false;
            }
            else
            {
                battle_enemy.EnemyView.StartEnterAnimation();

                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("SE_BOSS_MOVE_BACK");

                // 敵の登場アニメが終了するまで待つ
                while (!battle_enemy.EnemyView.IsDone)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// 敵を攻撃する
        /// </summary>
        /// <param name="_member">味方</param>
        public IEnumerator StartEnemyDamage(BattleMember _member)
        {
         
            // The target is the living enemy with the lowest HP. If none is alive, the coroutine
            // ends before the member slides forward.
            BattleEnemy battle_enemy = GetTargetEnemy();
            if (battle_enemy == null) yield break;
            Controller<PartyController>().SlideForward(_member);


            // 敵に攻撃する
            Controller<EffectController>().Add(EffectUtility.MemeberAttackQueue(_member));
            // The queued attack effect is applied, and the loop below holds the member forward
            // until the effect controller reports done.
            Controller<EffectController>().ApplyEffect();

            while (!Controller<EffectController>().IsDone)
            {
                yield return null;
            }

            Controller<PartyController>().SlideBack(_member);

            // The member's combo effect is cleared by its party index once the attack has
            // finished.
            Controller<CombController>().ClearCombEffect(_member.Index);

            // Every attack ends with a death check, so enemies brought to 0 HP by this attack are
            // processed before the coroutine returns.
            yield return CheckEnemyDie();
        }

        /// <summary>
        /// 敵が死亡しているか確認する
        /// </summary>
        public IEnumerator CheckEnemyDie()
        {
            // Every enemy at HP 0 or below is handled once; enemies already handled are skipped.
            foreach (BattleEnemy _enemy in Context.EnemyList)
            {
                // HashSet.Add returns false for an enemy already in the set, so repeated checks
                // never replay death handling for the same object. The set is never cleared in
                // this class.
                if (_enemy.HP <= 0 && handledDeadEnemies.Add(_enemy))
                {
                    // Each newly dead enemy triggers the retire voice on the Boss channel before
                    // its animation starts.
                    SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_RETIRE, AudioManager.VoiceChannel.Boss);

                    // 死亡処理を行う
                    _enemy.EnemyView.StartDeadAnimation(_enemy.EnemyData.boss_flag != (int)Api.Defines.BossFlag.GENERAL);

                    // General enemies get the normal exit sound; any other boss_flag value gets
                    // the boss exit sound.
                    if (_enemy.EnemyData.boss_flag == (int) Api.Defines.BossFlag.GENERAL)
                    {
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_ENEMY_OUT);
					}
					else
					{
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BOSS_OUT);
					}
					// アニメーションが終わるまで待つ
					while (!_enemy.EnemyView.DeadAnimationDone)
                    {
                        yield return null;
                    }

                    // ドロップ品処理を行う
                    if (_enemy.EnemyData.prize != null)
                    {
                        // Every prize drops from the enemy's local position; the loop below then
                        // waits for the drop controller before the next dead enemy is handled.
                        foreach (Api.Response.EnemyPrize _prize in _enemy.EnemyData.prize)
                        {
                            DropItem(_enemy.EnemyView.gameObject.transform.localPosition, _prize);
                        }

                        // アニメーションが終わるまで待つ
                        while (!Controller<DropItemController>().IsDone)
                        {
                            yield return null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 一番HPの少ない敵を返す, ない場合はnull
        /// </summary>
        private BattleEnemy GetTargetEnemy()
        {
            // OrderBy is stable, so ties go to the earlier enemy in the list. For example, HPs 50,
            // 0, 20, 20 pick the first enemy with 20.
            return Context.EnemyList.Where(_enemy => _enemy.HP > 0).OrderBy(_enemy => _enemy.HP).FirstOrDefault();
        }

        /// <summary>
        /// ドロップ品を落とす
        /// </summary>
        private void DropItem(Vector3 _drop_pos, Api.Response.EnemyPrize _prize)
        {
            // Money drops use the prize amount, the listed item categories use the prize rarity,
            // and any other category drops nothing.
            switch ((RewardCategory)_prize.category)
            {
                case RewardCategory.GameMoney:
                    Controller<DropItemController>().PlayDropCoin(_drop_pos, _prize.amount);
                    break;
                case RewardCategory.FriendPoint:
                case RewardCategory.Card:
                case RewardCategory.Item:
                case RewardCategory.Costume:
                case RewardCategory.GoodFeel:
                case RewardCategory.EpisodeUnLock:
				case RewardCategory.JallelixTicket:
					Controller<DropItemController>().PlayDropItem(_drop_pos, _prize.rarity);
                    break;
                default:
                    break;
            }
        }
    }
}

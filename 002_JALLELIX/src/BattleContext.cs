/*
 * Holds the mutable state of one battle: the party, the spawned enemies, the wave position, the
 * selected bullet, the pin table choice, skill results and the server battle data. Callers change
 * it through setters and methods that raise events for shooting, target changes and skill use,
 * which other battle components subscribe to. Wave-related values all read the BattleData set by
 * SetBattleData, which the constructor leaves null, so SetBattleData must run before MaxWaveNum,
 * CurrentWaveData, PinTables or BattleScoreData is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;

namespace JALLELIX
{
    public class BattleContext : JallelixContextBase, IJallelixContext
    {
        //バトルファイジングフェイズ
        public int BattlePhase { get; set; }

        //前回のバトルフェイズ
        public int PreBattlePhase { get; set; }

        //バトルパーティ
        private BattleParty battleParty;

        //敵のリスト
        private List<BattleEnemy> enemyList;

        //ウェーブ番号
        private int waveIndex;

        //バレットインデックス
        private int currentBulletIndex;

        //バトルウェーブ情報
        private BattleData battleData;

        public bool RelocatePin { get; set; }

        //戦闘状態
        private BattleEndState battleEndState;

        // 撃つイベント
        public event System.Action OnShootBullet = () => { };

        // 撃たないイベント
        public event System.Action OnTimeOutShoot = () => { };

        // ターゲットが変わった
        public event System.Action<int> OnSelectedIndexChanged = (int a) => { };

        // スキルを発動したときに発生するイベント
        public event System.Action OnUseSkill = () => { };

        /// <summary>
        /// バトルパーティー
        /// </summary>
        /// <value>The battle party.</value>
        public BattleParty BattleParty { get { return battleParty; } }

        /// <summary>
        /// 現在のバトルパーティーのHP
        /// </summary>
        /// <value>The current hp.</value>
        public int CurrentHp { get { return battleParty.HP; } set { battleParty.HP = value; } }

        /// <summary>
        /// 敵リスト
        /// </summary>
        /// <value>The enemy list.</value>
        public List<BattleEnemy> EnemyList { get { return enemyList; } }

        /// <summary>
        /// 現行ウェーブ番号
        /// </summary>
        /// <value>The index of the wave.</value>
        public int WaveIndex { get { return waveIndex; } set { waveIndex = value; } }

        /// <summary>
        /// 現行ウェーブ数
        /// </summary>
        /// <value>The index of the wave.</value>
        public int WaveCount { get { return (waveIndex == MaxWaveNum) ? MaxWaveNum : waveIndex + 1; } }

        /// <summary>
        /// バレットインデックス
        /// </summary>
        /// <value>The index of the bullet.</value>
        public int CurrentBulletIndex
        {
            get
            {
                return currentBulletIndex;
            }
            set
            {
                // Ignores a value equal to the current index or outside 0 to Members.Count - 1;
                // with three members, setting 3 or -1 leaves the index unchanged and raises
                // nothing.
                if (currentBulletIndex == value) return;
                if (value < 0 || battleParty.Members.Count <= value) return;

                currentBulletIndex = value;
                // Only an accepted change notifies OnSelectedIndexChanged and plays the bullet
                // change sound.
                OnSelectedIndexChanged(value);
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_CHANGE);
            }
        }

        /// <summary>
        /// 選択しているメンバ
        /// </summary>
        /// <value>The selected member.</value>
        public BattleMember SelectedMember { get { return battleParty.Members[currentBulletIndex]; } }

        /// <summary>
        ///  スキル発動中のメンバ
        /// </summary>
        public BattleMember UseSkillMember { get; set; }

        /// <summary>
        /// スキルの結果に使用する
        /// </summary>
        public List<System.Object> SkillResult { get; set; }

        public int CurrentTurnNum { get; set; }


        /// <summary>
        /// 最大ウェーブ数
        /// </summary>
        /// <value>The max wave number.</value>
        public int MaxWaveNum { get { return battleData.BattleStartData.waves.Length; } }


        /// <summary>
        /// フェードインが終了しているかどうか
        /// </summary>
        /// <value><c>true</c> if fade in end; otherwise, <c>false</c>.</value>
        public bool FadeInEnd { get; set; }

        public BattleLoadingEntity LoadEntity { get; set; }

        /// <summary>
        /// 現在のウェーブに出現する敵の情報
        /// </summary>
        /// <value>The current wave data.</value>
        public Api.Response.BattleWave CurrentWaveData
        {
            get
            {
                // With three waves, indexes 0 to 2 return a wave, and index 3, reached by NextWave
                // after the last wave, returns null. WaveCount caps at MaxWaveNum for that index,
                // giving 1, 2, 3 and then 3 again.
                if (MaxWaveNum <= waveIndex) return null;

                return battleData.BattleStartData.waves[waveIndex];
            }
        }

        /// <summary>
        /// 現在ボスが出現しているかどうか
        /// </summary>
        public bool IsBossWave
        {
            get
            {
                // True when any enemy of the current wave has a boss_flag other than GENERAL;
                // false once no current wave remains.
                if (CurrentWaveData != null)
                    return CurrentWaveData.enemies.Any((_p) => _p.boss_flag != (int)Api.Defines.BossFlag.GENERAL);
                return false;
            }
        }

        /// <summary>
        /// ボススキルを発動するか
        /// </summary>
        public bool IsBossSkill { get; set; }

        /// <summary>
        /// バトルの状態
        /// </summary>
        /// <value>The state of the battle.</value>
        public BattleEndState BattleEndState
        {
            get
            {
                return battleEndState;
            }
            set
            {
                battleEndState = value;
            }
        }

        /// <summary>
        /// ピン表ID
        /// </summary>
        public int PinTableID { get; set; }

        /// <summary>
        /// ピン表インデックス
        /// </summary>
        public int PinTableIndex { get; set; }

        /// <summary>
        /// ピン表(クォーツ表)
        /// </summary>
        public IEnumerable<Api.Response.PinTable> PinTables
        {
            get { return battleData.PinTables; }
        }

        /// <summary>
        /// RP逃げ防止データ
        /// </summary>
        public SuspendDataContext SuspendDataContext { get; set; }

        public void Terminate()
        {
            // Terminates the loading entity if one is set and drops the reference.
            if (LoadEntity != null)
                LoadEntity.Terminate();
            LoadEntity = null;
        }

        public int PinAttackValue
        {
            // Needs a current wave, since CurrentWaveData is null once waveIndex reaches
            // MaxWaveNum.
            get { return CurrentWaveData.atk; }
        }

        public EffectQueue CriticalEffect { get; set; }

        /// <summary>
        /// リザルトに送るスコアデータ
        /// </summary>
        /// <value>The battle score data.</value>
        public Api.Request.BattleClearData BattleScoreData
        {
            get { return battleData.BattleScoreData; }
            set { battleData.BattleScoreData = value; }
        }

        /// <summary>
        /// Starts at wave 0, turn 1, bullet index 0 and PinTableIndex -1, with no battle data or
        /// suspend data yet.
        /// </summary>
        public BattleContext()
        {
            battleParty = new BattleParty();
            enemyList = new List<BattleEnemy>();
            battleData = null;
            waveIndex = 0;
            PinTableIndex = -1;
            FadeInEnd = false;
            RelocatePin = false;
            // The two shoot events are set to empty handlers here; like the other events they are
            // never null, so raising them needs no null check.
            OnShootBullet = () => { };
            OnTimeOutShoot = () => { };
            CurrentTurnNum = 1;
            currentBulletIndex = 0;
            SkillResult = new List<System.Object>();
            SuspendDataContext = null;
        }

        public BattleMember GetMember(int _index)
        {
            // Returns null for an index at or beyond the member count.
            if (_index < battleParty.Members.Count)
                return battleParty.Members[_index];
            return null;
        }

        public void SetMember(BattleMember _member)
        {
            battleParty.Add(_member);
        }

        public void ClearEnemy()
        {
            // Destroys each enemy's view GameObject, then empties the list.
            foreach(var enemy in enemyList)
                MonoBehaviour.Destroy(enemy.EnemyView.gameObject);
            enemyList.Clear();
        }

        public BattleEnemy GetEnemy(int _index)
        {
            if (_index < enemyList.Count)
                return enemyList[_index];
            return null;
        }

        public void SetEnemy(BattleEnemy _enemy)
        {
            enemyList.Add(_enemy);
        }

        public Api.Response.BattleWave NextWave()
        {
            // Advances first and then reads, so after the last wave this returns null; the index
            // itself is not capped.
            ++waveIndex;
            return CurrentWaveData;
        }

        public void ShootBullet()
        {
            OnShootBullet();
        }

        public void TimeOutShoot()
        {
            OnTimeOutShoot();
        }

        public void UseSkill(BattleMember _use_skill_member)
        {
            // The member is recorded and its UseSkillCount incremented before OnUseSkill fires, so
            // handlers can read UseSkillMember.
            UseSkillMember = _use_skill_member;
            ++(_use_skill_member.MemberScore.UseSkillCount);
            OnUseSkill();
        }

        public void SetBattleData(BattleData _data)
        {
            battleData = _data;
        }
    }
}

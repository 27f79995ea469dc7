/*
 * Holds one battle's stage id and battle-start response, plus score and clear data that callers
 * set later. It derives flattened enemy and pin-table sequences across all waves and finds the
 * boss among them. SetMaxDamage records a party member's highest single damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace JALLELIX
{
    public class BattleData
    {
        public BattleData( int _stage_id, JALLELIX.Api.Response.BattleStart _data )
        {
            this.StageId = _stage_id;
            this.BattleStartData = _data;
        }

        public int StageId { get; private set; }
        public int RetireWaveNo { get; set; }
        public JALLELIX.Api.Response.BattleStart BattleStartData { get; private set; }
        public JALLELIX.Api.Request.BattleClearData BattleScoreData { get; set; }
        public JALLELIX.Api.Response.BattleClear BattleClearData { get; set; }

        /// <summary>
        /// 敵キャラ情報を取得します
        /// </summary>
		public IEnumerable<JALLELIX.Api.Response.BattleEnemy> BattleEnemys
        {
            get
            {
				// Lazy flattening in wave order; it is re-evaluated on each enumeration.
				return BattleStartData.waves.SelectMany(_p => _p.enemies);
            }
        }

        /// <summary>
        /// ピンターブルリストを取得します。
        /// </summary>
		public IEnumerable<JALLELIX.Api.Response.PinTable> PinTables
        {
            get
            {
				return BattleStartData.waves.SelectMany(_value => _value.pin_table_group.pin_tables);
            }
        }

        /// <summary>
        /// ボスキャラデータを取得します。
        /// </summary>
        public JALLELIX.Api.Response.BattleEnemy BossData
        {
            get
            {
				// Returns the first enemy, in wave order, whose boss_flag is not GENERAL, or null
				// if every enemy is GENERAL.
				return BattleStartData.waves.SelectMany(_wave => _wave.enemies).Where(_enemy => _enemy.boss_flag != (int)Api.Defines.BossFlag.GENERAL).FirstOrDefault();
            }
        }


        public void SetMaxDamage( int _index, int _damage )
        {
            // An out-of-range index is ignored silently instead of throwing.
            if( _index < 0 || SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.Members.Count <= _index ) {
                return;
            }

            var _battler = SingletonMonoBehaviour<BattleManager>.Instance.Context.BattleParty.Members[_index];

            // Uses the absolute value, so -1200 counts as 1200; a smaller hit never lowers the
            // stored maximum.
            _battler.MemberScore.MaxDamage = Mathf.Max( _battler.MemberScore.MaxDamage, Mathf.Abs( _damage ) );
        }
    }
}

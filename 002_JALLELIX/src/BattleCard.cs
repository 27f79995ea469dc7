/*
 * Wraps the battle-start card and ball records from the API for use in battle. BattleBall exposes
 * one ball's stats and divides the stored integers by 100. BattleCard builds one BattleBall for
 * each ball on the card. Its Bullet* and ReloadCount properties all go through GetBall, which
 * picks the ball whose PowerGradeId equals CurrentStep. Changing CurrentStep therefore switches
 * every bullet value at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Data;

namespace JALLELIX
{
    public class BattleBall
    {
        JALLELIX.Api.Response.Ball ball;

        public BattleBall(JALLELIX.Api.Response.Ball _ball)
        {
            ball = _ball;
        }

        public int PowerGradeId { get { return ball.power_grade_id; } }
        public int BallTypeId { get { return ball.ball_type_id; } }

        public int ReloadCount { get { return ball.reload_count; } }

        /// <summary>
        /// Integer hundredths become floats, so a stored size of 150 reads as 1.5f; the same
        /// scaling applies to the five properties below.
        /// </summary>
        public float Size { get { return ball.size / 100.0f; } }
        public float Weight { get { return ball.weight / 100.0f; } }
        public float Speed { get { return ball.speed / 100.0f; } }
        public float Impact { get { return ball.impact / 100.0f; } }
        public float Parameter1 { get { return ball.parameter1 / 100.0f; } }
        public float Parameter2 { get { return ball.parameter2 / 100.0f; } }
    }

    public class BattleCard
    {
        public BattleCard(JALLELIX.Api.Response.BattleCard _card)
        {
            BattleCardEntity = _card;
            this.Balls = new List<BattleBall>();

            foreach (var _ball in this.BattleCardEntity.balls)
            {
                this.Balls.Add(new BattleBall(_ball));
            }

            // Starts at grade 1, so the first GetBall call looks for the ball with power_grade_id
            // 1.
            this.CurrentStep = 1;

            this.SweetSpotEffect = new SweetSpotEffect(_card.sweet_spot_effect);
        }

        JALLELIX.Api.Response.BattleCard BattleCardEntity { get; set; }
        public JALLELIX.Api.Response.Card Card { get { return BattleCardEntity.card; } }
        public JALLELIX.Api.Response.CardSkill Skill { get { return BattleCardEntity.skill; } }
        /// <summary>
        /// Looks up the master card table by card_id on every read; the value is not cached.
        /// </summary>
        public int MemberID { get { return Singleton<Master>.Instance.CardTable[this.Card.card_id].member_id; } }
        public List<BattleBall> Balls { get; private set; }
        public SweetSpotEffect SweetSpotEffect { get; private set; }
        public int CurrentStep { get; set; }

        public int BulletType
        {
            get
            {
                return GetBall().BallTypeId;
            }
        }

        public int ReloadCount
        {
            get
            {
                return GetBall().ReloadCount;
            }
        }

        public float BulletSize
        {
            get
            {
                return GetBall().Size;
            }
        }

        public float BulletWeight
        {
            get
            {
                return GetBall().Weight;
            }
        }

        public float BulletSpeed
        {
            get
            {
                return GetBall().Speed;
            }
        }

        public float BulletImpact
        {
            get
            {
                return GetBall().Impact;
            }
        }

        public float BulletParameter1
        {
            get
            {
                return GetBall().Parameter1;
            }
        }

        public float BulletParameter2
        {
            get
            {
                return GetBall().Parameter2;
            }
        }

        /// <summary>
        /// Any nonzero flag value counts as true.
        /// </summary>
        public bool IsPowerGauge { get { return this.BattleCardEntity.power_gauge_flg != 0; } }

        /// <summary>
        /// Same hundredths scaling as the ball stats: 250 reads as 2.5f.
        /// </summary>
        public float GaugeSpeed { get { return this.BattleCardEntity.gauge_point_speed / 100.0f; } }

        public BattleBall GetBall()
        {
            // Scans Balls in list order. If two balls share the grade, the first one wins. If no
            // ball has grade CurrentStep, the result is null, so the Bullet* getters need
            // CurrentStep to match an existing grade.
            var _result = from _ball in this.Balls where _ball.PowerGradeId == this.CurrentStep select _ball;
			return _result.FirstOrDefault();
        }
    }
}

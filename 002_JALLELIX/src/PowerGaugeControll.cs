/*
 * Runs the timing gauge shown before a shot. Showing it slides the gauge in and then sweeps the
 * cursor back and forth with a ping-pong tween. The context's shoot event stops the sweep, awards
 * a critical if the cursor lies inside the target zone, and hides the gauge after a delay. The
 * target zone width animates in Update toward the last value given to ChangeImpactZoneSize.
 * IsShoot is shared between the shoot event and the slide-in callback, and it stops a shot taken
 * during the slide-in from starting the sweep.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 決定ゲージ操作クラス
    /// </summary>
    public class PowerGaugeControll : BattleBehaviour , IJallelixController
    {
        /// <summary>
        /// Local y values that the gauge slides to when shown and when hidden.
        /// </summary>
        private const float GaugeShowPos_Y = 250.0f;
        private const float GaugeHidePos_Y = 300.0f;

        [SerializeField]
        private PowerGauge powerGauge;

        [SerializeField]
        private AnimatorControll criticalObject;

        private float startTime;
        private float cursorSpeed = 1.0f;
        /// <summary>
        /// Stays -1 until ChangeImpactZoneSize is called, and PowerGauge clamps that value to a
        /// zone of 0.
        /// </summary>
        private float targetWidth = -1.0f;
        private float startWidth = -1.0f;

        public bool IsPowerGauge
        {
            get
            {
                // Reflects only whether this object is active, not whether the gauge is slid in or
                // out.
                return base.gameObject.activeSelf;
            }
            set
            {
                if (value)
                {
                    ShowPowerGauge();
                }
                else
                {
                    OnEndPowerGauge();
                    HidePowerGauge();
                }
            }
        }

        public float ImpactAdjustment
        {
            get
            {
                var impact = this.powerGauge.CursorPosition;
                // Signed distance past the zone edge, and 0 inside the zone: with a width of 0.3,
                // a cursor at 0.5 gives 0.2, at -0.5 gives -0.2 and at 0.2 gives 0.
                if (Mathf.Abs(impact) > this.targetWidth)
                {
                    if (impact >= 0)
                    {
                        return impact - this.targetWidth;
                    }
                    else
                    {
                        return impact + this.targetWidth;
                    }
                }

                return 0;
            }
        }

        public float CursorSpeed
        {
            get
            {
                return this.cursorSpeed;
            }

            set
            {
                this.cursorSpeed = value;
                // Retimes the sweep tween that runs on this object, so a speed change affects a
                // sweep already in progress.
                var tween = base.GetComponent<iTween>();
                tween.time = this.cursorSpeed;
            }
        }

        private bool IsShoot { get; set; }

        private bool PowerGaugeEnable
        {
            get
            {
                // Reads the card of the member that is loaded as the current bullet.
                return Context.BattleParty.Members[Context.CurrentBulletIndex].BattleCard.IsPowerGauge;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this.cursorSpeed = BattleParameter.PowerGaugeSpeed;
        }

        protected override void Start()
        {
            base.Start();
            Context.OnShootBullet += OnShootEvent;
        }

        private void ShowPowerGauge()
        {
            if( !PowerGaugeEnable )
            {
                // For a card without the gauge, the cursor is parked at 0 and nothing slides in or
                // sweeps.
                powerGauge.CursorPosition = 0;
                return;
            }

            powerGauge.CursorPosition = -1;

            IsShoot = false;
            // Each card sets its own sweep time, which replaces the default that Awake took from
            // BattleParameter.
            cursorSpeed = Context.BattleParty.Members[Context.CurrentBulletIndex].BattleCard.GaugeSpeed;
            iTween.MoveTo(powerGauge.gameObject, iTween.Hash(
                "y", GaugeShowPos_Y,
                "islocal", true,
                "time", BattleParameter.PowerGaugeInOutAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "OnCompleteShowPowerGauge",
                "oncompletetarget", gameObject));
        }

        private void OnCompleteShowPowerGauge()
        {
            // A shot fired during the slide-in has already set IsShoot, so the sweep does not
            // start.
            if (!IsShoot)
            {
                OnStartPowerGauge();
            }
        }

        private void OnStartPowerGauge()
        {
            var loopType = iTween.LoopType.pingPong;
            var from = -1.0f;
            var to = 1.0f;
            var time = CursorSpeed;

            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", from,
                "to", to,
                "time", time,
                "easetype", iTween.EaseType.easeInOutSine,
                "onupdate", "OnUpdateSlider",
				"onupdatetarget", gameObject));

            // The loop type is set on the tween component after the tween is created. This makes
            // it run from -1 to 1 and back repeatedly, taking CursorSpeed seconds each way.
            var tween = base.GetComponent<iTween>();
            tween.loopType = loopType;
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_GAUGE);
        }

        private void OnEndPowerGauge()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_CANCEL);
            // Stops only the tweens on this object, which is the cursor sweep; the slides run on
            // the gauge object.
            iTween.Stop(gameObject);
        }

        private void OnUpdateSlider(float _value)
        {
            powerGauge.CursorPosition = _value;
        }

        private void OnShootEvent()
        {
            IsShoot = true;
            if (IsPowerGauge)
            {
                this.OnEndPowerGauge();

                // The 0.0001 tolerance absorbs float noise, so a critical needs the cursor to be
                // essentially inside the zone.
                if (Mathf.Abs(ImpactAdjustment) <= 0.0001f)
                {
                    StackCriticalEffect();
                }

                // Leaves the stopped cursor visible for PowerGaugeAutoHideTime before the gauge
                // slides out.
                base.StartCoroutine(this.StartHidePowerGauge());
            }
        }

        private IEnumerator StartHidePowerGauge()
        {
            yield return new WaitForSeconds(BattleParameter.PowerGaugeAutoHideTime);
            HidePowerGauge();
        }

        private void HidePowerGauge()
        {
            iTween.MoveTo(powerGauge.gameObject, iTween.Hash(
                "y", GaugeHidePos_Y,
                "islocal", true,
                "time", BattleParameter.PowerGaugeInOutAnimationTime,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "OnCompleteHide",
                "oncompletetarget", gameObject));
        }

        private void OnCompleteHide()
        {
        }

        private void StackCriticalEffect()
        {
            if (!PowerGaugeEnable)
            {
                return;
            }

            // The shot strength from SlingController chooses the sound and which excellent counter
            // in the member's score rises; any other step counts nothing.
            switch ((ShootStep)Controller<SlingController>().ShootStep)
            {
                case ShootStep.Weak:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_EXCELLENT);
                    Context.BattleParty.Members[Context.CurrentBulletIndex].MemberScore.WeakExcellentCount++;
                    break;

                case ShootStep.Medium:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_EXCELLENT);
                    Context.BattleParty.Members[Context.CurrentBulletIndex].MemberScore.MidiumExcellentCount++;
                    break;

                case ShootStep.Strong:
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BULLET_EXCELLENT_ST);
                    Context.BattleParty.Members[Context.CurrentBulletIndex].MemberScore.StrongExcellentCount++;
                    break;
            }

            this.criticalObject.gameObject.SetActive(true);
            var sweetSpotEffect = this.Context.BattleParty.Members[this.Context.CurrentBulletIndex].BattleCard.SweetSpotEffect;
            string animationName = string.Empty;      // インスペクタで設定する値はAnimator側に登録
            EffectQueue effectQueue = null;
            // The card's sweet spot effect chooses the animation and a queued effect. HpRecovery
            // passes Param1 as a fraction, so 50 becomes 0.5, and ReloadDecrease passes Param1
            // negated, so 2 becomes -2.
            switch ((EffectType)sweetSpotEffect.EffectId)
            {
                case EffectType.HpRecovery:
                    animationName = "PowerGauge_gainHP";
                    effectQueue = EffectUtility.MemberHpRecoveryQueue(sweetSpotEffect.Param1 / 100.0f);
                    break;

                case EffectType.ReloadDecrease:
                    animationName = "PowerGauge_gainreroad";
                    effectQueue = EffectUtility.ReloadCountQueue((int)-sweetSpotEffect.Param1,
                        sweetSpotEffect.Target1,
                        Context.BattleParty.Members[Context.CurrentBulletIndex],
                        EffectSource.None);
                    break;

                default:
                    animationName = "PowerGauge_Critical";
                    break;
            }

            // Other effect types leave Context.CriticalEffect unchanged and only play the critical
            // animation.
            if( effectQueue != null )
            {
                this.Context.CriticalEffect = effectQueue;
            }

            criticalObject.PlayAnimation(animationName, true);
        }

        public void ChangeImpactZoneSize(float size)
        {
            // Passing the current target again keeps a running animation from restarting.
            if (targetWidth == size)
            {
                return;
            }

            targetWidth = size;
            // The animation starts from the zone's present size, so a new target set mid-animation
            // continues from where the zone is.
            startWidth = powerGauge.ImpactZoneSize;
            startTime = Time.time;
        }

        protected override void Update()
        {
            base.Update();
            float passedTime = Time.time - startTime;
            float totalTime = this.BattleParameter.ImpactZoneAnimationTime;

            if (passedTime < totalTime)
            {
                // Interpolates by an eased fraction of the elapsed time. Once
                // ImpactZoneAnimationTime has passed, the zone is held at the target every frame.
                powerGauge.ImpactZoneSize = Mathf.Lerp(startWidth, targetWidth, Easing.easeOut(passedTime, totalTime, Easing.Curve.Circular));
            }
            else
            {
                powerGauge.ImpactZoneSize = targetWidth;
            }
        }
    }
}

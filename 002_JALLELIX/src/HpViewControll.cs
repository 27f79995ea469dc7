/*
 * Animates an HP bar built from two progress bars. The update bar jumps straight to the target
 * value in the damage or recovery color, while the main bar lerps toward it over HP_UPDATE_TIME
 * seconds. The animation is a hand-driven enumerator that Update steps once per frame, not a Unity
 * coroutine. IsDone is false while an animation is pending.
 */
using UnityEngine;
using System.Collections;
using JALLELIX;

namespace JALLELIX
{
    public class HpViewControll : BattleBehaviour
    {
        [SerializeField]
        private UIProgressBar hpProgressGauge;
        [SerializeField]
        private UIProgressBar updateHpProgressGauge;
    
        private readonly float HP_UPDATE_TIME = 0.5f;

        protected IEnumerator CoroutineController { get; set; }

        protected UIProgressBar HpProgressGauge
        {
            get
            {
                return this.hpProgressGauge;
            }
        }

        protected UIProgressBar UpdateHpProgressGauge
        {
            get
            {
                return this.updateHpProgressGauge;
            }
        }

        public bool IsDone { get; set; }

        protected override void Start()
        {
            base.Start();
            // Starts as done, since no animation is pending yet.
            IsDone = true;
        }

        protected override void Update()
        {
            base.Update();
            if (CoroutineController != null)
            {
                // Each MoveNext runs one loop pass; every yield return null is one frame.
                CoroutineController.MoveNext();
            }
        }

        public void StartGaugeAnimation(float _rate, bool _is_sub)
        {
            IsDone = false;
            if (_is_sub)
            {
                // Replaces any running animation. The new one starts from the main bar's current
                // value, so the bar does not jump.
                CoroutineController = SubGaugeAmount(_rate);
            }
            else
            {
                CoroutineController = AddGaugeAmount(_rate);
            }
        }

        /// <summary>
        /// Does not clear CoroutineController, so an animation still in progress goes on writing
        /// the main bar afterwards.
        /// </summary>
        public void SetGaugeImmediate(float _rate)
        {
            HpProgressGauge.value = _rate;
            UpdateHpProgressGauge.value = _rate;
        }

        protected IEnumerator AddGaugeAmount(float _rate)
        {
            return GaugeAnimation(BattleParameter.RecoverColor, _rate);
        }

        protected IEnumerator SubGaugeAmount(float _rate)
        {
            return GaugeAnimation(BattleParameter.DamageColor, _rate);
        }

        private IEnumerator GaugeAnimation(Color _color, float _rate)
        {
            IsDone = false;
            UpdateHpProgressGauge.foregroundWidget.color = _color;
            UpdateHpProgressGauge.value = _rate;

            // Captures the start value after the update bar has already moved to the target.
            float _currentAmount = hpProgressGauge.value;

            float _time = 0.0f;

            while (_time < HP_UPDATE_TIME)
            {
                // Going from 1.0 to 0.4, at _time 0.25 the ratio is 0.5 and the bar shows 0.7.
                hpProgressGauge.value = Mathf.Lerp(_currentAmount, _rate, _time / HP_UPDATE_TIME);

                _time += Time.deltaTime;
                yield return null;
            }

            // The loop ends before the ratio reaches 1, so the exact target is set here. Clearing
            // the controller stops Update from stepping.
            hpProgressGauge.value = _rate;
            CoroutineController = null;
            IsDone = true;


        }
    }
}

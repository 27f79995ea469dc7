/*
 * Shows the party's HP as a label and a gauge, and pops up floating damage or recovery numbers.
 * Start instantiates both number animators under this object unless the load entity is gone.
 * UpdateMemberHp then clamps and prints the value, sends the change to one animator by its sign,
 * and animates the gauge.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 味方HP表示の制御
    /// </summary>
    public class PartyHpViewController : HpViewControll , IJallelixController
    {
        /// <summary>
        /// Draw depth given to both floating number labels.
        /// </summary>
        private const int KororinLabelDepth = 20;
        public int CurrentHp { get; protected set; }
        public int TotalHp { get; protected set; }
        public DamageLabelAnimator DamageLabelAnimator { get; private set; }
        public RecoveryLabelAnimator RecoveryLabelAnimator { get; private set; }
        private readonly Vector3 LabelInitialPos = new Vector3(0.0f, 165.0f, 0.0f);

        [SerializeField, Header("HP/MAXテキスト")]
        private UILabel hpLabel;

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Start()
        {
            base.Start();

			// タイトル画面に行くと消されて null になるので
			if(Context.LoadEntity == null)
			{
				return;
			}

            var goDamage = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.DamageLabelVFXName));
            JallelixUtility.SetParent(this.gameObject, goDamage);
            goDamage.transform.localPosition = LabelInitialPos;
            this.DamageLabelAnimator = goDamage.GetComponent<DamageLabelAnimator>();
            goDamage.SetActive(false);
            this.DamageLabelAnimator.Depth = KororinLabelDepth;

            var goRecovery = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.RecoverLabelVFXName));
            JallelixUtility.SetParent(this.gameObject, goRecovery);
            this.RecoveryLabelAnimator = goRecovery.GetComponent<RecoveryLabelAnimator>();
            goRecovery.SetActive(false);
            this.RecoveryLabelAnimator.Depth = KororinLabelDepth;
            goRecovery.transform.localPosition = LabelInitialPos;
            // The gauge colour is set only after the labels are made, so the early return above
            // leaves the default colour.
            HpProgressGauge.foregroundWidget.color = BattleParameter.PartyHpGaugeColor;
        }

        /// <summary>
        /// 味方HPの更新
        /// </summary>
        public void UpdateMemberHp(int _hp , int _max_hp , int _dir)
        {
            SetHp( _hp , _max_hp );
            SetKororinLabelValue(_dir);
            // The gauge takes the damage style only when _dir is negative, so a change of zero
            // counts as recovery here but as damage in SetKororinLabelValue.
            UpdateHpView(_hp, _max_hp , (_dir < 0) );
        }

        /// <summary>
        /// 回復か被ダメージのアニメーションをセットする
        /// </summary>
        public void SetKororinLabelValue(int _value)
        {
            // With no LoadEntity the labels were never made.
            if (DamageLabelAnimator == null)
            {
                return;
            }
            // A value of zero goes to the damage label and adds 0. The sign is dropped before
            // AddValue, so -40 adds 40 to the damage label.
            if (_value <= 0)
            {
                DamageLabelAnimator.AddValue(Mathf.Abs(_value));
            }
            else if (_value > 0)
            {
                RecoveryLabelAnimator.AddValue(Mathf.Abs(_value));
            }
        }

        /// <summary>
        /// 味方HPを表示
        /// </summary>
        public void UpdateHpView(int _hp, int _max_hp , bool _is_damage)
        {
            // Uses the raw arguments rather than the clamped CurrentHp, so 120 of 100 gives 1.2. A
            // max of zero yields infinity or NaN, because float division does not throw.
            var value = (float)_hp / (float)_max_hp;
            StartGaugeAnimation(value , _is_damage );
        }

        public void SetHp(int _hp, int _max_hp)
        {
            CurrentHp = _hp;
            TotalHp = _max_hp;

            // Clamping affects only the label, e.g. -5 of 100 displays 0/100.
            if (CurrentHp < 0)
            {
                CurrentHp = 0;
            }
            else if (CurrentHp > TotalHp)
            {
                CurrentHp = TotalHp;
            }
            hpLabel.text = CurrentHp + "/" + TotalHp;
        }
    }
}

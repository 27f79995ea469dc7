/*
 * Controls how one enemy looks on screen: its sprite, its HP gauge, damage and recovery number
 * labels, weak and guard markers, and its entry and death animations. The Animator's integer
 * "State" starts as In, and the Animator is disabled until an animation is played. A boss death
 * sets State to Out and plays BossDelete; Stop then sets DeadAnimationDone. Any other death
 * instead fades the sprite out in a coroutine. EnemyController polls IsDone and DeadAnimationDone
 * to know when each animation has finished.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 敵のView制御を司る
    /// </summary>
    public class EnemyView : AnimatorControll
    {
        [SerializeField]
        UI2DSprite enemyUI2DSprite;

        /// <summary>
        /// 敵のスプライト
        /// </summary>
        public UI2DSprite EnemySprite
        {
            get { return enemyUI2DSprite; }
            set { enemyUI2DSprite = value; }
        }

        /// <summary>
        /// 敵HP
        /// </summary>
        [SerializeField]
        private EnemyHpController enemyHpController;

        /// <summary>
        /// 虚弱SPRITE
        /// </summary>
        [SerializeField]
        private TweenControll weakControll;

        /// <summary>
        /// 無効SPRITE
        /// </summary>
        [SerializeField]
        private TweenControll guardControll;

        /// <summary>
        /// 敵のアニメーションステート
        /// </summary>
        enum State
        {
            /// <summary>
            /// Written to the Animator's "State" integer, so In is 0 and Out is 1.
            /// </summary>
            In,
            Out,
        }

		/// <summary>
		/// エフェクト終了判定
		/// </summary>
		private bool isDeadDone = false;
		/// <summary>
		/// Read by EnemyController, which waits on this flag after starting a death animation.
		/// </summary>
		public bool DeadAnimationDone
		{
			get
			{
				return isDeadDone;
			}
		}

		/// <summary>
		/// バトル概要
		/// </summary>
		private BattleContext Context
        {
            get
            {
                return SingletonMonoBehaviour<BattleManager>.Instance.Context;
            }
        }

        /// <summary>
        /// ダメージ
        /// </summary>
        public DamageLabelAnimator DamageLabelAnimator { get; private set; }

        /// <summary>
        /// 回復
        /// </summary>
        public RecoveryLabelAnimator RecoveryLabelAnimator { get; private set; }

        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // The Animator starts in the In state but stays disabled until an animation is played;
            // EnemyController keeps it off for general enemies.
            Animator.SetInteger("State", (int)State.In);
            Animator.enabled = false;
        }

        protected override void Start()
        {
            base.Start();

            // ダメージラベルのVFXを生成
            GameObject damage_label = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.DamageLabelVFXName));
            // The labels are created in Start, so DamageLabelAnimator and RecoveryLabelAnimator
            // stay null until Start has run.
            JallelixUtility.SetParent(gameObject, damage_label, true);
            DamageLabelAnimator = damage_label.GetComponent<DamageLabelAnimator>();
            damage_label.SetActive(false);

            //値表示用のVFXを準備
            GameObject recovery_label = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<GameObject>(Context.LoadEntity.RecoverLabelVFXName));
            JallelixUtility.SetParent(gameObject, recovery_label, true);
            RecoveryLabelAnimator = recovery_label.GetComponent<RecoveryLabelAnimator>();
            recovery_label.SetActive(false);
		}

        /// <summary>
        /// 終了処理(Stateが１の時に実行)
        /// </summary>
        public override void Stop()
        {
            // IsDone is set on every Stop, but the death flag is set only when the state is Out,
            // which only a boss death sets.
            int now_state = Animator.GetInteger("State");
            
            if (now_state == (int)State.Out)
            {
                base.Stop();
                isDeadDone = true;
            }

            IsDone = true;
        }

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(string _sprite_name, Vector3 _sprite_pos, BattleEnemy _enemy)
		{
            // ENEMYのイメージ画像を生成
            EnemySprite.sprite2D = Instantiate(SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<Sprite>(_sprite_name + "@" + _sprite_name + ".png"));
            EnemySprite.Snap();

            // HPの属性をsetする
            enemyHpController.Attribute = _enemy.Attribute;
            // HPゲージの種類をsetする
            enemyHpController.IsBossHpGauge = _enemy.IsBoss;
        }

        /// <summary>
        /// アニメーション開始
        /// </summary>
        public void StartEnterAnimation()
        {
            this.PlayAnimation("BossInsert");
        }

        /// <summary>
        /// HPメーターを更新する
        /// </summary>
        /// <param name="_is_damage">ダメージかどうか</param>
        public void UpdateHpView(int _hp, int _max_hp, bool _is_damage)
        {
            // Forwards to the HP controller, which animates the gauge toward hp/max.
            enemyHpController.UpdateHpView(_hp, _max_hp, _is_damage);
        }

        /// <summary>
        /// 再開状態で、Hpゲージをセットする
        /// </summary>
        public void SetGaugeImmediate(int _hp, int _max_hp)
        {
            // Sets the gauge to the HP fraction at once; for example, 300 of 1200 gives 0.25.
            enemyHpController.SetGaugeImmediate((float)_hp / (float)_max_hp);
        }

        /// <summary>
        /// 死亡アニメーション開始
        /// </summary>
        public void StartDeadAnimation(bool _is_boss)
        {
            // Cleared first, so a caller polling DeadAnimationDone waits for this new animation.
            isDeadDone = false;

			if (_is_boss == false)
            {
                StartCoroutine(DeadAnimation());
            }
            else
            {
                // The boss path hides the HP gauge and sets State to Out before playing the
                // animation, so Stop later sets DeadAnimationDone.
                enemyHpController.gameObject.SetActive(false);
                Animator.SetInteger("State", (int)State.Out);
                this.PlayAnimation("BossDelete");
            }
        }

        /// <summary>
        /// 数値UIのセット
        /// </summary>
        public void SetKororinLabelValue(int _value)
        {
            // Zero and negative values show as damage of the absolute value (-120 shows 120, and 0
            // shows 0); positive values show as recovery.
            if (_value <= 0)
            {
                this.DamageLabelAnimator.SetValue(Mathf.Abs(_value));
            }
            else
            {
                this.RecoveryLabelAnimator.SetValue(Mathf.Abs(_value));
            }
        }

        /// <summary>
        /// 相性の表示をセットする
        /// </summary>
        public void SetAttributeCompatibility(DamageType _type)
        {
            // Only Weak and Guard show a marker; any other damage type shows nothing.
            switch (_type)
            {
                case DamageType.Weak:
                    this.weakControll.gameObject.SetActive(true);
                    this.weakControll.Play();
                    break;
                case DamageType.Guard:
                    this.guardControll.gameObject.SetActive(true);
                    this.guardControll.Play();
                    break;
                default:
                    break;
            }
        }

        private IEnumerator DeadAnimation()
        {
            // The HP gauge is hidden before the fade so that only the sprite fades out.
            enemyHpController.gameObject.SetActive(false);

            float time = 0.0f;
            // Alpha falls linearly over about one second of frame time; at 60 fps that is about 60
            // steps.
            while (time < 1)
            {
                EnemySprite.alpha = Mathf.Lerp(1.0f, 0.0f, time / 1.0f);
                time += Time.deltaTime;
                yield return null;
            }

            // The last step inside the loop used a time below 1, so alpha is forced to 0 here
            // before the death is marked done.
            EnemySprite.alpha = 0;
            isDeadDone = true;
        }
    }
}

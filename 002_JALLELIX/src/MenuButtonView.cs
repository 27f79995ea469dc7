/*
 * A battle button that retires from the battle on release. It acts only when the base release
 * handling accepts the release. It then records the current wave number as the retire wave, asks
 * BattleManager to retire and disables itself so the retire cannot run a second time.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// メニューボタンの処理を行うView制御
    /// </summary>
    public class MenuButtonView : BattleButtonBase
    {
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
		/// 更新
		/// </summary>
		protected override void Update()
        {

        }

        /// <summary>
        /// 押された、瞬間
        /// </summary>
        public override void PressEvent()
        {
            base.PressEvent();
        }

        /// <summary>
        /// 離された時にバトルをリタイアする
        /// </summary>
        public override bool ReleaseEvent()
        {
            // If the base class rejects the release, the button does nothing and reports false.
            if (!base.ReleaseEvent())
            {
                return false;
            }

			// The wave number is stored before BattleRetire runs, so the retire can read which
			// wave it happened in.
			SingletonMonoBehaviour<GameManager>.Instance.BattleData.RetireWaveNo = Context.CurrentWaveData.wave_no;

            SingletonMonoBehaviour<BattleManager>.Instance.BattleRetire();

            // ボタン無効
            ButtonEnable = false;
            return true;
        }

        /// <summary>
        /// 長押し状態
        /// </summary>
        public override void HoldEvent()
        {
            base.HoldEvent();
        }
    }
}

/*
 * Toggles a shutter between closed and open each time PlayShutter is called, tracking the
 * direction in IsOpen. IsOpen starts true once Start has hidden the shutter object. Closing
 * activates the object and plays the close animation, and opening plays the open animation on the
 * still-active object. Both register OnStop, which sets IsDone and deactivates the object only
 * after an open.
 */
namespace JALLELIX
{
    using UnityEngine;

    ///<summary>
    /// シャッター演出のコントローラークラス
    /// </summary>
    public class ShutterController : BattleBehaviour, IJallelixController
    {
        /// <summary> シャッターのアニメーション状態 </summary>
        enum StateShutter
        {
            Idle,
            Close,
            Open,
        }


        #region SerializeField
        [SerializeField]
        private AnimatorControll controll = null;
        #endregion // SerializeField

        #region プロパティ
        /// <summary> アニメーションの管理コントローラ </summary>
        public AnimatorControll AnimatorController { get { return controll; } }

        public bool IsDone { get; private set; }
        bool IsOpen { get; set; }
        #endregion

        #region メソッド
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary> サブシステムが リソースの展開に必要とする最初のフレーム </summary>
        protected override void Start()
        {
            base.Start();
            AnimatorController.gameObject.SetActive(false);
            IsOpen = true;
        }

        protected override void Update() { base.Update(); }

        /// <summary>メインシャッターの閉/開アニメーションを再生する </summary>
        public void PlayShutter()
        {
            IsDone = false;
            // IsOpen is flipped as each animation starts, so a second call before the first ends
            // plays the reverse animation.
            if (IsOpen)
            {
                CloseShutter();
            }
            else
            {
                OpenShutter();
            }
        }

        /// <summary> シャッターを閉じる </summary>
        private void CloseShutter()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_STAGE_RESET);
            AnimatorController.OnStop = OnStop;
            AnimatorController.gameObject.SetActive(true);
            // The State integer is set before PlayAnimation, using the StateShutter values Close =
            // 1 and Open = 2.
            AnimatorController.Animator.SetInteger("State", (int)StateShutter.Close);
            AnimatorController.PlayAnimation("CloseShutter",true);
            IsOpen = false;
        }

        /// <summary> シャッターを開く </summary>
        private void OpenShutter()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_BATTLE_STAGE_OPEN);
            AnimatorController.OnStop = OnStop;
            // There is no SetActive here because the object is still active from the preceding
            // close.
            AnimatorController.Animator.SetInteger("State", (int)StateShutter.Open);
            AnimatorController.PlayAnimation("OpenShutter",true);
            IsOpen = true;
        }

        /// <summary> アニメーションの終了時に呼ばれる </summary>
        /// <param name="_sender"></param>
        private void OnStop(GameObject _sender)
        {
            // IsOpen already reflects the animation that just finished, so true here means an open
            // completed; after a close, the shutter stays visible.
            IsDone = true;

            // 開く時だけ、下の土台を消す。
            if (IsOpen)
            {
                AnimatorController.gameObject.SetActive(false);
                return;
            }
            
        }
        #endregion // メソッド
    }
}

/*
 * Shows a skip-turn button only while a skip action is registered. Start wires the tap handler and
 * hides the root, and SkipTurnAcivation stores the action and shows the root. A tap runs the
 * action once, then clears it and hides the button again.
 */
namespace JALLELIX
{
    using System;
    using UnityEngine;

    /// <summary> プレイヤーターンを飛ばすボタン </summary>
    public class SkipPlayerTurnRoot : BattleBehaviour, IJallelixController
    {
        #region SerializeField
        [SerializeField] GameObject skipButtonRoot;
        [SerializeField] UISpriteButton skipTurnButton;
        #endregion // SerializeField

        #region プロパティ
        /// <summary> スキップボタン </summary>
        public UISpriteButton SkipTurnButton { get { return skipTurnButton; } }
        /// <summary> スキップ可能かを設定する </summary>
        public bool SkipActive { set { skipButtonRoot.SetActive(value); } }
        #endregion
        
        #region プライベートメンバ
        /// <summary> スキップ時に叩かれるアクション </summary>
        private Action onSkipTurn;
        #endregion

        #region メソッド
        /// <summary> サブシステムのアクティブ化直後 </summary>
        protected override void Awake()
        {
            base.Awake();
        }

        /// <summary> 初期化処理 </summary>
        protected override void Start()
        {
            base.Start();
            SkipTurnButton.SetTapEvent(OnSkipButtonTap);
            SkipActive = false;
        }

        /// <summary> 1フレーム毎の呼び出し </summary>
        protected override void Update()
        {
            base.Update();
        }

        /// <summary> スキップ機能を解放する </summary>
        /// <param name="_on_skip">スキップ時に叩かれるアクション</param>
        public void SkipTurnAcivation(Action _on_skip)
        {
            // A second call before a tap replaces the earlier action.
            onSkipTurn = _on_skip;
            SkipActive = true;
        }

        /// <summary> スキップ可能時にボタンが押されたイベント </summary>
        /// <param name="_sender">弾いてきたボタン</param>
        void OnSkipButtonTap(GameObject _sender)
        {
            // The action runs before the reset, so if it calls SkipTurnAcivation again, the next
            // two lines clear the new action and hide the button.
            onSkipTurn();
            onSkipTurn = null;
            SkipActive = false;
        }
        #endregion // メソッド
    }
}

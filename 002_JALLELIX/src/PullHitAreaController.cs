/*
 * Routes touch input from two TriggerButtons, a pull area and a camera area, to the sling and
 * camera controllers. Start tags the buttons 1 and 2, points all four event types of both buttons
 * at the same four handlers, and then rebinds the callback fields. Each handler reads the sender's
 * Tag to choose between the pull and the camera callback. The callback fields start as empty
 * lambdas, so events before Start do nothing. DebugHitAreaUpdate can paint both areas with a white
 * sprite to make them visible.
 */
namespace JALLELIX
{
    using System;

    using UnityEngine;
  
    ///<summary>
    /// 引っ張り操作とカメラ操作の当たり範囲を管理するクラス
    /// </summary>
    public class PullHitAreaController : BattleBehaviour, IJallelixController
    {
        const int PULL_BUTTON = 1;
        const int CAMERA_BUTTON = 2;

        #region SerializeField
        [SerializeField, Header("引っ張り当たり範囲")]
        TriggerButton pullButton = null;

        [SerializeField, Header("カメラ操作")]
        TriggerButton cameraButton = null;
 
        [SerializeField, Header("デバッグ")]
        bool debugHit = false;

        #endregion

        #region プライベート定義
        Action<Vector2> onPullDragEvent = (Vector2 a) => { };
        Action onPullPressEvent = () => { };
        Action onPullReleaseEvent = () => { };
        /// <summary>
        /// onPullCancelEvent is not rebound in Start, so a cancel on the pull area keeps calling
        /// this empty lambda.
        /// </summary>
        Action onPullCancelEvent = () => { };

        Action<Vector2> onCameraDragEvent = (Vector2 a) => { };
        Action onCameraPressEvent = () => { };
        Action onCameraReleaseEvent = () => { };
        Action onCameraCancelEvent = () => { };
        #endregion // プライベート定義

        #region メソッド
        /// <summary> サブシステムが リソースの展開に必要とする最初のフレーム </summary>
        protected override void Start()
        {
            base.Start();

            // The four handlers switch on this Tag, so it must be one of these constants; any
            // other value makes the handlers ignore that button.
            pullButton.Tag = PULL_BUTTON;
            pullButton.SetDragEvent(DragEvent, PressEvent, ReleaseEvent, CancelEvent);
            pullButton.IsSePlay = false;

            cameraButton.Tag = CAMERA_BUTTON;
            cameraButton.SetDragEvent(DragEvent, PressEvent, ReleaseEvent, CancelEvent);
            cameraButton.IsSePlay = false;


            pullButton.gameObject.SetActive(true);
            cameraButton.gameObject.SetActive(true);

            
            var slingController = Controller<SlingController>();
            // The handlers read these fields at call time, so binding them after SetDragEvent
            // still takes effect for every later event.
            onPullDragEvent = slingController.PullEvent;           
            onPullPressEvent = slingController.PressEvent;
            onPullReleaseEvent = slingController.ReleaseEvent;

            var cameraController = Controller<SlingshotCameraController>();
            onCameraDragEvent = cameraController.DragEvent;
            onCameraPressEvent = cameraController.PressEvent;
            onCameraReleaseEvent = cameraController.ReleaseEvent;
            onCameraCancelEvent = cameraController.CancelEvent;

            // Applies the debugHit setting at runtime; OnValidate repeats this in the editor
            // whenever the Inspector value changes.
            DebugHitAreaUpdate();
        }
        /// <summary>
        /// Turns both hit areas on or off together; there is no getter.
        /// </summary>
        public bool HitAreaEnable { set {
                pullButton.Enable = value;
                cameraButton.Enable = value;
            }
        }
        void OnValidate()
        {
            DebugHitAreaUpdate();
        }
        void PressEvent(GameObject _sender)
        {
            // The sender is expected to carry a TriggerButton, and its Tag picks the pull or the
            // camera press callback.
            TriggerButton tgbutton = _sender.GetComponent<TriggerButton>();
            var tag = (int)tgbutton.Tag;

            switch (tag)
            {
                case PULL_BUTTON:
                    onPullPressEvent();
                    break;

                case CAMERA_BUTTON:
                    onCameraPressEvent();
                    break;
            }
         }

        void ReleaseEvent(GameObject _sender)
        {
            TriggerButton tgbutton = _sender.GetComponent<TriggerButton>();
            var tag = (int)tgbutton.Tag;
            switch (tag)
            {
                case PULL_BUTTON:
                    onPullReleaseEvent();
                    break;

                case CAMERA_BUTTON:
                    onCameraReleaseEvent();
                    break;
            }
        }

        void CancelEvent(GameObject _sender)
        {
            TriggerButton tgbutton = _sender.GetComponent<TriggerButton>();
            var tag = (int)tgbutton.Tag;

            switch (tag)
            {
                case PULL_BUTTON:
                    onPullCancelEvent();
                    break;

                case CAMERA_BUTTON:
                    onCameraCancelEvent();
                    break;
            }
        }

        void DragEvent(GameObject _sender, Vector2 _delta)
        {
            TriggerButton tgbutton = _sender.GetComponent<TriggerButton>();
            var tag = (int)tgbutton.Tag;

            switch (tag)
            {
                case PULL_BUTTON:
                    onPullDragEvent(_delta);
                    break;

                case CAMERA_BUTTON:
                    onCameraDragEvent(_delta);
                    break;
            }
        }

        /// <summary> デバッグ表示を更新する </summary>
        void DebugHitAreaUpdate()
        {
            UI2DSprite pullSprite = pullButton.gameObject.GetComponent<UI2DSprite>();
            UI2DSprite cameraSprite = cameraButton.gameObject.GetComponent<UI2DSprite>();

            // With debugHit off, both sprites are cleared and the hit areas stay invisible; with
            // it on, both share the same white texture loaded from Resources.
            if (!debugHit)
            {
                pullSprite.sprite2D = null;
                cameraSprite.sprite2D = null;
            }
            else
            {
                Sprite spr = Resources.Load<Sprite>("Common/Texture/white");
                pullSprite.sprite2D = spr;
                cameraSprite.sprite2D = spr;
            }
        }
        #endregion // メソッド

    }
}

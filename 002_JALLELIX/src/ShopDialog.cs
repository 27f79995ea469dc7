/*
 * Shows a shop screen by instantiating a ShopController prefab under m_ParentShop in battle mode,
 * with its tab switching turned off. Opening happens in two steps: OpenDialog only builds the
 * controller and stores the receiver, and the base open runs once the controller raises
 * FinishedStartConnecting. When the open completes, the controller is handed this dialog. On
 * close, the controller object is destroyed before the result goes to the receiver.
 */
using UnityEngine;
using System;
using JALLELIX.Data;

namespace JALLELIX
{
    public class ShopDialog : DialogBase
    {
        [SerializeField]
        GameObject m_ShopControllerPrefab;
        [SerializeField]
        Transform m_ParentShop;

        ShopController m_controller;
        private Action<DialogManager.DIALOG_RESULT> m_reciver;

        public ShopController.MODE Mode { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Starts at zero width and height, so nothing shows before the base open runs.
            gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

            UISpriteButton closeButton = transform.FindChild("ShopTop/CloseButton").GetComponent<UISpriteButton>();
            closeButton.SetTapEvent(OnCloseButton);
        }

        private void OnCloseButton(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.OK;
            CloseDialog();
        }

        protected override void CloseDialogComplete()
        {
            if (m_controller != null)
            {
                // Each open creates a new controller, so it is destroyed on every close to keep
                // one from piling up per open.
                Destroy(m_controller.gameObject);
            }
            base.CloseDialogComplete();

            // 終了
            OnResultReceiver(Result);
        }

        protected override void OpenDialogComplete()
        {
            base.OpenDialogComplete();

            if (m_controller != null)
            {
                m_controller.SetDialog(this);
            }
        }

        public override void OpenDialog(Action<DialogManager.DIALOG_RESULT> _receiver)
        {
            // コントローラーをロード
            GameObject ctrl = Instantiate(m_ShopControllerPrefab);
            // If Instantiate gave nothing, the receiver is not kept and base.OpenDialog is never
            // reached, so the dialog stays closed.
            if (ctrl != null)
            {
                NGUITools.SetLayer(ctrl, LayerName.Dialog);
                ctrl.transform.parent = m_ParentShop;
                ctrl.transform.localPosition = Vector3.zero;
                ctrl.transform.localScale = Vector3.one;
                ctrl.transform.localRotation = Quaternion.Euler(Vector3.zero);

                // 取得
                m_controller = ctrl.GetComponent<ShopController>();
                m_controller.SetMode(ShopController.MODE.BATTLE);
                // 切り替えタブを無効化
                m_controller.SetActiveOtherTabObject(false);

                // The open waits on this event; if it is never raised, base.OpenDialog never runs.
                m_controller.FinishedStartConnecting += OnFinishedStartConnecting;

                m_reciver = _receiver;
            }
        }

        private void OnFinishedStartConnecting(GameObject sender)
        {
            base.OpenDialog(m_reciver);
        }

        public override void Refresh()
        {
            base.Refresh();
        }
    }
}

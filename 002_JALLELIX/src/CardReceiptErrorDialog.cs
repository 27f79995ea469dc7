/*
 * Awake finds two labels and three buttons by fixed child paths and wires their tap handlers.
 * OpenDialog then copies Header and Body into the labels. The close button resolves OK, and the
 * receiver is called with Result once closing completes. The shop and organization buttons instead
 * close the dialog, fade out and load the scene whose name sits in the button's Tag, without
 * setting Result first.
 */
using System;
using UnityEngine;

namespace JALLELIX
{

    /// <summary>
    /// カード所持数が上限に達した時のダイアローグ
    /// </summary>
    public class CardReceiptErrorDialog : DialogBase
    {
        private UILabel captionLabel;
        private UILabel textLabel;

        public CardReceiptErrorDialog()
        {

        }

        protected override void Awake()
        {
            base.Awake();

            // A missing child makes FindChild return null, so GetComponent throws here.
            captionLabel = transform.FindChild("BG/Caption/ItemLabel").GetComponent<UILabel>();
            textLabel = transform.FindChild("BG/TextRoot/TextLabel").GetComponent<UILabel>();

            UISpriteButton btn = transform.FindChild("BG/ButtonRoot/ShopButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedSceneChangeButton);
            // The Tag string is the scene name later passed to LoadLevel.
            btn.Tag = "Shop";

            btn = transform.FindChild("BG/ButtonRoot/OrganizationButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedSceneChangeButton);
            btn.Tag = "CardTop";

            btn = transform.FindChild("BG/ButtonRoot/CloseButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedCloseButton);
        }


        /* -----------------------------------------------
         * プライベートメソッド
         ------------------------------------------------ */

        /// <summary>
        /// ラベルに値をセットする
        /// </summary>
        /// <param name="label">設定先ラベル</param>
        /// <param name="value">値</param>
        private void SetLabel(UILabel label, int value)
        {
            // A null label is skipped rather than dereferenced.
            if (label == null)
            {
                return;
            }
            label.text = value.ToString();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void CloseDialog()
        {
            base.CloseDialog();
        }

        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();

            this.OnResultReceiver(this.Result);
        }

        public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> _receiver)
        {
            base.OpenDialog(_receiver);

            // NOTE : テキスト設定
            captionLabel.text = Header;
            // Filled after base.OpenDialog from Header and Body, which are not set in this class
            // and must hold their text before opening.
            textLabel.text = Body;
        }

        public override void Refresh()
        {
            base.Refresh();
        }
        

        /// <summary>
        /// ボタンに対するレスポンス
        /// </summary>
        /// <param name="sender"></param>
        protected override void OnTapButton(DialogManager.DIALOG_RESULT sender)
        {
            base.OnTapButton(sender);
            // Closes once the base handler returns.
            CloseDialog();
        }

        /// <summary>
        /// スプライトボタンをタップしたときのイベント
        /// </summary>
        /// <param name="sender">スプライトボタンを持つGameObject</param>
        private void OnTapedCloseButton(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.OK;
            CloseDialog();
        }

        private void OnTapedSceneChangeButton(GameObject sender)
        {
            // The name is read before closing and captured as a local string, so the delayed load
            // does not depend on the button object.
            string sceneName = (string)sender.GetComponent<UISpriteButton>().Tag;
            CloseDialog();
            // LoadLevel runs only in the fade-out callback, after the fade finishes.
            GameManager.Instance.FadeOut(() => { GameManager.Instance.LoadLevel(sceneName); });
        }

    }
}

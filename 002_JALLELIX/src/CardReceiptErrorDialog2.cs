/*
 * Card-limit variant for post-battle rewards, with no text labels. All three buttons, close
 * included, go through OnTapedSceneChangeButton. It closes this dialog, fades out, closes every
 * dialog through DialogManager and loads the scene named in the button's Tag. None of these
 * handlers sets Result, so the receiver gets whatever Result already held.
 */
using System;
using UnityEngine;

namespace JALLELIX
{

    /// <summary>
    /// 戦闘後カード獲得数が上限を超えた時のダイアローグ
    /// </summary>
    public class CardReceiptErrorDialog2 : DialogBase
    {
        public CardReceiptErrorDialog2()
        {

        }

        protected override void Awake()
        {
            base.Awake();

            UISpriteButton btn = transform.FindChild("BG/ButtonRoot/ShopButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedSceneChangeButton);
            btn.Tag = "Shop";

            btn = transform.FindChild("BG/ButtonRoot/OrganizationButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedSceneChangeButton);
            btn.Tag = "CardTop";

            btn = transform.FindChild("BG/ButtonRoot/CloseButton").GetComponent<UISpriteButton>();
            btn.SetTapEvent(OnTapedSceneChangeButton);
            // Even the close button leaves the current scene, heading to the scene named in its
            // Tag.
            btn.Tag = "HomeTop";
        }


        /* -----------------------------------------------
         * プライべ−トメソッド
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

            // Runs for every close path, including the scene-change buttons.
            this.OnResultReceiver(this.Result);
        }

        public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> _receiver)
        {
            base.OpenDialog(_receiver);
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

        private void OnTapedSceneChangeButton(GameObject sender)
        {
            CloseDialog();
            // Tag must hold a string; the cast throws otherwise.
            string sceneName = (string)sender.GetComponent<UISpriteButton>().Tag;
            GameManager.Instance.FadeOut(() =>
                {
                    // All dialogs close inside the fade callback, so they go only after the
                    // fade-out and before the new scene loads.
                    DialogManager.Instance.CloseAll();
                    GameManager.Instance.LoadLevel(sceneName);
                });
        }

    }
}

/*
 * Offers three age-bracket buttons plus a cancel button. Awake gives each age button a number in
 * its Tag. Tapping one copies that number into LimitValue, sets Result to YES and closes; cancel
 * sets NO and leaves LimitValue untouched. The receiver passed to OpenDialog runs only once
 * closing completes, so LimitValue is already set by then.
 */
using UnityEngine;

namespace JALLELIX
{
    public class AgeVerificationDialog : DialogBase
    {
        public AgeVerificationDialog()
        {

        }

        public int LimitValue { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // Starts at zero X and Y scale, so nothing shows until something scales it back up; Z
            // stays 1.
            gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

			UISpriteButton btn = transform.FindChild("BG/CancelButton").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnCloseButton);

			btn = transform.FindChild("BG/Over16Button").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnTapedAgeButton);
            btn.Tag = 5000;

			btn = transform.FindChild("BG/16to19Button").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnTapedAgeButton);
            btn.Tag = 20000;

			btn = transform.FindChild("BG/Over20Button").GetComponent<UISpriteButton>();
			btn.SetTapEvent(OnTapedAgeButton);
            btn.Tag = -1;

        }

        private void OnCloseButton(GameObject sender)
        {
            // Cancel does not touch LimitValue, so a receiver should check Result before reading
            // it.
            Result = DialogManager.DIALOG_RESULT.NO;
            CloseDialog();
        }

        private void OnTapedAgeButton(GameObject sender)
        {
            // The cast to int needs Tag to hold a boxed int, which is what Awake stores; the -1 on
            // the third button passes through unchanged.
            LimitValue = (int)sender.GetComponent<UISpriteButton>().Tag;
            Result = DialogManager.DIALOG_RESULT.YES;
            CloseDialog();
        }

        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();

            // コールバックを通知
            OnResultReceiver(Result);
        }

        protected override void OpenDialogComplete()
        {
            base.OpenDialogComplete();
        }

        public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> _receiver)
        {
            base.OpenDialog(_receiver);
        }

        public override void Refresh()
        {
            base.Refresh();
        }
    }
}

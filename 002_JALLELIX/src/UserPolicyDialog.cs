/*
 * Asks the user to accept the usage policy, decline it or view its details, and reports the choice
 * to the receiver once the close completes.
 */
using UnityEngine;

namespace JALLELIX
{
    public class UserPolicyDialog : DialogBase
    {
        /// <summary>
        /// These values are cast into DIALOG_RESULT. Only SHOW_DETAIL is used here and reaches the
        /// receiver as the value 4, while accept and cancel use DialogManager's own OK and CANCEL.
        /// </summary>
        public enum RESULT {
            ACCEPT = 0,
            CANCEL = 3,
            SHOW_DETAIL = 4
        }

        [SerializeField]
        private UISpriteButton OkButton;

        [SerializeField]
        private UISpriteButton UserPolicyButton;

        [SerializeField]
        private UISpriteButton CancelButton;

        protected override void Awake()
        {
            base.Awake();
            OkButton.SetTapEvent(OkButton_OnTap);
            CancelButton.SetTapEvent(CancelButton_OnTap);
            UserPolicyButton.SetTapEvent(UserPolicyButton_OnTap);
        }

        private void OkButton_OnTap(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.OK;
            CloseDialog();
        }

        private void CancelButton_OnTap(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.CANCEL;
            CloseDialog();
        }

        private void UserPolicyButton_OnTap(GameObject sender)
        {
            Result = (DialogManager.DIALOG_RESULT)RESULT.SHOW_DETAIL;
            CloseDialog();
        }


        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();

            OnResultReceiver(Result);
        }

    }
}

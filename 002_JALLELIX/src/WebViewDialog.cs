/*
 * Dialog that hosts a native web view for in-game pages such as news, policies, FAQ and credits,
 * or for a caller-given page for gacha and event content. SetWebView picks the address and title
 * and starts the web view hidden with zero margins. OpenDialogComplete then shows it and fits it
 * to the dialog's "BG/Container" widget by turning the widget's sides into screen margins. The
 * close button sets Result to OK and terminates the web view, and CloseDialogComplete passes
 * Result to OnResultReceiver.
 */
using JALLELIX;
using UnityEngine;

namespace JALLELIX
{
    public class WebViewDialog : DialogBase
    {
        public enum WebViewType
        {
            Gacha,
            News,
            SpecifiedCommercialTransactionLaw,
            ActOnSettlement,
            UserPolicy,
            PrivacyPolicy,
            QuestionAndAnswer,
            Credit,
            Event,
        }

        /// <summary>
        /// Indexed by (int)WebViewType, so the entries must stay in enum order, one per member
        /// (nine each). The empty entries belong to Gacha and Event, which never read this table.
        /// </summary>
        private readonly string[] URLs = {
            "",
            "/info.html",
            "/asct_info.html",
            "/settlement.html",
            "/agreement.html",
            "/privacy_policy.html",
            "/faq.html",
            "/credit.html",
            "",
        };

        [SerializeField]
        private string defaultUrl = string.Empty;

        private WebViewType type;
        private GameObject titleBG;
        private UILabel titleLabel;

        /// <summary>
        /// Host web view address from GameManager plus the path for the current type; News, for
        /// example, adds "/info.html".
        /// </summary>
        private string Address { get { return GameManager.Instance.JallelixHost.WebViewAddress + URLs[(int)type]; } }

        protected override void Awake()
        {
            base.Awake();

            // The dialog starts collapsed on x and y, with z left at 1.
            gameObject.transform.localScale = new Vector3(0, 0, 1);

            var closeButton = transform.FindChild("BG/CloseButton").GetComponent<UISpriteButton>();
            closeButton.SetTapEvent(OnCloseButton);

            titleBG = transform.FindChild("BG/Title").gameObject;
            titleLabel = titleBG.transform.FindChild("TitleLabel").GetComponent<UILabel>();
        }

        /// <summary>
        /// Starts the web view hidden with zero margins; it is made visible and sized only in
        /// OpenDialogComplete.
        /// </summary>
        public void SetWebView(WebViewType type, string url = "", string caption = "")
        {
            this.type = type;

            // Gacha and Event take the caller's url and caption; every other type builds its
            // address from URLs and takes its title from GetTitleLabel.
            if ((this.type == WebViewType.Gacha) || (this.type == WebViewType.Event))
            {
                if (string.IsNullOrEmpty(url))
                    url = defaultUrl;
                SetTitleLabelText(caption);
            }
            else
            {
                url = Address;
                if (string.IsNullOrEmpty(url))
                    url = defaultUrl;

                SetTitleLabelText(GetTitleLabel(this.type));
            }

            Vector4 margins = Vector4.zero;
            WebViewController.StartWebView(url, margins, null);
            WebViewController.SetVisible(false);
        }

        void SetTitleLabelText(string title)
        {
            titleLabel.text = title;
        }

        /// <summary>
        /// Types without a case, such as Event, get an empty title.
        /// </summary>
        string GetTitleLabel(WebViewType type)
        {
            string title = string.Empty;
            switch (type)
            {
                case WebViewType.Gacha:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_EBICHIKE_GACHA_CAPTION);
                    break;
                case WebViewType.News:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_NOTICE_CAPTION);
                    break;
                case WebViewType.SpecifiedCommercialTransactionLaw:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_COMMERCIAL_TRANSACTION_CAPTION);
                    break;
                case WebViewType.ActOnSettlement:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_SETTLEMENT_CAPTION);
                    break;
                case WebViewType.UserPolicy:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_ACCEPTABLE_CAPTION);
                    break;
                case WebViewType.PrivacyPolicy:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_PRIVACY_POLICY_CAPTION);
                    break;
                case WebViewType.QuestionAndAnswer:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_QA_CAPTION);
                    break;
                case WebViewType.Credit:
                    title = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.WEBVIEW_CREDIT_CAPTION);
                    break;
                default:
                    break;
            }
            return title;
        }

        void OnCloseButton(GameObject sender)
        {
            Result = DialogManager.DIALOG_RESULT.OK;
            // The web view is terminated here, before the dialog's close completes.
            WebViewController.Terminate();
            CloseDialog();
        }

        protected override void CloseDialogComplete()
        {
            base.CloseDialogComplete();
            OnResultReceiver(Result);
        }

        protected override void OpenDialogComplete()
        {
            base.OpenDialogComplete();
            WebViewController.SetVisible(true);

            Vector4 margins = Vector4.zero;

            // If the container, GameManager, its widget, the dialog camera or a four-point side
            // array is missing, the margins stay zero.
            Transform fixedPosObject = transform.FindChild("BG/Container");
            GameManager gameManager = GameManager.Instance;

            if (fixedPosObject != null && gameManager != null)
            {
                UIWidget fixedPosWidget = fixedPosObject.GetComponent<UIWidget>();
                Transform dialogCamera = gameManager.transform.FindChild("DialogController/Camera");

                if ((fixedPosWidget != null) && dialogCamera)
                {
                    Camera dialogCameraComponent = dialogCamera.GetComponent<Camera>();
                    // Each of the four side points is projected with the dialog camera and
                    // measured from a screen edge. On a 1080 x 1920 screen, sides[0] at x 40 gives
                    // 40, sides[2] at x 1040 gives 1080 - 1040 = 40, sides[1] at y 1800 gives 1920
                    // - 1800 = 120, and sides[3] supplies its y unchanged.
                    Vector3[] fixedPosObjectSides = fixedPosWidget.GetSides(null);

                    if (dialogCameraComponent != null && fixedPosObjectSides != null && fixedPosObjectSides.Length == 4)
                    {
                        Vector3 cameraLeftBottomPos = dialogCameraComponent.WorldToScreenPoint(fixedPosObjectSides[0]);
                        Vector3 cameraRightTopPos = dialogCameraComponent.WorldToScreenPoint(fixedPosObjectSides[1]);
                        Vector3 cameraRightBottomPos = dialogCameraComponent.WorldToScreenPoint(fixedPosObjectSides[2]);
                        Vector3 cameraLeftTopPos = dialogCameraComponent.WorldToScreenPoint(fixedPosObjectSides[3]);
                        margins = new Vector4(cameraLeftBottomPos.x, cameraLeftTopPos.y, Screen.width - cameraRightBottomPos.x, Screen.height - cameraRightTopPos.y);
                    }
                }
            }

            WebViewController.SetMargins(margins);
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

/*
 * Connects the menu top buttons to their actions. Awake finds each button by name and gives every
 * button one tap handler, with the button's type stored in its Tag. The handler ignores taps
 * during a fade, a drag or a locked screen. For each button type it then requests a scene change
 * through MenuTop, opens a dialog or web-view dialog through DialogManager, or starts the account
 * takeover-code flow. That flow locks the screen and hides the footer, asks for confirmation,
 * calls the user API with retry on network errors, shows the resulting code, and then restores
 * both.
 */
namespace JALLELIX
{
using System.Collections;
using JALLELIX;
using JALLELIX.Api;
using JALLELIX.Data;
using UnityEngine;

/// <summary>
/// スクリプト
/// </summary>
public class MenuTopController : JallelixBehaviour
{
    /// <summary>
    /// ボタンタイプ
    /// </summary>
    enum ButtonType
    {
        Profile = 0,
        Friend,
        Option,
        MovingCode,
        Help,
        PurchaseHistory,
        Fund,
        UseSymbolAbout,
        PrivacyPolicy,
        Credit,
		/// <summary>
		/// Num must stay last; it sizes ButtonNames and bounds the loop in Awake.
		/// </summary>
		PicutreBook,

        Num,
    }

    /// <summary>
    /// ボタンパス
    /// </summary>
    static readonly string[] ButtonNames = new string[(int)ButtonType.Num] {
        "ProfileButton",                        // Profile
        "FriendButton",                         // Friend
        "OptionButton",                         // Option
        "MovingCodeButton",                     // MovingCode
        "HelpButton",                           // Help
        "PurchaseHistoryButton",                // PurchaseHistory
        "FundButton",                           // Fund
        "UseSymbolAboutButton",                 // UseSymbolAbout
        "PrivacyPolicyButton",                  // PrivacyPolicy
        "CreditButton",                         // Credit
		"PictureBookButton",					// PictureBook
    };

    [SerializeField] private MenuTop   m_MenuTop    = null;        // メニュートップ
    [SerializeField] private UserApi   m_UserApi    = null;        // ユーザーAPI

    /// <summary>
    /// Looked up by name in Awake; the null checks below allow for it being absent.
    /// </summary>
    CommonMenu commonMenu;

    /// <summary>
    /// スクロールビュー
    /// </summary>
    UIScrollView scrollView;

    /// <summary>
    /// 友達申請のアイコン
    /// </summary>
    GameObject friendRequestBadge;

    /// <summary>
    /// 画面制御を無効化するフラグ
    /// </summary>
    bool isLocked { get; set; }
    
    /// <summary>
    /// 起動時
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
        scrollView = transform.FindChild("ScrollView").GetComponent<UIScrollView>();

        for(int i = 0; i < (int)ButtonType.Num; i++)
        {
            string path = "ScrollView/Grid/" + ButtonNames[i];
            // FindChild returns null for a missing path, so every name in ButtonNames must exist
            // under ScrollView/Grid or GetComponent fails here.
            UISpriteButton button = transform.FindChild(path).GetComponent<UISpriteButton>();
            button.SetTapEvent(OnTapedMenubutton);
            // The tag is read back in OnTapedMenubutton to decide what the tap does.
            button.Tag = (ButtonType)i;
        }

        isLocked = false;
        // The badge is looked up by its full scene path, not under this transform.
        friendRequestBadge = GameObject.Find("FriendButton/IconRoot/FriendRequestIcon").gameObject;
    }

    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Start()
    {
        base.Start();

        GameObject.Find("ScrollView").GetComponent<UIScrollView>().ResetPosition();
        commonMenu.SetTitleLabel(JallelixStringList.Info.OTHER_TOP_TITLE);

        //バッジを判定
        var player = GameManager.Instance.Player;
        // The badge shows only when at least one friend request is pending; it is checked only
        // once, at Start.
        if (player.RequestFriendNum > 0)
        {
            friendRequestBadge.SetActive(true);
        }
        else
        {
            friendRequestBadge.SetActive(false);
        }
    }

    /// <summary>
    /// 更新時
    /// </summary>
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// メニューボタンが押された時の動作
    /// </summary>
    void OnTapedMenubutton(GameObject sender)
    {
        // フェード中/画面制御無効orスクロール中は制御しない
        if (GameManager.Instance.IsFade() || isLocked)
        {
            return;
        }

        // Blocks taps that end a scroll drag, so dragging the list does not also trigger a button.
        if (scrollView.isDragging)
        {
            return;
        }

        // タップした部位によって動作を切り替える
        ButtonType type = (ButtonType)sender.GetComponent<UISpriteButton>().Tag;
        // Set only for buttons that leave the scene; the footer is then disabled after the switch.
        bool CommonMenuHideFlag = false;

        switch (type)
        {
            case ButtonType.Profile:
				if (m_MenuTop != null) {
                   m_MenuTop.RequestChangeScene("Profile");
				}
				CommonMenuHideFlag = true;
                break;

            case ButtonType.Friend:
				if (m_MenuTop != null) {
               	    m_MenuTop.RequestChangeScene("FriendTop");
				}
				CommonMenuHideFlag = true;
                break;

            case ButtonType.Option:
                // DialogResult closes the dialog whatever button the user presses.
                SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.OPTION, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
                break;

            case ButtonType.MovingCode:
				StartCoroutine (UpdateMovingCode ());
                break;

            case ButtonType.Help:
				SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
				// Configures the dialog that GetDialogInfo returns right after AddDialog, so the
				// web-view type must be set after the dialog is added.
				SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.QuestionAndAnswer, string.Empty, string.Empty);
                break;

            case ButtonType.PurchaseHistory:
                // Opens a dialog that shows the player's paid and free ticket counts.
                OnPurchaseInfo();
                break;

            case ButtonType.Fund:
				SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
				SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.ActOnSettlement, string.Empty, string.Empty);
        		break;

            case ButtonType.UseSymbolAbout:
				SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
				SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.UserPolicy, string.Empty, string.Empty);
                break;

            case ButtonType.PrivacyPolicy:
				SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
				SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.PrivacyPolicy, string.Empty, string.Empty);
                break;

            case ButtonType.Credit:
                SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.WEBVIEW, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty, DialogResult);
                SingletonMonoBehaviour<DialogManager>.Instance.GetDialogInfo().DialogObject.GetComponent<WebViewDialog>().SetWebView(WebViewDialog.WebViewType.Credit, string.Empty, string.Empty);
                break;
			case ButtonType.PicutreBook:
				// Unlike the Profile and Friend cases, m_MenuTop is not null-checked here.
				m_MenuTop.RequestChangeScene("PictureBook");

				CommonMenuHideFlag = true;
				break;
            default:
                break;
        }


        // Dialog-only buttons leave the footer enabled; only scene changes disable it.
        if(CommonMenuHideFlag && commonMenu != null)
        {
            commonMenu.IsFooterEnabled = false;
        }
    }

	/// <summary>
	/// 引き継ぎコード生成
	/// </summary>
	/// <returns>The moving code.</returns>
	IEnumerator UpdateMovingCode() {
		// The footer is disabled and the screen locked for the whole flow, and both are restored
		// at the end on every path.
		if (commonMenu != null) {
            commonMenu.IsFooterEnabled = false;
		}

        isLocked = true;

		// 引き継ぎについての注意事項を表示
		DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
		DialogBase dialog = null;

		if (dialog_mgr != null) {
			// Starts as NO, so a null dialog from AddDialog is treated as a refusal and no code is
			// requested.
			DialogManager.DIALOG_RESULT result = DialogManager.DIALOG_RESULT.NO;
            
            int head_id = JallelixStringList.Popup.TAKEOVER_PASS_ISSUE_CAPTION;
            int body_id = JallelixStringList.Popup.TAKEOVER_PASS_ISSUE_CONTENT;
            string head = JallelixStringList.GetString (JallelixStringList.Category.Popup, head_id);
            string body = JallelixStringList.GetString (JallelixStringList.Category.Popup, body_id);
			dialog = dialog_mgr.AddDialog (DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, head, body);

			// ダイアログが重複してしまった場合
			if (dialog != null) {
				while (!dialog.IsFinished) {
					yield return null;
				}
				result = dialog.Result;
			}

			if (result == DialogManager.DIALOG_RESULT.YES) {
                bool retry = false;
                // Repeats the API request for as long as the error handling invokes the retry
                // callback; a success or a plain error leaves retry false and ends the loop.
                do {
                    retry = false;
                    yield return StartCoroutine(CreateMovingCode(() => { retry = true; }));
                } while (retry);
			}

			// Closes the confirmation dialog after the whole exchange, including any code dialog
			// shown by CreateMovingCode.
			dialog_mgr.CloseDialog ();
		}


		if (commonMenu != null) {
            commonMenu.IsFooterEnabled = true;
		}
        isLocked = false;

		yield return null;
	}

    IEnumerator CreateMovingCode(System.Action retry_callback)
    {
		// 引き継ぎコード生成（取得）
		if (m_UserApi != null) 
		{
			// Waits one frame before starting the request.
			yield return null;

			// The using block disposes the request when this coroutine leaves it, whether it
			// succeeded or not.
			using (var req = m_UserApi.Begin_MoveUser ()) {
				yield return req;

				if (req.IsSuccess) 
				{
					DialogManager dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;

					if (dialog_mgr != null) {
                        int head_id = JallelixStringList.Popup.TAKEOVER_PASS_CONFIRMATION_CAPTION;
                        int body_id = JallelixStringList.Popup.TAKEOVER_PASS_CONFIRMATION_CONTENT;
						string head = JallelixStringList.GetString (JallelixStringList.Category.Popup, head_id);
						string body = JallelixStringList.GetString (JallelixStringList.Category.Popup, body_id);
                       
                        if (req.Response != null) {
                            // The body text is a format string: {0} receives moving_code and {1}
                            // receives support_id; with no Response the raw text is shown.
                            body = string.Format(body, req.Response.moving_code, req.Response.support_id);                        
                        }

						DialogBase dialog = dialog_mgr.AddDialog (DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body);

						// ダイアログが重複してしまった場合
						if (dialog != null) {
							while (!dialog.IsFinished) {
								yield return null;
							}
							dialog_mgr.CloseDialog ();
						}
					}
                }
                else
                {
                    // The retry callback is passed on so that a timeout or network error can make
                    // UpdateMovingCode send the request again.
                    yield return StartCoroutine(OnTakeOverCompleteApiError(req, retry_callback));
                }
			}
		} else {
			// With no API component the coroutine ends at once, so the retry loop in
			// UpdateMovingCode stops after one pass.
			yield break;
		}
	}

    IEnumerator OnTakeOverCompleteApiError(ApiRequest req, System.Action retry_callback)
    {
        if (req == null)
        {
            yield break;
        }

        if(req.IsTimeOut || req.IsNetworkError)
        {
            // Only timeout and network failures are offered a retry; the empty action is passed as
            // TimeOutError's final argument.
            yield return req.TimeOutError(this, retry_callback, () => { });
        }
        else
        {
            // Any other failure goes to DefaultError, which gets no retry callback, so the retry
            // loop ends.
            yield return req.DefaultError(this);
        }
    }

	/// <summary>
	/// ポイント購入履歴の画面を開く
	/// </summary>
	void OnPurchaseInfo() {
		GameManager gamemanager = SingletonMonoBehaviour<GameManager>.Instance;
		Player player = null;

		// Both counts stay 0 when there is no GameManager or player, and the dialog still opens.
		int payPoint = 0;
		int freePoint = 0;

		if (gamemanager != null) {
			player = gamemanager.Player;
		}

		if (player != null) {
			freePoint = player.FreeJallelixTicket;
			payPoint = player.PayJallelixTicket;
		}

		DialogManager dialog = SingletonMonoBehaviour<DialogManager>.Instance;

        int head_id = 156;
        int body_id = 157;
        string head = JallelixStringList.GetString(JallelixStringList.Category.Popup,head_id);
		string body = JallelixStringList.GetString(JallelixStringList.Category.Popup, body_id);
		if (!string.IsNullOrEmpty(body)) {
          // The body text is a format string: {0} is the paid count and {1} is the free count; an
          // empty or null body is passed through unformatted.
          body = string.Format(body, payPoint, freePoint);
		}
		dialog.AddDialog (DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, head, body, DialogResult);
	}

    /// <summary>
    /// ダイアログの結果受け取り
    /// </summary>
    /// <param name="result">結果</param>
    void DialogResult(DialogManager.DIALOG_RESULT result)
	{
		// システムコンテナ制御を復帰させる
		SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
	}
}

}

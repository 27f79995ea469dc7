/*
 * Entry point for the chapter-select scene. With automatic fade-in turned off, Start launches a
 * coroutine that requests the chapter group list through a ChapterApi on the same object. On
 * success the response is stored on the player and handed to ChapterControll.StartChapterSelect,
 * which builds the screen and fades it in. On failure OnError shows the matching dialog, and only
 * timeouts and network errors retry, by restarting the whole coroutine. The remaining helpers
 * close dialogs or fade out to another scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// チャプター選択クラス
	/// </summary>
	public class ChapterSelect : MetaSceneBehaviour
	{
        // ステージ動作スクリプトルート
        [SerializeField]
        ChapterControll chapterControllRoot;

        // チャプター取得リスト
        JALLELIX.Api.Response.UserBattleChapterGroupList chapterGroupList;

        protected override void Awake()
        {
            // Automatic fade-in is switched off right after this, so the screen stays dark until
            // StartChapterSelect fades it in once it is built.
            base.Awake();
            // 自動フェードインオフ
            autoFadeInFlg = false;
        }

        /// <summary>
        /// Start
        /// </summary>
        protected override void Start()
		{
			base.Start();
            // チャプターリスト取得
            StartCoroutine(GetChapterGroupList_Coroutine());
		}

        /// <summary>
        /// リザルト後ではないチャプターリストを取得(フラグにより振り分け)
        /// </summary>
        IEnumerator GetChapterGroupList_Coroutine()
        {
            // コンポ取得
            ChapterApi api = this.GetComponent<ChapterApi>();

            // 取得通信開始
            using (ApiRequest<JALLELIX.Api.Response.UserBattleChapterGroupList> req = api.GetChapterGroupList())
            {
                // Waits for the request to finish; the using block disposes of it when the
                // coroutine leaves the block, after success or error handling.
                yield return req;
                // レスポンスを確認
                if (req.IsSuccess)
                {
                    // レスポンス取得
                    chapterGroupList = req.Response;
                    // Stored on the player before StartChapterSelect runs, since that method
                    // builds from the player's chapter data.
                    GameManager.Instance.Player.SetUserChapterGroupList(chapterGroupList);
                    // 画面描画
                    chapterControllRoot.StartChapterSelect(chapterGroupList);
                }
                // エラーの場合
                else
                {
                    // 再チャレンジのコールバックを発行
                    yield return StartCoroutine(OnError(req, () => {
                        // A retry starts a fresh coroutine with a new request instead of resuming
                        // this one.
                        StartCoroutine(GetChapterGroupList_Coroutine());
                    }));
                }
            }
        }

        /// <summary>
        /// 通信初期化時のエラー表記
        /// </summary>
        /// <returns>The error.</returns>
        /// <param name="req">Req.</param>
        /// <param name="callback">Callback.</param>
        IEnumerator OnError(ApiRequest req, System.Action callback = null)
        {
            // タイムアウトもしくは通信機器の問題で一時的なエラー
            if (req.IsTimeOut || req.IsNetworkError)
            {
                // Only this path receives the retry callback.
                yield return req.TimeOutError(this, () => { callback(); });
            }
            // サーバーエラー
            else if (req.IsServerError)
            {
                // エラーコード
                DialogBase dialog = null;
                // Server errors show a dialog but never retry; if none of the three error flags is
                // set, nothing is shown.
                switch (req.ErrorCode)
                {
                    // おわすれアルバム
                    case Api.ErrorCode.CARD_NUM_LIMIT_OVER:
                        // カードの受け取り要求が行われている際にチャプターアクセス
                        string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CAPTION);
                        string message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CONTENT);
                        // DialogClose only closes this dialog; the loop below waits for it to
                        // finish, and then every open dialog is closed.
                        dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR_2, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message, DialogClose);
                        // ダイアログ終了待機
                        while (!dialog.IsFinished)
                        {
                            // Yields one frame at a time until the dialog reports it is finished.
                            yield return null;
                        }
                        // 表示中のダイアログを全て閉じる
                        DialogManager.Instance.CloseDialog();
                        break;

                    // その他エラー
                    default:
                        // Any other server error code gets the request's default error handling.
                        yield return req.DefaultError(this);
                        break;
                }
            }
        }

        /// <summary>
        /// ダイアログ閉じる
        /// </summary>
        /// <param name="_result">Result.</param>
        void DialogClose(DialogManager.DIALOG_RESULT _result)
        {
            DialogManager.Instance.CloseDialog();
        }

        /// <summary>
        /// ダイアログにてタイトルへ
        /// </summary>
        /// <param name="_result">Result.</param>
        void DialogCloseToTitle(DialogManager.DIALOG_RESULT _result)
        {
            DialogManager.Instance.CloseDialog();
            // Passes loading as false.
            setNextScene("Title", false);
        }

		/// <summary>
		/// スタミナ不足時の購入ダイアログ
		/// </summary>
		/// <param name="_result">Result.</param>
		void NoStaminaDialogResult(DialogManager.DIALOG_RESULT _result)
		{
            // The dialog closes first for any result; only YES leads on to the shop.
            DialogManager.Instance.CloseDialog();
			switch(_result)
			{
				case DialogManager.DIALOG_RESULT.YES:
                    // ショップ画面へ
                    setNextScene("Shop", false);
					break;

				case DialogManager.DIALOG_RESULT.NO:
					break;
			}
		}

		/// <summary>
		/// 次のシーンへ移動
		/// </summary>
		/// <param name="sceneName">Next Scene Name</param>
		public void setNextScene(string sceneName, bool loading = false)
		{
			// フェードアウト中は無効
			if(GameManager.Instance.IsFade())
			{
				// Ignored while any fade runs, so repeated calls load only one scene; loading is
				// passed on to LoadLevel after the fade-out.
				return;
			}

			// 自分が出てくる時にダイアログが出現するので、フェードで対策
			GameManager.Instance.FadeOut(() => {
				GameManager.Instance.LoadLevel(sceneName, loading);
			});
		}
	}
}

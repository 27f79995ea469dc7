/*
 * Runs the game-over flow. It saves resume data, then a coroutine asks whether to continue: it
 * needs at least three continue tickets before asking the battle scene to continue, and otherwise
 * offers a ticket purchase. On refusal it plays the loss voice and telop and heads to the title.
 * Process and the coroutines share step and next: the coroutines write them, and Process acts on
 * the step each frame. When the "battleEnd" tutorial is not completed, the phase ends at once and
 * goes to BattleResult.
 */
namespace JALLELIX
{
    public class GameOverPhase : BattlePhaseBase
    {
        private enum STEP
        {
            CONFIRM_RETRY = 0,      //リトライ確認ダイアログ表示
            WAIT_RETRY,             //リトライ確認待ち

            ENTER_TEROP,            //ルーズテロップ表示
            WAIT_TEROP,             //ルーズテロップ表示

            END
        }

        public GameOverPhase()
        {
        }

        public override void Begin( BattleContext _context )
        {
            base.Begin(_context);

            // ゲームオーバー時の復帰用データを一時保存しておく
            SuspendDataContext.SuspendData(this.Context);

            NextStep((int)STEP.CONFIRM_RETRY);
            this.Context.BattleEndState = BattleEndState.GameOver;
            
            // This runs after the step is set to CONFIRM_RETRY, so the branch overrides it with
            // END. Process then returns true on its first call without showing the dialog.
            if (!SingletonMonoBehaviour<JALLELIX.TutorialManager>.Instance.isCompleted("battleEnd"))
            {
                // クレジットゲーム時会話を用意していない。
                // チュートリアルが未消化なら飛ばす。
                NextStep((int)STEP.END);
                this.next = SceneState.BattleResult;
            }

        }

        /// <summary>
        /// Values written to the telop animator's "State" integer; OnStopTelop uses Loop.
        /// </summary>
        private enum State
        {
            Enter = 0,
            Loop
        }

        public override bool Process()
        {
            // ここから下はチュートリアル完了後に実行される
            base.Process();

            switch ((STEP)this.step) {
                // リトライ確認ダイアログ
                case STEP.CONFIRM_RETRY:
                    // The step moves to WAIT_RETRY before the coroutine starts, so the next frame
                    // does not open a second dialog. The coroutine later writes END, ENTER_TEROP
                    // or CONFIRM_RETRY into step.
                    this.step = (int)STEP.WAIT_RETRY;
                    StartCoroutine(ConfirmRetry());
                    break;

                case STEP.WAIT_RETRY:
                    break;

                // --------------------------------------
                // ルーズ演出
                // --------------------------------------
                case STEP.ENTER_TEROP:
                    this.step = (int)STEP.WAIT_TEROP;
                    SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_BATTLE_LOSE, Context.BattleParty.Members[0].BattleCard.MemberID);
                    SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
                    // The voice, the BGM stop and the telop all start in the same frame; only the
                    // telop callback, OnStopTelop, moves the step to END.
                    this.Controller<TeropController>().StartTerop(TEROP_TYPE.BATTLE_LOSE, (UnityEngine.GameObject _sender) => this.OnStopTelop(_sender));
                    break;

                case STEP.WAIT_TEROP:
                    break;

                case STEP.END:
                    return true;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Ends the phase once the lose telop reports back, and leaves the sender's animator on the
        /// looping TeropLoseLoop animation instead of stopping it.
        /// </summary>
        private void OnStopTelop(UnityEngine.GameObject _sender)
        {
            this.step = (int)STEP.END;
            var animatorControl = _sender.GetComponent<AnimatorControll>();
            animatorControl.Animator.SetInteger("State", (int)State.Loop);
            animatorControl.PlayAnimation("TeropLoseLoop", true);
        }

        /// <summary>
        /// The minimum ticket count that ConsumeTicket checks before asking the battle scene to
        /// continue; with 2 tickets the purchase prompt opens instead.
        /// </summary>
        private const int ContinueTicketNum = 3;
        //ゲームオーバーダイアログのリザルトを保存する変数
        private bool consumeTicketResult = false;
        /// <summary>
        /// Shows the continue prompt and routes by the answer. No sets next to Title and the step
        /// to ENTER_TEROP. Yes runs ConsumeTicket: if that sets consumeTicketResult, next becomes
        /// BattleEnd and the phase ends; otherwise the step goes back to CONFIRM_RETRY so Process
        /// shows the prompt again. Example: with 1 ticket the player buys more, the result stays
        /// false, and the prompt reappears for a second Yes.
        /// </summary>
        private System.Collections.IEnumerator ConfirmRetry()
        {
            bool isFinish = false;
            while (!isFinish)
            {
                var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                    DialogManager.DIALOG_TYPE.COMMON,
                    DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
                    JallelixStringList.GetString(JallelixStringList.Category.Popup, 162), // パスワードコンティニュー
                    JallelixStringList.GetString(JallelixStringList.Category.Popup, 163)
                );  // エビー本部のバトルに戻りますか？

                while (!dialog.IsFinished)
                {
                    yield return null;
                }

                if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
                {
                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                    yield return StartCoroutine(ConsumeTicket());
                    if (consumeTicketResult)
                    {
                        next = SceneState.BattleEnd;
                        step = (int)STEP.END;
                        isFinish = true;
                    }
                    else
                    {
                        step = (int)STEP.CONFIRM_RETRY;
                        isFinish = true;
                    }
                }
                else
                {
                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                    next = SceneState.Title;
                    step = (int)STEP.ENTER_TEROP;
                    isFinish = true;
                }
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            }
        }



        /// <summary>
        /// Writes its outcome to consumeTicketResult because a coroutine cannot return a value. The
        /// field is reset to false first so an earlier success is never reused.
        /// </summary>
        private System.Collections.IEnumerator ConsumeTicket()
        {
            consumeTicketResult = false;

            //バトルコンティニューチケット3枚以上所持していたならチケット消費可能。
            if (SingletonMonoBehaviour<GameManager>.Instance.Player.JallelixTicket >= ContinueTicketNum)
            {
                var scene = SingletonMonoBehaviour<BattleManager>.Instance.BattleScene;
                // Waits for the scene's continue request to finish before reading ContinueResult.
                // Only OK sets success, NO_TICKET leads to the purchase prompt, and any other
                // result leaves the outcome false.
                yield return scene.BattleContinue();
                switch (scene.ContinueResult)
                {
                    case Battle.ContinueResultType.OK: //リトライ
                        consumeTicketResult = true;
                        break;
                    case Battle.ContinueResultType.NO_TICKET: // 所持数が足りません
                        yield return StartCoroutine(ConfirmBuyTicket());
                        break;
                }
            }
            else //バトルコンティニューチケットが足りない場合はそのまま問答無用でショップが開く。
            {
                yield return StartCoroutine(ConfirmBuyTicket());
            }
        }

        /// <summary>
        /// Asks whether to buy tickets and runs BuyTicket on Yes; the dialog is closed either way.
        /// A purchase never marks the continue as done, so ConfirmRetry asks again afterwards.
        /// </summary>
        private System.Collections.IEnumerator ConfirmBuyTicket()
        {
            var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
                    DialogManager.DIALOG_TYPE.COMMON,
                    DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
                    JallelixStringList.GetString(JallelixStringList.Category.Popup, 164), // チケットが足りません
                    JallelixStringList.GetString(JallelixStringList.Category.Popup, 165)
            );  // エビーコンを購入しますか？（チケット数）枚

            while (!dialog.IsFinished)
            {
                yield return null;
            }
            if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
            {
                yield return StartCoroutine(BuyTicket());
                
            }
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }


        /// <summary>
        /// Opens the battle-mode shop only after pending receipts are dealt with. open_shop becomes
        /// true only in the callback given to RecoverUnsettleReceipt, which runs only if no receipt
        /// prompt was declined. Nothing happens when there is no PurchaseManager.
        /// </summary>
        private System.Collections.IEnumerator BuyTicket()
        {
            var purchMan = SingletonMonoBehaviour<PurchaseManager>.Instance;
            if (purchMan != null)
            {
                var dialog_mgr = SingletonMonoBehaviour<DialogManager>.Instance;
                DialogBase dialog = null;
                bool open_shop = false;

                // 未消化レシートの確認とリカバリ
                yield return RecoverUnsettleReceipt(purchMan, dialog_mgr, () => { open_shop = true; });
                if (open_shop && dialog_mgr != null)
                {
                    dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.SHOP, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, null, null);
                    if (dialog != null)
                    {
                        ShopDialog shop_dialog = dialog as ShopDialog;
                        if (shop_dialog != null)
                        {
                            shop_dialog.Mode = ShopController.MODE.BATTLE;
                        }

                        while (dialog != null && !dialog.IsFinished)
                        {
                            yield return null;
                        }
                    }
                    dialog_mgr.CloseDialog();

                    // When the purchase manager reports an error, this coroutine yields forever,
                    // so ConfirmRetry keeps waiting and the phase stays in WAIT_RETRY.
                    if (SingletonMonoBehaviour<PurchaseManager>.Instance.IsError)
                    {
                        while (true) yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Loops while the purchase manager has unsettled receipts. Each pass shows Error-category
        /// strings 18 and 19 as a yes/no prompt and, on Yes, waits for
        /// purch_mgr.RecoverUnsettleReceipt before checking again. No, or a dialog that could not
        /// be created, exits with yield break and skips the callback. With no dialog manager it
        /// recovers without asking; with no purchase manager it goes straight to the callback.
        /// </summary>
        private System.Collections.IEnumerator RecoverUnsettleReceipt(
            PurchaseManager purch_mgr,
            DialogManager dialog_mgr,
            System.Action callback)
        {
            if (purch_mgr != null)
            {
                while (purch_mgr.HasUnsettleReceipt)
                {
                    int head_id = 0;
                    int body_id = 0;

                    head_id = 18;
                    body_id = 19;

                    string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, head_id);
                    string message = JallelixStringList.GetString(JallelixStringList.Category.Error, body_id);
                    if (dialog_mgr != null)
                    {
                        bool retry = false;
                        var dialog = dialog_mgr.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
                        if (dialog != null)
                        {
                            while (!dialog.IsFinished)
                            {
                                yield return null;
                            }

                            retry = (dialog.Result == DialogManager.DIALOG_RESULT.YES);
                        }
                        dialog = null;
                        dialog_mgr.CloseDialog();

                        if (!retry)
                        {
                            // 未決済課金のリカバリへは進まない
                            yield break;
                        }
                    }

                    yield return purch_mgr.RecoverUnsettleReceipt();
                }
            }

            if (callback != null)
            {
                callback();
            }
        }
    }
}

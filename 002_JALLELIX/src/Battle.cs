/*
 * Ends, retires or continues a battle by calling the server through the BattleApi or TutorialApi
 * component on the same GameObject, then updates the GameManager player data and moves to another
 * scene. BattleEnd picks the path: an unfinished tutorial goes to EndTutorialBattle, a clear goes
 * to EndBattle, and every other end state goes to RetireBattle. On a network failure a yes/no
 * dialog appears, and yes starts the same request coroutine again; server errors either show a
 * fixed dialog or go to the request's DefaultError. Every scene change passes through
 * StartChangeScene, which first saves the tutorial end status if it is not complete and then fades
 * out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;
using JALLELIX.Data;

namespace JALLELIX
{
    public class Battle : SceneBehaviour
    {
        /// <summary>
        /// Outcome of BattleContinue for callers to read after yielding on its Coroutine. NONE is
        /// set when a request starts and stays if the scene is left on a network error. OK means
        /// the server accepted the continue, and NO_TICKET means it answered POINT_SHORTAGE.
        /// </summary>
        public enum ContinueResultType
        {
            NONE,
            OK,
            NO_TICKET,
        }

        /// <summary>
        /// Tutorial key used to test whether the tutorial is finished, in BattleEnd and
        /// StartChangeScene, and to mark it finished through TutorialManager.UpdateStatus.
        /// </summary>
        public const string TutorialEndName = "battleEnd";

        protected override void Start()
        {
            base.Start();
            // Subscribes to the BattleManager fade-in signal; StartFadeIn removes this handler on
            // its first call, so it runs once per subscription.
            SingletonMonoBehaviour<BattleManager>.Instance.StartFadeIn += StartFadeIn;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Each manager is checked for an instance before cleanup, so teardown skips a manager
            // that no longer exists. Voice cue sheets are cleared, multi-voice mode is turned off
            // and the Battle resource group is unloaded.
            if (SingletonMonoBehaviour<AudioManager>.Instance != null)
            {
                SingletonMonoBehaviour<AudioManager>.Instance.ClearVoiceCueSheet();
                SingletonMonoBehaviour<AudioManager>.Instance.IsMultiVoiceChannel = false;
            }
            if (SingletonMonoBehaviour<ResourceManager>.Instance != null)
            {
                SingletonMonoBehaviour<ResourceManager>.Instance.Unload(ResourceGroup.Battle);
            }
        }

        #region 戦闘終了

        public void BattleEnd(BattleEndState _status)
        {
            // While the battleEnd tutorial is not completed, the end state is ignored and the
            // tutorial end request is sent instead.
            if (!SingletonMonoBehaviour<TutorialManager>.Instance.isCompleted(Battle.TutorialEndName))
            {
                StartCoroutine(EndTutorialBattle());
            }
            else
            {
                switch (_status)
                {
                    // Retire, GameOver and any unlisted state share the retire request, which
                    // reports the wave number stored in BattleData.RetireWaveNo.
                    case BattleEndState.Retire:
                    case BattleEndState.GameOver:
                    default:
                        StartCoroutine(RetireBattle(SingletonMonoBehaviour<GameManager>.Instance.BattleData.RetireWaveNo));
                        break;
                    case BattleEndState.Clear:
                        StartCoroutine(EndBattle());
                        break;
                }
            }
        }

        private IEnumerator EndBattle()
        {
            BattleApi api = this.gameObject.GetComponent<BattleApi>();
            // The clear data is built from BattleManager when the request is created, so a retry
            // from the error dialog builds it again. The using block disposes the request when the
            // coroutine finishes or stops.
            using(ApiRequest<Api.Response.BattleClear> req = api.EndBattle(SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId,
                                                              SingletonMonoBehaviour<BattleManager>.Instance.CreateBattleClearData()))
            {
            yield return req;

            if (req.IsSuccess)
            {
                SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleClearData = req.Response;
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response.user_data);
                SingletonMonoBehaviour<GameManager>.Instance.Player.UpdateUserCards(req.Response.deck_cards);
                // A first_clear_flag of 1 sends the quest clear event for the stage; any other
                // value skips it.
                if (SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleClearData.first_clear_flag == 1)
                {
                    SingletonMonoBehaviour<PartyTrackManager>.Instance.SendQuestClearEvent(SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId);
                }
                // ChangeScene only starts a coroutine, so the resume data is deleted in this same
                // step, before the fade-out and scene load happen.
                ChangeScene("BattleResult");
                SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
            }
            else
            {
                yield return StartCoroutine(OnErrorEndBattle(req));
            }
            }
        }

        private IEnumerator OnErrorEndBattle(ApiRequest<Api.Response.BattleClear> req)
        {
            ApiError apiError = null;

            // Timeouts and network errors ask the player whether to retry the clear request.
            if (req.IsTimeOut || req.IsNetworkError)
            {
                string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
                DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
                while (!dialog.IsFinished)
                {
                    yield return null;
                }
                // Yes starts a new EndBattle coroutine without waiting on it, so the current
                // request is disposed when this coroutine ends while the new request runs; no goes
                // to Title. The dialog is closed after the scene change has been started.
                if (dialog.Result == DialogManager.DIALOG_RESULT.YES) StartCoroutine(EndBattle());
                else ChangeScene("Title");
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                yield break;
            }

            if (req.IsServerError)
            {
                apiError = req.Error;
                string message = string.Empty;
                string caption = string.Empty;
                string nextScene = string.Empty;

                switch (apiError.error_code)
                {
                    // These two server codes show the unknown-error dialog with the error code
                    // inserted into the message and then send the player to Title; every other
                    // server code is handled by DefaultError.
                    case Api.ErrorCode.CARD_FRAUD_PARAM:
                    case Api.ErrorCode.INVALID_CLEAR_HASH:
                        caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION);
                        message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CONTENT, new object[] { apiError.error_code });
                        nextScene = "Title";
                        break;
                    default:
                        yield return req.DefaultError(this);
                        yield break;
                }

                DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
                while (!dialog.IsFinished)
                {
                    yield return null;
                }
                ChangeScene(nextScene);
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                yield break;
            }

            // Reached when the request failed without a timeout, network error or server error.
            yield return req.DefaultError(this);
        }

        private IEnumerator RetireBattle(int _wave_no)
        {
            BattleApi api = this.gameObject.GetComponent<BattleApi>();
            using(ApiRequest<Api.Response.BattleRetire> req = api.RetireBattle(SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId,
                                                                  _wave_no))
            {
            yield return req;

            if (req.IsSuccess)
            {
                // On retire the helper is removed from the player's list before the user data and
                // deck cards are replaced with the server's values; the scene then moves to
                // ChapterSelect.
                SingletonMonoBehaviour<GameManager>.Instance.Player.DeleteHelperFromList();
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response.user_data);
                SingletonMonoBehaviour<GameManager>.Instance.Player.UpdateUserCards(req.Response.deck_cards);
                ChangeScene("ChapterSelect");
                SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
            }
            else
            {
                yield return StartCoroutine(OnErrorRetireBattle(req));
            }
            }
        }

        /// <summary>
        /// Takes the untyped ApiRequest, since only the error flags are read.
        /// </summary>
        private IEnumerator OnErrorRetireBattle(ApiRequest req)
        {
            if(req.IsTimeOut || req.IsNetworkError)
            {
                string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
                DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
                while (!dialog.IsFinished)
                {
                    yield return null;
                }
                // The retry reads RetireWaveNo from BattleData again instead of reusing the
                // _wave_no argument of the failed call.
                if (dialog.Result == DialogManager.DIALOG_RESULT.YES) StartCoroutine(RetireBattle(SingletonMonoBehaviour<GameManager>.Instance.BattleData.RetireWaveNo));
                else ChangeScene("Title");
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                yield break;
            }
            // Server errors and all other failures both end in DefaultError; unlike EndBattle, no
            // error code gets its own dialog here.
            if(req.IsServerError)
            {
                yield return req.DefaultError(this);
                yield break;
            }
            yield return req.DefaultError(this);
        }
        #endregion

        #region 戦闘継続
        public ContinueResultType ContinueResult { get; protected set; }

        /// <summary>
        /// Resets ContinueResult to NONE and returns the Coroutine, so a caller can yield on it and
        /// then read ContinueResult.
        /// </summary>
        public Coroutine BattleContinue()
        {
            this.ContinueResult = ContinueResultType.NONE;
            return StartCoroutine(BattleContinue_Coroutine());
        }

        private IEnumerator BattleContinue_Coroutine()
        {
            var api = this.GetComponent<BattleApi>();
            bool isFinished = false;
            // Each pass sends a new continue request for the current stage. Only success and
            // POINT_SHORTAGE set isFinished, so after DefaultError returns, the loop sends the
            // request again.
            while (!isFinished)
            {
                using(var req = api.ContinueBattle(SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId))
                {
                    yield return req;
                    if (req.IsSuccess)
                    {
                        // The response is handed straight to SetUserPoint.
                        SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(req.Response);
                        ContinueResult = ContinueResultType.OK;
                        isFinished = true;
                    }
                    else if (req.IsTimeOut || req.IsNetworkError)
                    {
                        string caption = JallelixStringList.GetString(JallelixStringList.Category.Error,  JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                        string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT);
                        var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, caption, message);
                        while (!dialog.IsFinished)
                            yield return null;
                        SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                        // A network failure offers no retry. After the OK dialog, ExitScene starts
                        // the change to Title and never completes, so the loop does not run again
                        // and ContinueResult stays NONE.
                        yield return StartCoroutine(ExitScene("Title"));
                    }
                    else if (req.ErrorCode == Api.ErrorCode.POINT_SHORTAGE)
                    {
                        ContinueResult = ContinueResultType.NO_TICKET;
                        isFinished = true;
                    }
                    else
                    {
                        yield return req.DefaultError(this);
                    }
                }//using req              
            }
        }
        #endregion

        private IEnumerator EndTutorialBattle()
        {
            TutorialApi api = this.gameObject.GetComponent<TutorialApi>();
            // Sends the tutorial battle end request; the outcome does not depend on the
            // BattleEndState passed to BattleEnd.
            using(ApiRequest req = api.EndTutorialBattle())
            {
            yield return req;

            if (req.IsSuccess)
            {
                SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
                ChangeScene("HomeTop");
            }
            else
            {
                if (req.IsTimeOut || req.IsNetworkError)
                {
                    string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                    string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
                    DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
                    while (!dialog.IsFinished)
                    {
                        yield return null;
                    }
                    if (dialog.Result == DialogManager.DIALOG_RESULT.YES) StartCoroutine(EndTutorialBattle());
                    else ChangeScene("Title");
                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                    yield break;
                }
                if (req.IsServerError)
                {
                    ApiError apiError = req.Error;
                    switch (apiError.error_code)
                    {
                        // FRAUD_TUTORIAL_QUEST is handled like success: the resume data is deleted
                        // and the scene moves to HomeTop.
                        case Api.ErrorCode.FRAUD_TUTORIAL_QUEST:
                            SingletonMonoBehaviour<GameManager>.Instance.DeleteBattleResumeData();
                            ChangeScene("HomeTop");
                            yield break;
                        default:
                            break;
                    }
                    yield return req.DefaultError(this);
                    yield break;
                }

                yield return req.DefaultError(this);
            }
            }
        }

        /// <summary>
        /// Starts the scene change as a coroutine and returns at once, so code after a ChangeScene
        /// call runs before the scene actually changes.
        /// </summary>
        private void ChangeScene(string _scene_name)
        {
            StartCoroutine(StartChangeScene(_scene_name));
        }

        private IEnumerator StartChangeScene(string _scene_name)
        {
            // The tutorial end status must be saved before leaving, so on error this asks whether
            // to retry. Declining goes back to the title.
            if (!SingletonMonoBehaviour<TutorialManager>.Instance.isCompleted(Battle.TutorialEndName))
            {
                // UpdateStatus is yielded so that IsError is read only after the status request
                // has finished; once the tutorial is completed, this block is skipped.
                yield return SingletonMonoBehaviour<TutorialManager>.Instance.UpdateStatus(Battle.TutorialEndName);
                if (SingletonMonoBehaviour<TutorialManager>.Instance.IsError)
                {
                    string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION);
                    string message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_QUERY_CONTENT);
                    DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message);
                    while (dialog.IsFinished == false) { yield return 0; }
                    if (dialog.Result == DialogManager.DIALOG_RESULT.YES)
                    {
                        // Yes restarts this coroutine with the same scene name, which sends the
                        // status update again. No calls the two-argument ChangeScene overload for
                        // Title directly, skipping the fade-out.
                        this.StartCoroutine(StartChangeScene(_scene_name));
                    }
                    else
                    {
                        ChangeScene("Title", false);
                    }
                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
                    yield break;
                }
            }

            // The fade-out runs first; its callback then calls the two-argument ChangeScene
            // overload to load the scene.
            SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=>
            {
                ChangeScene(_scene_name, false);
            });
        }

        /// <summary>
        /// Starts a scene change and then yields every frame forever, so a coroutine waiting on it
        /// never resumes. It ends only when Unity stops this behaviour's coroutines, as on
        /// destruction.
        /// </summary>
        private IEnumerator ExitScene(string scene_name)
        {
            this.ChangeScene(scene_name);
            while (true)
            {
                yield return null;
            }
        }

        #region 戦闘開始処理
        private void StartFadeIn()
        {
            // The handler removes itself first, so the battle entry and BGM start happen only once
            // even if the event fires again.
            SingletonMonoBehaviour<BattleManager>.Instance.StartFadeIn -= StartFadeIn;

            // BattleEntry is bound to a delegate here and called inside the fade-in callback after
            // the fade completes. The BGM follows, with its id taken from the master
            // QuestStageTable row for the start data's stage_id.
            var battleEntryPoint = new System.Action(SingletonMonoBehaviour<BattleManager>.Instance.BattleEntry);
            SingletonMonoBehaviour<GameManager>.Instance.FadeIn(() =>
            {
                battleEntryPoint();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(Singleton<Data.Master>.Instance.QuestStageTable[SingletonMonoBehaviour<GameManager>.Instance.BattleData.BattleStartData.stage_id].bgm_id);
            });
        }
        #endregion
    }
}

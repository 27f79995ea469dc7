/*
 * Drives the start of a battle from the team selection screen. ApiStartBattle, handed in by the
 * controller object, runs the StartBattle coroutine, which records the stage id, builds helper
 * data from the chosen helper and sends the battle start request. A successful reply updates
 * player and battle state, then fades into either the story scene or the battle. A failed one goes
 * through OnErrorStartBattle, which shows a dialog for the error and picks the scene to move to.
 * SelectStageId is set first because both the success path and the stamina error path look the
 * stage up by it.
 */
using JALLELIX;
using System.Collections;
using System.Collections.Generic;
using JALLELIX.Api;
using JALLELIX.Api.Response;
using JALLELIX.Api.Request;
using JALLELIX.Data;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// GroupSelect
    /// </summary>
    public class GroupSelect : MetaSceneBehaviour {
        private int SelectStageId { get; set; }

        #region
        protected override void Awake() {
            base.Awake();
            IsTakeoverBGM = true;
        }

        protected override void Start() {
            base.Start();
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            if(SingletonMonoBehaviour<ResourceManager>.Instance != null) {
                // Card resources stay loaded only when the next scene is CardDetail; leaving for
                // any other scene unloads the Card group.
                if(NextSceneName != "CardDetail") {
                    SingletonMonoBehaviour<ResourceManager>.Instance.Unload(ResourceGroup.Card);
                }
            }
        }
        #endregion

        #region Event Callback
        /// <summary>
        /// オートセットのコールバック
        /// </summary>
        /// <param name="_stage_id">Stage identifier.</param>
        /// <param name="_deck_no">Deck number.</param>
        public void ApiStartBattle(int _stage_id, int _deck_no, Helper _helper) {
            // The coroutine runs on this object, so its lifetime is tied to this scene behaviour
            // rather than to the caller.
            StartCoroutine(StartBattle(_stage_id, _deck_no, _helper));
        }
        #endregion

        #region Event Listener
        /// <summary>
        /// 戦闘開始
        /// </summary>
        /// <param name="_stage_id">Stage identifier.</param>
        private IEnumerator StartBattle(int _stage_id, int _deck_no, Helper _helper)
        {
            SelectStageId = _stage_id;

            // 現在のデッキを設定
            HelperData helperData = new HelperData();
            // Copies the helper's id, friend status, and card id, level and evolution step into
            // the request payload, so _helper and its CardData must be non-null.
            helperData.helper_id = _helper.ID;
            helperData.helper_type = _helper.FriendStatus;
            helperData.helper_card_id = _helper.CardData.ID;
            helperData.helper_card_lv = _helper.CardData.Lv;
            helperData.helper_card_evolution_step = _helper.CardData.EvolutionStep;

            var api = gameObject.GetComponent<BattleApi>();
            // The using block disposes the request only after the success or error handling
            // finishes, because the error coroutine is awaited inside it.
            using (var req = api.StartBattle(_stage_id, _deck_no, helperData))
            {
                yield return req;

                if (req.IsSuccess)
                {
                    OnCompleteStartBattle(req);
                }
                else
                {
                    yield return StartCoroutine(OnErrorStartBattle(req));
                }
            }
        }

        private void OnCompleteStartBattle(ApiRequest<Api.Response.BattleStart> _req)
        {
            if(_req.IsSuccess) {
                Api.Response.BattleStart response = _req.GetResponse<Api.Response.BattleStart>();

                // ユーザ情報を更新
                SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(response.user_data);
                // バトルデータを生成
                SingletonMonoBehaviour<GameManager>.Instance.BattleData = new BattleData(SelectStageId, response);

                // ストーリーシナリオの情報を取得
                QuestStageMaster stage_data = null;
                // stage_data is used below without a null check, so SelectStageId must be present
                // in QuestStageTable.
                Singleton<Master>.Instance.QuestStageTable.TryGetValue(SelectStageId, out stage_data);
                MainStoryMaster pre_story_master = null;
                // If the stage's start_event has no story entry, pre_story_master stays null and
                // the player goes straight to battle below.
                Master.Instance.MainStoryTable.TryGetValue(stage_data.start_event, out pre_story_master);
                
                SingletonMonoBehaviour<JALLELIX.GameManager>.Instance.Player.ClearHelperIDList();

                //友人削除
                SingletonMonoBehaviour<GameManager>.Instance.Player.DeleteHelperFromList();
                
                //パーティー編成完了のログ
                SingletonMonoBehaviour<PartyTrackManager>.Instance.SendModeEvent(null);

                if (pre_story_master == null)
                {
                    ChangeScene("Battle");
                }
                else
                {
                    // シナリオ情報を格納
                    SingletonMonoBehaviour<GameManager>.Instance.Player.SetScriptFileName(pre_story_master.file, "Battle", stage_data.story_no, stage_data.stage_name);
                    ChangeScene("Episode");
                }
            }
        }

        private IEnumerator OnErrorStartBattle(ApiRequest<Api.Response.BattleStart> req)
        {
            Api.Response.ApiError error = null;

            // タイムアウト
            if (req.IsTimeOut || req.IsNetworkError)
            {
                // Timeouts and network failures show one OK dialog, then return to Title with no
                // retry.
                var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_ERROR_CAPTION), JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.COMMUNICATION_RETRY_CONTENT));
                while (!dialog.IsFinished)
                {
                    yield return null;
                }
                
                RequestChangeScene("Title");
                
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            }
            else if (req.IsServerError)
            {
                error = req.Error;

                DialogBase dialog = null;
                string message = string.Empty;
                string caption = string.Empty;
                DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;

                // Each case fills in caption, message and button type and may set NextSceneName.
                // The two cases that end in yield break leave all display to req.DefaultError.
                switch (error.error_code)
                {
                    case Api.ErrorCode.USER_STAMINA_SHORTAGE:   // スタミナ不足
                        QuestStageMaster master = JALLELIX.Data.Master.Instance.QuestStageTable[SelectStageId];
                        // The stage's use_stamina value is formatted into the message.
                        message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Error, JallelixStringList.Error.EPISODE_STAMINA_SHORTAGE_CONTENT, master.use_stamina);
                        caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.STAMINA_SHORTAGE_CAPTION);
                        buttonType = DialogManager.DIALOG_BUTTON_TYPE.YES_NO;
                        // Shop is only the default target; a No answer clears it after the dialog.
                        NextSceneName = "Shop";
                        break;
                    case Api.ErrorCode.CARD_NUM_LIMIT_OVER:   // カード上限超過
                        caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CAPTION);
                        message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CONTENT);
                        // This case builds its own dialog with DialogClose as the result handler,
                        // so the common dialog below is skipped. It leaves NextSceneName as it
                        // already was, and that value drives the transition below.
                        dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR_2, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message, DialogClose);
                        break;
                    case 1006:  // スタミナ全快チェック失敗
                        message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.QUEST_NOTHING_ERROR_CONTENT);
                        caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION);
                        NextSceneName = "ChapterSelect";
                        break;
                    case Api.ErrorCode.FRAUD_USE_FRIEND: // 助っ人不正
                        // Empties the stored helper list before the default error handling runs.
                        SingletonMonoBehaviour<GameManager>.Instance.Player.ClearHelperList();
                        yield return req.DefaultError(this);
                        yield break;
                    default: // default error
                        yield return req.DefaultError(this);
                        yield break;
                }

                // Only the card limit case has already created its dialog by this point.
                if (dialog == null)
                {
                    dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, message);
                }

                // Polls once per frame until the player answers the dialog.
                while (!dialog.IsFinished)
                {
                    yield return null;
                }

                // Noを押したら遷移しないようにする
                if (error.error_code == Api.ErrorCode.USER_STAMINA_SHORTAGE && dialog.Result == DialogManager.DIALOG_RESULT.NO)
                {
                    NextSceneName = string.Empty;
                }

                // A null or empty name means stay on this scene.
                if (!string.IsNullOrEmpty(NextSceneName))
                {
                    RequestChangeScene(NextSceneName);
                }
                
                SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
            }
            else
            {
                // Errors that are neither network nor server errors go to the request's default
                // handling.
                yield return req.DefaultError(this);
            }
        }
        #endregion

        private void ChangeScene(string _scene_name)
        {
            // Fades out first, and calls the two-argument ChangeScene overload only when the fade
            // completes.
            SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=> {
                ChangeScene(_scene_name, true);
            });
        }

        //Dialogを閉じる
        private void DialogClose(DialogManager.DIALOG_RESULT _result) {
            // Closes the dialog for either result; it serves as the card limit dialog's callback.
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }
    }
}

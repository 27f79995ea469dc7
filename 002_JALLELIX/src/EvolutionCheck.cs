/*
 * Hosts the evolution confirmation scene. Awake adds a CardApi and subscribes to the panel
 * controller's start event, which passes the card number to an evolve request. On success the
 * response is stored in the player's evolution result data and the scene changes to
 * EvolutionMovie. A timeout or network error shows a dialog and then fades to UpdateUser, and any
 * other failure goes to the request's DefaultError.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
    /// 進化確認シーン
    public class EvolutionCheck : MetaSceneBehaviour
    {
        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();

            // Added here so that the GetComponent<CardApi> call in EvolveCard_Coroutine finds it.
            gameObject.AddComponent<CardApi>();

            // Expects MetaUI/PanelRoot and its child EvolutionCheckRoot with an
            // EvolutionCheckController to exist when Awake runs.
            Transform panelRoot = GameObject.Find("MetaUI/PanelRoot").transform;
            EvolutionCheckController checkController = panelRoot.FindChild("EvolutionCheckRoot").GetComponent<EvolutionCheckController>();
            checkController.EvolutionStartButtonTaped += OnEvolveStartButtonTaped;
        }

        protected override void Start()
        {
            base.Start();

        }

        #endregion

        private void OnEvolveStartButtonTaped(int cardNo)
        {
            StartCoroutine(EvolveCard_Coroutine(cardNo));
        }

        private IEnumerator EvolveCard_Coroutine(int cardNo)
        {
            var api = GetComponent<CardApi>();

            using (var req = api.EvolveCard(cardNo))
            {
                yield return req;

                if (req.IsSuccess)
                {
                    var player = GameManager.Instance.Player;
                    player.EvolutionResultPassingData.ResultData = req.Response;
                    RequestChangeScene("EvolutionMovie");
                }
                // 通信エラー(再試行)
                else if (req.IsTimeOut || req.IsNetworkError)
                {
                    yield return StartCoroutine(Error_Coroutine(req));
                }
                else
                {
                    yield return req.DefaultError(this);
                }
            }
        }

        /// <summary>
        /// EvolveCard_Coroutine calls this only for timeouts and network errors, so the timeout
        /// texts and the UpdateUser target are what get used.
        /// </summary>
        private IEnumerator Error_Coroutine(ApiRequest error)
        {
            string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.Title);
            string text = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.EvolutionCondition);
            DialogManager.DIALOG_BUTTON_TYPE buttonType = DialogManager.DIALOG_BUTTON_TYPE.OK;
            string sceneName = string.Empty;
            if (error.IsTimeOut || error.IsNetworkError)
            {
                caption = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.TimeoutTitle);
				text = JallelixStringList.GetString(JallelixStringList.Category.Error, (int)JallelixStringList.CommonError.TimeoutMessage);
                sceneName = "UpdateUser";
            }
            DialogBase dialog = DialogManager.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, buttonType, caption, text);

            while (!dialog.IsFinished)
            {
                yield return null;
            }
            DialogManager.Instance.CloseDialog();
            // When sceneName is empty, the player stays on this scene after the dialog closes.
            if (!string.IsNullOrEmpty(sceneName))
            {
                GameManager.Instance.FadeOut(() =>
                {
                    ChangeScene(sceneName, false);
                });
            }
            yield break;
        }
    }
}

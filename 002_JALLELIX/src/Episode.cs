/*
 * Scene controller that runs the scenario script engine and, when a script ends, fades out and
 * reports the result to the server. A completed episode sends EndEpisode with the engine's points
 * and stores the response and user data; a retired episode sends RetierEpisode; a non-episode
 * script whose file name starts with "opening@" marks the opening tutorial done. Every request
 * path ends in OnSceneEnd, which unloads episode resources and moves to the scene in the engine
 * context's NextScene. Error branches therefore steer the flow by writing that value.
 */
using System;
using System.Collections;
using UnityEngine;
using JALLELIX.Api;
using JALLELIX.Api.Response;

namespace JALLELIX
{
    public class Episode : SceneBehaviour
    {
		[SerializeField]
		private ScenarioScriptsAdventure scriptEngine;

		/// <summary>
		/// Stored by OnScriptEnd and read after the fade, to choose between the end request and the
		/// retire request.
		/// </summary>
		bool IsComplete;

        //---------------------------------------------------------------
        // Unity functions
        //---------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            //スクリプトエンジンを有効化
            this.scriptEngine.gameObject.SetActive(true);

            //スクリプト終了時のコールバック
            this.scriptEngine.OnEndScript += this.OnScriptEnd;
        }

        //---------------------------------------------------------------
        // Callbacks
        //---------------------------------------------------------------
        private void OnScriptEnd(bool isComplete)
        {
			this.IsComplete = isComplete;

            // The server request starts only after the fade-out completes, through
            // FadeOut_OnComplete.
            SingletonMonoBehaviour<GameManager>.Instance.FadeOut(this.FadeOut_OnComplete);
        }

        private void FadeOut_OnComplete()
        {
            //エピソードの場合
            if (this.scriptEngine.IsEpisode)
            {
				//エピソード終了
				if(this.IsComplete)
				{
					this.StartCoroutine(this.Request_EndEpisoe());
				}
				//エピソードを途中でリタイア
				else
				{
					this.StartCoroutine(this.Request_RetireEpisoe());
				}
            }
            else
            {
                //オープニング終了
                if (this.scriptEngine.ScriptFileName.ToLower().StartsWith("opening@"))
                {
                    this.StartCoroutine(this.Request_OpeningFinished());
                }
                else
                {
                    this.OnSceneEnd();
                }
            }
        }

		/// <summary>
		/// エピソード終了リクエスト
		/// </summary>
		private IEnumerator Request_EndEpisoe()
		{
			EpisodeApi api = this.GetComponent<EpisodeApi>();

			bool is_retry = false;

			// Loops only while the timeout dialog's retry choice sets is_retry. Success, the title
			// choice and every other error leave it false, so each failure is reported once.
			do
			{
				// Each attempt builds a new request and disposes it at the end of the using block,
				// before any retry.
				using (var req = api.EndEpisode(
					SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedEpisodeID,
					this.scriptEngine.Context.Points))
				{
					yield return req;

					if (req.IsSuccess)
					{
						SingletonMonoBehaviour<GameManager>.Instance.Player.EpisodeResult = req.Response;

						//ユーザ情報更新
						SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserData(req.Response.user);

						//セーブデータ削除
						this.scriptEngine.Context.ClearSaveData();

						is_retry = false;
					}
					else if (req.IsTimeOut || req.IsNetworkError)
					{
						// The first callback chooses retry. The second stops retrying and sends
						// the scene to Title.
						yield return req.TimeOutError(this,
						                                                  () =>
						                                                  {
							is_retry = true;
						},
						                                                  () =>
						                                                  {
							is_retry = false;
							this.scriptEngine.Context.NextScene = "Title";
						});
					}
					else
					{
						// Each of the three known error codes shows its message through
						// ShowErrorDialog, which also sets NextScene to Title. Other codes show
						// the default error and clear NextScene, so OnSceneEnd changes no scene.
						switch (req.ErrorCode)
						{
						case Api.ErrorCode.INVALID_CLEAR_HASH:	//ユーザーが存在しない
							{
								yield return this.StartCoroutine(this.ShowErrorDialog(
								                           JallelixStringList.GetStringFormat(
								                           JallelixStringList.Category.Error, JallelixStringList.Error.EPISODE_HUSH_ERROR_CONTENT, req.ErrorCode)));
							}
							break;
						case Api.ErrorCode.FRAUD_EPISODE_ID:	//指定されたエピソードは存在しない
							{
								yield return this.StartCoroutine(this.ShowErrorDialog(
								                           JallelixStringList.GetStringFormat(
								                           JallelixStringList.Category.Error, JallelixStringList.Error.EPISODE_ID_ERROR_CONTENT, req.ErrorCode)));
							}
							break;
						case Api.ErrorCode.EPISODE_DATA_FRAUD_STATUS:	//このエピソードは既に終了している	
							{
								yield return this.StartCoroutine(this.ShowErrorDialog(
								                           JallelixStringList.GetStringFormat(
								                           JallelixStringList.Category.Error, JallelixStringList.Error.EPISODE_STATUS_ERROR_CONTENT, req.ErrorCode)));
							}
							break;
						default:
							{
								yield return req.DefaultError(this);
								this.scriptEngine.Context.NextScene = null;
							}
							break;
						}
					}
				}
			}
			while (is_retry);
		
			// Reached after success, after a non-retry failure or after the title choice, so the
			// next-scene decision is always applied.
			this.OnSceneEnd();
		}

		/// <summary>
		/// エピソードのリタイアをリクエスト
		/// </summary>
		private IEnumerator Request_RetireEpisoe()
		{
			EpisodeApi api = this.GetComponent<EpisodeApi>();

			bool is_retry = false;
			
			do
			{
				// Same retry loop as the end request, but on success only the save data is cleared
				// and no response is stored.
				using (ApiRequest<UserData> req = api.RetierEpisode(
					SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedEpisodeID))
				{
					yield return req;
					
					if (req.IsSuccess)
					{
						//セーブデータ削除
						this.scriptEngine.Context.ClearSaveData();

						is_retry = false;
					}
					else if (req.IsTimeOut || req.IsNetworkError)
					{
						yield return req.TimeOutError(this,
						                                                  () =>
						                                                  {
							is_retry = true;
						},
						                                                  () =>
						                                                  {
							is_retry = false;
							this.scriptEngine.Context.NextScene = "Title";
						});

						yield return null;
					}
					else
					{
						yield return req.DefaultError(this);
						this.scriptEngine.Context.NextScene = null;
					}
				}
			}
			while (is_retry);

			this.OnSceneEnd();
		}

        /// <summary>
        /// オープニングシナリオチェックリクエスト
        /// </summary>
        private IEnumerator Request_OpeningFinished()
        {
            TutorialApi api = SingletonMonoBehaviour<TutorialManager>.Instance.GetComponent<TutorialApi>();
            int id = SingletonMonoBehaviour<TutorialManager>.Instance.GetTutorialID("opening");
            // There is no retry loop here; one attempt is made and OnSceneEnd runs whatever the
            // outcome.
            using (ApiRequest req = api.UpdateTutorial(id))
            {
                yield return req;

                if (req.IsSuccess)
                {
                }
                else
                {
                    yield return req.DefaultError(this);
                    // A timeout sends the flow back to Title; other errors clear NextScene.
                    if (req.IsTimeOut)
                    {
                        //最初からリトライ
                        this.scriptEngine.Context.NextScene = "Title";
                    }
                    else
                    {
                        yield return req.DefaultError(this);
                        this.scriptEngine.Context.NextScene = null;
                    }
                }

                this.OnSceneEnd();
            }
        }

        private void OnSceneEnd()
        {
            // Episode resources are unloaded before any scene change, even when NextScene is empty
            // and no change happens.
            SingletonMonoBehaviour<ResourceManager>.Instance.Unload(ResourceGroup.Episode);

            string next = this.scriptEngine.Context.NextScene;
            if (!string.IsNullOrEmpty(next))
            {
                // "Episode" and "Battle" are passed to ChangeScene with the extra true argument;
                // all other scene names use the default.
                if (next == "Episode" || next == "Battle")
                {
                    this.ChangeScene(next, true);
                }
                else
                {
                    this.ChangeScene(next);
                }
            }
        }

		/// <summary>
		/// ダイアログ表示
		/// </summary>
		/// <returns>dialog</returns>
		/// <param name="error_msg">error_msg</param>
		private IEnumerator ShowErrorDialog(string error_msg)
		{
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance
				.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK,
				           JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.UNKNOWN_ERROR_CAPTION),
				           error_msg);
			// Polls once a frame until the OK button finishes the dialog, then closes it and sets
			// the next scene to Title.
			while (dialog.IsFinished == false)
			{
				yield return null;
			}
			
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

			this.scriptEngine.Context.NextScene = "Title";
		}
    }
}

/*
 * Tracks which tutorials the player has finished and shows the unfinished ones. TutorialTable, set
 * in the inspector, maps an asset bundle name to a tutorial ID and a read-only flag. LoadState
 * fills the completed-ID list from the server. Execute shows a tutorial dialog only when its ID
 * isn't completed, then calls UpdateStatus, which reports the ID unless it is read-only and
 * records it locally. Each public entry point clears IsError and returns the started coroutine for
 * callers to yield on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JALLELIX;
using JALLELIX.Api.Response;

namespace JALLELIX
{
    public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
    {
		[Serializable]
		private class TutorialEntry
		{
			public int ID;
			public bool IsReadOnly;
			public string AssetBundleName = string.Empty;
		}

		[SerializeField]
		private TutorialEntry[] TutorialTable;

        public bool IsBusy { get { return isCoroutineRunning; } }

        public bool IsError { get; protected set; }

        //------------------------------------------------------

		private List<int> Completed = new List<int>();

		/// <summary>
		/// 初期化.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			InstanceObjectOnAwake(gameObject);
		}

		public bool isCompleted(string name)
		{
			// Goes through GetTutorialData, so a name with no table entry throws
			// InvalidOperationException from First.
			return Completed.Any(e => e == GetTutorialID(name));
		}

		public int GetTutorialID(string name)
		{
			return GetTutorialData(name).ID;
		}

		private TutorialEntry GetTutorialData(string name)
		{
			return TutorialTable.First(e => e.AssetBundleName == name);
		}

        //------------------------------------------------------

        public Coroutine LoadState()
        {
            IsError = false;
            return StartCoroutine(LoadState_Coroutine());
        }

		private IEnumerator LoadState_Coroutine()
        {
            var isRetry = false;
			do {
				using (new CoroutineScope(this))
				{
					var api = GetComponent<TutorialApi>();
					using (var req = api.GetTutorialState())
					{
						yield return req;

						IsError = !req.IsSuccess;

						if (req.IsSuccess)
						{
							// Replaces the local list wholesale with the server's IDs.
							Completed = req.Response.ids.ToList();
							isRetry = false;
						}
						else if(req.IsTimeOut || req.IsNetworkError)
						{
							// The first callback requests a retry and loops the request again; the
							// second fades out and loads the Title scene.
							yield return req.TimeOutError(this, 
												() => {
													isRetry = true;
												},
												() => {
													SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => {
														SingletonMonoBehaviour<GameManager>.Instance.LoadLevel("Title", false);
													});
													isRetry = false;
												});
							if (!isRetry) {
								// Without a retry the coroutine parks here forever while the Title
								// scene loads, so callers yielding on LoadState never resume.
								while (true)
								{
									yield return null;
								}
							}
						}
						else
						{
							// Other failures show the default error and end the loop, leaving
							// IsError set.
							yield return req.DefaultError(this);
						}
					}
				}
			} while(isRetry);
        }

        public Coroutine Execute(string name)
        {
            IsError = false;
            return StartCoroutine(Execute_Coroutine(name));
        }

        private IEnumerator Execute_Coroutine(string name)
        {
            var dialogMan = SingletonMonoBehaviour<DialogManager>.Instance;

            using (new CoroutineScope(this))
            {
                if(!isCompleted(name))
                {
                    var dialog = dialogMan.AddDialog(DialogManager.DIALOG_TYPE.TUTORIAL, DialogManager.DIALOG_BUTTON_TYPE.OK, "", name);

                    // Polls once per frame until the dialog reports that it is finished.
                    while (!dialog.IsFinished)
                    {
                        yield return null;
                    }

                    SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

					yield return UpdateStatus(name);
                }
            }
        }

        public Coroutine UpdateStatus(string name)
        {
            IsError = false;
			return StartCoroutine(UpdateStatus_Coroutine(name));
        }

        private IEnumerator UpdateStatus_Coroutine(string name)
        {
            var api = GetComponent<TutorialApi>();

			var data = GetTutorialData(name);

			// Read-only tutorials are never reported to the server or added to Completed. Unless
			// LoadState returned their ID, they show again on every Execute.
			if(!data.IsReadOnly)
			{
				using (var req = api.UpdateTutorial(data.ID))
				{
					yield return req;

					IsError = !req.IsSuccess;

					// The ID is recorded locally even when the request fails; IsError carries the
					// failure.
					Completed.Add(data.ID);
				}
			}
        }


    }
}

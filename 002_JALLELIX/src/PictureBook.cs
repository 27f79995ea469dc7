/*
 * Scene behaviour for the picture book list. On start it fills PictureBookController either from
 * data saved when the scene last moved to CardDetail or from a user API request, then fades in and
 * starts the home BGM. The request loop retries on timeout or network error when the dialog's
 * retry action is chosen, and otherwise goes back to Title. Before changing to CardDetail, it
 * copies the current list into the player's restore data so that coming back skips the request.
 */
using JALLELIX.Api.Request;
using JALLELIX.Api.Response;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
    public class PictureBook : MetaSceneBehaviour
    {
        PictureBookController pictureBookController;
        List<UserPictureBook> list;

        protected override void Awake()
        {
            base.Awake();
            // Added here so that GetUserPictureBookList_Coroutine can fetch it with GetComponent.
            gameObject.AddComponent<UserApi>();
            pictureBookController = GameObject.Find("MetaUI/PanelRoot/PictureBookListRoot").GetComponent<PictureBookController>();
        }

        protected override void Start()
        {
            // Process does the fade-in itself, only after the list is ready.
            autoFadeInFlg = false;
            bgmId = AtomCueList.BGM_SE_VC.BGM_HOME;

            base.Start();
            RequestChangingScene += OnRequestChangingScene;

            StartCoroutine(Process());
        }

        IEnumerator Process()
        {
            if (SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName == "CardDetail")
            {
                // Copies the saved list and then clears the saved data, so it serves one return
                // only.
                list = new List<UserPictureBook>(SingletonMonoBehaviour<GameManager>.Instance.Player.PictureBookRestoreData.PictureBookList);
                pictureBookController.Initialize(list);
                SingletonMonoBehaviour<GameManager>.Instance.Player.PictureBookRestoreData.Clear();
            }
            else
            {
                yield return StartCoroutine(GetUserPictureBookList_Coroutine());
            }

            SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
             while (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
             {
                 yield return null;
             }

             SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);
        }

        private IEnumerator GetUserPictureBookList_Coroutine()
        {
            UserApi api = GetComponent<UserApi>();
            bool retry = false;
            do
            {
                retry = false;
                using (var req = api.GetUserPictureBookList())
                {
                    yield return req;
                    if (req.IsSuccess)
                    {
                        list = new List<UserPictureBook>(req.Response.picture_books);
                        pictureBookController.Initialize(list);
                    }
                    else if (req.IsTimeOut || req.IsNetworkError)
                    {
                        // The retry action sets retry so the do-while sends a new request. The
                        // other action leaves for Title and deactivates this object.
                        yield return req.TimeOutError(this, () => { retry = true; }, () =>
                        {
                            ChangeScene("Title", false);
                            gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        yield return req.DefaultError(this);
                    }
                }
            } while (retry);
        }


        void OnRequestChangingScene(string name)
        {
            if (name == "CardDetail")
            {
                SingletonMonoBehaviour<GameManager>.Instance.Player.PictureBookRestoreData.PictureBookList = new List<UserPictureBook>(list);
            }
        }
    }
}

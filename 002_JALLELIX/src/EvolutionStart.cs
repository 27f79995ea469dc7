/*
 * Entry scene for evolution. Awake attaches the UserApi the request needs. Start turns off the
 * automatic fade, selects the home BGM and runs Process. Process loads the player's item list
 * first, then fades in and plays the BGM.
 */
namespace JALLELIX
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Data;
    using Api;
    using Api.Response;

    public class EvolutionStart : MetaSceneBehaviour
    {
        protected override void Awake()
        {
            base.Awake();

            this.gameObject.AddComponent<UserApi>();
        }

        protected override void Start()
        {
            autoFadeInFlg = false;

            this.bgmId = AtomCueList.BGM_SE_VC.BGM_HOME;

            base.Start();
            StartCoroutine(this.Process());
        }

        IEnumerator Process()
        {
            // The item list is fetched before the fade-in, so the scene stays hidden during the
            // request and any retries.
            yield return StartCoroutine(this.GetUserItemList_Coroutine());

            // シーンのフェードイン
            GameManager.Instance.FadeIn();
            while (GameManager.Instance.IsFade())
            {
                yield return null;
            }
            SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(bgmId);
        }

        IEnumerator GetUserItemList_Coroutine()
        {
            UserApi api = this.GetComponent<UserApi>();
            bool retry = false;

            do
            {
                // Reset on each pass, so the loop repeats only when the timeout dialog's retry
                // callback runs.
                retry = false;

                using (var req = api.GetUserItemList())
                {
                    yield return req;

                    if (req.IsSuccess)
                    {
                        GameManager.Instance.Player.SetUserItemList(req.Response);
                    }
                    else if (req.IsTimeOut || req.IsNetworkError)
                    {
                        // On a timeout or network error, one callback retries the request and the
                        // other goes to Title and deactivates this object. Other errors go to
                        // DefaultError and are not retried.
                        yield return req.TimeOutError(this, () =>
                        {
                            retry = true;
                        },
                        () =>
                        {
                            this.ChangeScene("Title");
                            this.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        yield return req.DefaultError(this);
                    }
                }
            } while (retry);
        }
    }
}

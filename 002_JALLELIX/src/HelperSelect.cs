/*
 * Opens the helper selection scene. Start either fetches the helper list from the server first, or
 * builds the helper plates straight from the list the player already holds. The fetch coroutine
 * stores the response's helpers on the player and then has HelperSelectControll build the plates.
 * On failure, OnError shows the matching dialog and retries the fetch only after a timeout or
 * network error.
 */
using UnityEngine;
using System.Collections;
using JALLELIX;
using JALLELIX.Api;
using System.Collections.Generic;
using JALLELIX.Api.Response;

namespace JALLELIX
{
    public class HelperSelect : MetaSceneBehaviour {

        [SerializeField]
        private HelperSelectControll helperSelectControll;  
        
    	protected override void Awake() {
    		base.Awake();
    		IsTakeoverBGM = true;
    	}

        protected override void Start() {
            base.Start();

            // 助っ人リストの取得が必要なら通信して後生成
            if(SingletonMonoBehaviour<GameManager>.Instance.Player.IsHelperListGetAgain() == true)
            {
                // On this path the plates are built only after the request succeeds, inside the
                // coroutine.
                StartCoroutine(GetBattleHelperList_Coroutine());
            }
            else
            {
                // 助っ人plateの生成
                helperSelectControll.CreateHelperPlate();
            }

        }
    	
     
        protected override void Update() {
        }

        /// <summary>
        /// 励まし可能な助っ人リストを取得
        /// </summary>
        private IEnumerator GetBattleHelperList_Coroutine()
        {
            var api = GetComponent<ChapterApi>();
            using (var req = api.GetBattleHelperList())
            {
                yield return req;

                if (req.IsSuccess)
                {
                    var response = req.Response;

                    //取得リストをplayerデータに送って代入する
                    SingletonMonoBehaviour<GameManager>.Instance.Player.SetHelperList(response.helpers);


                    // 助っ人plate生成
                    helperSelectControll.CreateHelperPlate();
                }
                else
                {
                    // エラーをチェックしてアクションする
                    yield return StartCoroutine(OnError(req, () =>
                    {
                        // The retry starts a new coroutine from the beginning rather than resuming
                        // this one.
                        StartCoroutine(GetBattleHelperList_Coroutine());
                    }));
                }
            }
        }

        private IEnumerator OnError(ApiRequest req, System.Action callback)
        {
            if (req.IsTimeOut || req.IsNetworkError)
            {
                // This is the only branch that runs the retry callback.
                yield return req.TimeOutError(this, ()=> { callback();});
            }
            else if (req.ErrorCode == Api.ErrorCode.CARD_NUM_LIMIT_OVER)
            {
                // カード上限チェック
                string caption = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CAPTION);
                string message = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CONTENT);
                // Waits for the card limit dialog to close and does not retry, so no plates are
                // built on this path.
                var dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR_2, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, caption, message, DialogClose);

                while (!dialog.IsFinished)
                {
                    yield return null;
                }           
            }
            else
            {
                yield return req.DefaultError(this);
            }        
        }    

        //Dialogを閉じる
        private void DialogClose(DialogManager.DIALOG_RESULT _result) {
            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }
    }
}

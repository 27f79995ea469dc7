/*
 * Debug screen drawn with immediate-mode GUI: one button fades out and returns to the HomeTop
 * scene, the other sends a stamina recovery request. The request runs in a coroutine on a
 * NetworkApi component added to a temporary GameObject, which is destroyed once the response
 * arrives; while that object exists, further requests are refused.
 */
using System.Collections;
using JALLELIX;
using JALLELIX.Api.Response;
using UnityEngine;

namespace JALLELIX
{
    public class DebugMenu : SceneBehaviour
    {
        /// <summary>
        /// Fixed from the screen size in Awake, with integer division: a
        /// 1080-wide screen gives 360-wide buttons and 135 side padding.
        /// </summary>
        private float ButtonWidth;
        private float ButtonHeight;
        private float PaddingHorizontal;
        private float PaddingVertical;

        private float ButtonLeft { get { return PaddingHorizontal; } }
        /// <summary>
        /// Mirror of ButtonLeft against the right edge: at 1080 wide, 1080 - (135 + 360) = 585.
        /// </summary>
        private float ButtonRight { get { return Screen.width - (PaddingHorizontal + ButtonWidth); } }
        private float PaddingHeight { get { return PaddingVertical + ButtonHeight; } }
        private GameObject ApiGameObject { get; set; }
        /// <summary>
        /// True when no API object is held: GetApi sets it, DestroyAPI destroys it, and Unity's
        /// null comparison then reports the destroyed object as null.
        /// </summary>
        private bool IsDone { get { return ApiGameObject == null; } }

        protected override void Awake()
        {
            base.Awake();
            ButtonWidth = Screen.width / 3;
            ButtonHeight = Screen.height / 12;
            PaddingHorizontal = Screen.width / 8;
            PaddingVertical = Screen.height / 24;
            ApiGameObject = null;
        }

        private void ChangeScene(string _scene_name)
        {
            // Fades out first and switches scene only in the fade's completion callback.
            GameManager.Instance.FadeOut(() =>
            {
                ChangeScene(_scene_name, false);
            });
        }


        private void OnGUI()
        {
            if (GUI.Button(new Rect(ButtonLeft, PaddingVertical, ButtonWidth, ButtonHeight), "ホームへ戻る"))
            {
                ChangeScene("HomeTop");
            }

            if (GUI.Button(new Rect(ButtonRight, PaddingVertical, ButtonWidth, ButtonHeight), "スタミナ回復"))
            {
                RecoverStamina();
            }
        }

        private T GetApi<T>() where T : NetworkApi
        {
            ApiGameObject = new GameObject(typeof(T).Name);
            return ApiGameObject.AddComponent<T>();
        }

        private void RecoverStamina()
        {
            // Refusing while a request is pending keeps GetApi from replacing the tracked object.
            if (!IsDone) { Debug.LogError("Now Api Conneting..."); return; }
            StartCoroutine(recoverStamina());
        }

        private IEnumerator recoverStamina()
        {
            UserApi api = GetApi<UserApi>();
            using (ApiRequest<UserData> req = api.RecoverUserStamina())
            {
                yield return req;
                DestroyAPI();
                // Success and POINT_SHORTAGE both end quietly; any other error goes to the
                // request's default handler. The using block disposes the request on every path.
                if (req.IsSuccess) { yield break; }
                if (req.ErrorCode == Api.ErrorCode.POINT_SHORTAGE) { yield break; }
                yield return req.DefaultError(this);
            }
        }

        private void DestroyAPI()
        {
            Destroy(ApiGameObject);
        }
    }
}

/*
 * Base class for scenes with UI. It ties the scene to the shared header/footer menu, starts the
 * scene BGM after the automatic fade-in, and runs scene changes through a request that can be
 * cancelled. RequestChangeScene first raises RequestChangingScene, whose handlers may set
 * IsRequestChangeSceneCancel. If none does, GameManager fades out and ChangeScene runs in the fade
 * callback; otherwise the target name moves to CancelRequestSceneName and
 * RequestChangeSceneCanceled is raised. RequestBeforeChangeScene sends the same request using
 * GameManager's BeforeSceneName.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// UIがあるシーン用のビヘイビアベースクラス.
    /// </summary>
    public abstract class MetaSceneBehaviour : SceneBehaviour
    {
        /// <summary>共通メニュー.</summary>
        protected CommonMenu commonMenu;

        /// <summary>BGMの引き継ぎを行うか.</summary>
        protected bool IsTakeoverBGM;
        
        /// <summary>
        /// Sceneの変更が要求された時に発生するイベント.
        /// </summary>
        public event Action<string> RequestChangingScene = (_a) => { };

        /// <summary>
        /// Sceneの変更要求がキャンセルされた時に発生するイベント.
        /// </summary>
        public event Action<string> RequestChangeSceneCanceled = (_a) => { };

        /// <summary>シーンを変更する要求をキャンセルするフラグ</summary>
        public bool IsRequestChangeSceneCancel { get; set; }

        /// <summary>シーンを変更する要求をキャンセルした時に、変更しようとしたシーン名</summary>
        public string CancelRequestSceneName { get; set; }
        
        /// <summary>
        /// 次のシーンの名前を取得する.
        /// RequestChangeSceneが呼ばれた後、値が格納される.
        /// </summary>
        public string NextSceneName { get; protected set; }

        protected override void Awake()
        {
            base.Awake();

            // When no HeaderFooterRoot object exists, commonMenu stays null and GameManager's lock
            // container is not set.
            GameObject heaferFooterRoot = GameObject.Find("HeaderFooterRoot");
            if (heaferFooterRoot != null)
            {
                commonMenu = heaferFooterRoot.GetComponent<CommonMenu>();
                commonMenu.SetScene(this);

                GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;
                // The lock container handed to GameManager is the Root/LockContainer child of the
                // header/footer root.
                gameManager.SetLockContainer(heaferFooterRoot.transform.FindChild("Root/LockContainer").gameObject);
            }

            // Reset here. A subclass that sets it to true before the automatic fade-in finishes
            // keeps the current BGM, because OnCompleteAutoFadeIn then does not start bgmId.
            IsTakeoverBGM = false;
        }

        protected override void Start()
        {
            // The handler is attached before base.Start() runs, so it is in place for whatever
            // base.Start() sets off. With autoFadeInFlg false, the BGM is never started from here.
            if (autoFadeInFlg == true)
            {
                // SceneBehaviourじゃなく、この中でやらなければならない.
                AutoFadeInComplete += OnCompleteAutoFadeIn;
            }

            base.Start();
        }

        /// <summary>
        /// 自動フェードイン終了時の処理.
        /// </summary>
        protected void OnCompleteAutoFadeIn()
        {
            if (IsTakeoverBGM == false)
            {
                // BGM再生.
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM(this.bgmId);
            }
        }

        /// <summary>
        /// シーン変更要求.
        /// </summary>
        /// <param name="_scene_name">シーン名</param>
        /// <param name="_to">画面を白くして移動したい場合は使用（使用しない時は null）</param>
        public void RequestChangeScene(string _scene_name, Nullable<Color> _to = null)
        {
            // Cleared on every request so that a cancel set during an earlier request does not
            // carry over.
            IsRequestChangeSceneCancel = false;

            // Handlers run synchronously before NextSceneName is assigned, so they still see the
            // previous value. They cancel by setting IsRequestChangeSceneCancel to true.
            RequestChangingScene(_scene_name);
            NextSceneName = _scene_name;

            if (IsRequestChangeSceneCancel == false)
            {
                // The scene switch happens only after the fade-out completes; _to is handed to
                // FadeOut unchanged.
                SingletonMonoBehaviour<GameManager>.Instance.FadeOut(() => {
                    ChangeScene(_scene_name, false);
                    return;
                }, null, _to);
            }
            else
            {
                // On cancel, the requested name is kept in CancelRequestSceneName and reported to
                // handlers, then NextSceneName is emptied, so no fade or scene change starts.
                CancelRequestSceneName = NextSceneName;
                RequestChangeSceneCanceled(CancelRequestSceneName);
                NextSceneName = string.Empty;
            }

            return;
        }
        
        /// <summary>
        /// シーン変更要求（変更する前のシーンへ戻りたい時は、この関数を使用）.
        /// </summary>
        public void RequestBeforeChangeScene()
        {
            // 前のシーンを退避.
            string before_scene_name = SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName;

            // Without a previous scene, the cancel event is raised with that null or empty name,
            // and neither the cancel flag nor NextSceneName is touched.
            if (string.IsNullOrEmpty(before_scene_name) == true)
            {
                RequestChangeSceneCanceled(before_scene_name);
                return;
            }

            RequestChangeScene(SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName);
        }
    }
}

/*
 * Holds the adventure screen's UI pieces and switches them between talk, selection and
 * touch-prompt modes. ChangeMode runs the exit coroutine of the current Mode to completion before
 * setting the new Mode and running its enter coroutine, so one mode's cleanup finishes before the
 * next one's setup starts. Visibility is handled separately by Show and Hide, which change only
 * the widget's alpha and the State flag. A particle effect for strokes is created in Awake,
 * parented under this object and destroyed in OnDestroy; Start puts the controller in Talk mode
 * and shows it.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

namespace JALLELIX
{
    /// <summary>
    /// UI まとめ上げコンポーネント
    /// </summary>
    [RequireComponent(typeof(UIRect))]
    public class EpisodeUIController : JallelixBehaviour
    {
        /// <summary>
        /// Pairs a feeling name with the balloon animator that GetFeelingBalloon returns for it.
        /// </summary>
        [System.Serializable]
        private class FeelingBalloonEntry
        {
            public string Feeling;
            
            public AnimatorControll Balloon;
        }

        public enum UIState
        {
            Visible   = 0x0,
            Invisible = 0x1,
        }

        private const float EXECUTION_TIME = 0.5f;

        /// <summary>
        /// スクリプトコンポーネント
        /// </summary>
        [SerializeField]
        private ScenarioScriptsAdventure scriptEngine;

        /// <summary>
        /// 常時表示の演出用板
        /// </summary>
        [SerializeField]
        private GameObject screenDeco;

        /// <summary>
        /// 名前表示ウィンドウ
        /// </summary>
        [SerializeField]
        private GameObject nameWindow;

        /// <summary>
        /// メッセージ表示ウィンドウ
        /// </summary>
        [SerializeField]
        private GameObject messageWindow;

        /// <summary>
        /// 選択ボタン
        /// </summary>
        [SerializeField]
        private GameObject[] choosers;

        /// <summary>
        /// ホーム
        /// </summary>
        [SerializeField]
        private HomeButton homeButton;

        /// <summary>
        /// スキップ
        /// </summary>
        [SerializeField]
        private SkipButton skipButton;

        /// <summary>
        /// 制限時間ゲージ
        /// </summary>
        [SerializeField]
        private TimerGauge timerGauge;

        /// <summary>
        /// プロンプト
        /// </summary>
        [SerializeField]
        private TouchPrompt touchPropmpt;

        /// <summary>
        /// インサートタイトル
        /// </summary>
        [SerializeField]
        private InsertTitle insertTitle;

        /// <summary>
        /// TTで撫で、処理中に出るやつ
        /// </summary>
        [SerializeField]
        private GameObject touchAreaVFXPrefab;

        /// <summary>
        /// Perfect
        /// </summary>
        [SerializeField]
        private Perfect perfect;

        /// <summary>
        /// 吹き出しアニメーターのテーブル
        /// <summary>
        [SerializeField]
        private FeelingBalloonEntry[] feelingBalloons;

        /// <summary>
        /// 自体の Visible プロパティ
        /// </summary>
        private UIState state;

        /// <summary>
        /// TouchTool の Stroke 用エフェクト
        /// </summary>
        private GameObject strokeVFX;
        
        /// <summary>
        /// Reflects the last call to Show or Hide.
        /// </summary>
        public UIState State
        {
            get { return this.state; }
        }

        public TouchPrompt Prompt
        {
            get { return this.touchPropmpt; }
        }

        /// <summary>
        /// Set to Talk in Start and then by ChangeMode, which picks the exit coroutine from its
        /// current value.
        /// </summary>
        public ScenarioScriptsAdventure.StateType Mode
        {
            get;
            protected set;
        }

        public TimerGauge TimerGauge
        {
            get { return this.timerGauge; }
        }
        
        /// <summary>
        /// Looks up the particle system on each call, so it is usable only between Awake, which
        /// creates the effect, and OnDestroy, which destroys it.
        /// </summary>
        public ParticleSystem StrokeVFX
        {
            get { return this.strokeVFX.GetComponent<ParticleSystem>(); }
        }


        public InsertTitle InsertTitle
        {
            get { return this.insertTitle; }
        }

        public GameObject TouchAreaVFXPrefab
        {
            get { return this.touchAreaVFXPrefab; }
        }

        public Perfect Perfect
        {
            get { return this.perfect; }
        }

        protected override void Awake()
        {
            base.Awake();

            // The loaded prefab is instantiated and parented without keeping its world position,
            // so the effect sits in this object's local space.
            strokeVFX = Object.Instantiate<GameObject>(
                SingletonMonoBehaviour<ResourceManager>.Instance.Load<GameObject>(
                    "Episode/Effect/Prefabs/JallelixTouch", ResourceGroup.Episode
                )
            );
            strokeVFX.transform.SetParent(this.transform, false);
            // Render queue 6100 is above the 6000 that TouchAreaVFX sets for its particles.
            strokeVFX.GetComponent<ParticleDrawControll>().ForceRenderQueue = 6100;
        }

        protected override void Start()
        {
            base.Start();

            // Setting Talk here means the first ChangeMode call runs Exit_TalkMode, hiding the
            // escape button and the name and message windows.
            Mode = ScenarioScriptsAdventure.StateType.Talk;
            screenDeco.SetActive(true);
            this.Show();
        }

        protected override void OnDestroy()
        {
            Object.Destroy(strokeVFX);
            base.OnDestroy();
        }

        //
        // UI 制御用のメソッド
        //

        public void Show()
        {
            // Resets the touch prompt's timer value along with making the widget fully opaque.
            this.Prompt.TimerValue = 0f;
            this.GetComponent<UIWidget>().alpha = 1f;
            this.state = UIState.Visible;
        }

        public void Hide()
        {
            // Objects stay active; only the alpha drops to 0.01 and State records the change.
            this.GetComponent<UIWidget>().alpha = 0.01f;
            this.state = UIState.Invisible;
        }        


        /// <summary>
        /// 与えられたモードに切り替える
        /// </summary>
        public IEnumerator ChangeMode(object[] args)
        {
            using (new CoroutineScope(this))
            {
                switch (this.Mode)
                {
                case ScenarioScriptsAdventure.StateType.Talk:
                    yield return StartCoroutine(Exit_TalkMode());
                    break;

                case ScenarioScriptsAdventure.StateType.Selection:
                    yield return StartCoroutine(Exit_SelectMode());
                    break;

                case ScenarioScriptsAdventure.StateType.TTS:
                    yield return StartCoroutine(Exit_TTSMode());
                    break;
                }

                // args[0] holds the new mode as a boxed value, e.g. AdventureSelectJump passes
                // StateType.Talk; TTS mode also reads args[2] as the prompt type, so a switch to
                // TTS needs at least three arguments.
                Mode = (ScenarioScriptsAdventure.StateType)(int)args[0];

                switch (this.Mode)
                {
                case ScenarioScriptsAdventure.StateType.Talk:
                    yield return StartCoroutine(Enter_TalkMode(args));
                    break;

                case ScenarioScriptsAdventure.StateType.Selection:
                    yield return StartCoroutine(Enter_SelectMode(args));
                    break;

                case ScenarioScriptsAdventure.StateType.TTS:
                    yield return StartCoroutine(Enter_TTSMode(args));
                    break;
                }
            }
        }
        
        //
        // モード変移処理
        //

        private IEnumerator Enter_TalkMode(object[] args)
        {
            yield return StartCoroutine(this.ShowButton());
            yield return null;
        }

        private IEnumerator Exit_TalkMode()
        {
            // The button's hide animation finishes before the name and message windows are turned
            // off.
            yield return StartCoroutine(this.HideButton());
            this.nameWindow.SetActive(false);
            this.messageWindow.SetActive(false);
            yield return null;
        }

        private IEnumerator Enter_SelectMode(object[] args)
        {
            yield return null;
        }

        private IEnumerator Exit_SelectMode()
        {
            // Hides the timer gauge and every choice button; Enter_SelectMode itself changes
            // nothing and just waits a frame.
            this.timerGauge.gameObject.SetActive(false);
            foreach (var chooser in this.choosers)
            {
                chooser.SetActive(false);
            }

            yield return null;
        }

        private IEnumerator Enter_TTSMode(object[] args)
        {
            // The prompt is activated first because a coroutine can't be started on an inactive
            // GameObject; Exit_TTSMode only runs the hide coroutine and leaves it active.
            this.touchPropmpt.gameObject.SetActive(true);
            yield return this.touchPropmpt.StartCoroutine(
                this.touchPropmpt.Show((ScenarioScriptsAdventure.TTSType)(int)args[2])
            );

        }

        private IEnumerator Exit_TTSMode()
        {
            yield return this.touchPropmpt.StartCoroutine(
                this.touchPropmpt.Hide()
            );
        }

        //
        // 表示用ユーティリティメソッド
        // 
        private IEnumerator ShowButton()
        {
            using (new CoroutineScope(this))
            {
                // Activated before the 'show' coroutine is started by name, for the same reason;
                // HideButton instead deactivates only after 'hide' completes, so its animation is
                // visible.
                MonoBehaviour escapeButton = this.GetEscapeButton();
                escapeButton.gameObject.SetActive(true);
                yield return escapeButton.StartCoroutine("show");
            }
        }

        private IEnumerator HideButton()
        {
            using (new CoroutineScope(this))
            {
                MonoBehaviour escapeButton = this.GetEscapeButton();
                yield return escapeButton.StartCoroutine("hide");
                escapeButton.gameObject.SetActive(false);
            }
        }
        private MonoBehaviour GetEscapeButton()
        {
            MonoBehaviour escapeButton;
            // Outside an episode the skip button is the escape button; in an episode the home
            // button is.
            if (!this.scriptEngine.IsEpisode)
            {
                escapeButton = this.skipButton;
            }
            else
            {
                escapeButton = this.homeButton;
            }
            return escapeButton;
        }

        public GameObject GetEscapeButtonObject() {
            return GetEscapeButton().gameObject;
        }

        public AnimatorControll GetFeelingBalloon(string feeling)
        {
            // Returns the first entry whose Feeling matches exactly, so with duplicates the
            // earlier one wins; null when there is no match.
            FeelingBalloonEntry entry = System.Linq.Enumerable.FirstOrDefault(this.feelingBalloons, (FeelingBalloonEntry e) => e.Feeling == feeling);
            if (entry != null)
            {
                return entry.Balloon;
            }
            else
            {
                return null;
            }
        }
    }
}

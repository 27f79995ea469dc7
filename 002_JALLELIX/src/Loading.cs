/*
 * Drives the loading screen. It picks a loader for the next scene, starts it, shows its progress
 * each frame and switches scenes when it finishes. Start adds either a BattleLoader or an
 * EpisodeLoader with its script engine to a new GameObject, fades in, calls Load and launches
 * CheckLoadEnd. CheckLoadEnd calls UpdateProgress every frame until IsDone, then fades out and
 * changes scene in the fade callback.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
    public class Loading : LoadingSceneBase
    {
        protected override void Awake()
        {
            base.Awake();

            this.captionLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.LOADING_CAPTION);
            this.attentionMessage.text = JallelixStringList.GetString(JallelixStringList.Category.Default, JallelixStringList.Default.LOADING_ATTENTION);

            // Cleared in Awake, which runs before Start, so BattleLoader's AddVoiceCueSheet calls
            // start from an empty set.
            SingletonMonoBehaviour<AudioManager>.Instance.ClearVoiceCueSheet();
        }

        protected override void Start()
        {
            base.Start();
            
            this.DeactiveProgress();

            var go = new GameObject("Loader");

            switch(this.NextSceneName)
            {
                case "Battle":
                    go.AddComponent<BattleLoader>();
                    // Hides the count text, so battles show only the percentage and the gauge.
                    this.IsShowLoadCountProcess = false;
                    break;
                case "Episode":
                    EpisodeLoader episodeLoader = go.AddComponent<EpisodeLoader>();
                    ScenarioScriptsAdventure engine = go.AddComponent<ScenarioScriptsAdventure>();
                    engine.SetPreload(true);
                    episodeLoader.SetScripScriptEngine(engine);
                    break;
                // Any other scene name skips loading entirely and changes scene at once.
                default:
	                // 致命的なエラーに付き強制遷移
	                this.ChangeScene(this.NextSceneName);
                    return;
            }

            ILoader loader = go.GetComponent<ILoader>();

	        SingletonMonoBehaviour<GameManager>.Instance.FadeIn();
	        
            loader.Load();
            StartCoroutine(this.CheckLoadEnd(loader));
        }
        
        private IEnumerator CheckLoadEnd(ILoader _loader)
        {
            while (!_loader.IsDone)
            {
                yield return null;
                this.UpdateProgress(_loader);
            }

            SingletonMonoBehaviour<GameManager>.Instance.FadeOut(
                () =>
                {
                    this.ChangeScene(this.NextSceneName);
                });
        }

        private void UpdateProgress(ILoader _loader)
        {
            if (_loader.Total > 0)
            {
                // The Total check avoids dividing by zero. With Now at 25 and Total at 40, the
                // float result 62.5 is truncated to 62, and Now and Total also serve as the gauge
                // value and maximum.
                int percent = (int)((_loader.Now * 100f) / _loader.Total);
                this.SetProgress(_loader.Now, _loader.Total, percent,_loader.Now, _loader.Total);
            }
        }
    }
}

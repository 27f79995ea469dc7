/*
 * Loads the player's selected scenario script, then tracks the preload requests that the script
 * engine issues. The engine must be supplied through SetScripScriptEngine before Load, because
 * LoadProcess calls its Preload once the script text has arrived.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    public class EpisodeLoader : JallelixBehaviour, ILoader
    {
        private bool isDone;
        private int totalNum;
        private int progress;

        private ScenarioScriptsAdventure scriptEngine;

        public bool IsDone { get { return this.isDone; } }
        public int Total { get { return this.totalNum; } }
        public int Now { get { return this.progress; } }

        public Coroutine Load()
        {
            this.isDone = false;
            return this.StartCoroutine(this.LoadProcess());
        }

        private IEnumerator LoadProcess()
        {
            var resMan = SingletonMonoBehaviour<ResourceManager>.Instance;
            resMan.LoadAsync<TextAsset>(SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedScriptFilePath, ResourceGroup.Episode);
            while (resMan.IsLoading) yield return null;
            // The count that Preload returns becomes Total, and progress is that count minus the
            // requests ResourceManager still has waiting.
            this.totalNum = this.scriptEngine.Preload();
            this.progress = 0;
            while (resMan.IsLoading)
            {
                this.progress = totalNum - resMan.WaitingCount;
                yield return null;
            }
            this.isDone = true;
        }

        public void SetScripScriptEngine(ScenarioScriptsAdventure engine)
        {
            this.scriptEngine = engine;
        }
    }
}

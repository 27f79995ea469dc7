/*
 * Finishes a timed choice: it works out which choice was touched, or falls back to the time-out
 * label and points, then queues the exit animations and the jump. Result is -1 when nothing was
 * touched; otherwise it is matched against each choice button's TouchID to find the chosen panel.
 * Unchosen panels slide off sideways, the chosen one pulses and shrinks away, the timer gauge
 * exits, and the UI is switched back to Talk mode. The select label, point total and saved label
 * are written to the context directly, and the choice list is cleared last because the loops above
 * read its Count.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用特殊コマンドクラス
    /// ScenarioContextAdventure使用
    /// </summary>
    public class AdventureSelectJump : TaskBase
    {
        /// <summary>
        /// Label and points used when no choice is made before the timer runs out.
        /// </summary>
        private string timeOutLabel;
        private int timeOutPoints;

        public AdventureSelectJump(ScenarioContext _context,string timeOutLabel, int timeOutPoints ) : base(_context){
            this.timeOutLabel = timeOutLabel;
            this.timeOutPoints = timeOutPoints;
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <returns></returns>
        public override IEnumerator Run()
        {
            // Stays -1 when nothing was touched, so no panel key equals it in the slide-out loop
            // below.
            int targetPanelId = -1;
            string label = this.timeOutLabel;
            int points = this.timeOutPoints;
            var adv_context = this.context as ScenarioContextAdventure;
            if(this.Result != -1)
            {
                for(int i = 0; i < adv_context.SelectDataList.Count; i++)
                {
                    MessageLabelButton text = adv_context.ObjectTable.GetValue(AdventureObjectName.Select1_Text + i * 100).GetComponent<MessageLabelButton>();
                    if(text.TouchID == Result)
                    {
                        targetPanelId = AdventureObjectName.Select1 + i * 100;
                    }
                }
                label = adv_context.GetLabel(Result);
                // Points come from the first select entry whose label equals the label resolved
                // from Result.
                points = adv_context.SelectDataList.Find(e => e.Label == label).Points;
                AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_DECISION);
            }
            else
            {
                AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_COUNTDOWN_STOP);
            }
            
            for(int i = 0; i < adv_context.SelectDataList.Count; i++)
            {
                int objectKey = AdventureObjectName.Select1 + i * 100;
                if(objectKey != targetPanelId)
                {
                    // Even slots move to x = 660 and odd slots to x = -660, e.g. slot 0 goes right
                    // and slot 1 goes left.
                    adv_context.AddTask(
                        new MoveTo<Vector3>(adv_context, this.context.ObjectTable.GetValue(objectKey),
                            new Vector3(660f * (i % 2 == 0 ? 1 : -1), 0f, 0f), 0.4f, iTween.EaseType.easeOutExpo
                        )
                    );
                }
            }

            GameObject targetPanel = adv_context.ObjectTable.GetValue(targetPanelId);
            TimerGauge timerGauge = (adv_context.Handler as ScenarioScriptsAdventure).UIController.TimerGauge;
            if(targetPanel != null)
            {
                adv_context.AddTask(
                    new ScaleToMulti<Vector3>(adv_context, new GameObject[]{targetPanel}, new Vector3(0.1f, 0.1f, 0.1f), 0.2f, iTween.EaseType.easeOutCubic, true, iTween.LoopType.pingPong, 0.5f)
                );
                if(timerGauge.isActiveAndEnabled)
                {
                    adv_context.AddTask(new CallCoroutine(adv_context, timerGauge, "Exit"));
                }
                adv_context.AddTask(new ScaleTo<Vector3>(adv_context, targetPanel, -Vector3.one, 0.2f, iTween.EaseType.easeOutExpo));
                adv_context.AddTask(new AlphaTo<float>(adv_context, targetPanel, 0f, 0.2f, iTween.EaseType.linear, true));
                // Once faded, the panel is set to zero scale and its alpha is restored to 1.
                adv_context.AddTask(new InitScale(adv_context, targetPanel, Vector3.zero));
                adv_context.AddTask(new InitAlpha(adv_context, targetPanel, 1f));

            }
            else if(timerGauge.isActiveAndEnabled)
            {
                adv_context.AddTask(new CallCoroutine(adv_context, timerGauge, "Exit"));
            }
            EpisodeUIController uiController = (this.context as ScenarioContextAdventure).AdventureHandler.UIController;
            adv_context.AddTask(new CallCoroutine(adv_context, uiController, "ChangeMode", ScenarioScriptsAdventure.StateType.Talk));
            adv_context.SetSelectLabel(label);
            // Points accumulate across choices; the time-out points are added when nothing was
            // chosen.
            adv_context.Points += points;
            adv_context.AddTask(new GotoLable(adv_context, label));
            adv_context.SelectDataList.Clear();
            adv_context.SaveData.Label = label;
            adv_context.Save();
            
            yield return -1;
        }
    }
}

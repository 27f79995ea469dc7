/*
 * Waits out a choice time limit frame by frame, updating the timer gauge, and ends early as soon
 * as the context records a touch, that is when TouchId is no longer -1.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    public class TimerWait : AdventureTaskBase
    {
        private float duration;
        public TimerWait(ScenarioContextAdventure _context, float _duration) : base(_context)
        {
            this.duration = _duration;
        }

        public override IEnumerator Run()
        {
            // A duration of zero or less has no time limit: it waits until a touch.
            if(duration > 0)
            {
                float time = this.duration;
                TimerGauge gauge = this.AdventureContext.AdventureHandler.UIController.TimerGauge;
                // The countdown sound plays once at the start, and only for timed waits.
                AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_STORY_COUNTDOWN);
                while(time > 0)
                {
                    if(this.isTouched())
                    {
                        break;
                    }
                    time -= Time.deltaTime;
                    if (gauge != null) {
                        gauge.Value = time;
                    }
                    yield return null;
                }
                // The last subtraction can go below zero, e.g. 0.01 left minus a 0.016 frame gives
                // -0.006, so the value is clamped to 0 before the gauge shows it.
                time = Mathf.Clamp(time, 0f, duration);
                if (gauge != null) {
                    gauge.Value = time;
                }
            }
            else
            {
                while(!this.isTouched()){
                    yield return null;
                }
            }
            yield return -1;
        }

        private bool isTouched() {
            return this.context.TouchId != -1;
        }
    }
}

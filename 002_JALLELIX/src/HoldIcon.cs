/*
 * Pauses a hold icon by rewinding each child tweener to its start and disabling it, and resumes by
 * re-enabling them, so the animation restarts from the beginning rather than where it stopped.
 */
using UnityEngine;

namespace JALLELIX
{
    public class HoldIcon : TouchIconBase
    {
        public override void Pause()
        {
            UITweener[] tweeners = this.GetComponentsInChildren<UITweener>();
            foreach (UITweener tweener in tweeners)
            {
                tweener.PlayForward();
                tweener.ResetToBeginning();
                tweener.enabled = false;
            }
        }

        public override void Resume()
        {
            UITweener[] tweeners = this.GetComponentsInChildren<UITweener>();
            foreach (UITweener tweener in tweeners)
            {
                tweener.enabled = true;
            }
        }
    }
}

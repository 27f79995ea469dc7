/*
 * Holds the task until the target's text has fully played, polling ITextProperty.IsTextEnd once
 * per frame and then finishing.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// Messageの設定したスピードは純粋にこのTaskで使われている
    /// このTaskがテキストスピードでしか実行されないことを表す
    /// </summary>
    public class WaitMessageEnd : TaskBase
    {
        private GameObject target;
        public WaitMessageEnd(ScenarioContext _context, GameObject _target) : base(_context)
        {
            this.target = _target;
        }

        public override IEnumerator Run()
        {
            ITextProperty message = target.GetComponent<ITextProperty>();
            // If the text never reports its end, this task keeps waiting.
            while(!message.IsTextEnd)
            {
                yield return null;
            }
            yield return -1;
        }
    }
}

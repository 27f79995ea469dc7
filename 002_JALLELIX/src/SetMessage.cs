/*
 * Starts a message on a text object and, if that object also has a button, points the button at
 * the handler's ScenarioScripts and enables it. Run finishes right after starting the text;
 * WaitMessageEnd is the task that polls until the text has ended.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
    /// <summary>
    /// テキストオブジェクトにテキスト、ボタンをセットした上で実際にテキストを流す
    /// タッチを許可して流した場合は、ニュートラルにタッチを行うと即終わる
    /// タッチを拒否して流した場合は、Messageのテキストスピードでのみ終わる
    /// endTouchフラグはtouchAPIで使われており、touch時のAPIコールを制御する
    /// 呼び出しもとでタッチを許可するかどうかをここで制御できる
    /// </summary>
    public class SetMessage : TaskBase
    {
        private GameObject target;
        private string text;
        private bool endTouch;
        private bool skip;
        private int touchId;
        public SetMessage(ScenarioContext _context, GameObject _target, string _text, bool _endTouch = false, bool _skip = true, int _touchId = -1) : base(_context){
            this.target = _target;
            this.text = _text;
            this.endTouch = _endTouch;
            this.skip = _skip;
            this.touchId = _touchId;
        }

        public override IEnumerator Run()
        {
            ITextProperty message = target.GetComponent<ITextProperty>();
            message.StartText(text, skip, endTouch);
            IButtonProperty button = target.GetComponent<IButtonProperty>();
            if(button != null)
            {
                button.NotifyTarget = this.context.Handler.GetComponent<ScenarioScripts>();
                button.Enable = true;
                // A touch ID of -1, the default, leaves the button's existing ID in place.
                if(touchId != -1)
                {
                    button.TouchID = touchId;
                }
            }
            yield return -1;
        }
    }
}

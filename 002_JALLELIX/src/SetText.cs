/*
 * Shows text at once on a text object and, if it has a button, enables that button with the
 * handler's ScenarioScripts as its notify target.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
    /// <summary>
    /// 名前用テキストオブジェクトにテキストとボタンをセットするコマンド
    /// ParsePostName プラグインで使われている
    /// </summary>
    public class SetText : TaskBase
    {
        private GameObject target;
        private string text, label;
        public SetText(ScenarioContext _context, GameObject _target, string _text, string _label) : base(_context){
            this.target = _target;
            this.text = _text;
            this.label = _label;
        }

        public override IEnumerator Run()
        {
            ITextProperty textProperty = target.GetComponent<ITextProperty>();
            textProperty.ShowText(text);
            IButtonProperty button = target.GetComponent<IButtonProperty>();
            if(button != null)
            {
                // The button's touch ID is the command index of the given label; when that lookup
                // returns -1 the button keeps its current ID.
                int touchId = context.GetCommandIndex(label);
                button.NotifyTarget = this.context.Handler.GetComponent<ScenarioScripts>();
                button.Enable = true;
                if(touchId != -1)
                {
                    button.TouchID = touchId;
                }
            }
            yield return -1;
        }
    }
}

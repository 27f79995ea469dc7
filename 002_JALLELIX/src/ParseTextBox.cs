/*
 * Slides the text box and its companion sprite on or off screen, using fixed object table keys for
 * the box, the name text, the sprite and the body text. Lines without argument 1, or whose
 * argument 1 has fewer than two characters or is neither 'on' nor 'off', queue nothing.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// TextBox(name) off
    /// </summary>
    public class ParseTextBox : ParseBase
    {
        public ParseTextBox() : base ()
        {
        }

        public override void Initialize(string[] _args, ScenarioContext _context)
        {
            base.Initialize(_args, _context);
        }

        public override void Execute()
        {
            GameObject back = Context.ObjectTable.GetValue(1100);
            GameObject bodyName = Context.ObjectTable.GetValue(1102);
            GameObject outOfTalkSprite = Context.ObjectTable.GetValue(1000);
            GameObject bodyText = Context.ObjectTable.GetValue(1002);
            if(Args.Length <= 1)
            {
                return;
            }
            if(base.Args[1].Length > 1)
            {
                if(base.Args[1] == "off")
                {
                    // Both objects move to TextBoxOutPos over TextBoxMoveTime; the InitPos tasks
                    // queued after them then put both back at the origin.
                    Context.AddTask(new MoveTo<Vector3>(base.Context, back, (Context as ScenarioContextAdventure).Setting.TextBoxOutPos, (Context as ScenarioContextAdventure).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo));
                    Context.AddTask(new MoveTo<Vector3>(base.Context, outOfTalkSprite, (Context as ScenarioContextAdventure).Setting.TextBoxOutPos, (Context as ScenarioContextAdventure).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo, true));
                    Context.AddTask(new InitPos(base.Context, back, Vector3.zero));
                    Context.AddTask(new InitPos(base.Context, outOfTalkSprite, Vector3.zero));
                }
                else if(base.Args[1] == "on")
                {
                    // Name and body text are cleared first, so no earlier text shows while the box
                    // slides in.
                    Context.AddTask(new SetText(base.Context, bodyName, string.Empty, string.Empty));
                    Context.AddTask(new SetText(base.Context, bodyText, string.Empty, string.Empty));
                    // Both objects are placed at TextBoxOutPos before the slide, so the move
                    // starts from there whatever their current position and ends at the origin.
                    Context.AddTask(new InitPos(base.Context, back, (Context as ScenarioContextAdventure).Setting.TextBoxOutPos, true));
                    Context.AddTask(new InitPos(base.Context, outOfTalkSprite, (Context as ScenarioContextAdventure).Setting.TextBoxOutPos, true));
                    Context.AddTask(new MoveTo<Vector3>(base.Context, back, Vector3.zero, (Context as ScenarioContextAdventure).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo));
                    Context.AddTask(new MoveTo<Vector3>(base.Context, outOfTalkSprite, Vector3.zero, (Context as ScenarioContextAdventure).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo, true));
                }
            }
        }
    }
}

/*
 * Fades the full-screen fade object either out to a settings color or in to transparency. Argument
 * 1 chooses 'out' or 'in', argument 2 is a duration in frames converted at 30 per second, and
 * argument 3 optionally selects the fade color for 'out'. Lines without a non-empty argument 2, or
 * with another direction, queue nothing.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class ParseFade : ParseBase
    {
        public ParseFade() : base()
        {
        }

        public override void Execute()
        {
            GameObject fade = Context.ObjectTable.GetValue(9999);
            if( base.Args.Length > 2 && base.Args[2].Length > 0)
            {
                // Convert.ToInt32 throws on non-numeric text; e.g. 45 frames gives a 1.5 second
                // fade, and 0 or less snaps instantly.
                int frame = System.Convert.ToInt32(base.Args[2]);
                if(base.Args[1] == "out") // Fade Out
                {
                    int color = 0; // Black Panel
                    if( base.Args.Length > 3 && base.Args[3].Length > 0 )
                    {
                        color = System.Convert.ToInt32(base.Args[3]);
                    }
                    var fadeColor = Context.Handler.GetComponent<ScenarioScriptsAdventure>().Settings.GetFadeColor(color);
                    fadeColor.a = 0f;
                    Context.AddTask(new InitPos(base.Context, fade, Vector3.zero, true));
                    if(frame > 0)
                    {
                        // The color is applied fully transparent at once so the following alpha
                        // tween fades from clear to the chosen color.
                        Context.AddTask(new ColorTo<Color>(base.Context, fade, fadeColor, 0f, iTween.EaseType.linear, true));
                        Context.AddTask(new AlphaTo<float>(base.Context, fade, 1.0f, (float)frame / 30f, iTween.EaseType.linear, true));
                    }
                    else
                    {
                        fadeColor.a = 1f;
                        Context.AddTask(new InitColor(base.Context, fade, fadeColor, true));
                    }
                }
                else if(base.Args[1] == "in") // Fade In
                {
                    Context.AddTask(new InitPos(base.Context, fade, Vector3.zero, true));
                    if(frame > 0)
                    {
                        Context.AddTask(new AlphaTo<float>(base.Context, fade, 0f, (float)frame / 30f, iTween.EaseType.linear, true));
                    }
                    else
                    {
                        Context.AddTask(new InitAlpha(base.Context, fade, 0f, true));
                    }
                }
            }
        }
    }
}

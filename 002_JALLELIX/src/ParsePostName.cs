/*
 * Slides the name plate in with a given text, or out again, using two fixed object table keys for
 * the plate and its text.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class ParsePostName : ParseBase
    {
        public ParsePostName() : base()
        {
        }

        public override void Execute()
        {
            GameObject post = Context.ObjectTable.GetValue(1200);
            GameObject postName = Context.ObjectTable.GetValue(1202);

            if( base.Args.Length > 1 && base.Args[1].Length > 0 )
            {
                // 'in' needs a non-empty name: the plate jumps to PostPos, gets its text, then
                // moves to the origin over PostInTime.
                if(base.Args[1] == "in" && base.Args.Length > 2 && base.Args[2].Length > 0 )
                {
                    Context.AddTask(new InitPos(Context, post, (Context as ScenarioContextAdventure).Setting.PostPos, true));

                    if(base.Args.Length > 2)
                    {
                        Context.AddTask(new SetText(base.Context, postName, base.Args[2], string.Empty));
                    }
                    Context.AddTask(new MoveTo<Vector3>(Context, post, Vector3.zero, (Context as ScenarioContextAdventure).Setting.PostInTime, iTween.EaseType.easeOutExpo, true));
                }
                else if(base.Args[1] == "out")
                {
                    // 'out' moves the plate back to PostPos over PostOutTime and then sets that
                    // position again directly; any other direction queues nothing.
                    Context.AddTask(new MoveTo<Vector3>(Context, post, (Context as ScenarioContextAdventure).Setting.PostPos, (Context as ScenarioContextAdventure).Setting.PostOutTime, iTween.EaseType.easeOutExpo, true));
                    Context.AddTask(new InitPos(Context, post, (Context as ScenarioContextAdventure).Setting.PostPos, false));
                }
            }
        }
    }
}

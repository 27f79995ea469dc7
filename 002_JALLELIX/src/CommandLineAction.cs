/*
 * Parses one action line of the form range@arguments into a stored adventure action. The part
 * before '@' is a good-feel range split on the full-width '～', and the part after is split by
 * ParseArgs; a line is used only when the range has two parts and there are at least six
 * arguments. Arguments 1 to 4 are parsed as integers that default to 0, argument 5 is the script
 * label, and the result is written back into the context under the action ID.
 */
namespace JALLELIX
{
    using AdventureScriptInfo = ScenarioContextAdventure.AdventureScriptInfo;
    using BodyPart = ScenarioScriptsAdventure.BodyPart;
    using ModeType = ScenarioScriptsAdventure.ModeType;

    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class CommandLineAction : CommandLineBase
    {
        private ScenarioContextAdventure context;

        public CommandLineAction(ScenarioContextAdventure _context) : base()
        {
            this.context = _context;
        }

        public override void AddMessage(string _mes)
        {
            if(_mes.Length <= 0) return;

            string[] attr = _mes.Split('@');

            if(attr.Length > 1){
                string[] options = attr[1].ParseArgs();
                string[] goodFeels = attr[0].Split('～');
                if (goodFeels.Length > 1 && options.Length > 5)
                {
                    int goodFeelMin = int.MinValue;
                    int goodFeelMax = int.MaxValue;
                    int actionId = 0;
                    int touchMode = 0;
                    int touchPoint = 0;
                    int bgmType = 0;
                    // An empty or non-numeric bound leaves the range open on that side, e.g. '～50'
                    // gives a minimum of int.MinValue and a maximum of 50.
                    if(!int.TryParse(goodFeels[0],out goodFeelMin))
                    {
                        goodFeelMin = int.MinValue;
                    }
                    if(!int.TryParse(goodFeels[1],out goodFeelMax))
                    {
                        goodFeelMax = int.MaxValue;
                    }

                    if(!int.TryParse(options[1], out actionId))
                    {
                        actionId = 0;
                    }
                    if(!int.TryParse(options[2], out touchMode))
                    {
                        touchMode = 0;
                    }
                    if(!int.TryParse(options[3], out touchPoint))
                    {
                        touchPoint = 0;
                    }
                    if(!int.TryParse(options[4], out bgmType))
                    {
                        bgmType = 0;
                    }

                    // Action IDs of zero or below, including unparsable ones, are skipped, so
                    // nothing is stored.
                    if(actionId > 0)
                    {
                        AdventureScriptInfo action = context.GetAdventureAction(actionId);
                        action.Enable = true;
                        action.GoodFeelMin = goodFeelMin;
                        action.GoodFeelMax = goodFeelMax;
                        action.TouchMode = (ModeType)touchMode;
                        action.TouchPoint = (BodyPart)touchPoint;
                        action.ScriptLabel = options[5];
                        context.SetAdventureAction(actionId, action);
                    }
                }
            }
        }
    }
}

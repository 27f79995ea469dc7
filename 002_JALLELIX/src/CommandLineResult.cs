/*
 * Parses a result line 'min～max@contentId' and adds it to the context's result table; lines
 * without '@' are ignored.
 */
namespace JALLELIX
{
    using AdventureResultInfo = ScenarioContextAdventure.AdventureResultInfo;

    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class CommandLineResult : CommandLineBase
    {
        private ScenarioContextAdventure context;

        public CommandLineResult(ScenarioContextAdventure _context) : base()
        {
            this.context = _context;
        }

        public override void AddMessage(string _mes)
        {
            if(_mes.Length <= 0) return;

            string[] attr = _mes.Split('@');

            if(attr.Length <= 1) return;
            string[] goodFeels = attr[0].Split('～');
            // int.Parse throws on a non-numeric value; without '～' the maximum stays 0, e.g.
            // '30@7' gives the range 30 to 0 with content 7.
            int goodFeelMin = int.Parse(goodFeels[0]);
            int goodFeelMax = 0;
            if(goodFeels.Length >= 2)
            {
                goodFeelMax = int.Parse(goodFeels[1]);
            }
            
            int contentId = int.Parse(attr[1]);
            
            AdventureResultInfo info = new AdventureResultInfo(goodFeelMin, goodFeelMax, contentId);
            context.SetResultTable(info);
        }
    }
}

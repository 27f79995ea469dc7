/*
 * Parses a score line into a key and an integer and stores it in the context's score table; lines
 * with fewer than two arguments are skipped, and a non-numeric score makes int.Parse throw.
 */
namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class CommandLineScore : CommandLineBase
    {
        private ScenarioContextAdventure context;

        public CommandLineScore(ScenarioContextAdventure _context) : base()
        {
            this.context = _context;
        }

        public override void AddMessage(string _mes)
        {
            if(_mes.Length <= 0) return;

            string[] args = _mes.ParseArgs();

            if(args.Length > 1)
            {
                context.SetScoreTable(args[0], int.Parse(args[1]));
            }
        }
    }
}

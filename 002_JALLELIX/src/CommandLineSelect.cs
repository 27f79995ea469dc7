/*
 * Collects choice lines, in script order, into a list of SelectData exposed through
 * SelectDataList.
 */
using System.Collections.Generic;

namespace JALLELIX
{
    using SelectData = ScenarioContext.SelectData;

    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class CommandLineSelect : CommandLineBase
    {
        private List<SelectData> selectDataList;

        public CommandLineSelect() : base()
        {
            this.selectDataList = new List<SelectData>();
        }

        public List<SelectData> SelectDataList { get { return this.selectDataList; } }

        public override void AddMessage(string _mes)
        {
            if(_mes.Length <= 0) return;

            string[] args = _mes.ParseArgs();

            // Lines with fewer than three arguments are skipped; the third must be an integer or
            // int.Parse throws.
            if(args.Length < 3) return;

            selectDataList.Add(new SelectData(args[0], args[1], int.Parse(args[2])));
        }
    }
}

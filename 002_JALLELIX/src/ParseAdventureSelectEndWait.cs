/*
 * Ends a choice block with a timed wait: Initialize reads the time limit, time-out label and
 * time-out points, and Execute queues the timer gauge's entry, a TimerWait for that time and an
 * AdventureSelectJump that resolves the choice. The choice list is handed to the context, where
 * AdventureSelectJump reads it.
 */
namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// Selectから選択しなかったときの処理
    /// ScenarioContextAdventure使用
    /// </summary>
    public class ParseAdventureSelectEndWait : ParseAdventureSelectEndBase
    {
        /// <summary>
        /// デフォルト制限時間
        /// </summary>
        public const int DefaultTimerTime = 5;

        private float time;
        private int points;
        private string timeOutLabel = string.Empty;

        public ParseAdventureSelectEndWait() : base()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_args"></param>
        /// <param name="_context"></param>
        public override void Initialize(string[] _args, ScenarioContext _context)
        {
            base.Initialize(_args, _context);

            // Parsed with the invariant culture so '2.5' means two and a half seconds under any
            // locale; a value of zero or less makes TimerWait wait for a touch with no limit.
            this.time = float.Parse(base.Args[1], System.Globalization.CultureInfo.InvariantCulture);
            this.timeOutLabel = Args[2];
            this.points = int.Parse(base.Args[3]);
        }

        public override void Execute()
        {
            base.Execute();

            ScenarioContextAdventure context = this.Context as ScenarioContextAdventure;
            TimerGauge gauge = context.AdventureHandler.UIController.TimerGauge;
            gauge.MaxValue = time;
            gauge.Value = time;
            this.Context.AddTask(new CallCoroutine(context, gauge, "Enter"));

            Context.AddTask(new TimerWait(this.Context as ScenarioContextAdventure, this.time));
            Context.AddTask(new AdventureSelectJump(this.Context, this.timeOutLabel, this.points));
            Context.SelectDataList = this.selectDataList;
        }
    }
}

/*
 * Closes a choice menu by queuing every choice panel to be hidden, playing the menu-enter sound,
 * queuing a jump to the label index held in Result and emptying the choice list.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class AdventureSelectEnd : TaskBase
    {
        public AdventureSelectEnd(ScenarioContext _context) : base(_context){}

        /// <summary>
        /// 実行
        /// </summary>
        /// <returns></returns>
        public override IEnumerator Run()
        {
            for(int i = 0; i < this.context.SelectDataList.Count; i++)
            {
                // Choice panels sit 100 keys apart in the object table, e.g. slot 2 is Select1 +
                // 200.
                this.context.AddTask(new SetActive(this.context, this.context.ObjectTable.GetValue(AdventureObjectName.Select1 + i * 100), false));
            }

            AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_ENTER);
            /// Resultに飛ぶ
            this.context.AddTask(new GotoLableFromIndex(this.context, Result));
            this.context.SelectDataList.Clear();
            
            yield return -1;
        }
    }
}

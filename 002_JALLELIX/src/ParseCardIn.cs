/*
 * Shows a card through the NGUI character-in command and records it in the save data, so that
 * EpisodeLoad can restore it.
 */
using UnityEngine;

namespace JALLELIX
{
    public class ParseCardIn : ParseNGUICharaIn
    {
        //==============================================================
        // public 変数
        //==============================================================
    
        //==============================================================
        // public メソッド
        //==============================================================
        
        /// <summary>コンストラクタ</summary>
        public ParseCardIn()
        {}
        
        /// <summary>初期化</summary>
        public override void Initialize(string[] args, ScenarioContext context)
        {
            // 見た目用にカードに置き換え
            args[1] = string.Format("card_{0}@card_{0}", args[1]);

            // args[1] was rewritten above to a card asset name, so "12" becomes "card_12@card_12".
            // The caller's array is changed as well.
            base.Initialize(args, context);
        }
        
        /// <summary>実行</summary>
        public override void Execute()
        {
            base.Execute();

            var adventureContext = Context as ScenarioContextAdventure;
            
            // instanceID, imageID and positionID come from the base command. The slot is
            // overwritten, so when a slot gets a card more than once, only the latest card is
            // kept.
            adventureContext.SaveData.Card[instanceID].ID = imageID;
            adventureContext.SaveData.Card[instanceID].Position = positionID;
        }
        
        //==============================================================
        // protected メソッド
        //==============================================================
    }
}

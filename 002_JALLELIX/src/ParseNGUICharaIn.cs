/*
 * Shows a character image: Initialize reads the image name, screen position and instance slot and
 * starts loading the sprite, and Execute queues setting that sprite on the slot's object, placing
 * it at the base position and fading it in over the configured time.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class ParseNGUICharaIn : ParseBase
    {
        /// <summary>
        /// 表示位置
        /// <summary>
        protected int positionID;
        
        /// <summary>
        /// 表示位置（インスタンス用）
        /// <summary>
        protected int instanceID;

        /// <summary>
        /// 表示キャラ
        /// <summary>
        protected string imageID;
        
        public ParseNGUICharaIn() : base()
        {
        }

        /// <summary>
        /// 初期化
        /// <summary>
        /// <param name="_args">Arguments.</param>
        /// <param name="_context">Context.</param>
        public override void Initialize(string[] _args, ScenarioContext _context)
        {
            base.Initialize(_args, _context);
            if(Args.Length > 1)
            {
                this.imageID = base.Args[1];
            }

            // 'left' gives position 1, 'right' gives 2, and anything else or a missing argument
            // keeps 0.
            this.positionID = 0;
            if(Args.Length > 2)
            {
                if(base.Args[2] == "left")
                {
                    this.positionID = 1;
                }
                else if(base.Args[2] == "right")
                {
                    this.positionID = 2;
                }
            }
            
            if(Args.Length > 3)
            {
                this.instanceID = 0;
                if(base.Args.Length > 3 && base.Args[3].Length > 0)
                {
                    // Script slot numbers start at 1 and are stored from 0, e.g. '2' becomes
                    // instance 1; with no argument 3 the field keeps its current value, 0 on a new
                    // parser.
                    this.instanceID = System.Convert.ToInt32(Args[3]) - 1;
                }
            }
            SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(this.imageID, ResourceGroup.Episode);
        }

        /// <summary>
        /// 実行
        /// <summary>
        public override void Execute()
        {
            // The instance number is turned into an object table key by the settings rather than
            // used as a key itself.
            GameObject nguiImage = Context.ObjectTable.GetValue((Context as ScenarioContextAdventure).Setting.GetNguiObjectIndex(this.instanceID));
            
            Context.AddTask(new SetSpriteAsset(base.Context, nguiImage, this.imageID, this.imageID));
            Context.AddTask(new InitPos(base.Context, nguiImage, (Context as ScenarioContextAdventure).Setting.GetCharaBasePosition(this.positionID), true));
            Context.AddTask(new AlphaTo<float>(base.Context, nguiImage, 1f, (Context as ScenarioContextAdventure).Setting.CharaFadeTime, iTween.EaseType.linear, true));
        }
    }
}

/*
 * Changes the background: Initialize starts loading the named sprite early, and Execute queues
 * setting it on the background object and resetting that object's position, then records the name
 * in the save data.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// トリビュートクエスト用スクリプトコマンド解析クラス
    /// </summary>
    public class ParseBgChange : ParseBase
    {
        public ParseBgChange() : base()
        {
        }

        public override void Initialize(string[] _args, ScenarioContext _context)
        {
            base.Initialize(_args, _context);

            // No preload is started for an empty name or for 'default'.
            if(base.Args.Length > 1 && base.Args[1].Length > 0 && base.Args[1] != "default")
            {
                SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Sprite>(base.Args[1], ResourceGroup.Episode);
            }
        }

        public override void Execute()
        {
            GameObject bg = Context.ObjectTable.GetValue(2);
            Context.AddTask(new SetSpriteAsset(base.Context, bg, base.Args[1], base.Args[1]));
            Context.AddTask(new InitPos(base.Context, bg, Vector3.zero, true));
            (this.Context as ScenarioContextAdventure).SaveData.Bg = base.Args[1];
        }
    }
}

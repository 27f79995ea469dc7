/*
 * Restores a saved adventure scene when a script starts. It loads the save data, checks that the
 * data belongs to the running script, then queues tasks that rebuild cards, Live2D characters,
 * music, the background and the location post at once. The last queued task jumps to the saved
 * label. Nothing is drawn here directly; every step is queued on the context in the order written.
 */
using UnityEngine;

namespace JALLELIX
{
	public class EpisodeLoad : AdventureParseBase 
	{
		//==============================================================
		// public 変数
		//==============================================================
	
		//==============================================================
		// public メソッド
		//==============================================================
		
		/// <summary>コンストラクタ</summary>
		public EpisodeLoad()
		{}
		
		/// <summary>実行</summary>
		public override void Execute()
		{
			base.Execute();
			
            // Load must run before SaveData is read, because the checks below use the freshly
            // loaded values.
            AdventureContext.Load();
            var saveData = AdventureContext.SaveData;

            // 保存したスクリプト名と起動するスクリプト名が違うとき
            if( AdventureHandler.ScriptFileName != saveData.ScriptFileName )
            {
                // エピソードの場合はデータを捨てる
                if( AdventureHandler.IsEpisode )
                {
                    // A save from another script is erased only when the running script is an
                    // episode; in both cases nothing is restored.
                    AdventureContext.ClearSaveData();
                }

                return;
            }

            // An empty label means there is no resume point, so the scene is left for the script
            // to build.
            if (string.IsNullOrEmpty(saveData.Label))
            {
                return;
            }
            
            // カード
            for (int i = 0; i < saveData.Card.Length; ++i)
            {
                var data = saveData.Card[i];
                if (!string.IsNullOrEmpty(data.ID))
                {
                    // Card slot i maps to an NGUI object through the setting, and data.Position
                    // picks the base position; for example, slot 0 at position 2 uses
                    // GetNguiObjectIndex(0) and GetCharaBasePosition(2).
                    var go = Context.ObjectTable.GetValue(AdventureContext.Setting.GetNguiObjectIndex(i));
                    Context.AddTask(new SetSpriteAsset(Context, go, data.ID, data.ID));
                    Context.AddTask(new InitPos(Context, go, AdventureContext.Setting.GetCharaBasePosition(data.Position), true));
                    Context.AddTask(new AlphaTo<float>(Context, go, 1f, 0, iTween.EaseType.linear, true));
                }
            }
            
			// LIVE2D
			for(int i = 0; i < saveData.Live2D.Length; ++i)
			{
				var data = saveData.Live2D[i];
				if(!string.IsNullOrEmpty(data.ID))
                {
					// The saved ID is an alphabet name that is converted to a costume ID. The
					// model is preloaded once, and the tasks below all receive that same model.
					var costumeID = SingletonMonoBehaviour<GameManager>.Instance.Player.GetAdventureCostumeIDFromAlphabetName(data.ID);
					var model = SingletonMonoBehaviour<Live2DModelController>.Instance.PreLoad(costumeID);
					var go = Context.ObjectTable.GetValue((Context as ScenarioContextAdventure).Setting.GetLive2DObjectIndex(i));
					Context.AddTask(new SetLive2DAsset(Context, model, go, costumeID));
					Context.AddTask(new SetExpressionLive2D(Context, model, data.Face));
					Context.AddTask(new SetActive(Context, model, true));
					Context.AddTask(new InitPos(Context, go, (Context as ScenarioContextAdventure).Setting.GetCharaBasePosition(data.Position), true));
					Context.AddTask(new AlphaTo<float>(Context, go, 1f, 0, iTween.EaseType.linear, true));
					// Sets the handler as the model's notification target, the last queued step
					// for each restored Live2D character.
					Context.AddTask(new SendMessage(Context, model, "SetNotifiTarget", Context.Handler));
				}
			}

			Context.AddTask(new PlayAudio(Context, saveData.Bgm, PlayAudio.PlayType.BGM));
			
			// 背景
			var bg = Context.ObjectTable.GetValue(AdventureObjectName.BG_Image);
			Context.AddTask(new SetSpriteAsset(Context, bg, saveData.Bg, saveData.Bg));
			Context.AddTask(new InitPos(Context, bg, Vector3.zero, true));

			// ポスト

            var postGo = AdventureContext.ObjectTable.GetValue(AdventureObjectName.Location);
			var postTextGo = AdventureContext.ObjectTable.GetValue(AdventureObjectName.Location_Text);

            Context.AddTask(new InitPos(Context, postGo, AdventureContext.Setting.PostPos, true));
			Context.AddTask(new SetText(Context, postTextGo, saveData.LocationText, string.Empty));
			// A time of 0 puts the post in place at once, whereas ParseStartEpisode animates it
			// over PostInTime.
			Context.AddTask(new MoveTo<Vector3>(Context, postGo, Vector3.zero, 0f, iTween.EaseType.easeOutExpo, true));
			
			Context.AddTask(new CallCoroutine(Context, AdventureHandler.UIController, "ShowButton"));

			// Enterポイント
            var enterPointGo = Context.ObjectTable.GetValue(AdventureObjectName.Fade_Image);
			Context.AddTask(new InitPos(Context, enterPointGo, Vector3.zero, true));
			Context.AddTask(new AlphaTo<float>(Context, enterPointGo, 0.0f, 1.0f / 6.0f, iTween.EaseType.linear, true));
			
			// Queued last so the scene is rebuilt before the script resumes at the saved label.
			Context.AddTask(new GotoLable(Context, saveData.Label));
		}
	}
}

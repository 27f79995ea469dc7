/*
 * Starts an episode. If a story number or title exists, it shows the insert title and location
 * post and saves that text for later restoring; in every case it queues the UI buttons to appear.
 */
using System;

using UnityEngine;

namespace JALLELIX
{
	public class ParseStartEpisode : AdventureParseBase
	{
		//==============================================================
		// public 変数
		//==============================================================

		//==============================================================
		// public メソッド
		//==============================================================
		
		/// <summary>コンストラクタ</summary>
		public ParseStartEpisode()
		{}

		/// <summary>実行</summary>
		public override void Execute()
		{
			base.Execute();

			var adventure = AdventureContext;
			var control = AdventureHandler;

            // Null values become empty, so the test below treats null and "" alike. The title
            // shows if either part is non-empty.
            var storyNo = adventure.StoryNo ?? string.Empty;
            var title = adventure.Title ?? string.Empty;
            
			if (storyNo != string.Empty || title != string.Empty)
			{
				var insertTitle = control.UIController.InsertTitle;
                adventure.AddTask(new SetActive(adventure, insertTitle.gameObject, true));
				adventure.AddTask(new CallCoroutine(adventure, insertTitle, "Enter", storyNo, title));

                // 場所テキストに反映させる。
                var str = storyNo + Environment.NewLine + title;
                var postGo = adventure.ObjectTable.GetValue(1200);
                var postTextGo = adventure.ObjectTable.GetValue(1202);

                adventure.AddTask(new InitPos(adventure, postGo, adventure.Setting.PostPos, true));
                // The post shows the story number and title on two lines; for example, storyNo "3"
                // and title "Dawn" give "3", a newline, then "Dawn".
                adventure.AddTask(new SetText(adventure, postTextGo, str, string.Empty));
                adventure.AddTask(new MoveTo<Vector3>(adventure, postGo, Vector3.zero, adventure.Setting.PostInTime, iTween.EaseType.easeOutExpo, true));
                // Kept in the save data so EpisodeLoad can put the same text back on the post.
                adventure.SaveData.LocationText = str;
            }

            adventure.AddTask(new CallCoroutine(adventure, control.UIController, "ShowButton"));
		}
	}
}

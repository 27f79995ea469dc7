// Stand-in for the game's server: the quest chapters and stages with the user's progress (ChapterApi).
using System.Linq;
using JALLELIX.Api.Response;
using JALLELIX.Data;

namespace GameServer
{
	public static class ChapterHandlers
	{
		public static void Register( Routes r )
		{
			r.Get( "/users/battle_chapter_groups", Groups );
		}

		/// <summary>
		/// Every group and chapter of the master and their open stages, with the QuestPlayState: a stage is 0 not
		/// open, 1 new, 2 played or 9 cleared; a chapter or group is 9 when all its stages are, 0
		/// when none is open, 2 when one was played, else 1.
		/// </summary>
		private static object Groups( Call c )
		{
			User u = c.User;
			QuestStageMaster[] stages = c.Master.Rows< QuestStageMaster >();
			var list = new UserBattleChapterGroupList();
			list.groups = c.Master.Rows< QuestChapterGroupMaster >().Select( g =>
			{
				var group = new UserBattleChapterGroup();
				group.chapter_group_id = g.battle_chapter_group_id;
				group.chapter_type = 0;
				group.chapters = c.Master.Rows< QuestChapterMaster >().Where( ch => ch.battle_chapter_group_id == g.battle_chapter_group_id ).Select( ch =>
				{
					var chapter = new UserBattleChapter();
					chapter.chapter_id = ch.battle_chapter_id;
					chapter.stages = stages.Where( s => s.chapter_id == ch.battle_chapter_id ).Select( s =>
					{
						var stage = new UserBattleStage();
						stage.stage_id = s.stage_id;
						int status;
						stage.status = u.Stages.TryGetValue( s.stage_id, out status ) ? status : ( BattleHandlers.IsOpen( u, s ) ? (int)JALLELIX.QuestPlayState.New : (int)JALLELIX.QuestPlayState.NotOpen );
						return stage;
					} ).ToArray();
					chapter.status = Summary( chapter.stages.Select( s => s.status ).ToArray() );
					// The game draws a plate for each stage it is sent, with no locked look: a stage not open is left out.
					chapter.stages = chapter.stages.Where( s => s.status != (int)JALLELIX.QuestPlayState.NotOpen ).ToArray();
					return chapter;
				} ).ToArray();
				group.status = Summary( group.chapters.Select( ch => ch.status ).ToArray() );
				return group;
			} ).ToArray();
			return list;
		}

		private static int Summary( int[] states )
		{
			if( states.Length > 0 && states.All( s => s == (int)JALLELIX.QuestPlayState.Clear ) )
			{
				return (int)JALLELIX.QuestPlayState.Clear;
			}
			if( states.All( s => s == (int)JALLELIX.QuestPlayState.NotOpen ) )
			{
				return (int)JALLELIX.QuestPlayState.NotOpen;
			}
			return states.Any( s => s == (int)JALLELIX.QuestPlayState.Played || s == (int)JALLELIX.QuestPlayState.Clear ) ? (int)JALLELIX.QuestPlayState.Played : (int)JALLELIX.QuestPlayState.New;
		}
	}
}

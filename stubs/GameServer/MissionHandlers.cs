// Stand-in for the game's server: missions and their prizes (MissionApi).
using System.Collections.Generic;
using System.Linq;
using JALLELIX;
using JALLELIX.Api.Response;
using JALLELIX.Data;
using Card = JALLELIX.Api.Response.Card;
using Mission = JALLELIX.Api.Response.Mission;

namespace GameServer
{
	public static class MissionHandlers
	{
		/// <summary>
		/// Mission.status, as MissionInfoPlate.STATUS names them: 1 running; 9 reached, prize not
		/// taken (the list opens its reward view for any status but 1). Missions whose prize is
		/// taken, or whose prerequisite's prize is not taken yet, are not listed.
		/// </summary>
		public const int Running = 1;
		public const int Done = 9;

		public static void Register( Routes r )
		{
			r.Get( "/users/missions", List );
			r.Post( "/users/missions/{mission_id}/complete", Complete );
		}

		private static int Count( User u, int what )
		{
			if( what == Catalog.CountLogin )
			{
				return u.TotalLogin;
			}
			int count;
			u.Counts.TryGetValue( what, out count );
			return count;
		}

		public static IEnumerable< Mission > Missions( Call c, User u )
		{
			foreach( MissionMaster row in c.Master.Rows< MissionMaster >() )
			{
				KeyValuePair< int, int[][] > mission;
				if( !Catalog.Missions.TryGetValue( row.mission_id, out mission ) || u.MissionsTaken.Contains( row.mission_id ) )
				{
					continue;
				}
				if( row.prerequisite_id != 0 && !u.MissionsTaken.Contains( row.prerequisite_id ) )
				{
					continue;
				}
				int count = Count( u, mission.Key );
				var view = new Mission();
				view.mission_id = row.mission_id;
				view.status = count >= row.clear_task_num ? Done : Running;
				var progress = new UserMissionProgress();
				progress.type = mission.Key;
				progress.max = row.clear_task_num;
				progress.num = System.Math.Min( count, row.clear_task_num );
				view.progress = new[] { progress };
				view.prizes = mission.Value.Select( p =>
				{
					var prize = new UserMissionPrize();
					prize.category = p[0];
					prize.value = p[1];
					prize.amount = p[2];
					return prize;
				} ).ToArray();
				view.active_time = -1;
				yield return view;
			}
		}

		private static object List( Call c )
		{
			var list = new UserMission();
			list.missions = Missions( c, c.User ).ToArray();
			list.feeling_prizes = new FeelingPrize[0];
			return list;
		}

		/// <summary>
		/// Gives the prizes of a reached mission; 801 when it is not reached (or not listed).
		/// </summary>
		private static object Complete( Call c )
		{
			User u = c.User;
			int id = c.Arg( 0 );
			Mission mission = Missions( c, u ).FirstOrDefault( m => m.mission_id == id );
			if( mission == null || mission.status != Done )
			{
				throw new ApiException( Err.MissionNonClear, "mission " + id + " is not reached" );
			}
			var result = new UserMissionPrizeList();
			result.old_status = Status( c, u );
			var cards = new List< Card >();
			var members = new List< UserMember >();
			var episodes = new List< UserEpisode >();
			foreach( UserMissionPrize prize in mission.prizes )
			{
				Owned.Give( c, u, prize.category, prize.value, prize.amount, cards );
				if( prize.category == (int)RewardCategory.GoodFeel )
				{
					members.AddRange( u.Members.Where( m => m.member_id == prize.value ) );
				}
				if( prize.category == (int)RewardCategory.EpisodeUnLock )
				{
					var episode = new UserEpisode();
					episode.episode_id = prize.value;
					episode.status = u.Episodes[prize.value];
					episodes.Add( episode );
				}
			}
			u.MissionsTaken.Add( id );
			result.prizes = mission.prizes;
			result.add_cards = cards.ToArray();
			result.feeling_up_members = members.ToArray();
			result.add_episodes = episodes.ToArray();
			result.feeling_prize_ids = new int[0];
			result.user_up_lv = 0;
			result.new_status = Status( c, u );
			result.user_point = Views.Point( u );
			return result;
		}

		private static UserLvUpStatus Status( Call c, User u )
		{
			var status = new UserLvUpStatus();
			status.lv = u.Lv;
			status.user_stamina = Stamina.View( c, u );
			return status;
		}
	}
}

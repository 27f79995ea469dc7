// Stand-in for the game's server: the tutorial steps and the tutorial battle (TutorialApi).
using JALLELIX.Api.Response;

namespace GameServer
{
	public static class TutorialHandlers
	{
		public static void Register( Routes r )
		{
			r.Get( "/tutorial", State );
			r.Post( "/tutorial/{id}", Update );
			r.Post( "/tutorial/battles/start", StartBattle );
			r.Post( "/tutorial/battles/clear", EndBattle );
		}

		private static object State( Call c )
		{
			var state = new UserTutorial();
			state.ids = c.User.Tutorials.ToArray();
			return state;
		}

		/// <summary>
		/// Marks a tutorial step (the id of the game's TutorialTable) as done.
		/// </summary>
		private static object Update( Call c )
		{
			int id = c.Arg( 0 );
			if( !c.User.Tutorials.Contains( id ) )
			{
				c.User.Tutorials.Add( id );
			}
			return State( c );
		}

		/// <summary>
		/// The tutorial stage with deck 1 and the tutorial guest, for no stamina; 1005 once the
		/// tutorial battle is over.
		/// </summary>
		private static object StartBattle( Call c )
		{
			if( c.User.TutorialBattleDone )
			{
				throw new ApiException( Err.FraudTutorialQuest, "the tutorial battle is over" );
			}
			BattleHelper helper = BattleHandlers.Guest( c, Catalog.TutorialGuest );
			return BattleHandlers.Begin( c, c.User, Catalog.TutorialStage, 1, helper, 0 );
		}

		private static object EndBattle( Call c )
		{
			c.User.TutorialBattleDone = true;
			c.User.Battle = null;
			return Views.UserData( c, c.User );
		}
	}
}

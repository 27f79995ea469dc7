/*
 * Scenario commands that bracket a score table. The start pushes a CommandLineScore during
 * Initialize and the end pops it, so they must come in pairs.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseScoreTableStart : ParseBase
	{
		public ParseScoreTableStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			Context.PushCommandLine(new CommandLineScore((ScenarioContextAdventure)_context));
		}
	}
	
	public class ParseScoreEndStart : ParseBase
	{
		public ParseScoreEndStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
			
			Context.PopCommandLine();
		}
	}
}

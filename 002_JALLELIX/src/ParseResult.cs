/*
 * Scenario commands that bracket a result table. The start pushes a CommandLineResult during
 * Initialize and the end pops it, so they must come in pairs.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseResultTableStart : ParseBase
	{
		public ParseResultTableStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			Context.PushCommandLine(new CommandLineResult((ScenarioContextAdventure)_context));
		}
	}
	
	public class ParseResultEndStart : ParseBase
	{
		public ParseResultEndStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
			
			Context.PopCommandLine();
		}
	}
}

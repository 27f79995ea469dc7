/*
 * Scenario command that, when executed, runs the base Execute and then reports the end of the
 * scripts to the context's handler, passing true.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseAdventureEnd : ParseBase
	{
		public ParseAdventureEnd()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
		}

		public override void Execute()
		{
			base.Execute();
			Context.Handler.OnEndScripts(Context, true);
		}
	}
}

/*
 * Scenario commands that open and close an action table. The start pushes a CommandLineAction onto
 * the context's command-line stack and the end pops it, both during Initialize, so the two must
 * appear as a matched pair.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseActionTableStart : ParseBase
	{
		public ParseActionTableStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
			Context.PushCommandLine(new CommandLineAction((ScenarioContextAdventure)_context));
		}
	}

    public class ParseActionTableEnd : ParseBase
    {
        public ParseActionTableEnd()
        {
        }

        public override void Initialize(string[] _args, ScenarioContext _context)
        {
            base.Initialize(_args, _context);

            Context.PopCommandLine();
        }
    }
}

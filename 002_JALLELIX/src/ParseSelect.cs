/*
 * Scenario commands for a choice menu. The start pushes a CommandLineSelect that gathers the
 * choices. The end base takes its choice list and pops it. On Execute it switches to the Selection
 * state and queues tasks that slide each choice button in. The concrete end command then waits
 * through a TimerWait and queues a select jump, storing the list on the context.
 */
using UnityEngine;
using System.Collections.Generic;

namespace JALLELIX
{
	public class ParseAdventureSelect : ParseBase
	{
		public ParseAdventureSelect()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
			// Lines between this and the end command are gathered by this command line into its
			// SelectDataList.
			Context.PushCommandLine(new CommandLineSelect());
		}
	}
	
	public class ParseAdventureSelectEndBase : ParseBase
	{
		protected List<ScenarioContext.SelectData> selectDataList;
		public ParseAdventureSelectEndBase()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			CommandLineSelect cmd = (Context.PeekCommandLine() as CommandLineSelect);
			// The list reference is kept before popping, since Execute runs later.
			selectDataList = cmd.SelectDataList;
			Context.PopCommandLine();
		}

		public override void Execute()
		{
            ((ScenarioContextAdventure)Context).StateType = ScenarioScriptsAdventure.StateType.Selection;

            EpisodeUIController uiController = ((ScenarioContextAdventure)Context).AdventureHandler.UIController;
            ((ScenarioContextAdventure)Context).AddTask(new CallCoroutine(((ScenarioContextAdventure)Context), uiController, "ChangeMode", new object[]{((ScenarioContextAdventure)Context).StateType}));

            // Each choice i uses a block of object ids at 2000 + 100*i, with the button root at +0
            // and its text at +2. For example, choice 1 uses 2100 and 2102.
            for(int index = 0; index < selectDataList.Count; ++index)
            {
                // Even choices start at x = 660 and odd ones at x = -660, so buttons come in from
                // alternating sides.
                Context.AddTask(new InitPos(Context, Context.ObjectTable.GetValue(2000 + index*100), new Vector3(660 * ((index%2 == 0) ? 1 : -1), 0, 0), true));
                Context.AddTask(new SetText(Context, Context.ObjectTable.GetValue(2002+index*100), selectDataList[index].Message, selectDataList[index].Label));
                // Choice i moves in over 0.4 + 0.05*i seconds, so choice 2 takes 0.5 s. Only the
                // last move waits, so all buttons slide at once.
                Context.AddTask(new MoveTo<Vector3>(Context, Context.ObjectTable.GetValue(2000+index*100), Vector3.zero, 0.4f+index*0.05f, iTween.EaseType.easeOutExpo, (index==selectDataList.Count-1)?true:false));
                Context.AddTask(new SetActive(Context, Context.ObjectTable.GetValue(2000+index*100), true));
            }
		}
	}	

	public class ParseAdventureSelectEnd : ParseAdventureSelectEndBase
	{
		public ParseAdventureSelectEnd()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);
		}

		public override void Execute()
		{
			base.Execute();

			// The TimerWait of -1 runs before the jump is queued.
			Context.AddTask(new TimerWait(((ScenarioContextAdventure)Context), -1.0f));           
			Context.AddTask(new AdventureSelectJump(Context, null, 0));
			// The list is set on the context when Execute runs, before the queued tasks run.
			Context.SelectDataList = selectDataList;
		}
	}
}

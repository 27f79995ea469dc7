/*
 * Scenario commands that close a message block. Initialize takes the text gathered by the command
 * line that ParseMessageStart pushed and pops it. The waiting version queues tasks that link touch
 * input to the message box and enable the gauges. It shows the text, waits for display and then
 * for input, and finally disables and unlinks everything again. The no-wait version only resets
 * the sprite, clears the touch link and shows the text.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseMessageEnd : ParseBase
	{
		private string text;

		public ParseMessageEnd()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			// Reads the message before popping; the pop removes the command line that collected
			// it.
			CommandLineBase cmd = Context.PeekCommandLine();
			text = cmd.Message;

			Context.PopCommandLine();
		}

		public override void Execute()
		{
            GameObject outOfTalkSprite = Context.ObjectTable.GetValue(1000);
            GameObject mesGUI = Context.ObjectTable.GetValue(1002);

            GameObject mesGUITouch = Context.ObjectTable.GetValue(2);
            GameObject burstGauge = Context.ObjectTable.GetValue(1300);
            GameObject tipWindow = Context.ObjectTable.GetValue(1301);

            // The HP gauge object is looked up once and used for both the enable and the disable
            // check below.
            GameObject PlayerHPGauge = Context.ObjectTable.GetValue(1401);

            Context.AddTask(new InitPos(Context, outOfTalkSprite, Vector3.zero, true));

            // Touch object 2 is linked to the message box only for the time of the wait; it is
            // unlinked again near the end.
            Context.AddTask(new SetTouchLinkObject(Context, mesGUITouch, mesGUI, false));

            Context.AddTask(new SetActive(Context, burstGauge, true));
            Context.AddTask(new SetButton(Context, tipWindow, true));

            Context.AddTask(new SendMessage(Context, tipWindow, "SetEnable", null));

            // activeInHierarchy is read when the tasks are queued, not when they run. Both checks
            // therefore see the same state, and SetEnable and SetDisable stay paired.
            if (PlayerHPGauge.activeInHierarchy)
            {
                Context.AddTask(new SendMessage(Context, PlayerHPGauge, "SetEnable", null));
            }

            Context.AddTask(new SetMessage(Context, mesGUI, text, false, true, -1));
            // The steps run in order: display the text, wait until it has finished showing, show
            // object 1004, then wait before the disable steps.
            Context.AddTask(new WaitMessageEnd(Context, mesGUI));
            Context.AddTask(new SetActive(Context, Context.ObjectTable.GetValue(1004), true));
            Context.AddTask(new Wait(Context));

            Context.AddTask(new SendMessage(Context, tipWindow, "SetDisable", null));

            if (PlayerHPGauge.activeInHierarchy)
            {
                Context.AddTask(new SendMessage(Context, PlayerHPGauge, "SetDisable", null));
            }

            Context.AddTask(new SetTouchLinkObject(Context, mesGUITouch, null, false));

            // Object 1004 is hidden only after the wait and cleanup, so it stays visible while
            // input is awaited.
            Context.AddTask(new SetActive(Context, Context.ObjectTable.GetValue(1004), false));
		}
	}

	public class ParseMessageEndNoWait : ParseBase
	{
		string text;

		public ParseMessageEndNoWait()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			// Like the waiting version, this needs the message command line on top of the stack.
			CommandLineBase cmd = Context.PeekCommandLine();
			text = cmd.Message;
			
			Context.PopCommandLine();
		}

		public override void Execute()
		{
			GameObject outOfTalkSprite = Context.ObjectTable.GetValue(1000);
			GameObject mesGUI = Context.ObjectTable.GetValue(1002);

			GameObject mesGUITouch = Context.ObjectTable.GetValue(2);
			
			Context.AddTask(new InitPos(Context, outOfTalkSprite, Vector3.zero, true));

			// The touch link is cleared instead of set, and no Wait task follows the message, so
			// the script continues right away.
			Context.AddTask(new SetTouchLinkObject(Context, mesGUITouch, null, false));

			Context.AddTask(new SetMessage(Context, mesGUI, text, false, true, -1));
		}
	}
}

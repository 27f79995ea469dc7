/*
 * Scenario command that opens a message block. Initialize pushes an empty CommandLineBase that
 * collects the message text later read by ParseMessageEnd. Execute switches the adventure state to
 * Talk. It slides the text box in from TextBoxOutPos when the out-of-talk sprite is hidden. It
 * then sets the optional first argument as the box text.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseMessageStart : ParseBase
	{
		public ParseMessageStart()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			// This push must be balanced by the pop in ParseMessageEnd or ParseMessageEndNoWait.
			Context.PushCommandLine(new CommandLineBase());
		}

		public override void Execute()
		{
			((ScenarioContextAdventure)Context).StateType = ScenarioScriptsAdventure.StateType.Talk;

			GameObject bgImage = Context.ObjectTable.GetValue(1100);
			GameObject mesGUI = Context.ObjectTable.GetValue(1102);

			GameObject outOfTalkSprite = Context.ObjectTable.GetValue(1000);

			if (!outOfTalkSprite.activeSelf)//アニメーション無しのメッセージでは遷移しない
			{
				// Object 1002 is cleared here as name text.
				GameObject nameText = Context.ObjectTable.GetValue(1002);
				Context.AddTask(new SetText(Context, mesGUI, string.Empty, string.Empty));
				Context.AddTask(new SetText(Context, nameText, string.Empty, string.Empty));
				Context.AddTask(new InitPos(Context, bgImage, ((ScenarioContextAdventure)Context).Setting.TextBoxOutPos, true));
				Context.AddTask(new InitPos(Context, outOfTalkSprite, ((ScenarioContextAdventure)Context).Setting.TextBoxOutPos, true));
				// Both objects move to zero over TextBoxMoveTime. Only the second move waits, so
				// the two slide together.
				Context.AddTask(new MoveTo<Vector3>(Context, bgImage, Vector3.zero, ((ScenarioContextAdventure)Context).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo, false));
				Context.AddTask(new MoveTo<Vector3>(Context, outOfTalkSprite, Vector3.zero, ((ScenarioContextAdventure)Context).Setting.TextBoxMoveTime, iTween.EaseType.easeOutExpo, true));
			}

			// The box is placed at zero in both branches; the branches differ only in whether
			// Args[1] or an empty string becomes the text.
			if (Args.Length > 1)
			{
				Context.AddTask(new InitPos(Context, bgImage, Vector3.zero, true));
				Context.AddTask(new SetText(Context, mesGUI, Args[1], string.Empty));
			}
			else
			{
				Context.AddTask(new InitPos(Context, bgImage, Vector3.zero, true));
				Context.AddTask(new SetText(Context, mesGUI, string.Empty, string.Empty));
			}
		}
	}
}

/*
 * Handles the touch command by turning one script line into a queue of context tasks. Args[1]
 * names the body part through PartDic, which throws on an unknown name, and Args[2] is the label
 * to jump to on success. The queued tasks enable model hits, switch the UI into touch mode and
 * wait for the gesture. They then disable hits, finish the prompt, restore the previous UI mode,
 * and jump.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public partial class TTS
	{
		public class ParseTouch : AdventureParseBase
		{
			private static readonly Dictionary<string, ScenarioScriptsAdventure.BodyPart> PartDic = new Dictionary<string, ScenarioScriptsAdventure.BodyPart>() {
				{ "頭", ScenarioScriptsAdventure.BodyPart.Head },
				{ "顔", ScenarioScriptsAdventure.BodyPart.Face },
				{ "胸", ScenarioScriptsAdventure.BodyPart.Body },
				{ "腕", ScenarioScriptsAdventure.BodyPart.Hand },
				{ "脚", ScenarioScriptsAdventure.BodyPart.Leg }
			};

			private static readonly Dictionary<string, ScenarioScriptsAdventure.TTSType> ActionDic = new Dictionary<string, ScenarioScriptsAdventure.TTSType>() {
				{ "長押し",ScenarioScriptsAdventure.TTSType.Hold } ,
				{ "なぞる",ScenarioScriptsAdventure.TTSType.Stroke }
			};

			public override void Execute()
			{
				base.Execute();
				var target = PartDic[Args[1]];
				var jump = Args[2];
				// The gesture is always Stroke here, whatever the script line contains.
				var action = ActionDic["なぞる"];

				ScenarioContextAdventure _context = AdventureContext;

				_context.StateType = ScenarioScriptsAdventure.StateType.TTS;
				_context.SelectMode = ScenarioScriptsAdventure.ModeType.Touch;
				_context.TTSType = action;

				// モデルのタッチイベントを有効にする
				GameObject renderChar = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel;
				_context.AddTask(new SendMessage(_context, renderChar, "SetHitEnable", true));

				EpisodeUIController uiController = AdventureHandler.UIController;

				_context.AddTask(new CallCoroutine(_context, uiController, "ChangeMode", new object[] { _context.StateType, _context.SelectMode, _context.TTSType }));
				_context.AddTask(new WaitTouch(_context, target, action));

				// モデルのタッチイベントを無効にする
				_context.AddTask(new SendMessage(_context, renderChar, "SetHitEnable", false));

				_context.AddTask(new CallCoroutine(_context, uiController.Prompt, "OnFinish", new object[] { _context }));
				// uiController.Mode is read now, while the command is parsed and before the first
				// ChangeMode task runs, so the mode restored afterwards is the one in effect at
				// parse time.
				_context.AddTask(new CallCoroutine(_context, uiController, "ChangeMode", new object[] { uiController.Mode }));

				_context.AddTask(new ResultJump(_context, jump, null));

			}
		}
	}
}

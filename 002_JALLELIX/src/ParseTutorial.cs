/*
 * Scenario command that runs a named tutorial. Initialize preloads matching textures. Execute
 * queues a TutorialTask. The task disables the escape button, waits until no dialog is open,
 * starts the tutorial, waits while the tutorial manager is busy, and re-enables the button.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class ParseTutorial : ParseBase
	{
		public ParseTutorial()
		{
		}

		public override void Initialize(string[] args, ScenarioContext context)
		{
			base.Initialize(args, context);           
            // Loads textures whose name matches the tutorial name followed by "@*" into the
            // Episode group ahead of execution.
            SingletonMonoBehaviour<ResourceManager>.Instance.LoadAsync<Texture>(args[1] + "@*", ResourceGroup.Episode);
		}

		public override void Execute()
		{         
			Context.AddTask(new TutorialTask(Context, Args[1]));
		}
	} // ParseTutorial

	public class TutorialTask : TaskBase
	{
		string tutorialName;

		public TutorialTask(ScenarioContext context, string name) : base(context)
		{
			tutorialName = name;
		}

		public override IEnumerator Run()
		{
			var handler = context.Handler as ScenarioScriptsAdventure;

			var button = handler.UIController.GetEscapeButtonObject().GetComponent<UISpriteButton>();
			button.Enable = false;

			// The tutorial starts only after any open dialog has gone away.
			while (SingletonMonoBehaviour<DialogManager>.Instance.GetCurrentDialog() != null)
			{
				yield return null;
			}

			SingletonMonoBehaviour<TutorialManager>.Instance.Execute(tutorialName);
			while (SingletonMonoBehaviour<TutorialManager>.Instance.IsBusy)
			{
				yield return null;
			}

			// The button is re-enabled only after the tutorial is no longer busy.
			button.Enable = true;

            yield return -1;
		}
	} // TutorialTask
}

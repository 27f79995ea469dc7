/*
 * Task that opens a dialog through DialogManager with the given type, buttons, header and body. It
 * polls each frame until the dialog reports it is finished, stores the result on the context and
 * closes the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class ShowDialogTask : TaskBase
	{
		private DialogManager.DIALOG_TYPE dialogType;
		private DialogManager.DIALOG_BUTTON_TYPE dialogButton;
		private string dialogHeader;
		private string dialogBody;

		public ShowDialogTask(ScenarioContext context,
			DialogManager.DIALOG_TYPE type,
			DialogManager.DIALOG_BUTTON_TYPE button,
			string header,
			string body)
			: base(context)
		{
			dialogType = type;
			dialogButton = button;
			dialogHeader = header;
			dialogBody = body;
		}

		public override IEnumerator Run()
		{
			DialogBase dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(
				                    dialogType,
				                    dialogButton,
				                    dialogHeader,
				                    dialogBody);

			while (!dialog.IsFinished)
			{
				yield return null;
			}

			// The result is stored before closing, so later tasks can read it from
			// context.DialogResult.
			context.DialogResult = dialog.Result;
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();

            yield return -1;
		}
	}
}

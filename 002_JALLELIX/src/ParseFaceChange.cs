/*
 * Scenario command that changes the current Live2D model's expression. It looks up the face name,
 * queues activating the model and setting the expression, and records the face in save slot 0.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseFaceChange : ParseBase
	{
		public ParseFaceChange()
		{
		}

		public override void Execute()
		{
			string face = string.Empty;
			// If there is no name argument, face stays empty. An unknown name makes TryGetValue
			// set face to null. SetExpressionLive2D skips both cases.
			if (Args.Length > 1 && !Live2DConst.FaceDic.TryGetValue(Args[1], out face))
			{
			}
			var target = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel;

			Context.AddTask(new SetActive(Context, target, true));
			Context.AddTask(new SetExpressionLive2D(Context, target, face));

			var adventureContext = (ScenarioContextAdventure)Context;
			adventureContext.SaveData.Live2D[0].Face = face;
		}
	}
}

/*
 * Scenario command that sets the current Live2D model's motion and expression, activates it, and
 * records both in save slot 0.
 */
using UnityEngine;

namespace JALLELIX
{
	public class ParseMotionChange : ParseBase
	{
		public ParseMotionChange()
		{
		}

		public override void Execute()
		{
			string motion = "idle";
			// Only a missing argument keeps "idle". An unknown name replaces it with null, because
			// TryGetValue assigns the out value on failure.
			if (Args.Length > 1 && !Live2DConst.MotionDic.TryGetValue(Args[1], out motion))
			{
			}

			string face = string.Empty;
			// An unknown or missing face leaves it null or empty, so no expression is set.
			if (Args.Length > 2 && !Live2DConst.FaceDic.TryGetValue(Args[2], out face))
			{
			}

			var target = SingletonMonoBehaviour<Live2DModelController>.Instance.CurrentModel;
			Context.AddTask(new SetMotionLive2D(Context, target, motion));
			Context.AddTask(new SetExpressionLive2D(Context, target, face));
			Context.AddTask(new SetActive(Context, target, true));

			var adventureContext = (ScenarioContextAdventure)Context;
			adventureContext.SaveData.Live2D[0].Face = face;
			adventureContext.SaveData.Live2D[0].Motion = motion;
		}

	}
}

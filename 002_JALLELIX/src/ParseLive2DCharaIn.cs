/*
 * Scenario command that brings a Live2D character on screen, together with the lookup tables that
 * map script names to expression suffixes and motion names. Initialize starts an async model load
 * for the costume. Execute parses the slot, position and face, then queues tasks that apply the
 * texture, set the expression, activate the model, place it and fade it in. It finally records ID,
 * face and position in the save data slot.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace JALLELIX
{
	internal static class Live2DConst
	{
		/// <summary>
		/// Values are suffixes that SetExpressionLive2D appends to the model's Live2DName.
		/// </summary>
		public static readonly Dictionary<string, string> FaceDic = new Dictionary<string, string>()
		{
			{"通常", "_exp_00"},
			{"笑う", "_exp_01"},
			{"照れる", "_exp_02"},
			{"怒る", "_exp_03"},
			{"拗ねる", "_exp_04"},
			{"悲しむ", "_exp_05"},
			{"真顔", "_exp_06"},
		};

		/// <summary>
		/// Values are the motion names handed to the model's ReserveMotion.
		/// </summary>
		public static readonly Dictionary<string, string> MotionDic = new Dictionary<string, string>()
		{
			{"通常", "idle"},
			{"後ろ手", "shy"},
			{"ガッツ", "glad"},
			{"小休止", "angry"},
			{"手を振る", "bye"},
			{"びっくり", "tap"},
		};
	}

	public class ParseLive2DCharaIn : ParseBase
	{
		public ParseLive2DCharaIn()
		{
		}

		public override void Initialize(string[] _args, ScenarioContext _context)
		{
			base.Initialize(_args, _context);

			// The load starts at Initialize so the asset is already loading before Execute runs.
			var costumeId = SingletonMonoBehaviour<GameManager>.Instance.Player.GetAdventureCostumeIDFromAlphabetName(Args[1]);
			SingletonMonoBehaviour<Live2DModelController>.Instance.LoadLive2DAsync(costumeId, ResourceGroup.Episode);
		}

		public override void Execute()
		{
			// Returns without queuing anything when the costume name argument is empty.
			if (Args.Length < 1 || 0 >= Args[1].Length)
			{	//必須引数
				return;
			}

			int type = 0;
			if (Args.Length > 5 && 0 < Args[5].Length)
			{
				// Argument 5 is 1-based and becomes a 0-based slot; for example "2" gives 1. The
				// slot picks both the scene object and the SaveData.Live2D entry.
				type = Convert.ToInt32(Args[5]) - 1;
			}

			int pos = 0;
			if (Args.Length > 4)
			{
				// "left" gives 1 and "right" gives 2. A missing or other value keeps 0. The number
				// goes to GetCharaBasePosition and into the save data.
				switch (Args[4])
				{
					case "left":	pos = 1; break;
					case "right":	pos = 2; break;
				}
			}

			string face = string.Empty;
			// An unknown face name sets face to null through TryGetValue, so no expression is
			// applied.
			if (Args.Length > 2 && 0 < Args[2].Length && !Live2DConst.FaceDic.TryGetValue(Args[2], out face))
			{
			}

			var costumeId = SingletonMonoBehaviour<GameManager>.Instance.Player.GetAdventureCostumeIDFromAlphabetName(Args[1]);

			var preloader = SingletonMonoBehaviour<Live2DModelController>.Instance.PreLoad(costumeId);
			var target = Context.ObjectTable.GetValue(((ScenarioContextAdventure)Context).Setting.GetLive2DObjectIndex(type));
			// Order matters: the texture is swapped and the expression set before the model is
			// activated, then the object is placed and faded to alpha 1 over CharaFadeTime.
			Context.AddTask(new SetLive2DAsset(Context, preloader, target, costumeId));	//テクスチャ差し替え
			Context.AddTask(new SetExpressionLive2D(Context, preloader, face));	//顔表情切り替え
			Context.AddTask(new SetActive(Context, preloader, true));
			Context.AddTask(new InitPos(Context, target, ((ScenarioContextAdventure)Context).Setting.GetCharaBasePosition(pos), true));		//Pos初期化
			Context.AddTask(new AlphaTo<float>(Context, target, 1, ((ScenarioContextAdventure)Context).Setting.CharaFadeTime, iTween.EaseType.linear, true));

			//通知先変更
			Context.AddTask(new SendMessage(Context, preloader, "SetNotifiTarget", Context.Handler));

			// Save data is written when Execute queues the tasks, not when they finish.
			var adventureContext = (ScenarioContextAdventure)Context;
			adventureContext.SaveData.Live2D[type].ID = Args[1];
			adventureContext.SaveData.Live2D[type].Face = face;
			adventureContext.SaveData.Live2D[type].Position = pos;
		}
	}
}

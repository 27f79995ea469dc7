/*
 * Drives the adventure scenario: it registers the command parsers, loads and parses the script,
 * waits for resources, and then steps the script each frame. The per-frame stepping continues
 * until OnEndScripts stops it. Touch input from the base class is turned into state on the shared
 * ScenarioScriptsAdventure context, such as TouchId for text advance and selections, and the
 * long-press, stroke and body-part flags while in TTS state. The TTS tasks poll those flags. Start
 * either loads the script directly or, when SetPreload(true) was called first, parks in the
 * Preload phase so that Preload() can parse the script on request. Ending picks the next scene by
 * whether an episode is selected and whether the script completed, then raises OnEndScript.
 */
using Serialize;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 台詞を表示させたりするクラス
	/// </summary>
	public class ScenarioScriptsAdventure : ScenarioScripts
	{
		public enum PhaseType
		{
			Preload,
			LoadingWait,
			Main
		}

		public enum BodyPart
		{
			None = 0,
			Head = 1,
			Face = 2,
			Body = 3,
			Hand = 4,
			Leg = 5
		}

		public enum ModeType
		{
			None,
			Talk,
			Look,
			Touch
		}

		public enum StateType
		{
			None,
			Talk,
			Selection,
			TTS
		}

		public enum TTSType
		{
			None,
			Hold,
			Stroke
		}

		/// <summary>
		/// Only Start and Update change this; Update idles in Preload, waits in LoadingWait, and
		/// runs commands in Main.
		/// </summary>
		private PhaseType phase = PhaseType.LoadingWait;

		[SerializeField]
		protected ScenarioContextAdventure context;

		[SerializeField]
		protected AdventureScriptsSetting setting;

		[SerializeField, Header("UIコントローラ")]
		private EpisodeUIController uiController;

		private bool isPreload;

		/// <summary>
		/// Each event starts with an empty delegate so it can be invoked without a null check.
		/// </summary>
		public event Action LongPressBegin = delegate { };

		public event Action<Vector2> LongPressUpdate = delegate { };

		public event Action LongPressEnd = delegate { };

		public event Action<bool> OnEndScript = delegate { };

		public bool IsExecCommandEnd { get; protected set; }

		public ScenarioContextAdventure Context { get { return context; } }

		public EpisodeUIController UIController { get { return uiController; } }

		public bool IsEpisode
		{
			get
			{ return SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedEpisodeID > 0; }
		}

		public string ScriptFileName { get; protected set; }

		public AdventureScriptsSetting Settings { get { return setting; } }

		/// <summary>
		/// Commands are registered in Awake so the table exists before Start parses the script.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			CreateCommand();
		}

		protected override void Start()
		{
			base.Start();

			context = new ScenarioContextAdventure(this.gameObject);
			IsExecCommandEnd = true;

			// エピソード結果初期化
			SingletonMonoBehaviour<GameManager>.Instance.Player.EpisodeResult = null;

			// isPreload is read only here, so SetPreload must be called before Start for it to
			// take effect.
			if (isPreload == false)
			{
				JALLELIX.Data.Player player = SingletonMonoBehaviour<GameManager>.Instance.Player;

				ScriptFileName = player.SelectedScriptFilePath;

				// ストーリーNo保持
				context.StoryNo = player.EpisodeStoryNo;
				context.Title = player.EpisodeTitle;

				// 台詞読み込み
				TextAsset scenario = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(ScriptFileName);
				SetScenario(scenario, false);
				this.ParseScripts(context);
				EpisodeLoad loadData = new EpisodeLoad();
				loadData.Initialize(new string[] { "Load" }, context);
				loadData.Execute();

				phase = PhaseType.LoadingWait;
			}
			else
			{
				phase = PhaseType.Preload;
			}
		}

		/// <summary>
		/// Parses the selected script into the context and returns how many resources
		/// ResourceManager still has pending, letting the caller track preload progress.
		/// </summary>
		public int Preload()
		{
			ScriptFileName = SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedScriptFilePath;

			TextAsset scenario = SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<TextAsset>(ScriptFileName);
			SetScenario(scenario, false);
			this.ParseScripts(context);

			return SingletonMonoBehaviour<ResourceManager>.Instance.WaitingCount;
		}

		protected override void Update()
		{
			base.Update();

			switch (phase)
			{
				case PhaseType.Preload:
					break;
				case PhaseType.LoadingWait:
					if (SingletonMonoBehaviour<ResourceManager>.Instance.IsLoading == false)
					{
						phase = PhaseType.Main;
					}
					break;
				case PhaseType.Main:
					// IsExecCommandEnd is set true in Start and false in OnEndScripts, so command
					// processing stops once the script ends.
					if (IsExecCommandEnd)
					{
						Process(context);
					}
					// isDrag is set by DragEvent and cleared here each frame, so isStroke is true
					// only on frames that saw a drag since the previous Update; WaitTouch counts
					// stroke time from that.
					context.isStroke = isDrag;
					isDrag = false;
					break;
			}
		}

		private void CreateCommand()
		{
			// The custom tags are added after the common setters; Dictionary.Add throws if any tag
			// was already registered.
			commandTable = new Dictionary<string, Type>();

			// 共通コマンド登録
			{
				SetParseBasic();
				SetParseCommand();
				SetParseRun();
				SetParseText();
				SetParseAudio();
                SetParseMovie();
                this.SetParseLive2D();
				SetParseSpriteOfNGUI();
				SetParseDialog();
			}

			// 固有コマンド登録
			commandTable.Add("@touch", typeof(JALLELIX.TTS.ParseTouch));
			commandTable.Add("@title", typeof(ParseStartEpisode));
			commandTable.Add("@perfect", typeof(ParsePerfect));
			commandTable.Add("@cardin", typeof(ParseCardIn));
            commandTable.Add("@feeling", typeof(FeelingBalloon));
        }

		public override void TapEvent(int _touch_id, GameObject _sender = null)
		{
			base.TapEvent(_touch_id, _sender);

			// While the UI is hidden, a tap only brings it back and is consumed before any button
			// id is handled.
			if (uiController.State != EpisodeUIController.UIState.Visible)
			{
				uiController.Show();
				return;
			}

			switch (_touch_id)
			{
				// リタイアボタン
				case 1401:
					StartCoroutine(Retire_Coroutine());
					break;

				// 終了ボタン
				case 1402:
					OnEndScripts(context, false);
					break;

				case 1301: // ヘルプ説明消し
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_ENTER);
					uiController.Hide();
					break;

				// セリフ送り
				case 1002:
					// Needs a sender carrying ITextProperty. The first tap on the text only sets
					// Skip to finish the current line; a tap while Skip is already set passes 1002
					// to the context as TouchId to advance.
					ITextProperty property = _sender.GetComponent<ITextProperty>();
					if (!property.Skip)
					{
						property.Skip = true;
						return;
					}
					else 
					{
						context.TouchId = _touch_id;
					}
					break;

				default:
					break;
			}
		}

		bool isDrag = false;


		public override void PressEvent(int _touch_id, GameObject _sender = null)
		{
			base.PressEvent(_touch_id, _sender);

			// TTS
			if (context.StateType == StateType.TTS)
			{
				context.isLongPress = true;

				context.SelectedPartObject = _sender;

				// The last dot-separated segment of the sender's name picks the part,
				// case-insensitively: a sender named "Model.hand_l" gives "HAND_L" and maps to
				// Hand. Unknown names give None, which WaitTouch treats as not touching.
				string[] payloads = _sender.name.Split('.');
				switch (payloads[payloads.Length - 1].ToUpper())
				{
					case "HEAD":
						context.SelectedPart = BodyPart.Head;
						break;
					case "FACE":
						context.SelectedPart = BodyPart.Face;
						break;
					case "BODY":
						context.SelectedPart = BodyPart.Body;
						break;
					case "HAND_R":
					case "HAND_L":
						context.SelectedPart = BodyPart.Hand;
						break;
					case "FOOT":
						context.SelectedPart = BodyPart.Leg;
						break;
					default:
						context.SelectedPart = BodyPart.None;
						break;
				}
			}
		}

		private void OnApplicationPause(bool isSuspend)
		{
			// On resume the touch flags are cleared so a press cut off by suspension does not keep
			// counting toward the TTS gauge.
			if (isSuspend == false)
			{
				context.isLongPress = false;
				context.isStroke = false;
				context.SelectedPart = BodyPart.None;
			}
		}

		public override void ReleaseEvent(int _touch_id, GameObject _sender = null)
		{
			base.ReleaseEvent(_touch_id, _sender);

			switch (_touch_id)
			{
				// その他
				default:
					// During a selection the release, not the press, delivers the chosen id; in
					// TTS state releasing ends the touch and resets part and flags.
					if (context.StateType == StateType.Selection)
					{
						context.TouchId = _touch_id;
					}
					else if (context.StateType == StateType.TTS)
					{
						context.isLongPress = false;
						context.isStroke = false;
						context.SelectedPart = BodyPart.None;
					}
					break;
			}

			context.TouchSender = _sender;
		}

		public override void HoldEvent(int _touch_id, GameObject _sender = null)
		{
			base.HoldEvent(_touch_id, _sender);
		}

		public override void DragEvent(int _touch_id, Vector2 _delta, GameObject _sender = null)
		{
			base.DragEvent(_touch_id, _delta, _sender);

			if (context.StateType == StateType.TTS)
			{
				// Only recorded in TTS state; Update copies it into context.isStroke once per
				// frame.
				isDrag = true;
			}
		}

		public override void DragOutEvent(int _touch_id, GameObject _sender = null)
		{
			base.DragOutEvent(_touch_id, _sender);

			if (context.StateType == StateType.TTS)
			{
				context.isLongPress = false;
				context.isStroke = false;
				context.SelectedPart = BodyPart.None;
			}
		}

		public override void OnEndScripts(object sender, bool isComplete)
		{
			base.OnEndScripts(sender, isComplete);

			UIController.GetEscapeButtonObject().GetComponent<UISpriteButton>().Enable = false;

			IsExecCommandEnd = false;

			// Episodes are detected by a selected episode id above zero: completion goes to the
			// result scene and an early end to the selection scene; otherwise the player's stored
			// next scene is used.
			if (IsEpisode)
			{
				if (isComplete)
				{
					Context.NextScene = "EpisodeResult";
				}
				else
				{
					Context.NextScene = "EpisodeSelect";
				}
			}
			else
			{
				Context.NextScene = SingletonMonoBehaviour<GameManager>.Instance.Player.EpisodeNextScene;
			}

			OnEndScript(isComplete);
		}

		public Vector2 GetTouchPosition()
		{
			if (Input.touchCount > 0)
			{
				UIWidget uiWidget = uiController.GetComponent<UIWidget>();
				// Converts the first touch from screen pixels, origin bottom-left, to UI units
				// centred on the screen. For a 1080×1920 screen and a widget height of 1280, scale
				// is 1280/1920 ≈ 0.667. A touch at (540, 1920) becomes (0, 960) after centring and
				// (0, 640) after scaling. With no touches it returns zero.
				float scale = uiWidget.localSize.y / Screen.height;

				Vector2 offset = Input.touches[0].position;
				Vector2 halfScreen = new Vector2(Screen.width, Screen.height) * 0.5f;
				offset -= halfScreen;
				offset *= scale;

				return offset;
			}

			return Vector2.zero;
		}

        private IEnumerator Retire_Coroutine()
        {
            DialogBase dialog;

            dialog = SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(global::JALLELIX.DialogManager.DIALOG_TYPE.COMMON, global::JALLELIX.DialogManager.DIALOG_BUTTON_TYPE.YES_NO, JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RETIRE_CAPTION), JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.EPISODE_RETIRE_CONTENT));

            // Polls once per frame until the dialog reports finished; only YES ends the script, as
            // not completed, and the dialog is closed either way.
            while (dialog.IsFinished == false)
            {
                yield return null;
            }

            if (dialog.Result == global::JALLELIX.DialogManager.DIALOG_RESULT.YES)
            {
                OnEndScripts(context, false);
            }

            SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
        }

		/// <summary>
		/// Sets whether Start should skip loading and enter the Preload phase.
		/// </summary>
		public void SetPreload(bool f)
		{
			isPreload = f;
		}
	}
}

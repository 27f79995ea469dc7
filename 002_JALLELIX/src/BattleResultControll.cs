/*
 * Drives the battle result screen. It fills in the stage title, then moves through the character
 * intro and the reward panel by polling each child controller's IsWait from Update. When the
 * reward panel is waiting, a next button appears. Tapping it stores the user's points, fills a
 * helper info dialog and passes it a callback. That callback either goes straight to End or first
 * shows a sealed-skill notice. End loads an episode script when the stage's clear event has a
 * story file, otherwise it loads chapter select. Both scene changes go through a fade that is
 * skipped if one is already running.
 */
using System;
using System.Text;
using UnityEngine;


namespace JALLELIX
{
	public class BattleResultControll : JallelixBehaviour
	{
		/// <summary>
		/// Update moves the step from CHARACTER_ACTION to REWARD_INFO; the tap handler moves it
		/// from TARGET_INFO to FRIEND_POINT_INFO.
		/// </summary>
		private enum STEP
		{
			INIT,
			CHARACTER_ACTION,
			REWARD_INFO,
			TARGET_INFO,
			FRIEND_POINT_INFO,
			SEAL_WEAPON_OVER,
		};

		[SerializeField][Header("シナリオタイトルラベル")]
		private UILabel titleLabel = null;
		[SerializeField][Header("キャラクター、セリフ")]
		private BattleResultCharacterControll characterControll = null;
		[SerializeField][Header("報酬")]
		private BattleRewardControll rewardControll = null;
		[SerializeField][Header("バトル目標")]
		private BattleTargetControll targetControll = null;
		[SerializeField][Header("次へボタン")]
		private GameObject nextButtonObj = null;
		[SerializeField][Header("助っ人情報ダイアログ")]
		private GameObject helperDialog = null;

		private STEP mStep = STEP.INIT;

		private int stageID;

		////////////////////////////////////////////////////////////////////////////////////////////
		// UnityEvent functions

		protected override void Awake()
		{
			base.Awake();

			// The tap handler is bound once here; the button stays hidden until the reward panel
			// reports IsWait.
			nextButtonObj.GetComponent<UISpriteButton>().SetTapEvent(OnTapedNextButton);
            
            nextButtonObj.SetActive(false);
		}

		// Use this for initialization
		protected override void Start () {
			base.Start ();

			mStep = STEP.INIT;

			//リーダーキャラ設定
			characterControll.StartDisp ();

			//シナリオタイトルラベル設定
			transform.FindChild ("Title/Label").GetComponent<UILabel> ().text = JallelixStringList.GetString (JallelixStringList.Category.Info, JallelixStringList.Info.ACTIVITY_RESULTS_TITLE);
			// stageID keys the quest stage table; this index lookup is direct, while End uses
			// TryGetValue and tolerates a missing entry.
			stageID = SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId;

			Data.QuestStageMaster questStageMaster = Singleton<JALLELIX.Data.Master>.Instance.QuestStageTable [stageID];

			titleLabel.text = questStageMaster.stage_name;

			mStep = STEP.CHARACTER_ACTION;
		}
		
		// Update is called once per frame
		protected override void Update () {
			base.Update ();

			switch (mStep) {
			case STEP.INIT:
				break;
			case STEP.CHARACTER_ACTION:
				// The reward panel starts only after the character's balloon has finished.
				if (characterControll.IsWait) {
					rewardControll.StartDisp ();
					mStep = STEP.REWARD_INFO;
				}
				break;
			case STEP.REWARD_INFO:
				if (rewardControll.IsWait) {
					// The step stays REWARD_INFO, so a tap on the now visible button is handled by
					// the REWARD_INFO branch of OnTapedNextButton.
					nextButtonObj.SetActive(true);
				}
				break;
			case STEP.TARGET_INFO:
				if (targetControll.IsWait) {
					nextButtonObj.SetActive(true);
				}
				break;
			case STEP.FRIEND_POINT_INFO:
				break;
			case STEP.SEAL_WEAPON_OVER:
				break;
			default:
				break;
			}
		}

		//////////////////////////////////////////
		// private functions 
		private void OnTapedNextButton(GameObject sender)
		{
			switch (mStep) {
			case STEP.INIT:
				break;
			case STEP.REWARD_INFO:
                {
                    // When no helper is selected, one is rebuilt from the helper in the game
                    // state's battle resume data, so the dialog gets a helper either way.
                    if (SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper == null)
                    {
						SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper = new Data.Helper(SingletonMonoBehaviour<GameManager>.Instance.GameState.battle_resume_data.helper);
                    }
                    var helper = SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper;
                    var battleData = SingletonMonoBehaviour<GameManager>.Instance.BattleData;
					// The user point total returned with the clear data is stored before the
					// dialog opens.
					SingletonMonoBehaviour<GameManager>.Instance.Player.SetUserPoint(battleData.BattleClearData.user_data.user_point);

					helperDialog.SetActive(true);
                    // A flag of 0 lets the dialog go straight to End; any other value routes it
                    // through the sealed-skill notice, which then calls End itself.
                    if (battleData.BattleClearData.end_sealed_buff_flag == 0)
                    {
                        helperDialog.GetComponent<HelperInfoDialog>().SetDialogData(helper, battleData, new Action(End));
                    }
                    else
                    {
	                    helperDialog.GetComponent<HelperInfoDialog>().SetDialogData(helper, battleData, new Action(SealWeaponEndDialog));
                    }
                } 
				break;
			case STEP.TARGET_INFO:
				{
					mStep = STEP.FRIEND_POINT_INFO;
				}
				break;
			}
		}

		private void End() {
			var player = SingletonMonoBehaviour<GameManager>.Instance.Player;
			// Removes the helper from the player's list before leaving the result screen.
			player.DeleteHelperFromList();
			
			Data.QuestStageMaster questStageMaster = null;
			Data.MainStoryMaster storyMaster = null;

			// If the stage or its clear_event is unknown, TryGetValue leaves the masters null and
			// the code below falls through to chapter select.
			Singleton<JALLELIX.Data.Master>.Instance.QuestStageTable.TryGetValue(SingletonMonoBehaviour<GameManager>.Instance.BattleData.StageId, out questStageMaster);

			if (questStageMaster != null)
			{
				Singleton<JALLELIX.Data.Master>.Instance.MainStoryTable.TryGetValue(questStageMaster.clear_event, out storyMaster);
			}	

			// Example: if the clear_event maps to a story with a non-empty file, that script is
			// set with ChapterSelect as the scene to return to, and Episode loads with loading
			// true.
			if (storyMaster != null && string.IsNullOrEmpty(storyMaster.file) == false)
			{
				player.SetScriptFileName(storyMaster.file, "ChapterSelect");
				setNextScene("Episode", true);
			}
			else
			{
				setNextScene("ChapterSelect");
			}
		}

		private void SealWeaponEndDialog()
		{
			// 封印スキル終了
			string title   = "封印スキル終了";
			{
				// 封印スキル終了
				title = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_END_CAPTION);
			}

			string message = "封印スキルの解放が\n終了した武装があります。";
			{
				// 封印スキルの解放が\n"
				// "終了した武装があります。"
				message = JallelixStringList.GetString(JallelixStringList.Category.Popup, JallelixStringList.Popup.SEALED_SKILL_END_CONTENT);
			}


			// Shows a single OK-button dialog; its result callback closes the dialog and continues
			// to End.
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.COMMON, DialogManager.DIALOG_BUTTON_TYPE.OK, title, message, new Action<DialogManager.DIALOG_RESULT>(SealWeaponEndDialogResult));
		}

		/// <summary>
		/// The result value is ignored, so closing the dialog always leads to End.
		/// </summary>
		private void SealWeaponEndDialogResult(DialogManager.DIALOG_RESULT _result = default(DialogManager.DIALOG_RESULT)) {
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			End();
		}

		private void setNextScene(string sceneName, bool loading = false)
		{
			// While a fade is in progress the call is dropped, so a second scene change during a
			// fade does nothing.
			if(SingletonMonoBehaviour<GameManager>.Instance.IsFade())
				return;			
			// The scene loads only after the fade-out completes.
			SingletonMonoBehaviour<GameManager>.Instance.FadeOut(()=>{SingletonMonoBehaviour<GameManager>.Instance.LoadLevel(sceneName,loading);});
		}
	}
}

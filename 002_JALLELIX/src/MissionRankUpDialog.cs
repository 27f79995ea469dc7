/*
 * Rank-up result dialog with two sections: the favorite rank with its reward, and the member rank
 * with an optional stamina increase. SetRewardParameter fills both sections. An EpisodeUnLock
 * reward shows only an unlock message; any other reward instantiates a RewardIcon under the grid
 * and names the item and amount; a null reward hides both messages. The OK button is bound only
 * inside SetRewardParameter, so that method must run before the dialog can be closed with it. OK
 * stores the OK result and closes, and CloseDialogComplete passes the result on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class MissionRankUpDialog : DialogBase
	{
		[SerializeField]
		private GameObject rewardIconPrefab;

		[SerializeField]
		private GameObject rewardIconGrid;

		[SerializeField]
		private GameObject iconObj;

		[SerializeField]
		private UILabel favoriteRewardTitleLabel;

		[SerializeField]
		private UILabel favoriteRankupLabel;

		[SerializeField]
		private GameObject episodeUnlockMessageObj;

		[SerializeField]
		private GameObject favoriteRewardMessageObj;

		[SerializeField]
		private UILabel playerRewardTitleLabel;

		[SerializeField]
		private UILabel playerRewardMessageLabel;

		[SerializeField]
		private UISpriteButton okButton;

		protected override void Awake()
		{
			base.Awake();

			// Starts at zero x and y scale so the dialog is invisible until it is opened.
			this.gameObject.transform.localScale = new Vector3(0, 0, 1);
			// buttonList is inherited; it is replaced with an empty list here.
			buttonList = new List<GameObject>();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
		}

		/// <summary>ダイアログを開く</summary>
		/// <param name="_receiver">閉じた時に呼んで欲しい関数</param>
		public override void OpenDialog(Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			base.OpenDialog(_receiver);
		}

		/// <summary>お気に入りキャラINFO設定</summary>
		/// <param name="reward">報酬</param>
		/// <param name="favoriteRank">お気に入りランク</param>
		/// <param name="memberRank">結成ランク</param>
		/// <param name="oldStamina">スタミナ増加前の値</param>
		/// <param name="newStamina">スタミナ増加後の値</param>
		public void SetRewardParameter(Data.RewardBase reward, int favoriteRank, int memberRank, int oldStamina = 0, int newStamina = 0)
		{
			favoriteRewardTitleLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_43);
			favoriteRankupLabel.text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_44, favoriteRank);
			if (reward != null)
			{
				switch ((RewardCategory)reward.category)
				{
				case RewardCategory.EpisodeUnLock: // エピソード解禁
					episodeUnlockMessageObj.SetActive(true);
					episodeUnlockMessageObj.GetComponent<UILabel>().text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_38);
					favoriteRewardMessageObj.SetActive(false);
					break;
				default:
					// Each call adds another icon to the grid and overwrites the serialized
					// iconObj reference.
					iconObj = Instantiate(rewardIconPrefab);
					iconObj.transform.parent = rewardIconGrid.transform;
					iconObj.transform.localPosition = Vector3.zero;
					iconObj.transform.localScale = Vector3.one;
					iconObj.GetComponent<RewardIcon>().Initialize(reward, true);
					// A depth two above the rank-up label draws the icon over that label.
					iconObj.GetComponent<RewardIcon>().SetParentDepth(favoriteRankupLabel.depth + 2);
					episodeUnlockMessageObj.SetActive(false);
					favoriteRewardMessageObj.SetActive(true);
					// The item name is read from the icon after Initialize, so the icon has to be
					// set up first.
					favoriteRewardMessageObj.GetComponent<UILabel>().text = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_42,
					                                                                                      iconObj.GetComponent<RewardIcon>().ItemName, reward.amount);
					break;
				}
			}
			else
			{
				episodeUnlockMessageObj.SetActive(false);
				favoriteRewardMessageObj.SetActive(false);
			}
			playerRewardTitleLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_45);

			var message = string.Empty;
			// The stamina message is used only when both values are positive, e.g. 30 and 32; the
			// default zeros select the rank-only message.
			if (oldStamina > 0 && newStamina > 0)
			{
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_47, memberRank, oldStamina, newStamina);
			}
			else
			{
				message = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_46, memberRank);
			}
			playerRewardMessageLabel.text = message;

			// The OK button gets its handler only here.
			okButton.SetTapEvent(OnCloseButton);
		}

		private void OnCloseButton(GameObject sender)
		{
			Result = DialogManager.DIALOG_RESULT.OK;
			CloseDialog();
		}

		/// <summary>ダイアログを閉じた直後のタイミング</summary>
		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			OnResultReceiver(Result);
		}
	}
}

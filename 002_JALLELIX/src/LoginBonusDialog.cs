/*
 * Shows the chain login prizes and the total login prize. SetUserLoginBonusList fills one icon per
 * chain prize, hides unused icons, and records which icon is in the Receive state. It then chooses
 * either the total prize just received or the next one to reach, and writes both labels. When the
 * open animation completes, the received chain icon and the total icon animate with a sound
 * effect. The chain label and the OK button appear only after the chain icon stops, and OK sets
 * Result to OK, closes, and passes the result to the receiver after closing.
 */
using JALLELIX.Api.Response;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	/// <summary>
	/// ログインボーナスダイアログ.
	/// </summary>
	public class LoginBonusDialog : DialogBase
	{
		[SerializeField]
		private UILabel chainLoginBonusLabel;

		[SerializeField]
		private UILabel totalLoginBonusLabel;

		[SerializeField]
		private List<LoginBonusIcon> chainLoginBonusIconList;

		[SerializeField]
		private LoginBonusIcon totalLoginBonusIcon;

		[SerializeField]
		private TriggerButton button;

		private UserLoginBonusGroup loginBonusData;

		/// <summary>
		/// Index of the chain icon in the Receive state; it is 0 when none is, and the last match
		/// when several are.
		/// </summary>
		private int chainLoginReceivedIndex;

		protected override void Awake() 
		{
			base.Awake();
			button.SetTapEvent(OnTapedOKButton);
			// The button stays hidden until the icon animation ends, so the dialog cannot be
			// dismissed before then.
			button.gameObject.SetActive(false);
		}

		protected override void Start()
		{
			base.Start();
			chainLoginBonusLabel.gameObject.SetActive(false);
		}

		private void SetChainLoginBonusLabel(string itemName, int num)
		{
			string str = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_127, itemName, num);
			chainLoginBonusLabel.text = str;
		}

		private void SetTotalLoginBonusLabel(string itemName, int num, int dayNum, bool isRecived)
		{
			var str = string.Empty;
			if (isRecived)
			{
				str = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_129,
				                                    dayNum, itemName, num);
			}
			else
			{
				str = JallelixStringList.GetStringFormat(JallelixStringList.Category.Popup, (int)JallelixStringList.PopupTable.A_128,
				                                    dayNum, itemName, num);
			}
			totalLoginBonusLabel.text = str;
		}

		public void SetUserLoginBonusList(UserLoginBonusGroup data)
		{
			loginBonusData = data;
			chainLoginReceivedIndex = 0;

			for (var i = 0; i < chainLoginBonusIconList.Count; i++)
			{
				// Icons beyond the end of the prize array are hidden; prizes beyond the icon list
				// get no icon.
				if (i < loginBonusData.chain_bonus.prizes.Length)
				{
					chainLoginBonusIconList[i].Initialize(loginBonusData.chain_bonus.prizes[i]);

					if (chainLoginBonusIconList[i].Status == LoginBonusStatus.Receive)
					{
						chainLoginReceivedIndex = i;
					}
				}
				else
				{
					chainLoginBonusIconList[i].gameObject.SetActive(false);
				}
			}

			var prize = loginBonusData.total_bonus.next_prize.prize;

			var statusReceived = false;
			var nextCount = loginBonusData.total_bonus.next_prize.next_count;
			// If the total prize was received now, it replaces next_prize and its num is shown as
			// the day count with the received text; otherwise next_count is shown with the other
			// text.
			if (loginBonusData.total_bonus.prize.receive_status == (int)LoginBonusStatus.Receive)
			{
				prize = loginBonusData.total_bonus.prize;
				statusReceived = true;
				nextCount = prize.num;
			}
			totalLoginBonusIcon.Initialize(prize);

			//-------------------------------------

			var itemName = chainLoginBonusIconList[chainLoginReceivedIndex].IconName;
			// When the icon supplies no name, the content of the reward category from the master
			// table is used instead.
			if (string.IsNullOrEmpty(itemName))
			{
				itemName = Singleton<Data.Master>.Instance.RewardCategoryTable[loginBonusData.chain_bonus.prizes[chainLoginReceivedIndex].category].content;
			}
			SetChainLoginBonusLabel(itemName, loginBonusData.chain_bonus.prizes[chainLoginReceivedIndex].amount);

			itemName = totalLoginBonusIcon.IconName;
			if (string.IsNullOrEmpty(itemName))
			{
				itemName = Singleton<Data.Master>.Instance.RewardCategoryTable[prize.category].content;
			}
			SetTotalLoginBonusLabel(itemName, prize.amount, nextCount, statusReceived);
		}

		protected override void CloseDialog()
		{
			base.CloseDialog();
		}

		protected override void OpenDialogComplete()
		{
			base.OpenDialogComplete();

			StartCoroutine(IconAnimation_Coroutine());
		}

		private IEnumerator IconAnimation_Coroutine()
		{
			chainLoginBonusIconList[chainLoginReceivedIndex].StartAnimation();
			totalLoginBonusIcon.StartAnimation();

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_HOME_LOGIN_BONUS);

			// Only the chain icon is awaited, so the total icon may still be animating when the
			// button appears.
			while (chainLoginBonusIconList[chainLoginReceivedIndex].IsPlay)
			{
				yield return null;
			}

			chainLoginBonusLabel.gameObject.SetActive(true);
			button.gameObject.SetActive(true);
		}

		protected override void CloseDialogComplete()
		{
			base.CloseDialogComplete();
			OnResultReceiver(Result);
		}

		public override void OpenDialog(System.Action<DialogManager.DIALOG_RESULT> _receiver)
		{
			base.OpenDialog(_receiver);
		}

		public override void Refresh()
		{
			base.Refresh();
		}

		private void OnTapedOKButton(GameObject sender)
		{
			Result = DialogManager.DIALOG_RESULT.OK;
			CloseDialog();
		}
	}
}

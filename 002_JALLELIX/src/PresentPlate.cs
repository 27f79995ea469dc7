/*
 * Renders one present row: the message as title, the reward name with its amount, and the
 * remaining time. The public Initialize hides the row for null data. Otherwise it instantiates the
 * reward icon once under IconFrameBG at 0.7 scale, reuses it on later calls, fills the labels
 * through the private overload and shows the row. Reward names come from the master tables chosen
 * by category. Remaining time arrives in minutes and is shown in its largest whole unit.
 */
using UnityEngine;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// プレゼントプレート.
	/// </summary>
	public class PresentPlate : JallelixBehaviour {
		#region variables public
		/* none */
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		//リソース
		UILabel titleLabel;
		UILabel rewardLabel;
		UILabel limitLbael;
		RewardIcon rewardIcon;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();

			// Starts null so the first Initialize creates the icon.
			rewardIcon = null;

			titleLabel = transform.FindChild("TitleLabel").GetComponent<UILabel>();
			rewardLabel = transform.FindChild("RewardLabel").GetComponent<UILabel>();
			limitLbael = transform.FindChild("LimitLabel").GetComponent<UILabel>();
		}
		#endregion

		#region public
		/// -------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize(JALLELIX.Api.Response.UserPresent data, GameObject rewardIconObject) 
		{
			if(data == null)
			{
				this.gameObject.SetActive(false);
				return;
			}

			//リワードアイコンのロード
			if(rewardIcon == null)
			{
				GameObject icon = Instantiate(rewardIconObject);
				rewardIcon = icon.GetComponent<RewardIcon>();
				Transform parent = transform.FindChild("IconFrameBG");
				rewardIcon.transform.SetParent(parent, false);
				rewardIcon.name = "RewardIcon";
				// Scaled to 0.7 so the shared reward icon fits the plate frame.
				rewardIcon.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
			}

			// The icon must exist before this call, because the private overload initializes it.
			Initialize(data);
			this.gameObject.SetActive(true);
		}

		/// -------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		private void Initialize(JALLELIX.Api.Response.UserPresent data) 
		{
			if(data == null)
			{
				this.gameObject.SetActive(false);
				return;
			}

			titleLabel.text = data.message;
			SetRewardLabelText (data.category, data.value, data.amount);
			SetLimitLabelText (data.infinity_flag, data.active_time);

			JALLELIX.Data.RewardBase reward = new JALLELIX.Data.RewardBase();
			reward.amount = data.amount;
			reward.category = data.category;
			reward.value = data.value;
			// The icon gets a fresh RewardBase holding the present's amount, category and value.
			rewardIcon.Initialize(reward, true);
		}
		
		/// -------------------------------------------------
		/// <summary>
		/// 報酬文字列.
		/// </summary>
		private void SetRewardLabelText(int category, int value, int num)
		{
			string content = string.Empty;

			// Card, item and costume are looked up by value; the other listed categories are
			// looked up by category. Any unlisted category leaves the name empty, so the label
			// reads "× n".
			switch((JALLELIX.RewardCategory)category)
			{
				case JALLELIX.RewardCategory.Card:
					content = Singleton<Data.Master>.Instance.CardTable[value].card_name;
					break;
				case JALLELIX.RewardCategory.Item:
					content = Singleton<Data.Master>.Instance.ItemTable[value].name;
					break;
				case JALLELIX.RewardCategory.Costume:
					content = Singleton<Data.Master>.Instance.CostumeTable[value].costume_name;
					break;
				case JALLELIX.RewardCategory.GameMoney:
				case JALLELIX.RewardCategory.FriendPoint:
				case JALLELIX.RewardCategory.GoodFeel:
				case JALLELIX.RewardCategory.EpisodeUnLock:
				case JALLELIX.RewardCategory.JallelixTicket:
					content = Singleton<Data.Master>.Instance.RewardCategoryTable[category].content;
					break;
			}

			// For example, name X with amount 3 gives "X× 3".
			rewardLabel.text = content + "× " + num.ToString();
		}

		/// -------------------------------------------------
		/// <summary>
		/// 受取期限文字列.
		/// </summary>
		private void SetLimitLabelText(bool isInfinity, int activeTime)
		{
			// Rows with no expiry, or with zero or fewer minutes left, hide the limit label.
			if(isInfinity || activeTime <= 0)
			{
				limitLbael.gameObject.SetActive(false);
				return;
			}

			limitLbael.gameObject.SetActive(true);
			string text = "受取期限まで、残り{0}";

			// activeTime is read as minutes; for example, 3000 gives 2 days 2 hours and shows 2日,
			// and 90 gives 1 hour 30 minutes and shows 1時間.
			System.TimeSpan time = new System.TimeSpan(0, activeTime, 0);
			string numberText = string.Empty;
			if(time.Days > 0)
			{
				numberText = time.Days.ToString() + "日";
			}
			else if(time.Hours > 0)
			{
				numberText = time.Hours.ToString() + "時間";
			}
			else
			{
				int m = time.Minutes;
				if(m <= 0)
				{
					m = 1;
				}
				numberText = m.ToString() + "分";
			}

			// Any time under 3 days uses the urgent template; for example, 3000 minutes does, and
			// 4320 minutes, exactly 3 days, does not.
			if(time.Days <= 2 && activeTime > 0)
			{
				text = "期限が迫っています！残り{0}";
			}

			limitLbael.text = string.Format(text, numberText);
		}
		#endregion
	}
}

/*
 * Describes a support player for battle, built either from a BattleHelper record or from a friend
 * profile. The friend path copies the name, user ID, level and friend status into a new
 * BattleHelper and keeps the profile-only values in its own properties. Both paths build CardData
 * from the card record they are given.
 */
using System;
using UnityEngine;
using JALLELIX.Api.Response;

namespace JALLELIX.Data
{
	[Serializable]
	public class Helper
	{
        private BattleHelper data;

        public Helper()
        {}

		public Helper(BattleHelper data)
		{
			this.data = data;
			CardData = new Card(data.leader_card);
		}

        public Helper(Friend data)
        {
            UserProfile profile = data.friend_profile;
            UserData user_data = profile.user_data;
            UserPlayCount play_count = profile.user_play_count;
            // This constructor fills only these four BattleHelper fields. CardID and
            // LastLoginMinutes read leader_card and last_login from this record, and neither is
            // copied here.
            this.data = new BattleHelper();
            this.data.nick_name = user_data.nickname;
            this.data.user_id = user_data.user_id;
            this.SupportID = user_data.support_id;
            this.data.lv = user_data.lv;
            this.FriendNum = user_data.friend_num;
            this.FriendMax = user_data.user_cost.max_friend_num;
            this.ClearStageCount = play_count.clear_stage_count;
            this.TotalLoginCount = play_count.total_login_count;
            this.LastLoginTime = profile.last_login_time;
            this.data.friend_status = data.friend_status;
            CardData = new Card(profile.user_card);
        }

		public int ID { get { return data.user_id; } }
		public string Name { get { return data.nick_name; } }
		public int LV { get { return data.lv; } }

		public int CardID { get { return data.leader_card.user_card_id; } }
		public Card CardData { get; private set; }

		/// <summary>
		/// Integer division by 60 drops any remainder.
		/// </summary>
		public int LastLoginMinutes { get { return data.last_login / 60; } }
		public string LastLoginText { get { return GetLastLoginText(this.LastLoginMinutes); } }
		public int FriendStatus { get { return data.friend_status; } }
        public string SupportID { get; private set; }
        public int FriendNum { get; private set; }
        public int FriendMax { get; private set; }
        public int ClearStageCount { get; private set; }
        public int TotalLoginCount { get; private set; }
        public int LastLoginTime { get; private set; }
        public bool IsFriend {
            get{
                if (FriendStatus == 0) {
                    return true;
                } else {
                    return false;
                }
            }
        }

		//---------------------------

		public BattleHelper Data
		{
			get
			{
				return data;
			}
		}

		//---------------------------

		/// <summary>
		/// ログイン時間をの文字列を作成
		/// </summary>
		/// <param name="lastLoginMinutes">Last login minutes.</param>
		/// <returns>Last login text.</returns>
		public string GetLastLoginText(int lastLoginMinutes)
		{
			// Picks the largest nonzero unit of the span. For example, 1500 minutes is 1 day and
			// gives "1日前", 90 minutes gives "1時間前", and 0 minutes gives "1分前". A negative input
			// falls through to the minutes branch and also yields "1分前".
			TimeSpan time = new TimeSpan(0, lastLoginMinutes, 0);

			string diff = String.Empty;
			if (time.Days > 0) {
				diff = time.Days.ToString () + "日前";
			} else if (time.Hours > 0) {
				diff = time.Hours.ToString () + "時間前";
			} else {
				int min = time.Minutes;
				if (min <= 0) { //0分前は1分前にする。
					min = 1;
				}
				diff = min.ToString () + "分前";
			}

			return diff;
		}
	}
}

/*
 * Drives the profile panel. Setters copy user and card values into NGUI labels and sprites, and
 * most of them skip an unassigned reference. Tap handlers pass button presses on to the
 * TapedRegistButton and TapedAppliButton callbacks, but only after SetEnable(true) has been
 * called. SetApplicationMode chooses which application button is visible and which mode a tap
 * reports, while SetType and SwitchActiveObject hide the parts that do not apply to the profile
 * being shown.
 */
using UnityEngine;
using System;

namespace JALLELIX
{
	public class ProfileController : JallelixBehaviour {
		private enum STATE
		{
			Disable,
			Enable,
		}

		//---------------------------------------------
		// 定数
		//---------------------------------------------
		public enum Type
		{
			User,
			Friend,
			Num,
		}

		//---------------------------------------------
		// Global 変数
		//---------------------------------------------
        [SerializeField] private UILabel m_UserNameLabel;
        [SerializeField] private UISpriteButton m_UserNameRegistButton;
        [SerializeField] private UILabel m_UserIdLabel;
        [SerializeField] private UILabel m_UserRankLabel; 
        [SerializeField] private UILabel m_FriendNumLabel;
        [SerializeField] private UILabel m_ClearNumLabel;
        [SerializeField] private UILabel m_LoginLabel;
		[SerializeField] private UILabel m_LastLoginLabel;

		[SerializeField] private UISprite m_CardRaritySprite;
		[SerializeField] private EvolutionObject m_CardEvolutionTop;
		[SerializeField] private UILabel m_CardNameLabel;
		[SerializeField] private UILabel m_CardLvLabel;

        [SerializeField] private UISpriteButton[] m_AppliButton;
        [SerializeField] private CardObject m_CardObject;

        [SerializeField] GameObject lastLoginRoot;

		/// <summary>
		/// Starts disabled, so taps that arrive before SetEnable(true) do nothing.
		/// </summary>
		private STATE m_state = STATE.Disable;

		/// <summary>
		/// Defaults to Appli until SetApplicationMode is called.
		/// </summary>
		private Profile.APPLI_MODE m_appli_mode = Profile.APPLI_MODE.Appli;

		//---------------------------------------------
		// Public メソッド
		//---------------------------------------------
		public Action<int> TapedRegistButton { get; set; }
        public Action<Profile.APPLI_MODE> TapedAppliButton { get; set; }

		//---------------------------------------------
		// Unity メソッド
		//---------------------------------------------
		// 起動時
		protected override void Awake() {
			base.Awake();
		}
		// 開始時
		protected override void Start() {
			base.Start();

            if (m_UserNameRegistButton != null)
            {
                m_UserNameRegistButton.SetTapEvent(OnTapedRegistButton);
            }

            // The handlers are wired only when exactly three buttons are assigned. Index 0 is
            // release, 1 is request and 2 is application, matching SetApplicationMode.
            if (m_AppliButton != null && m_AppliButton.Length == 3)
            {
                // アプリ
                m_AppliButton[2].SetTapEvent(OnTapedAppliButton);

                // リリース
                m_AppliButton[0].SetTapEvent(OnTapedAppliButton);

                // リクエスト
                m_AppliButton[1].SetTapEvent(OnTapedAppliButton);
            }
		}
		// 更新前
		protected override void Update() {
			base.Update();
		}

		//---------------------------------------------
		// 動作
		//---------------------------------------------
		private void OnTapedRegistButton(GameObject sender)
		{
            if (sender == null)
            {
                return;
            }

			if (m_state == STATE.Enable)
			{
				if (TapedRegistButton != null)
				{
					// The callback always receives 0; the sender only has to be non-null.
					TapedRegistButton(0);
				}
			}
		}
		private void OnTapedAppliButton(GameObject sender)
		{
            if (sender == null)
            {
                return;
            }

			if (m_state == STATE.Enable)
			{
				if (TapedAppliButton != null)
				{
					// All three buttons share this handler, so the reported mode comes from
					// m_appli_mode, not from the button that was pressed.
					TapedAppliButton(m_appli_mode);
				}
			}
		}
		//---------------------------------------------
		// Public メソッド
		//---------------------------------------------
		/// <summary>タイプ設定</summary>
		public void SetType(Type type)
		{
			// Type.Num has no case and changes nothing. The Friend case needs
			// m_UserNameRegistButton to be assigned, because it is not null-checked here.
			switch(type)
			{
			// 自分
			case Type.User:
				{
                    // A user's own profile hides the last-login row, while a friend's profile
                    // keeps that row and hides the name register button.
                    lastLoginRoot.SetActive(false);
				}
				break;
			// フレンド
			case Type.Friend:
				{
                    m_UserNameRegistButton.gameObject.SetActive(false);
				}
				break;
			}
		}
		/// <summary>値のクリア</summary>
		public void Clear()
		{}
		/// <summary>
		/// This state gates both tap handlers.
		/// </summary>
		public void SetEnable(bool flag)
		{
			if (flag)
			{
				m_state = STATE.Enable;
			}
			else
			{
				m_state = STATE.Disable;
			}
		}
		public void SetUserName(string user_name)
		{
            if (m_UserNameLabel != null)
            {
                m_UserNameLabel.text = user_name;
            }
		}
		public string GetUserName()
		{
            if (m_UserNameLabel!=null)
            {
                return m_UserNameLabel.text;
            }
            return string.Empty;
		}
		public void SetUserID(string id)
		{
            if (m_UserIdLabel != null)
            {
                m_UserIdLabel.text = id;
            }
		}
        public void SetUserRank(int rank)
        {
            if (m_UserRankLabel != null)
            {
                m_UserRankLabel.text = rank.ToString();
            }
        }
		public void SetFriendInfo(int num, int max)
		{
            if (m_FriendNumLabel != null)
            {
                // Shown as the count over the limit; for example, 12 and 50 give "12/50".
                m_FriendNumLabel.text = num.ToString() + "/" + max.ToString();
            }
		}
        public void SetClearChapter(int num)
        {
            if (m_ClearNumLabel!=null)
            {
                m_ClearNumLabel.text = num.ToString();
            }
        }
        public void SetTotalLogin(int num)
        {
            // Uses Unity's object truth test, which is false for a label that is unassigned or
            // destroyed.
            if (m_LoginLabel)
            {
                m_LoginLabel.text = num.ToString();
            }
        }
		public void SetLastLogin(int tm)
		{
			if (m_LastLoginLabel != null)
			{
				m_LastLoginLabel.text = CreateLastLoginText(tm);
			}
		}

		public void SetCardObject(Data.Card cardData)
		{
            // The card object must be assigned, because unlike the label setters this call has no
            // null check.
            m_CardObject.Initialize(cardData);
		}

        public void SetCardRarity(Rarity rarity)
        {
            if (m_CardRaritySprite != null)
            {
                int index = (int)rarity;
                // The enum value is used as an index into RarityFileNames, and the sprite name
                // becomes "rarity_" followed by that entry. A rarity outside the array leaves the
                // sprite unchanged.
                if (JallelixUtility.RarityFileNames != null && index > -1 && index < JallelixUtility.RarityFileNames.Length)
                {
                    string rarityName = JallelixUtility.RarityFileNames[(int)rarity];
                    m_CardRaritySprite.spriteName = "rarity_" + rarityName;
                }
            }
        }
		public void SetCardName(string name)
		{
			if (m_CardNameLabel != null)
			{
				m_CardNameLabel.text = name;
			}
		}
		public void SetCardEvolutionStep(int evolution)
		{
            if (m_CardEvolutionTop != null)
            {
                m_CardEvolutionTop.SetEvolutionStep(evolution);
            }
		}
		public void SetCardLV(int lv)
		{
			if (m_CardLvLabel != null)
			{
				m_CardLvLabel.text = lv.ToString();
			}
		}
		/// <summary>アクティブなオブジェクトの切り替え</summary>
		public void SwitchActiveObject(bool friend)
		{
			if (m_UserNameRegistButton != null)
			{
				// Hides the name register button for a friend's profile and shows it for the
				// user's own profile.
				m_UserNameRegistButton.gameObject.SetActive(!friend);
			}
		}
        public void SetApplicationMode(Profile.APPLI_MODE mode)
        {
            m_appli_mode = mode;

            // When the array is set, it must hold at least three buttons. Exactly one button is
            // shown for Release, Request or Appli, and any other mode leaves visibility as it was.
            if (m_AppliButton!=null)
            {
                switch(mode)
                {
                case Profile.APPLI_MODE.Release:
                    m_AppliButton[0].gameObject.SetActive(true);
                    m_AppliButton[1].gameObject.SetActive(false);
                    m_AppliButton[2].gameObject.SetActive(false);
                    break;
                case Profile.APPLI_MODE.Request:
                    m_AppliButton[0].gameObject.SetActive(false);
                    m_AppliButton[1].gameObject.SetActive(true);
                    m_AppliButton[2].gameObject.SetActive(false);
                    break;
                case Profile.APPLI_MODE.Appli:
                    m_AppliButton[0].gameObject.SetActive(false);
                    m_AppliButton[1].gameObject.SetActive(false);
                    m_AppliButton[2].gameObject.SetActive(true);
                    break;
                }
            }
        }
        //---------------------------------------------
        // キャラ最終ログイン
        //---------------------------------------------
        public static string CreateLastLoginText(int tm)
        {
            // Builds a "time ago" text from seconds, using only the largest whole unit. For
            // example, 5000 seconds is 83 minutes, which gives hour 1 and "1時間前"; 90000 seconds
            // gives "1日前".
            string str = "前";

            // 分
            tm = tm / 60;
            // Integer division drops the remainder at each step, so 119 seconds becomes 1 minute.
            int min = tm % 60;

            // 時間
            tm = tm / 60;
            int hour = tm % 24;

            // 日
            tm = tm / 24;
            int day = tm;

            // 日、時間、分
            if (day > 0)
            {
                str = day.ToString() + "日" + str;
            }
            else if (hour > 0)
            {
                str = hour.ToString() + "時間" + str;
            }
            else if (min > 0)
            {
                str = min.ToString() + "分" + str;
            }
            // 最低1分
            else
            {
                // Anything under one minute, including zero or a negative value, is shown as one
                // minute; for example, 30 gives "1分前".
                str = 1.ToString() + "分" + str;
            }

            return str;
        }
	}
}

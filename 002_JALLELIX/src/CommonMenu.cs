/*
 * Drives the shared header and footer. Awake finds the labels, gauge, badge and buttons by fixed
 * child paths and wires the back and footer taps. Start fills the header from the Player and
 * subscribes to its change events; OnDestroy removes those subscriptions. A footer tap maps the
 * button's Tag to a scene name, raises TapedFooterButton, and asks the scene given to SetScene to
 * change to it, unless that scene is already current.
 */
using UnityEngine;
using System;

namespace JALLELIX
{
	/// <summary>
	/// 共通メニュー
	/// </summary>
	public class CommonMenu : JallelixBehaviour
	{
		/// <summary>
		/// Raised by the back button; this class does not navigate on its own, so listeners decide
		/// what happens.
		/// </summary>
		public event Action<GameObject> TapedBackButton = delegate { };
		/// <summary>
		/// Raised with the target scene name before the scene check, so it fires even when the
		/// tapped scene is already current.
		/// </summary>
		public event Action<GameObject, string> TapedFooterButton = delegate { };   // フッタボタンを押したとき

        /// <summary>
        /// Set through SetScene; OnTapedFooterButton calls RequestChangeScene on it, so it must be
        /// set before a footer tap can change scene.
        /// </summary>
        private MetaSceneBehaviour currentScene;			// このメニューが現在動いているシーン
		
		// ラベル
		private UILabel rankLabel;
		private UILabel rankExpBaseLabel;
		private UILabel rankExpLabel;
		private UILabel staminaBaseLabel;
		private UILabel staminaNumLabel;
		private UILabel gameMoneyLabel;
		private UILabel jallelixTicketLabel;
		private UILabel staminaTimerLabel;
		private UILabel titleLabel;
		
		// ゲージ
		private UIProgressBar staminaGauge;	// スタミナの残量ゲージ

		// ゲームオブジェクト
		private GameObject staminaTimerBase;			// スタミナタイマーのオブジェクト
		private GameObject backButton;		// 戻るボタン
		
		// Transform
		private Transform headerRoot;		// 共通ヘッダのルート
		private Transform footerRoot;		// 共通フッタのルート

		// 新しのお知らせ用アイコン
		private GameObject friendRequestBadge;

		public MetaSceneBehaviour CurrentScene { get{ return currentScene; } }

        /// <summary>
        /// When false, footer taps are ignored after the tap sound has already been turned off;
        /// Awake sets it to true.
        /// </summary>
        public bool IsFooterEnabled { get; set; }
		
		// 移動する先のシーン名
		private readonly string[] NextSceneNames = new string[] {
			"HomeTop",
			"CardTop",
			"Gacha",
			"Shop",
			"MenuTop"
		};
		
		
		/* メソッド */
		// 起床時処理
		protected override void Awake()
		{
			base.Awake();
			
			// 変数を初期化
			headerRoot = transform.FindChild ("Root/Header/HeaderBg");
			rankLabel = headerRoot.transform.FindChild("RankBase/Rank").GetComponent<UILabel>();
			rankExpBaseLabel = headerRoot.transform.FindChild("RankExpBase").GetComponent<UILabel>();
			rankExpLabel = rankExpBaseLabel.transform.FindChild("RankExp").GetComponent<UILabel>();
			staminaBaseLabel = headerRoot.transform.FindChild("StaminaBase").GetComponent<UILabel>();
			staminaNumLabel = staminaBaseLabel.transform.FindChild("StaminaNum").GetComponent<UILabel>();
			staminaTimerLabel = headerRoot.transform.FindChild("StaminaTimerBase/StaminaTimer").GetComponent<UILabel>();
			staminaTimerBase = headerRoot.transform.FindChild("StaminaTimerBase").gameObject;
			jallelixTicketLabel = headerRoot.transform.FindChild("JallelixTicketBase/JallelixTicket").GetComponent<UILabel>();
			gameMoneyLabel = headerRoot.transform.FindChild("GameMonyBase/GameMoney").GetComponent<UILabel>();
			titleLabel = transform.FindChild("Root/Header/Title/TitleLabel").GetComponent<UILabel>();

			// ゲージ
			staminaGauge = headerRoot.transform.FindChild("StaminaBarBase/StaminaBar").GetComponent<UIProgressBar>();

			backButton = transform.FindChild("Root/Header/Title/BackButton").gameObject;
			backButton.GetComponent<UISpriteButton>().SetTapEvent(OnTapedBackButton);

			footerRoot = transform.FindChild ("Root/Footer");

			friendRequestBadge = footerRoot.transform.FindChild("MenuButton/IconRoot/FriendRequestIcon").gameObject;

			// フッタボタンのイベント登録
			var nameList = new string[] { "HomeButton", "OrganizeButton", "GachaButton", "ShopButton", "MenuButton" };
			for (int i = 0; i < nameList.Length; ++i)
			{
				var spriteButton = footerRoot.transform.FindChild(nameList[i]).GetComponent<UISpriteButton>();
				if (spriteButton != null)
				{
					// The loop index becomes the Tag that indexes NextSceneNames. For example,
					// GachaButton at index 2 maps to Gacha, so the two arrays must keep the same
					// order.
					spriteButton.Tag = i;
					spriteButton.SetTapEvent(OnTapedFooterButton);
				}
			}
            IsFooterEnabled = true;
		}
		
		// 開始時処理
		protected override void Start()
		{
			base.Start();


			// プレイヤー情報を取得
			var player = GameManager.Instance.Player;
			
			// 初期化処理
			SetLabels(player);
			// Fills the header once from the current values; later changes arrive through the
			// callbacks subscribed below.
			SetGauges(player);
			
			// コールバックを登録
			player.OnValueChanged += OnPlayerValueCahnged;
			// These subscriptions are removed in OnDestroy. Outside HomeTop, the friend-request
			// badge is then refreshed from the count stored on the Player.
			player.OnValueChangedRecoverySecond += OnPlayerValueChangedRecoverySecond;
			

			// ホームトップ以外のときはお仲間申請アイコンを更新
			if(GameManager.Instance.CurrentSceneName != "HomeTop") SetFriendRequestIcon(-1);
		}
		
		// 削除時処理
		protected override void OnDestroy()
		{
			base.OnDestroy();
			
			// コールバックを解除
			if (GameManager.Instance != null)
			{
				// Unsubscribes only while a GameManager instance still exists.
				GameManager.Instance.Player.OnValueChanged -= OnPlayerValueCahnged;
				GameManager.Instance.Player.OnValueChangedRecoverySecond -= OnPlayerValueChangedRecoverySecond;
			}
		}

		// ヘッダ部のタイトルラベルを設定する
		public void SetTitleLabel(int messageId)
		{
			// The message id is looked up in the Info category of the string list.
			titleLabel.text = JallelixStringList.GetString(JallelixStringList.Category.Info, messageId);
		}
		
		public void SetBackButtonActive(bool active)
		{
			backButton.SetActive(active);
		}
		
		// 現在表示しているメタシーンを設定する
		public void SetScene(MetaSceneBehaviour scene)
		{
			currentScene = scene;
		}

		// フッタを表示非表示を設定する
		public void SetFooterActive(bool active)
		{
			footerRoot.gameObject.SetActive(active);
		}

		// ヘッダを表示非表示を設定する
		public void SetHeaderActive(bool active)
		{
			headerRoot.gameObject.SetActive(active);
		}
		

		// プレイヤー情報が更新されていた場合のコールバック
		private void OnPlayerValueCahnged(JALLELIX.Data.Player player)
		{
			SetLabels(player);
			SetGauges(player);

		}
		public void SetFriendRequestIcon( int num = -1 )
		{
			int setRequestFriendNum = 0;
			
			// A negative num, which is the default, reads the count stored on the Player. Zero or
			// more overwrites that count first. For example, 3 stores 3 and shows the badge; 0
			// stores 0 and hides it.
			if(num < 0)
			{
				// お仲間申請数
				setRequestFriendNum = GameManager.Instance.Player.RequestFriendNum;
			}
			else
			{
				// 指定値で更新するとき
				setRequestFriendNum = num;
				GameManager.Instance.Player.RequestFriendNum = num;
			}
			
			if(setRequestFriendNum > 0)
			{
				// お仲間申請があるとき
				friendRequestBadge.SetActive(true);
			}
			else
			{
				// お仲間申請がないとき
				friendRequestBadge.SetActive(false);
			}
		}
		
		
		// プレイヤー情報が更新されていた場合のコールバック
		private void OnPlayerValueChangedRecoverySecond(JALLELIX.Data.Player player)
		{
			// 秒が回復した場合
			SetStaminaTimerLabel(player.CurrentStaminaSecond);
		}
		
		// ラベルの文字に反映
		// プレイヤー情報が更新されていた場合のコールバック
		private void SetLabels(JALLELIX.Data.Player player)
		{
			rankLabel.text = player.RankLevel.ToString();
			rankExpLabel.text = player.RankExp.ToString();
			staminaBaseLabel.text = player.StaminaMax.ToString();
			staminaNumLabel.text = player.Stamina.ToString();
			gameMoneyLabel.text = player.GameMoney.ToString();
			jallelixTicketLabel.text = player.JallelixTicket.ToString();

			SetStaminaTimerLabel(player.CurrentStaminaSecond);

			// SetStaminaTimerLabel always shows the timer, so this check must come after it to
			// hide the timer again once stamina is full.
			if(player.Stamina >= player.StaminaMax)staminaTimerBase.SetActive(false);
		}
		
		// スタミナ回復時間を設定する
		private void SetStaminaTimerLabel(int second)
		{
			staminaTimerBase.SetActive(true);
			// Converts seconds to HH:MM:SS using only the hour, minute and second parts; for
			// example, 3725 gives 01:02:05.
			TimeSpan timeSpan = new TimeSpan(0,0,second);
			staminaTimerLabel.text = timeSpan.Hours.ToString("D2")+":"+timeSpan.Minutes.ToString("D2")+":"+timeSpan.Seconds.ToString("D2");
		}
		
		
		// ゲージに反映
		private void SetGauges(JALLELIX.Data.Player player)
		{
			SetStaminaGauge(player);
			SetExpGauge(player);
		}
		private void SetStaminaGauge(JALLELIX.Data.Player player)
		{
			// Float division gives the fill ratio; for example, 30 of 120 stamina gives 0.25.
			staminaGauge.value = (float)player.Stamina/(float)player.StaminaMax;
		}

		private void SetExpGauge(JALLELIX.Data.Player player)
		{
		}
		
		
		/* イベント処理系 */
		// フッターのボタンを押したとき
		private void OnTapedFooterButton(GameObject sender)
		{
			// ボタンのタグから次のシーン名を取得する
			var button = sender.GetComponent<UISpriteButton>();
			// The sound is turned off first, so taps rejected during a fade, while the footer is
			// disabled, or for the current scene stay silent. It is turned back on only just
			// before a real scene change.
			button.IsSePlay = false;

			if( GameManager.Instance.IsFade() )
			{
				// フェード中はイベントを受け付けない
				return;
			}

            if(!IsFooterEnabled)
            {
                return;
            }

			// The Tag was set in Awake from the button's position in the footer name list.
			var type = (int)button.Tag;
			var nextSceneName = NextSceneNames[type];

			// コールバック
			TapedFooterButton(gameObject, nextSceneName);
			
			// Tapping the footer button of the current scene only raises the event; no scene
			// change is requested.
			if (GameManager.Instance.CurrentSceneName == nextSceneName) return;
			button.IsSePlay = true;
			currentScene.RequestChangeScene(nextSceneName);
		}
		
		// スタミナボタンを押した時
		private void OnTapedStaminaButton(GameObject sender)
		{
			
			// タップしてスタミナボタンを押した時の動かす
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.STAMINA,
			                                                         DialogManager.DIALOG_BUTTON_TYPE.YES_NO,
			                                                         "スタミナを回復しますか？",
			                                                         string.Empty,
			                                                         (DialogManager.DIALOG_RESULT _result) => {
				if(_result == DialogManager.DIALOG_RESULT.YES)
				{
					// OKを押したとき
					SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
				}
				else
				{
					// NOを押したとき
					SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
				}
				
			}
			);

		}
		
		
		private void OnTapedBackButton(GameObject sender)
		{

			// コールバック
			TapedBackButton(gameObject);

		}


	}
}

/*
 * Shows one login bonus reward with its amount and a received stamp. Initialize copies the prize
 * into a RewardBase for the reward icon and stores its receive status. Received prizes show the
 * stamp stopped. StartAnimation plays the stamp only for the Receive status and keeps IsPlay true
 * until the animator's OnStop fires.
 */
using UnityEngine;



// EBI名前空間
namespace JALLELIX
{
	public class LoginBonusIcon : JallelixBehaviour
	{
		// メンバ変数
		[SerializeField] private UILabel numLabel;
		[SerializeField] private RewardIcon rewardIcon; 	// アイテムの画像
		[SerializeField] private GameObject stampObject; 	// スタンプのオブジェクト

		private AnimatorControll animatorControll;
		private LoginBonusStatus bonusStatus;	// 受け取った状態

		/* プロパティv */
		// プロパティ
		public bool IsPlay { get; private set; }											// 再生中かどうか
		public LoginBonusStatus Status { get { return bonusStatus; } }	// 獲得状況
		public string IconName
		{
			get
			{
				if (rewardIcon == null) return string.Empty;
				return rewardIcon.ItemName;
			}
		}
		/* プロパティ^ */
		
		// 起床時処理
		protected override void Awake()
		{
			base.Awake();
			animatorControll = stampObject.GetComponent<AnimatorControll>();
			
		}
		
		// 開始時処理
		protected override void Start()
		{
			base.Start();
		}

		// アニメーションが停止したとき
		private void OnAnimationStoped(GameObject sender)
		{
			IsPlay = false;
		}

		// 初期化
		public void Initialize(Api.Response.UserLoginBonusPrize prize)
		{
			// アイコン情報を設定
			var rewardBase = new JALLELIX.Data.RewardBase();
			rewardBase.amount = prize.amount;
			rewardBase.category = prize.category;
			rewardBase.value = prize.value;
			rewardIcon.Initialize(rewardBase, true);
			
			// The server's numeric receive_status is cast directly, so its values must match the
			// LoginBonusStatus members.
			bonusStatus = (LoginBonusStatus)prize.receive_status;

			if( bonusStatus == LoginBonusStatus.Received )
			{
				stampObject.SetActive(true);
				// An already received prize shows the stamp without playing its animation.
				animatorControll.Stop();
			}
			else
			{
				stampObject.SetActive(false);
			}


			//獲得数
			 SetNumLabel (prize.amount);
		}

		// 取得数を表示するラベルを設定
		private void SetNumLabel( int num )
		{
			if (numLabel != null)
			{
				// For example, 3 is shown as ×3.
				numLabel.text = "×"+num ;
			}
		}
		
		
		// アニメーションを開始
		public void StartAnimation()
		{
			// Only the Receive status animates; Received prizes already show the stamp from
			// Initialize.
			if( bonusStatus != LoginBonusStatus.Receive )
			{
				return;
			}
			
			stampObject.SetActive(true);
			animatorControll.OnStop += OnAnimationStoped;
			animatorControll.PlayAnimation(0, false);
			// Set after playback starts; OnAnimationStoped clears it when the animator reports a
			// stop.
			IsPlay = true;
		}
	}

}

/*
 * Shows the present list UI and gates the receive-all button. Awake wires the header back button
 * to HomeTop and the receive-all tap, and finds the labels, list and scroll bar. Initialize takes
 * the server list or null. It hands the presents newest first to PresentPlateList and warns when
 * they exceed PresentReceiptMax, or switches to the empty view. Initialize also sets
 * isNotReceiptCard. The receive-all tap checks that flag and shows an error dialog instead of
 * raising TapedReceiptButton, the event Present uses to start the actual receive.
 */
using UnityEngine;
using System.Linq;

namespace JALLELIX
{
	/// -------------------------------------------------
	/// <summary>
	/// プレゼントシーンコントローラ.
	/// </summary>
	public class PresentController:JallelixBehaviour {
		#region consts
		/// <summary>
		/// Shared cap: PresentPlateList creates this many plates, and the counter shows counts over
		/// it.
		/// </summary>
		public const int PresentReceiptMax = 100;
		#endregion

		#region events
		/* none */
		#endregion

		#region variables public
		public event System.Action<UnityEngine.GameObject> TapedReceiptButton = delegate {  };
		#endregion

		#region variables protected
		/* none */
		#endregion

		#region variables private
		CommonMenu commonMenu;
		PresentPlateList presentPlateList;
		UILabel presentNumLabel;
		UILabel presentEmptyLabel;
		UILabel limitWarningLabel;
		UISpriteButton allReceiveButton;
		GameObject scrollBar;

		/// <summary>
		/// Reset on each Initialize. It is true only when every present is a card and either one is
		/// marked not receivable or the player's card list is full.
		/// </summary>
		bool isNotReceiptCard;
		#endregion

		#region builtin methodvoid 
		protected override void Awake()
		{
			base.Awake();

			commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
			commonMenu.TapedBackButton += OnTapedBackButton;
			allReceiveButton = transform.FindChild("ListRoot/AllReceiveButton").GetComponent<UISpriteButton>();
			allReceiveButton.SetTapEvent(OnTapedReceiptButton);
			
			presentPlateList = transform.FindChild("ListRoot/Present").GetComponent<PresentPlateList>();
			presentNumLabel = transform.FindChild("PresentLimitPanel/PresentLimit/PresentNumLabel").GetComponent<UILabel>();
			presentEmptyLabel = transform.FindChild("ListRoot/PresentEmptyLabel").GetComponent<UILabel>();
			limitWarningLabel = transform.FindChild("PresentLimitPanel/LimitWarningLabel").GetComponent<UILabel>();
			scrollBar = transform.FindChild("ListRoot/ScroolBase").gameObject;
		}

		protected override void Start()
		{
			base.Start();

			//スクロール位置初期化
			GameObject.Find("PanelRoot/ListRoot/Present").GetComponent<UIScrollView> ().ResetPosition ();

            // Shows PresentReceiptMax over PresentReceiptMax, that is 100/100.
            SetTextPresentNumLabel(PresentReceiptMax, PresentReceiptMax);

			commonMenu.SetTitleLabel(JallelixStringList.Info.PRESENTBOX_TITLE);
		}

		protected override void Update()
		{
			base.Update();
		}
		#endregion

		#region public
		/// -------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize(JALLELIX.Api.Response.UserPresentList list) 
		{
			isNotReceiptCard = false;
			int presentCount = 0;
			// A null list counts as zero presents; ReceiveAllPresents passes null when nothing is
			// left.
			if(list != null)
			{
				presentCount = list.presents.Length;
			}
			// Both labels are hidden first, so a refresh clears state left by an earlier call.
			presentEmptyLabel.gameObject.SetActive(false);
			limitWarningLabel.gameObject.SetActive(false);
			
			if(presentCount > 0)
			{
				allReceiveButton.gameObject.SetActive(true);
				scrollBar.gameObject.SetActive(true);
				// Ordered by present_id, highest first; for example, ids 5, 9, 7 show as 9, 7, 5.
				presentPlateList.Initialize(list.presents.OrderByDescending(p=>p.present_id).ToList());

				//表示数が多すぎるときの警告を出す
				if(presentCount > PresentReceiptMax)
				{
					// For example, 130 presents turn the warning on, show 100 plates and set the
					// counter to 130/100.
					limitWarningLabel.gameObject.SetActive(true);
				}

				//カードのプレゼントのみなら受け取り時警告の判定をする
				bool isExistNoCard = list.presents.Any(p=>p.category != (int)JALLELIX.RewardCategory.Card);
				// A single non-card present, such as an item, skips the card check, so the flag
				// stays false.
				if(isExistNoCard == false)
				{
					//カードで、受取不可能のカードがプレゼントにあったなら
					bool hasUnreceivable = list.presents.Any(p=>p.receivable == false);

					//カードリストがいっぱいのとき
					//※よく参照するのでローカル変数化
					var player = SingletonMonoBehaviour<GameManager>.Instance.Player;
					// For example, 200 cards with CardNumMax 200 sets the flag even when every
					// present is receivable.
					if(hasUnreceivable ||  player.CardList.Count >= player.CardNumMax)
					{
						isNotReceiptCard = true;
					}
				}
			}
			else	//プレゼントがゼロ件なら
			{
				// Reached with a null or empty list; hides the button, list and scroll bar.
				SetNoPresentView();
			}

			// The empty view shows 0/100.
			SetTextPresentNumLabel(presentCount, PresentReceiptMax);
		}
		#endregion

		#region private
		/// -------------------------------------------------
		/// <summary>
		/// プレゼントが無いときのビューにします.
		/// </summary>
		private void SetNoPresentView()
		{
			presentEmptyLabel.gameObject.SetActive(true);
			allReceiveButton.gameObject.SetActive(false);
			presentPlateList.gameObject.SetActive(false);

			scrollBar.gameObject.SetActive(false);
		}

		/// -------------------------------------------------
		/// <summary>
		/// 戻るボタンが押されたときのコールバック.
		/// </summary>
		private void OnTapedBackButton(GameObject sender)
		{
			commonMenu.CurrentScene.RequestChangeScene("HomeTop");
		}
		/// -------------------------------------------------
		/// <summary>
		/// プレゼント受取ボタンが押されたときのコールバック.
		/// </summary>
		private void OnTapedReceiptButton(GameObject sender)
		{
            //カードリストがいっぱいのときダイアログを出す
            if(isNotReceiptCard)
            {
                string title = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CAPTION);
                string mesage = JallelixStringList.GetString(JallelixStringList.Category.Error, JallelixStringList.Error.ARMAMENT_FRAME_OVER_CONTENT);
                SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.CARD_RECEIPT_ERROR, DialogManager.DIALOG_BUTTON_TYPE.YES_NO, 
                                                                         title, mesage, DialogResult);
                // Returning here skips the event, so Present never starts the receive request.
                return;
            }

            // Raises the event with this controller's object as sender.
            TapedReceiptButton(base.gameObject);
		}

		/// -------------------------------------------------
		/// <summary>
		///	リワードのダイアログで、どちらのボタンが選択されたか
		///	//true:"はい”が押された場合　false:"いいえ”が押された場合
		/// </summary>
		private void DialogResult(DialogManager.DIALOG_RESULT _result)
		{
			// Both buttons only close the top dialog.
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
		}


		/// -------------------------------------------------
		/// <summary>
		/// プレゼントの数字表記をセットします.
		/// </summary>
		private void SetTextPresentNumLabel(int current, int max)
		{
			presentNumLabel.text = current.ToString () + "/" + max.ToString ();
		}
		#endregion

		#region coroutine
		/* none */
		#endregion

		#region virtual
		/* none */
		#endregion
	}
}

/*
 * Drives the card change screen for one deck member. It shows the equipped card's stats, a
 * scrollable list of candidate cards, and a second stats column for the card the user taps. Start
 * reads which deck and member to edit from the player's CardChangePassingData and records the
 * starting card number, so IsUpdate can tell the scene whether a save is needed. Confirming a pick
 * writes the new card number into the local deck data, plays an out animation, then rebuilds the
 * screen. The card model's load event then plays the in animation and re-enables the select
 * button, so the button stays off while a card is swapping.
 */
using UnityEngine;
using JALLELIX.Data;
using System.Collections;

namespace JALLELIX {
	public class CardSelectRootController : JallelixBehaviour
	{
		private UILabel attackCurrentLabel = null;
		private UILabel attackNewtLabel = null;
		private UILabel hpCurrentLabel = null;
		private UILabel hpNewtLabel = null;
		private UISprite bulletTypeCurrentIcon = null;
		private UISprite bulletTypeNewIcon = null;
		private UILabel skillNameCurrentLabel = null;
		private UILabel skillNameNewLabel = null;
		private UILabel skillDescriptionCurrentLabel = null;
		private UILabel skillDescriptionNewLabel = null;
		private UISpriteButton cardSelectButton = null;
		private CardObject cardObject = null;
		private CardIconListControl cardIconListControl = null;
		/// <summary>
		/// These two index into the player's DeckMembersList. They stay 0 until Start copies them
		/// from CardChangePassingData, so before Start, CurrentDeckMember points at deck 0, member
		/// 0.
		/// </summary>
		private int deckNo = 0;
		private int deckMemberIndex = 0;
		private CommonMenu commonMenu = null;
		private SelectFrameControl selectFrameControl = null;
		private AnimatorControll animator = null;
		/// <summary>
		/// Card number equipped when the screen opened; IsUpdate compares it with the live value.
		/// </summary>
		private int startingCardNo = 0;
		/// <summary>
		/// Index of the list icon whose stats fill the new column. The value -1 means none, so the
		/// next tap on any icon, index 0 included, counts as a change.
		/// </summary>
		private int selectedCardIndex = -1;

		public JALLELIX.Data.DeckMember CurrentDeckMember
		{
			get
			{
				// Read fresh from GameManager on each access, so writes through this property
				// change the shared player deck data directly.
				return SingletonMonoBehaviour<GameManager>.Instance.Player.DeckMembersList[deckNo][deckMemberIndex];
			}
		}

		public bool IsUpdate
		{
			get
			{
				// Example: the member starts with card 12. Confirming card 30 makes this true;
				// confirming 12 again makes it false, so no save is sent.
				return (startingCardNo != CurrentDeckMember.CardNo);
			}
		}

		//====================================================
		// Message methods
		//====================================================
		protected override void Awake()
		{
			base.Awake();

			cardIconListControl = transform.FindChild("CardListRoot/ScrollView/ListBase").GetComponent<CardIconListControl>();
			cardIconListControl.SelectedCardChanged += new System.Action<GameObject>(OnSelectedCardChanged);

			attackCurrentLabel = transform.FindChild("StatusRoot/AttackTitleLabel/AttackCurrentLabel").GetComponent<UILabel>();
			attackNewtLabel = transform.FindChild("StatusRoot/AttackTitleLabel/AttackNewtLabel").GetComponent<UILabel>();
			hpCurrentLabel = transform.FindChild("StatusRoot/HPTitleLabel/HPCurrentLabel").GetComponent<UILabel>();
			hpNewtLabel = transform.FindChild("StatusRoot/HPTitleLabel/HPNewtLabel").GetComponent<UILabel>();
			skillNameCurrentLabel = transform.FindChild("StatusRoot/SkillNameTitleLabel/SkillNameCurrentLabel").GetComponent<UILabel>();
			skillNameNewLabel = transform.FindChild("StatusRoot/SkillNameTitleLabel/SkillNameNewLabel").GetComponent<UILabel>();
			skillDescriptionCurrentLabel = transform.FindChild("StatusRoot/SkillNameTitleLabel/SkillTextCurrentLabel").GetComponent<UILabel>();
			skillDescriptionNewLabel = transform.FindChild("StatusRoot/SkillNameTitleLabel/SkillTextNewLabel").GetComponent<UILabel>();
			bulletTypeCurrentIcon = transform.FindChild("StatusRoot/BulletTypeTitleLabel/BulletTypeCurrent").GetComponent<UISprite>();
			bulletTypeNewIcon = transform.FindChild("StatusRoot/BulletTypeTitleLabel/BulletTypeNew").GetComponent<UISprite>();

			cardSelectButton = transform.FindChild("SelectButton").GetComponent<UISpriteButton>();
			cardSelectButton.SetTapEvent(OnTapedCardSelectButton);

			UISpriteButton sortButton = transform.FindChild("CardListRoot/SortButton").GetComponent<UISpriteButton>();
			sortButton.SetTapEvent(OnTapedSortButton);

			commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
			commonMenu.TapedBackButton += new System.Action<GameObject>(OnTapedBackButton);

			cardObject = GameObject.Find("Card").GetComponent<CardObject>();
			// LoadComplete follows each cardObject.Initialize call, made at start and after every
			// confirmed change, so every card load ends in the in animation.
			cardObject.LoadComplete += new System.Action<GameObject>(OnLoadCardComplete);

			animator = cardObject.GetComponent<AnimatorControll>();

			selectFrameControl = cardIconListControl.transform.FindChild("SelectedFrame").GetComponent<SelectFrameControl>();
		}

		// Use this for initialization
		protected override void Start()
		{
			base.Start();

			deckNo = SingletonMonoBehaviour<GameManager>.Instance.Player.CardChangePassingData.DeckNo;
			deckMemberIndex = SingletonMonoBehaviour<GameManager>.Instance.Player.CardChangePassingData.MemberIndex;

			// Initialize runs before startingCardNo is captured. Both read the same member, so the
			// starting value is the card shown on entry.
			Initialize(this.CurrentDeckMember);

			this.startingCardNo = this.CurrentDeckMember.CardNo;

			SingletonMonoBehaviour<AudioManager>.Instance.AddVoiceCueSheet(
				this.CurrentDeckMember.Data.member_id,
				AudioManager.VoiceChannel.Leader);
			commonMenu.SetTitleLabel(JallelixStringList.Info.ARMAMENT_CHANGE_TITLE);
		}

		/// <summary>
		/// このゲームオブジェクトが破棄される時に呼ばれます。
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();

			cardObject.Clear();
		}

		private void Initialize(DeckMember current)
		{
			// The list is built in Select filter mode from the member's sort data and given the
			// equipped card number. The new-card column is cleared because no candidate is picked
			// yet.
			cardIconListControl.Initialize(
				CardIconListControl.FilterType.Select, 
				Sort.GetSortDataListFromMemberID(current.ID), 
				current.CardNo
			); 
			SetEquipmentCardStatusLabel(current.CardData);
			ClearNewCardStatusBox();
			cardObject.Initialize(current.CardData);
		}

		private void OnLoadCardComplete(GameObject sender)
		{
			// On load the card is hidden with its effects off, so it does not appear until
			// CardInCheck reveals it.
			cardObject.SetCardEffectEnebled(false);
			cardObject.gameObject.SetActive(false);
			StartCoroutine(CardInCheck());
		}

		/// <summary>
		/// カードイン前チェック
		/// </summary>
		private IEnumerator CardInCheck()
		{
			// Waits for any screen fade to end, then another 0.1 seconds, before showing the card
			// and playing "in" from the start.
			while (SingletonMonoBehaviour<GameManager>.Instance.IsFade())
				yield return null;

			yield return new WaitForSeconds(0.1f);

			cardObject.gameObject.SetActive(true);

			cardObject.SetCardEffectEnebled(true);

			animator.PlayAnimation("in", 0, 0f);
			// When "in" stops, OnCardInStoped re-enables the select button.
			animator.OnStop += new System.Action<GameObject>(OnCardInStoped);
		}

		private void OnCardInStoped(GameObject sender)
		{
			cardSelectButton.Enable = true;
		}

		private void OnCardOutStoped(GameObject sender)
		{
			// After the out animation, Initialize reloads using the member's updated CardData.
			// This moves the picked card into the current column and starts a new load-and-in
			// cycle.
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_CARD_CHANGE_ARM);

			cardObject.SetCardEffectEnebled(false);
			Initialize(this.CurrentDeckMember);
		}

		private void OnTapedBackButton(GameObject sender)
		{
			commonMenu.CurrentScene.RequestChangeScene("CardTop");
		}

		private void OnTapedCardSelectButton(GameObject sender)
		{
			// With nothing picked, the tap does nothing and its sound is muted.
			if (cardIconListControl.SelectedCardData == null)
			{
				cardSelectButton.IsSePlay = false;
				return;
			}
			
			// Stays disabled until the next in animation ends, so a second confirm cannot start
			// while the card swaps.
			cardSelectButton.Enable = false;
			cardSelectButton.IsSePlay = true;

			animator.PlayAnimation("out", 0, 0, true);
			// Only the local deck data changes here. CardSelect sends it to the server when the
			// scene is left and IsUpdate is true.
			animator.OnStop += new System.Action<GameObject>(OnCardOutStoped);

			// ローカルデッキデータ更新
			this.CurrentDeckMember.CardNo = cardIconListControl.SelectedCardData.No;

			selectFrameControl.Stop();

			ClearNewCardStatusBox();
			// Reset to -1 so that tapping the same icon again shows its stats once more.
			selectedCardIndex = -1;

			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice(AtomCueList.Voice.VC_CARD_CHANGE_ARM, -1);
		}

		private void OnSelectedCardChanged(GameObject sender)
		{
			NGUIButtonBase senderBase = sender.GetComponent<NGUIButtonBase>();
			// A tap on the icon already previewed is silent and ignored. A different icon fills
			// the new column and moves the select frame onto it.
			if (cardIconListControl.SelectedCardIndex == selectedCardIndex)
			{
				senderBase.IsSePlay = false;
				return;
			}
			senderBase.IsSePlay = true;

			SetNewCardStatusLabel(cardIconListControl.SelectedCardData);
			selectFrameControl.Activate(sender.transform.position, sender.transform);

			selectedCardIndex = cardIconListControl.SelectedCardIndex;
		}

		private void OnTapedSortButton(GameObject sender)
		{
			// The sort dialog reports back through OnClosingDialog. The preview and frame are
			// cleared at once because the list may be reordered.
			SingletonMonoBehaviour<DialogManager>.Instance.AddDialog(DialogManager.DIALOG_TYPE.SORT, DialogManager.DIALOG_BUTTON_TYPE.OK, string.Empty, string.Empty,
				new System.Action<DialogManager.DIALOG_RESULT>(OnClosingDialog));

			selectFrameControl.Stop();
			ClearNewCardStatusBox();
		}

		private void OnClosingDialog(DialogManager.DIALOG_RESULT _result)
		{
			SingletonMonoBehaviour<DialogManager>.Instance.CloseDialog();
			// ダイアログの向こうでソートされていた場合はアイコンを更新
			if (_result == DialogManager.DIALOG_RESULT.OK )
			{
				// Only an OK result rebuilds the list, passing the member's current card number as
				// the equipped card.
				cardIconListControl.Initialize(
				CardIconListControl.FilterType.Select,
				Sort.GetSortDataListFromMemberID(this.CurrentDeckMember.ID), this.CurrentDeckMember.CardNo
				);
			}
		}

		private void SetEquipmentCardStatusLabel(Card data)
		{
			attackCurrentLabel.text = data.Attack.ToString();
			hpCurrentLabel.text = data.HP.ToString();
			skillNameCurrentLabel.text = data.SkillData.Name;
			skillDescriptionCurrentLabel.text = data.SkillData.Description;
			SetBulletTypeIcon(bulletTypeCurrentIcon, data);
		}

		private void ClearNewCardStatusBox()
		{
			attackNewtLabel.text = string.Empty;
			hpNewtLabel.text = string.Empty;
			skillNameNewLabel.text = string.Empty;
			skillDescriptionNewLabel.text = string.Empty;
			bulletTypeNewIcon.gameObject.SetActive(false);
		}

		private void SetNewCardStatusLabel(Card data)
		{
			attackNewtLabel.text = data.Attack.ToString();
			hpNewtLabel.text = data.HP.ToString();
			skillNameNewLabel.text = data.SkillData.Name;
			skillDescriptionNewLabel.text = data.SkillData.Description;
			bulletTypeNewIcon.gameObject.SetActive(true);
			SetBulletTypeIcon(bulletTypeNewIcon, data);
		}

		/// <summary>
		/// 弾の種類に応じて、アイコンの表示を切り替える
		/// </summary>
		private void SetBulletTypeIcon(UISprite target, Card data)
		{
			// The sprite name joins a prefix with file-name entries indexed by the enum values.
			// For example, Alignment at index 1 and BulletType at index 2 give "inject_" +
			// AlignmentTypeFileNames[1] + "_" + BulletTypeFileNames[2].
			target.spriteName = "inject_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment] + "_" + JallelixUtility.BulletTypeFileNames[(int)data.BulletType];
		}
	}
}

/*
 * Fills the card detail screen from the card held in the player's CardDetailPassingData, and lets
 * the player toggle that card's lock and show or hide the status panel. Awake looks up every
 * label, sprite and button by fixed child paths and wires the tap handlers. Start then writes the
 * card's stats, icons, evolution, limit-break and sealed-buff values into them, and records the
 * lock state seen on entry. Lock taps write straight into that shared card object, and IsUpdate
 * compares it with the entry value. The back button returns to the previous scene, or to
 * EvolutionStart when the previous scene was EvolutionMovie.
 */
using UnityEngine;

namespace JALLELIX
{
	public class CardDetailRootController : JallelixBehaviour
	{
		/// <summary>
		/// Open and Close pick which of the two status buttons is visible. Num matches no case in
		/// SetStateStatusWindow, so setting it changes only the field.
		/// </summary>
		private enum StateStatusWindow
		{
			Open,
			Close,
			Num
		}

		private UILabel cardNameLabel;
		private UILabel cardLvLabel;
		private UILabel cardHPLabel;
		private UILabel cardAttackLabel;
		private UILabel cardReloadLabel;
		private UILabel skillNameLabel;
		private UILabel skillLvLabel;
		private UILabel skillTurnLabel;
		private UILabel skillDescriptionLabel;
		private UILabel sealedBuffNameLabel;
		private UILabel sealedBuffCountLabel;
		private UILabel sealedBuffDescriptionLabel;
		private UISprite bulletTypeIcon;
		private UISprite rarityIcon;
		private UISprite lockIcon;
		private UISprite attributeIcon;
		private GameObject evolutionBase;
		private UISpriteButton lockButton;
		private EvolutionObject evolutionObject;
		private LimitBreakObject limitBreakObject;
		private CommonMenu commonMenu;
		private CardObject cardObject;
		private UISpriteButton closeStatusButton;
		private TriggerButton openStatusButton;
		private GameObject statusWindowRoot;
		private GameObject sealedBuffDisableObject;
		/// <summary>
		/// Lock state captured in Start before any tap can change it, kept only for the IsUpdate
		/// comparison.
		/// </summary>
		private bool startingLock;
		private StateStatusWindow stateStatusWindow;

		/// <summary>
		/// Read through GameManager on every access, so this screen and whatever filled
		/// CardDetailPassingData share one card object, including the lock changes made here.
		/// </summary>
		public JALLELIX.Data.Card CardData => SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData;

		/// <summary>
		/// True only when the lock now differs from its value on entry: a locked card toggled twice
		/// gives false again.
		/// </summary>
		public bool IsUpdate => CardData.IsLock != startingLock;

		/// <summary>
		/// Set in Start when the card number is not a key of the player's CardList. It must be set
		/// before SetSealedBuffObject runs, because that method reads it.
		/// </summary>
		private bool IsFriendOrHelper
		{
			get;
			set;
		}

		protected override void Awake()
		{
			base.Awake();

			// キャラステータス
			cardNameLabel = this.transform.FindChild("StatusRoot/CardStatusBase/CardNameLabel").GetComponent<UILabel>();
			// Each path must exist under this object: FindChild returns null for a missing child
			// and the GetComponent call on it throws, so renaming children in the prefab breaks
			// Awake.
			cardLvLabel = this.transform.FindChild("StatusRoot/CardStatusBase/CardLvCaptionLabel/CardLvLabel").GetComponent<UILabel>();
			cardHPLabel = this.transform.FindChild("StatusRoot/CardStatusBase/CardHPCaptionLabel/CardHPLabel").GetComponent<UILabel>();
			cardAttackLabel = this.transform.FindChild("StatusRoot/CardStatusBase/CardAttackCaptionLabel/CardAttackLabel").GetComponent<UILabel>();
			cardReloadLabel = this.transform.FindChild("StatusRoot/CardStatusBase/CardReloadCaptionLabel/CardReloadLabel").GetComponent<UILabel>();

			// スキルステータス
			skillNameLabel = this.transform.FindChild("StatusRoot/SkillStatusBase/SkillNameLabel").GetComponent<UILabel>();
			skillLvLabel = this.transform.FindChild("StatusRoot/SkillStatusBase/SkillLvCaptionLabel/SkillLvLabel").GetComponent<UILabel>();
			skillTurnLabel = this.transform.FindChild("StatusRoot/SkillStatusBase/SkillTurnCaptionLabel/SkillTurnLabel").GetComponent<UILabel>();
			skillDescriptionLabel = this.transform.FindChild("StatusRoot/SkillStatusBase/SkillDescriptionLabel").GetComponent<UILabel>();

			// 呪いスキル
			sealedBuffNameLabel = this.transform.FindChild( "StatusRoot/SealSkillStatusBase/SealSkillLabel" ).GetComponent<UILabel>();
			sealedBuffCountLabel = this.transform.FindChild( "StatusRoot/SealSkillStatusBase/CountLabel" ).GetComponent<UILabel>();
			sealedBuffDescriptionLabel = this.transform.FindChild( "StatusRoot/SealSkillStatusBase/SkillDescriptionLabel" ).GetComponent<UILabel>();

			// アイコン
			bulletTypeIcon = this.transform.FindChild("StatusRoot/CardStatusBase/BulletTypeIcon").GetComponent<UISprite>();
			rarityIcon = this.transform.FindChild("StatusRoot/CardStatusBase/RarityIcon").GetComponent<UISprite>();
			lockIcon = this.transform.FindChild("StatusRoot/LockIcon").GetComponent<UISprite>();
			attributeIcon = this.transform.FindChild("StatusRoot/CardStatusBase/AttributeIcon").GetComponent<UISprite>();

			// 進化
			evolutionBase = this.transform.FindChild("StatusRoot/CardStatusBase/EvolutionBase").gameObject;
			evolutionObject = this.transform.FindChild("StatusRoot/CardStatusBase/EvolutionRoot").GetComponent<EvolutionObject>();
			limitBreakObject = this.transform.FindChild( "StatusRoot/CardStatusBase/LimitBreak" ).GetComponent<LimitBreakObject>();

			// ロックボタン
			lockButton = lockIcon.transform.GetComponent<UISpriteButton>();
			lockButton.SetTapEvent( OnTapedLockButton );

			// 共通メニュー
			commonMenu = GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>();
			// Like the Card lookup below, this needs an object named HeaderFooterRoot in the
			// loaded scene when Awake runs, or the GetComponent call throws.
			commonMenu.TapedBackButton += OnTapedBackButton;

			cardObject = GameObject.Find("Card").GetComponent<CardObject>();

			// ステータスのウィンドウ
			closeStatusButton = this.transform.FindChild( "CloseButton" ).GetComponent<UISpriteButton>();
			closeStatusButton.SetTapEvent( OnTapedStatusButton );
			// Both status buttons share OnTapedStatusButton, which casts this Tag back to a
			// StateStatusWindow, so each button switches to the state it names.
			closeStatusButton.Tag = StateStatusWindow.Close;

			openStatusButton = this.transform.FindChild( "OpenStatusButton" ).GetComponent<TriggerButton>();
			openStatusButton.SetTapEvent( OnTapedStatusButton );
			openStatusButton.Tag = StateStatusWindow.Open;

			statusWindowRoot = this.transform.FindChild( "StatusRoot" ).gameObject;

			sealedBuffDisableObject = this.transform.FindChild("StatusRoot/SealSkillStatusBase/Hidescreen").gameObject;

			// Only recorded here; Start applies it through SetStateStatusWindow once every
			// reference above is set.
			stateStatusWindow = StateStatusWindow.Open;
		}

		protected override void Start()
		{
			base.Start();

			SetStateStatusWindow( stateStatusWindow );

			// 開始時のロック
			startingLock = CardData.IsLock;

			// キャラステータス
			SetCardStatusLabel(CardData);

			// レアリティ
			SetRarityIcon(CardData);

			// バレットタイプ
			SetBulletTypeIcon(CardData);

			// ロック
			SetLockIcon(CardData.IsLock);

			// 属性
			SetAttributeIcon(CardData);

			// ポーズ
			cardObject.Initialize(CardData);

			// 進化
			evolutionObject.SetEvolutionStep(CardData.EvolutionStep);

			// 更に進化可能かどうか
			if (!Singleton<JALLELIX.Data.Master>.Instance.IsNextEvolutionStep(CardData.DetailID))
			{
				// This runs before the step check below, which can switch the base back on. The
				// base ends hidden only when no further step exists and the step is 1 or less.
				// When a further step exists and the step is 1 or less, SetActive is not called
				// and the base keeps its scene state.
				evolutionBase.SetActive(false);
			}

			// 進化段階が一段階目以下なら表示しない
			if (CardData.EvolutionStep > 1)
			{
				evolutionBase.SetActive(true);
			}

			// 限界突破
			limitBreakObject.SetLimitBreak( CardData.LimitBreakMax, CardData.LimitBreakCount );
			// A card whose number is not in the player's CardList has its lock icon hidden, which
			// also hides the lock button on that icon, so its lock cannot be toggled here.
			IsFriendOrHelper = !SingletonMonoBehaviour<GameManager>.Instance.Player.CardList.ContainsKey( CardData.No );
			if( IsFriendOrHelper )
			{
				lockIcon.gameObject.SetActive(false);
			}

			// 呪いスキルステータス
			SetSealedBuffObject(CardData);

			// 共通メニュー
			commonMenu.SetTitleLabel(JallelixStringList.Info.ARMAMENT_DETAIL_TITLE);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (cardObject != null)
			{
				// Clears the card object set up in Start. Unity's null check also reports an
				// already-destroyed object as null, so this is skipped if the card object went
				// first.
				cardObject.Clear();
			}
		}

		private void OnTapedBackButton(GameObject sender)
		{
			ReturnScene();
		}

		private void ReturnScene()
		{
			string beforeSceneName = SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName;
			// When the previous scene was EvolutionMovie, the scene requested is EvolutionStart.
			// Any other previous scene is returned to through RequestBeforeChangeScene.
			if (beforeSceneName == "EvolutionMovie")
			{
				commonMenu.CurrentScene.RequestChangeScene("EvolutionStart");
			}
			else
			{
				commonMenu.CurrentScene.RequestBeforeChangeScene();
			}
		}

		// ロックボタンを押した時
		private void OnTapedLockButton(GameObject sender)
		{
			// The cue is chosen from the state before the toggle: unlocking a locked card gets
			// SE_MENU_ENTER, and locking an unlocked card gets SE_CARD_LOCK.
			lockButton.TapSEID = CardData.IsLock ? AtomCueList.BGM_SE_VC.SE_MENU_ENTER : AtomCueList.BGM_SE_VC.SE_CARD_LOCK;
			// Writes into the shared card data, so IsUpdate and any later reader of that card see
			// the new lock.
			CardData.IsLock = !CardData.IsLock;

			// ロック表示更新
			SetLockIcon(CardData.IsLock);
		}

		private void OnTapedStatusButton( GameObject sender )
		{
			var button = sender.GetComponent<NGUIButtonBase>();
			SetStateStatusWindow( (StateStatusWindow)button.Tag );
		}

		// ロックアイコンの更新
		private void SetLockIcon(bool isLock)
		{
			if (isLock)
			{
				lockIcon.spriteName = "com_lock_on";
			}
			else
			{
				lockIcon.spriteName = "com_lock_off";
			}
		}

		// レアリティアイコン
		private void SetRarityIcon(JALLELIX.Data.Card data)
		{
			// Indexes the file-name table by the rarity enum's integer value, so the enum order
			// and the array order must match, and an ordinal past the end of the array throws.
			rarityIcon.spriteName = "rarity_" + JallelixUtility.RarityFileNames[(int)data.Rarity];
		}

		// バレットタイプアイコン
		private void SetBulletTypeIcon(JALLELIX.Data.Card data)
		{
			// Builds inject_ + alignment name + _ + bullet-type name from two tables indexed by
			// enum values. The same alignment table also feeds the attribute icon below.
			bulletTypeIcon.spriteName = "inject_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment] + "_" + JallelixUtility.BulletTypeFileNames[(int)data.BulletType];
		}

		// 属性アイコン
		private void SetAttributeIcon(JALLELIX.Data.Card data)
		{
			attributeIcon.spriteName = "icon_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment];
		}

		// キャラステータス
		private void SetCardStatusLabel(JALLELIX.Data.Card data)
		{
			// キャラステータス
			cardNameLabel.text = data.Data.card_name;

			cardLvLabel.text = data.Lv.ToString();
			cardHPLabel.text = data.HP.ToString();
			cardAttackLabel.text = data.Attack.ToString();
			// Reload and skill charge values come from the card's bullet and skill data objects,
			// not from fields on the card itself.
			cardReloadLabel.text = data.BulletData.ReloadCount.ToString();

			// スキルステータス
			skillNameLabel.text = data.SkillName;
			skillLvLabel.text = data.SkillLv.ToString();
			skillTurnLabel.text = data.SkillData.ChargeCount.ToString();
			skillDescriptionLabel.text = data.SkillData.Description;
		}

		// ステータスウインドウの状態更新
		private void SetStateStatusWindow( StateStatusWindow state )
		{
			this.stateStatusWindow = state;

			switch( this.stateStatusWindow )
			{
				case StateStatusWindow.Open:
					closeStatusButton.gameObject.SetActive( true );
					openStatusButton.gameObject.SetActive( false );
					statusWindowRoot.SetActive( true );
					break;

				case StateStatusWindow.Close:
					closeStatusButton.gameObject.SetActive( false );
					openStatusButton.gameObject.SetActive( true );
					statusWindowRoot.SetActive( false );
					break;
			}
		}

		// 呪いスキルの更新
		private void SetSealedBuffObject( JALLELIX.Data.Card data )
		{
			int count = data.SealedBuffCount;

			// The count is forced to 0 for cards outside the player's CardList, whatever the card
			// data holds. The hide screen below shows for any count of 0 or less: a count of 3
			// leaves it off, and 0 turns it on.
			if (this.IsFriendOrHelper)
			{
				count = 0;
			}

			sealedBuffNameLabel.text = data.SealedBuffData.Name;
			sealedBuffCountLabel.text = count.ToString();
			sealedBuffDescriptionLabel.text = data.SealedBuffData.Description;

			// 呪いスキル封印演出の表示
			sealedBuffDisableObject.gameObject.SetActive( count <= 0 );
		}
	}
}

/*
 * Draws one card as an NGUI sprite with child indicators for frame, bullet type, rarity, value,
 * lock, equipment, evolution and seal release, and picks which of them show from a display Type.
 * Awake caches each child by a fixed name, so it must run before Initialize. Initialize stores the
 * card, type, index and new flag and works out the equipment state. It then sets the card sprite,
 * runs DisplaySettings to hide every child and show the ones that Type needs, and fills sprite
 * names and the value label. The fields type, isNew, isEquipment and iconEnabled are shared
 * between these steps and are read by the button subclass.
 */
using System;
using JALLELIX.Data;
using JALLELIX;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// カードアイコン
	/// </summary>
	public class CardIcon: JallelixBehaviour{

		/// <summary>
		/// Display modes handled by DisplaySettings; a value it has no case for, such as Num,
		/// leaves every child hidden after SetActiveChilds(false).
		/// </summary>
		public enum Type
		{
			Default = 0,
			Friend,
			Item,
			Setup,
			BuilderBase,
			BuilderCheck,
			BuilderMaterial,
			EvolutionBase,
			Sale,
			Reward,
			Num
		}

		/// <summary>
		/// Awake sets this to null, and only Initialize with a non-null card gives it a value.
		/// </summary>
		public JALLELIX.Data.Card Data { get; set; }
		public int Index{ get; set; }

		/// <summary>
		/// The check mark is only switched for BuilderMaterial and Sale; for other types the flag
		/// is stored without touching any sprite.
		/// </summary>
		public bool IsSelected{ get{ return isSelected;} 
			set{
				isSelected = value;
				if( type == Type.BuilderMaterial ||
				    type == Type.Sale){
					checkIcon.gameObject.SetActive(isSelected);
				}
			}}

		#region Member

		public const string IconAtlasBundleName = "iconatlas";

		/// <summary>
		/// Each of these is looked up by child name in Awake; if a named child is absent, FindChild
		/// returns null and the GetComponent call throws.
		/// </summary>
		protected UISprite alignmentFrame;
		protected UISprite bulletTypeIcon;
		protected UISprite rarityIcon;
		protected UISprite rarityBG;
		protected UISprite checkIcon;
		protected UISprite limitBreakIcon;
		protected UISprite evolutionOKIcon;
		protected UISprite newIcon;
		protected UISprite selectedIcon;
		protected UILabel  valueLabel;
		protected UISprite cardIcon;
		protected UISprite lockIcon;
		private EvolutionObject evolutionObject;
		private UISprite disableBG;
		protected UILabel equipmentLabel;
		protected UISprite releaseSkillIcon; //封印解除

		public const int EvolutionIconNum = 5;
		protected Type type;
		protected bool isNew;
		protected bool isSelected;
		protected bool isEquipment;
		/// <summary>
		/// Only Awake and SetEnabled write this, so a reused icon keeps its last value in types
		/// that never call SetEnabled; CardIconButton reads it to refuse taps.
		/// </summary>
		protected bool iconEnabled;

		#endregion

		/// <summary>
		/// 有効フラグ
		/// </summary>
		public bool Enabled{ get; protected set; }

		protected override void Awake()
		{
			base.Awake();

			// The root sprite on this object is the card picture itself, and SetIcon swaps its
			// atlas and sprite.
			cardIcon = GetComponent<UISprite>();
			alignmentFrame = transform.FindChild("AlignmentFrame").GetComponent<UISprite>();
			bulletTypeIcon = transform.FindChild("BulletTypeIcon").GetComponent<UISprite>();
			rarityIcon = transform.FindChild("RarityIcon").GetComponent<UISprite>();

			checkIcon = transform.FindChild("CheckIcon").GetComponent<UISprite>();

			limitBreakIcon = transform.FindChild("LimitBreakIcon").GetComponent<UISprite>();
			evolutionOKIcon = transform.FindChild("EvolutionIcon").GetComponent<UISprite>();

			newIcon = transform.FindChild("NewIcon").GetComponent<UISprite>();
			selectedIcon = transform.FindChild("SelectedIcon").GetComponent<UISprite>();
			valueLabel = transform.FindChild("ValueLabel").GetComponent<UILabel>();
			lockIcon = transform.FindChild("LockIcon").GetComponent<UISprite>();
			evolutionObject = transform.FindChild("EvolutionFrame").GetComponent<EvolutionObject>();
			disableBG = transform.FindChild("DisableBG").GetComponent<UISprite>();
			equipmentLabel = transform.FindChild("EquipmentLabel").GetComponent<UILabel>();
			rarityBG = transform.FindChild("IconBG").GetComponent<UISprite>();
			releaseSkillIcon = transform.FindChild("ReleaseKey").GetComponent<UISprite>();

			Data = null;
			// This runs the IsSelected setter while type is still Default, so the check icon is
			// left as it is.
			IsSelected = false;
			isEquipment = false;

			iconEnabled = true;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(Card cardData, Type type, int index, bool isNew = false){
			// With a null card, only the fields above change; every sprite and child keeps what an
			// earlier call set.
			Data = cardData;
			Index = index;

			this.type = type;
			this.isNew = isNew;

			if( Data != null ){
				isEquipment = false;
				// On builder, sale and evolution screens, equipment comes from the player's record
				// for this card No; on Setup, slot 0 counts as equipped; every other case leaves
				// it false.
				if( type == Type.BuilderMaterial ||
				    	type == Type.Sale ||
				    	type == Type.BuilderBase ||
				    	type == Type.EvolutionBase ){
					if( SingletonMonoBehaviour<GameManager>.Instance.Player.IsEquipment(cardData.No) ){
						isEquipment = true;
					}
				} else if( type == Type.Setup ){
					if( index == 0 ){
						isEquipment = true;
					}
				}

				// DisplaySettings must follow the equipment check because it reads isEquipment,
				// isNew and Data. SetAlignmentObject, through SetBulletTypeIcon, turns the bullet
				// icon back on after DisplaySettings, so it shows in every type unless the card is
				// a material.
				SetIcon(Data);

				DisplaySettings(this.type);

				// The number shown follows the player's current sort type, so the label matches
				// the list order.
				SetValueLabel(SingletonMonoBehaviour<GameManager>.Instance.Player.SortData.SortType);
				SetAlignmentObject(Data);
				SetLockIcon(Data.IsLock);
				SetBulletTypeIcon(Data);
				SetRarityIcon( Data );
				SetReleaseSkillIcon(Data);
				SetEvolutionObject(Data);
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(int  id, int evolutionStep, Type type, int index, bool isNew = false){
			// Wraps the id and evolution step in a new Card and goes through the same path as a
			// loaded card.
			Initialize(new Card(id,evolutionStep), type, index, isNew);
		}

		/// <summary>
		/// Disabling shows the dim background and clears iconEnabled; SetEquipment can later
		/// overwrite the background state without changing iconEnabled.
		/// </summary>
		public void SetEnabled(bool enable){
			iconEnabled = enable;
			disableBG.gameObject.SetActive(!enable);
		}

		/// <summary>
		/// On BuilderBase, a card at max level with every limit break used hides its equipment
		/// label. The dim background marks equipped cards except on EvolutionBase and BuilderBase,
		/// where equipped cards stay usable.
		/// </summary>
		private void SetEquipment( bool isEquipment ){
			if( type == Type.BuilderBase &&
			    IsLimitLv(Data) ){
				equipmentLabel.gameObject.SetActive(false);
			} else {
				equipmentLabel.gameObject.SetActive(isEquipment);
			}

			if( type != Type.EvolutionBase && type != Type.BuilderBase ){
				disableBG.gameObject.SetActive(isEquipment);
			}
		}

		private void SetEvolutionObject(Card data){
			evolutionObject.SetEvolutionStep(data.EvolutionStep);
		}

		/// <summary>
		/// The evolution frame is always hidden here, whatever the argument; the card sprite and
		/// rarityBG are not touched.
		/// </summary>
		private void SetActiveChilds(bool active){
			alignmentFrame.gameObject.SetActive(active);
			bulletTypeIcon.gameObject.SetActive(active);
			rarityIcon.gameObject.SetActive(active);
			valueLabel.gameObject.SetActive(active);
			checkIcon.gameObject.SetActive(active);
			limitBreakIcon.gameObject.SetActive(active);
			evolutionOKIcon.gameObject.SetActive(active);
			newIcon.gameObject.SetActive(active);
			equipmentLabel.gameObject.SetActive(active);
			selectedIcon.gameObject.SetActive(active);
			lockIcon.gameObject.SetActive(active);
			disableBG.gameObject.SetActive(active);
			evolutionObject.gameObject.SetActive(false);
			releaseSkillIcon.gameObject.SetActive(active);
		}

		/// <summary>
		/// 各種表示設定
		/// </summary>
		protected void DisplaySettings(Type type){
			// Everything is hidden first so no indicator from an earlier type survives a reused
			// icon.
			SetActiveChilds(false);
			switch( type ){
				case Type.Default:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);
					valueLabel.gameObject.SetActive(true);
					break;
				case Type.Friend:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);
					valueLabel.gameObject.SetActive(true);
					// Already hidden by SetActiveChilds; SetReleaseSkillIcon returns early for
					// Friend, so it stays hidden.
					releaseSkillIcon.gameObject.SetActive( false );
					break;
				case Type.Item:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);
					newIcon.gameObject.SetActive(isNew);
					break;
				case Type.Setup:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);
					valueLabel.gameObject.SetActive(true);
					// SetEquipment below sets this label again from isEquipment, so it is only
					// shown for the equipped slot.
					equipmentLabel.gameObject.SetActive(true);
					lockIcon.gameObject.SetActive(true);
					SetEquipment(isEquipment);
					break;
				case Type.BuilderBase:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);
					valueLabel.gameObject.SetActive(true);
					lockIcon.gameObject.SetActive(true);
					SetEquipment(isEquipment);
					break;
				case Type.BuilderCheck:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);

					valueLabel.gameObject.SetActive(true);
					break;
				case Type.BuilderMaterial:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);

					valueLabel.gameObject.SetActive(true);
					lockIcon.gameObject.SetActive(true);
					SetEquipment(isEquipment);

					// An equipped card is already dimmed by SetEquipment; otherwise a locked card
					// is disabled. For example, locked and not equipped means SetEnabled(false),
					// the background is dimmed and taps are refused.
					if( !isEquipment ){
						SetEnabled(!Data.IsLock);
					}
					break;
				case Type.EvolutionBase:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);

					valueLabel.gameObject.SetActive(true);
					lockIcon.gameObject.SetActive(true);

					SetEquipment(isEquipment);
					// When the card can evolve, the OK mark is shown and SetEquipment(false) hides
					// the equipment label; the background is not dimmed on this type either way.
					if( CanEvolution(Data) ){
						evolutionOKIcon.gameObject.SetActive(true);
						SetEquipment(false);
					} else {
						evolutionOKIcon.gameObject.SetActive(false);
					}
					break;
				case Type.Sale:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);

					valueLabel.gameObject.SetActive(true);
					lockIcon.gameObject.SetActive(true);
					SetEquipment(isEquipment);
					if( !isEquipment ){
						SetEnabled(!Data.IsLock);
					}
					break;
				case Type.Reward:
					alignmentFrame.gameObject.SetActive(true);
					bulletTypeIcon.gameObject.SetActive(true);
					rarityIcon.gameObject.SetActive(true);

					newIcon.gameObject.SetActive(isNew);
					break;
			}
		}

		/// <summary>
		/// バリュー表示設定
		/// </summary>
		protected void SetValueLabel(SortType sortType){
			// Only the colour is reset on each call; effectStyle is only ever set, in the
			// max-level branch.
			valueLabel.effectColor = Color.black;
			switch( sortType ){
				case SortType.Attack:
					valueLabel.text = Data.Attack.ToString();
					break;
				case SortType.HP:
					valueLabel.text = Data.HP.ToString();
					break;
				default:
					// For example, Lv 40 with MaxLv 40 shows "Lv.40" with a red outline; Lv 39
					// keeps the black effect colour.
					valueLabel.text = "Lv." + Data.Lv.ToString();
					if( Data.MaxLv == Data.Lv ){
						valueLabel.effectStyle = UILabel.Effect.Outline;
						valueLabel.effectColor = Color.red;
					}
					break;
			}
		}

		/// <summary>
		/// 属性設定
		/// </summary>
		protected void SetAlignmentObject(Card data){
			// The frame name is built from a lookup table indexed by the enum's integer value, so
			// that value must lie inside the table.
			alignmentFrame.spriteName = "frame_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment];

			//フレームの色が変わったから、バレットタイプの取得し直し
			SetBulletTypeIcon(data);

		}

		/// <summary>
		/// ロック設定
		/// </summary>
		protected void SetLockIcon(bool isLock){
			if( isLock ){
				lockIcon.spriteName = "lock";
			} else {
				// An empty sprite name shows nothing, so unlocked cards have no lock mark even
				// when the child is active.
				lockIcon.spriteName = string.Empty;
			}
		}

		/// <summary>
		/// バレットアイコン設定
		/// </summary>
		protected void SetBulletTypeIcon(Card data){
			bulletTypeIcon.gameObject.SetActive(true);
			// The name combines alignment and bullet table entries as "inject_" + alignment + "_"
			// + bullet; material cards hide the icon after the name is set.
			bulletTypeIcon.spriteName = "inject_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment] + "_" + JallelixUtility.BulletTypeFileNames[(int)data.BulletType];

			if( data.IsMaterial ){
				bulletTypeIcon.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// レアリティアイコン設定
		/// </summary>
		protected void SetRarityIcon(Card data){
			// The mark and the background use the same rarity table entry with different prefixes.
			rarityIcon.spriteName = "rarity_" + JallelixUtility.RarityFileNames[(int)data.Rarity];
			rarityBG.spriteName = "inject_base_" + JallelixUtility.RarityFileNames[(int)data.Rarity];
		}

		/// <summary>
		/// カードアイコン設定
		/// </summary>
		protected void SetIcon(Card data){
			string spriteName = "icon_" + data.FileName.ToString();
			// IconManager finds the atlas holding this sprite name; if it returns null, the icon
			// keeps its previous atlas and sprite.
			UIAtlas iconAtlas = SingletonMonoBehaviour<IconManager>.Instance.GetCardIconAtlas(spriteName);

			if( iconAtlas != null ){
				cardIcon.atlas = iconAtlas;
				cardIcon.spriteName = spriteName;
			}
		}

		/// <summary>
		/// 限界突破出来るか
		/// </summary>
		protected bool IsLimit(Card data){
			// True only when limit breaks remain and the level is not below max. For example,
			// breaks 1 of 3 with Lv 50 of MaxLv 50 gives true, and Lv 49 gives false.
			if( !CanLimitBreak(data) ){
				return false;
			}

			if( data.MaxLv > data.Lv ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// 限界突破出来るか
		/// </summary>
		protected bool CanLimitBreak(Card Data){
			// Breaks remain while the count is below the maximum; a count equal to or above it
			// returns false.
			if( Data.LimitBreakCount >= Data.LimitBreakMax ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// 進化出来るか
		/// </summary>
		protected bool CanEvolution(Card Data){
			CanEvolutionResult result = CanEvolutionResult.Success;
			// Only the boolean is used; the reason written to result is discarded.
			return SingletonMonoBehaviour<GameManager>.Instance.Player.CanEvolution( Data.No, out result );
		}

		protected void SetLvMax( Card data ){
			// Enable first so the icon ends enabled unless the card has reached its full limit.
			SetEnabled(true);
			if( IsLimitLv(data) ){
				SetEnabled(false);
			}
		}

		protected bool IsLimitLv( Card data ){
			// Both must match exactly: maximum level and every limit break used.
			if( data.MaxLv == data.Lv &&
				data.LimitBreakCount == data.LimitBreakMax ){
				return true;
			}
			return false;
		}

		protected void SetReleaseSkillIcon(Card data){
			// Returning here leaves the key hidden as SetActiveChilds set it.
			if( type == Type.Friend ){
				//フレンド画面ではバレットのロックを表示しない
				return;
			}

			releaseSkillIcon.gameObject.SetActive( data.IsSealedBuffEnabled );
		}
	}
}

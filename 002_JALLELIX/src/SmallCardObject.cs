/*
 * A small card view built on CardObject. Awake sets the card type, finds child widgets by fixed
 * paths, and wires the body button (LargeButton) and the status panel (LabelBase) to tap, hold and
 * flick handlers that re-raise the public events. Initialize fills the view from a Data.Card:
 * leader mark, alignment frame and bullet icon, rarity sprites, state, type, evolution step, skill
 * icon and labels. The Type decides whether the status panel is tappable, which status pair is
 * shown, and whether flicks play a sound. Sprite names are composed from prefixes plus
 * JallelixUtility file-name tables indexed by enum values.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 小型のカードのクラス.
    /// </summary>
    public class SmallCardObject : CardObject
    {
        /// <summary>
        /// カードの見た目の種類.
        /// </summary>
        public enum State
        {
            /// <summary>
            /// 通常状態.
            /// </summary>
            Normal = 0,
            
            /// <summary>
            /// 選択状態.
            /// </summary>
            Selected,

            /// <summary>
            /// Num equals the number of states above it, 2.
            /// </summary>
            Num,
        }

        /// <summary>
        /// SmallCardObjectがどのような状況で使われるか.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// 何もしない モード.
            /// </summary>
            Normal = 0,

            /// <summary>
            /// カード交換モード.
            /// </summary>
            CardChange,

            /// <summary>
            /// デッキビルダー.
            /// </summary>
            Builder,

            /// <summary>
            /// 進化用表示.
            /// </summary>
            Evolution,

            /// <summary>
            /// Num equals the number of types above it, 4.
            /// </summary>
            Num,
        }

        /// <summary>
        /// 画面をフリックした時に呼ばれるイベント
        /// </summary>
        public event Action<GameObject, FLICK_DIRECTION> Flicked = (a, b) => { };

        /// <summary>
        /// 本体部分が押された時のイベント.
        /// </summary>
        public event Action<GameObject> TapedBody = (a) => { };

        /// <summary>
        /// ステータス部分が押された時のイベント.
        /// </summary>
        public event Action<GameObject> TapedStatusPanel = (a) => { };

        /// <summary>
        /// 長押し要求が受け付けられた時のイベント
        /// </summary>
        public event Action<GameObject> Holded =(a) => { };
        
        /// <summary>
        /// Reads and writes the Tag of the body button, which exists only after Awake.
        /// </summary>
        public object ButtonTag
        {
            get
            {
                return this.button.Tag;
            }
            set
            {
                this.button.Tag = value;
            }
        }

        /// <summary>有効か.</summary>
        public bool Enabled { get; protected set; }

        private UISprite leaderIcon;                  /// リーダーマークアイコン.
        private UISprite bulletTypeIcon;              /// カードの弾倉の属性アイコン.
        private UISprite alignmentFrame;              /// カードの外側のフレーム.
        private UISprite labelBase;                   /// カードにデータをつめる部分.
        private UISprite rarityIcon;                  /// レアリティアイコン.
        private UISprite rarityBG;                    /// レアリティ背景.
        private UILabel lowerLabel;                   /// 下部ステータスの数字.
        private UILabel memberNameLabel;              /// メンバーの名前.
        private UILabel cardNameLabel;                /// カードの名前.
        private UILabel upperLabel;                   /// 上部ステータスの数字.
        private UISprite upperIcon;                   /// 上部ステータスのアイコン.
        private UISprite lowerIcon;                   /// 下部ステータスのアイコン.
        private GameObject equipmentIcon;             /// セレクト中等を表すアイコン.
        private EvolutionObject evolutionObject;      /// 進化回数オブジェクト.
        private UISprite releaseSkillIcon;            /// 解放スキルアイコン.

        /// <summary>
        /// Deck number passed to the player's IsLeader check.
        /// </summary>
        private int deckNo;
        private TriggerButton button;                   /// 本体部分.
        private UISpriteButton spriteButton;            /// ステータスの部分.
        private State state;

        /// <summary>
        /// どのような状況で使われているのか.
        /// </summary>
        private Type type;

        protected override void Awake()
        {
            // The card type is set before base.Awake() runs, so it is already in place during the
            // base class's Awake.
            this.cardtype = CardType.SmallCard;
            base.Awake();

            // Every lookup below uses a fixed child path; each named child has to exist with the
            // requested component.
            this.leaderIcon = this.transform.FindChild("LeaderIcon")
                              .GetComponent<UISprite>();
            this.bulletTypeIcon = this.transform.FindChild("BulletTypeIcon")
                              .GetComponent<UISprite>();
            this.alignmentFrame = this.transform.FindChild("AlignmentFrame")
                              .GetComponent<UISprite>();
            this.labelBase = this.transform.FindChild("LabelBase")
                              .GetComponent<UISprite>();
            this.spriteButton = this.labelBase.GetComponent<UISpriteButton>();
            // The status panel reports taps to OnClickedStatusPanel and holds to OnHolded. Its
            // horizontal flicks go to OnFlick, which it shares with the body button.
            this.spriteButton.SetTapEvent(OnClickedStatusPanel, null, this.OnHolded);
            this.spriteButton.SetFlickEvent(this.OnFlick, NGUIButtonBase.FLICK_TYPE.HORIZON);
            this.rarityIcon = this.transform.FindChild("RarityIcon")
                            .GetComponent<UISprite>();
            this.lowerLabel = this.labelBase.transform.FindChild(
                                "LowerStatusBase/Label")
                              .GetComponent<UILabel>();
            this.memberNameLabel = this.labelBase.transform.FindChild(
                                    "MemberNameLabel")
                              .GetComponent<UILabel>();
            this.cardNameLabel = this.labelBase.transform.FindChild(
                                  "CardNameLabel")
                              .GetComponent<UILabel>();
            this.upperLabel = this.labelBase.transform.FindChild(
                                "UpperStatusBase/Label")
                              .GetComponent<UILabel>();
            this.equipmentIcon = this.labelBase.transform.FindChild(
                                "Cursor").gameObject;
            this.upperIcon = this.labelBase.transform.FindChild(
                                "UpperStatusBase/Mark")
                              .GetComponent<UISprite>();
            this.lowerIcon = this.labelBase.transform.FindChild(
                                "LowerStatusBase/Mark")
                              .GetComponent<UISprite>();
            this.button = this.transform.FindChild("LargeButton")
                              .GetComponent<TriggerButton>();
            // Body and status panel share OnHolded and OnFlick. Every handler raises its event
            // with this card's GameObject rather than sender, so listeners cannot tell which part
            // was used.
            this.button.SetTapEvent(this.OnClickedBody, null, this.OnHolded);
            this.button.SetFlickEvent(this.OnFlick, NGUIButtonBase.FLICK_TYPE.HORIZON);
            // The card image and the body button are on the same LargeButton child.
            this.cardSprite = this.transform.FindChild("LargeButton")
                              .GetComponent<UI2DSprite>();
            this.evolutionObject = this.transform.FindChild("EvolutionFrame")
                              .GetComponent<EvolutionObject>();
            this.rarityBG = this.transform.FindChild("SmallCardBG")
                              .GetComponent<UISprite>();
            this.releaseSkillIcon = this.transform.FindChild("ReleseKeyIcon")
                              .GetComponent<UISprite>();
        }

        /// <summary>
        /// 初期化処理.
        /// </summary>
        /// <param name="data">対象カードデータ.</param>
        /// <param name="type">SmallCardObjectがどのような状況で使われるか.</param>
        public void Initialize(Data.Card data, int deckNo, Type type = Type.Normal)
        {
            // base.Initialize runs first; the leader check below reads this.Data.No after it.
            base.Initialize(data);
            this.gameObject.SetActive(true);
            this.deckNo = deckNo;
            // Hidden first so a reused card does not keep a leader mark. Because the type tests
            // come first in the condition, IsLeader is only asked for the Normal and CardChange
            // types.
            this.leaderIcon.gameObject.SetActive(false);

            // 進化演出の時・ビルドの時以外に、リーダーカードなら、リーダーアイコンを付ける
            if (type != Type.Evolution && 
                type != Type.Builder &&
                SingletonMonoBehaviour<GameManager>.Instance.Player.IsLeader(
                                        this.Data.No, 
                                        this.deckNo) == true)
            {
                this.leaderIcon.gameObject.SetActive(true);
            }

            this.SetAlignmentObject(data);
            this.SetRarityIcon(data);

            this.SetState(State.Normal);
            // SetType must come before SetLabels, because SetLabels calls SetStatusData, which
            // reads this.type to force the level view for Evolution.
            this.SetType(type);
            this.SetEvolutionObject(data);
            this.SetReleaseSkillIcon(data);
            this.SetLabels(data);
        }

        /// <summary>
        /// 解放スキルアイコン表示処理.
        /// </summary>
        private void SetReleaseSkillIcon(Data.Card data)
        {
            // The icon is shown exactly when IsSealedBuffEnabled is true.
            this.releaseSkillIcon.gameObject.SetActive(data.IsSealedBuffEnabled);
        }

        /// <summary>
        /// 進化回数オブジェクトの設定
        /// </summary>
        /// <param name="data">対象データ</param>
        private void SetEvolutionObject(Data.Card data)
        {
            this.evolutionObject.SetEvolutionStep(data.EvolutionStep);
        }

        /// <summary>
        /// SmallCardObjectがどのような状況で使われるか.
        /// </summary>
        /// <param name="type">SmallCardObjectがどのような状況で使われるか.</param>
        public void SetType(Type type)
        {
            // Only CardChange enables the status panel button and shows the Cursor child; every
            // other type disables and hides both.
            this.type = type;

            if (this.type == Type.CardChange)
            {
                this.spriteButton.Enable = true;
                equipmentIcon.SetActive(true);
            }
            else
            {
                this.spriteButton.Enable = false;
                equipmentIcon.SetActive(false);
            }
        }

        /// <summary>
        /// オブジェクトの見た目の状態を切り替える.
        /// </summary>
        /// <param name="state">状態.</param>
        public void SetState(State state)
        {
            // Only stores the state; nothing here changes the card's look. OnClickedBody reads it
            // to toggle.
            this.state = state;
        }

        /// <summary>有効かを設定.</summary>
        public void SetEnabled(bool enabled)
        {
            // Only the tint changes: white when enabled, GameManager's IconDisableColor otherwise.
            // The buttons stay as they were.
            Enabled = enabled;
            if(Enabled)
            {
                cardSprite.color = Color.white;
            }
            else
            {
                cardSprite.color = SingletonMonoBehaviour<GameManager>.Instance.MetaProperties.IconDisableColor;
            }
        }

        /// <summary>
        /// ステータスのデータを設定.
        /// </summary>
        public void SetStatusData(Data.Card data)
        {
            // The Evolution type always shows level and reload; every other type follows the
            // player's SelectedViewType.
            if (this.type == Type.Evolution)
            {
                SetStatusData(SmallCardViewType.Lv, data);
            }
            else
            {
                // ビューの切り替え.
                SetStatusData(SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedViewType, data);
            }
        }

        /// <summary>
        /// ステータスのデータを設定.
        /// </summary>
        /// <param name="type">ステータスの種類.</param>
        /// <param name="data">設定したいカード情報.</param>
        private void SetStatusData(SmallCardViewType type, Data.Card data)
        {
            // Lv shows level over reload count; any other view type shows HP over attack, each
            // with matching mark sprites.
            if (type == SmallCardViewType.Lv)
            {
                upperLabel.text = data.Lv.ToString();
                lowerLabel.text = data.BulletData.ReloadCount.ToString();
                upperIcon.spriteName = "mark_level";
                lowerIcon.spriteName = "mark_reroad";
            }
            else
            {
                upperLabel.text = data.HP.ToString();
                lowerLabel.text = data.Attack.ToString();
                upperIcon.spriteName = "mark_hp";
                lowerIcon.spriteName = "mark_attack";
            }
        }
        
        /// <summary>
        /// ラベルのデータを設定.
        /// </summary>
        /// <param name="data">データ.</param>
        private void SetLabels(Data.Card data)
        {
            // Names come from the card's master data and its member data, then the two status
            // numbers are filled.
            cardNameLabel.text = data.Data.card_name;
            memberNameLabel.text = data.MemberData.name;
            
            SetStatusData(data);
        }

        /// <summary>
        /// アライメントのオブジェクト設定.
        /// </summary>
        /// <param name="data">対象カードデータ.</param>
        protected void SetAlignmentObject(Data.Card data)
        {
            // The frame is frame_ plus the alignment entry. The bullet icon is inject_ plus that
            // same alignment entry, an underscore and the bullet type entry.
            alignmentFrame.spriteName = "frame_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment];
            SetBulletTypeIcon(data);
        }
        
        /// <summary>
        /// 弾倉属性のオブジェクト設定.
        /// </summary>
        /// <param name="data">対象弾倉データ.</param>
        protected void SetBulletTypeIcon(Data.Card data)
        {
            bulletTypeIcon.spriteName = "inject_" + JallelixUtility.AlignmentTypeFileNames[(int)data.Alignment]
            + "_" + JallelixUtility.BulletTypeFileNames[(int)data.BulletType];
        }

        /// <summary>
        /// レアリティオブジェクトの設定.
        /// </summary>
        protected void SetRarityIcon(Data.Card data)
        {
           // Both rarity sprites use the same RarityFileNames entry, one with the rarity_ prefix
           // and one with smallcard_base_.
           rarityIcon.spriteName = "rarity_" + JallelixUtility.RarityFileNames[(int)data.Rarity];
           rarityBG.spriteName = "smallcard_base_" + JallelixUtility.RarityFileNames[(int)data.Rarity];
        }

        /// <summary>
        /// 本体部分がクリックされた時に呼ばれる.
        /// </summary>
        private void OnClickedBody(GameObject sender)
        {
            // Each body tap flips the state between Normal and Selected and turns the body
            // button's sound off before TapedBody is raised.
            SetState(state == State.Selected ? State.Normal : State.Selected);
            
            button.IsSePlay = false;
            TapedBody(this.gameObject);
        }

        /// <summary>ステータスがクリックされた時に呼ばれる.</summary>
        private void OnClickedStatusPanel(GameObject sender)
        {
            // The status panel tap turns sound on for the body button, not for the status panel's
            // own button.
            button.IsSePlay = true;
            TapedStatusPanel(this.gameObject);
        }

        /// <summary>長押し要求が受け付けられた時に呼ばれる</summary>
        private void OnHolded(GameObject sender)
        {
            button.IsSePlay = true;
            Holded(this.gameObject);
        }

        /// <summary>フリックされた時に呼ばれる</summary>
        private void OnFlick(GameObject sender, FLICK_DIRECTION dir)
        {
            // Flicks play the button sound only for the Normal and CardChange types. Builder and
            // Evolution flick silently, and Flicked is raised in every case.
            if (type == Type.Normal || type == Type.CardChange)
            {
                button.IsSePlay = true;
            }
            else
            {
                button.IsSePlay = false;
            }
            Flicked(this.gameObject, dir);
        }
    }
}

/*
 * Shows the player's decks as pages named Deck1 to DeckN inside a centering scroll view, with a
 * radio row, left and right arrows and a "第n班" label. Awake wires each page's DeckControl events
 * and hides the pages; Start restores the saved deck index and shows them.
 * InitializeAllDeckControl then enables the pager and moves it to the saved deck. ChangePage locks
 * the container and sets IsPageChanging until OnPageChangeFinished releases both. Each completed
 * centering writes the deck index back to Player.SelectedDeckIndex and raises the selected-deck
 * notification.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
namespace JALLELIX
{
    public sealed class SelectDeckController : SelectDeckControllerBase
    {
        /// <summary>
        /// ページ遷移している時。
        /// </summary>
        public bool IsPageChanging { get; private set; }

        /// <summary>
        /// 選択したデッキの番号
        /// </summary>
        public int SelectedDeckIndex
        {
            // Returns 0 before Awake assigns the radio controller, instead of throwing.
            get
            {
                // ReferenceExcption 回避
                if (radioButtonController == null)
                {
                    return 0;
                }
                return radioButtonController.SelectedIndex;
            }
        }
        /// <summary>
        /// メンバー入れ替え終了イベント.
        /// </summary>
        public event System.Action<GameObject> ReplaceedMember = delegate { };

        /// <summary>
        /// スモールカード表示タイプ変更イベント.
        /// </summary>
        public event System.Action ChangeSmallCardViewType = delegate { };

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            radioButtonController = transform.FindChild("SelectDeckPanel/RadioButtonRoot").GetComponent<RadioButtonController>();
            UISpriteButton button = transform.FindChild("SelectDeckPanel/LeftButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedButton);
            button.Tag = -1;
            button = transform.FindChild("SelectDeckPanel/RightButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedButton);
            button.Tag = 1;

            pageLabel = transform.FindChild("SelectDeckPanel/DeckNumBase/DeckNum").GetComponent<UILabel>();
            pager = transform.FindChild("ScrollView").GetComponent<UICenterOnChild>();

            // The pager stays disabled until InitializeAllDeckControl attaches its callbacks and
            // enables it.
            pager.enabled = false;
            for (int i = 0; i < JallelixProperty.DeckNum; ++i)
            {
                // Children must be named Deck1 to DeckN, because OnPageChanged parses the number
                // back out of the name.
                Transform childDeckPanel = pager.transform.FindChild("Deck" + (i + 1).ToString()).transform;
                childControlList.Add(childDeckPanel);
                // Every page starts hidden; Start shows them after the radio state is restored.
                childDeckPanel.gameObject.SetActive(false);

                TriggerButton trigger = childDeckPanel.GetComponent<TriggerButton>();
                trigger.IsSePlay = false;

                trigger.SetFlickEvent(OnFlickButton, NGUIButtonBase.FLICK_TYPE.HORIZON);

                DeckControl deckControl = childDeckPanel.GetComponent<DeckControl>();
                deckControl.FlickedButton += OnFlickButton;
                // Selection changes are forwarded unchanged, card replacement raises
                // ReplaceedMember, and a view-type change refreshes all decks.
                deckControl.SelectedIndexChanged += OnSelectedCardIndexChange;
                deckControl.ReplaceCard += OnReplaceCard;
                deckControl.ChangeSmallCardViewType += OnChangeSmallCardViewType;
            }

            OrganizationController owner = GameObject.Find("PanelRoot").GetComponent<OrganizationController>();
            if (owner != null)
            {
                // Only the member-replaced event is used here, and it refreshes the currently
                // selected deck.
                owner.MemberReplaced += OnMemberReplaced;
            }
            IsPageChanging = false;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            List<UISpriteButton> radioButtonList = new List<UISpriteButton>();
            for (int i = 0; i < JallelixProperty.DeckNum; ++i)
            {
                string radioButtonName = "SelectDeckPanel/RadioButtonRoot/Grid/RadioButton" + (i + 1).ToString();
                UISpriteButton radioButton = transform.FindChild(radioButtonName).GetComponent<UISpriteButton>();
                radioButtonList.Add(radioButton);
            }

            // Restores the radio selection to the deck chosen last time.
            radioButtonController.SetRadioButtons(GameManager.Instance.Player.SelectedDeckIndex, radioButtonList);
            childControlList[GameManager.Instance.Player.SelectedDeckIndex].gameObject.SetActive(true);

            // All deck pages become active so the pager can center any of them.
            SetActiveDeckControl(true);
            SetPageLabel(radioButtonController.SelectedIndex);

            pager.gameObject.SetActive(true);

            OrganizationController owner = GameObject.Find("PanelRoot").GetComponent<OrganizationController>();
            if (owner != null && owner.CurrentMode == OrganizationController.Mode.Edit)
            {
                // In edit mode the panel's y position is set to 0, keeping x and z.
                transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
            }
        }

        /// <summary>
        /// スモールカード表示タイプ変更イベント.
        /// </summary>
        private void OnChangeSmallCardViewType()
        {
            // Refreshes every deck's cards first, then re-raises the event to this controller's
            // listeners.
            ChangeViewTypeAllSmallCard();
            ChangeSmallCardViewType();
        }

        /// <summary>
        /// Changes the type of all small card.
        /// </summary>
        public void ChangeViewTypeAllSmallCard()
        {
            for (int i = 0; i < childControlList.Count; ++i)
            {
                childControlList[i].GetComponent<DeckControl>().ChangeViewTypeAllSmallCard();
            }
        }

        /// <summary>
        /// Load this instance.
        /// </summary>
        public void Load()
        {
            for (int i = 0; i < childControlList.Count; ++i)
            {
                childControlList[i].GetComponent<DeckControl>().InitializeAllSmallCard();
            }
        }

        /// <summary>
        /// Initializes the deck control.
        /// </summary>
        public void InitializeAllDeckControl()
        {
            // Removing before adding keeps exactly one subscription of each handler, even if this
            // method runs more than once.
            pager.onCenter -= OnPageChanged;
            pager.onFinished -= OnPageChangeFinished;

            pager.onCenter += OnPageChanged;
            pager.onFinished += OnPageChangeFinished;
            pager.enabled = true;

            // Moves to the saved deck through ChangePage, which locks the container until
            // centering finishes.
            ChangePage(GameManager.Instance.Player.SelectedDeckIndex);
        }

        /// <summary>
        /// Raises the page changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnPageChanged(GameObject sender)
        {
            // オープン時、初回チェックフラグをチェックと
            if (isFirst)
            {
                // During the first positioning, centering does not change the selected deck.
                return;
            }

            // "Deck2" becomes 2, then index 1. That index is saved to the player, so the next
            // Start restores it.
            int selectdPageIndex = int.Parse(sender.name.Replace("Deck", string.Empty));

            radioButtonController.SelectedIndex = selectdPageIndex - 1;
            SetPageLabel(radioButtonController.SelectedIndex);
            GameManager.Instance.Player.SelectedDeckIndex = radioButtonController.SelectedIndex;

            OnSelectedDeckChanged(gameObject);
        }

        /// <summary>
        /// Raises the page change finished event.
        /// </summary>
        protected override void OnPageChangeFinished()
        {
            if (isFirst)
            {
                // On the first finish, isFirst is cleared and the pager moves to the saved deck
                // again.
                isFirst = false;
                ChangePage(GameManager.Instance.Player.SelectedDeckIndex);
            }

            // Clears the flag and the container lock that ChangePage set.
            IsPageChanging = false;
            GameManager.Instance.SetEnabledLockContainer(false);
        }

        /// <summary>
        /// Raises the small card replace event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnSelectedCardIndexChange(GameObject sender)
        {
            OnSelectedCardIndexChanged(sender);
        }

        /// <summary>
        /// Raises the member replaced event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnMemberReplaced(GameObject sender)
        {
            // Only the selected deck's page is refreshed after a member replacement.
            DeckControl deckControl = childControlList[SelectedDeckIndex].GetComponent<DeckControl>();
            deckControl.UpdateSelectedSmallCard();
        }

        /// <summary>
        /// Raises the replace card event.
        /// </summary>
        /// <param name="oldIndex">Old index.</param>
        /// <param name="newIndex">New index.</param>
        private void OnReplaceCard(int oldIndex, int newIndex)
        {
            // The old and new indices are not passed on; listeners receive this controller's
            // object.
            ReplaceedMember(gameObject);
        }

        #region ButtonEvent

        /// <summary>
        /// Raises the tap button event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnTapedButton(GameObject sender)
        {
            if (GameManager.Instance.IsFade())
            {
                return;
            }

            UISpriteButton button = sender.GetComponent<UISpriteButton>();
            int buttonTag = (int)button.Tag;

            // Adds -1 or +1 from the arrow's tag; for example, deck index 0 with the right arrow
            // moves to index 1.
            radioButtonController.SelectedIndex = radioButtonController.SelectedIndex + buttonTag;
            ChangePage(radioButtonController.SelectedIndex);
        }

        /// <summary>
        /// Sets the deacivated deck.
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        public void SetActiveDeckControl(bool active)
        {
            for (int i = 0; i < childControlList.Count; ++i)
            {
                childControlList[i].gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Sets all small catd type.
        /// </summary>
        /// <param name="type">Type.</param>
        public override void SetAllSmallCatdType(SmallCardObject.Type type)
        {
            // Only the selected deck's page gets the new type.
            childControlList[SelectedDeckIndex].GetComponent<DeckControl>().SetAllSmallCardType(type);
        }

        #endregion
        /// <summary>
        /// Sets the page number.
        /// </summary>
        /// <param name="index">Index.</param>
        protected override void SetPageLabel(int index)
        {
            // Index 0 shows "第1班".
            pageLabel.text = "第" + (index + 1).ToString() + "班";
        }

        /// <summary>
        /// Changes the page.
        /// </summary>
        /// <param name="pageIndex">Page index.</param>
        protected override void ChangePage(int pageIndex)
        {
            // The lock is set before the move starts and is released in OnPageChangeFinished.
            GameManager.Instance.SetEnabledLockContainer(true);

            IsPageChanging = true;
            base.ChangePage(pageIndex);
        }

    }
}

/*
 * Pages through one deck's reserve members, four cards to a ReserveGroupControl page, inside a
 * centering scroll view, with a radio-button row and an "n/total" label tracking the visible page.
 * Initilaize builds the pages from the reserve count, and Activate sets the deck number and
 * reloads every page. A card tapped on a page comes up through SelectedIndexChanged, is turned
 * into a deck-wide reserve index, clears selection on the other pages and is passed on to the
 * owner. Owner events for member replacement, deck change and mode change refresh the pages or
 * reset the selection.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 控え管理コントローラー.
    /// </summary>
    public sealed class ReserveMembersController : SelectDeckControllerBase
    {

        /// <summary>
        /// The deck no.
        /// </summary>
        private int deckNo;

        /// <summary>
        /// Gets the control deck.
        /// </summary>
        /// <value>The control deck.</value>
        private Data.DeckMembers ReserveData
        {
            get
            {
                // deckNo stays 0 until Activate assigns it, so Initilaize, if run first, counts
                // pages from the first entry of DeckMembersList.
                return GameManager.Instance.Player.DeckMembersList[deckNo];
            }
        }

        /// <summary>
        /// ページ数.
        /// </summary>
        private int pageNum;

        /// <summary>
        /// 編成コントローラー.
        /// </summary>
        private OrganizationController organizationController;

        /// <summary>
        /// 現在表示ページのページ番号.
        /// </summary>
        /// <value>The index of the current page.</value>
        public int CurrentPageNo
        {
            get
            {
                return radioButtonController.SelectedIndex;
            }
        }

        /// <summary>
        /// 選択中のカード番号.
        /// </summary>
        /// <value>The index of the selected card.</value>
        public int SelectedCardIndex { get; private set; }

        /// <summary>
        /// 選択したデッキメンバー.
        /// </summary>
        /// <value>The selected deck member.</value>
        public Data.DeckMember SelectedDeckMember
        {
            get
            {
                // Yields null both for the -1 "nothing selected" value and for an index past the
                // end of the list, for example after the list shrinks.
                if (SelectedCardIndex < 0 || ReserveData.Count <= SelectedCardIndex)
                {
                    return null;
                }
                return ReserveData[SelectedCardIndex];
            }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Awake resolves the pager, label and radio controller, which Initilaize and Activate
            // use later.
            radioButtonController = transform.FindChild("RadioButtonRoot").GetComponent<RadioButtonController>();

            pageLabel = transform.FindChild("GuidanceBase/PageLabel").GetComponent<UILabel>();
            pager = transform.FindChild("ScrollView").GetComponent<UICenterOnChild>();
            // onCenter fires whenever a page becomes centered and drives the label and selection
            // reset. onFinished only handles the first centering.
            pager.onCenter += OnPageChanged;
            pager.onFinished += OnPageChangeFinished;

            // -1 is the "no card selected" value that every reset in this class uses.
            SelectedCardIndex = -1;

            OrganizationController owner = GameObject.Find("PanelRoot").GetComponent<OrganizationController>();
            // These owner events keep the pages in step with edits made in the rest of the
            // organization screen.
            owner.MemberReplaced += OnMemberReplaced;
            owner.DeckChanged += OnDeckChanged;

            UISpriteButton button = transform.FindChild("ButtonPanel/LeftButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedButton);
            // The tag is the page step that OnTapedButton adds to the radio index: -1 for the left
            // arrow and +1 for the right arrow.
            button.Tag = -1;
            button = transform.FindChild("ButtonPanel/RightButton").GetComponent<UISpriteButton>();
            button.SetTapEvent(this.OnTapedButton);
            button.Tag = 1;

            organizationController = GameObject.Find("PanelRoot").GetComponent<OrganizationController>();

            if (organizationController != null)
            {
                // A mode change switches how every reserve card is displayed.
                organizationController.ModeChanged += OnOrganizationControllerModeChanged;
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// コントローラのセットアップ.
        /// </summary>
        public void Initilaize()
        {
            // 控え枚数から、ページ数を決定
            pageNum = (ReserveData.Count / ReserveGroupControl.ReserveGroupMax);
            // Ceiling division: 9 reserves give 9/4 = 2 with remainder 1, so 3 pages. 8 reserves
            // give exactly 2, and 0 reserves give 0 pages.
            if ((ReserveData.Count % ReserveGroupControl.ReserveGroupMax) > 0) pageNum++;

            ReserveGroupControl deckControlObject = Resources.Load<ReserveGroupControl>("Meta/CardScene/ReserveGroupControl");

            for (int i = 0; i < pageNum; i++)
            {
                // The name carries the 1-based page number. ReserveGroupControl.Start parses it
                // into PageNo and startIndex, and OnPageChanged parses it again, so the
                // "ReserveGroupControl" + number format must stay as it is.
                string deckControlName = "ReserveGroupControl" + (i + 1).ToString();

                ReserveGroupControl instance = Instantiate(deckControlObject);
                instance.name = deckControlName;
                instance.transform.SetParent(pager.transform, false);
                // Pages sit 640 units apart horizontally, so page index 2 is at x = 1280.
                instance.transform.localPosition = new Vector3(640f * i, -16, 1f);
                childControlList.Add(instance.transform);

                TriggerButton trigger = instance.GetComponent<TriggerButton>();
                // The trigger's own sound is turned off because OnPageChanged plays the flick
                // sound once per page change.
                trigger.IsSePlay = false;

                trigger.SetFlickEvent(OnFlickButton, NGUIButtonBase.FLICK_TYPE.HORIZON);
                instance.FlickedButton += OnFlickButton;
                instance.SelectedIndexChanged += OnSelectedCardIndexChange;
            }

            // Restores the reserve page saved in CardTopRestoreData, then resets it to 0 so the
            // restore applies only to this setup.
            radioButtonController.SetRadioButtons(GameManager.Instance.Player.CardTopRestoreData.SelectedReservePage, pageNum, false);
            GameManager.Instance.Player.CardTopRestoreData.SelectedReservePage = 0;
            SetPageLabel(radioButtonController.SelectedIndex);
        }

        /// <summary>
        /// 有効化時、現在のデッキナンバーを受け取り
        /// </summary>
        /// <param name="deckNo">Deck no.</param>
        public void Activate(int deckNo)
        {
            gameObject.SetActive(true);

            this.deckNo = deckNo;

            // With zero pages, indexing childControlList by CurrentPageNo would fail, so centering
            // is skipped.
            if (childControlList.Count > 0)
            {
                pager.CenterOn(childControlList[CurrentPageNo]);
            }

            for (int i = 0; i < childControlList.Count; i++)
            {
                ReserveGroupControl reserveControl = childControlList[i].GetComponent<ReserveGroupControl>();
                // Each page reloads its cards from the new deck and clears its own selection
                // frame.
                reserveControl.Initialize(deckNo);
            }
        }

        /// <summary>
        /// Changes the type of all small card.
        /// </summary>
        public void ChangeViewTypeAllSmallCard()
        {
            for (int i = 0; i < childControlList.Count; i++)
            {
                ReserveGroupControl reserveControl = childControlList[i].GetComponent<ReserveGroupControl>();
                reserveControl.ChangeViewTypeAllSmallCard();
            }
        }

        #region -- EventMethod ----

        /// <summary>
        /// Raises the deck changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnDeckChanged(GameObject sender)
        {
            // デッキ変更時に現在のデッキナンバー取得
            OrganizationController owener = sender.GetComponent<OrganizationController>();

            // A deck change re-runs Activate with the owner's current deck, which reloads every
            // page.
            Activate(owener.CurrentDeckNo);
        }

        /// <summary>
        /// Raises the member replaced event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnMemberReplaced(GameObject sender)
        {
            for (int i = 0; i < childControlList.Count; i++)
            {
                ReserveGroupControl reserveControl = childControlList[i].GetComponent<ReserveGroupControl>();
                // UpdateSmallCard re-reads the data and clears each page's selection, so the
                // deck-wide index is reset to match.
                reserveControl.UpdateSmallCard();
            }

            SelectedCardIndex = -1;
        }

        /// <summary>
        /// Raises the page changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnPageChanged(GameObject sender)
        {
            // Centering callbacks during the initial positioning are ignored until
            // OnPageChangeFinished clears isFirst.
            if (isFirst || sender == null)
            {
                return;
            }

            // "ReserveGroupControl3" becomes 3, and then radio index 2.
            int selectdPageIndex = int.Parse(sender.name.Replace("ReserveGroupControl", string.Empty));

            radioButtonController.SelectedIndex = selectdPageIndex - 1;
            SetPageLabel(radioButtonController.SelectedIndex);

            // 選択しているCardを選択していないページから切り替えた場合に解除
            SelectedCardIndex = -1;

            // This flick sound replaces the trigger sounds that Initilaize turned off.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_FLICK);
        }

        /// <summary>
        /// Raises the page change finished event.
        /// </summary>
        protected override void OnPageChangeFinished()
        {
            if (isFirst)
            {
                // After the first centering ends, this recenters on the restored page and clears
                // isFirst, so later centerings update the label and selection.
                pager.CenterOn(childControlList[CurrentPageNo]);
                isFirst = false;
            }
        }

        /// <summary>
        /// Raises the small card replace event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnSelectedCardIndexChange(GameObject sender)
        {
            // The sender is the page that raised SelectedIndexChanged, so its SelectedIndex is
            // page-local (0–3).
            ReserveGroupControl reserveControl = sender.GetComponent<ReserveGroupControl>();

            // 解除送られて来た場合
            if (reserveControl.SelectedIndex == -1)
            {
                // A deselection from the page clears both the deck-wide index and the page's
                // frame.
                SelectedCardIndex = -1;
                reserveControl.CancelReserveSelected();
            }
            else
            {
                // Turns a page slot into a reserve-list index: slot 2 on PageNo 1 gives 2 + 1*4 =
                // 6, which SelectedDeckMember then reads.
                SelectedCardIndex = reserveControl.SelectedIndex + (reserveControl.PageNo * ReserveGroupControl.ReserveGroupMax);

                // 受け取ったページ番号以外のグループの選択を解除.
                for (int i = 0; i < childControlList.Count; i++)
                {
                    // Clearing every other page keeps at most one card selected across all reserve
                    // pages.
                    if (reserveControl.PageNo != i)
                    {
                        childControlList[i].GetComponent<ReserveGroupControl>().CancelReserveSelected();
                    }
                }
            }

            // オーナーに選択combo送信
            OnSelectedCardIndexChanged(gameObject);
        }

        #endregion

        /// <summary>
        /// Sets the deacivated deck.
        /// </summary>
        /// <param name="active">If set to <c>true</c> active.</param>
        public void SetDeckActive(bool active)
        {
            for (int i = 0; i < childControlList.Count; i++)
            {
                childControlList[i].gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// Sets the page number.
        /// </summary>
        /// <param name="currentPage">Current page.</param>
        protected override void SetPageLabel(int currentPage)
        {
            // For example, page index 0 with pageNum 3 shows "1/3".
            pageLabel.text = (currentPage + 1).ToString() + "/" + pageNum.ToString();
        }

        /// <summary>
        /// 現在テーブルにいるプレイヤーの控えと場にいるプレイヤーの入れ替え.
        /// </summary>
        public void UpdateSelectedCard(int resrveIndex, int selectIndex, int deckOrder)
        {
            // 現在のデッキから場にいたプレイヤーを控えにいたプレイヤーの場所に交換
            GameManager.Instance.Player.DeckList[deckOrder][resrveIndex].Order = DeckOrder.Reserve;

            // 現在の控えから控えにいたプレイヤーを場にいたプレイヤーの場所に交換
            ReserveData[selectIndex].Order = (DeckOrder)resrveIndex;

            // Runs after both Order values are rewritten, so SetDeck sees the reserve member
            // already carrying its new field order. resrveIndex serves both as the position in
            // DeckList and as the DeckOrder value.
            ReserveData.SetDeck(selectIndex);
        }

        /// <summary>
        /// Sets all small catd type.
        /// </summary>
        /// <param name="type">Type.</param>
        public override void SetAllSmallCatdType(SmallCardObject.Type type)
        {
            for (int i = 0; i < childControlList.Count; i++)
            {
                // Applies the type to every page, not only the visible one.
                childControlList[i].GetComponent<ReserveGroupControl>().SetAllSmallCardType(type);
            }
        }
        #region ButtonEvent

        /// <summary>
        /// Raises the tape button event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void OnTapedButton(GameObject sender)
        {
            // Arrow taps are ignored while a fade is in progress.
            if (GameManager.Instance.IsFade())
            {
                return;
            }

            UISpriteButton button = sender.GetComponent<UISpriteButton>();
            int buttonTag = (int)button.Tag;

            // Moving from page 1 with the right arrow (+1) selects page 2 and centers it.
            // OnPageChanged then updates the label and plays the sound.
            radioButtonController.SelectedIndex = radioButtonController.SelectedIndex + buttonTag;
            pager.CenterOn(childControlList[radioButtonController.SelectedIndex]);
        }

        private void OnOrganizationControllerModeChanged(GameObject sender)
        {
            // Top mode shows the cards normally and drops the selected index. Any other mode shows
            // the card-change type.
            if (organizationController.CurrentMode == OrganizationController.Mode.Top)
            {
                SetAllSmallCatdType(SmallCardObject.Type.Normal);
                CancelSelectedCard();
            }
            else
            {
                SetAllSmallCatdType(SmallCardObject.Type.CardChange);
            }
        }

        #endregion

        /// <summary>
        /// 選択枚数を解除.
        /// </summary>
        private void CancelSelectedCard()
        {
            // Only the controller-level index is cleared. The pages' selection frames are left as
            // they are.
            SelectedCardIndex = -1;
        }
    }
}

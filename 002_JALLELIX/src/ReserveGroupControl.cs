using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 控え4枚分のカード群.
    /// </summary>
    public class ReserveGroupControl : DeckControlBase
    {

        /// <summary>
        /// 控え一覧表示ページ毎の最大枚数.
        /// </summary>
        public const int ReserveGroupMax = 4;

        /// <summary>
        /// 一覧表示ページ毎のスモールカードの開始番号.
        /// </summary>
        private int startIndex;

        /// <summary>
        /// 選択インジケーター.
        /// </summary>
        private SelectFrameControl selectFrameControl;

        /// <summary>
        /// Gets or sets the page no.
        /// </summary>
        /// <value>The page no.</value>
        public int PageNo { get; private set; }

        /// <summary>
        /// Gets the control deck.
        /// </summary>
        /// <value>The control deck.</value>
        private Data.DeckMembers ReserveData
        {
            get
            {
                return GameManager.Instance.Player.DeckMembersList[deckNo];
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Page number comes from the object's own name, so a group must be named
            // "ReserveGroupControl" plus a 1-based number; "ReserveGroupControl2" gives PageNo 1
            // and startIndex 4. Any other name makes int.Parse throw.
            PageNo = int.Parse(name.Replace("ReserveGroupControl", string.Empty)) - 1;
            // First reserve slot shown by this page: page 0 shows members 0-3, page 1 shows 4-7,
            // and so on.
            startIndex = PageNo * ReserveGroupMax;

            selectFrameControl = transform.FindChild("SelectedFrame").GetComponent<SelectFrameControl>();

            // One prefab is loaded once and cloned for each slot that holds a member.
            SmallCardObject smallCard = Resources.Load<SmallCardObject>("Meta/Card/SmallCard");

            for (int i = 0; i < ReserveGroupMax; i++)
            {
                string blankSmallCardName = "BlankSmallCard" + i.ToString();

                BlankSmallCard blankCard = transform.FindChild(blankSmallCardName).GetComponent<BlankSmallCard>();
                // On the last page, slots past the end of the reserve list hide their blank
                // placeholder and get no small card. smallCardList therefore holds only the filled
                // slots, in slot order.
                if (ReserveData.Count <= (startIndex + i))
                {
                    blankCard.gameObject.SetActive(false);
                    continue;
                }
                blankCard.SetName(ReserveData[startIndex + i].Name);

                string cardName = "SmallCard" + i.ToString();

                // Each small card gets handlers for flick, tap, hold and status-panel tap before
                // it joins smallCardList, so every card in the list raises the same events.
                SmallCardObject instance = Instantiate(smallCard);
                instance.name = cardName;
                instance.Flicked += OnFlickButton;
                instance.TapedBody += OnTapButton;
                instance.Holded += OnHoldButton;
                instance.TapedStatusPanel += OnTapedCardChangeButton;
                smallCardList.Add(instance);

                instance.transform.SetParent(transform, false);
                // Placed 72 units below its placeholder; a placeholder at (100, 40) puts the card
                // at (100, -32).
                instance.transform.localPosition = new Vector3(blankCard.transform.localPosition.x,
                                                                blankCard.transform.localPosition.y - 72f);

                // ButtonTag is the slot within this page (0-3), not the reserve index; handlers
                // add startIndex to get the position in the list.
                instance.ButtonTag = i;
            }

        }

        /// <summary>
        /// Raises the taped card change button event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnTapedCardChangeButton(GameObject sender)
        {
            var smallCard = sender.GetComponent<SmallCardObject>();
            var cardIndex = (int)smallCard.ButtonTag;

            GameManager.Instance.Player.CardChangePassingData.DeckNo = deckNo;
            // Turns the page-local slot into the reserve list index, e.g. slot 2 on page 1 gives
            // member 6.
            GameManager.Instance.Player.CardChangePassingData.MemberIndex = startIndex + cardIndex;

            GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardSelect");
        }

        /// <summary>
        /// Raises the hold button event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnHoldButton(GameObject sender)
        {
            var smallCard = sender.GetComponent<SmallCardObject>();

            GameManager.Instance.Player.CardDetailPassingData.CardData = smallCard.Data;

            GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene("CardDetail");
        }

        /// <summary>
        /// Raises the tap button event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnTapButton(GameObject sender)
        {
            // The base tap handling updates SelectedIndex first; -1 afterwards means the tap
            // cleared the selection, so no frame is shown.
            base.OnTapButton(sender);
            if (SelectedIndex == -1)
            {
                return;
            }

            // The frame follows the tapped card on x and keeps its own y.
            selectFrameControl.Activate(new Vector3(sender.transform.position.x, selectFrameControl.transform.position.y, 0f));
        }

        /// <summary>
        /// Raises the canceled event.
        /// </summary>
        /// <param name="cancelIndex">Cancel index.</param>
        protected override void OnCancelSelected(int cancelIndex)
        {
            base.OnCancelSelected(cancelIndex);

            CancelReserveSelected();
        }

        /// <summary>
        /// Raises the card replace event.
        /// </summary>
        /// <param name="oldIndex">Old index.</param>
        /// <param name="newIndex">New index.</param>
        protected override void OnReplaceCard(int oldIndex, int newIndex)
        {
            base.OnReplaceCard(oldIndex, newIndex);

            // The frame is stopped and then restarted at the new card so that only one frame
            // shows.
            selectFrameControl.Stop();
            selectFrameControl.Activate(new Vector3(smallCardList[newIndex].transform.position.x, selectFrameControl.transform.position.y, 0f));

            SelectedIndex = newIndex;
        }

        /// <summary>
        /// Raises the replace index event.
        /// </summary>
        /// <param name="oldIndex">Old index.</param>
        /// <param name="newIndex">New index.</param>
        protected override void OnReplaceSelectedIndex(int oldIndex, int newIndex)
        {
            /// 決定SEをデフォルトで設定
            int seType = AtomCueList.BGM_SE_VC.SE_MENU_ENTER;

            // -1 means nothing was selected before, so this tap only selects and plays the enter
            // sound.
            if (oldIndex != -1)
            {
                /// 選択している現在と異なる場合は交換.
                if (newIndex != oldIndex)
                {
                    // 選択中のカードとして登録.
                    smallCardList[SelectedIndex].SetState(SmallCardObject.State.Normal);
                    // The card at SelectedIndex, which is still the old index here, goes back to
                    // Normal before the swap.
                    OnReplaceCard(oldIndex, newIndex);
                }
                else
                {
                    // 選択解除.
                    newIndex = -1;
                    // Tapping the card that is already selected clears the selection and switches
                    // the sound to the back cue.
                    OnCancelSelected(oldIndex);

                    // キャンセルSE再設定
                    seType = AtomCueList.BGM_SE_VC.SE_MENU_BACK;
                }
            }

            // SelectedIndex is assigned after the swap or cancel, so it ends up as newIndex, or -1
            // after a cancel.
            SelectedIndex = newIndex;

            /// 選択したINDEXが前回から変更されていたらイベント発生
            if (SelectedIndex != oldIndex)
            {
                // The change event is raised only when the index actually changed, which keeps a
                // repeated select from notifying the owner twice.
                OnSelectedIndexChange(gameObject);
            }

            // The sound plays on every path, including a plain first selection.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(seType);
        }

        /// <summary>
        /// Raises the page changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        protected override void OnPageChanged(GameObject sender)
        {
        }

        /// <summary>
        /// Raises the changed deck no event.
        /// </summary>
        /// <param name="deckNo">Deck no.</param>
        private void OnChangedDeckNo(int deckNo)
        {
            this.deckNo = deckNo;
            // 選択デッキナンバー変更通知をうけてデッキデータを再取得
            SetDeckMemberData();
        }

        /// <summary>
        /// Initialize the specified deckNo.
        /// </summary>
        /// <param name="deckNo">Deck no.</param>
        public void Initialize(int deckNo)
        {
            // 引数のデッキナンバーを登録.
            this.deckNo = deckNo;

            // デッキデータを取得.
            SetDeckMemberData();

            // タイプ切替.
            ChangeViewTypeAllSmallCard();
        }

        /// <summary>
        /// Initializes the small card.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="data">Data.</param>
        /// <param name="deckNo">Deck no.</param>
        public void InitializeSmallCard(int index, Data.DeckMember data, int deckNo)
        {
            // The card is set up as Normal and then switched to CardChange, so every reserve card
            // ends in CardChange type here.
            smallCardList[index].Initialize(data.CardData, deckNo, SmallCardObject.Type.Normal);
            smallCardList[index].SetType(SmallCardObject.Type.CardChange);

            // A member whose order is no longer Reserve keeps its slot but is hidden.
            if (data.Order != DeckOrder.Reserve)
            {
                smallCardList[index].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Updates the small card.
        /// </summary>
        public void UpdateSmallCard()
        {
            SetDeckMemberData();
            ChangeViewTypeAllSmallCard();
        }

        /// <summary>
        /// Changes the type of all small card.
        /// </summary>
        public void ChangeViewTypeAllSmallCard()
        {
            // Walks only the filled slots, so startIndex + i stays inside the reserve list as long
            // as that list has not shrunk since Start.
            for (int i = 0; i < this.smallCardList.Count; ++i)
            {
                Data.DeckMember data = this.ReserveData[this.startIndex + i];
                this.smallCardList[i].SetStatusData(data.CardData);
            }
        }

        /// <summary>
        /// Cancels the reserve selected.
        /// </summary>
        public void CancelReserveSelected()
        {
            SelectedIndex = -1;

            // Can run before Start has found the frame, when it is still null.
            if (selectFrameControl != null)
            {
                selectFrameControl.Stop();
            }
        }

        /// <summary>
        /// Sets the deck member.
        /// </summary>
        private void SetDeckMemberData()
        {
            for (int i = 0; i < this.smallCardList.Count; ++i)
            {
                Data.DeckMember data = this.ReserveData[this.startIndex + i];
                this.InitializeSmallCard(i, data, this.deckNo);
            }

            // 選択後、リロードする為、選択状態を解除
            CancelReserveSelected();
        }

    }
}

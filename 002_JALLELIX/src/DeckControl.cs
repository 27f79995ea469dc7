/*
 * Drives one deck panel of four small cards on the deck screen. It builds the cards and fills them
 * from the player's deck whose number comes from this object's name. It shows the deck's total HP
 * and keeps a two-button view-type toggle in step with the view type stored on the player. When an
 * OrganizationController is present, its mode sets the card type, and in edit mode a first tap
 * selects a card and moves a frame onto it while a second tap on another card swaps the two
 * members in the player's data and redraws both slots. Taps on a card's status panel and long
 * presses store data on the player object and request the card select or card detail scene.
 */
using System;
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
    /// <summary>
    /// デッキ画面に使用するデッキのコントロールアセット
    /// </summary>
    public class DeckControl : DeckControlBase
    {
        /// <summary>表示タイプ切替時に呼ばれるアクションを取得・設定</summary>
	    public event Action ChangeSmallCardViewType = () => {};

        /// <summary>Data</summary>
        /// <value>Data</value>
        private Deck DeckData { get { return SingletonMonoBehaviour<GameManager>.Instance.Player.DeckList[this.deckNo]; } }

        /// <summary>Hp合算ラベル</summary>
        private UILabel totalHPLabel;
        /// <summary>選定用スプライトオブジェクト</summary>
        private SelectFrameControl selectFrameControl;
        /// <summary>オーガナイゼーションコントローラー</summary>
	    private OrganizationController organizationController;
        /// <summary>ラジオボタンリスト</summary>
	    private RadioButtonController radioButtonList;

        #region MonoBehaviourMethod

        protected override void Awake() { 
	  		base.Awake();
	    	// Children are found by fixed hierarchy paths, so a renamed child makes FindChild
	    	// return null and the GetComponent call throw.
	    	this.totalHPLabel = this.transform.FindChild( "Deck/TotalHpBase/TotalHP" ).GetComponent<UILabel>();
	    	// The deck number comes from the object's own name: an object named "Deck3" gives 3 -
	    	// 1 = 2, a zero-based index into the player's DeckList. A name without a number after
	    	// "Deck" makes int.Parse throw.
	    	this.deckNo = int.Parse( this.name.Replace( "Deck", string.Empty)) -1;
	    	this.selectFrameControl = this.transform.FindChild( "Deck/SelectedFrame" ).GetComponent<SelectFrameControl>();
	    	// organizationController stays null when PanelRoot carries no OrganizationController.
	    	// Every later use either checks for null or is only reachable after such a check.
	    	this.organizationController = GameObject.Find( "PanelRoot" ).GetComponent<OrganizationController>();
		    this.radioButtonList = this.transform.FindChild( "Deck/TotalHpBase/ChangeTypeRoot" ).GetComponent<RadioButtonController>();
	  	}
    
        protected override void Start() {
      	    base.Start();
      	    SelectDeckController  dc = GameObject.Find( "SelectDeckController" ).GetComponent<SelectDeckController>();
            // From here on OnPageChanged runs whenever the deck selector reports a change of the
            // shown deck.
            dc.SelectedDeckChanged += this.OnPageChanged;
            // There are two radio buttons, one per view type. The stored view type is applied
            // before the handler is attached on the next line, so this first set neither writes
            // back to the player nor raises ChangeSmallCardViewType.
            this.radioButtonList.SetRadioButtons((int)SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedViewType, 2, true);
            this.radioButtonList.ValueChangedSelectedIndex += OnValueChangedSelectedViewType;
            // The cards must exist before SelectedIndex and InitializeAllSmallCard touch
            // smallCardList.
            this.LoadSmallCardObject();
            this.SelectedIndex = -1;
            this.InitializeAllSmallCard();
            // Helper HP is added only in the GroupSelect scene, where the label shows deck HP plus
            // the selected helper's HP. In other scenes helperHP stays 0.
            int helperHP =0;
            if(SingletonMonoBehaviour<GameManager>.Instance.CurrentSceneName == "GroupSelect" )
            {
                helperHP= SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedHelper.CardData.HP;
            }
            this.SetTotalHPLabel( this.DeckData.TotalHP + helperHP);
            
            // The mode listener keeps card types in step with later mode switches, and the current
            // mode sets them now: Top gives Normal cards, any other mode gives CardChange cards.
            if ( this.organizationController != null ) {
                this.organizationController.ModeChanged += this.OnOrganizationControllerModeChanged;

                if( this.organizationController.CurrentMode ==  OrganizationController.Mode.Top)
                {
                    this.SetAllSmallCardType( SmallCardObject.Type.Normal );
                }
                else
                {
                    this.SetAllSmallCardType( SmallCardObject.Type.CardChange );
                }
            }

    	}


        /// <summary>
        /// 選択された表示方法を変更する。
        /// </summary>
        /// <param name="index">設定するindex、SelectedView参照</param>
        private void OnValueChangedSelectedViewType(int index)
        {
            // The radio index is cast straight to SmallCardViewType, so button order has to match
            // the enum's values.
            SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedViewType = (SmallCardViewType)index;
            // Listeners refresh their cards for the new type. This fires on every selection, even
            // a repeat of the same index, because the radio setter always notifies.
            this.ChangeSmallCardViewType();
        }

        #endregion MonoBehaviourMethod

        #region Public

        /// <summary>
        /// 全てのSmallCardを初期化する。
        /// </summary>
        public void InitializeAllSmallCard() {
            // Slot i is paired with the deck's member at index i, so the deck indexer must accept
            // every index up to smallCardList.Count - 1 (four slots from LoadSmallCardObject).
            // Each card starts as Normal and is then switched according to the current mode.
            for ( int index = 0; index < this.smallCardList.Count; index++ ) {
                    this.smallCardList[ index ].Initialize( this.DeckData[ index ].CardData, this.deckNo, SmallCardObject.Type.Normal );
            }

            if ( this.organizationController != null ) {
                // 通常状態
                if ( this.organizationController.CurrentMode == OrganizationController.Mode.Top ) {
                    this.SetAllSmallCardType( SmallCardObject.Type.Normal );
                } 
                else
                {
                    this.SetAllSmallCardType( SmallCardObject.Type.CardChange );
                }

               
            }
        }

        /// <summary>
        /// 表示タイプを
        /// </summary>
        public void ChangeViewTypeAllSmallCard()
        {
            // Only the status data of each slot is refreshed for the current view type. The card
            // is not rebuilt and keeps its type and state.
            for ( int index = 0; index < this.smallCardList.Count; index++ ) {
                this.smallCardList[ index ].SetStatusData( this.DeckData[ index ].CardData );
            }
        }

        #endregion Public

        #region PublicOverrideMethod

        /// <summary>
        /// カード変更ボタンが押されたときのイベント
        /// </summary>
        /// <param name="sender">ボタンオブジェクト</param>
        protected override void OnTapedCardChangeButton( GameObject sender ) {
            SmallCardObject smallCard = sender.GetComponent<SmallCardObject>();
            // ButtonTag holds the slot position 0-3 set in LoadSmallCardObject. The card select
            // scene receives the deck member's own Index as MemberIndex, not the slot position.
            var index = ( int )smallCard.ButtonTag;
            SingletonMonoBehaviour<GameManager>.Instance.Player.CardChangePassingData.DeckNo = this.deckNo;
            SingletonMonoBehaviour<GameManager>.Instance.Player.CardChangePassingData.MemberIndex = this.DeckData[ index ].Index;
            var commonMenu = GameObject.Find( "HeaderFooterRoot" ).GetComponent<CommonMenu>();
            commonMenu.CurrentScene.RequestChangeScene( "CardSelect" );
        }

        /// <summary>
        /// ボタンが長押しされた時
        /// </summary>
        /// <param name="sender">ボタンオブジェクト</param>
        protected override void OnHoldButton( GameObject sender ) {
            SmallCardObject smallCard = sender.GetComponent<SmallCardObject>();
            // The card's own Data is used instead of a deck lookup, so this works for any slot in
            // either mode.
            SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = smallCard.Data ;
            var commonMenu = GameObject.Find( "HeaderFooterRoot" ).GetComponent<CommonMenu>();
            commonMenu.CurrentScene.RequestChangeScene( "CardDetail" );
        }

        #endregion PublicOverrideMethod

        #region ProtectedOverridematthod

        /// <summary>
        /// デッキのページが変わった時
        /// </summary>
        /// <param name="sender">ボタンオブジェクト</param>
        protected override void OnPageChanged( GameObject sender ) {
            // The selected card goes back to Normal state before the selection is dropped. With -1
            // nothing is selected and no slot is touched.
            if ( this.SelectedIndex != -1 ) {
                this.smallCardList[ this.SelectedIndex ].SetState( SmallCardObject.State.Normal );
            }
            // The stored view type is re-applied to the toggle. The radio setter always notifies,
            // so every page change also writes the same value back and raises
            // ChangeSmallCardViewType.
            this.radioButtonList.SelectedIndex = (int)SingletonMonoBehaviour<GameManager>.Instance.Player.SelectedViewType;
            this.CancelSelectedCard();
        }

        /// <summary>
        /// 選択されたインデックスが変更された時
        /// </summary>
        /// <param name="oldIndex">変更前のインデックス</param>
        /// <param name="newIndex">変更後のインデックス</param>
        protected override void OnReplaceSelectedIndex( int oldIndex, int newIndex ) {
            // Selection and swapping only happen in edit mode. Without an OrganizationController,
            // or in Top mode, this method leaves SelectedIndex unchanged and plays no sound.
            if ( this.organizationController == null ){
                return;
            }
            
            if ( this.organizationController.CurrentMode == OrganizationController.Mode.Top ){
                return;
            }
            
            // The enter sound is the default, and only cancelling the current selection switches
            // it to the back sound.
            var seNo = AtomCueList.BGM_SE_VC.SE_MENU_ENTER;

            // 変更前が選択されていて、変更後があることが確定している
            if ( oldIndex != -1 && newIndex != oldIndex ) {
                // Example: slot 1 is selected and slot 3 is tapped. The card at SelectedIndex goes
                // back to Normal, slots 1 and 3 swap, and newIndex becomes -1 so nothing stays
                // selected. Because oldIndex is not -1 and newIndex is now -1, the next block
                // cannot also run.
                var smallCard = this.smallCardList[ this.SelectedIndex ];
                smallCard.SetState( SmallCardObject.State.Normal );
                this.OnReplaceCard( oldIndex, newIndex );
                newIndex = -1;
            }
            
            // 変更前が選択されていて、同じものが選ばれている
            if ( oldIndex != -1 && newIndex == oldIndex ) {
                // Example: slot 2 is selected and tapped again. The selection is dropped and the
                // back sound replaces the enter sound.
                newIndex = -1;
                this.OnCancelSelected( oldIndex );
                seNo = AtomCueList.BGM_SE_VC.SE_MENU_BACK;
            }
            // With oldIndex -1 and newIndex 2, neither block runs, so slot 2 becomes the
            // selection.
            this.SelectedIndex = newIndex;
            // A change notice goes out only when the stored index really differs from oldIndex.
            if ( this.SelectedIndex != oldIndex ) {
                this.OnSelectedIndexChange( this.gameObject );
            }
            // The sound plays on every path that gets past the two early returns.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( seNo );
        }

        protected override void OnTapButton( GameObject sender )
        {
            // The base handling runs first, and the frame then follows whatever SelectedIndex the
            // base left.
            base.OnTapButton(sender);

            //編集モード中規定のボタンが選択されたとき
            if ( this.organizationController != null )
            {
                if ( this.organizationController.CurrentMode != OrganizationController.Mode.Top
                    && this.SelectedIndex != -1)
                {
                    // The frame moves to the tapped card's world x, keeps its own y and has z
                    // fixed at 0.
                    this.selectFrameControl.Activate(new Vector3(sender.transform.position.x, this.selectFrameControl.transform.position.y, 0), null);
                }
            }
        }

        protected override void OnCancelSelected( int cancelIndex )
        {
            base.OnCancelSelected(cancelIndex);

            if (this.organizationController != null)
            {
                if (this.organizationController.CurrentMode != OrganizationController.Mode.Top)
                {
                    // The frame stays on a card only while it is selected in edit mode, so
                    // cancelling the selection stops it.
                    this.selectFrameControl.Stop();
                }
            }
        }

        /// <summary>
        /// カードを交換したとき
        /// </summary>
        /// <param name="oldIndex">変更する前のインデックスリスト</param>
        /// <param name="newIndex">変更するカードのインデックスリスト</param>
        protected override void OnReplaceCard( int oldIndex, int newIndex ) {

            // Player data and slots are only updated in edit mode. In Top mode only the base
            // handling runs.
            base.OnReplaceCard( oldIndex, newIndex );
            if ( this.organizationController != null ) {
                if ( this.organizationController.CurrentMode != OrganizationController.Mode.Top ) {
                    //フレームのスティックを解除する
                    this.selectFrameControl.Stop();

                    //playerDataを変更する
                    var oldCardIndex = this.DeckData[ oldIndex ].Index;
                    // Both slot positions and both member Indexes are read before ReplaceDeck is
                    // called and are passed to it together.
                    var newCardIndex = this.DeckData[ newIndex ].Index;
                    SingletonMonoBehaviour<GameManager>.Instance.Player.DeckMembersList[ this.deckNo ].ReplaceDeck(
                        oldIndex, oldCardIndex, newIndex, newCardIndex );
                    // スモールカードの交換
                    this.smallCardList[ oldIndex ].Initialize( this.DeckData[ oldIndex ].CardData, this.deckNo, SmallCardObject.Type.Normal );
                    // Both slots are rebuilt from DeckData after ReplaceDeck, so they show
                    // whatever DeckList holds for those positions at this point. The total HP
                    // label that follows is set from deck HP alone, without the helper HP that
                    // Start may add.
                    this.smallCardList[ newIndex ].Initialize( this.DeckData[ newIndex ].CardData, this.deckNo, SmallCardObject.Type.Normal );
                    // HPのラベルの変更
                    this.SetTotalHPLabel( this.DeckData.TotalHP );
                }
            }
        }

        #endregion ProtectedOverridematthod

        #region Private

        /// <summary>
        /// オーガナイゼーションコントローラーのモードが変更された
        /// </summary>
        /// <param name="sender">Send.</param>
        private void OnOrganizationControllerModeChanged( GameObject sender ) {
            // Going back to Top turns every card Normal and clears the selection and frame, so no
            // card stays selected. Entering edit mode turns cards to CardChange and keeps any
            // selection.
            if ( this.organizationController.CurrentMode == OrganizationController.Mode.Top ) {
                this.SetAllSmallCardType( SmallCardObject.Type.Normal );
                this.CancelSelectedCard();
            } else {
                this.SetAllSmallCardType( SmallCardObject.Type.CardChange );
            }
        }

        /// <summary>
        /// カードを変更して戻ってきたときに、デッキのカードを更新する。
        /// </summary>
        public void UpdateSelectedSmallCard() {
            // This needs a current selection, because with SelectedIndex -1 the list lookup
            // throws. The slot is rebuilt from the deck and set to CardChange, then the selection
            // and frame are cleared and the HP label is refreshed from deck HP.
            this.smallCardList[ this.SelectedIndex ].Initialize( this.DeckData[ this.SelectedIndex ].CardData, this.deckNo, SmallCardObject.Type.Normal );
            this.smallCardList[ this.SelectedIndex ].SetType( SmallCardObject.Type.CardChange );
            this.CancelSelectedCard();
            this.SetTotalHPLabel( this.DeckData.TotalHP );
        }

        
        private void SetTotalHPLabel( int totalHP ) {
            this.totalHPLabel.text = totalHP.ToString();
        }
        

        /// <summary>
        /// 選択状態をリセットする。
        /// </summary>
        private void CancelSelectedCard() {
            // Clearing the index and stopping the frame together keeps the frame from staying on a
            // card that is no longer selected.
            this.SelectedIndex = -1;
            this.selectFrameControl.Stop();
        }

        // 初回に一回だけ呼ばれる
        private void LoadSmallCardObject() {
            // The small card prefab is loaded once and copied four times. A second call would add
            // four more cards to smallCardList.
            SmallCardObject smallCard = UnityEngine.Resources.Load<SmallCardObject>( "Meta/Card/SmallCard" );
            Transform deck = this.transform.FindChild( "Deck" );
            float firstX = -234.0f;
            float margin = 156.0f;

            // 4個配置する
            for ( int i = 0; i < 4; i++ ) {
                string name = "Deck/SmallCard" + i.ToString();
                SmallCardObject smallCardInstance = Instantiate( smallCard );
                // Every copy sends flicks, body taps, status panel taps and long presses to this
                // deck's handlers.
                smallCardInstance.Flicked += this.OnFlickButton;
                smallCardInstance.TapedBody += this.OnTapButton;
                smallCardInstance.TapedStatusPanel += this.OnTapedCardChangeButton;
                smallCardInstance.Holded += OnHoldButton;
                // The tag is the slot position, which OnTapedCardChangeButton reads back as an
                // index.
                smallCardInstance.ButtonTag = i;
                smallCardInstance.name = name;
                this.smallCardList.Add( smallCardInstance );
                // With worldPositionStays false, the localPosition set next is the card's place
                // inside the "Deck" child.
                smallCardInstance.transform.SetParent( deck, false );
                // x is -234 + i * 156, which gives -234, -78, 78 and 234, all at y -83.
                smallCardInstance.transform.localPosition = new Vector3( firstX + ( i * margin ), -83.0f );
            }
        }
        #endregion Private
    }
}

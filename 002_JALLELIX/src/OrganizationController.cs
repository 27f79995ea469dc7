/*
 * Runs the card team screen in two modes. In Top, the deck viewer is shown with buttons leading to
 * power-up, sale and evolution scenes. In Edit, those buttons slide away, the reserve list slides
 * in, and a deck card and a reserve card can be paired to swap members. Selections reported by
 * SelectDeckController and ReserveMembersController move a Wait/Change state; when both sides hold
 * an index in Change and no page turn is running, ReserveMembersController performs the swap and
 * the deck number is recorded as changed. The mode survives trips to card select and card detail
 * through restore data on the player, written when leaving for those scenes and read back once in
 * Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JALLELIX.Data;

namespace JALLELIX
{
    /// <summary>
    /// 編成画面のコントローラー
    /// </summary>
    public class OrganizationController : JallelixBehaviour
    {
        /// <summary>モードイベント</summary>
        public enum Mode
        {
            Top,
            Edit,
            Num,
        }

        /// <summary>編成画面の状態</summary>
        public enum State
        {
            Wait,   // 選ぶところから待ち
            Change, // 交換するカードを選んでいるとき
            Num,
        }

        /// <summary>デッキが変更されたときのイベント</summary>
        public event Action<GameObject> DeckChanged = ( a ) => { };

        /// <summary>メンバー交換されたときのイベント</summary>
        public event Action<GameObject> MemberReplaced = ( a ) => { };

        /// <summary>モード変更されたときのイベント</summary>
        public event Action<GameObject> ModeChanged = ( a ) => { };

        /// <summary>選択された編成デッキのインデックス</summary>
        public int DeckSelectedIndex { get;private set; }

        /// <summary>選択された予備メンバーのインデックス</summary>
        /// <value>The index of the reserve selected.</value>
        public int ReserveSelectedIndex { get; private set; }

        /// <summary>現在編成モード</summary>
        public Mode CurrentMode { get { return this.mode; } }

        /// <summary>現在の編成デッキ</summary>
        public int CurrentDeckNo { 
            get {
                // Deck 0 is returned as long as no deck selector has been found.
                if (this.selectDeckController == null) {
                    return 0;
                }
                return this.selectDeckController.SelectedDeckIndex; } }

        /// <summary>デッキに変更があるか</summary>
        /// <value>デッキに変更があるか</value>
        public bool IsChange { get { return this.startingDeckNo != this.CurrentDeckNo || this.UpdateDeckNoList.Count > 0; } }

        /// <summary>デッキの番号一覧リスト</summary>
        public Dictionary< int, int > UpdateDeckNoList { get; private set;  }

        /// <summary>ボタンのルート</summary>
        private GameObject buttonsRoot;
        /// <summary>編成デッキ選択コントローラー</summary>
        private SelectDeckController selectDeckController;
        /// <summary>予備メンバーコントローラー</summary>
        private ReserveMembersController reserveMembersController;
        /// <summary>コモンメニュー</summary>
	    private CommonMenu commonMenu;

        /// <summary>編成画面の状態</summary>
        private State state;
        /// <summary>モード</summary>
        private Mode mode;
        /// <summary>最初のデッキのインデックス値</summary>
        private int startingDeckNo;
        /// <summary>中央デッキのポジションアニメーション</summary>
        private TweenPosition tweenSelectDeckPosition;
        /// <summary>ボタンのルートのポジションアニメーション</summary>
        private TweenPosition tweenButtonRootPosition;
        /// <summary>予備メンバーのポジションアニメーション</summary>
        private TweenPosition tweenReservePosition;

        #region MonoBehaviourMethod

        protected override void Awake() {
            base.Awake();
            
            this.selectDeckController = this.transform.FindChild( "SelectDeckController" ).GetComponent< SelectDeckController >();
            // The deck selector's card selection, page changes, in-deck swaps and view-type
            // changes are all routed into this controller.
            this.selectDeckController.SelectedCardIndexChanged += this.OnDeckSelectedIndexChanged;
            this.selectDeckController.SelectedDeckChanged += this.OnPageChange;
            this.selectDeckController.ReplaceedMember += this.OnReplaceedMemberInDeck;
            this.selectDeckController.ChangeSmallCardViewType +=this.OnChangeSmallCardViewType;

            this.reserveMembersController = this.transform.FindChild( "ReserveMembersController" ).GetComponent< ReserveMembersController >();
            // Reserve selections feed the same Wait/Change state as deck selections.
            this.reserveMembersController.SelectedCardIndexChanged += this.OnReserveSelectedIndexChanged;
            
            this.buttonsRoot = GameObject.Find( "MetaUI/PanelRoot/ButtonsRoot" );
            // The formation button switches to Edit mode, and the other three buttons change
            // scene.
            UISpriteButton button = GameObject.Find( "MetaUI/PanelRoot/ButtonsRoot/FormationButton" ).GetComponent< UISpriteButton >();
            button.SetTapEvent( this.OnTapedFormationButton);
            button = this.buttonsRoot.transform.FindChild( "PowerUpButton" ).GetComponent< UISpriteButton >();
            // Each scene button's Tag holds the scene name that OnTapedChangeSceneButton requests.
            button.Tag = "BuilderStart";
            button.SetTapEvent( this.OnTapedChangeSceneButton );
            button = this.buttonsRoot.transform.FindChild( "SaleButton" ).GetComponent< UISpriteButton >();
            button.Tag = "CardSale";
            button.SetTapEvent( this.OnTapedChangeSceneButton );
            button = this.buttonsRoot.transform.FindChild( "EvolutionButton" ).GetComponent< UISpriteButton >();
            button.Tag = "EvolutionStart";
            button.SetTapEvent( this.OnTapedChangeSceneButton );
            
            this.commonMenu = GameObject.Find( "HeaderFooterRoot" ).GetComponent< CommonMenu >();
  
            // 前のシーンによって復帰データを入れる。
            var beforeSceneName = SingletonMonoBehaviour<GameManager>.Instance.BeforeSceneName;
            // Restore data only counts when returning from CardSelect or CardDetail. Coming from
            // any other scene resets it to Top mode and reserve page 0.
            if( beforeSceneName != "CardSelect" &&
               beforeSceneName != "CardDetail" )
            {
                // 復帰データを作成する。
                SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.Mode = Mode.Top;
                SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.SelectedReservePage = 0;
            }

            // モードは復帰データを入れて、復帰する。
            this.mode = SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.Mode;
            // The restore mode is reset right after it is read, so it applies to one return only.
            // A later entry starts in Top unless OnRequestChangeScene saves a mode again.
            SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.Mode = Mode.Top;

            this.tweenSelectDeckPosition = this.selectDeckController.GetComponent< TweenPosition >();
            this.tweenButtonRootPosition = this.buttonsRoot.GetComponent< TweenPosition >();
            // EventDelegate.Set replaces any existing onFinished callbacks. These two callbacks
            // chain the slide animations: the end of the button root slide brings in the reserve
            // list in Edit, and the end of the reserve slide brings the buttons back in Top.
            EventDelegate.Set( this.tweenButtonRootPosition.onFinished, this.OnFinishedButtonRootPosition );
            this.tweenReservePosition = this.reserveMembersController.GetComponent< TweenPosition >();
            EventDelegate.Set( this.tweenReservePosition.onFinished, this.OnFinishedReservePosition );
        }

        protected override void Start() {
            base.Start();
            this.commonMenu.TapedBackButton += this.OnTapedBackButton;
            // basicの場合はPlayerDataの内容によって変える
            if ( this.mode == Mode.Top ) {
	            // Top has no back button, while Edit shows one that returns to Top.
	            this.commonMenu.SetBackButtonActive( false );
            }
	        this.commonMenu.CurrentScene.RequestChangingScene += this.OnRequestChangeScene;
	        this.commonMenu.TapedFooterButton += this.OnTapedFooterButton;
            // -1 means nothing is selected on that side.
            this.DeckSelectedIndex = - 1;
            this.ReserveSelectedIndex = - 1;

            // The dictionary is created only here, so IsChange and any member swap need Start to
            // have run first.
            this.UpdateDeckNoList = new Dictionary< int, int >();
        }

        #endregion MonoBehaviourMethod

        #region Public

        /// <summary>
        /// 非同期ロードを行う。
        /// </summary>
        public void Load() {
			this.selectDeckController.Load();
			this.reserveMembersController.Initilaize();
		}

        /// <summary>
        /// 表示をアクティブにする。
        /// </summary>
        public void Activate() {
            // Deck controls are initialised before startingDeckNo is taken, and startingDeckNo is
            // the baseline IsChange compares with. Example: start on deck 0, page to deck 2, and
            // IsChange is true even with no swaps.
            this.selectDeckController.InitializeAllDeckControl();
            this.startingDeckNo = this.CurrentDeckNo;

            switch ( this.mode ) {
            case OrganizationController.Mode.Top:
                this.commonMenu.SetBackButtonActive( false );
                this.commonMenu.SetTitleLabel( JallelixStringList.Info.ORGANIZATION_TOP_TITLE );
                // The three parts are placed directly at their tween start positions with no
                // animation, so the screen opens in the Top layout.
                this.buttonsRoot.transform.localPosition = new Vector3( this.tweenButtonRootPosition.from.x,
                    this.tweenButtonRootPosition.from.y, this.tweenButtonRootPosition.from.y );
                this.selectDeckController.transform.localPosition = new Vector3( this.tweenSelectDeckPosition.from.x, this.tweenSelectDeckPosition.from.y, this.tweenSelectDeckPosition.from.y );
                this.reserveMembersController.transform.localPosition = new Vector3( this.tweenReservePosition.from.x, this.tweenReservePosition.from.y, this.tweenReservePosition.from.y );
                this.reserveMembersController.Activate( this.CurrentDeckNo );
                break;
            case OrganizationController.Mode.Edit:
                this.commonMenu.SetBackButtonActive( true );
                this.commonMenu.SetTitleLabel( JallelixStringList.Info.TEAM_ORGANIZATION_TITLE );
                this.buttonsRoot.transform.localPosition = new Vector3( this.tweenButtonRootPosition.to.x,
                    this.tweenButtonRootPosition.to.y, this.tweenButtonRootPosition.to.y );
                // In Edit the same parts are placed at their tween end positions.
                this.selectDeckController.transform.localPosition = new Vector3( this.tweenSelectDeckPosition.to.x, this.tweenSelectDeckPosition.to.y, this.tweenSelectDeckPosition.to.y );
                this.reserveMembersController.transform.localPosition = new Vector3( this.tweenReservePosition.to.x, this.tweenReservePosition.to.y, this.tweenReservePosition.to.y );
                // Setting the tween factors to 1 marks the tweens as being at their end, so a
                // later PlayReverse when leaving Edit animates from there back to the start.
                this.tweenButtonRootPosition.tweenFactor = 1.0f;
                this.tweenSelectDeckPosition.tweenFactor = 1.0f;
                this.tweenReservePosition.tweenFactor = 1.0f;
                // The buttons are hidden, which is the same state OnFinishedButtonRootPosition
                // leaves after an animated switch to Edit.
                this.buttonsRoot.SetActive( false );
                this. reserveMembersController.Activate( this.CurrentDeckNo );
                break;
            }
        }

        #endregion Public

        #region Private

        /// <summary>
        /// スモールカードの表示タイプが変更されたときのイベント
        /// </summary>
        private void OnChangeSmallCardViewType()
        {
            // A view type change on the deck side is mirrored on the reserve cards.
            this.reserveMembersController.ChangeViewTypeAllSmallCard();
        }

        /// <summary>
        /// デッキの編成が変更された
        /// </summary>
        /// <param name="sender">編成デッキセレクトオブジェクト</param>
        private void OnReplaceedMemberInDeck( GameObject sender ) {
            if ( this.selectDeckController == null ) {
                return;
            }
            // Records the current deck as changed when two of its own members are swapped inside
            // the deck.
            this.AddUpdateDeckNoList( this.CurrentDeckNo );
        }

        /// <summary>
        /// デッキのカードのインデックスが変更されたときのイベント
        /// </summary>
        /// <param name="sender">編成デッキセレクトオブジェクト</param>
        private void OnDeckSelectedIndexChanged( GameObject sender ) {
            // Deck selections are ignored in Top mode, so no state change or swap follows.
            if ( this.mode == Mode.Top ) {
                return;
            }
            DeckControl deckControl = sender.GetComponent< DeckControl >();
            // The sender must carry a DeckControl, since its SelectedIndex is taken as the deck
            // side of the pair.
            this.DeckSelectedIndex = deckControl.SelectedIndex;
            // 選んだときはチェンジ待ちにして、外したら待ちにする
            if ( this.DeckSelectedIndex == -1 ) {
                this.SetState( State.Wait );
            } else {
                this.SetState( State.Change );                   
            }
            if ( this.CanReplaceMember() ) {
                this.ReplaceMember();
            }
        }

        /// <summary>
        /// 控えメンバーのインデックスが変更されたときのイベント
        /// </summary>
        /// <param name="sender">予備メンバーオブジェクト</param>
        private void OnReserveSelectedIndexChanged( GameObject sender ) {
            // The reserve side is read from the reserve controller itself rather than from the
            // sender.
            this.ReserveSelectedIndex = this.reserveMembersController.SelectedCardIndex;            
            // 選んだときはチェンジ待ちにして、外したら待ちにする。
            if ( this.ReserveSelectedIndex == -1 ) {
                this.SetState( State.Wait );
            } else {
                this.SetState( State.Change );
            }

            if ( this.CanReplaceMember() ) {
                this.ReplaceMember();
            }
        }

        /// <summary>
        /// 入れ替え可能かどうか
        /// </summary>
        /// <returns><c>true</c> なら、入れ替え可能で<c>false</c> なら、入れ替え不可能</returns>
        private bool CanReplaceMember() {
            // Example: deck slot 1 is selected (state Change), then reserve card 5 is selected.
            // The state is Change, the indices are 1 and 5, no page is turning, so the result is
            // true and ReplaceMember runs.
            if ( this.state != State.Change ) {
                return false;
            }
            if ( this.DeckSelectedIndex == -1 || this.ReserveSelectedIndex == -1 ) {
                return false;
            }
            // Swaps are held back while the deck pager is animating.
            if ( this.selectDeckController.IsPageChanging ) {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 更新のあるデッキを保持
        /// </summary>
        /// <param name="deckNo">Deck no.</param>
        private void AddUpdateDeckNoList( int deckNo )
        {
            // The key and value are both the deck number, so the dictionary works as a set. Adding
            // only when the key is absent keeps each deck once, because Dictionary.Add throws on a
            // duplicate key.
            if ( this.UpdateDeckNoList.ContainsKey( deckNo ) == false )
            {
                this.UpdateDeckNoList.Add( deckNo, deckNo );
            }
        }

        /// <summary>
        /// デッキのメンバーを入れ替え
        /// </summary>
        private void ReplaceMember() {
            // The swap itself is done by the reserve controller, which receives the deck slot, the
            // reserve index and the deck number.
            this.reserveMembersController.UpdateSelectedCard( this.DeckSelectedIndex, this.ReserveSelectedIndex, this.CurrentDeckNo );

           
            this.AddUpdateDeckNoList( this.CurrentDeckNo );
            this.SetState( State.Wait );
            // MemberReplaced fires while DeckSelectedIndex and ReserveSelectedIndex still hold the
            // swapped positions, and both are cleared afterwards.
            this.MemberReplaced( this.gameObject );
            this.DeckSelectedIndex = -1;
            this.ReserveSelectedIndex = -1;
        }

        /// <summary>
        /// 状態を設定する。
        /// </summary>
        /// <param name="state">設定する状態</param>
        private void SetState( State state ) {
            // Card types are switched only when the state really changes: in Change every card
            // becomes Normal, and in Wait every card becomes CardChange. The field is written
            // either way.
            if ( this.state != state ) {
                switch ( state ) {
                case State.Change:
                    this.selectDeckController.SetAllSmallCatdType( SmallCardObject.Type.Normal );
                    this.reserveMembersController.SetAllSmallCatdType( SmallCardObject.Type.Normal );
                    break;
                case State.Wait:
                    this.selectDeckController.SetAllSmallCatdType( SmallCardObject.Type.CardChange );
                    this.reserveMembersController.SetAllSmallCatdType( SmallCardObject.Type.CardChange );
                    break;
                }
            }
            this.state = state;
        }

        /// <summary>
        /// モードを変更する
        /// </summary>
        /// <param name="mode">モード</param>
        private void SetMode( Mode mode ) {
            this.mode = mode;
            // The view is updated before the indices are cleared and before ModeChanged is raised,
            // so listeners see the new mode.
            this.UpdateView();
            // topのときはカードの選択状態をリセットしておく。
            if ( this.mode == Mode.Top ) {
                this.DeckSelectedIndex = -1;
                this.ReserveSelectedIndex = -1;
            }
            // DeckControl listens to this event and switches its card types, clearing its own
            // selection when the mode is Top.
            this.ModeChanged( this.gameObject );
        }

        /// <summary>
        /// モードによって、見た目を変える。
        /// </summary>
        private void UpdateView() {
            // Only the first half of each transition starts here, and the onFinished callbacks set
            // in Awake run the rest. Entering Edit slides the deck and buttons forward, then
            // OnFinishedButtonRootPosition shows the reserve list and slides it in. Returning to
            // Top slides the deck and reserve list back, then OnFinishedReservePosition brings the
            // buttons back.
            switch ( this.mode ) {
                case Mode.Top:
                    this.commonMenu.SetBackButtonActive( false );
                    this.commonMenu.SetTitleLabel( JallelixStringList.Info.ORGANIZATION_TOP_TITLE );
                    this.tweenSelectDeckPosition.PlayReverse();
                    this.tweenReservePosition.PlayReverse();
                    break;
                case Mode.Edit:
                    this.commonMenu.SetBackButtonActive( true );
                    this.commonMenu.SetTitleLabel( JallelixStringList.Info.TEAM_ORGANIZATION_TITLE );
                    this.tweenSelectDeckPosition.PlayForward();
                    this.tweenButtonRootPosition.PlayForward();    
                    break;
            }
        }

        /// <summary>
        /// デッキのページが変わった。
        /// </summary>
        /// <param name="sender">編成デッキセレクトのオブジェクト</param>
        private void OnPageChange( GameObject sender ) {
            // A page turn drops both selections and returns the state to Wait before DeckChanged
            // is raised.
            this.SetState( State.Wait );
            this.DeckSelectedIndex = -1;
            this.ReserveSelectedIndex = -1;
            this.DeckChanged( this.gameObject );
        }

        /// <summary>
        /// 編成ボタンが押されたとき
        /// </summary>
        /// <param name="sender">編成ボタンもしくは短編成ボタンのオブジェクト</param>
        private void OnTapedFormationButton( GameObject sender ) {
            this.SetMode( Mode.Edit );
        }

        /// <summary>
        /// バックボタンが押されたとき
        /// </summary>
        /// <param name="sender">バックボタンオブジェクト</param>
        private void OnTapedBackButton( GameObject sender ) {
            this.SetMode( Mode.Top );
        }

        /// <summary>
        /// 決められたボタンが押されたとき
        /// </summary>
        /// <param name="sender">押されたボタンオブジェクト</param>
        private void OnTapedChangeSceneButton( GameObject sender ) {
            // Tag holds the scene name stored in Awake. The `as string` cast gives null for a Tag
            // that is not a string.
            string sceneName = sender.GetComponent< UISpriteButton >().Tag as string;
            this.commonMenu.CurrentScene.RequestChangeScene( sceneName );
        }

        /// <summary>
        /// シーンが変わるとき
        /// </summary>
        /// <param name="sceneName">シーンネーム</param>
        private void OnRequestChangeScene( string sceneName ) {
            // カード詳細画面とカード選択画面に行くときだけ復帰データを書き込む
            if ( sceneName == "CardSelect" || sceneName == "CardDetail" ) {
                // These are the values Awake reads back when the screen is entered again from one
                // of these two scenes.
                SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.Mode = this.mode;
                SingletonMonoBehaviour<GameManager>.Instance.Player.CardTopRestoreData.SelectedReservePage = this.reserveMembersController.CurrentPageNo;
            }
        }

        /// <summary>
        /// 決められたボタンが強制的におされたとき
        /// </summary>
        /// <param name="button">押されたボタンオブジェクト</param>
        /// <param name="sceneName">シーンネーム</param>
        private void OnTapedFooterButton( GameObject button, string sceneName ) {
            // 編成モードで
            if ( sceneName == "CardTop" && this.mode == Mode.Edit ) {
                // While editing, tapping the footer entry for this same screen acts like the back
                // button and plays the back sound.
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_MENU_BACK );
                this.SetMode( Mode.Top );
            }
        }

        /// <summary>
        /// ボタンのルートのアニメーションが終わったとき
        /// </summary>
        private void OnFinishedButtonRootPosition() {
            switch ( this.mode ) {
            case Mode.Top:
                break;
            case Mode.Edit:
                // At the end of the button slide into Edit, the buttons are hidden and the reserve
                // list is shown and slides in.
                this.buttonsRoot.SetActive( false );
                this.reserveMembersController.gameObject.SetActive( true );
                this.tweenReservePosition.PlayForward();
                break;
            }
        }

        /// <summary>
        /// 予備メンバーのポジションアニメーションが終わったとき
        /// </summary>
        private void OnFinishedReservePosition() {
            switch ( this.mode ) {
                case Mode.Top:
                    // At the end of the reserve slide back to Top, the buttons are shown again and
                    // slide back in.
                    this.buttonsRoot.SetActive( true );
                    this.tweenButtonRootPosition.PlayReverse();
                    break;
                case Mode.Edit:
                    break;
            }
        }

        #endregion Private
    }
}

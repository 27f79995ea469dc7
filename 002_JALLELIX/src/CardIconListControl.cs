/*
 * Fills a scrolling grid with card buttons for a card list, reusing the buttons it already made
 * and creating more from a prefab when the list grows. Initialize maps its FilterType to a
 * CardIcon display type, fills each button, hides the spare ones, passes the visible count to the
 * base list, and can put back a saved scroll position. A tap records the selected card and raises
 * SelectedCardChanged. A hold saves the scroll position and opens the card detail scene. In Select
 * mode, slot 0 is kept for a fixed card and list data starts at slot 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JALLELIX.Data;

namespace JALLELIX
{
	/// <summary>
	/// カードリストのスクロール制御
	/// </summary>
	public class CardIconListControl:ScrollListControl
	{
		public enum FilterType
		{
			/// <summary>
			/// カード選択
			/// </summary>
			Select = 0,

			/// <summary>
			/// ビルダーベース
			/// </summary>
			BuilderBaseSelect,
			/// <summary>
			/// ビルダー素材
			/// </summary>
			BuilderMaterialSelect,

			BuilderStart,

			/// <summary>
			/// 売却
			/// </summary>
			Sale,
			/// <summary>
			/// 進化ベース
			/// </summary>
			EvolutionBaseSelect
		}

		/// <summary>
		/// 選択中カードに変化があった
		/// </summary>
		public event Action<GameObject> SelectedCardChanged = delegate{};

		/// <summary>
		/// 選択中のカードデータ
		/// </summary>
		public Card SelectedCardData{ get; private set; }

		/// <summary>
		/// Static, so the saved position is shared by every instance and outlives this object
		/// across a scene change.
		/// </summary>
		private static float restorePositionY;

		/// <summary>
		/// カードアイコンリスト
		/// </summary>
		List<CardIconButton> iconButtonList = new List<CardIconButton>();

		/// <summary>
		/// カードリスト
		/// </summary>
		List<JALLELIX.Data.Card> cardDataList = new List<JALLELIX.Data.Card>();

		/// <summary>
		/// カードビルダー時の左上固定カード(スポンサーカードなど)
		/// </summary>
		Card equipmentCard;

		/// <summary>
		/// リストポジション再取得
		/// </summary>
		public bool IsRestoreScrollPos{ get; set; }

		/// <summary>
		/// 選択中のカードリスト中のインデックス
		/// </summary>
		public int SelectedCardIndex{ get{ return selectedCardIndex;} }
		/// <summary>
		/// Starts at -1 and is set only by a tap; Initialize does not reset it.
		/// </summary>
		private int selectedCardIndex;

		CardIconButton loadObject;	//プレハブ

		/// <summary>
		/// カードフィルタのタイプ
		/// </summary>
		FilterType type;

		protected override void Awake()
		{
			base.Awake();
			equipmentCard = null;
			selectedCardIndex = -1;
			// The prefab is loaded once here and must be ready before Initialize creates buttons.
			loadObject = Resources.Load<CardIconButton>("Meta/CardIcon/CardIconButton");
			IsRestoreScrollPos = false;
		}

		private void OnTapedButton(CardIconButton sender){
			if( type == FilterType.Select ){
				// In Select mode, slot 0 holds the fixed card and ignores taps; later slots are
				// shifted by one, so the index is one more than the card's place in cardDataList.
				if( (int)sender.ButtonTag > 0 ){
					SelectedCardData = sender.Data;
					selectedCardIndex = (int)sender.ButtonTag;
					SelectedCardChanged( sender.gameObject );
				}
			} else {
				SelectedCardData = sender.Data;
				selectedCardIndex = (int)sender.ButtonTag;
				SelectedCardChanged( sender.gameObject );
			}
		}

		private void OnHoldButton(CardIconButton sender){
			// The position is saved before leaving so a later Initialize with IsRestoreScrollPos
			// set can return to it.
			UpdateRestorePositionY();
			SingletonMonoBehaviour<GameManager>.Instance.Player.CardDetailPassingData.CardData = sender.Data;
			GameObject.Find("HeaderFooterRoot").GetComponent<CommonMenu>().CurrentScene.RequestChangeScene( "CardDetail" );
		}

		/// <summary>
		/// 選択状態解除
		/// </summary>
		public void ClearSelected( int index ){
			if( !iconButtonList[index].IsSelected ){
				return;
			}
			iconButtonList[index].IsSelected = false;
		}

		/// <summary>
		/// 選択状態全解除
		/// </summary>
		public void ClearAllSelected(){
			for( int i=0; i<iconButtonList.Count; ++i ){
				ClearSelected( i );
			}
		}

		/// <summary>
		/// 選択中にする
		/// </summary>
		public void SetSelected( int cardNo ){
			// First throws if no button holds a card with this No.
			CardIconButton setButotn = iconButtonList.First( p => p.Data.No == cardNo );
			setButotn.IsSelected = true;
		}

		/// <summary>
		///全選択中にする
		/// </summary>
		public void SetAllSelected( List<Card> cardList ){
			for( int i=0; i<cardList.Count; ++i ){
				SetSelected( cardList[i].No );
			}
		}

		/// <summary>
		/// ボタンを設定する
		/// </summary>
		private void LoadIconButton(int index, CardIconButton loadObject, Transform parent,UIScrollView scrollView)
		{
			string btnName = "CardIconButton" + index.ToString();

			CardIconButton icon = Instantiate(loadObject) as CardIconButton;
			icon.name = btnName;
			icon.Taped += OnTapedButton;
			icon.Holded += OnHoldButton;
			iconButtonList.Add( icon );
			// Passing false keeps the prefab's local position and scale under the grid.
			icon.transform.SetParent( parent, false );

			// The slot index set here is what tap handling reads back as the selected index.
			icon.ButtonTag = index;
		}

		public void UpdateRestorePositionY(){
			UIScrollView scrollObj = transform.parent.GetComponent<UIScrollView>();

			if( scrollObj != null ){
				restorePositionY = scrollObj.transform.localPosition.y;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize(FilterType type, List< JALLELIX.Data.Card > dataList, int selecteCardNo = -1 ){
			UIScrollView scrollView = transform.parent.GetComponent<UIScrollView>();
			this.type = type;

			// For example, 10 cards and 6 existing buttons give 4 new ones, named and tagged 6 to
			// 9; fewer cards than buttons creates nothing.
			int addNum = dataList.Count - iconButtonList.Count;
			// The first time a card number is given, one extra button is made for the fixed slot.
			if( iconButtonList.Count == 0 && selecteCardNo >= 0 ){
				//カード選択時に,カードが1枚も無い時リロードかかりまくっちゃうんで
				//とりあえず,ヌルを追加
				addNum++;
			}

			//ボタン数が足りなければリソース読み込み
			if( addNum > 0 ){
				int listCount = iconButtonList.Count;
				for( int i=0; i<addNum; ++i){
					LoadIconButton(i + listCount, loadObject, grid.transform, scrollView );
				}
			}

			cardDataList.Clear();
			// In Select mode, the list only gets data when a card number is given; otherwise it
			// stays empty and slot 0 shows whatever equipmentCard held before.
			if( type == FilterType.Select ){
				//カード選択
				if( selecteCardNo >= 0 ){
					cardDataList = dataList.Where(p => p.No != selecteCardNo).ToList();
					equipmentCard = SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[selecteCardNo];
				}

				//リストールに左上固定分をセットしなおし
				if( iconButtonList.Count > 0 ){
					iconButtonList[0].Initialize( scrollView, equipmentCard, GetCardIconType( type ), 0 );

					for( int i=1; i < iconButtonList.Count; ++i ){
						//先頭に固定のが入っているため、データを配置 - 1 も走査できるようにする
						if( cardDataList.Count > i-1 ){
							iconButtonList[i].gameObject.SetActive(true);
							iconButtonList[i].Initialize( scrollView, cardDataList[i-1], GetCardIconType( type ), i );
						}else{
							iconButtonList[i].gameObject.SetActive(false);
						}
					}
				}
			} else {
				// Outside Select mode the given card number is only filtered out of the list, and
				// each card sits in the slot with its own index.
				cardDataList = new List<JALLELIX.Data.Card>(dataList.Where(p => p.No != selecteCardNo));

				for( int i=0; i < iconButtonList.Count; ++i ){
					if( cardDataList.Count > i ){
						iconButtonList[i].gameObject.SetActive(true);
						CardIcon.Type cardIconType = GetCardIconType( type );

						iconButtonList[i].Initialize( scrollView, cardDataList[i], cardIconType, i );

						if( cardIconType == CardIcon.Type.BuilderMaterial ){
							// Material selection needs selecteCardNo to name the base card, whose
							// limit-break state decides each material's mark.
							Card baseCard = SingletonMonoBehaviour<GameManager>.Instance.Player.CardList[ selecteCardNo ];
							iconButtonList[i].SetLimitOverOK( baseCard.ID, baseCard.LimitBreakCount, baseCard.LimitBreakMax );
						}
					}else{
						iconButtonList[i].gameObject.SetActive(false);
					}
				}
			}

			// The base list gets the data count, which in Select mode leaves out the fixed slot.
			Initialize( scrollView, cardDataList.Count );

			//スクロール位置を記憶する
			if( scrollView != null ){
				UIPanel panel = scrollView.GetComponent<UIPanel>();
				//IsRestoreScrollPos = true;の場合保存している変数とを比較して、低い方をスクロールのポスジョンにして再設定する
				if( IsRestoreScrollPos ){
					// The larger of the current and the saved y is used; the flag is then cleared,
					// so each request restores only once.
					if( scrollView.transform.localPosition.y > restorePositionY ){
						restorePositionY = scrollView.transform.localPosition.y;
					}

					scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x, restorePositionY, scrollView.transform.localPosition.z);
					// The clip offset moves opposite to the transform so the panel's clipped view
					// follows the scroll.
					panel.clipOffset = new Vector2(0,-restorePositionY);
					IsRestoreScrollPos = false;
				}
			}

			// Only the card data is cleared; SelectedCardIndex keeps its last value.
			SelectedCardData = null;
		}


		private CardIcon.Type GetCardIconType(FilterType type)
		{
			switch( type ){
				case FilterType.Select:
					return CardIcon.Type.Setup;
				case FilterType.BuilderBaseSelect:
					return CardIcon.Type.BuilderBase;
				case FilterType.BuilderMaterialSelect:
					return CardIcon.Type.BuilderMaterial;
				case FilterType.BuilderStart:
					return CardIcon.Type.BuilderCheck;
				case FilterType.Sale:
					return CardIcon.Type.Sale;
				case FilterType.EvolutionBaseSelect:
					return CardIcon.Type.EvolutionBase;
			}
			// A filter with no case falls back to the Setup display.
			return CardIcon.Type.Setup;
		}
	}
}

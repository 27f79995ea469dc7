/*
 * Base for deck views made of small card buttons. It holds the deck number, the selected slot and
 * the button list, and it forwards flick, selection, replace and cancel notifications to events. A
 * tap becomes an (old index, new index) pair for the subclass. Subclasses supply the handling for
 * index changes, long presses, the card change button and page changes.
 */
using UnityEngine;
using System.Collections.Generic;

using JALLELIX.Api.Response;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// デッキコントロールのベース
	/// </summary>
	public abstract class DeckControlBase : JallelixBehaviour
	{
		// フリックイベント
		public event System.Action<GameObject, FLICK_DIRECTION> FlickedButton = delegate { };

		// 選択中のカードが変更された時のイベント
		public event System.Action<GameObject> SelectedIndexChanged = delegate { };
	    // カード差し替えイベント
	    public event System.Action<int, int> ReplaceCard = delegate { };
	    // 選択キャンセルイベント
	    protected event System.Action<int> CancelSelected = delegate { };

		// 変数
		protected int deckNo;
		private int selectedIndex;

		// スモールカードリスト
		protected List<SmallCardObject> smallCardList = new List<SmallCardObject>();

		// プロパティ
		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			protected set
			{
				selectedIndex = value;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			base.Start();

			// -1 means no slot is selected, and because it is set in Start the index reads 0
			// before then.
			SelectedIndex = -1;
		}

		/// <summary>
		/// どちらかの方向にスライドされたらフリックイベントが発生する
		/// </summary>
		protected virtual void OnFlickButton( GameObject sender, FLICK_DIRECTION dir )
		{
			FlickedButton( sender, dir );
		}

		/// <summary>
		/// 現在選択されたデッキの番号が変更された時
		/// イベント発火のみ
		/// </summary>
		protected virtual void OnSelectedIndexChange( GameObject sender )
		{
			SelectedIndexChanged( sender );
		}

	    /// <summary>
	    /// カードの差し替え
	    /// </summary>
	    protected virtual void OnReplaceCard( int oldIndex, int newIndex )
	    {
	        ReplaceCard( oldIndex, newIndex );
	    }

	    /// <summary>
	    /// 選択キャンセル
	    /// </summary>
	    protected virtual void OnCancelSelected(int cancelIndex)
	    {
	        CancelSelected(cancelIndex);
	    }

		/// <summary>
		/// ボタンをタップした時
		/// </summary>
		protected virtual void OnTapButton( GameObject sender )
		{
			SmallCardObject button = sender.GetComponent<SmallCardObject>();
			// The button's tag serves as its slot index, and the old index is read before the
			// subclass can change the selection, so on the first tap oldIndex is -1.
			int newIndex = ( int )button.ButtonTag;
			int oldIndex = SelectedIndex;

			OnReplaceSelectedIndex( oldIndex, newIndex );
		}
		
		protected abstract void OnReplaceSelectedIndex( int oldIndex, int newIndex );

		/// <summary>
		/// スモールカードボタンの状態をセット
		/// </summary>
		public void SetAllSmallCardType( SmallCardObject.Type type )
		{
			// Applies the same type to every button in the list, and an empty list does nothing.
			for( int i = 0; i < smallCardList.Count; i++ )
			{
				smallCardList[ i ].SetType( type );
			}
		}

		/// <summary>
		/// 長押し時のイベントメソッド
		/// </summary>
		protected abstract void OnHoldButton( GameObject sender );

		/// <summary>
		/// カードから差し替え
		/// </summary>
		protected abstract void OnTapedCardChangeButton( GameObject sender );

		/// <summary>
		/// 「前へ」or「次へ」ボタンが押された時
		/// </summary>
		protected abstract void OnPageChanged( GameObject sender );
	}
}

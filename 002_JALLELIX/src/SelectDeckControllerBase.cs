/*
 * Base for deck selection screens that page through decks. A radio button controller holds the
 * current deck index, and a UICenterOnChild pager scrolls so that the matching transform in
 * childControlList is centred. A flick moves the index by one and calls ChangePage. Subclasses set
 * the page label and react to page and card-index changes.
 */
using JALLELIX;
using UnityEngine;
using System.Collections.Generic;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	/// <summary>
	/// デッキ選択コントローラのベース
	/// （デッキ上の「前へ」「次へ」を管理する変数がここで定義される）
	/// </summary>
	public abstract class SelectDeckControllerBase : JallelixBehaviour
	{
		// デッキ変更時のイベント
		public event System.Action<GameObject> SelectedDeckChanged = delegate { };
		// 現在選択しているデッキ上の
		// カードポジションが変更された時のイベント
		public event System.Action<GameObject> SelectedCardIndexChanged = delegate { };

		// 変数
		// デッキの番号
		protected RadioButtonController radioButtonController;

		// 変数
		// Pagerは、デッキ上の「前へ」「次へ」ボタンの
		// 機能を管理する部分のこと。
		protected UICenterOnChild pager;
		protected UILabel pageLabel;
		// 子コントローラーリスト
		protected List<Transform> childControlList = new List<Transform>();
		protected bool isFirst = true;

		// ページ変更
		protected abstract void SetPageLabel( int index );
		// ページが変更された時
		protected abstract void OnPageChanged( GameObject sender );
		// ページの変更が終わった時
		protected abstract void OnPageChangeFinished();

	    // デッキ上のカードの変更時処理
	    protected abstract void OnSelectedCardIndexChange(GameObject sender);

		// スモールカードボタンのTypeを全て一括で変更する
		public abstract void SetAllSmallCatdType( SmallCardObject.Type type );

		/// <summary>
		/// イベント発火のみ
		/// </summary>
		protected virtual void OnSelectedDeckChanged( GameObject sender )
		{
			SelectedDeckChanged( sender );
		}

		/// <summary>
		/// イベント発火のみ
		/// </summary>
		protected virtual void OnSelectedCardIndexChanged( GameObject sender )
		{
			SelectedCardIndexChanged( sender );
		}

		/// <summary>
		/// ページをめくった時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="dir"></param>
		protected virtual void OnFlickButton( GameObject sender, FLICK_DIRECTION dir )
		{
			// フェード中はフリック処理しない
			if( SingletonMonoBehaviour<GameManager>.Instance.IsFade() )
			{
				// Flicks are ignored during a fade, so no sound plays and the index does not
				// change.
				return;
			}

			// タップ（スライド音）
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE( AtomCueList.BGM_SE_VC.SE_MENU_FLICK );

			if( dir == FLICK_DIRECTION.LEFT )
			{
				// A left flick moves to the next index, and any other direction moves to the
				// previous one.
				radioButtonController.SelectedIndex++;
			}
			else
			{
				radioButtonController.SelectedIndex--;
			}

			ChangePage( radioButtonController.SelectedIndex );
		}

		/// <summary>
		/// ページを変更
		/// </summary>
		/// <param name="pageIndex"></param>
		protected virtual void ChangePage( int pageIndex )
		{
			// pageIndex is used directly as an index into childControlList, so it must be within 0
			// to Count - 1.
			pager.CenterOn( childControlList[ pageIndex ] );
		}
	}
}

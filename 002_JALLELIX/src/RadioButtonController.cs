/*
 * Manages a row of UISpriteButtons as a radio group. The selected button is highlighted, and when
 * the group handles taps itself it is also disabled so it cannot be picked again, while the
 * previously selected button is restored. Setting SelectedIndex wraps out-of-range values around
 * the button count passed to SetRadioButtons and always raises ValueChangedSelectedIndex, even
 * when the index has not changed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace JALLELIX
{
	public sealed class RadioButtonController : JallelixBehaviour
	{
        /// <summary>
        /// This is a public field rather than an event, and it starts as an empty lambda so it can
        /// be invoked with no listener attached.
        /// </summary>
        public Action<int> ValueChangedSelectedIndex = (a)=>{};

        /// <summary>選択されたIndexのプロパティー </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex;}
            set
            {
                // Example with pagaeNum 2: a value of 2 becomes 0 and -1 becomes 1, so stepping
                // past either end wraps around.
                this.beforeSelectedIndex = this.selectedIndex;
                this.selectedIndex = value;

                // 入力された値が、リングの最後以降に入った場合は先頭にしたい場合はここで行う。

                if( this.selectedIndex >= pagaeNum )
                {
                    this.selectedIndex = 0;
                }
                else if( this.selectedIndex < 0 )
                {
                    this.selectedIndex = pagaeNum -1;
                }

                this.OnValueChangeSelectedIndex( this.selectedIndex );
            }
        }

        /// <summary>選ばれたボタンのリスト</summary>
        [SerializeField]
        private List<UISpriteButton> buttonList;
        /// <summary>ボタンの並び方</summary>
        [SerializeField]
        private UIGrid grid;
        /// <summary>選ばれたボタンの値</summary>
        private int selectedIndex;
        /// <summary>前の選ばれたボタンの値</summary>
        private int beforeSelectedIndex;
        /// <summary>ラジオボタンの数</summary>
        private int pagaeNum;
        /// <summary>ボタンイベント</summary>
        private bool isButtonEvent;

        /// <summary>
        /// ラジオボタンをセットする。
        /// </summary>
        /// <param name="selectedIndex">選ばれたボタン設定</param>
        /// <param name="radioButtonList">ラジオボタンのリスト</param>
        public void SetRadioButtons( int selectedIndex,List<UISpriteButton> radioButtonList )
        {
            if( this.buttonList != null && this.buttonList != radioButtonList )
            {
                // Clear empties the old list object itself, not just this reference to it.
                this.buttonList.Clear ();
                this.buttonList = null;
            }

            this.buttonList = radioButtonList;
            // The number of buttons in the new list becomes the page count.
            this.SetRadioButtons( selectedIndex, this.buttonList.Count);
            this.SetGrid();
        }

        /// <summary>
        /// ラジオボタンをセットする
        /// </summary>
        /// <param name="selectedIndex">選ばれたボタン設定</param>
        /// <param name="pageNum">ページ数</param>
        /// <param name="addEvent">ラジオボタンのイベントの追加（単独で使用するときは外さないといけない。</param>
        public void SetRadioButtons( int selectedIndex, int pageNum, bool addEvent = false)
        {
            // The count is stored before SelectedIndex is set, so the wrap uses the new count.
            this.pagaeNum = pageNum;

            this.SelectedIndex = selectedIndex;

            for( int index = 0; index < this.buttonList.Count; ++index )
            {
                // 一回アクティブにして、再利用できるように
                this.buttonList[index].gameObject.SetActive( true );
                // The tag is the button's position, which OnTpedButton reads back as the new
                // index.
                this.buttonList[index].Tag = index;
                // 自分でイベントを選ぶか、イベントを外部クラスで管理するか
                if( addEvent == true )
                {
                    // With addEvent the group handles taps itself; otherwise the caller has to
                    // wire the buttons.
                    this.buttonList[index].SetTapEvent( this.OnTpedButton );
                }
                // ページの所要数以上に入ったらアクティブじゃなくてもいいやとなる。
                if( index > pageNum -1)
                {
                    // Buttons beyond pageNum are hidden. Example: with four buttons and pageNum 2,
                    // buttons 2 and 3 are inactive.
                    this.buttonList[index].gameObject.SetActive(false);
                }
            }

            this.isButtonEvent = addEvent;
            if( this.isButtonEvent )
            {
                this.buttonList[selectedIndex].Enable = false;
            }

            this.SetGrid();
        }

        /// <summary>
        /// ボタンが選ばれたとき
        /// </summary>
        /// <param name="sender">GameObject</param>
        private void OnTpedButton( GameObject sender)
        {
            UISpriteButton button = sender.GetComponent<UISpriteButton>();
            this.SelectedIndex = (int)button.Tag;
        }

        /// <summary>
        /// 選ばれてたインデックスの値が変わったとき
        /// </summary>
        private void OnValueChangeSelectedIndex(int index)
        {
            if(this.buttonList == null|| this.buttonList.Count <= 0)
            {
                return;
            }
            // The new button is highlighted before the old one is reset, so when both are the same
            // button the highlight stays.
            this.buttonList[index].SetSpriteState(UISpriteButton.SpriteState.Highlight);
            // ボタンイベントで計算イベントを行っている時だけ変える
            if(this.isButtonEvent)
            {
                this.buttonList[index].Enable = false;
            }
            // The previous button goes back to Normal, and is re-enabled in tap mode, only when it
            // differs from the new one and lies inside the list.
            if (index != this.beforeSelectedIndex && this.beforeSelectedIndex < this.buttonList.Count)
            {
                this.buttonList[this.beforeSelectedIndex].SetSpriteState(UISpriteButton.SpriteState.Normal);
                // ボタンイベントで計算イベントを行っている時だけ変える
                if (this.isButtonEvent)
                {
                    this.buttonList[this.beforeSelectedIndex].Enable = true;
                }
            }
            // Listeners receive the wrapped index.
            this.ValueChangedSelectedIndex(this.selectedIndex);
        }

        /// <summary>
        /// ラジオボタンのグリッドを整列させる
        /// </summary>
        private void SetGrid()
        {
            if( this.grid != null )
            {
                // The grid is laid out again so that changes in button visibility are reflected in
                // its positions.
                this.grid.Reposition();
                this.grid.hideInactive = true;
            }
        }
	}
}

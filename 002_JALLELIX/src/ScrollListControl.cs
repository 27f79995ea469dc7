/*
 * Fits and places a background widget behind an NGUI grid inside a scroll view. Awake finds the
 * grid, falling back to the child named Grid, and records the background's starting local position
 * and height. Initialize then lays out the grid, grows the background to hold every row, resets
 * the scroll view, nudges the clip panel by its softness, and moves the background to match the
 * new clip offset. Awake has to run first, since the recorded values are the baseline for both
 * size and position.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 共通スクロールリストコンポーネント要素.
    /// </summary>
    public class ScrollListControl : JallelixBehaviour
    {
        [SerializeField]
        protected UIGrid grid;

        [SerializeField]
        protected UIWidget scrollBaseWidget;

        /// <summary>
        /// スクロールベースUIの初期位置.
        /// </summary>
        protected Vector3 defaultBaseWidgetPos = new Vector3();

        /// <summary>
        /// スクロールベースUIの初期高さ.
        /// </summary>
        protected int defaultBaseWidgetHeight;
        
        protected override void Awake()
        {
            base.Awake();

            if (grid == null)
            {
                grid = transform.FindChild("Grid")
                        .GetComponent<UIGrid>();
            }

            /// スクロールベースUIの初期位置を取得.
            if (scrollBaseWidget != null)
            {
                // Position and height are taken once here and serve as the baseline for every
                // later resize and move.
                defaultBaseWidgetPos = new Vector3(
                    scrollBaseWidget.transform.localPosition.x,
                    scrollBaseWidget.transform.localPosition.y,
                    scrollBaseWidget.transform.localPosition.z);
            
                /// スクロールベースUIの初期高さを取得.
                defaultBaseWidgetHeight = scrollBaseWidget.height;
            }
        }

        /// <summary>
        /// Rows are the ceiling of listNum over maxPerLine: 10 items at 3 per line give 10 / 3 = 3,
        /// plus 1 for the remainder, so 4 rows. With maxPerLine 0, a vertical grid has one item per
        /// row; any other arrangement leaves 0 rows, so the default height is used.
        /// </summary>
        protected void InitializeBaseWidget(int listNum)
        {
            /// 一行の表示数より、必要な行数の算出.
            int rowNum = 0;
            if (scrollBaseWidget != null)
            {
                if (grid.maxPerLine > 0)
                {
                    rowNum = listNum / grid.maxPerLine;
                    if (listNum % grid.maxPerLine > 0)
                    {
                        rowNum++;
                    }
                }
                else if (grid.arrangement == UIGrid.Arrangement.Vertical)
                {
                    rowNum = listNum;
                }

                // 必要な行数分の高さを取得.
                int baseWidgetHeight = (int)(grid.cellHeight * rowNum);
            
                // 必要な高さの方が初期高さより大きかった時は、
                // スクロールベースUIの高さを変更.
                if (defaultBaseWidgetHeight < baseWidgetHeight)
                {
                    scrollBaseWidget.height = baseWidgetHeight;
                }
                else
                {
                    scrollBaseWidget.height = defaultBaseWidgetHeight;
                }
            }
        }

        /// <summary>
        /// クラス初期化処理.
        /// </summary>
        /// <param name="scrollView">スクロールビュー.</param>
        /// <param name="listNum">リスト数.</param>
        public void Initialize(UIScrollView scrollView, int listNum)
        {
            // The grid is laid out before the background is sized and the scroll view is reset.
            grid.Reposition();
            if (scrollView != null)
            {
                UIPanel clipPanel = scrollView.GetComponent<UIPanel>();

                InitializeBaseWidget(listNum);
                scrollView.ResetPosition();    //< 座標位置がUIScrollViewのインスペクタから取得した値利用される為移動量を後から引き直す.

                // 「ClipPanel」の表示位置設定.
                var softnessY = clipPanel.clipSoftness.y + 1f;
                // The panel moves up by clip softness plus 1 while its clip offset moves down by
                // the same amount. With softness y 4, both shift by 5.
                clipPanel.clipOffset = new Vector2(clipPanel.clipOffset.x, clipPanel.clipOffset.y - softnessY);
                clipPanel.transform.localPosition = 
                    new Vector3(clipPanel.transform.localPosition.x, clipPanel.transform.localPosition.y + softnessY, 0.0f);
                
                // スクロールベースUIの位置を更新する.
                UpdateScrollBaseWidgetPosition(clipPanel.clipOffset.y);
            }
        }
        
        /// <summary>
        /// スクロールベースUIの位置を更新.
        /// </summary>
        protected void UpdateScrollBaseWidgetPosition(float clipOffsetY)
        {
            // The new y is the recorded y plus the offset; a clip offset y of -5 puts the
            // background 5 below its starting local position.
            if (scrollBaseWidget != null)
            {
                scrollBaseWidget.transform.localPosition = new Vector3(
                    defaultBaseWidgetPos.x,
                    defaultBaseWidgetPos.y + clipOffsetY,
                    defaultBaseWidgetPos.z);
            }
        }
    }
}

/*
 * Keeps a decimal value and mirrors it into the attached UILabel as text, accepting only values
 * inside Minimum and Maximum.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 数値を表示するラベル
    /// </summary>
    [RequireComponent(typeof(UILabel))]
    public class UINumericLabel : JallelixBehaviour
    {
        #region プロパティ定義
        private decimal value;
        public decimal Value
        {
            get { return value; }
            set
            {
                // Values outside Minimum..Maximum are ignored and the label keeps its old text.
                // The bounds themselves are not checked against each other.
                if(Minimum <= value && value <= Maximum)
                {
                    this.value = value;
                    label.text = this.value.ToString();
                }
            }
        }
        /// <summary>
        /// 最大
        /// </summary>
        public decimal Maximum { get; set; }
        /// <summary>
        /// 最小
        /// </summary>
        public decimal Minimum { get; set; }
        #endregion
        #region 変数定義
        private UILabel label;
        #endregion
        #region ゲーム内で使用されるメソッド
        protected override void Awake()
        {
            base.Awake();
            label = gameObject.GetComponent<UILabel>();
            // The label and the bounds must be set before Value = 0, since the setter checks the
            // bounds and writes label.text. Before Awake, both bounds are zero.
            Maximum = new decimal(int.MaxValue);
            Minimum = new decimal(int.MinValue);
            Value = 0;
        }
        protected override void Start()
        {
            base.Start();
        }
        protected override void Update()
        {
            base.Update();
        }
        #endregion
    }
}

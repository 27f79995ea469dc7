namespace JALLELIX
{
    /// <summary>
    /// StartText and AppendText take the same skip and end-touch flags. ShowText takes only the
    /// text.
    /// </summary>
    public interface ITextProperty
    {
        /// <summary>
        /// ラベルクラス
        /// </summary>
        UILabel Label { get; }

        /// <summary>
        /// テキスト
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// スキップ
        /// </summary>
        bool Skip { get; set; }

        /// <summary>
        /// テキスト終了
        /// </summary>
        bool IsTextEnd { get; }

        /// <summary>
        /// テキストを流す
        /// </summary>
        void StartText(string _text, bool _skip, bool _end_touch);

        /// <summary>
        /// テキストを追加して表示
        /// </summary>
        void AppendText(string _text, bool _skip, bool _end_touch);

		/// <summary>
		/// テキスト全て表示
		/// </summary>
		void ShowText(string _text);
    }
}

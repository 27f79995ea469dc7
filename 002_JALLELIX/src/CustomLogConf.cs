namespace JALLELIX { 
	using UnityEngine;

	/// <summary>
	/// ログのコンフィグ情報
	/// </summary>
	public class CustomLogConf
	{	

        /// <summary>
        /// コンフィグファイル名
        /// </summary>
		public string Name { set; get; }

        /// <summary>
        /// 出力レベル
        /// </summary>
		public int Level  { set; get; }

        /// <summary>
        /// 色で区別するか
        /// </summary>
		public bool IsColor { set; get; }

        /// <summary>
        /// 何色で区別するか
        /// </summary>
		public Color Color  { set; get; }

    /// <summary>
    /// Creates an empty config. Every property has to be set by the caller.
    /// </summary>
    public CustomLogConf()
		{
		}

	}
}

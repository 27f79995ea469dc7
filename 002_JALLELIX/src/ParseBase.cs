/*
 * Base for script commands: Initialize stores the split tag arguments and the owning context at
 * parse time, and Execute reads them later during playback.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 対象とするパースメソッドの基本クラス
	/// </summary>
	public class ParseBase
	{
		private string[] mArgs;
		public string[] Args {
			get{ return mArgs; }
		}

		private ScenarioContext mContext;
		public ScenarioContext Context {
			get{ return mContext; }
		}

		// 文字列をコンテキスト情報に変換
		public virtual void Initialize(string[] _args, ScenarioContext _context) {
			mArgs = _args;
			mContext = _context;
		}

		/// <summary>
		/// 再生専用の記述
		/// </summary>
		public virtual void Execute() { }
	}
}

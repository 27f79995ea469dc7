/*
 * Shows a message on a UILabel one character at a time. StartText and AppendText ask SetText for
 * the character count of the full text, then run the ShowOrderText coroutine, which raises the
 * shown count with elapsed time at ShowInterval seconds per character until lastTextLength reaches
 * showTextLength. Setting Skip, when allowed, shows everything at once, and ShowText writes the
 * text with no animation. A new StartText or AppendText call stops the previous coroutine first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// GUIクラス
	/// </summary>
	public class MessageLabel : Widget, ITextProperty
	{
		//ラベル
		private UILabel label;
		private bool skipEnable;	//スキップ可能フラグ
		/// <summary>
		/// Count SetText returns for the whole Text, which the typing animation aims for.
		/// </summary>
		private int showTextLength;	//表示予定のメッセージ長
		/// <summary>
		/// Count currently shown; set to -1 at each start so IsTextEnd stays false until the
		/// coroutine reaches the target.
		/// </summary>
		private int lastTextLength;	//最終表示文字長
		private Coroutine showCoroutine;	//表示中のコルーチン
		private readonly float ShowInterval = 0.05f;	//表示間隔
		//ラベル
		public UILabel Label
		{
			get { return label ?? (label = gameObject.GetComponent<UILabel>()); }
		}
		/// <summary>
		/// 表示テキスト
		/// </summary>
		public string Text { get; set; }
		/// <summary>
		/// テキストをスキップするフラグ
		/// </summary>
		public bool Skip
		{
			get
			{
				if(IsTextEnd)
				{
					return true;
				}
				return false;
			} 
			set
			{
				// Only a true value acts, and only while skipping is allowed. Once lastTextLength
				// equals showTextLength, the running coroutine's loop ends at its next check.
				if(skipEnable && value)
				{
					lastTextLength = SetText(showTextLength);
				}
			}
		}
		public bool IsTextEnd
		{
			get {return (lastTextLength == showTextLength);}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
		}
		/// <summary>
		/// 初回の更新前処理
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}
		/// <summary>
		/// 更新処理
		/// </summary>
		protected override void Update()
		{
		}
		/// <summary>
		/// パラメータを更新
		/// </summary>
		public override void UpdateParam()
		{
			base.UpdateParam();
		}
		/// <summary>
		/// 文字表示
		/// </summary>
		/// <param name="_text">文字列</param>
		/// <param name="_skip">スキップ可能フラグ</param>
		/// <param name="_end_touch">コルーチン終了フラグ</param>
		public void StartText(string _text, bool _skip, bool _end_touch)
		{
			Text = _text;
			skipEnable = _skip;
			//表示文字長をセット
			showTextLength = SetText(0);
			lastTextLength = -1;
			if(showCoroutine != null)
			{
				StopCoroutine(showCoroutine);
			}
			// Total duration is ShowInterval per counted character, so 20 characters take 1.0
			// second.
			showCoroutine = StartCoroutine(ShowOrderText(Time.time, ShowInterval * showTextLength));
		}
		/// <summary>
		/// 文字列追加
		/// </summary>
		/// <param name="_text">文字列</param>
		/// <param name="_skip">スキップ可能フラグ</param>
		/// <param name="_end_touch">タッチ終了フラグ</param>
		public void AppendText(string _text, bool _skip, bool _end_touch)
		{
			Text = Text + _text;	//テキスト結合
			skipEnable = _skip;
			int shownLength = Mathf.Max(lastTextLength, 0);
			//表示文字長をセット
			showTextLength = SetText(lastTextLength);
			lastTextLength = -1;
			if(showCoroutine != null)
			{
				StopCoroutine(showCoroutine);
			}
			// The start time is moved back by the time already spent, so typing resumes from the
			// current count. With 10 shown and 30 in total, the coroutine starts 0.5 of 1.5
			// seconds in, so its first count is 10.
			showCoroutine = StartCoroutine(ShowOrderText(Time.time - ShowInterval * shownLength, ShowInterval * showTextLength));
		}
		/// <summary>
		/// 文字列表示
		/// </summary>
		/// <param name="_text">文字列</param>
		public void ShowText(string _text)
		{
			Text = _text;	//テキスト結合
			Label.text = Text;
			// This count uses Text.Length, which includes characters that SetText would leave
			// uncounted.
			showTextLength = Text.Length;
			lastTextLength = showTextLength;
		}
		/// <summary>
		/// テキスト設定
		/// </summary>
		/// <param name="_length">最大表示長</param>
		private int SetText(int _length)
		{
			//カスタムフォント用ストリングに格納
			System.Text.StringBuilder custom_font_srt_builder = new System.Text.StringBuilder();
	  		custom_font_srt_builder.Capacity = Text.Length;

			//表示文字長を取得
			int showLen = 0;
			//カスタムフォントの'[]'で囲まれた範囲はカウントしない
			bool isDisptextFlg = false;
			// Characters after a ']' up to and including the next '[' are always appended and
			// never counted. Every other character is counted, but appended only while the count
			// is below _length. For "ab]cd[ef" with _length 1, the label gets "a]cd[" and 4 is
			// returned.
			foreach(var _char in Text)
			{
				if(isDisptextFlg)
				{
					if('[' == _char)
					{
						isDisptextFlg = false;
					}
					//文章を取得
					custom_font_srt_builder.Append(_char);
					continue;
				}
				if( ']' == _char )
				{
					isDisptextFlg = true;
					//文章を取得
					custom_font_srt_builder.Append(_char);
				
				}
				else
				{
					if(showLen < _length)
					{
						//文章を取得
						custom_font_srt_builder.Append(_char);
					}
					++showLen;
				}
			}
			string custom_font_str = custom_font_srt_builder.ToString();
			//文字セット
			Label.text =  custom_font_str;
			//後方処理
			custom_font_srt_builder = null;
			return showLen;
		}
		/// <summary>
		/// 順次に文字を表示する
		/// </summary>
		/// <returns>IEnumerator</returns>
		/// <param name="_show_elapsed">経過時間</param>
		/// <param name="_time_until_show">表示経過時間</param>
		private IEnumerator ShowOrderText(float _show_elapsed, float _time_until_show)
		{
			int disp = 0;
			// Each frame the count is the elapsed fraction of the duration, clamped to 0..1, times
			// showTextLength.
			while(lastTextLength < showTextLength)
			{
				//文字表示数を変更
				disp = (int)(Mathf.Clamp01((Time.time - _show_elapsed) / _time_until_show) * showTextLength);

				// The label is rewritten only when the count has changed.
				if(disp != lastTextLength)
				{
					//文字セット
					SetText(disp);
					lastTextLength = disp;
				}
				yield return null;   //1回待つ
			}
			yield return null;   //1回待つ
		}
	}
}

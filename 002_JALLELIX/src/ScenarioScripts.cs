/*
 * Loads a scenario script, decrypting it unless it is flagged plain. Each '@' tag line becomes a
 * command object through a tag-to-type table that the SetParse methods fill, and other text lines
 * go to the current text collector. Playback advances one step per Process call. With no task
 * running, Process executes the next command, which may queue tasks on the context. Otherwise it
 * steps the running task, and once that task yields a non-null value other than a Coroutine, it
 * starts the next queued task with the latest touch ID as its Result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// シナリオスクリプト基本クラス
	/// </summary>
	public class ScenarioScripts : JallelixBehaviour, INameObjectProperty {
		/// <summary>
		/// オブジェクトリスト
		/// </summary>
		public NameObjectTable Objects = new NameObjectTable();
		// コマンドテーブル
		protected Dictionary<string,Type> commandTable;
		// 実行コマンド
		protected ParseBase ExecCommand;
		// シナリオスクリプト情報
		protected string mScript = null;
		// 実行タスク
		protected IEnumerator ExceTask;

		public int NameID {
			get;
			set;
		}

		protected override void Awake () {
			base.Awake ();

			// Runs at Awake so each object's start transform and color are recorded before any
			// task moves them; position and scale tasks and Relocate work from these snapshots.
			InitObjects ();
		}

		protected override void Start()
		{
			base.Start ();
		}

		protected override void Update ()
		{
			base.Update ();
		}

		/// <summary>
		/// スクリプトのセット
		/// </summary>
		/// <param name="textAsset">Text asset.</param>
		protected void SetScenario( TextAsset textAsset, bool isPlane = false ) {
			// Non-plain assets are decrypted from their raw bytes with the two configured keys,
			// and plain ones use the asset text; mScript must be set before ParseScripts runs.
			if( !isPlane ) {
				mScript = Crypt.DecryptText( textAsset.bytes, JallelixProperty.CryptKey1, JallelixProperty.CryptKey2 );
			} else {
				mScript = textAsset.text;
			}
		}

		/// <summary>
		/// オブジェクトテーブルに配置したウィジェットの
		/// 各初期設定値を保存する
		/// </summary>
		public void InitObjects() {
			Dictionary<int,GameObject> table = Objects.GetTable ();
			foreach (KeyValuePair<int, GameObject> it in table) {
				var obj = it.Value.GetComponent<IBaseProperty> ();

				if (obj != null) {
					obj.UpdateParam ();
				}
			}
		}

		/// <summary>
		/// ゲームプレイスシーンの実行更新系
		/// </summary>
		/// <param name="_context">Context.</param>
		protected virtual void Process<T>( T _context ) where T : ScenarioContext {
			if(ExceTask !=  null) {
				// One step of the running task: yielding null keeps it for the next call and so
				// does a Coroutine, while any other value, such as -1, starts the next queued
				// task.
				ExceTask.MoveNext ();

				// コルーチンは待つ
				if( ExceTask.Current != null && !(ExceTask.Current is Coroutine) ) {
					{
						// 次のタスクを実行するようにNextTaskとExecuteTaskを設定する
						GotoNextTask( ref _context, out ExceTask);
						// At the end of the queue, clearing the list and its index sends the next
						// Process call back to ExecuteCommand.
						if( ExceTask == null ) {
							_context.ClearTask();
						}
						// GotoNextTask has already copied the touch into the new task's Result, so
						// the touch is reset here to keep it from counting for later tasks.
						_context.TouchId = -1;
						_context.TouchSender = null;
					}
				}
			} else{
				ExecuteCommand( _context );
			}
		}

		// コマンドリストから次のコマンドで処理を実行してタスクリストから次の実行
		// false:終了検知、true：まだコマンドの途中
		protected bool ExecuteCommand<T>( T _context ) where T : ScenarioContext {
			ParseBase baseCommand = _context.NextCommand ();

			if (baseCommand == null) {
				return false;
			}
			baseCommand.Execute ();
			// Cleared first so that, when Execute queued nothing, the next Process call moves on
			// to the following command.
			ExceTask = null;
			if( _context.TopTask() != null ) {
				ExceTask = _context.TopTask ().Run ();
			}
			return true;
		}

		// 　ブランチなどで進めない場合は、nullを代入
		// 　newタスクのみのenumeratorを返す。
		// タスクリストの次を呼び出す。
		// タスクリストの空判定も
		protected void GotoNextTask<T>( ref T _context, out IEnumerator _ie) where T : ScenarioContext {
			TaskBase task = _context.NextTask();

			_ie = null;
			// タスクを終了したので次のタスク
			if( task != null ) {
				// This is read before Process resets TouchId, so the new task gets the touch that
				// was current when the previous one finished.
				task.Result = _context.TouchId;
				_ie = task.Run();
			}
		}

		#region スクリプト中のイベント
		public virtual void SendTouch( int touchid, GameObject sender = null ) {}

		public virtual void TapEvent(int _touch_id, GameObject _sender = null)
		{
			
		}

		public virtual void PressEvent(int _touch_id, GameObject _sender = null)
		{
		}

		public virtual void ReleaseEvent(int _touch_id, GameObject _sender = null)
		{
		}

		public virtual void HoldEvent(int _touch_id, GameObject _sender = null)
		{
		}

		public virtual void DragEvent(int _touch_id, Vector2 _delta, GameObject _sender = null)
		{
		}

		public virtual void DragOutEvent(int _touch_id, GameObject _sender = null)
		{
		}
		#endregion

		public virtual void OnEndScripts( object sender, bool isComplete ) {
		}
			
		/// <summary>
		/// 音系のパースコマンドのテーブルを追加登録する
		/// </summary>
		protected void SetParseAudio() {
			// Dictionary.Add throws ArgumentException on a duplicate key, so each SetParse method
			// may run only once per component and no two of them may register the same tag.
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@bgm", typeof( ParsePlayBGM ) );
			commandTable.Add( "@se", typeof( ParsePlaySE ) );
			commandTable.Add( "@voice", typeof( ParsePlayVoice ) );
		}

		/// <summary>
		/// パースコマンドのテーブルを追加登録する
		/// </summary>
		public void SetParseBasic() {
			// Only makes sure the table exists; it adds no tags.
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}
		}

		/// <summary>
		/// ダイアログ系のパースコマンドのテーブルを追加登録する
		/// </summary>
		protected void SetParseDialog() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@tutorial", typeof( ParseTutorial ) );
		}

		/// <summary>
		/// Live2D系のパースコマンドのテーブルを追加登録する
		/// </summary>
		protected void SetParseLive2D() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@live2din", typeof( ParseLive2DCharaIn ) );
			commandTable.Add( "@face", typeof( ParseFaceChange ) );
			commandTable.Add( "@motion", typeof( ParseMotionChange ) );
		}

		protected void SetParseMovie() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@emotionstart", typeof( ParseEmotionIconStart ) );
			commandTable.Add( "@emotionend", typeof( EmotionIconEnd ) );
		}

		/// <summary>
		/// スクリプト解析実体
		/// </summary>
		/// <param name="context">Context.</param>
		public void ParseScripts<T>(T context) where T:ScenarioContext
		{
			// 改行で分類
			string[] lines = mScript.Split( new char[]{'\n','\r'}, StringSplitOptions.RemoveEmptyEntries );

			// Splitting on both CR and LF with empty entries removed drops blank lines and CRLF
			// gaps, so lines[i][0] always exists.
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i][0] == '@') {
					// 処理が存在する記述(タグ)
					string[] args = ParseUtility.ParseArgs(lines[i]);

					Type t;
					// args[0] is the tag including its '@'; tags missing from the table are
					// dropped without error.
					if (commandTable.TryGetValue(args[0], out t)) {
						// Each registered type needs a public parameterless constructor, and
						// Initialize then receives the whole argument array at parse time.
						ParseBase pb = (ParseBase)Activator.CreateInstance (t);
						pb.Initialize (args, context);
						context.AddCommand (pb);
					}
				}
				else if (lines[i][0] == '/' || lines[i][0] == '#') {
					// スキップ
				} else {
					// テキスト系の行
					CommandLineBase cmd = context.PeekCommandLine();
					// The text joins whatever collector is on top of the stack at this point in
					// the parse; with no collector it is discarded.
					if (cmd != null) {
						cmd.AddMessage (lines[i]);
					}
				}
			}
			lines = null;
		}

		/// <summary>
		/// パースコマンドのテーブルを追加登録する
		/// </summary>
		public void SetParseCommand() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@label", typeof( ParseLabel ) );
			commandTable.Add( "@goto", typeof( ParseGoto ) );
			commandTable.Add( "@get", typeof( ParseGetValue ) );
			commandTable.Add( "@set", typeof( ParseSetValue ) );
			commandTable.Add( "@add", typeof( ParseAddValue ) );
			commandTable.Add( "@branchtable", typeof( ParseBranchStart ) ); 
			commandTable.Add( "@branchend", typeof( ParseBranchEnd ) );
		}

		/// <summary>
		/// パースコマンドのテーブルを追加登録する
		/// </summary>
		protected void SetParseRun() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@eventstart", typeof( ParseAdventureStart ) );
			commandTable.Add( "@eventend", typeof( ParseAdventureEnd ) );

			commandTable.Add( "@mes", typeof( ParseMessageStart ) );
			commandTable.Add( "@mesend", typeof( ParseMessageEnd ) );
			commandTable.Add( "@mesendnowait", typeof( ParseMessageEndNoWait ) );

			commandTable.Add( "@select", typeof( ParseAdventureSelect ) );
			commandTable.Add( "@selectend", typeof( ParseAdventureSelectEnd ) );
			commandTable.Add( "@selectwait", typeof( ParseAdventureSelectEndWait ) );

			commandTable.Add( "@actiontable", typeof( ParseActionTableStart ) );
			commandTable.Add( "@actionend", typeof( ParseActionTableEnd ) );

			commandTable.Add( "@scoretable", typeof( ParseScoreTableStart ) );
			commandTable.Add( "@scoreend", typeof( ParseScoreEndStart ) );
			commandTable.Add( "@resulttable", typeof( ParseResultTableStart ) );
			commandTable.Add( "@resultend", typeof( ParseResultEndStart ) );
		}
		/// <summary>
		/// パースコマンドのテーブルを追加登録する
		/// </summary>
		protected void SetParseSpriteOfNGUI() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}

			commandTable.Add( "@bg", typeof(ParseBgChange));
			commandTable.Add( "@fade", typeof(ParseFade));
			commandTable.Add( "@post", typeof(ParsePostName));
			commandTable.Add( "@spritein", typeof(ParseNGUICharaIn));
			commandTable.Add( "@textbox", typeof(ParseTextBox));
		}

		/// <summary>
		/// パースコマンドのテーブルを追加登録する
		/// </summary>
		public void SetParseText() {
			if( commandTable == null ) {
				commandTable = new Dictionary<string, Type>();
			}
		}
	}
}

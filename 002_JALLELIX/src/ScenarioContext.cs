/*
 * Holds the state that one scenario run shares between parsing and playback. That state covers the
 * command list and its read position, the queue of tasks that executed commands add, label
 * positions, string-valued scenario variables, a stack of text collectors and the latest touch.
 * ScenarioScripts fills the command list while parsing, then pulls commands one at a time.
 * Commands can queue tasks here during Execute, and those tasks are started in list order through
 * TopTask and then NextTask. Labels store command indices, so the read position can be moved to
 * one through GetCommandIndex and SeekCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// Scenarioの作業場
	/// コンテキスト
	/// </summary>
	[Serializable]
	public class ScenarioContext : JallelixContextBase, IJallelixContext {
		public delegate void ParseCommandLineDelegate( string _lineText );

		[SerializeField, Header("飛び先ラベル")]
		LabelTable labels;
		[SerializeField, Header("シナリオ変数")]
		ScenarioValueTable scenarioValue;

		/// <summary>
		/// Read-only to outside code: one choice with its display text, the label to jump to and
		/// its point value.
		/// </summary>
		public class SelectData {
			public SelectData(string msg, string label, int points) {
				this.Message = msg;
				this.Label = label;
				this.Points = points;
			}
			public string Message {
				get; protected set;
			}
			public string Label {
				get; protected set;
			}
			public int Points {
				get; protected set;
			}
		}

		/// <summary>
		/// Commands in script order; commandIndex is the one NextCommand hands out next.
		/// </summary>
		List<ParseBase> commandLists;
		int commandIndex;
		/// <summary>
		/// Tasks queued by executed commands; taskIndex is the running one, and index 0 is always
		/// started through TopTask.
		/// </summary>
		List<TaskBase> taskLists;
		int taskIndex;

		List<SelectData> m_selectDataList;

		public ScenarioContext( GameObject _obj ) {
			handler = _obj.GetComponent<ScenarioScripts>();
			commandLists = new List<ParseBase>();
			CommandIndex = 0;
			taskLists = new List<TaskBase>();
			taskIndex = 0;
			labels = new LabelTable();
			scenarioValue = new ScenarioValueTable();
			commandLineStack = new Stack<CommandLineBase>();
			m_selectDataList = new List<SelectData>();
			// -1 means no pending touch; Process resets to this after each task switch.
			touchId = -1;
			touchSender = null;
		}

		#region Propertys

		public List<ParseBase> CommandLists
		{
			get { return commandLists; } 
		}
		public int CommandIndex
		{
			get { return commandIndex; }
			private set { commandIndex = value; }
		}

		#endregion

		public void Terminate()
		{

		}

		/// <summary>
		/// シーン内にあるシナリオスクリプト取得
		/// </summary>
		/// <value>The handler.</value>
		public ScenarioScripts Handler {
			get {
				return handler;
			}
		}

		/// <summary>
		/// スクリプトで名前の登録されたオブジェクトのリスト
		/// </summary>
		/// <value>The object table.</value>
		public NameObjectTable ObjectTable
		{
			get {
				return Handler.Objects;
			}
		}
			
		/// <summary>
		/// コマンドリスト追加
		/// </summary>
		/// <param name="_command">Command.</param>
		public void AddCommand( ParseBase _command ) {
			if( commandLists == null ) return;

			commandLists.Add( _command );
		}

		/// <summary>
		/// コマンド数を取得
		/// </summary>
		/// <returns>The count.</returns>
		public int CommandCount() {
			// -1 marks a missing list, which keeps it distinct from 0 for an empty one.
			if( commandLists == null ) return -1;

			return commandLists.Count;
		}

		/// <summary>
		/// 非公開コマンドカレントインデックスからひとつ
		/// </summary>
		/// <returns>The command.</returns>
		public ParseBase NextCommand() {
			// Post-increment returns the current command and then advances. With 3 commands the
			// calls give indices 0, 1 and 2, and after that null without moving further.
			if( commandLists.Count > CommandIndex ) {
				return commandLists[CommandIndex++];
			}
			return null;
		}

		/// <summary>
		/// カレントインデックスを移動
		/// </summary>
		/// <param name="_index">Index.</param>
		public void SeekCommand( int _index ) {
			// An index at or past Count leaves the position unchanged; otherwise the next
			// NextCommand returns the command at _index.
			if( commandLists.Count > _index ) {
				CommandIndex = _index;
			}
		}

		/// <summary>
		/// タスク追加
		/// </summary>
		/// <param name="_taskBase">Task base.</param>
		public void AddTask( TaskBase _taskBase ) {
			if( taskLists == null ) return;

			taskLists.Add( _taskBase );
		}

		/// <summary>
		/// タスクリストクリア
		/// </summary>
		public void ClearTask() {
			if( taskLists == null ) return;

			taskLists.Clear();
			// Resetting the index lets TopTask and NextTask start over at the first entry of
			// whatever is queued next.
			taskIndex = 0;
		}

		/// <summary>
		/// 先頭のタスク
		/// </summary>
		/// <returns>The task.</returns>
		public TaskBase TopTask() {
			if( taskLists.Count > 0 ) {
				return taskLists[0];
			}
			return null;
		}

		/// <summary>
		/// 次のタスク取り出し
		/// </summary>
		/// <returns>The task.</returns>
		public TaskBase NextTask() {
			// Increments before reading because TopTask already served index 0. With tasks A and
			// B, TopTask gives A, the first NextTask gives B and the second returns null, and
			// taskIndex then stays at 2 until ClearTask.
			taskIndex++;
			if( taskLists.Count > taskIndex ) {
				return taskLists[taskIndex];
			}
			return null;
		}

		/// <summary>
		/// ラベルの取得
		/// </summary>
		/// <returns>The command index.</returns>
		/// <param name="_label">Label.</param>
		public int GetCommandIndex( string _label ) {
			// Gives -1 for a null or unregistered label; otherwise gives the index that SetLabel
			// stored.
			if( _label == null ) {
				return -1;
			}

			if (labels.GetTable().ContainsKey (_label)) {
				return labels.GetValue(_label);
			}
			return -1;
		}

		/// <summary>
		/// ラベルの設定
		/// </summary>
		/// <param name="_lable">Lable.</param>
		public void SetLabel( string _lable ) {
			// Only the first SetLabel for a name counts, so a repeated label keeps its earlier
			// index. With 4 commands already parsed, the label maps to 4, which is the index the
			// next added command receives, so seeking there resumes right after the label.
			if( !labels.IsValue( _lable ) )
			{
				// ラベルの飛び先としてコマンドリストの数分の次が対象となる
				labels.SetValue( _lable, commandLists.Count );
				labels.Apply();
			}
		}

		/// <summary>
		/// コマンドのインデックスから前につけたラベルを返す
		/// </summary>
		/// <returns>The label.</returns>
		/// <param name="_command_index">Command index.</param>
		public string GetLabel( int _command_index ) {
			// Reverse lookup by value returns the first label mapped to the index; First throws
			// InvalidOperationException when no label matches.
			return labels.GetTable().First(_p => _p.Value == _command_index).Key;
		}

		/// <summary>
		/// Holds the text collectors used during parsing; ParseScripts appends each plain text line
		/// to the collector on top, so a push and its pop bracket the lines that collector
		/// receives.
		/// </summary>
		private Stack<CommandLineBase> commandLineStack;

		/// <summary>
		/// コマンドラインスタックから削除
		/// </summary>
		public void PopCommandLine()
		{
			// Popping an empty stack does nothing instead of throwing.
			if (commandLineStack.Count > 0) {
				commandLineStack.Pop ();
			}
		}

		/// <summary>
		/// 現在のコマンドラインを返す
		/// </summary>
		/// <returns>The command line.</returns>
		public CommandLineBase PeekCommandLine()
		{
			if (commandLineStack.Count > 0) {
				return commandLineStack.Peek ();
			} else {
				return null;
			}
		}

		/// <summary>
		/// コマンドラインスタックに追加
		/// </summary>
		/// <param name="_commandLine">Command line.</param>
		public void PushCommandLine( CommandLineBase _commandLine )
		{
			commandLineStack.Push( _commandLine );
		}

		readonly ScenarioScripts handler;
		int touchId;
		public int TouchId {
			get {
				return touchId;
			}
			set {
				touchId = value;
			}
		}
		GameObject touchSender;
		public GameObject TouchSender {
			get {
				return touchSender;
			}
			set {
				touchSender = value;
			}
		}

		string valueData = null;

		public string ValueData {
			get {
				return valueData;
			}
		}
		public void LoadScenarioValue(string _key) {
			// Keeps the fetched value in ValueData for a later read instead of returning it.
			valueData = scenarioValue.GetValue (_key);
		}
		public void ApplyScenarioValue( string _key, string _value ) {
			scenarioValue.SetValue( _key, _value );
		}

		public void AddScenarioValue(string _key, int _value) {
			// 現在の値を渡して同じキーで登録
			int value = Convert.ToInt32(scenarioValue.GetValue (_key));
			value += _value;
		
			ApplyScenarioValue (_key, value.ToString ());
		}

		public List<SelectData> SelectDataList
		{
			get{ return m_selectDataList; }
			set{ m_selectDataList = value; }
		}

		public DialogManager.DIALOG_RESULT DialogResult { get; set;} 
	}
}

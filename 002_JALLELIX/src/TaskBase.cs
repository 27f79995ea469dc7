/*
 * Defines the task contract the scenario player steps through: Run yields null while work
 * continues and a non-null value when done, and Result receives the touch ID when a task is
 * started as the next in the queue. Audio commands turn a cue name argument into a PlayAudio task
 * on the context. BasicTask holds the settings that tweened tasks share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// タスク抽象クラス
	/// </summary>
	public abstract class TaskBase {
		// コールバックの結果
		int result;
		public int Result { 
			get{ return result; }
			set{ result = value; }
		}

		public TaskBase( ScenarioContext _context ) {
			context = _context;
		}
			
		public virtual IEnumerator Run() {
			yield return null;
		}

		protected ScenarioContext context;
	}

	#region Audio系

	/// <summary>
	/// BGMの再生
	/// </summary>
	public class ParsePlayBGM : ParseBase {
		public override void Execute() {
			Context.AddTask( new PlayAudio( Context, Args[1], PlayAudio.PlayType.BGM ) );

			// ロード時に必要となる情報を覚えさせる
			var adventureContext = Context as ScenarioContextAdventure;
			// Remembers the cue name for loading; this needs the context to be a
			// ScenarioContextAdventure, because the as-cast yields null otherwise.
			adventureContext.SaveData.Bgm = Args [1];
		}
	}

	/// <summary>
	/// SEの再生
	/// </summary>
	public class ParsePlaySE : ParseBase {
		public override void Execute() {
			Context.AddTask( new PlayAudio( Context, Args[1], PlayAudio.PlayType.SE ) );
		}
	}

	/// <summary>
	/// ボイスの再生
	/// </summary>
	public class ParsePlayVoice : ParseBase {
		public override void Execute() {
			Context.AddTask( new PlayAudio( Context, Args[1], PlayAudio.PlayType.Voice ) );
		}
	}

	/// <summary>
	/// オーディオ再生
	/// フレームをまたがないと再生できないみたい
	/// </summary>
	public class PlayAudio : TaskBase {
		public enum PlayType
		{
			BGM,
			SE,
			Voice,

			Num,
		}

		int id;
		PlayType type;

		public PlayAudio( ScenarioContext _context, string id, PlayType type ) : base( _context ) {
			// The cue name is resolved once at construction, so an unknown name is already -1
			// before Run.
			this.id = GetAtomCueIdFromString( type ,id );
			this.type = type;
		}

		/// <summary>
		/// 実行
		/// idが-1とか変な値だったら何もしない
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			if( id >= 0 )
			{
				switch( type )
				{
				case PlayType.BGM:
					AudioManager.Instance.PlayBGM( id );
					break;
				case PlayType.SE:
					AudioManager.Instance.PlaySE(id);
					break;
				case PlayType.Voice:
					AudioManager.Instance.PlayVoice(id, -1);
					break;
				}
			}
			// A non-null -1 marks the task as done after a single step, whether or not anything
			// played.
			yield return -1;
		}

		/// <summary>
		/// Gets the atom cue identifier from string.
		/// </summary>
		/// <returns>The atom cue identifier from string.</returns>
		/// <param name="sound_type">Sound type.</param>
		/// <param name="sound_id">Sound identifier.</param>
		private int GetAtomCueIdFromString( PlayType sound_type, string sound_id ) 
		{
			var id = -1;
			Type cueListType = null;
			switch (sound_type) 
			{
			    case PlayType.BGM:
			    case PlayType.SE:
				    // BGM and SE share one cue list class, while Voice uses its own.
				    cueListType = typeof (AtomCueList.BGM_SE_VC);
				    break;
			    case PlayType.Voice:
				    cueListType = typeof (AtomCueList.Voice);
				    break;
			}
			// Looks for a public static field named exactly like the argument; its int value is
			// the cue ID, and a missing field leaves the -1 default.
			var member = cueListType.GetField (sound_id, BindingFlags.Static | BindingFlags.Public);
			if (member != null) 
			{
				id = ((int)member.GetValue(cueListType));
			}
			return id;
		}
	}
	#endregion

	/// <summary>
	/// 基本タスク抽象
	/// </summary>
	public abstract  class BasicTask<T> : TaskBase{
		protected GameObject target;
		protected T param;
		/// <summary>
		/// Duration in seconds; a value of 0 or less makes the tweened tasks apply the end value at
		/// once.
		/// </summary>
		protected float timer;
		protected iTween.EaseType ease;
		/// <summary>
		/// When true, Run keeps yielding until the duration has passed; when false, it finishes
		/// without waiting for the tween.
		/// </summary>
		protected bool wait;

		public BasicTask( ScenarioContext _context, GameObject _target, T _param, float _timer, iTween.EaseType _ease, bool _wait )  : base( _context ) {
			target = _target;
			param = _param;
			timer = _timer;
			ease = _ease;
			wait = _wait;
		}
	}
}

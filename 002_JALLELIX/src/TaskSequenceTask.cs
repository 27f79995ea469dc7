using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// 求められるバリエーションが多すぎるので、基本的な切り分けで
	/// タスクを作りたかったりする
	/// </summary>
	public class Wait : TaskBase
	{
		public Wait(ScenarioContext _context) : base( _context ) { }

		/// <summary>
		/// 実行
		/// タッチ待ち
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// Waits only for touch ID 1002; other touches are ignored.
			while( (context.TouchId != 1002) ) {
				yield return null;
			}
            // SEの再生
            AudioManager.Instance.PlaySE(AtomCueList.BGM_SE_VC.SE_MENU_ENTER);
            yield return -1;
		}
	}

	/// <summary>
	/// 指定の秒数だけ待つ
	/// </summary>
	public class WaitSec : TaskBase
	{
		private float wait;

		public WaitSec( ScenarioContext _context, float sec ) : base( _context ) { 
			wait = sec;
		}

		public override IEnumerator Run()
		{
			float start = Time.time;// 命令の実行開始時間
			// A zero or negative wait time still takes one frame, because a yield of -1 is checked
			// only on the following call.
			while ((Time.time - start) < wait) {
				yield return null;
			}
			yield return -1;
		}
	}

	/// <summary>
	/// 指定のフレームだけ待つ
	/// Yieldで処理終了するので　2フレームは待つ
	/// </summary>
	public class WaitFrame : TaskBase
	{
		int wait;

		public WaitFrame( ScenarioContext _context, int frames ) : base( _context ) { 
			wait = frames;
		}

		public override IEnumerator Run()
		{
			// N frames give N null yields before -1, plus the frame that reads the end marker.
			while( wait > 0 )
			{
				wait--;
				yield return null;
			}
			yield return -1;
		}
	}

	/// <summary>
	/// コルーチンを実行する
	/// 基本アニメーション向け
	/// </summary>
	public class CallCoroutine : TaskBase
	{
		private JallelixBehaviour target;
		private string routine;
		private object[] args;

		public CallCoroutine( ScenarioContext _context, JallelixBehaviour _target, string _routine, params object[] _args )  : base( _context ) {
			target = _target;
			routine = _routine;
			args = _args;
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			target.gameObject.SetActive(true);
			target.StartCoroutine(routine,args);
			// isCoroutineRunning must be set by the target's coroutine itself; otherwise this ends
			// at once or never ends.
			while( target.isCoroutineRunning )
			{
				yield return null;
			}
			yield return -1;
		}
	}

	/// <summary>
	/// 対象にメッセージを送る
	/// </summary>
	public class SendMessage : TaskBase
	{
		private GameObject target;
		private string message;
		private object arg;

		public SendMessage( ScenarioContext _context, GameObject _target, string _message, object _arg = null )  : base( _context ) {
			target = _target;
			message = _message;
			arg = _arg;
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			target.SendMessage(message, arg);
			yield return -1;
		}
	}

	/// <summary>
	/// オブジェクトのアクティブ情報のセット
	/// </summary>
	public class SetActive : TaskBase
	{
		GameObject target;
		bool active;

		public SetActive( ScenarioContext _context, GameObject _target, bool _active )  : base( _context ) {
			target = _target;
			active = _active;
		}

		/// <summary>
		/// 実行
		/// アクティブ状態を保存する
		/// </summary>
		/// <returns>The run.</returns>
		public override IEnumerator Run()
		{
			// Only changes the state when the object's own active flag differs, regardless of
			// whether its parent is active.
			if( target.activeSelf ) {
				if( !active ) {
					target.SetActive(active);
				}
			} else {
				if( active ) {
					target.SetActive(active);
				}
			}
			yield return -1;
		}
	}
}

/*
 * Base for battle sub-phases run as step machines: Begin stores the context, resets step to 0 and
 * next to -1, pushes the touch state and activates the object. Subclasses advance step in Process
 * until it returns true. End deactivates the object, pops the touch state Begin pushed and returns
 * next as the phase to follow.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// バトルシーン内サブフェーズの基底クラス.
	/// </summary>
	public abstract class BattlePhaseBase : BattleBehaviour
	{
		protected BattleContext battleContext = null;
		protected int step = 0;
		protected int next = 0;

		//タッチ操作を受け付けるか
		public virtual bool IsTouchEnabled
		{
			get { return false; }
		}

		//状態開始時.
		public virtual void Begin(BattleContext _context)
		{
			battleContext = _context;
			step = 0;
			next = -1;
			BattleManager.Instance.PushTouchEventState(IsTouchEnabled);
			gameObject.SetActive(true);	//SetActive(true)にするために、オブジェクトをすべてActive状態にしておく
		}

		//状態更新.
		public virtual bool Process()
		{
			return true;
		}

		// 状態終了時.
		public virtual int End()
		{
			gameObject.SetActive(false);
			BattleManager.Instance.PopTouchEventState();
			return next;
		}

		//ステップ変更
		protected void NextStep(int _step)
		{
			step = _step;
		}
	}
}

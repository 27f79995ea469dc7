/*
 * Has no steps: Begin only runs the base setup and Process finishes on its first call, so the
 * phase only activates, handles the touch state and returns next, which stays -1.
 */
using UnityEngine;

namespace JALLELIX
{
	/// <summary>
	/// ステータス操作演出まとめフェーズ.
	/// </summary>
	public class ControllEffectPhase : BattlePhaseBase
	{
		protected override void Awake()
		{
			base.Awake();
		}

		protected override void Start()
		{
			base.Start();
		}

		protected override void Update()
		{
			base.Update();
		}

		public ControllEffectPhase() : base()
		{
		}

		public override void Begin(BattleContext _context)
		{
			base.Begin(_context);
		}

		public override bool Process()
		{
			base.Process();

			return true;
		}
	}
}

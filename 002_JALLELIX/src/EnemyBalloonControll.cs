/*
 * Drives an enemy speech balloon in two modes. Enter talk shows a boss line from master data or
 * given text, becomes tappable once the talk animation finishes, and pushes a touch event state
 * that the closing tap pops; it closes on a tap or after two seconds. Skill speech shows the
 * skill's name and ends one second after its talk animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using JALLELIX.Data;
using JALLELIX.Api.Response;

namespace JALLELIX
{
	public class EnemyBalloonControll : JallelixBehaviour, IJallelixController
	{
		[SerializeField]
		private EnemyBalloonAnimator balloonAnimator;
		[SerializeField]
		private TriggerButton enemyBalloonTouch;

		private static readonly float SkillSerifWait = 1.0f;

		public bool IsDone { get { return this.balloonAnimator.IsDone; } }

		private bool IsTapable { get; set; }

		protected override void Start()
		{
			base.Start();
			// Without battle data, the touch button is left unconfigured.
			if (SingletonMonoBehaviour<GameManager>.Instance.BattleData == null)
			{
				return;
			}
			this.enemyBalloonTouch.Enable = false;
			this.enemyBalloonTouch.SetTapEvent(this.OnTap);
			this.enemyBalloonTouch.IsSePlay = false;
		}

		public void StartEnterTalk(int _enemy_id)
		{
			var enemyserifList = Singleton<Master>.Instance.GetSeriMasterFromEnemyID(_enemy_id);
			// First() throws if master data has no BossSerif line for this enemy.
			this.StartEnterTalk(enemyserifList.Where(e => e.serif_type_id == (int)EnemySerifType.BossSerif).First().serif);
		}

		public void StartEnterTalk(string _text)
		{
			this.enemyBalloonTouch.Enable = true;
			IsTapable = false;
			this.balloonAnimator.Text = _text;
			this.balloonAnimator.StartTalk(() =>
			{
				IsTapable = true;
				SingletonMonoBehaviour<BattleManager>.Instance.PushTouchEventState(true);
			});

			StartCoroutine(this.AutoCloseSerif());
		}

		public void StartSkillSerif(int _skill_id)
		{
			this.enemyBalloonTouch.Enable = true;
			var text = Singleton<Master>.Instance.SkillTable[_skill_id].name;
			this.balloonAnimator.Text = text;
			this.balloonAnimator.StartTalk(() =>
			{
				this.StartCoroutine(this.WaitSkillSerif(SkillSerifWait));
			});
		}

		/// <summary>
		/// 技セリフを表示しておく時間 表示しておくだけなので、技の状態とは連動してない
		/// </summary>
		/// <param name="_wait"></param>
		/// <returns></returns>
		private IEnumerator WaitSkillSerif(float _wait)
		{
			yield return new WaitForSeconds(_wait);
			this.balloonAnimator.EndTalk();
			this.enemyBalloonTouch.Enable = false;
		}

		private void OnTap(GameObject _sender)
		{
			// Keeps push and pop balanced: the state is pushed only when IsTapable becomes true,
			// and it is popped only here while IsTapable is true.
			if (!IsTapable)
			{
				return;
			}

			this.enemyBalloonTouch.Enable = false;
			IsTapable = false;
			this.balloonAnimator.EndTalk();
			SingletonMonoBehaviour<BattleManager>.Instance.PopTouchEventState();

		}

		private IEnumerator AutoCloseSerif(float _wait = 2.0f)
		{
			yield return new WaitForSeconds(_wait);
			// If the talk animation has not finished within two seconds, IsTapable is still false
			// and this does nothing, leaving the balloon open until it is tapped.
			this.OnTap(null);
		}
	}
}

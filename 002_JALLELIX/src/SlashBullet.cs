/*
 * Slash bullet that plays fixed hit and shoot sound cues. It reads its slash type and collider
 * count from a BattleBall's first two parameters and can copy another SlashBullet's stats and
 * transform. PinBase treats it as a bullet that keeps gravity off after its first pin hit.
 */
using System;

using UnityEngine;
using JALLELIX;

namespace JALLELIX
{
	/// <summary>
	/// スラッシュ弾入力クラス
	/// </summary>
	public class SlashBullet : BulletBase
	{
		private static readonly int BulletHitCueID = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_SLASH;
		private static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_SLASH_C;

		[Header("スラッシュタイプ")][SerializeField]
		private SlashType slashType;
		public SlashType SlashType
		{
			get { return slashType; }
			set { slashType = value; }
		}

		[Header("判定の個数")][Range(1f, 10f)][SerializeField]
		private int colliderNum = 1;
		public int ColliderNum
		{
			get { return colliderNum; }
			set { colliderNum = value; }
		}

		/// <summary>
		/// The setter is empty, so the cue cannot be changed.
		/// </summary>
		protected override int CollideCueID{
			get{ 
				return BulletHitCueID;
			}
			set{}
		}

		protected override int ShootCueID{
			get{ 
				return BulletShootCueID;
			}
			set{}
		}

		public override void Shoot (Vector3 _shoot_force, Vector3 _constant_force)
		{
			base.Shoot (_shoot_force, _constant_force);
		}

		public override void SetParam (BattleBall _ball)
		{
			base.SetParam (_ball);
			// Both parameters are truncated to int, so 2.7 becomes 2; the Range attribute limits
			// only the inspector, not this assignment.
			SlashType = (SlashType)(int)_ball.Parameter1;
			ColliderNum = (int)_ball.Parameter2;
		}

		public void CloneBullet(SlashBullet _bullet)
		{
			Weight = _bullet.Weight;
			Size = _bullet.Size;
			ImpactPower = _bullet.ImpactPower;
			SlashType = _bullet.SlashType;
			ColliderNum = _bullet.ColliderNum;

			this.gameObject.transform.localPosition = _bullet.gameObject.transform.localPosition;
			this.gameObject.transform.localRotation = _bullet.gameObject.transform.localRotation;
			this.gameObject.transform.localScale = _bullet.gameObject.transform.localScale;
			this.gameObject.layer = _bullet.gameObject.layer;
			this.gameObject.tag = _bullet.gameObject.tag;
		}
	}
}

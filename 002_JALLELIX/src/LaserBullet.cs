/*
 * Laser bullet: holds beam thickness and duration from the ball, and when shot runs the base
 * launch but adds no force and hides its own object.
 */
using UnityEngine;

namespace JALLELIX{
	public class LaserBullet : BulletBase {

		[Header("レーザーの太さ")]
		[SerializeField]
		private float thickness = 1;
		public float Thickness{
			get { return this.thickness; }
			set { this.thickness = value; }
		}

		//照射時間
		[SerializeField]
		[Header("照射時間")]
		private float illuminateTime = 1;
		public float IlluminateTime{
			get{ return this.illuminateTime; }
			set{ this.illuminateTime = value; }
		}

		static readonly int BulletHitCueID = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_LASER;
		protected override int CollideCueID {
			get{ return BulletHitCueID; }
			set{ }
		}
		static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_LASER;
		protected override int ShootCueID {
			get{ return BulletShootCueID; }
			set{ }
		}

		public override void Shoot (Vector3 _shoot_force, Vector3 _constant_force)
		{
			base.Shoot (_shoot_force, _constant_force);
			// Deactivating the object also stops any curve coroutine the base just started.
			this.gameObject.SetActive(false);
		}

		public override void SetParam (BattleBall _ball)
		{
			base.SetParam (_ball);
			// Parameter1 becomes the beam's capsule radius and Parameter2 its duration in seconds.
			this.Thickness = _ball.Parameter1;
			this.IlluminateTime = _ball.Parameter2;
		}
	}
}

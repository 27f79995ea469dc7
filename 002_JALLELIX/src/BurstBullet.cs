/*
 * Spread bullet: after the base launch it applies the clamped force as one velocity change, and
 * takes its spread type and area from the ball. Objects flagged IsCopyBullet are destroyed when
 * the shot times out; unflagged ones are kept.
 */
using UnityEngine;

namespace JALLELIX{
	public class BurstBullet : BulletBase {

		//散弾のタイプ
		[SerializeField]
		[Header("散弾のタイプ")]
		private BurstType burstType;

		public bool IsCopyBullet{ get; set;}
		public BurstType BurstType{
			get{ return this.burstType; }
			set{ this.burstType = value; }
		}


		//拡散範囲
		[Range(0, 50)]
		[SerializeField]
		[Header("拡散範囲")]
		private float burstArea = 0.5f;
		public float BurstArea{
			get { return this.burstArea; }
			set { this.burstArea = value; }
		}

		static readonly int BulletHitCueID = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_BURST;
		protected override int CollideCueID {
			get{ return BulletHitCueID; }
			set{ }
		}
		static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_BURST;
		protected override int ShootCueID {
			get{ return BulletShootCueID; }
			set{ }
		}

		public override void Shoot (Vector3 _shoot_force, Vector3 _constant_force)
		{
			base.Shoot (_shoot_force, _constant_force);
			// The force is applied at once as a velocity change, so the bullet's mass does not
			// affect its launch speed.
			this.bulletRigidbody.AddForce (this.shootForce , ForceMode.VelocityChange);
		}

		protected override void OnCollisionEnter (Collision _collision)
		{
			base.OnCollisionEnter (_collision);
		}


		public override void OnShootTimeOut ()
		{
			base.OnShootTimeOut ();
			if (IsCopyBullet) {
				Destroy (this.gameObject);
			}
		}

		public override void SetParam (BattleBall _ball)
		{
			base.SetParam (_ball);
			// Parameter1 is cast to the BurstType enum and Parameter2 becomes the spread area; the
			// Range attribute limits only the inspector.
			this.BurstType = (BurstType)_ball.Parameter1;
			this.BurstArea =_ball.Parameter2;
		}
	}
}

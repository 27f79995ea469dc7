/*
 * Repeated-shot bullet: each Shoot adds the clamped force as one velocity change. Objects flagged
 * IsCopyBullet hide their mesh briefly right after launch and are destroyed when the shot times
 * out. ShootNumber and ShootInterval come from the card or ball.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
	public class RapidFireBullet : BulletBase
	{

		//発射個数
		[Range(1, 10)]
		[SerializeField]
		[Header("発射個数")]
		private int shootNumber = 5;
		public int ShootNumber {
			get { return this.shootNumber; }
			set { this.shootNumber = value; }
		}

		//連射間隔
		[Header("連射間隔")]
		[SerializeField]
		private float shootInterval = 1;
		public float ShootInterval {
			get { return this.shootInterval; }
			set { this.shootInterval = value; }
		}
		private readonly float HIDE_TIME = 0.1f;
		public bool IsCopyBullet{ get; set; }

		static readonly int BulletHitCueID = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_REAM;
		protected override int CollideCueID {
			get{ return BulletHitCueID; }
			set{ }
		}
		static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_REAM;
		protected override int ShootCueID {
			get{ return BulletShootCueID; }
			set{ }
		}

		public override void Shoot (Vector3 _shoot_force, Vector3 _constant_force)
		{
			base.Shoot (_shoot_force, _constant_force);
			this.bulletRigidbody.AddForce (this.shootForce , ForceMode.VelocityChange);
			if(IsCopyBullet){
				StartCoroutine (HideBullet());
			}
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

		IEnumerator HideBullet(){
			// Needs a MeshRenderer on this object; the mesh is hidden for 0.1 seconds and then
			// shown again.
			var renderer = this.gameObject.GetComponent<MeshRenderer> ();
			renderer.enabled = false;

			yield return new WaitForSeconds (HIDE_TIME);
			renderer.enabled = true;
		}

		public override void SetParam (BattleBall _ball)
		{
			base.SetParam (_ball);
			// The int cast truncates, so 3.7 gives 3; the Range attribute limits only the
			// inspector value.
			this.ShootNumber = (int)_ball.Parameter1;
			this.ShootInterval = _ball.Parameter2;
		}
	}
}

/*
 * Shared behaviour for every bullet type: the stats copied from a card or ball, holding the body
 * in the sling, and launching it. Freeze locks the rigidbody until Shoot releases it, clamps the
 * stored force, switches the parent view's effects and plays the shot sound. Subclasses decide how
 * the force is applied. The optional curve coroutine bends the path until OnCollisionEnter stops
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class BulletBase : BattleBehaviour
	{
		//重さ
		[Header("弾の重さ")]
		[SerializeField]
		private float weight = 1.0f;
		public float Weight{
			get{ return this.weight; }
			set {
				this.weight = value;
				// Keeps the rigidbody mass in step with the stored weight, so this setter needs a
				// Rigidbody on the same object.
				BulletRigidbody.mass = value;
			}
		}
		//発射力
		[Header("弾の発射力")]
		[SerializeField]
		private float shootPower = 10.0f;
		public float ShootPower{
			get{ return this.shootPower; }
			set { this.shootPower = value; }
		}
		//インパクト力
		[SerializeField]
		[Header("弾の衝撃力")]
		private float impactPower = 1.0f;
		public float ImpactPower{
			get{ return this.impactPower; }
			set { this.impactPower = value; }
		}

		//サイズ
		[SerializeField]
		[Header("弾のサイズ")]
		private float size = 1.0f;
		public float Size{
			get{ return this.size; }
			set { this.size = value; }
		}

		protected Rigidbody bulletRigidbody;
		public Rigidbody BulletRigidbody { get { return this.bulletRigidbody ?? (this.bulletRigidbody = this.gameObject.GetComponent<Rigidbody>()); } }


		protected Vector3 shootForce = new Vector3();

		protected Vector3 shootConstantForce = new Vector3();

		public Vector3 ShootForce{
			get { return this.shootForce; }
		}


		protected virtual int CollideCueID{get;set;}
		protected virtual int ShootCueID{get;set;}
		protected bool IsSEPlayable{get;set;}

		public bool FirstBlockHit{ get; set; }


		public void Initialize()
		{

		}

		/// <summary>
		/// Copies the ball's stats, then rescales the parent, so the model must sit directly under
		/// an object carrying BulletViewControll.
		/// </summary>
		public virtual void SetParam(BattleBall _ball)
		{
			this.Weight = _ball.Weight;
			this.Size = _ball.Size;
			this.ImpactPower = _ball.Impact;
			this.ShootPower = _ball.Speed;

			this.gameObject.transform.parent.GetComponent<BulletViewControll>().Rescale(this);
		}

		public void ResetParam()
		{
			this.gameObject.SetActive(true);
			this.transform.localPosition = Vector3.zero;
		}



		/// <summary>
		/// Holds the bullet still in the sling: no gravity, not kinematic, every position and
		/// rotation axis locked until Shoot clears the constraints.
		/// </summary>
		public virtual void Freeze()
		{
			this.BulletRigidbody.useGravity = false;
			this.BulletRigidbody.isKinematic = false;
			this.BulletRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		}

		public virtual void Shoot(Vector3 _shoot_force, Vector3 _constant_force)
		{
			this.shootForce = _shoot_force;

			//速度上限設定
			if (this.shootForce.magnitude > BattleParameter.BulletLimitSpeed) {
				// Keeps the direction but cuts the length to the limit: with a limit of 50, (0, 0,
				// 100) becomes (0, 0, 50).
				this.shootForce = Vector3.ClampMagnitude(this.shootForce, this.BattleParameter.BulletLimitSpeed);
			}

			// Clears the sling lock and any leftover motion so the launch starts from rest; this
			// base method applies no force, which subclasses add after calling it.
			this.BulletRigidbody.constraints = RigidbodyConstraints.None;
			this.BulletRigidbody.useGravity = false;
			this.BulletRigidbody.velocity = Vector3.zero;
			this.BulletRigidbody.angularVelocity = Vector3.zero;
			this.FirstBlockHit = false;

			var view = this.gameObject.GetComponentInParent<BulletViewControll> ();
			if (view != null) {
				view.IsShowShootEffect = true;
				view.IsShowWaitEffect = false;
			}

			this.IsSEPlayable = true;

			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(this.ShootCueID);


			this.shootConstantForce = _constant_force;
			if (shootConstantForce != Vector3.zero) {
				curveCoroutine =  StartCoroutine (Curve_Coroutine());
			}
		}
		private Coroutine curveCoroutine;

		protected virtual void OnCollisionEnter (Collision _collision)
		{
			if (curveCoroutine != null) {
				StopCoroutine (curveCoroutine);
			}

			this.PlayCollideSE (_collision.gameObject);
		}

		protected void PlayCollideSE(GameObject _obj)
		{
			// Only objects with a PinBase spend the flag, so bumping other objects first still
			// leaves the sound for the first pin.
			if (IsSEPlayable) {
				var pin = _obj.GetComponent<PinBase> ();
				if(pin != null){
					this.IsSEPlayable = false;
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(this.CollideCueID);
				}
			}
		}

		public virtual void OnShootTimeOut(){
			Context.OnTimeOutShoot -= OnShootTimeOut;
		}

		/// <summary>
		/// With a 0.02 s physics step at 60 frames per second, each frame adds about 0.83 of the
		/// force, summing to 50 times the force per second, as if added once per physics step.
		/// </summary>
		protected virtual IEnumerator Curve_Coroutine(){
			while(true){
				// Adds the constant force as a velocity change every frame, scaled by the frame
				// time, until the first collision, bending the path.
				bulletRigidbody.AddForce (shootConstantForce * (Time.deltaTime / Time.fixedDeltaTime), ForceMode.VelocityChange);
				yield return null;
			}
		}
	}
}

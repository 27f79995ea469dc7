using UnityEngine;

namespace JALLELIX
{
	public class BombBulletControll : BattleBehaviour
	{
		SphereCollider explodeCollider;

		//爆発にかかる時間
		private readonly float EXPLODE_TIME = 1.0f;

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

		}
		//爆発
		public void Explosion(BombBullet _bullet)
		{
			// The explosion lives on a new object placed at the bomb and parented under this view
			// object keeping its world position, so it stays at the bomb and is destroyed with it.
			GameObject collider_obj = new GameObject ("ColliderObject");
			collider_obj.transform.position = this.transform.position;
			this.gameObject.SetParent(collider_obj, true);
			collider_obj.tag = "Bullet";
			collider_obj.layer = 23;
			collider_obj.AddComponent<BombBullet>();

			explodeCollider = collider_obj.AddComponent<SphereCollider>();
			// The radius starts at zero and is grown by the tween in UpdateExplode.
			explodeCollider.radius = 0.0f;

			//爆発時のコライダーの挙動を設定
			Rigidbody rigid = collider_obj.AddComponent<Rigidbody>();
			rigid.useGravity = false;
			// Position is frozen so the growing sphere stays where the bomb burst instead of being
			// pushed by what it hits.
			rigid.constraints = RigidbodyConstraints.FreezePosition;

			//爆発状況を計算
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 0.0f,
				"to", _bullet.ExplosionArea,
				"time", EXPLODE_TIME,
				"easetype", iTween.EaseType.easeOutQuint,
				"onupdate", "UpdateExplode", "onupdatetarget", this.gameObject,
				"oncomplete", "CompleteExplode", "oncompletetarget", this.gameObject
				));
		}

		void UpdateExplode(float _value)
		{
			explodeCollider.radius = _value;
			// Spins the collider object by 3600 degrees per unit of radius, so a radius of 2 gives
			// a 7200-degree yaw.
			explodeCollider.gameObject.transform.eulerAngles = new Vector3(0, _value * 3600, 0);
		}

		void CompleteExplode()
		{
			// Once fully grown the collider is switched off, so the blast only hits during the
			// one-second expansion.
			explodeCollider.enabled = false;
		}

		public void ShootTimeOut()
		{
			// Unsubscribes before destroying so the timeout event never calls back into a
			// destroyed object.
			Context.OnTimeOutShoot -= ShootTimeOut;
			Destroy(this.gameObject);
		}
	}

}

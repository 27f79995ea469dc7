/*
 * Base for pin components placed from a pin table. Relocation applies the stored transform of its
 * PinTableEntity and freezes the body. Thawing releases the body according to the kinematic type.
 * The first pin a bullet touches thaws every pin through PinController.
 */
using UnityEngine;
using MiniJSON;

namespace JALLELIX
{
	public class PinBase : BattleBehaviour
	{
		public enum KINEMATIC_TYPE
		{
			Sometimes,
			Always
		}

		[SerializeField]
		KINEMATIC_TYPE kinematicType;

		public PinTableEntity Entity{get;set;}

		protected Rigidbody pinRigidbody;
		public Rigidbody PinRigidbody
		{
			// Looks up the Rigidbody on first access and caches it.
			get{ return pinRigidbody ?? (pinRigidbody = gameObject.GetComponent<Rigidbody>()); }
		}
		
		public KINEMATIC_TYPE KinematicType
		{
			get{ return kinematicType; }
		}

		protected override void Awake ()
		{
			base.Awake ();
		}

		protected override void Start ()
		{
			base.Start ();
		}
		
		protected override void Update ()
		{
			base.Update ();
		}

		public virtual void Relocation()
		{
			// Does nothing without an entity, so Entity must be set before this call;
			// PinController sets it just before.
			if (Entity == null)
				return;
			//==========================
			//Transform
			this.transform.localPosition = Entity.Position;
			this.transform.eulerAngles = Entity.Rotation;
			this.transform.localScale = Entity.Scale;
			//==========================
			Freeze ();
		}

		public virtual void Freeze()
		{
			PinRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			PinRigidbody.useGravity = false;
		}
		
		public virtual void Thawing()
		{
			// Always pins stay frozen even when thawed; Sometimes pins lose all constraints and
			// fall under gravity.
			switch (KinematicType) 
			{
				case KINEMATIC_TYPE.Always:
					Freeze();
					break;
				
				case KINEMATIC_TYPE.Sometimes:
					PinRigidbody.constraints = RigidbodyConstraints.None;
					PinRigidbody.isKinematic = false;
					PinRigidbody.useGravity = true;
					break;
			}
		}

		public virtual void OnDrop()
		{
		}

		protected virtual void OnCollisionEnter(Collision _collision)
		{
			if (_collision.collider.gameObject.tag != "Bullet")
				return;
			
			var bullet = _collision.collider.gameObject.GetComponent<BulletBase>();
			if (bullet == null)
				return;
			
			// Only the first pin a given bullet hits thaws all pins; the flag stops later hits by
			// the same bullet from repeating it.
			if (!bullet.FirstBlockHit) 
			{
				this.Controller<PinController>().ThawingAllPin();
				bullet.FirstBlockHit = true;

				// These bullet types keep gravity off; any other bullet starts falling after its
				// first pin hit.
				if (bullet is SlashBullet || bullet is LaserBullet || bullet is BombBullet)
					return;
				_collision.gameObject.GetComponent<Rigidbody>().useGravity = true;
			}
		}
	}
}

using UnityEngine;

namespace JALLELIX
{
	public class SlashBulletControll : BattleBehaviour
	{
		private readonly float ROTATE_TIME = 1f;

		Vector3 AccelerationVector = Vector3.zero;
		Vector3 CurveVector = Vector3.zero;

		// Update is called once per frame
		protected override void Update ()
		{
			var bullet = gameObject.GetComponent<SlashBullet> ();

			// The curve force is applied every frame as a velocity change scaled by the frame time,
			// so the bend grows with time rather than with frame rate.
			bullet.BulletRigidbody.AddForce (CurveVector * (Time.deltaTime / Time.fixedDeltaTime), ForceMode.VelocityChange);
		}

		/// <summary>
		/// Gravity is off and rotation is frozen, so the path comes only from the initial push and
		/// the per-frame curve vector.
		/// </summary>
		public void Shoot(SlashBullet _bullet, Vector3 _shoot_power, Vector3 _constant_force)
		{
			var bullet = gameObject.GetComponent<SlashBullet> ();

			bullet.Initialize ();
			bullet.BulletRigidbody.useGravity = false;
			bullet.BulletRigidbody.mass = _bullet.Weight;
			bullet.BulletRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
			bullet.BulletRigidbody.AddForce (_shoot_power, ForceMode.VelocityChange);

			AccelerationVector = _shoot_power;
			CurveVector = _constant_force;

			// Horizontal passes 0, which RotateSlash skips, so only vertical slashes spin.
			switch (_bullet.SlashType) {
			case SlashType.HORIZONTAL:
				RotateSlash (0);
				break;

			case SlashType.VERTICAL:
				RotateSlash (90);
				break;
			}
		}

		/// <summary>
		/// スラッシュを回転させる
		/// </summary>
		private void RotateSlash(float _to)
		{
			// A target of zero needs no tween, since the slash already starts at zero roll.
			if (_to == 0f)
				return;

			// Tweens the roll from 0 to the target over one second; iTween calls OnRotateSlash by
			// name, so renaming that method breaks the spin.
			iTween.ValueTo (gameObject,
				iTween.Hash ( 
					"from", 0f,
					"to", _to,
					"time", ROTATE_TIME,
					"easetype", iTween.EaseType.linear,
					"onupdatetarget", gameObject,
					"onupdate", "OnRotateSlash"));
		}
		
		private void OnRotateSlash(float _value)
		{
			gameObject.transform.localEulerAngles = new Vector3 (gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, _value);
		}

		/// <summary>
		/// Unsubscribes before destroying the parent object so the timeout event holds no reference
		/// to a destroyed bullet.
		/// </summary>
		public void ShootTimeOut()
		{
			Context.OnTimeOutShoot -= ShootTimeOut;
			GameObject.Destroy (gameObject.transform.parent.gameObject);
		}
	}
}

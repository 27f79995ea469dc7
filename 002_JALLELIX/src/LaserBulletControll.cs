/*
 * Runs the beam. Shoot builds a child trigger object with a long capsule collider and turns this
 * object toward the target. It then starts a coroutine that eases this object forward across the
 * stage distance for IlluminateTime, then hides both objects. ShootTimeOut destroys both.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JALLELIX{

	public class LaserBulletControll : BattleBehaviour {
		Vector3 lockForPosition;

		GameObject triggerBullet;

		///<summary>
		///レーザー照射開始
		///</summary>
		///<param name="_shoot_force">射出方向</param>
		///<param name="_constant_force">射出曲線</param>
		public void Shoot(LaserBullet _bullet, Vector3 _shoot_force, Vector3 _constant_force)
		{
			//_forward_directionの方向に向けて移動のイージング

			triggerBullet = new GameObject ("TriggerBullet");
			triggerBullet.transform.position = this.transform.position;
			this.gameObject.SetParent (triggerBullet, true);
			triggerBullet.layer = 23;
			triggerBullet.tag = "Bullet";
			triggerBullet.AddComponent<LaserBullet> ();
			var capsule = triggerBullet.AddComponent<CapsuleCollider> ();
			// Direction 2 lays the capsule along local Z, so with height 100 and center -40 it
			// spans from 90 units behind the object to 10 ahead.
			capsule.direction = 2;
			capsule.radius = _bullet.Thickness;
			capsule.height = 100;
			capsule.center = new Vector3 (0, 0, -40.0f);

			var rigid = triggerBullet.AddComponent<Rigidbody> ();
			rigid.useGravity = false;
			// Locked on every axis, so the trigger moves only with its parent.
			rigid.constraints = RigidbodyConstraints.FreezeAll;


			// The beam aims at the shot vector plus four times the curve force, offset from the beam's position.
			lockForPosition = this.gameObject.transform.position + _shoot_force + _constant_force * 4;
			this.gameObject.transform.LookAt (lockForPosition);
			StartCoroutine( IlluminateLaser(_bullet) );
				
		}

		IEnumerator IlluminateLaser(LaserBullet _bullet)
		{
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", this.gameObject.transform.position,
				"to", this.gameObject.transform.position + this.gameObject.transform.forward * this.Controller<StageController>().DistanceBetweenStage,
				"time", _bullet.IlluminateTime,
				"easetype", iTween.EaseType.easeOutQuart,
				"onupdate", "UpdateIlluminate", "onupdatetarget", this.gameObject
				));

			// The tween and this wait share IlluminateTime, so both objects are hidden as the
			// movement ends.
			yield return new WaitForSeconds (_bullet.IlluminateTime);

			triggerBullet.SetActive (false);
			this.gameObject.SetActive(false);
			yield return null;
		}



		private void UpdateIlluminate(Vector3 _vec)
		{
			this.gameObject.transform.position = _vec;
		}


		public void ShootTimeOut(){
			Context.OnTimeOutShoot -= ShootTimeOut;
			Destroy(triggerBullet);
			Destroy (this.gameObject);
		}
	}
}

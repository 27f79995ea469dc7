/*
 * A homing effect that does nothing until Initialize hands it a target, then flies toward that
 * target and destroys itself. Update runs a small state machine from INIT to MOVE to DIE. INIT
 * picks a random starting pitch and speed, and starts an iTween value tween that feeds the speed
 * back through ChangeSpeed. MOVE pushes the object forward every frame and steers it toward the
 * target, with a turn rate that grows over lifeSpan. DIE spawns the death emitters, runs the
 * callback and destroys the object, while the birth emitters are spawned once in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace JALLELIX
{
	public class HomingEffect : JallelixBehaviour
	{
		#region serializable
		[Header("表示のためのオブジェクト")]
		[SerializeField]
		private GameObject effectObj = null;
		[Header("目標地点にするオブジェクト")]
		[SerializeField]
		private GameObject targetObj = null;
		[Header("目標地点にするオブジェクトからのオフセット")]
		[SerializeField]
		private Vector3 targetOffset = Vector3.zero;

		#endregion

		#region properties

		[Header("寿命")]
		[SerializeField]
		private float lifeSpan = 1;
		[Header("初速度")]
		[SerializeField]
		private float firstSpeed = 0.5f;
		[SerializeField]
		[Header("初速度範囲")]
		private float firstSpeedRange = 0.5f;
		[SerializeField]
		[Header("目標速度")]
		private float lastSpeed = 5;
		[SerializeField]
		[Header("速度変更ease")]
		private iTween.EaseType speedEaseType = iTween.EaseType.easeInCirc;
		[SerializeField]
		[Header("初角度")]
		private float firstAngle = 0f;
		[SerializeField]
		[Header("初角度範囲")]
		private float firstAngleRange = 30f;
		[Header("最大角度")]
		[SerializeField]
		private float maxAngle = 60f;
		[Header("終了判定距離")]
		[SerializeField]
		private float deathRange = 12;

		[SerializeField]
		[Header("終了判定時間")]
		private float deathTime = 0;
		//デバッグ用
		[SerializeField]
		[Header("デバッグ用")]
		private float lifeTime = 0f;
		[SerializeField]
		private float angle = 0f;

		[SerializeField]
		[Header("このエフェクトが発生される時に一緒に生成するエフェクト")]
		private List<GameObject> birthEmitter = new List<GameObject>();
		[SerializeField]
		[Header("このエフェクトが終了する時に生成するエフェクト")]
		private List<GameObject> deathEmitter = new List<GameObject>();
		
		[SerializeField]
		[Header("このエフェクトが終了する時に実行するコールバック")]
		private Action callback = null;
		


		#endregion
		#region work

		[SerializeField]
		private float speed = 0.5f;

		#endregion

		/// <summary>
		/// Starts as IDLE, so the object does not move until Initialize switches it to INIT. The
		/// Set* methods must run before the next Update after Initialize, because INIT reads their
		/// values.
		/// </summary>
		private STEP mStep = STEP.IDLE;
		private enum STEP{
			IDLE,
			INIT,
			MOVE,
			DIE,
		}

		protected override void Awake ()
		{
			lifeTime = 0f;
			angle = 0;
			// If INIT skips the tween because the speeds are equal, this value stays the speed for
			// the whole flight.
			speed = firstSpeed;
		}

		protected override void Start ()
		{
			Emitter(birthEmitter);
		}

		#region update

		protected override void Update ()
		{
			switch(mStep){
			case STEP.IDLE:
				break;
			case STEP.INIT:
				JallelixRandom rand = new JallelixRandom();
				// The pitch is firstAngle plus a random draw minus the full range, and the yaw is
				// fixed at 90. For example, firstAngle 0, range 30 and a draw of 10 give a pitch
				// of -20.
				transform.localRotation = Quaternion.Euler (firstAngle + rand.Next(0f,firstAngleRange) - firstAngleRange ,90,0);
				// firstSpeed itself is overwritten, so calling Initialize again on the same object
				// randomizes from the value that was already shifted.
				firstSpeed = firstSpeed + rand.Next(0f,firstSpeedRange) - firstSpeedRange;
				Hashtable ht = new Hashtable ();
				if(firstSpeed != lastSpeed){
					ht.Add("from",firstSpeed);
					ht.Add("to",lastSpeed);
					ht.Add("time",lifeSpan);
					ht.Add("easetype",speedEaseType);
					ht.Add("islocal",true);
					// iTween calls ChangeSpeed by this name on every tween update, so renaming
					// that method breaks the speed change.
					ht.Add("onUpdate","ChangeSpeed");
					ht.Add("onupdatetarget",gameObject);
					iTween.ValueTo(gameObject,ht);
				}
				mStep = STEP.MOVE;
				break;
			case STEP.MOVE:
				lifeTime += Time.deltaTime;
				transform.position += transform.TransformDirection(Vector3.forward) * speed * Time.deltaTime;


				
				if(deathRange > 0){
					Vector3 targetPoint = targetObj.transform.position + targetOffset;
					// The offset is taken in the parent's local space and stored in a Vector2,
					// which drops the z difference. deathRange is therefore compared in
					// parent-local x and y units.
					Vector2 distance = (transform.parent != null ? transform.parent.InverseTransformPoint(targetPoint) : targetPoint) - transform.localPosition;
					if(distance.magnitude <= deathRange){
						transform.position = targetObj.transform.position + targetOffset;

						mStep = STEP.DIE;
						// This only leaves the switch; the DIE branch runs on the next frame.
						break;
					}
				}

				// A deathTime of 0 or less turns off the time limit.
				if(deathTime > 0 && lifeTime >= deathTime){
					mStep = STEP.DIE;
					break;
				}else{
					// Mathf.Lerp clamps the rate, so the turn limit stops growing at maxAngle
					// after lifeSpan. For example, lifeSpan 1, maxAngle 60 and lifeTime 0.5 allow
					// 30 degrees per second.
					float rate = lifeTime / lifeSpan;
					angle = Mathf.Lerp(0,maxAngle,rate);
					Vector3 direction = targetObj.transform.position + targetOffset - transform.position;
					Quaternion q = Quaternion.LookRotation(direction);
					float angleToTarget = Vector3.Angle(transform.forward, direction);
					//ターゲットまでの角度がangle以下だったらその角度に向けて回転して終了
					float a = angle * Time.deltaTime;
					if (angleToTarget < a) {
						transform.rotation = q;
					} else {
						//Quaternion.RotateTowards:現在の角度から目標の角度へ最大a度回転する
						transform.rotation = Quaternion.RotateTowards (transform.rotation, q, a);
					}

					// Resetting the world rotation every frame keeps the visual from turning along
					// with the steering.
					effectObj.transform.rotation = Quaternion.identity;
					break;
				}
			case STEP.DIE:
				Emitter(deathEmitter);
				if(callback != null){
					callback();
				}
				// DIE runs once, because the destroyed object gets no further Update.
				GameObject.Destroy(this.gameObject);
				break;
			}
		}

		#endregion


		/// <summary>
		/// This method is reached only by name from the iTween onUpdate string.
		/// </summary>
		private void ChangeSpeed(float value){
			speed = value;
		}

		public void Initialize(GameObject target,Vector3 offset,Action _callback = null){
			targetObj = target;
			targetOffset = offset;
			this.callback = _callback;
			mStep = STEP.INIT;
		}

		public void SetLifeSpan(float span){
			lifeSpan = span;
		}

		public void SetSpeedParam(float first,float range,float last,iTween.EaseType easeType){
			firstSpeed = first;
			firstSpeedRange = range;
			lastSpeed = last;
			speedEaseType = easeType;
		}

		public void SetAngleParam(float first,float range,float max){
			firstAngle = first;
			firstAngleRange = range;
			maxAngle = max;
		}

		/// <summary>
		/// A range or time of 0 or less turns off that check. If both are off, the effect never
		/// reaches DIE.
		/// </summary>
		public void SetDeadCondition(float range,float time){
			deathRange = range;
			deathTime = time;
		}

		/// <summary>
		/// Each prefab becomes a sibling of this effect, gets a scale of one and is placed at the
		/// current world position.
		/// </summary>
		private void Emitter(List<GameObject> list){
			foreach(GameObject obj in list){
				GameObject emit = GameObject.Instantiate(obj);
				emit.transform.parent = transform.parent;
				emit.transform.localScale = Vector3.one;
				emit.transform.position = transform.position;
			}
		}

	}
}

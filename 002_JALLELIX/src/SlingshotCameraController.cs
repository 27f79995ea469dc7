/*
 * Orbits the slingshot camera around the world origin. Drag deltas change two angles, theta and
 * fai, which CameraRotate clamps. Each Update places the camera from those angles, Distance and
 * OffsetY, turns it toward Target, and eases the field of view by PullAmount. Drag, press and
 * release are forwarded to controllers wired in Start, and pull strength drives the warp line
 * particle rate.
 */
using System;
using UnityEngine;

namespace JALLELIX
{
	public class SlingshotCameraController : BattleBehaviour,IJallelixController
	{
		[SerializeField]
		private GameObject warpLine;

		/// <summary>
		/// Divides drag deltas: 4 units of drag turn the camera by 1 degree.
		/// </summary>
		readonly float SCROLL_MITIGATION = 4f;
		readonly float FILED_OF_VIEW_SMOOTH = 0.05f;

		Action<Vector2 ,Vector4> onScrollArrowDragEvent = (a,b) => {};
		Action<Vector2 ,Vector4> onScrollArrowPressEvent = (a,b) => {};
		Action onScrollArrowReleaseEvent = () => {};

		private Camera slingshotCamera;
		private float theta, fai;
		private float pullAmout;
		private Vector2 preDeltaScroll;

		public bool EnableCamera
		{
			get { return slingshotCamera.enabled; }
			set{ slingshotCamera.enabled = value; }
		}
		public Camera Camera
		{
			get{ return slingshotCamera; }
		}
		public GameObject Target { get; private set; }

		public float Distance { get;private set; }

		public Vector4 CameraRotate{get;set;}   

		public float OffsetY { get; private set; }

		public float PullAmount
		{
			get{ return pullAmout; }
			// Stored value is at most 0; any positive input becomes 0.
			set{ pullAmout = Mathf.Min(0, value); }
		}
		
		public bool IsWarpLine
		{
			get{ return warpLine.activeSelf; }
			set{ warpLine.SetActive(value); }
		}
		
		private ParticleSystem WarpLine
		{
			get;set;
		}

		// Use this for initialization
		protected override void Awake()
		{
			base.Awake();

			slingshotCamera = gameObject.GetComponent<Camera>();
			IsWarpLine = false;
		}

		// Use this for initialization
		protected override void Start ()
		{
			base.Start ();

			// Drag goes to both the sling UI and the shoot target controller; press and release
			// replace the no-op delegates and reach only the UI.
			onScrollArrowDragEvent += this.Controller<SlingshotUIController>().DragEvent;
			onScrollArrowPressEvent = this.Controller<SlingshotUIController>().PressEvent;
			onScrollArrowReleaseEvent = this.Controller<SlingshotUIController>().ReleaseEvent;
			onScrollArrowDragEvent += this.Controller<ShootTargetController>().DragEvent;
			WarpLine = warpLine.GetComponent<ParticleSystem>();

			this.Controller<SlingController>().OnChangedPullStrength += OnChangedPullStrength;
			slingshotCamera.fieldOfView = this.BattleParameter.DefaultBattleFiledOfView;
			PullAmount = 0f;
		}
	
		// Update is called once per frame
		protected override void Update ()
		{					
			UpdatePosition();
			LookAtTarget();
			UpdateFiledOfView();
		}

		/// <summary>
		/// システムカメラをターゲットへ向ける
		/// <summary>
		private void LookAtTarget()
		{
			if (Target == null)
				return;
			gameObject.transform.LookAt (Target.transform.position);
		}

		/// <summary>
		/// カメラ配置を更新する
		/// <summary>
		private void UpdatePosition()
		{
			Vector3 pos = new Vector3();
			// With theta = fai = 0 the camera sits at (0, 0, -Distance); raising theta moves it
			// toward +x, raising fai lowers it, and OffsetY is added afterwards.
			pos.x = Distance * Mathf.Sin(theta) * Mathf.Sin(fai + Mathf.PI / 2f);
			pos.y = Distance * Mathf.Cos(fai + Mathf.PI / 2f);
			pos.z = -Distance * Mathf.Cos(theta) * Mathf.Sin(fai + Mathf.PI / 2f);
			gameObject.transform.position = pos + new Vector3(0f, OffsetY, 0f);
		}

		/// <summary>
		/// 視野角を更新する
		/// <summary>
		private void UpdateFiledOfView()
		{
			// At PullAmount 0 the target is DefaultBattleFiledOfView; at PullAmount equal to
			// PullLimit it is Default minus Limit.
			var to = this.BattleParameter.DefaultBattleFiledOfView - this.BattleParameter.LimitBattleFiledOfView * (PullAmount / this.BattleParameter.PullLimit);;
			// The velocity is a fresh local each frame, so SmoothDamp carries no speed between
			// frames.
			float velocity = 0f;
			slingshotCamera.fieldOfView = Mathf.SmoothDamp (slingshotCamera.fieldOfView, to, ref velocity, FILED_OF_VIEW_SMOOTH);
		}

		/// <summary>
		/// システムカメラを初期位置に再配置
		/// <summary>
		public void Relocate()
		{
			// Returns to the straight-behind view and forgets the last drag, so the next delta
			// starts from zero.
			theta = 0f;
			fai = 0f;
			preDeltaScroll = Vector2.zero;
			UpdatePosition ();
		}

		public void Initialize (GameObject _target, float _distance, float _offset_y)
		{
			Target = _target;
			Distance = _distance;
			OffsetY = _offset_y;
			Relocate ();
		}

		public void OnShootEvent(BulletBase _sender)
		{
			IsWarpLine = true;
		}

		public void OnChangedPullStrength(float _value)
		{
			var emit_param = WarpLine.emission;
			// Needs WarpLine cached in Start; pull 0 gives a rate of 480, 0.5 gives 1240 and 1
			// gives 2000, and Lerp clamps values outside 0 to 1.
			emit_param.rate = new ParticleSystem.MinMaxCurve (Mathf.Lerp(480, 2000, _value));
		}

		public void DragEvent(Vector2 _delta)
		{
			// _delta is treated as the running drag since the press, so only the change since the
			// last call turns the camera.
			float delta_scroll_x = _delta.x - preDeltaScroll.x;
			float delta_scroll_y = _delta.y - preDeltaScroll.y;
			preDeltaScroll = _delta;

			// Example: 40 units of drag to the right lower theta by 10 degrees.
			theta -= Mathf.Deg2Rad * (delta_scroll_x / SCROLL_MITIGATION);
			fai -= Mathf.Deg2Rad * (delta_scroll_y / SCROLL_MITIGATION);
			// CameraRotate holds degree limits: x and z are the sizes of the negative bounds for
			// theta and fai, and y and w are the positive bounds.
			theta = Mathf.Clamp(theta, -CameraRotate.x * Mathf.Deg2Rad, CameraRotate.y * Mathf.Deg2Rad);
			fai = Mathf.Clamp(fai, -CameraRotate.z * Mathf.Deg2Rad, CameraRotate.w * Mathf.Deg2Rad);
			
			// Listeners receive the angles and the limits in radians.
			onScrollArrowDragEvent (new Vector2 (theta, fai), CameraRotate * Mathf.Deg2Rad);
		}

		public void PressEvent()
		{
			preDeltaScroll = Vector2.zero;
			onScrollArrowPressEvent (new Vector2 (theta, fai), CameraRotate * Mathf.Deg2Rad);
		}

		public void ReleaseEvent()
		{
			onScrollArrowReleaseEvent ();
		}

		public void CancelEvent()
		{
			onScrollArrowReleaseEvent ();
		}

		/// <summary>
		/// ワールド座標系をスクリーン座標系に変換
		/// <summary>
		public Vector3 GetScreenPointFromWorld(Vector3 _world_pos)
		{
			return slingshotCamera.WorldToScreenPoint (_world_pos);
		}

		/// <summary>
		/// スクリーン座標系をワールド座標系に変換
		/// <summary>
		public Vector3 GetWorldPointFromScreen(Vector3 _screen_pos)
		{
			return slingshotCamera.ScreenToWorldPoint (_screen_pos);
		}

		/// <summary>
		/// ワールド座標系(_world_pos)からカメラ空間から見たローカル座標系に変換
		/// <summary>
		public Vector3 ConvertWorldPointToScreen(Vector3 _world_pos)
		{
			// Returns the point in the camera's local space, not in screen pixels.
			return gameObject.transform.InverseTransformPoint (_world_pos);
		}

		/// <summary>
		/// カメラ空間から見たローカル座標系(_screen_pos)からワールド座標系に変換
		/// <summary>
		public Vector3 ConvertScreenPointToWorld(Vector3 _screen_pos)
		{
			return gameObject.transform.TransformPoint (_screen_pos);
		}
	}
}

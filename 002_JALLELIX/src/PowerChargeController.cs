/*
 * Reacts to pins leaving this object's trigger volume. Each collider tagged "Pin" is reported to
 * the pin controller. The first such exit, or a timed auto start, hands the view from the
 * slingshot camera to a dedicated camera. Enemy and boss pins also spawn a charge effect object
 * that is kept in a list. The camera move picks the preset whose start point is nearest, on the XZ
 * plane, to the slingshot camera, waits that preset's start interval, then tweens position,
 * rotation and field of view together. IsDone turns true once no tracked effect is active, and
 * SetColliderParam replaces the scene collider with a trigger built from table data.
 */
namespace JALLELIX
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// power charge 演出影響用のコントローラー.
    /// </summary>
    public class PowerChargeController : BattleBehaviour, IJallelixController
    {
        /// <summary>
        /// ビルドで指定するコライダーのタイプ.
        /// </summary>
        private enum ColliderType
        {
            /// <summary>
            /// These values match the integer Type that SetColliderParam casts; any other value
            /// leaves the existing collider in place.
            /// </summary>
            Box     = 1,
            Capsule = 2,
            Sphere  = 3,
        }

        [SerializeField] private UnityEngine.Camera powerChargeCamera;
        /// <summary>
        /// Effect objects spawned in OnTriggerExit. IsDone scans this list, and PowerChargeView
        /// removes itself through RemoveView before it is destroyed.
        /// </summary>
        private List<GameObject> powerChargeViewList;

        /// <summary>
        /// Makes the camera animation start at most once. Both the timer and the first pin exit set
        /// it, and only Start clears it.
        /// </summary>
        public bool IsStartPowerCharge { get; set; }
        public bool EnableCamera
        {
            get { return powerChargeCamera.gameObject.activeSelf; }
            set { powerChargeCamera.gameObject.SetActive(value); }
        }
        public UnityEngine.Camera Camera { get { return powerChargeCamera; } }
        public Vector3 CameraPosition { get { return powerChargeCamera.gameObject.transform.position; } }
        /// <summary>
        /// An empty list also reports done, so this is true before any pin has fallen.
        /// </summary>
        public bool IsDone { get { return !powerChargeViewList.Any(_view => _view.activeSelf == true); } }

        protected override void Awake()
        {
            base.Awake();
            powerChargeViewList = new List<GameObject>();
            // The camera stays hidden until PowerChargeCameraAnimation switches it on.
            powerChargeCamera.gameObject.SetActive(false);
        }

        protected override void Start()
        {
            base.Start();
            IsStartPowerCharge = false;
        }

        // 自動的にパワーチャージ扱いとなる.
        public void PowerChargeAutoStart(float _time)
        {
            StartCoroutine(StartAutoPowerCharge(_time));
        }

        private IEnumerator StartAutoPowerCharge(float _time)
        {
            // After the delay the camera starts only if no pin exit has started it already.
            yield return new WaitForSeconds(_time);

            if (!IsStartPowerCharge)
            {
                IsStartPowerCharge = true;
                StartCoroutine(PowerChargeCameraAnimation());
            }
        }

        private void OnTriggerExit(Collider _collider)
        {
            // Colliders with any other tag are ignored, so they neither start the camera nor spawn
            // effects.
            if (_collider.gameObject.tag != "Pin")
            {
                return;
            }

            PinBase _pin = _collider.gameObject.GetComponentInParent<PinBase>();
            // The pin is passed by ref, so OnDropPin may reassign it, and the type checks below
            // use whatever reference it leaves.
            Controller<PinController>().OnDropPin(ref _pin);

            if (!IsStartPowerCharge)
            {
                IsStartPowerCharge = true;
                StartCoroutine(PowerChargeCameraAnimation());
            }

            if (_pin is EnemyPin)
            {
                EnemyPin _enemy = _pin as EnemyPin;

                // The enemy effect is parented here, tracked, and played at the collider's
                // position. The enemy's attribute picks its colour and heart sprite.
                GameObject obj = JallelixUtility.GetInstantiateObject<GameObject>(Context.LoadEntity.EnemyPowerChageVFXName);
                JallelixUtility.SetParent(gameObject, obj);
                powerChargeViewList.Add(obj);
                PowerChargeView _view = obj.GetComponent<PowerChargeView>();
                _view.Play(_collider.gameObject.transform.position, _enemy.Attribute);
            }
            else if (_pin is BossPin)
            {
                // The boss effect gets no view call and is only placed at the pin's position.
                GameObject obj = JallelixUtility.GetInstantiateObject<GameObject>(Context.LoadEntity.BossPowerChageVFXName);
                JallelixUtility.SetParent(gameObject, obj);
                powerChargeViewList.Add(obj);
                obj.transform.position = _pin.gameObject.transform.position;
            }
        }

        private IEnumerator PowerChargeCameraAnimation()
        {
            Controller<SlingshotCameraController>().IsWarpLine = false;

            Vector3 mainCameraPos = Controller<SlingshotCameraController>().gameObject.transform.position;
            // Sentinel distance: a preset more than 9999 units away on XZ is never chosen, and an
            // empty list leaves param null.
            float distance = 9999f;
            BattleParameter.PowerChargeCameraParam param = null;
            foreach (BattleParameter.PowerChargeCameraParam _param in BattleParameter.PowerChargeCameraParamList)
            {
                // Height is ignored. Example: a camera at (0,5,0) against presets starting at
                // (3,0,4) and (6,0,0) gives distances 5 and 6, so the first preset wins.
                float _distance = Vector2.Distance(new Vector2(mainCameraPos.x, mainCameraPos.z), new Vector2(_param.StartPosition.x, _param.StartPosition.z));
                if (_distance < distance)
                {
                    distance = _distance;
                    param = _param;
                }
            }

            if (param == null)
            {
                // With no preset the slingshot camera stays on, although IsWarpLine has already
                // been cleared.
                yield break;
            }

            if (param.StartInterval > 0f)
            {
                yield return new WaitForSeconds(param.StartInterval);
            }

            // The camera swap happens after the interval, so the slingshot view stays visible
            // during the wait.
            Controller<SlingshotCameraController>().EnableCamera = false;
            EnableCamera = true;
            
            SetCameraParam(param);
        }

        private void SetCameraParam(BattleParameter.PowerChargeCameraParam _param)
        {
            // Start values are applied first because the rotation and FOV tweens below read their
            // "from" values back from the camera.
            powerChargeCamera.gameObject.transform.position = _param.StartPosition;
            powerChargeCamera.gameObject.transform.eulerAngles = _param.StartRotation;
            powerChargeCamera.fieldOfView = _param.StartFiledOfView;

            // Position moves through MoveTo. Rotation and FOV use ValueTo with callbacks that are
            // found by name on this object. All three share EffectTime and EffectEase, so they end
            // together.
            iTween.MoveTo(powerChargeCamera.gameObject,
                iTween.Hash("position", _param.EndPosition,
                "time", _param.EffectTime,
                "easetype", _param.EffectEase)
            );

            // 回転.
            iTween.ValueTo(powerChargeCamera.gameObject,
                iTween.Hash("from", powerChargeCamera.gameObject.transform.eulerAngles,
                "to", _param.EndRotation,
                "time", _param.EffectTime,
                "easetype", _param.EffectEase,
                "onupdate", "RotationUpdate",
                "onupdatetarget", gameObject)
            );
            
            // filedOfView.
            iTween.ValueTo(powerChargeCamera.gameObject,
                iTween.Hash("from", powerChargeCamera.fieldOfView,
                "to", _param.EndFiledOfView,
                "time", _param.EffectTime,
                "easetype", _param.EffectEase,
                "onupdate", "FiledOfViewUpdate",
                "onupdatetarget", gameObject)
            );

        }

        /// <summary>
        /// Called by name from the rotation tween, so renaming this method stops the rotation from
        /// updating.
        /// </summary>
        private void RotationUpdate(Vector3 _euler)
        {
            powerChargeCamera.gameObject.transform.eulerAngles = _euler;
        }

        private void FiledOfViewUpdate(float _filed_of_view)
        {
            powerChargeCamera.fieldOfView = _filed_of_view;
        }

        public void RemoveView(GameObject _obj)
        {
            powerChargeViewList.Remove(_obj);
        }

        /// <summary>
        /// コンポーネントの生成. もらってきたパラメータでの初期化, 今あるBoxColliderの破棄を行う.
        /// </summary>
        /// <param name="_holder">複製するために必要な各種情報一式.</param>
        public void SetColliderParam( PinTableHolder _holder )
        {
            // とってきたパラメタのトランスフォーム情報と同じパラメータを複製する.
            Collider _box_collider = gameObject.GetComponent<Collider>();
            // The old collider is read before a new one is added. Destroy below runs only after
            // one of the three cases has added a replacement.
            switch ( (ColliderType)_holder.Type )
            {
            case ColliderType.Box:
                BoxCollider _box = gameObject.AddComponent<BoxCollider>();
                _box.center = _holder.Position;
                _box.size = new Vector3( _holder.Param1, _holder.Param2, _holder.Param3 );
                _box.isTrigger = true;
                break;

            case ColliderType.Capsule:
                CapsuleCollider _capsule = gameObject.AddComponent<CapsuleCollider>();
                _capsule.center = _holder.Position;
                _capsule.radius = _holder.Param1;
                _capsule.height = _holder.Param2;
                // CapsuleCollider.direction is an axis index: 0 for X, 1 for Y, 2 for Z.
                _capsule.direction = (int)_holder.Param3;
                _capsule.isTrigger = true;
                break;

            case ColliderType.Sphere:
                SphereCollider _sphere = gameObject.AddComponent<SphereCollider>();
                _sphere.center = _holder.Position;
                _sphere.radius = _holder.Param1;
                _sphere.isTrigger = true;
                break;

            // An unknown type returns before Destroy, so the object keeps its original collider.
            default:
                return;
            }

            // layopuout.ymalにふたついらないので消す.
            Destroy( _box_collider );
        }
    }
}

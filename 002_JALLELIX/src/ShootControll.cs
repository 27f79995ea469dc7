/*
 * Fires the current bullet from the slingshot. Drag and release events store the pull vector, and
 * IsShootable compares its Y with a margin. ShootPower aims from the bullet toward the shoot
 * target and scales the direction by the bullet's own power. ShootBullet switches physics to the
 * collision time step, records the shoot step, loads the ball parameters and adds a sideways curve
 * force. It then dispatches by bullet type: some bullets fire directly, and others go through
 * coroutines that spawn copies or effect objects, each of which registers with
 * Context.OnTimeOutShoot. Afterwards it notifies OnShoot and starts a timeout that restores the
 * time step, clears the pull, calls Context.TimeOutShoot and hides this object.
 */
namespace JALLELIX
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// パチンコ発射コントローラ.
    /// </summary>
    public class ShootControll : BattleBehaviour, IJallelixController
    {
        /// <summary>
        /// Last pull vector from a drag or release event, reset to zero by the timeout.
        /// </summary>
        private Vector3 currentPullAmount;

        /// <summary>
        /// 現在のパチンコの引っ張り量で発射可能かどうかを返します.
        /// </summary>
        public bool IsShootable
        {
            // The pull must point downward past the margin. With a margin of 0.5, a pull Y of -0.8
            // can shoot and -0.3 cannot.
            get { return currentPullAmount.y < -BattleParameter.PullMargin; }
        }

        /// <summary>
        /// パチンコの発射用パラメータを返します.
        /// </summary>
        public Vector3 ShootPower
        {
            get
            {
				BulletBase bullet = Controller<BulletController>().CurrentBullet;
                Vector3 _targetPos = Vector3.zero;
                Vector3 _ballPos = Vector3.zero;

                _targetPos = Controller<ShootTargetController>().Position;
                _ballPos = bullet.gameObject.transform.position;

                // The direction is normalised and then multiplied by the bullet's ShootPower, so
                // the force's size depends on the bullet and not on how far the sling was pulled.
                // If target and ball coincide, Normalize returns zero.
                Vector3 _shootPower = Vector3.Normalize(_targetPos - _ballPos);
                _shootPower *= bullet.ShootPower;
                return _shootPower;
            }
        }

        public System.Action<BulletBase> OnShoot { get; set; }

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
			// The camera's shot handler is subscribed here, so OnShoot has a handler when
			// ShootBullet invokes it.
			OnShoot += Controller<SlingshotCameraController>().OnShootEvent;
        }

        /// <summary>
        /// 弾丸の発射を行います.
        /// </summary>
        public void ShootBullet()
        {
            // The collision time step stays in force until CheckTimeOut restores NormalTimeRate.
            Time.fixedDeltaTime = JallelixProperty.CollisionTimeRate;
            BulletBase _bullet = Controller<BulletController>().CurrentBullet;

            // 発射時のステップを保持.
            Context.BattleParty.Members[Context.CurrentBulletIndex].BattleCard.CurrentStep = Controller<SlingController>().ShootStep;

            // The shoot step is stored on the card before GetBall is read. SlashShoot later uses
            // that stored step to pick its prefab.
            _bullet.SetParam(Context.BattleParty.Members[Context.CurrentBulletIndex].BattleCard.GetBall());

            float _adjustment = Controller<PowerGaugeControll>().ImpactAdjustment;
            Vector3 _force = ShootPower;

            // Crossing up with the aim gives a horizontal perpendicular: an aim of (0,0,1) yields
            // (1,0,0). A vertical aim gives zero, and so no curve.
            Vector3 _normal = Vector3.Cross(Vector3.up, _force.normalized);
            // The curve grows with the square of the force. For example, CurveForce 0.01, an
            // adjustment of 2 and a force length of 10 (square 100) give a curve length of 2.
            Vector3 _curve = _normal.normalized * (BattleParameter.CurveForce * _adjustment * _force.sqrMagnitude);


            // 弾丸タイプ毎に分岐して処理.
            if (_bullet is AttackBullet)
            {
                // Attack bullets fire directly with no copies.
                _bullet.Shoot(_force, _curve);
            }
            else if(_bullet is RapidFireBullet)
            {
                RapidFireBullet _rapid_fire = _bullet as RapidFireBullet;
                StartCoroutine(RapidFireShoot(_rapid_fire, _force, _curve));
            }
            else if(_bullet is BurstBullet)
            {
                BurstBullet _burst = _bullet as BurstBullet;
                StartCoroutine(BurstShoot(_burst, _force, _curve));
            }
            else if(_bullet is SlashBullet)
            {
                SlashBullet _slash = _bullet as SlashBullet;
                StartCoroutine(SlashShoot(_slash, _force, _curve, Context.BattleParty.Members[Context.CurrentBulletIndex].BattleCard.CurrentStep));
            }
            else if(_bullet is LaserBullet)
            {
                LaserBullet _laser = _bullet as LaserBullet;
                StartCoroutine(LaserShoot(_laser, _force, _curve));
            }
            else if(_bullet is BombBullet)
            {
                // Bomb bullets also fire directly. Their explosion comes later through
                // StartExplosion.
                _bullet.Shoot(_force, _curve);
            }

            // This is invoked for every shot, including a bullet type that matched no branch.
            // Coroutine branches may still be spawning copies at this point.
            OnShoot.Invoke(_bullet);
            // Each shot starts its own timeout, and no earlier timeout is stopped.
            StartCoroutine(CheckTimeOut());
        }
        
        // ドラッグリリースで取る値は、 ドラッグ取得値をそのまま渡す.
        public void DragSlingEvent(Vector3 _sling_world_pos, Vector3 _pull_vec)
        {
            // Drag and release both overwrite the pull, while a press leaves it unchanged.
            currentPullAmount = _pull_vec;
        }

        public void PressSlingEvent()
        {
        }

        public void ReleaseSlingEvent(Vector3 _pull_vec)
        {
            currentPullAmount = _pull_vec;
        }


        //###### private参照 ######

        private System.Collections.IEnumerator CheckTimeOut()
        {
            yield return new WaitForSeconds(BattleParameter.ShootTimeOut);

            // 時間を戻す.
            Time.fixedDeltaTime = JallelixProperty.NormalTimeRate;

            // Clearing the pull makes IsShootable false until the next drag.
            currentPullAmount = Vector3.zero;
            
            Context.TimeOutShoot();

            // Start also hides this object, so it is visible only between an outside activation
            // and the timeout.
            gameObject.SetActive(false);
        }

        private IEnumerator RapidFireShoot(RapidFireBullet _bullet, Vector3 _shoot_power, Vector3 _constant_force)
        {
            _bullet.IsCopyBullet = false;

            List<RapidFireBullet> _copy_bullets = new List<RapidFireBullet>();
            // ShootNumber minus one copies are made, so a ShootNumber of 3 gives the original plus
            // 2 copies, and 1 or less gives no copies. Copies are cloned before the original fires
            // and wait hidden at its starting position.
            for (int i = 0; i < _bullet.ShootNumber - 1; ++i)
            {
                RapidFireBullet _copy = Instantiate(_bullet);
                JallelixUtility.SetParent(Controller<BulletController>().gameObject, _copy.gameObject, false);
                _copy.gameObject.transform.position = _bullet.gameObject.transform.position;
                _copy.gameObject.SetActive(false);
                _copy.IsCopyBullet = true;
                _copy_bullets.Add(_copy);
                // Only the copies register for the shot timeout here.
                Context.OnTimeOutShoot += _copy.OnShootTimeOut;
            }

            // 初弾.
            _bullet.Shoot(_shoot_power, _constant_force);

            // 連射開始.
            foreach (RapidFireBullet _copy in _copy_bullets)
            {
                // The wait comes before each copy. With an interval of 0.1 and two copies, they
                // fire at 0.1s and 0.2s after the original.
                yield return new WaitForSeconds(_bullet.ShootInterval);
                _copy.gameObject.SetActive(true);
                _copy.Shoot(_shoot_power, _constant_force);
            }

            // Only the list is dropped; the copies stay alive as children of the bullet
            // controller.
            _copy_bullets.Clear();
            _copy_bullets = null;
        }

        private IEnumerator BurstShoot(BurstBullet _bullet, Vector3 _shoot_power, Vector3 _constant_force)
        {
            _bullet.IsCopyBullet = false;

            // In diffusion mode the original fires first and can travel during the optional wait.
            // Copies then spawn from its current position with spread added to their velocity.
            // Otherwise the original never fires, and copies are laid out in a grid around it with
            // the same power.
            if (BattleParameter.IsDiffusionBazooka)
            {
                _bullet.Shoot(_shoot_power, _constant_force);
                if (BattleParameter.DiffusionWaitTime > 0f)
                {
                    yield return new WaitForSeconds(BattleParameter.DiffusionWaitTime);
                }
            }
            _bullet.gameObject.SetActive(false);

            string _bundle_name = GetBurstTypeBundleName(_bullet.BurstType);
            // For an unknown burst type the name is empty, so the original has been hidden and no
            // copies spawn.
            if (string.IsNullOrEmpty(_bundle_name))
            {
                yield break;
            }
            BurstBulletTable _table =
                    SingletonMonoBehaviour<ResourceManager>.Instance.GetResource<BurstBulletTable>("bullets@" + _bundle_name + ".asset");

            List<BurstBullet> _copy_bullets = new List<BurstBullet>();
            // Rows 0 to Matrix-1 are read, and every true entry in a row spawns one copy, so
            // BurstTable must hold at least Matrix rows.
            for (int i = 0; i < _table.Matrix; ++i)
            {
                for (int j = 0; j < _table.BurstTable[i].Count; ++j)
                {
                    if (! _table.BurstTable[i][j])
                    {
                        continue;
                    }
                    BurstBullet _copy = Instantiate(_bullet);
                    JallelixUtility.SetParent(Controller<BulletController>().gameObject, _copy.gameObject, false);
                    Vector3 _burst_shoot_power = Vector3.zero;
                    if (BattleParameter.IsDiffusionBazooka)
                    {
                        _copy.gameObject.transform.position = _bullet.gameObject.transform.position;
                        // Example: Matrix 3, row 0 and column 2 give a diffusion of (1,-1,0). With
                        // a BurstArea of 2, this adds (2,-2,0) to the shot power.
                        _burst_shoot_power = _shoot_power + GetDiffusion(_table.Matrix, i, j) * _copy.BurstArea;
                    }
                    else
                    {
                        // The grid offset is applied in world X and Y only.
                        _copy.gameObject.transform.position = _bullet.gameObject.transform.position + AddDiffusionCondition(_table.Matrix, i, j, _copy.BurstArea);
                        _burst_shoot_power = _shoot_power;
                    }
                    _copy.gameObject.SetActive(true);
                    _copy.IsCopyBullet = true;
                    _copy_bullets.Add(_copy);
                    _copy.Shoot(_burst_shoot_power, _constant_force);
                    Context.OnTimeOutShoot += _copy.OnShootTimeOut;
                }
            }

            yield return null;
        }

        private IEnumerator SlashShoot(SlashBullet _bullet, Vector3 _shoot_power, Vector3 _constant_force, int _step)
        {
            // The original bullet fires and is then hidden; a clone built from the step's slash
            // prefab carries the shot instead.
            _bullet.Shoot(_shoot_power, _constant_force);
            _bullet.gameObject.SetActive(false);

            GameObject bulletViewControllObj = new GameObject("SlashBulletControll");
            JallelixUtility.SetParent(Controller<BulletController>().gameObject, bulletViewControllObj);

            // _step indexes SlashBundleNames, so it must be within that list's range.
            var slashObj = JallelixUtility.GetInstantiateObject<GameObject>("bullets@" + Context.LoadEntity.SlashBundleNames[_step] + ".prefab");
			slashObj.gameObject.transform.parent = _bullet.gameObject.transform.parent;
            SlashBullet bullet = slashObj.AddComponent<SlashBullet>();
            bullet.CloneBullet(_bullet);
            // The template is hidden so only its instantiated copy runs. Because the template is
            // inactive, the copy is created inactive too, which is why it is switched on below.
            slashObj.SetActive(false);

            GameObject slashControllObj = Instantiate(bullet.gameObject);
            slashControllObj.SetActive(true);
            SlashBulletControll slashControll = slashControllObj.AddComponent<SlashBulletControll>();
            JallelixUtility.SetParent(bulletViewControllObj, slashControll.gameObject, false);
            // The copy takes the template's local position under the holder. The holder then takes
            // the local position, scale and rotation of the template's parent.
            slashControllObj.transform.localPosition = bullet.gameObject.transform.localPosition;
            slashControll.Shoot(bullet, _shoot_power, _constant_force);
            bulletViewControllObj.transform.localPosition = bullet.gameObject.transform.parent.gameObject.transform.localPosition;
            bulletViewControllObj.transform.localScale = bullet.gameObject.transform.parent.gameObject.transform.localScale;
            bulletViewControllObj.transform.localRotation = bullet.gameObject.transform.parent.gameObject.transform.localRotation;

            Context.OnTimeOutShoot += slashControll.ShootTimeOut;

            yield return null;

            // The template is destroyed one frame later, while the shooting copy keeps running.
            Destroy(slashObj);
        }

        private IEnumerator LaserShoot(LaserBullet _bullet, Vector3 _shoot_power, Vector3 _constant_force)
        {
            // The laser bullet itself fires and stays active. A separate laser object is spawned
            // on the RigidbodyInvalid layer and given the shot.
            _bullet.Shoot(_shoot_power, _constant_force);

            string _bundle_name = "bullets@" + Context.LoadEntity.BulletLaserName + ".prefab";

            GameObject _obj = JallelixUtility.GetInstantiateObject<GameObject>(_bundle_name);
            LaserBulletControll _laser_controll = _obj.AddComponent<LaserBulletControll>();
            JallelixUtility.SetParent(Controller<BulletController>().gameObject, _obj);
            _obj.layer = LayerName.RigidbodyInvalid;
            _laser_controll.Shoot(_bullet, _shoot_power, _constant_force);
            Context.OnTimeOutShoot += _laser_controll.ShootTimeOut;

            yield return null;
        }

        public void StartExplosion(BombBullet _bullet)
        {
            StartCoroutine(ExplosionRun(_bullet));
        }

        private IEnumerator ExplosionRun(BombBullet _bullet)
        {
            // The bomb is hidden only after ExplosionWaitTime. The explosion object then spawns at
            // the bomb's current position.
            yield return new WaitForSeconds(BattleParameter.ExplosionWaitTime);
            _bullet.gameObject.SetActive(false);

            string _bundle_name = "bullets@" + Context.LoadEntity.BulletExplosionName + ".prefab";
            
            GameObject _obj = JallelixUtility.GetInstantiateObject<GameObject>(_bundle_name);
            BombBulletControll _bomb_controll = _obj.AddComponent<BombBulletControll>();
            JallelixUtility.SetParent(Controller<BulletController>().gameObject, _obj);
            _obj.transform.position = _bullet.gameObject.transform.position;
            _obj.layer = LayerName.RigidbodyInvalid;
            _bomb_controll.Explosion(_bullet);
            Context.OnTimeOutShoot += _bomb_controll.ShootTimeOut;

            yield return null;
        }

        /// <summary>
        /// Scales the grid offset by the burst area in X and Y and keeps Z at zero.
        /// </summary>
        private Vector3 AddDiffusionCondition(int _matrix, int _row, int _column, float _burst_area)
        {
            Vector3 _offset_pos = GetDiffusion(_matrix, _row, _column);
            _offset_pos = new Vector3(_offset_pos.x * _burst_area, _offset_pos.y * _burst_area, 0f);

            return _offset_pos;
        }

        private Vector3 GetDiffusion(int _matrix, int _row, int _column)
        {
            Vector3 _offset_pos = Vector3.zero;

            // シューティングをしているようなベクトル.
            float _x = _column - (_matrix - 1) / 2f;
            // The grid is centred on zero. Matrix 3 gives -1, 0 and 1, and Matrix 4 gives -1.5,
            // -0.5, 0.5 and 1.5; column maps to X and row maps to Y.
            float _y = _row - (_matrix - 1) / 2f;
            _offset_pos = new Vector3(_x, _y, 0f);

            return _offset_pos;
        }

        private string GetBurstTypeBundleName(BurstType _type)
        {
            // Any burst type not listed returns this empty string, which BurstShoot treats as no
            // table.
            string _bundle_name = string.Empty;
            switch(_type)
            {
            case BurstType.WALL:
                _bundle_name = "walltable";
                break;
            case BurstType.WAVE:
                _bundle_name = "wavetable";
                break;
            case BurstType.WIDE_WALL:
                _bundle_name = "widewalltable";
                break;
            case BurstType.WIDE_WAVE:
                _bundle_name = "widewavetable";
                break;
            }
            return _bundle_name;
        }
    }
}

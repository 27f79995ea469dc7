/*
 * Homes an object toward a fixed local-space point one frame at a time, turning its heading by a
 * fixed angle step and speeding up to a cap. When it arrives, it deactivates the object and
 * signals completion. GuidedMove applies the default tuning unless Initialize has run, resets
 * IsDone and starts StartGuidedMove. That coroutine and SetVelocity share moveAmount, which both
 * moves the object and defines the heading that Direction reads.
 */
namespace JALLELIX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    public class GuidMoveBase : BattleBehaviour
    {
        /// <summary>移動量</summary>
        private Vector3 moveAmount;

        /// <summary>最小速度</summary>
        private float minSpeed;

        /// <summary>最大速度</summary>
        private float maxSpeed;

        /// <summary>加速度</summary>
        private float accelerator;

        /// <summary>終点距離</summary>
        private float endDistance;

        /// <summary>回転速度</summary>
        private float rotSpeed;

        /// <summary>開始時の方向</summary>
        private Vector3 initialDirection;

        #region 各種設定のデフォルト値
        /// <summary>最小速度デフォルト値</summary>
        private readonly float MIN_SPEED = 10f;

        /// <summary>最大速度デフォルト値</summary>
        private readonly float MAX_SPEED = 50f;

        /// <summary>加速度デフォルト値</summary>
        private readonly float ACCELERATOR = 0.5f;

        /// <summary>回転速度デフォルト値</summary>
        private readonly float ROT_SPEED = 18f;

        /// <summary>終点からどこまで離れていたら追尾を終了させるか</summary>
        private readonly float END_DISTANCE = 72f;
        #endregion

        /// <summary>初期化済みであるか</summary>
        public bool IsInitialize { get; set; }

        /// <summary>現在の進行方向を返す </summary>
        private float Direction { get { return Mathf.Atan2(moveAmount.y, moveAmount.x) * Mathf.Rad2Deg; } }

        /// <summary>最小速度のプロパティ</summary>
        public float MinSpeed
        {
            get { return this.minSpeed; }
            set { this.minSpeed = value; }
        }

        /// <summary>最大速度のプロパティ</summary>
        public float MaxSpeed
        {
            get { return this.maxSpeed; }
            set { this.maxSpeed = value; }
        }

        /// <summary>加速度のプロパティ</summary>
        public float Accelerator
        {
            get { return this.accelerator; }
            set { this.accelerator = value; }
        }

        /// <summary>終点距離のプロパティ</summary>
        public float EndDistance
        {
            // Arrival needs the distance after a step to be strictly below this value, so with the
            // default 72 a step ending exactly 72 away does not finish.
            get { return this.endDistance; }
            set { this.endDistance = value; }
        }

        /// <summary>回転速度のプロパティ</summary>
        public float RotSpeed
        {
            get { return this.rotSpeed; }
            set { this.rotSpeed = value; }
        }

        /// <summary>開始方向のプロパティ</summary>
        public Vector3 InitialDirection
        {
            // Only the direction of this vector matters, since it seeds moveAmount; Vector3.zero
            // gives Atan2(0, 0) = 0, a heading along +x.
            get { return this.initialDirection; }
            set { this.initialDirection = value; }
        }

        public bool IsDone { get; set; }

        /// <summary>誘導の開始 </summary>
        /// <param name="_target_pos">到着地点</param>
        /// <param name="_on_complete">移動終了時のアクション</param>
        public virtual void GuidedMove(Vector3 _target_pos, Action _on_complete = null)
        {
            // Without a prior Initialize call, defaults are reapplied on every GuidedMove and
            // overwrite values set through the properties alone; setting IsInitialize true keeps
            // those values.
            if (!IsInitialize)
            {
                SetDefault();
            }
            IsDone = false;
            // Unity runs the coroutine up to its first yield inside this call, so the first step
            // happens before GuidedMove returns. The object must be active again before reuse,
            // because each move ends by deactivating it.
            StartCoroutine(StartGuidedMove(_target_pos, _on_complete));
        }

        /// <summary>初期化処理(引数の値にnullが渡された場合はデフォルト値)</summary>
        /// <param name="_min_speed">最小速度</param>
        /// <param name="_max_speed">最大速度</param>
        /// <param name="_acclerator">加速度</param>
        /// <param name="_end_distance">終点距離</param>
        /// <param name="_rot_speed">回転速度</param>
        /// <param name="_initial_direction">開始方向</param>
        public void Initialize(float? _min_speed, float? _max_speed, float? _acclerator, float? _end_distance, float? _rot_speed, Vector3? _initial_direction)
        {
            // Each null argument falls back to its default, so Initialize(20f, null, null, null,
            // null, null) gives a start speed of 20, all other defaults and a zero starting
            // direction.
            IsInitialize = true;
            if (_min_speed == null)
            {
                MinSpeed = MIN_SPEED;
            }
            else
            {
                MinSpeed = _min_speed.Value;
            }

            if (_max_speed == null)
            {
                MaxSpeed = MAX_SPEED;
            }
            else
            {
                MaxSpeed = _max_speed.Value;
            }

            if (_acclerator == null)
            {
                Accelerator = ACCELERATOR;
            }
            else
            {
                Accelerator = _acclerator.Value;
            }

            if (_end_distance == null)
            {
                EndDistance = END_DISTANCE;
            }
            else
            {
                EndDistance = _end_distance.Value;
            }

            if (_rot_speed == null)
            {
                RotSpeed = ROT_SPEED;
            }
            else
            {
                RotSpeed = _rot_speed.Value;
            }

            if (_initial_direction == null)
            {
                InitialDirection = Vector3.zero;
            }
            else
            {
                InitialDirection = _initial_direction.Value;
            }
        }

        /// <summary>デフォルト値で初期化する</summary>
        private void SetDefault()
        {
            MinSpeed = MIN_SPEED;
            MaxSpeed = MAX_SPEED;
            Accelerator = ACCELERATOR;
            EndDistance = END_DISTANCE;
            RotSpeed = ROT_SPEED;
            InitialDirection = Vector3.zero;
        }

        /// <summary>終点決め打ち時の誘導</summary>
        /// <param name="_target_pos">終点</param>
        /// <param name="_on_complete"> 移動後のアクション</param>
        /// <returns></returns>
        IEnumerator StartGuidedMove(Vector3 _target_pos, Action _on_complete)
        {
            // 初速を最低速度にしておく
            float speed = MinSpeed;
            moveAmount = InitialDirection;
            while (true)
            {
                // ターゲットとの距離の作成
                Vector3 distance = _target_pos - transform.localPosition;
                float targetAngle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
                // DeltaAngle gives the signed shortest turn in -180..180, so a heading of 170 and
                // a target of -170 gives +20, and the object turns counterclockwise through 180.
                float deltaAngle = Mathf.DeltaAngle(Direction, targetAngle);

                //方向調整
                float newAngle = Direction;
                // The full RotSpeed step is applied whenever deltaAngle is nonzero. With the
                // default 18 and a 5 degree gap, the heading passes the target by 13 degrees and
                // swings back on a later frame.
                if (deltaAngle > 0f)
                {
                    newAngle += RotSpeed;
                }
                else if (deltaAngle < 0f)
                {
                    newAngle -= RotSpeed;
                }

                //方向適用
                SetVelocity(newAngle, speed);

                //ターゲットとの距離が終了範囲を下回っていたらループを抜ける
                if (Vector3.Distance(_target_pos, transform.localPosition) < EndDistance)
                {
                    break;
                }

                // 速度を更新し、速度制限をする
                speed += Accelerator;
                if (speed > MaxSpeed)
                {
                    speed = MaxSpeed;
                }
                yield return null;
            }

            // The object is deactivated before IsDone is set and the callback runs, so a callback
            // that reuses it must reactivate it first.
            gameObject.SetActive(false);

            IsDone = true;
            if (_on_complete != null)
            {
                _on_complete();
            }

        }

        /// <summary>成分の方向の更新処理</summary>
        /// <param name="_dir"> 目標の方向</param>
        /// <param name="_speed">速度</param>
        private void SetVelocity(float _dir, float _speed)
        {
            float x = Mathf.Cos(_dir * Mathf.Deg2Rad) * _speed;
            float y = Mathf.Sin(_dir * Mathf.Deg2Rad) * _speed;

            this.moveAmount = new Vector3(x, y, 0);

            transform.localPosition += moveAmount;
            // Subtracting 90 turns the object so its local up axis points along the heading; a
            // heading of 90 (straight up) gives a z rotation of 0.
            transform.localEulerAngles = new Vector3(0, 0, _dir - 90);

        }

    }
}

/*
 * Moves a particle effect around an ellipse inside its parent's BoxCollider2D each frame, at Speed
 * degrees per second in the direction set by IsReverse.
 */
using UnityEngine;

namespace JALLELIX
{
    public class TouchAreaVFX : JallelixBehaviour
    {
        /// <summary>
        /// 現在の回転角度
        /// </summary>
        private float Angle;

        /// <summary>
        /// 角速度 度/秒
        /// </summary>
        [Header("回転速度（単位：度／秒）")]
        [SerializeField]
        public float Speed = 360f;

        /// <summary>
        /// 回転半径のスケール
        /// </summary>
        [Header("回転半径のスケール")]
        [SerializeField]
        public Vector2 RadScale = Vector2.one;

        /// <summary>
        /// 回転方向
        /// </summary>
        private float Dir = 1f;

        /// <summary>
        /// 回転方向（ポジティブが時計回り）
        /// </summary>
        public bool IsReverse
        {
            get { return this.Dir < 0f; }
            set { this.Dir = value ? -1f : +1f; }
        }

        protected override void Start()
        {
            base.Start();
            // Update runs once here so the effect is positioned before it starts playing.
            this.Update();
            GetComponent<ParticleDrawControll>().ForceRenderQueue = 6000;
            GetComponent<ParticleSystem>().Play();
        }
        
        protected override void Update()
        {
            base.Update();

            var touchArea = this.transform.parent.GetComponent<BoxCollider2D>();
            // Without a collider on the parent the effect keeps its last position.
            if (touchArea == null) return;

            Vector2 offset = touchArea.size * 0.5f;
            Vector2 radius = touchArea.size * 0.5f;
            radius.Scale(RadScale);

            Angle += Speed * Dir * Time.deltaTime;
            // The wrap keeps Angle within ±360 and keeps its sign, e.g. -370 becomes -10.
            if (Angle >= 360f || Angle <= -360f)
            {
                Angle %= 360f;
            }

            float toRad = Angle * Mathf.Deg2Rad;

            Vector2 position;
            // The centre is at (size.x/2, -size.y/2) from the parent's origin; with size (200,
            // 100) and RadScale one, angle 90 gives (200, -50).
            position.x = radius.x * Mathf.Sin(toRad) + offset.x;
            position.y = radius.y * Mathf.Cos(toRad) - offset.y;

            this.transform.localPosition = position;
        }

    }
}

/*
 * Fires a bomb bullet that moves as a trigger and sticks to the first pin it touches, then asks
 * ShootControll to start the explosion. The blast size comes from the ball's Parameter1 in
 * SetParam, and the bomb hit and shot cues replace the base ones.
 */
namespace JALLELIX
{
    public class BombBullet : BulletBase
    {
        public BombBullet()
        {
        }

        /// <summary>
        /// The inspector default is 50 with a 1 to 100 slider, but SetParam overwrites it with the
        /// ball's Parameter1 without clamping it to that range.
        /// </summary>
        [UnityEngine.HeaderAttribute("爆発範囲")]
        [UnityEngine.SerializeField]
        [UnityEngine.RangeAttribute(1, 100)]
        float explosionArea = 50;

        public float ExplosionArea
        {
            get { return explosionArea; }
            set { explosionArea = value; }
        }

        static readonly int BulletHitCueID   = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_BOMB;
        static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_BOMB;

        protected override int CollideCueID
        {
            get { return BulletHitCueID; }
            set {}
        }
        protected override int ShootCueID
        {
            get { return BulletShootCueID; }
            set {}
        }

        /// <summary>
        /// Set once the bomb has stuck to a pin so that later trigger contacts are ignored; Shoot
        /// clears it for each new shot.
        /// </summary>
        bool isAttach = false;

        public override void Shoot( UnityEngine.Vector3 _shoot_force, UnityEngine.Vector3 _constant_force )
        {
            base.Shoot(_shoot_force, _constant_force);

            // VelocityChange adds the vector as a direct change in velocity, ignoring the
            // rigidbody's mass.
            BulletRigidbody.AddForce(_shoot_force, UnityEngine.ForceMode.VelocityChange);

            // 地面をすりぬける
            var sphereCol = this.gameObject.GetComponent<UnityEngine.SphereCollider>();
            sphereCol.isTrigger = true;
            isAttach = false;
        }

        protected override void OnCollisionEnter( UnityEngine.Collision _collision )
        {
            base.OnCollisionEnter(_collision);
        }

        private void OnTriggerEnter( UnityEngine.Collider _collider )
        {
            if (_collider.gameObject.tag != "Pin")
            {
                return;
            }

            if (isAttach)
            {
                return;
            }

            // Only the first "Pin"-tagged contact after a shot reaches this point: the hit sound
            // plays, the body stops being driven by physics, and the explosion starts.
            PlayCollideSE(_collider.gameObject);

            // Rigidbodyを固定化
            BulletRigidbody.isKinematic = true;
            isAttach = true;

            // 攻撃演出開始
            this.Controller<ShootControll>().StartExplosion(this.gameObject.GetComponent<BombBullet>());
        }

        public override void SetParam( BattleBall _ball )
        {
            base.SetParam(_ball);
            explosionArea = _ball.Parameter1;
        }
    }
}

/*
 * Fires a normal bullet. After the shared BulletBase shot setup, it adds one instant velocity
 * change taken from the base's shootForce and reports the normal hit and shot sound cues.
 * Collision, time-out and parameter handling go straight to the base.
 */
namespace JALLELIX
{
    public class AttackBullet : BulletBase
    {
        public AttackBullet()
	    {

	    }

        static readonly int BulletHitCueID   = AtomCueList.BGM_SE_VC.SE_BULLET_HIT_NORMAL;
        static readonly int BulletShootCueID = AtomCueList.BGM_SE_VC.SE_BULLET_SHOT_NORMAL;

        /// <summary>
        /// The setter is empty, so assigning this property has no effect and the cue always comes
        /// from BulletHitCueID.
        /// </summary>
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

        public override void Shoot( UnityEngine.Vector3 _shoot_force, UnityEngine.Vector3 _constant_force )
        {
            base.Shoot(_shoot_force, _constant_force);

            // 単発の力
            bulletRigidbody.AddForce(shootForce, UnityEngine.ForceMode.VelocityChange);
        }

        protected override void OnCollisionEnter( UnityEngine.Collision _collision )
        {
            base.OnCollisionEnter(_collision);
        }

        public override void OnShootTimeOut()
        {
            base.OnShootTimeOut();
        }

        public override void SetParam( BattleBall _ball )
        {
            base.SetParam(_ball);
        }
    }
}

/*
 * Positions the slingshot target that ShootControll aims at. DragEvent treats the drag value as
 * two angles and places the target on a circle whose radius comes from
 * BattleParameter.ShootTargetPosition.z, one unit above world height zero. Start and Relocate
 * reset the target to zero angles.
 */
namespace JALLELIX
{
    using UnityEngine;

    /// <summary>
    /// パチンコシステム.
    /// </summary>
    public class ShootTargetController : BattleBehaviour, IJallelixController
    {
        // パチンコターゲットのY座標オフセット.
        private const float ShootTargetOffsetY = 1.0f;

        /// <summary>
        /// ターゲットの世界座標を返します.
        /// </summary>
        public Vector3 Position { get { return gameObject.transform.position; } }

        protected override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
            Relocate();
        }

        /// ドラッグ値のVector2とそのリミットが帰ってくるのでそれを利用して計算を行う.
        public void DragEvent(Vector2 _value, Vector4 _limit)
        {
            Vector3 _pos;
            _pos = new Vector3();

            // ターゲットは固定で_valueが帰ってくるので角度を求め回転する.
            // つまり、ターゲットカーソルの半径の円上をくるくる回る.
            _pos.x = BattleParameter.ShootTargetPosition.z * Mathf.Sin(_value.x) * Mathf.Sin(_value.y + Mathf.PI * 0.5f);
            _pos.z = -BattleParameter.ShootTargetPosition.z * Mathf.Cos(_value.x) * Mathf.Sin(_value.y + Mathf.PI * 0.5f);

            gameObject.transform.position = _pos + new Vector3(0f, ShootTargetOffsetY, 0f);
        }

        /// <summary>
        /// ターゲットの座標再設定を行います.
        /// </summary>
        public void Relocate()
        {
            gameObject.transform.localPosition = BattleParameter.ShootTargetPosition;
            DragEvent(Vector3.zero, Vector3.zero);
        }
    }
}

using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    ///  タップのときに送る情報.
    /// </summary>
    public class TapData
    {
        /// <summary>
        /// タップの状態.
        /// </summary>
        public int Phase { get; set; }

        /// <summary>
        /// 差分秒.
        /// </summary>
        public float DeltaTime { get; set; }

        /// <summary>
        /// 現在のタップされているオブジェクト.
        /// </summary>
        public JallelixTapBehaviour CurrentTapBehaviour { get; set; }

        /// <summary>
        /// 最初タップしていたオブジェクト
        /// </summary>
        public JallelixTapBehaviour DownTapBehaviour { get; set; }

        /// <summary>
        /// 現在のタッチポジション.
        /// </summary>
        public Vector3 TapPosition { get; set; }
        /// <summary>
        /// 最初のタッチポジション.
        /// </summary>
        public Vector3 DownPosition { get; set; }

        /// <summary>
        /// 最初のタッチポジションと現在のタッチポジションの差分.
        /// </summary>
        public Vector3 DeltaPosition { get; set; }
    }
}

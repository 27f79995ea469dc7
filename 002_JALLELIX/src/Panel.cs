/*
 * Panel component that exposes an inspector-set integer ID through NameID and switches on its
 * assigned fade object when it wakes.
 */
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// GUIクラス
    /// </summary>
    [RequireComponent(typeof (UIPanel))]
    public class Panel : JallelixBehaviour, INameObjectProperty
    {
        /// <summary>
        /// Set in the inspector and exposed through NameID.
        /// </summary>
        [Header("PanleSetting")]
        [SerializeField] private int nameID; //パネル名

        [SerializeField, Header("フェードオブジェクト")]
        private GameObject fadeObject; //フェードオブジェクト

        /// <summary>
        /// パネル名
        /// </summary>
        public int NameID
        {
            get { return nameID; }
            set { nameID = value; }
        }
        /// <summary>
        /// 初期化処理
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // fadeObject must be assigned in the inspector, because it is activated here as the
            // panel wakes.
            fadeObject.SetActive(true);
        }
        /// <summary>
        /// 初回の更新前処理
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }
        /// <summary>
        /// 更新処理
        /// </summary>
        protected override void Update()
        {
        }
    }
}

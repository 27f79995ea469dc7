using JALLELIX;
using System;
using UnityEngine;

namespace JALLELIX
{
    /// <summary>
    /// 演出表示,制御を行います
    /// </summary>
    public class VFXViewControllBase : JallelixBehaviour
    {
        /// <summary>
        /// 再生終了後自動的に非表示にするか
        /// </summary>
        [SerializeField, Header("再生終了後自動非表示")]
        private bool isAutoDeactive = true;
        /// <summary>
        /// 再生終了後自動非表示
        /// </summary>
        public bool IsAutoDeactive
        {
            // Read-only; the value comes from the serialized isAutoDeactive field, which defaults
            // to true.
            get { return this.isAutoDeactive; }
        }

        public string ViewTag { get; set; }

        /// <summary>
        /// 演出終了時に実行するメソッド
        /// </summary>
        public Action<GameObject> OnStop { get; set; }

        /// <summary>
        /// 演出終了しているか
        /// </summary>
        public bool IsDone { get; protected set; }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            // Starts as a no-op handler so Stop can call OnStop without a null check. Assigning
            // null here would make Stop throw.
            this.OnStop = (a) => { };
        }

        /// <summary>
        /// 生成時メソッド
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 毎フレーム実行するメソッド
        /// </summary>
        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 演出再生
        /// </summary>
        public void VFXPlay() { this.Play(); }
        /// <summary>
        /// 演出停止
        /// </summary>
        public void VFXStop() { this.Stop(); }

        /// <summary>
        /// 再生開始
        /// </summary>
        public virtual void Play()
        {
            // Cleared on every play, so IsDone stays false until Stop runs again.
            this.IsDone = false;
        }

        /// <summary>
        /// 再生終了処理 自動で非表示にし終了後の処理を呼ぶ
        /// </summary>
        public virtual void Stop()
        {
            // With auto-deactivate on, the object is already inactive when IsDone is set and the
            // OnStop handler runs.
            if (this.IsAutoDeactive)
            {
                this.gameObject.SetActive(false);
            }

            // Set before the callback, so the handler sees IsDone as true.
            this.IsDone = true;
            this.OnStop(this.gameObject);//再生終了後メソッド実行
            this.OnStop = (a) => { };//実行したら初期化 重複メソッド防止用
        }
    }
}

/*
 * Base class that gives MonoBehaviours overridable Unity message methods and an isCoroutineRunning
 * flag; CoroutineScope, used in a using block, claims that flag while a coroutine runs and
 * releases it on Dispose.
 */
using UnityEngine;
using System;

namespace JALLELIX
{
    public abstract class JallelixBehaviour : MonoBehaviour
    {
        public bool isCoroutineRunning { get; set; }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }

    // コルーチンを安全に扱うためのやつ
    public class CoroutineScope : System.IDisposable
    {
        JallelixBehaviour target;
        bool isTurned;
        /// <summary>
        /// A scope created while the flag is already set does not own it, so its Dispose leaves the
        /// flag for the outer owner.
        /// </summary>
        public CoroutineScope(JallelixBehaviour _target)
        {
            target = _target;
            if (!target.isCoroutineRunning)
            {
                target.isCoroutineRunning = true;
                this.isTurned = true;
            }
            else
            {
                this.isTurned = false;
            }
        }
        public virtual void Dispose()
        {
            if (this.isTurned)
            {
                target.isCoroutineRunning = false;
            }
        }
    }

    // ダミークラス
    public class JallelixContextBase
    {

    }
}

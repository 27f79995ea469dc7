/*
 * Base behaviour whose lifecycle overrides only forward to JallelixBehaviour. StartLoad does
 * nothing and IsDone returns false unless a subclass overrides them.
 */
using UnityEngine;

namespace JALLELIX
{
    public class LoaderBase : JallelixBehaviour
    {
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        protected override void Update()
        {
            base.Update();
        }

        public virtual void StartLoad() {}

        public virtual bool IsDone()
        {
            return false;
        }
    }
}

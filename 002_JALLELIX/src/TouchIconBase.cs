/*
 * Common pause and resume contract for touch icons such as HoldIcon and StrokeIcon.
 */
using UnityEngine;

namespace JALLELIX
{
    public abstract class TouchIconBase : JallelixBehaviour
    {
        public abstract void Pause();

        public abstract void Resume();
    }
}

/*
 * Pauses the stroke icon by resetting the hand's rotation to zero, parking its rotation tween at
 * factor 0.5 and disabling it; Resume re-enables the tween from there.
 */
using UnityEngine;

namespace JALLELIX
{
    public class StrokeIcon : TouchIconBase
    {
        [SerializeField]
        private GameObject hand;

        public override void Pause()
        {
            var handTransform  = hand.GetComponent<Transform>();
            var tweener = hand.GetComponent<TweenRotation>();

            handTransform.localEulerAngles = Vector3.zero;
            tweener.tweenFactor = 0.5f;
            tweener.enabled = false;
        }

        public override void Resume()
        {
            var tweener = hand.GetComponent<TweenRotation>();
            tweener.enabled = true;
        }
    }
}

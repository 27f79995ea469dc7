using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
    public class SkipButton : JallelixBehaviour
    {
        [SerializeField]
        private UITweener tweener;

        public void Show()
        {
            gameObject.SetActive(true);
            StartCoroutine(show());
        }

        public void Hide()
        {
            StartCoroutine(hide());
        }

        private IEnumerator show()
        {
            // The direction is set before ResetToBeginning, so the tween restarts from the start
            // of the forward play. The loop ends when NGUI disables the finished tweener, and only
            // then is the button enabled.
            tweener.PlayForward();
            tweener.ResetToBeginning();
            tweener.enabled = true;
            while (tweener.enabled)
            {
                yield return null;
            }
            GetComponent<NGUIButtonBase>().Enable = true;
        }

        private IEnumerator hide()
        {
            // Taps are blocked for the whole reverse tween. The object is deactivated only once
            // the tween has finished.
            GetComponent<NGUIButtonBase>().Enable = false;
            tweener.PlayReverse();
            tweener.ResetToBeginning();
            tweener.enabled = true;
            while (tweener.enabled)
            {
                yield return null;
            }
            gameObject.SetActive(false);
        }
    }
}

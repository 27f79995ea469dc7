/*
 * Shows and hides a button with a UITweener. Show activates the object and enables clicks only
 * after the forward tween finishes. Hide disables clicks first, plays the tween in reverse and
 * deactivates the object when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
    public class SkipButton : JallelixBehaviour
    {
        [SerializeField]
        private UITweener tweener;

        private Coroutine hideRoutine;

        public void Show()
        {
            gameObject.SetActive(true);
            // Stops any hide still running, so it cannot deactivate the object after this show.
            if (hideRoutine != null)
            {
                StopCoroutine(hideRoutine);
                hideRoutine = null;
            }
            StartCoroutine(show());
        }

        public void Hide()
        {
            // The handle is kept so a later Show can cancel this hide.
            hideRoutine = StartCoroutine(hide());
        }

        private IEnumerator show()
        {
            tweener.PlayForward();
            tweener.ResetToBeginning();
            tweener.enabled = true;
            // Polled once per frame until the tweener disables itself.
            while (tweener.enabled)
            {
                yield return null;
            }
            GetComponent<NGUIButtonBase>().Enable = true;
        }

        private IEnumerator hide()
        {
            // Clicks are off for the whole reverse tween.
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

/*
 * Shows and hides a button with a UITweener. Clicks are enabled only after the forward tween
 * finishes and are disabled before the reverse tween starts, and the object is deactivated when
 * the hide tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JALLELIX
{
	public class HomeButton : JallelixBehaviour
	{
		[SerializeField]
		private UITweener tweener;

		private Coroutine hideRoutine;

		public void Show()
		{
			gameObject.SetActive(true);
			// Stops any hide still running, so it cannot deactivate the object after this show.
			if(hideRoutine != null)
			{
				StopCoroutine(hideRoutine);
				hideRoutine = null;
			}
			StartCoroutine(show());
		}

		public void Hide()
		{
			hideRoutine = StartCoroutine(hide());
		}

		private IEnumerator show()
		{
			tweener.PlayForward();
			tweener.ResetToBeginning();
			tweener.enabled = true;
			// Waits one frame at a time until the tweener disables itself.
			while(tweener.enabled)
			{
				yield return null;
			}
			GetComponent<NGUIButtonBase>().Enable = true;
		}

		private IEnumerator hide()
		{
			GetComponent<NGUIButtonBase>().Enable = false;
			tweener.PlayReverse();
			tweener.ResetToBeginning();
			tweener.enabled = true;
			while(tweener.enabled)
			{
				yield return null;
			}
			gameObject.SetActive(false);
		}
	}
}

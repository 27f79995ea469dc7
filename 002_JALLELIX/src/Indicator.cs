/*
 * A reference-counted loading indicator plus three scope helpers. Show and Hide raise and lower a
 * counter, and the indicator stays active until the count falls back to zero; while isLocked is
 * set, both calls do nothing. Each IDisposable scope makes a GameManager call in its constructor
 * and undoes it in Dispose, for use in using blocks.
 */
using UnityEngine;
using System.Collections;

namespace JALLELIX
{
	public class Indicator : JallelixBehaviour
	{
		[SerializeField]
		private GameObject displayObject;

		public bool isLocked {
			get;
			set;
		}

		/// <summary>
		/// Example: two Shows then one Hide leave the count at 1 and the indicator visible; the
		/// second Hide hides it.
		/// </summary>
		private int refCount = 0;

		/// <summary>
		/// 状態をリセットします
		/// </summary>
		public void Reset()
		{
			refCount = 0;
			isLocked = false;
			SetEventMaskEnable(true);
			// isLocked is cleared first so that this Hide runs. It drives the count from 0 to -1,
			// which is clamped back to 0 while both objects are deactivated.
			this.Hide();
		}

		/// <summary>
		/// 全体ロック状態でなければ表示する
		/// </summary>
		/// <param name="delay">遅延時間</param>
		public void Show(float delay = 0f)
		{
			if (isLocked == false)
			{
				refCount++;
				gameObject.SetActive(true);
				// The root is activated at once, while the visible part waits for the delay.
				// Deactivating the root in Hide stops this coroutine, so a Hide before the delay
				// ends keeps the display from appearing.
				StartCoroutine(DelayedShow(delay));
			}
		}

		/// <summary>
		/// 全体ロック状態でなければ非表示にする
		/// </summary>
		public void Hide()
		{
			if (isLocked == false)
			{
				refCount--;
				if (refCount <= 0)
				{
					refCount = 0;
					displayObject.SetActive(false);
					gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// 一定時間後に表示するコルーチン
		/// </summary>
		/// <returns>The delayed show.</returns>
		/// <param name="delay">遅延時間</param>
		private IEnumerator DelayedShow(float delay)
		{
			yield return new WaitForSeconds(delay);
			displayObject.SetActive(true);
		}

		/// <summary>
		/// イベントマスクの有効/無効を設定
		/// </summary>
		public void SetEventMaskEnable(bool f)
		{
			GetComponent<BoxCollider2D>().enabled = f;
		}

		public bool GetEventMaskEnable()
		{
			return GetComponent<BoxCollider2D>().enabled;
		}
	}

	public class IndicatorScope : System.IDisposable
	{
		private INDICATOR_TYPE mIndicator;

		public IndicatorScope(INDICATOR_TYPE indicator)
		{
			this.mIndicator = indicator;
			SingletonMonoBehaviour<GameManager>.Instance.ShowIndicator(this.mIndicator);
		}

		public void Dispose()
		{
			SingletonMonoBehaviour<GameManager>.Instance.HideIndicator(this.mIndicator);
		}
	}

	public class IndicatorDisableScope : System.IDisposable
	{
		private INDICATOR_TYPE mIndicator;
		private bool mOldValue;

		public IndicatorDisableScope(INDICATOR_TYPE indicator)
		{
			this.mIndicator = indicator;
			// The previous lock is saved and restored rather than cleared, so nested scopes leave
			// the outer scope's lock in place.
			this.mOldValue = SingletonMonoBehaviour<GameManager>.Instance.GetIndicatorLock(mIndicator);
			SingletonMonoBehaviour<GameManager>.Instance.SetIndicatorLock(mIndicator, true);
		}

		public void Dispose()
		{
			SingletonMonoBehaviour<GameManager>.Instance.SetIndicatorLock(this.mIndicator, this.mOldValue);
		}
	}

	public class IndicatorEventMaskOffScope : System.IDisposable
	{
		private INDICATOR_TYPE mIndicator;
		private bool mOldState;

		public IndicatorEventMaskOffScope(INDICATOR_TYPE indicator)
		{
			this.mIndicator = indicator;
			this.mOldState = SingletonMonoBehaviour<GameManager>.Instance.GetIndicatorEventMaskEnable(mIndicator);
			SingletonMonoBehaviour<GameManager>.Instance.SetIndicatorEventMaskEnable(mIndicator, false);
		}

		public void Dispose()
		{
			SingletonMonoBehaviour<GameManager>.Instance.SetIndicatorEventMaskEnable(this.mIndicator, this.mOldState);
		}
	}
}

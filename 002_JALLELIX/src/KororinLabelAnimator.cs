/*
 * Shows an integer on a label. The Value setter stores the number and writes its text, and
 * SetValue and AddValue change it before activating the object and clearing IsDone.
 */
using UnityEngine;

namespace JALLELIX
{
	public class KororinLabelAnimator : AnimatorControll
	{
		[SerializeField]
		UILabel kororinLabel = null;

		int currentValue = 0;

		public UILabel KororinLabel
		{
			get
			{
				return kororinLabel;
			}
			set
			{
				kororinLabel = value;
			}
		}		

		protected virtual int Value
		{
			get
			{
				return currentValue;
			}
			set
			{
				currentValue = value;
				KororinLabel.text = value.ToString();
			}
		}

		public int Depth
		{
			set
			{
				kororinLabel.depth = value;
			}
		}

		public override void Stop()
		{
			base.Stop ();
			// Only the stored number is zeroed; the label keeps its text until the next Value
			// write.
			currentValue = 0;
		}

		protected virtual void StartAnimation()
		{
			gameObject.SetActive(true);
			IsDone = false;
		}

		public virtual void SetValue(int _value)
		{
			Value = _value;
			StartAnimation();
		}

		public virtual void AddValue(int _value)
		{
			Value = Value + _value;
			StartAnimation();
		}
	}
}

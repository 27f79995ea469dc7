/*
 * Shows a running damage total for a party member and steps its Animator through Disable, Entry,
 * Shake and Remove. AddDamage adds to the total and either shows or shakes the label, and each
 * Stop call moves on from the animator's current State, with Remove hiding the object and
 * resetting the total.
 */
using System.Collections;
using UnityEngine;

namespace JALLELIX
{
    public class MemberDamageLabelControll : AnimatorControll
    {
        private const float AutoRemoveTime = 0.5f;

        private int currentState;
        /// <summary>
        /// Pending auto-remove timer. It is null when no timer runs, and a new shake clears it so
        /// that a fresh hit keeps the label up.
        /// </summary>
        private IEnumerator removeControll;

        [SerializeField]
        private UILabel numLabel;

        private int Label
        {
            get { return int.Parse(numLabel.text); }
            set { numLabel.text = value.ToString(); }
        }

        private int Value { get; set; }

        private int Current
        {
            get { return currentState; }
            set
            {
                currentState = value;
                SetState(value);
            }
        }

        public enum State : int
        {
            Disable = -1,
            Entry,
            Shake,
            Remove,
        }

        protected override void Awake()
        {
            base.Awake();

			Current = (int)State.Disable;

            Value = 0;

			removeControll = null;
        }

        protected override void Update()
        {
            base.Update();

			// The timer advances one step per frame here; dropping the reference, as
			// PlayShakeLabel does, cancels it.
			if (removeControll != null)
				removeControll.MoveNext();
        }

        public override void Stop()
        {
			int animatorState = Animator.GetInteger("State");

			base.Stop();

			switch ((State)animatorState)
			{
			case State.Disable:
				break;
			case State.Entry:
				PlayShakeLabel();
				break;
			case State.Shake:
				removeControll = AutoRemove();
				break;
			case State.Remove:
				// Back to Disable with a zero total so the next AddDamage shows the label fresh.
				Current = (int)State.Disable;
				Value = 0;
				gameObject.SetActive(false);
				break;
			}
        }

        public void AddDamage(int _add)
        {
            if (Current == (int)State.Disable)
            {
                ShowDamageLabel();
            }
            else
            {
                PlayShakeLabel();
            }
            // Hits add up while the label is showing, e.g. 30 then 20 displays 50; the sum returns
            // to 0 only after Remove.
            Value += _add;
            Label = Value;
        }

        private void ShowDamageLabel()
        {
            gameObject.SetActive(true);
            Current = (int)State.Entry;
            PlayAnimation("DamageToParty", true);
            IsDone = false;
        }

        private void PlayShakeLabel()
        {
            // The shake is skipped while the previous animation is still unfinished, but the
            // damage total below still updates.
            if (!IsDone) return;

			removeControll = null;

			Current = (int)State.Shake;
            PlayAnimation("Shake", true);
            IsDone = false;
        }

        private void PlayRemove()
        {
            Current = (int)State.Remove;
            PlayAnimation("Remove", true);
            IsDone = false;
        }

		private IEnumerator AutoRemove()
		{
			float time = 0;
			while(true)
			{
				time += Time.deltaTime;
				if(time > AutoRemoveTime)
				{
					PlayRemove();
					break;
				}
				yield return null;
			}
			removeControll = null;
		}

        private void SetState(int _state)
        {
            var isEnable = false;
            // The Animator is switched on only around SetInteger and switched back off afterwards,
            // so the parameter is written even while the animator is disabled.
            if (!Animator.enabled)
            {
                this.Animator.enabled = true;
                isEnable = true;
            }
            Animator.SetInteger("State", _state);
            if (isEnable)
            {
                this.Animator.enabled = false;
            }
        }
    }
}

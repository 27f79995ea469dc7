/*
 * Toggles a check state each time the required TriggerButton is tapped, showing or hiding the
 * check icon to match and raising CheckBoxChanged with this GameObject.
 */
using UnityEngine;

namespace JALLELIX
{
	[RequireComponent(typeof(TriggerButton))]
	public class CheckBox : JallelixBehaviour
	{
		[SerializeField]
		GameObject checkIcon;

		TriggerButton button;

		bool isCheck;

		public bool IsChecked
		{
			get{ return isCheck; }
			set
			{
				// Every assignment, even of an unchanged value, refreshes the icon and raises the
				// event. An unassigned icon is looked up as the child named "CheckIcon".
				isCheck = value;
				if( checkIcon == null )
				{
					checkIcon = transform.FindChild( "CheckIcon" ).gameObject;
				}
				checkIcon.SetActive( isCheck );
				CheckBoxChanged( gameObject );
			}
		}

		/// <summary>
		/// The empty default handler lets the setter raise the event without a null check.
		/// </summary>
		public event System.Action<GameObject> CheckBoxChanged = (a)=>{};

		public object ButtonTag
		{
			get{ return button.Tag; }
			set{ button.Tag = value; }
		}

		private static System.Action<GameObject> app;

		protected override void Awake ()
		{
			base.Awake ();

			button = GetComponent<TriggerButton>();
			button.SetTapEvent( OnTapedButton );
		}

		private void OnTapedButton( GameObject sender )
		{
			IsChecked = !IsChecked;
		}
	}
}

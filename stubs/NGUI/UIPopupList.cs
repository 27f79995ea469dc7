// Stand-in for NGUI's UIPopupList: keeps its items and chosen value and tells onChange when the value changes; shows no list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem != value)
			{
				mSelectedItem = value;
				UIPopupList before = current;
				current = this;
				EventDelegate.Execute(onChange);
				current = before;
			}
		}
	}

	public void Clear()
	{
		items.Clear();
	}
}

// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth by cellHeight, in child order.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = false;

	// The grid lays out what it holds when it starts, as NGUI's does.
	void Start()
	{
		Reposition();
	}

	// Children in order; inactive ones are left out when hideInactive is set.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	// Takes the child out of the layout (it stays a child) and lays out the rest.
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (list.Remove(t))
		{
			ResetPosition(list);
			return true;
		}
		return false;
	}

	public void Reposition()
	{
		ResetPosition(GetChildList());
	}

	// Moves the grid so that its children lie inside the clip area of the panel above it.
	public void ConstrainWithinPanel()
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel != null)
		{
			panel.ConstrainTargetToBounds(transform);
		}
	}

	void ResetPosition(List<Transform> list)
	{
		int x = 0;
		int y = 0;
		int maxX = 0;
		int maxY = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				// Each child snaps to the nearest cell corner where it is.
				if (cellWidth > 0f)
				{
					pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				}
				if (cellHeight > 0f)
				{
					pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
				}
			}
			else if (arrangement == Arrangement.Horizontal)
			{
				pos = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
			}
			else
			{
				pos = new Vector3(cellWidth * y, -cellHeight * x, pos.z);
			}
			t.localPosition = pos;
			maxX = Mathf.Max(maxX, x);
			maxY = Mathf.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		if (pivot != UIWidget.Pivot.TopLeft && arrangement != Arrangement.CellSnap)
		{
			// The block of cells is moved so that the pivot point of the block sits at the grid's origin.
			Vector2 po = UIWidget.GetPivotOffset(pivot);
			float w = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
			float h = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
			float fx = Mathf.Lerp(0f, w, po.x);
			float fy = Mathf.Lerp(-h, 0f, po.y);
			foreach (Transform t in list)
			{
				Vector3 pos = t.localPosition;
				t.localPosition = new Vector3(pos.x - fx, pos.y - fy, pos.z);
			}
		}
	}
}

// Stand-in for NGUI's NGUITools: helpers that add widgets, switch objects on and off, set layers and clear children.
using UnityEngine;

public static class NGUITools
{
	// A new child object under the parent, on the parent's layer, holding a widget of the given depth.
	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		GameObject child = new GameObject(typeof(T).Name);
		child.layer = go.layer;
		child.transform.SetParent(go.transform, false);
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActive(state);
		}
	}

	// The object and all below it go on the layer.
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			SetLayer(t.GetChild(i).gameObject, layer);
		}
	}

	// Children are taken off at once and destroyed at the end of the frame.
	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.SetParent(null);
			Object.Destroy(child.gameObject);
		}
	}
}

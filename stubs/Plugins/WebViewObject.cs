// Stand-in for the WebViewObject plug-in: keeps the URL it is asked to load, its visibility, margins, placement and callback; shows nothing.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public Action<string> Callback { get; private set; }

	public string Url { get; private set; }

	public bool Visible { get; private set; }

	// Left, top, right, bottom, in pixels.
	public int[] Margins { get; private set; }

	public Vector2 Center { get; private set; }

	public Vector2 Scale { get; private set; }

	public void Init(Action<string> callback)
	{
		Callback = callback;
	}

	public void LoadURL(string url)
	{
		Url = url;
	}

	public void SetVisibility(bool visibility)
	{
		Visible = visibility;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Margins = new[] { left, top, right, bottom };
	}

	public void SetCenterPositionWithScale(Vector2 center, Vector2 scale)
	{
		Center = center;
		Scale = scale;
	}
}

// Stand-in for NGUI's UIRect, UIWidget and UIDrawCall: keeps colour, alpha, depth, size and pivot set on a widget; draws nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField]
	protected Color mColor = Color.white;
	[SerializeField]
	protected Pivot mPivot = Pivot.Center;
	[SerializeField]
	protected int mWidth = 100;
	[SerializeField]
	protected int mHeight = 100;
	[SerializeField]
	protected int mDepth = 0;

	public bool autoResizeBoxCollider = false;

	public delegate void OnRenderCallback(Material mat);

	// Nothing is drawn, so no draw call is ever made for a widget and onRender is never called.
	public UIDrawCall drawCall;
	public OnRenderCallback onRender;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			ResizeCollider();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			ResizeCollider();
		}
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	// Left, top, right and bottom edge centres, in world space or relative to the given transform.
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector2 po = GetPivotOffset(mPivot);
		float x0 = -po.x * mWidth;
		float y0 = -po.y * mHeight;
		float x1 = x0 + mWidth;
		float y1 = y0 + mHeight;
		float cx = (x0 + x1) * 0.5f;
		float cy = (y0 + y1) * 0.5f;
		Vector3[] sides = new Vector3[]
		{
			new Vector3(x0, cy, 0f),
			new Vector3(cx, y1, 0f),
			new Vector3(x1, cy, 0f),
			new Vector3(cx, y0, 0f),
		};
		for (int i = 0; i < 4; ++i)
		{
			sides[i] = transform.TransformPoint(sides[i]);
			if (relativeTo != null)
			{
				sides[i] = relativeTo.InverseTransformPoint(sides[i]);
			}
		}
		return sides;
	}

	// Puts the widget on whole units with no scaling; subclasses also take their picture's size.
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(scale.x), Mathf.Sign(scale.y), 1f);
	}

	protected void ResizeCollider()
	{
		if (!autoResizeBoxCollider)
		{
			return;
		}
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box != null)
		{
			Vector2 po = GetPivotOffset(mPivot);
			box.size = localSize;
			box.offset = new Vector2((0.5f - po.x) * mWidth, (0.5f - po.y) * mHeight);
		}
	}

	// The rectangle that the active widgets under content cover, in the space of relativeTo; false when there are none.
	internal static bool CalculateBounds(Transform relativeTo, Transform content, out Vector2 min, out Vector2 max)
	{
		min = new Vector2(float.MaxValue, float.MaxValue);
		max = new Vector2(float.MinValue, float.MinValue);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (w.transform == relativeTo || !w.enabled)
			{
				continue;
			}
			Vector2 po = GetPivotOffset(w.mPivot);
			float x0 = -po.x * w.mWidth;
			float y0 = -po.y * w.mHeight;
			foreach (Vector3 corner in new[] { new Vector3(x0, y0, 0f), new Vector3(x0 + w.mWidth, y0 + w.mHeight, 0f), new Vector3(x0, y0 + w.mHeight, 0f), new Vector3(x0 + w.mWidth, y0, 0f) })
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
				any = true;
			}
		}
		return any;
	}

	// Where the pivot sits in the widget's rectangle: (0,0) bottom-left, (1,1) top-right.
	internal static Vector2 GetPivotOffset(Pivot pv)
	{
		float x = (pv == Pivot.TopLeft || pv == Pivot.Left || pv == Pivot.BottomLeft) ? 0f : (pv == Pivot.TopRight || pv == Pivot.Right || pv == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (pv == Pivot.BottomLeft || pv == Pivot.Bottom || pv == Pivot.BottomRight) ? 0f : (pv == Pivot.TopLeft || pv == Pivot.Top || pv == Pivot.TopRight) ? 1f : 0.5f;
		return new Vector2(x, y);
	}
}

// The material a widget would be drawn with; never created, since nothing is drawn.
public class UIDrawCall : MonoBehaviour
{
	public Material dynamicMaterial;
}

// Stand-in for NGUI's UIScrollView, UIDragScrollView and UICenterOnChild: scroll a clipped panel over its content and keep its scroll bars in step; nothing drags unless a host does.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;

	bool mIgnoreCallbacks;

	// True while a finger drags the view, as a host that sends drags sets it.
	public bool isDragging { get; set; }

	bool canMoveHorizontally
	{
		get { return movement != Movement.Vertical; }
	}

	bool canMoveVertically
	{
		get { return movement != Movement.Horizontal; }
	}

	void Start()
	{
		// Moving a scroll bar scrolls the view.
		if (horizontalScrollBar != null)
		{
			EventDelegate.Add(horizontalScrollBar.onChange, UpdatePosition);
		}
		if (verticalScrollBar != null)
		{
			EventDelegate.Add(verticalScrollBar.onChange, UpdatePosition);
		}
		UpdateScrollbars();
	}

	// Back to the top-left of the content.
	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, true);
	}

	// 0 puts the clip area at the content's left or top edge, 1 at its right or bottom edge.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 min, max;
		if (panel == null || !UIWidget.CalculateBounds(transform, transform, out min, out max))
		{
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f;
		float hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(min.x + hx, max.x - hx, x);
		float oy = Mathf.Lerp(max.y - hy, min.y + hy, y);
		panel.MoveBy(new Vector2(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f));
		if (updateScrollbars)
		{
			UpdateScrollbars();
		}
	}

	// Puts the view where its scroll bars say.
	public void UpdatePosition()
	{
		if (mIgnoreCallbacks || (horizontalScrollBar == null && verticalScrollBar == null))
		{
			return;
		}
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
		UpdateScrollbars();
	}

	// Each bar's size is the seen part of the content, its value how far the view has moved over the rest.
	void UpdateScrollbars()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 min, max;
		if (mIgnoreCallbacks || panel == null || !UIWidget.CalculateBounds(transform, transform, out min, out max))
		{
			return;
		}
		mIgnoreCallbacks = true;
		Vector4 clip = panel.finalClipRegion;
		SetBar(horizontalScrollBar, max.x - min.x, clip.z, (clip.x - clip.z * 0.5f) - min.x);
		SetBar(verticalScrollBar, max.y - min.y, clip.w, max.y - (clip.y + clip.w * 0.5f));
		mIgnoreCallbacks = false;
	}

	static void SetBar(UIProgressBar bar, float contentSize, float viewSize, float moved)
	{
		if (bar == null)
		{
			return;
		}
		bool scrolls = contentSize > viewSize;
		bar.value = scrolls ? Mathf.Clamp01(moved / (contentSize - viewSize)) : 0f;
		UIScrollBar sb = bar as UIScrollBar;
		if (sb != null)
		{
			sb.barSize = scrolls ? viewSize / contentSize : 1f;
		}
	}
}

public class UIDragScrollView : MonoBehaviour
{
	// The scroll view this object drags; found above it when not set.
	public UIScrollView scrollView;

	void OnEnable()
	{
		FindScrollView();
	}

	void Start()
	{
		FindScrollView();
	}

	void FindScrollView()
	{
		if (scrollView == null)
		{
			scrollView = GetComponentInParent<UIScrollView>();
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public delegate void OnFinished();

	public OnCenterCallback onCenter;
	public OnFinished onFinished;
	bool springing;

	// Scrolls the panel above so that the target sits at the centre of its clip area, at once; the spring that moves it
	// finishes on the next frame.
	public void CenterOn(Transform target)
	{
		UIPanel panel = GetComponentInParent<UIPanel>();
		if (panel == null || target == null)
		{
			return;
		}
		Vector4 clip = panel.finalClipRegion;
		Vector3 local = panel.transform.InverseTransformPoint(target.position);
		Vector2 offset = new Vector2(local.x - clip.x, local.y - clip.y);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null)
		{
			if (sv.movement == UIScrollView.Movement.Horizontal)
			{
				offset.y = 0f;
			}
			else if (sv.movement == UIScrollView.Movement.Vertical)
			{
				offset.x = 0f;
			}
		}
		panel.MoveBy(-offset);
		if (onCenter != null)
		{
			onCenter(target.gameObject);
		}
		springing = true;
	}

	void Update()
	{
		if (springing)
		{
			springing = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}
}

// Stand-in for NGUI's UIPanel: keeps the alpha, clip region and render queue set on a panel and moves its clip area when scrolled; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField]
	float mAlpha = 1f;
	// Centre (x, y) and size (z, w) of the clipped area, in the panel's own space.
	[SerializeField]
	Vector4 mClipRange = Vector4.zero;
	[SerializeField]
	Vector2 mClipOffset = Vector2.zero;
	[SerializeField]
	Vector2 mClipSoftness = new Vector2(4f, 4f);

	public int startingRenderQueue = 3000;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	// The clip region moved by the clip offset.
	internal Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public float width
	{
		get { return mClipRange.z; }
	}

	// Moves the panel while its clip area stays where it was on screen, so the content scrolls by the amount.
	internal void MoveBy(Vector2 d)
	{
		transform.localPosition += new Vector3(d.x, d.y, 0f);
		mClipOffset -= d;
	}

	// Moves the target so the widgets under it lie inside the clip area, or cover it when they are larger.
	internal void ConstrainTargetToBounds(Transform target)
	{
		Vector2 min, max;
		if (!UIWidget.CalculateBounds(transform, target, out min, out max))
		{
			return;
		}
		Vector4 clip = finalClipRegion;
		Vector2 areaMin = new Vector2(clip.x - clip.z * 0.5f, clip.y - clip.w * 0.5f);
		Vector2 areaMax = new Vector2(clip.x + clip.z * 0.5f, clip.y + clip.w * 0.5f);
		float dx = ConstrainOffset(min.x, max.x, areaMin.x, areaMax.x);
		float dy = ConstrainOffset(min.y, max.y, areaMin.y, areaMax.y);
		target.localPosition += new Vector3(dx, dy, 0f);
	}

	static float ConstrainOffset(float min, float max, float areaMin, float areaMax)
	{
		bool fits = max - min <= areaMax - areaMin;
		if (fits ? min < areaMin : min > areaMin)
		{
			return areaMin - min;
		}
		if (fits ? max > areaMax : max < areaMax)
		{
			return areaMax - max;
		}
		return 0f;
	}
}

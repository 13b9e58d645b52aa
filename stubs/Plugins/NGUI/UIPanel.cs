// Stand-in for NGUI's UIPanel (depth, alpha, clip region; moving it moves its content under a fixed view) and UIDrawCall's clipping modes; drawing is nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	[field: SerializeField] public override float alpha { get; set; } = 1f;
	public int depth;
	public UIDrawCall.Clipping clipping;
	public Vector2 clipSoftness;
	public Vector4 baseClipRegion;
	[SerializeField] Vector2 mClipOffset;

	// centre and size in the panel's space; without clipping, the screen
	public Vector4 finalClipRegion
	{
		get
		{
			if (clipping != UIDrawCall.Clipping.None) return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w);
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float a = root == null ? 1f : root.pixelSizeAdjustment;
			return new Vector4(0f, 0f, Screen.width * a, Screen.height * a);
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			return Corners(transform, r.x, r.y, r.z, r.w);
		}
	}

	public void SetDirty() { }

	internal static void Move(GameObject go, Vector3 delta)
	{
		go.transform.localPosition += delta;
		UIPanel p = go.GetComponent<UIPanel>();
		if (p != null) p.mClipOffset -= new Vector2(delta.x, delta.y);
	}

	protected override void SetRect(float left, float bottom, float right, float top)
	{
		Vector3 p = transform.localPosition;
		baseClipRegion = new Vector4((left + right) * 0.5f - p.x - mClipOffset.x, (bottom + top) * 0.5f - p.y - mClipOffset.y, right - left, top - bottom);
	}
}

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

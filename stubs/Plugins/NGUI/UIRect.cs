// Stand-in for NGUI's UIRect: alpha down the hierarchy, world corners, and anchors (a side at a target's edge, plus pixels).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	// bottom-left, top-left, top-right, bottom-right
	public abstract Vector3[] worldCorners { get; }

	public float finalAlpha
	{
		get
		{
			Transform p = transform.parent;
			UIRect r = p == null ? null : NGUITools.FindInParents<UIRect>(p.gameObject);
			return r == null ? alpha : alpha * r.finalAlpha;
		}
	}

	// anchor targets are looked up when used, so there is nothing to reset
	public void ResetAnchors() { }

	public void UpdateAnchors()
	{
		if (leftAnchor.target == null && bottomAnchor.target == null && rightAnchor.target == null && topAnchor.target == null) return;
		Vector3[] c = worldCorners;
		Vector3 lo = ToParent(c[0]), hi = ToParent(c[2]);
		SetRect(Edge(leftAnchor, 0, lo.x), Edge(bottomAnchor, 1, lo.y), Edge(rightAnchor, 0, hi.x), Edge(topAnchor, 1, hi.y));
	}

	// edges in the parent's space
	protected abstract void SetRect(float left, float bottom, float right, float top);

	protected static Vector3[] Corners(Transform t, float x, float y, float w, float h)
	{
		float l = x - w * 0.5f, b = y - h * 0.5f, r = l + w, top = b + h;
		return new[] { t.TransformPoint(l, b, 0f), t.TransformPoint(l, top, 0f), t.TransformPoint(r, top, 0f), t.TransformPoint(r, b, 0f) };
	}

	void Update() { UpdateAnchors(); }

	float Edge(AnchorPoint a, int axis, float current)
	{
		if (a.target == null) return current;
		UIRect r = a.target.GetComponent<UIRect>();
		// A target without a UIRect counts as one point at its position, even if it has a Camera,
		// where NGUI anchors to the edges of that camera's view.
		Vector3[] c = r == null ? new[] { a.target.position, a.target.position, a.target.position } : r.worldCorners;
		return Mathf.LerpUnclamped(ToParent(c[0])[axis], ToParent(c[2])[axis], a.relative) + a.absolute;
	}

	Vector3 ToParent(Vector3 world)
	{
		Transform p = transform.parent;
		return p == null ? world : p.InverseTransformPoint(world);
	}
}

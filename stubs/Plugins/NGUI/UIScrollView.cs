// Stand-in for NGUI's scrolling: UIScrollView moves its panel over the content (drags, drag amount, keeping the content in view), UIDragScrollView passes a widget's "OnPress"/"OnDrag" to it, SpringPanel springs a panel to a place, UICenterOnChild centres a child.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public bool isDragging { get; private set; }

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	// extra room kept around the content when it is held in view: left, bottom, right, top
	public Vector4 springBoundarySpace;

	public void RestrictWithinBounds(bool instant)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		b.Encapsulate(b.min - new Vector3(springBoundarySpace.x, springBoundarySpace.y, 0f));
		b.Encapsulate(b.max + new Vector3(springBoundarySpace.z, springBoundarySpace.w, 0f));
		Vector4 c = panel.finalClipRegion;
		Vector3 o = new Vector3(Constrain(b.min.x, b.max.x, c.x, c.z), Constrain(b.min.y, b.max.y, c.y, c.w), 0f);
		if (o.sqrMagnitude < 0.01f) return;
		if (instant) UIPanel.Move(gameObject, o);
		else SpringPanel.Begin(gameObject, transform.localPosition + o, 13f);
	}

	// 0..1 from the left and from the top, on the axes where the content is larger than the view
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector4 c = panel.finalClipRegion;
		float hx = c.z * 0.5f, hy = c.w * 0.5f;
		Vector3 o = Vector3.zero;
		if (b.size.x > c.z) o.x = c.x - Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		if (b.size.y > c.w) o.y = c.y - Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		UIPanel.Move(gameObject, o);
	}

	internal void Press(bool pressed)
	{
		isDragging = false;
		if (pressed) return;
		UICenterOnChild center = GetComponentInChildren<UICenterOnChild>();
		if (center != null) center.Recenter();
		else RestrictWithinBounds(false);
	}

	internal void Drag(Vector2 delta)
	{
		isDragging = true;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		Vector4 c = panel.finalClipRegion;
		// The delta moves the panel exactly as given, and nothing keeps it moving after release.
		// NGUI's scroll view carries momentum after a flick.
		UIPanel.Move(gameObject, new Vector3(b.size.x > c.z ? delta.x : 0f, b.size.y > c.w ? delta.y : 0f, 0f));
	}

	// the content's move that keeps it over the view when larger, inside it when smaller
	static float Constrain(float min, float max, float centre, float size)
	{
		float lo = centre - size * 0.5f, hi = centre + size * 0.5f;
		bool larger = max - min > size;
		if (larger ? min > lo : min < lo) return lo - min;
		if (larger ? max < hi : max > hi) return hi - max;
		return 0f;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView Target()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		return scrollView;
	}

	void OnPress(bool pressed)
	{
		if (Target() != null) scrollView.Press(pressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (Target() != null) scrollView.Drag(delta);
	}
}

public enum SpringPanelDirection { Up, Down }

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished(SpringPanelDirection direction);

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;
	Vector3 mStart;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mStart = go.transform.localPosition;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * RealTime.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		UIPanel.Move(gameObject, (done ? target : after) - before);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished(target.y < mStart.y ? SpringPanelDirection.Down : SpringPanelDirection.Up);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;

	public void CenterOn(Transform target)
	{
		UIPanel p = Panel();
		if (p == null || target == null) return;
		SpringPanel.Begin(p.gameObject, p.transform.localPosition - Offset(p, target), springStrength);
		if (onCenter != null) onCenter(target.gameObject);
	}

	// centres the active child nearest to the middle of the view
	internal void Recenter()
	{
		UIPanel p = Panel();
		Transform best = null;
		foreach (Transform t in transform)
		{
			if (p != null && t.gameObject.activeSelf && (best == null || Offset(p, t).sqrMagnitude < Offset(p, best).sqrMagnitude)) best = t;
		}
		CenterOn(best);
	}

	UIPanel Panel()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		return sv == null ? null : sv.panel;
	}

	// from the middle of the panel's view to the object, in the panel's space
	static Vector3 Offset(UIPanel p, Transform t)
	{
		Vector4 c = p.finalClipRegion;
		Vector3 o = p.transform.InverseTransformPoint(t.position) - new Vector3(c.x, c.y, 0f);
		o.z = 0f;
		return o;
	}
}

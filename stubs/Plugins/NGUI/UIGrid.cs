// Stand-in for NGUI's UIGrid and UITable: at Start and when repositionNow is set, Reposition places the active children in order, in cells (the grid's fixed size; the table's from each child's widgets, plus padding); BetterList is NGUI's list.
using UnityEngine;

/// <summary>
/// NGUI's BetterList keeps its own buffer array and a public size field, but this one is a
/// List&lt;T&gt; with no buffer member and a read-only size.
/// </summary>
public class BetterList<T> : System.Collections.Generic.List<T>
{
	public int size { get { return Count; } }
}

public abstract class UIWidgetContainer : MonoBehaviour
{
	public bool repositionNow;

	public abstract void Reposition();

	protected BetterList<Transform> ActiveChildren()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		foreach (Transform t in transform)
		{
			if (t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public BetterList<Transform> GetChildList() { return ActiveChildren(); }

	public override void Reposition()
	{
		BetterList<Transform> list = ActiveChildren();
		for (int i = 0; i < list.size; i++)
		{
			int a = maxPerLine > 0 ? i % maxPerLine : i, b = maxPerLine > 0 ? i / maxPerLine : 0;
			if (arrangement == Arrangement.Vertical)
			{
				int s = a;
				a = b;
				b = s;
			}
			list[i].localPosition = new Vector3(a * cellWidth, -b * cellHeight, list[i].localPosition.z);
		}
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;
	public Vector2 padding;

	public override void Reposition()
	{
		BetterList<Transform> list = ActiveChildren();
		int cols = columns > 0 ? columns : Mathf.Max(1, list.size);
		Bounds[] b = new Bounds[list.size];
		float[] w = new float[cols], h = new float[(list.size + cols - 1) / cols];
		for (int i = 0; i < list.size; i++)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			w[i % cols] = Mathf.Max(w[i % cols], b[i].size.x);
			h[i / cols] = Mathf.Max(h[i / cols], b[i].size.y);
		}
		float x = 0f, y = 0f;
		for (int i = 0; i < list.size; i++)
		{
			if (i > 0 && i % cols == 0)
			{
				x = 0f;
				y += h[i / cols - 1] + padding.y * 2f;
			}
			list[i].localPosition = new Vector3(x + padding.x - b[i].min.x, -y - padding.y - b[i].max.y, list[i].localPosition.z);
			x += w[i % cols] + padding.x * 2f;
		}
	}
}

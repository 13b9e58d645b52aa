// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel): they keep their state; drawing is nothing.
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : UIRect
{
	public delegate bool HitCheck(Vector3 worldPos);

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public HitCheck hitCheck;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>
	/// Ignores panel clipping, which in NGUI also makes a widget invisible.
	/// </summary>
	public bool isVisible { get { return isActiveAndEnabled && finalAlpha > 0.001f; } }

	public override Vector3[] worldCorners { get { return Corners(transform, 0f, 0f, width, height); } }

	// left, top, right, bottom
	public Vector3[] GetSides(Transform relativeTo)
	{
		Vector3[] c = worldCorners, s = new Vector3[4];
		for (int i = 0; i < 4; i++)
		{
			s[i] = (c[i] + c[(i + 1) % 4]) * 0.5f;
			if (relativeTo != null) s[i] = relativeTo.InverseTransformPoint(s[i]);
		}
		return s;
	}

	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = go.transform;
		leftAnchor = new AnchorPoint(0f) { target = t, absolute = left };
		bottomAnchor = new AnchorPoint(0f) { target = t, absolute = bottom };
		rightAnchor = new AnchorPoint(1f) { target = t, absolute = right };
		topAnchor = new AnchorPoint(1f) { target = t, absolute = top };
		UpdateAnchors();
	}

	// sprites carry no atlas size here: only the position snaps to whole pixels
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	/// <summary>
	/// Sets the position to the rectangle's centre, where NGUI uses the pivot point; left 0, right
	/// 50, bottom 0, top 20 gives (25, 10) and a size of 50 by 20.
	/// </summary>
	protected override void SetRect(float left, float bottom, float right, float top)
	{
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, transform.localPosition.z);
		width = Mathf.RoundToInt(right - left);
		height = Mathf.RoundToInt(top - bottom);
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	static readonly Regex s_Url = new Regex(@"\[url=([^\]]*)\]");

	public string text = "";
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Color effectColor = Color.black;

	// without glyph layout, a point on the label finds its first link
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Vector3[] c = worldCorners;
		if (worldPos.x < c[0].x || worldPos.x > c[2].x || worldPos.y < c[0].y || worldPos.y > c[2].y) return null;
		Match m = s_Url.Match(text ?? "");
		return m.Success ? m.Groups[1].Value : null;
	}
}

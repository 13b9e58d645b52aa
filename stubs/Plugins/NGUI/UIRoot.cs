// Stand-in for NGUI's UIRoot (fixed size: the UI is manualHeight units tall, scaled to fit a camera of size 1) and UIAnchor (keeps its object at a side of a container or of the screen).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }

	void Update()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	static readonly float[] s_X = { 0f, 0f, 0f, 0.5f, 1f, 1f, 1f, 0.5f, 0.5f };
	static readonly float[] s_Y = { 0f, 0.5f, 1f, 1f, 1f, 0.5f, 0f, 0f, 0.5f };

	public Camera uiCamera;
	public GameObject container;
	public Side side = Side.Center;

	void Update()
	{
		UIRect r = container == null ? null : container.GetComponent<UIRect>();
		Vector3 lo, hi;
		if (r != null)
		{
			Vector3[] c = r.worldCorners;
			lo = c[0];
			hi = c[2];
		}
		else if (uiCamera != null)
		{
			lo = uiCamera.ScreenToWorldPoint(Vector3.zero);
			hi = uiCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f));
		}
		else return;
		int i = (int)side;
		transform.position = new Vector3(Mathf.Lerp(lo.x, hi.x, s_X[i]), Mathf.Lerp(lo.y, hi.y, s_Y[i]), transform.position.z);
	}
}

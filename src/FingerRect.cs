/*
 * Defines an axis-aligned region from four marker objects: the x positions of left and right, and
 * the y positions of bottom and top. Contain tests whether a point lies strictly inside that
 * region. Missing markers are looked up by name on each test. With ExecuteInEditMode, OnDrawGizmos
 * outlines the region in yellow.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FingerRect : MonoBehaviour
{
	public GameObject top;

	public GameObject bottom;

	public GameObject left;

	public GameObject right;

	private void Init()
	{
		// GameObject.Find returns null when no active object has the name, so lookup repeats on
		// every Contain call until all four are found.
		if (top == null)
		{
			top = GameObject.Find("TopPoint");
		}
		if (bottom == null)
		{
			bottom = GameObject.Find("BottomPoint");
		}
		if (left == null)
		{
			left = GameObject.Find("LeftPoint");
		}
		if (right == null)
		{
			right = GameObject.Find("RightPoint");
		}
	}

	public bool Contain(Vector3 pos)
	{
		Init();
		if (top != null && bottom != null && left != null && right != null)
		{
			// The bounds are exclusive and z is ignored: with left at x 0 and right at x 10, a
			// point at x 10 is outside.
			return pos.x > left.transform.position.x
				&& pos.x < right.transform.position.x
				&& pos.y > bottom.transform.position.y
				&& pos.y < top.transform.position.y;
		}
		return false;
	}

	private void OnDrawGizmos()
	{
		if (top != null && bottom != null && left != null && right != null)
		{
			Gizmos.color = Color.yellow;
			// The outline corners are placed at z 0 whatever the markers' depth.
			Vector3 topLeft = new Vector3(left.transform.position.x, top.transform.position.y, 0f);
			Vector3 topRight = new Vector3(right.transform.position.x, top.transform.position.y, 0f);
			Vector3 bottomLeft = new Vector3(left.transform.position.x, bottom.transform.position.y, 0f);
			Vector3 bottomRight = new Vector3(right.transform.position.x, bottom.transform.position.y, 0f);
			Gizmos.DrawLine(topLeft, topRight);
			Gizmos.DrawLine(topRight, bottomRight);
			Gizmos.DrawLine(topLeft, bottomLeft);
			Gizmos.DrawLine(bottomLeft, bottomRight);
		}
	}
}

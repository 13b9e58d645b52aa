/*
 * Reports whether the UIWidget on this object is visible, and false when none is found.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VisibleControl : MonoBehaviour
{
	public UIWidget widget;

	private void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	public bool Visible
	{
		get
		{
			if (widget != null)
			{
				return widget.isVisible;
			}
			return false;
		}
	}
}

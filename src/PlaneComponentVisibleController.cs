/*
 * Its write-only Visible property turns this object on or off through NGUITools.SetActive.
 */
using UnityEngine;

/// <summary>
/// 飞机组件可见性控制器
/// </summary>
public class PlaneComponentVisibleController : MonoBehaviour
{
	public bool Visible
	{
		set
		{
			NGUITools.SetActive(this.gameObject, value);
		}
	}
}

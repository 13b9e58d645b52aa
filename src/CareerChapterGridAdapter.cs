/*
 * Sets the grid's cell width to this object's window width, then repositions; also runnable from
 * the context menu.
 */
using UnityEngine;

public class CareerChapterGridAdapter : MonoBehaviour {
	public UIGrid grid;

	[ContextMenu("刷新")]
	public void Refresh()
	{
		if(grid == null)
		{
			return ;
		}

		grid.cellWidth = NguiUtilsExtend.GetWindowSize(this.gameObject).x;
		grid.Reposition();
	}
}

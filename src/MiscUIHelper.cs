/*
 * A coroutine that the caller must start. It waits until the end of the frame, then repositions
 * the TopCoinGrid grid if that object exists.
 */
using System.Collections;
using UnityEngine;

// 零散的界面工具
public static class MiscUIHelper
{
    //! 等一帧(金币数字更新后)重排顶栏的货币格子
    public static IEnumerator RefreshTopCoinGrid()
    {
        yield return Yielders.EndOfFrame;
        GameObject go = GameObject.Find("TopCoinGrid");
        if (go != null)
        {
            go.GetComponent<UIGrid>().Reposition();
        }
    }
}

/*
 * Measures UI space and pans scroll views. The window size combines the UIRoot's activeHeight with
 * the screen aspect. Scrolling computes an offset from the target's bounds relative to the panel's
 * clip region, then hands the new position to SpringPanel.
 */
using UnityEngine;

// NGUI 工具: 界面尺寸, 滚动视图滚到目标可见
public static class NguiUtilsExtend
{
    //! 物体所在 UIRoot 的界面尺寸(高为 activeHeight, 宽按屏幕比例)
    public static Vector2 GetWindowSize(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        // activeHeight 720 on a 1920x1080 screen gives 1280x720. Without a UIRoot, the screen
        // height is used.
        float height = root != null ? root.activeHeight : Screen.height;
        return new Vector2(height * Screen.width / Screen.height, height);
    }

    //! 滚动视图滚到 target 完全可见(放不下时对齐左上); center 时滚到视图中间
    public static void RestrictWithinView_Scroll(this UIScrollView scrollView, Transform target, bool instant = false, bool center = false)
    {
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(scrollView.transform, target);
        Vector4 clip = scrollView.panel.finalClipRegion;
        Vector3 offset;
        if (center)
        {
            offset = new Vector3(clip.x - b.center.x, clip.y - b.center.y, 0f);
        }
        else
        {
            // clip holds the center (x, y) and the size (z, w). X is negated so that Fit's rule of
            // aligning max to hi lines up the left edges. On y, the same rule lines up the top
            // edges.
            offset = new Vector3(-Fit(-b.max.x, -b.min.x, -clip.x - clip.z * 0.5f, -clip.x + clip.z * 0.5f), Fit(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f), 0f);
        }
        // A strength of 1000 makes the spring practically instant; 13 animates the move.
        SpringPanel.Begin(scrollView.gameObject, scrollView.transform.localPosition + offset, instant ? 1000f : 13f);
    }

    //! content 所在的滚动视图滚到 target 可见
    public static void RestrictWithinView_Target(Transform content, Transform target)
    {
        // The parent search result is used unchecked, so a content with no UIScrollView parent
        // throws.
        NGUITools.FindInParents<UIScrollView>(content.gameObject).RestrictWithinView_Scroll(target);
    }

    // [min,max] 移进 [lo,hi] 的偏移, 放不下时对齐 hi
    static float Fit(float min, float max, float lo, float hi)
    {
        // Fitting [0,100] into [10,50]: the shift of 10 would give [10,110], which passes 50, so
        // the result is 50 - 100 = -50, which aligns max to hi.
        float offset = min < lo ? lo - min : 0f;
        return max + offset > hi ? hi - max : offset;
    }
}

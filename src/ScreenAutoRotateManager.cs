/*
 * Only turns on auto-rotation to both landscape orientations; portrait settings and
 * Screen.orientation are left unchanged.
 */
using UnityEngine;

// 屏幕方向: 恢复横屏左右自动旋转
public class ScreenAutoRotateManager : MonoSingleton<ScreenAutoRotateManager>
{
    public void AutoRotateScreenOrientation()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
    }

    public override void Release()
    {
    }
}

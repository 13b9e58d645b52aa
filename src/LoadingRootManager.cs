/*
 * In Awake, an aspect ratio approximately equal to 4:3, such as 1024x768 or 2048x1536, switches
 * the size. Any other ratio keeps 1280x720.
 */
using UnityEngine;

// 加载图尺寸: 4:3 屏用 1024X768, 其余 1280X720
public class LoadingRootManager : MonoSingleton<LoadingRootManager>
{
    public int width = 1280;
    public int heigh = 720;

    void Awake()
    {
        if (Mathf.Approximately((float)Screen.width / Screen.height, 4f / 3f))
        {
            width = 1024;
            heigh = 768;
        }
    }

    public override void Release()
    {
    }
}

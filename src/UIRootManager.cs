using UnityEngine;
using XLua;

[ExecuteInEditMode]
public class UIRootManager : MonoSingleton<UIRootManager>
{
    public UIRoot root;
    
    float screenWidth;
    float screenHeigh;


    private void Awake()
    {
        SetRootHeight();
    }

    /// <summary>
	/// Convenience function that changes the 'root' values and call the OnScreenResize notification.
	/// </summary>
	void SetRootHeight()
	{
		// Falls back to the UIRoot on this same GameObject when none was assigned; the rest of the
		// method assumes it exists.
		if (root == null) root = gameObject.GetComponent<UIRoot>();

        int manualHeight = CalcManualHeight(Aspect);
        root.manualHeight = manualHeight;

        bool change = false;
        // The cached size starts at zero, so the first call normally counts as a change and fires
        // the notification.
        if (Screen.width != screenWidth || Screen.height != screenHeigh)
        {
            change = true;
            screenWidth = Screen.width;
            screenHeigh = Screen.height;
        }
		// Listeners hear only about real size changes.
		if (change && UICamera.onScreenResize != null) 
            UICamera.onScreenResize();
    }

    public static int CalcManualHeight(float asp)
    {
        // Up to an aspect of 1.8 the logical width stays 1920 (16:9 gives 1920/1.778 ≈ 1080, 4:3
        // gives 1440); wider screens pin the height at 1080, so the width grows instead.
        if (asp > 1.8f)
        {
            return 1080;
        }

        return Mathf.RoundToInt(1920 / asp);
    }

	void Start ()
    {
        SetRootHeight();
	}

    /// <summary>
    /// UIRoot高度
    /// </summary>
    public int ActiveHeight
    {
        get
        {
            return root.activeHeight;
        }
    }

    public int ActiveWidth
    {
        get
        {
            // Rebuilds the width from the current aspect, e.g. 1080 × 1.778 ≈ 1920.
            return Mathf.RoundToInt( ( float)ActiveHeight * Aspect );
        }
    }

    /// <summary>
    /// 屏幕宽高比
    /// </summary>
    public float Aspect
    {
        get
        {
            float v = (float)Screen.width/(float)Screen.height;
            return v;
        }
    }
    
    /// <summary>
    /// 释放这个组件的资源
    /// </summary>
    override public void Release()
    {
    }
}

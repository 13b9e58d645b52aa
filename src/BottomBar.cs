/*
 * Keeps a bottom bar's background sprite as wide as the UI root's active width and hands a camera
 * and container to its anchors. With ExecuteInEditMode it subscribes to screen resizes in Awake in
 * the editor too, and unsubscribes in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BottomBar : MonoBehaviour {
    public UIAnchor[] uiAnchors;
    public UIAnchorExtend[] uiAnchorExs;
    public UISprite BKG;
    // Use this for initialization
    void Awake () {
        UICamera.onScreenResize += onScreenResize;
    }

    /// <summary>
    /// Resizes at once instead of waiting for a resize event, then fills only anchor cameras and
    /// containers left null, keeping assigned ones; null array entries are skipped.
    /// </summary>
    public void Set(Camera uicamera, GameObject panel)
    {
        onScreenResize();

        foreach (var uiAnchor in uiAnchors)
        {
            if (uiAnchor != null)
            {
                if (uiAnchor.uiCamera == null)
                {
                    uiAnchor.uiCamera = uicamera;
                }
                if (uiAnchor.container == null)
                {
                    uiAnchor.container = panel;
                }
            }
        }

        foreach (var uiAnchorEx in uiAnchorExs)
        {
            if (uiAnchorEx != null)
            {
                if (uiAnchorEx.uiCamera == null)
                {
                    uiAnchorEx.uiCamera = uicamera;
                }
                if (uiAnchorEx.container == null)
                {
                    uiAnchorEx.container = panel;
                }
            }
        }
    }
	
    void OnDestroy()
    {
        UICamera.onScreenResize -= onScreenResize;
    }

    private void onScreenResize()
    {
        if (BKG != null)
        {
            BKG.width = MonoSingleton<UIRootManager>.inst.ActiveWidth;
        }
    }
}

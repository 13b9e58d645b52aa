/*
 * Keeps the left and right sprites anchored a fifth of the background's usable width from its
 * edges. Update reapplies the widths every frame; in play mode it can switch itself off after a
 * set number of frames, and a UICamera screen-resize callback turns it back on.
 */
using System;
using UnityEngine;

public class MainPageButtons : MonoBehaviour {

    public UISprite BKG;
    public UISprite[] rightSprites;
    public UISprite[] leftSprites;
    public int space = 25;

    public int runFrameCount = 0;

    public bool runOnlyOnce = false;

    private int frameCount;

    [ContextMenu("UpdateSpritesWidth")]    
    public void UpdateSpritesWidth()
    {
        // For example, with BKG.width 525 and space 25, (525 - 25) * 0.2 = 100, so the right
        // anchors get +100 and the left anchors get -100.
        var width = Mathf.RoundToInt((BKG.width - space )* 0.2f);

        for (int i = 0; i < rightSprites.Length; i++)
        {
            rightSprites[i].rightAnchor.absolute = width;
        }

        for (int i = 0; i < leftSprites.Length; i++)
        {
            leftSprites[i].leftAnchor.absolute = -width;
        }
    }

    void Update()
    {
        UpdateSpritesWidth();
        // With runFrameCount above zero, the frame limit overrides the inspector flag. With it at
        // zero, runOnlyOnce alone decides whether the component disables after its first play-mode
        // update.
        if (Application.isPlaying && runFrameCount > 0) 
        {
            frameCount++;
            runOnlyOnce = false;
            if (frameCount > runFrameCount)
                runOnlyOnce = true;
        }
        if (runOnlyOnce && Application.isPlaying)
            this.enabled = false;
    }

    void Awake()
    {
        UICamera.onScreenResize = (UICamera.OnScreenResize)Delegate.Combine(UICamera.onScreenResize, new UICamera.OnScreenResize(ScreenSizeChanged));
    }

    void OnDestroy()
    {
        UICamera.onScreenResize = (UICamera.OnScreenResize)Delegate.Remove(UICamera.onScreenResize, new UICamera.OnScreenResize(ScreenSizeChanged));
    }

    /// <summary>
    /// Resetting frameCount lets the frame budget restart, so the anchors are recomputed for the
    /// new screen size.
    /// </summary>
    private void ScreenSizeChanged()
    {
        frameCount = 0;
        this.enabled = true;
    }
}

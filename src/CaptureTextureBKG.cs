/*
 * Sizes a sprite once, in Awake, to a fraction of the active UI size; at scale 0.6, 1280 by 720
 * gives 768 by 432.
 */
using UnityEngine;

public class CaptureTextureBKG : MonoBehaviour
{
    public UISprite sprite;

    public float scale = 0.6f;
    // Use this for initialization
    void Awake()
    {
        SetSptiteSize();
    }

    void SetSptiteSize()
    {
        int width = Mathf.RoundToInt(MonoSingleton<UIRootManager>.inst.ActiveWidth * scale);
        int height = Mathf.RoundToInt(MonoSingleton<UIRootManager>.inst.ActiveHeight * scale);

        sprite.width = width;
        sprite.height = height;
    }
}

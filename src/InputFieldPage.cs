/*
 * Slides a dialog page up while the on-screen keyboard is visible and back down when it hides, by
 * animationSpeed units per second.
 */
using UnityEngine;

public abstract class InputFieldPage : DialogPage
{
    public UIInput input;
    private bool keyboardVisible;

    public float animationSpeed = 2000f;
    public float heightOfBKG = 614f;

    void Update()
    {
        keyboardVisible = TouchScreenKeyboard.visible;
        Vector3 position = this.transform.localPosition;
        float f = position.y;
        if (keyboardVisible)
        {
            f = f + Time.deltaTime * animationSpeed;
        }
        else
        {
            f = f - Time.deltaTime * animationSpeed;
        }
        // Limits y to between 0 and half the spare height, e.g. active height 1334 with background
        // 614 gives 360.
        f = Mathf.Clamp(f, 0, (MonoSingleton<UIRootManager>.inst.ActiveHeight - heightOfBKG) * 0.5f);
        position.y = f;
        this.transform.localPosition = position;
    }
}

/*
 * Sets the attached UISprite, once at start, to a third of the window width minus one.
 */
using UnityEngine;

public class EquipBottomSize : MonoBehaviour
{
    private void Start()
    {
        ResetSize();
    }

    private void ResetSize()
    {
        UISprite sprite = GetComponent<UISprite>();

        Vector2 size = NguiUtilsExtend.GetWindowSize(gameObject);
        // A 1280-wide window gives (int)426.67 − 1 = 425.
        sprite.width = (int)(size.x / 3.0f) - 1;
    }
}

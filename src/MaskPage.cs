/*
 * Shows a page with a spinner whose animation and sprite are switched on or off together from the
 * page data.
 */
using UnityEngine;

public class MaskPage : BasePage
{
    public SimpleSpin anim;
    public UISprite animSprite;

    bool Circle
    {
        set
        {
            anim.enabled = value;
            animSprite.enabled = value;
        }
    }

    public void ClickClose()
    {
        Hide();
    }

    public override void OnCreate(PageData data)
    {
    }

    public override void OnBringIn(PageData data)
    {
        if (data.ContainsKey("circle"))
        {
            // Without a "circle" key the spinner keeps whatever state it had before.
            Circle = (bool)data["circle"];
        }
    }
}

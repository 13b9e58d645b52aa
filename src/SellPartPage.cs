/*
 * Hosts the sell-part popup. Awake builds a SellPartPageModel and binds it as the view context.
 * Each bring-in refreshes the model for the part type stored in TempData under "part".
 */
using EZData;
using MyDebug;
using UnityEngine;

public class SellPartPage : BasePage
{
    private SellPartPageModel model;

    private void Awake()
    {
        PageEventComponent.Attach(gameObject);
        model = new SellPartPageModel(this);
        View.SetContext(model);
    }

    public override void OnCreate(PageData data)
    {
        
    }

    public override void OnBringIn(PageData data)
    {
        var partType = (CostType)(int)MonoSingleton<TempData>.inst.Get("part");
        model.Refresh(partType);
    }
}

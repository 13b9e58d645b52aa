/*
 * Bindable model for the push-plane offer page. Its text, icon and price fields are
 * EZData.Property values with plain accessors, and PushPlanePageLogic.updateTime fills them once
 * per second. ClickBuy hands the purchase to PushPlaneManager without passing PlaneCode or any
 * other field.
 */
using UnityEngine;
using EZData;

[Transform]
public class PushPlaneModel : CommonModel
{
    /// <summary>
    /// Countdown text: a localized label followed by the formatted seconds left.
    /// </summary>
    private readonly EZData.Property<string> _privateLeftTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> LeftTimeProperty
    {
        get
        {
            return _privateLeftTimeProperty;
        }
    }

    public string LeftTime
    {
        get
        {
            return this.LeftTimeProperty.GetValue();
        }
        set
        {
            this.LeftTimeProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Texture name that UIDataUtils.GetPushPlaneTextureName returns for the current plane code.
    /// </summary>
    private readonly EZData.Property<string> _privatePlaneIconProperty = new EZData.Property<string>();
    public EZData.Property<string> PlaneIconProperty
    {
        get
        {
            return _privatePlaneIconProperty;
        }
    }

    public string PlaneIcon
    {
        get
        {
            return this.PlaneIconProperty.GetValue();
        }
        set
        {
            this.PlaneIconProperty.SetValue(value);
        }
    }
    /// <summary>
    /// PlaneName1 holds the short plane name and PlaneName2 the full name, both from LocalizeUtils.
    /// </summary>
    private readonly EZData.Property<string> _privatePlaneName1Property = new EZData.Property<string>();
    public EZData.Property<string> PlaneName1Property
    {
        get
        {
            return _privatePlaneName1Property;
        }
    }

    public string PlaneName1
    {
        get
        {
            return this.PlaneName1Property.GetValue();
        }
        set
        {
            this.PlaneName1Property.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privatePlaneName2Property = new EZData.Property<string>();
    public EZData.Property<string> PlaneName2Property
    {
        get
        {
            return _privatePlaneName2Property;
        }
    }

    public string PlaneName2
    {
        get
        {
            return this.PlaneName2Property.GetValue();
        }
        set
        {
            this.PlaneName2Property.SetValue(value);
        }
    }
    /// <summary>
    /// Localized text looked up by the plane's Scale value, written in invariant culture.
    /// </summary>
    private readonly EZData.Property<string> _privateDiscountProperty = new EZData.Property<string>();
    public EZData.Property<string> DiscountProperty
    {
        get
        {
            return _privateDiscountProperty;
        }
    }

    public string Discount
    {
        get
        {
            return this.DiscountProperty.GetValue();
        }
        set
        {
            this.DiscountProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateCostIconProperty = new EZData.Property<string>();
    public EZData.Property<string> CostIconProperty
    {
        get
        {
            return _privateCostIconProperty;
        }
    }

    public string CostIcon
    {
        get
        {
            return this.CostIconProperty.GetValue();
        }
        set
        {
            this.CostIconProperty.SetValue(value);
        }
    }
    /// <summary>
    /// CostValue from the plane's purchase info, shown next to the CostIcon sprite for its
    /// CostType.
    /// </summary>
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    public EZData.Property<int> PriceProperty
    {
        get
        {
            return _privatePriceProperty;
        }
    }

    public int Price
    {
        get
        {
            return this.PriceProperty.GetValue();
        }
        set
        {
            this.PriceProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Plain property with no EZData.Property behind it, updated on each tick to the current offer
    /// code.
    /// </summary>
    public string PlaneCode { get; set; }
    /// <summary>
    /// Virtual so a subclass can replace the purchase step.
    /// </summary>
    public virtual void ClickBuy()
    {
        Singleton<PushPlaneManager>.inst.PurchasePushPlane();
    }
}

/*
 * Bindable row model for one purchasable item in the diamond shop. Each displayed value sits in an
 * EZData Property behind a plain wrapper, so DiamondPageLogic can fill rows by assignment and
 * bound widgets follow. CanPurchase is write-only: it stores the flag and sets the colours,
 * keeping the widget white in both cases and greying the text when buying is off. Click starts an
 * in-app purchase only when a product id is set and the stored flag is true, then plays a purchase
 * sound.
 */
using UnityEngine;
using EZData;

public class DiamondItemModel : CommonItemModel
{
    /// <summary>
    /// Each Property in this class backs the wrapper that follows it; reads and writes go through
    /// GetValue and SetValue so bindings see changes.
    /// </summary>
    readonly Property<string> _privateTargetAmountProperty = new Property<string>();
    public Property<string> TargetAmountProperty { get { return _privateTargetAmountProperty; } }
    public string TargetAmount
    {
        get
        {
            return this.TargetAmountProperty.GetValue();
        }
        set
        {
            this.TargetAmountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Extra diamonds shown on the row, filled from the festival shop addition table.
    /// </summary>
    readonly Property<int> _privateAddCountProperty = new Property<int>();
    public Property<int> AddCountProperty { get { return _privateAddCountProperty; } }
    public int AddCount
    {
        get
        {
            return this.AddCountProperty.GetValue();
        }
        set
        {
            this.AddCountProperty.SetValue(value);
        }
    }

    readonly Property<string> _privatePriceProperty = new Property<string>();
    public Property<string> PriceProperty { get { return _privatePriceProperty; } }
    public string Price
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

    readonly Property<string> _privateBKGSpriteProperty = new Property<string>();
    public Property<string> BKGSpriteProperty { get { return _privateBKGSpriteProperty; } }
    public string BKGSprite
    {
        get
        {
            return this.BKGSpriteProperty.GetValue();
        }
        set
        {
            this.BKGSpriteProperty.SetValue(value);
        }
    }

    readonly Property<Color> _privateItemNameColorProperty = new Property<Color>();
    public Property<Color> ItemNameColorProperty { get { return _privateItemNameColorProperty; } }
    public Color ItemNameColor
    {
        get
        {
            return this.ItemNameColorProperty.GetValue();
        }
        set
        {
            this.ItemNameColorProperty.SetValue(value);
        }
    }

    readonly Property<bool> _privateGlowVisibleProperty = new Property<bool>();
    public Property<bool> GlowVisibleProperty { get { return _privateGlowVisibleProperty; } }
    public bool GlowVisible
    {
        get
        {
            return this.GlowVisibleProperty.GetValue();
        }
        set
        {
            this.GlowVisibleProperty.SetValue(value);
        }
    }

    readonly Property<Color> _privateWidgetColorProperty = new Property<Color>();
    public Property<Color> WidgetColorProperty { get { return _privateWidgetColorProperty; } }
    public Color WidgetColor
    {
        get
        {
            return this.WidgetColorProperty.GetValue();
        }
        set
        {
            this.WidgetColorProperty.SetValue(value);
        }
    }

    readonly Property<Color> _privateTextColorProperty = new Property<Color>();
    public Property<Color> TextColorProperty { get { return _privateTextColorProperty; } }
    public Color TextColor
    {
        get
        {
            return this.TextColorProperty.GetValue();
        }
        set
        {
            this.TextColorProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Store product id passed to IAPManager on click; empty or null blocks the purchase.
    /// </summary>
    public string ProductId;
    /// <summary>
    /// Defaults to false, so a row whose CanPurchase setter never ran refuses clicks.
    /// </summary>
    bool canPurchase = false;
    public bool CanPurchase
    {
        set
        {
            canPurchase = value;
            // Both branches give white, so only the text colour changes with purchasability.
            WidgetColor = canPurchase ? Color.white : Color.white;
            // Text turns gray when purchasing is unavailable, e.g. when the IAP state is not
            // Normal.
            TextColor = canPurchase ? Color.white : Color.gray;
        }
    }
    public void Click()
    {
        // Both conditions are required; a valid id alone does nothing while canPurchase is false.
        if (!string.IsNullOrEmpty(ProductId) && canPurchase)
        {
            IAPManager.inst.PurchaseProduct(ProductId);
            UnitsAudioHelper.PlayeUIClip("PurchaseIAP");
        }
    }
}

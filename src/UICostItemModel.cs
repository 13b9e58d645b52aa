/*
 * Holds the bindable display values for one cost item: an icon name, an amount, a scale vector and
 * a color for the amount text. Each value lives in its own EZData.Property, and the plain property
 * reads and writes through GetValue and SetValue. It derives from EZData.Context, so its
 * properties are exposed as one context.
 */
using UnityEngine;

public class UICostItemModel : EZData.Context
{
    #region Property

    private readonly EZData.Property<string> _privateCostIconProperty = new EZData.Property<string>();
    public EZData.Property<string> CostIconProperty
    {
        get { return _privateCostIconProperty; }
    }

    public string CostIcon
    {
        get { return this.CostIconProperty.GetValue(); }
        set { this.CostIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Kept as an int, so any text formatting of the amount happens wherever it is displayed.
    /// </summary>
    private readonly EZData.Property<int> _privateCostValueProperty = new EZData.Property<int>();
    public EZData.Property<int> CostValueProperty
    {
        get { return _privateCostValueProperty; }
    }

    public int CostValue
    {
        get { return this.CostValueProperty.GetValue(); }
        set { this.CostValueProperty.SetValue(value); }
    }

    private readonly EZData.Property<UnityEngine.Vector3> _privateCostScaleProperty = new EZData.Property<UnityEngine.Vector3>();
    public EZData.Property<UnityEngine.Vector3> CostScaleProperty
    {
        get { return _privateCostScaleProperty; }
    }

    public UnityEngine.Vector3 CostScale
    {
        get { return this.CostScaleProperty.GetValue(); }
        set { this.CostScaleProperty.SetValue(value); }
    }

    /// <summary>
    /// A Color value separate from the icon, so the amount text can be recolored on its own.
    /// </summary>
    private readonly EZData.Property<UnityEngine.Color> _privateCostValueColorProperty = new EZData.Property<UnityEngine.Color>();
    public EZData.Property<UnityEngine.Color> CostValueColorProperty
    {
        get { return _privateCostValueColorProperty; }
    }

    public UnityEngine.Color CostValueColor
    {
        get { return this.CostValueColorProperty.GetValue(); }
        set { this.CostValueColorProperty.SetValue(value); }
    }

    #endregion
}

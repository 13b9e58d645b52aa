/*
 * Bindable model for the market page, holding the refresh countdown text and the item count.
 * MarketPageLogic fills it, and keeps the item rows in the Table it inherits.
 */
using UnityEngine;
using EZData;

[Transform]
public class MarketModel :CommonModel
{
    private readonly EZData.Property<string> _privateNextFreshTimeProperty = new EZData.Property<string>();
    public EZData.Property<string> NextFreshTimeProperty
    {
        get
        {
            return _privateNextFreshTimeProperty;
        }
    }

    public string NextFreshTime
    {
        get
        {
            return this.NextFreshTimeProperty.GetValue();
        }
        set
        {
            this.NextFreshTimeProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<int> _privateItemsNumProperty = new EZData.Property<int>();
    public EZData.Property<int> ItemsNumProperty
    {
        get
        {
            return _privateItemsNumProperty;
        }
    }

    /// <summary>
    /// MarketPageLogic sets this to the number of market records on each refresh, before it
    /// rebuilds the rows.
    /// </summary>
    public int ItemsNum
    {
        get
        {
            return this.ItemsNumProperty.GetValue();
        }
        set
        {
            this.ItemsNumProperty.SetValue(value);
        }
    }
}

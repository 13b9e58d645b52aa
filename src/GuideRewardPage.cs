/*
 * Holds the reward page's message and its gold, diamond and power fragment amounts in EZData
 * properties, and fills them from one of two reward kinds. Each plain property reads and writes
 * through its Property object, so code holding that Property sees the same value.
 */
using UnityEngine;
using EZData;

public class GuideRewardPage : MonoBehaviourContext
{
    /// <summary>
    /// The backing Property fields are readonly, so the exposed Property instances never change
    /// over the page's life.
    /// </summary>
    readonly EZData.Property<int> _privateGoldValProperty = new EZData.Property<int>();
    public EZData.Property<int> GoldValProperty
    {
        get
        {
            return _privateGoldValProperty;
        }
    }
    public int GoldVal
    {
        get
        {
            return GoldValProperty.GetValue();
        }
        set
        {
            GoldValProperty.SetValue(value);
        }
    }

    readonly EZData.Property<int> _privateDiamondValProperty = new EZData.Property<int>();
    public EZData.Property<int> DiamondValProperty
    {
        get
        {
            return _privateDiamondValProperty;
        }
    }
    public int DiamondVal
    {
        get
        {
            return DiamondValProperty.GetValue();
        }
        set
        {
            DiamondValProperty.SetValue(value);
        }
    }

    readonly EZData.Property<int> _privatePowerFragmentValProperty = new EZData.Property<int>();
    public EZData.Property<int> PowerFragmentValProperty
    {
        get
        {
            return _privatePowerFragmentValProperty;
        }
    }
    public int PowerFragmentVal
    {
        get
        {
            return PowerFragmentValProperty.GetValue();
        }
        set
        {
            PowerFragmentValProperty.SetValue(value);
        }
    }

    readonly EZData.Property<string> _privateMessageProperty = new EZData.Property<string>();
    public EZData.Property<string> MessageProperty
    {
        get
        {
            return _privateMessageProperty;
        }
    }
    public string Message
    {
        get
        {
            return MessageProperty.GetValue();
        }
        set
        {
            MessageProperty.SetValue(value);
        }
    }

    #region OwnFun

    public void RefreshPage(string _message, int _gold, int _diamond)
    {
        // A currency reward zeroes the power fragment amount, so a value left over from an earlier
        // fragment reward does not linger.
        Message = _message;
        GoldVal = _gold;
        DiamondVal = _diamond;
        PowerFragmentVal = 0;
    }

    public void RefreshPage(string _message, int _powerFragment)
    {
        // A fragment reward clears gold and diamond, the reverse of the currency overload.
        Message = _message;
        PowerFragmentVal = _powerFragment;
        GoldVal = 0;
        DiamondVal = 0;
    }

    #endregion

    #region event

    public void OnTapAccept() {}

    #endregion

}

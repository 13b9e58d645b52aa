/*
 * Bindable context for a warning that one cost type is short. RefreshPage must run first. It
 * stores the type and amount and fills the localized Cancel/Store labels, a crystal flag, the cost
 * icon and the warning text. OK records the missing type in TempData; cancel does nothing further
 * here.
 */
using UnityEngine;
using EZData;
public class WarnMoreMoneyPage : MonoBehaviourContext
{
    /// <summary>
    /// Set only by RefreshPage and read by OnTapShop.
    /// </summary>
    private CostType missCostType;
    /// <summary>
    /// Used only to build the warning text.
    /// </summary>
    private int missCostValue;


    private readonly Property<string> _privateWarnProperty = new Property<string>();
    private readonly Property<string> _privateLeftBtnTxtProperty = new Property<string>();
    private readonly Property<string> _privateRightBtnTxtProperty = new Property<string>();
    private readonly Property<string> _privateMissCostIconProperty = new Property<string>();
    private readonly Property<bool> _privateIsCrystalProperty = new Property<bool>();
    public Property<string> WarnProperty
    {
        get
        {
            return _privateWarnProperty;
        }
    }

    public string Warn
    {
        get
        {
            return WarnProperty.GetValue();
        }
        set
        {
            WarnProperty.SetValue(value);
        }
    }

    public Property<string> LeftBtnTxtProperty
    {
        get
        {
            return _privateLeftBtnTxtProperty;
        }
    }

    public string LeftBtnTxt
    {
        get
        {
            return LeftBtnTxtProperty.GetValue();
        }
        set
        {
            LeftBtnTxtProperty.SetValue(value);
        }
    }

    public Property<string> RightBtnTxtProperty
    {
        get
        {
            return _privateRightBtnTxtProperty;
        }
    }

    public string RightBtnTxt
    {
        get
        {
            return RightBtnTxtProperty.GetValue();
        }
        set
        {
            RightBtnTxtProperty.SetValue(value);
        }
    }

    public Property<string> MissCostIconProperty
    {
        get
        {
            return _privateMissCostIconProperty;
        }
    }

    public string MissCostIcon
    {
        get
        {
            return MissCostIconProperty.GetValue();
        }
        set
        {
            MissCostIconProperty.SetValue(value);
        }
    }

    public Property<bool> IsCrystalProperty
    {
        get
        {
            return _privateIsCrystalProperty;
        }
    }

    public bool IsCrystal
    {
        get
        {
            return IsCrystalProperty.GetValue();
        }
        set
        {
            IsCrystalProperty.SetValue(value);
        }
    }

    public void RefreshPage(CostType _costType,int _missingValue)
    {
        missCostType = _costType;
        missCostValue = _missingValue;

        LeftBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Cancel");
        RightBtnTxt = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Store");

        // Decided by a Utils helper from the cost type alone.
        IsCrystal = CYBEVIO.Utils.IsCrystal(missCostType);
        // The key is built from the enum name, so CostType.diamond looks up "Cost_diamond".
        string missType = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("Cost_"+ missCostType.ToString());
        // The "BuyMiss" text receives the missing amount and then the localized cost name as
        // arguments.
        Warn = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("BuyMiss", missCostValue, missType);

        MissCostIcon = UIDataUtils.GetCostSprite(_costType);
    }

    void OnTapClose()
    {
    }

    void OnTapShop()
    {
        // Stores the missing type under "ShopMissType" so other code can read it from TempData.
        MonoSingleton<TempData>.inst.Put("ShopMissType", missCostType);
    }

    public void OnTapOK()
    {
        OnTapShop();
    }
    public void OnTapCancel()
    {
        OnTapClose();
    }
}

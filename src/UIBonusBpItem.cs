/*
 * Represents one data-bound blueprint reward card. It holds the plane's full and short names,
 * category icon and tint, reward amount, texture path, upgrade progress value and its colored hint
 * text, arrow visibility, bar and arrow sprite names, and a flag for whether the bonus is
 * revealed. RewardBlueprintPackgePage fills every value when it builds the card and assigns
 * OnTapBpEvt. A tap runs OnTapBp, which reveals the bonus and then calls that callback, so the
 * page can count taps toward enabling its close button. Each value pairs a readonly Property,
 * exposed for binding, with a plain accessor that reads and writes through it.
 */
using UnityEngine;

using EZData;
using System;

public class UIBonusBpItem : Context
{
    /// <summary>
    /// OnTapBpEvt is a public field, so a plain assignment replaces any earlier handler. It may be
    /// null, which OnTapBp checks before calling.
    /// </summary>
    public Action OnTapBpEvt;

    public Property<string> PlaneName1Property
    {
        get
        {
            return _privatePlaneName1Property;
        }
    }

    /// <summary>
    /// The page fills PlaneName1 with the localized full name and PlaneName2 with the short name.
    /// </summary>
    public string PlaneName1
    {
        get
        {
            return PlaneName1Property.GetValue();
        }
        set
        {
            PlaneName1Property.SetValue(value);
        }
    }
    public Property<string> PlaneName2Property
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
            return PlaneName2Property.GetValue();
        }
        set
        {
            PlaneName2Property.SetValue(value);
        }
    }
    public Property<string> CatIconProperty
    {
        get
        {
            return _privateCatIconProperty;
        }
    }

    public string CatIcon
    {
        get
        {
            return CatIconProperty.GetValue();
        }
        set
        {
            CatIconProperty.SetValue(value);
        }
    }
    public Property<int> AmountProperty
    {
        get
        {
            return _privateAmountProperty;
        }
    }

    /// <summary>
    /// Amount is the blueprint count in this reward. The page adds it to the owned count to compute
    /// the progress shown on the same card.
    /// </summary>
    public int Amount
    {
        get
        {
            return AmountProperty.GetValue();
        }
        set
        {
            AmountProperty.SetValue(value);
        }
    }
    public Property<string> PlaneTexturePathProperty
    {
        get
        {
            return _privatePlaneTexturePathProperty;
        }
    }

    public string PlaneTexturePath
    {
        get
        {
            return PlaneTexturePathProperty.GetValue();
        }
        set
        {
            PlaneTexturePathProperty.SetValue(value);
        }
    }
    public Property<Color> IconColorProperty
    {
        get
        {
            return _privateIconColorProperty;
        }
    }

    /// <summary>
    /// The tint comes from the plane's category, next to CatIcon, which is chosen the same way.
    /// </summary>
    public Color IconColor
    {
        get
        {
            return IconColorProperty.GetValue();
        }
        set
        {
            IconColorProperty.SetValue(value);
        }
    }
    public Property<float> UpgradeBlueprintProgressProperty
    {
        get
        {
            return _privateUpgradeBlueprintProgressProperty;
        }
    }

    /// <summary>
    /// The page keeps this value in the range 0 to 1, and sets 0 when the required amount is zero.
    /// </summary>
    public float UpgradeBlueprintProgress
    {
        get
        {
            return UpgradeBlueprintProgressProperty.GetValue();
        }
        set
        {
            UpgradeBlueprintProgressProperty.SetValue(value);
        }
    }
    public Property<string> UpgradeBlueprintProgressHintProperty
    {
        get
        {
            return _privateUpgradeBlueprintProgressHintProperty;
        }
    }

    /// <summary>
    /// The hint carries NGUI color markup around a "current/required" count, so the label must
    /// render that markup for the color to show.
    /// </summary>
    public string UpgradeBlueprintProgressHint
    {
        get
        {
            return UpgradeBlueprintProgressHintProperty.GetValue();
        }
        set
        {
            UpgradeBlueprintProgressHintProperty.SetValue(value);
        }
    }
    public Property<bool> DisplayUpgradeArrowProperty
    {
        get
        {
            return _privateDisplayUpgradeArrowProperty;
        }
    }

    /// <summary>
    /// The page sets this to false for planes at full level and to true otherwise.
    /// </summary>
    public bool DisplayUpgradeArrow
    {
        get
        {
            return DisplayUpgradeArrowProperty.GetValue();
        }
        set
        {
            DisplayUpgradeArrowProperty.SetValue(value);
        }
    }
    public Property<string> ProgressBarSpriteProperty
    {
        get
        {
            return _privateProgressBarSpriteProperty;
        }
    }

    /// <summary>
    /// ProgressBarSprite and UpgradeArrowIcon hold sprite names picked together from the card's
    /// stat: gray, blue or green.
    /// </summary>
    public string ProgressBarSprite
    {
        get
        {
            return ProgressBarSpriteProperty.GetValue();
        }
        set
        {
            ProgressBarSpriteProperty.SetValue(value);
        }
    }
    public Property<string> UpgradeArrowIconProperty
    {
        get
        {
            return _privateUpgradeArrowIconProperty;
        }
    }

    public string UpgradeArrowIcon
    {
        get
        {
            return UpgradeArrowIconProperty.GetValue();
        }
        set
        {
            UpgradeArrowIconProperty.SetValue(value);
        }
    }
    public Property<bool> IsShowBonusProperty
    {
        get
        {
            return _privateIsShowBonusProperty;
        }
    }

    /// <summary>
    /// IsShowBonus starts false when the page builds the card and becomes true on the first tap.
    /// Nothing here sets it back to false.
    /// </summary>
    public bool IsShowBonus
    {
        get
        {
            return IsShowBonusProperty.GetValue();
        }
        set
        {
            IsShowBonusProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The bonus is revealed before the callback runs. Every tap calls the callback again, even
    /// when the bonus is already shown.
    /// </summary>
    public void OnTapBp()
    {
        IsShowBonus = true;
        if (OnTapBpEvt != null)
            OnTapBpEvt();
    }

    #region Private
    /// <summary>
    /// The backing fields are readonly and created with the object, so the Property getters never
    /// return null.
    /// </summary>
    private readonly Property<string> _privatePlaneName1Property = new Property<string>();

    private readonly Property<string> _privatePlaneName2Property = new Property<string>();

    private readonly Property<string> _privateCatIconProperty = new Property<string>();

    private readonly Property<int> _privateAmountProperty = new Property<int>();

    private readonly Property<string> _privatePlaneTexturePathProperty = new Property<string>();

    private readonly Property<Color> _privateIconColorProperty = new Property<Color>();
    
    private readonly Property<float> _privateUpgradeBlueprintProgressProperty = new Property<float>();

    private readonly Property<string> _privateUpgradeBlueprintProgressHintProperty = new Property<string>();
    
    private readonly Property<bool> _privateDisplayUpgradeArrowProperty = new Property<bool>();

    private readonly Property<string> _privateProgressBarSpriteProperty = new Property<string>();

    private readonly Property<string> _privateUpgradeArrowIconProperty = new Property<string>();

    private readonly Property<bool> _privateIsShowBonusProperty = new Property<bool>();
    #endregion
}

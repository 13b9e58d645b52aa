/*
 * Holds the values an upgrade-plane page shows: name, attribute text, gold cost and its colour,
 * ownership, level range, max-level flag, blueprint item and button sprite. Each value lives in an
 * EZData.Property behind a plain get/set wrapper. The wrapper reads and writes the same readonly
 * Property instance that the matching ...Property getter returns, so code holding either one sees
 * the same value. ClickClose hides the page stored in Page, which must be assigned first.
 */
using UnityEngine;
using EZData;

public class UpgradePlanePageModel : CommonModel
{
    /// <summary>
    /// Reads and writes go straight through to _privatePlaneFullNameProperty and the wrapper stores
    /// nothing itself, so setting this has the same effect as calling
    /// PlaneFullNameProperty.SetValue.
    /// </summary>
    public string PlaneFullName
    {
        get
        {
            return this.PlaneFullNameProperty.GetValue();
        }
        set
        {
            this.PlaneFullNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Returns the same instance on every call because the backing field is readonly, so a holder
    /// of this object keeps seeing later updates.
    /// </summary>
    public EZData.Property<string> PlaneFullNameProperty
    {
        get
        {
            return this._privatePlaneFullNameProperty;
        }
    }

    public string Attr
    {
        get
        {
            return this.AttrProperty.GetValue();
        }
        set
        {
            this.AttrProperty.SetValue(value);
        }
    }

    public EZData.Property<string> AttrProperty
    {
        get
        {
            return this._privateAttrProperty;
        }
    }

    public int NeedGold
    {
        get
        {
            return this.NeedGoldProperty.GetValue();
        }
        set
        {
            this.NeedGoldProperty.SetValue(value);
        }
    }

    public EZData.Property<int> NeedGoldProperty
    {
        get
        {
            return this._privateNeedGoldProperty;
        }
    }

    /// <summary>
    /// Kept separate from NeedGold, so the cost number and the colour it is drawn in are set
    /// independently; nothing in this class ties them together.
    /// </summary>
    public Color NeedGoldTxtColor
    {
        get
        {
            return this.NeedGoldTxtColorProperty.GetValue();
        }
        set
        {
            this.NeedGoldTxtColorProperty.SetValue(value);
        }
    }

    public EZData.Property<Color> NeedGoldTxtColorProperty
    {
        get
        {
            return this._privateNeedGoldTxtColorProperty;
        }
    }

    public bool IsOwned
    {
        get
        {
            return this.IsOwnedProperty.GetValue();
        }
        set
        {
            this.IsOwnedProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsOwnedProperty
    {
        get
        {
            return this._privateIsOwnedProperty;
        }
    }

    public string LevelFrom
    {
        get
        {
            return this.LevelFromProperty.GetValue();
        }
        set
        {
            this.LevelFromProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelFromProperty
    {
        get
        {
            return this._privateLevelFromProperty;
        }
    }

    public string LevelTo
    {
        get
        {
            return this.LevelToProperty.GetValue();
        }
        set
        {
            this.LevelToProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelToProperty
    {
        get
        {
            return this._privateLevelToProperty;
        }
    }

    public bool IsMaxLevel
    {
        get
        {
            return this.IsMaxLevelProperty.GetValue();
        }
        set
        {
            this.IsMaxLevelProperty.SetValue(value);
        }
    }

    public EZData.Property<bool> IsMaxLevelProperty
    {
        get
        {
            return this._privateIsMaxLevelProperty;
        }
    }

    public UIBlueprintItem BpItem
    {
        get
        {
            return this.BpItemProperty.GetValue();
        }
        set
        {
            this.BpItemProperty.SetValue(value);
        }
    }

    public EZData.Property<UIBlueprintItem> BpItemProperty
    {
        get
        {
            return this._privateBpItemProperty;
        }
    }

    public string BtnSprite
    {
        get
        {
            return this.BtnSpriteProperty.GetValue();
        }
        set
        {
            this.BtnSpriteProperty.SetValue(value);
        }
    }

    public EZData.Property<string> BtnSpriteProperty
    {
        get
        {
            return this._privateBtnSpriteProperty;
        }
    }

    /// <summary>
    /// Plain auto-property, not an EZData.Property, so changing it does not go through any Property
    /// object; it stays null until a caller assigns it.
    /// </summary>
    public UpgradePlanePage Page { get; set; }

    /// <summary>
    /// Needs Page to have been assigned; with Page still null this call throws a
    /// NullReferenceException.
    /// </summary>
    public void ClickClose()
    {
        this.Page.Hide();
    }

    /// <summary>
    /// Each backing Property is created once with the object and never replaced, which is what lets
    /// the ...Property getters hand out a stable reference.
    /// </summary>
    private readonly EZData.Property<string> _privatePlaneFullNameProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateAttrProperty = new EZData.Property<string>();

    private readonly EZData.Property<int> _privateNeedGoldProperty = new EZData.Property<int>();

    private readonly EZData.Property<Color> _privateNeedGoldTxtColorProperty = new EZData.Property<Color>();

    private readonly EZData.Property<bool> _privateIsOwnedProperty = new EZData.Property<bool>();

    private readonly EZData.Property<string> _privateLevelFromProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLevelToProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateIsMaxLevelProperty = new EZData.Property<bool>();

    private readonly EZData.Property<UIBlueprintItem> _privateBpItemProperty = new EZData.Property<UIBlueprintItem>();

    private readonly EZData.Property<string> _privateBtnSpriteProperty = new EZData.Property<string>();
}

/*
 * Holds bindable view data for the plane detail screen. Each value is an EZData Property<T> kept
 * in a readonly field, exposed once as the Property for binding and once as a plain typed property
 * that forwards to GetValue and SetValue. PlaneDetailModel carries the header strings and two
 * collections of PlaneDetailAttrItem rows, which a page fills by index. PlaneAttrItemModel groups
 * an attribute's name, its basic, tech and equipment values and two colors in the same pattern.
 * The classes hold no logic of their own, so all formatting and ordering are decided by whoever
 * writes to them.
 */
using EZData;
using System;
using UnityEngine;

/// <summary>
/// One attribute split into its basic value and the amounts added by tech and by equipment, each
/// already a display string, plus a color for each added part.
/// </summary>
public class PlaneAttrItemModel : Context
{
    /// <summary>
    /// Readonly so the Property object a view binds to is never swapped; only its value changes,
    /// through SetValue.
    /// </summary>
    private readonly Property<string> _privateAttrNameProperty = new Property<string>();

    public Property<string> AttrNameProperty
    {
        get
        {
            return this._privateAttrNameProperty;
        }
    }

    /// <summary>
    /// Plain accessor over the bound Property; writing it goes through SetValue, so anything bound
    /// to AttrNameProperty sees the new value.
    /// </summary>
    public string AttrName
    {
        get
        {
            return this.AttrNameProperty.GetValue();
        }
        set
        {
            this.AttrNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAttrBasicValProperty = new Property<string>();

    public Property<string> AttrBasicValProperty
    {
        get
        {
            return this._privateAttrBasicValProperty;
        }
    }

    public string AttrBasicVal
    {
        get
        {
            return this.AttrBasicValProperty.GetValue();
        }
        set
        {
            this.AttrBasicValProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAttrTechAddValProperty = new Property<string>();

    public Property<string> AttrTechAddValProperty
    {
        get
        {
            return this._privateAttrTechAddValProperty;
        }
    }

    public string AttrTechAddVal
    {
        get
        {
            return this.AttrTechAddValProperty.GetValue();
        }
        set
        {
            this.AttrTechAddValProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateAttrEquipmentAddValProperty = new Property<string>();

    public Property<string> AttrEquipmentAddValProperty
    {
        get
        {
            return this._privateAttrEquipmentAddValProperty;
        }
    }

    public string AttrEquipmentAddVal
    {
        get
        {
            return this.AttrEquipmentAddValProperty.GetValue();
        }
        set
        {
            this.AttrEquipmentAddValProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Stored as a UnityEngine.Color rather than as markup inside the value strings.
    /// </summary>
    private readonly Property<Color> _privateTechColorProperty = new Property<Color>();

    public Property<Color> TechColorProperty
    {
        get
        {
            return this._privateTechColorProperty;
        }
    }

    public Color TechColor
    {
        get
        {
            return this.TechColorProperty.GetValue();
        }
        set
        {
            this.TechColorProperty.SetValue(value);
        }
    }

    private readonly Property<Color> _privateEquipColorProperty = new Property<Color>();

    public Property<Color> EquipColorProperty
    {
        get
        {
            return this._privateEquipColorProperty;
        }
    }

    public Color EquipColor
    {
        get
        {
            return this.EquipColorProperty.GetValue();
        }
        set
        {
            this.EquipColorProperty.SetValue(value);
        }
    }
}

/// <summary>
/// One row of an attribute list on the detail page: an icon sprite name, a text that may carry
/// color tags, and a visibility flag that lets a row stay in its collection while hidden.
/// </summary>
public class PlaneDetailAttrItem : Context
{
    /// <summary>
    /// Sprite name; the detail page writes the literal "Empty" here for spacer rows.
    /// </summary>
    private readonly Property<string> _privateAttrIconProperty = new Property<string>();

    public Property<string> AttrIconProperty
    {
        get
        {
            return this._privateAttrIconProperty;
        }
    }

    public string AttrIcon
    {
        get
        {
            return this.AttrIconProperty.GetValue();
        }
        set
        {
            this.AttrIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Text with NGUI-style color tags, such as a name in one color and a value in another, each
    /// closed by [-].
    /// </summary>
    private readonly Property<string> _privateAttrValueProperty = new Property<string>();

    public Property<string> AttrValueProperty
    {
        get
        {
            return this._privateAttrValueProperty;
        }
    }

    public string AttrValue
    {
        get
        {
            return this.AttrValueProperty.GetValue();
        }
        set
        {
            this.AttrValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Lets the page hide surplus rows instead of removing them, so row objects can be reused on
    /// the next refresh.
    /// </summary>
    private readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty
    {
        get
        {
            return this._privateVisibleProperty;
        }
    }

    public bool Visible
    {
        get
        {
            return this.VisibleProperty.GetValue();
        }
        set
        {
            this.VisibleProperty.SetValue(value);
        }
    }
}

/// <summary>
/// Root context the detail page registers with its view; every header field is a string, so numbers
/// such as the level and tech progress are formatted before they are stored.
/// </summary>
public class PlaneDetailModel : CommonModel
{
    private readonly Property<string> _privatePlaneNameProperty = new Property<string>();

    public Property<string> PlaneNameProperty
    {
        get
        {
            return this._privatePlaneNameProperty;
        }
    }

    public string PlaneName
    {
        get
        {
            return this.PlaneNameProperty.GetValue();
        }
        set
        {
            this.PlaneNameProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateClassProperty = new Property<string>();

    public Property<string> ClassProperty
    {
        get
        {
            return this._privateClassProperty;
        }
    }

    public string Class
    {
        get
        {
            return this.ClassProperty.GetValue();
        }
        set
        {
            this.ClassProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTypeProperty = new Property<string>();

    public Property<string> TypeProperty
    {
        get
        {
            return this._privateTypeProperty;
        }
    }

    public string Type
    {
        get
        {
            return this.TypeProperty.GetValue();
        }
        set
        {
            this.TypeProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateTypeIconProperty = new Property<string>();

    public Property<string> TypeIconProperty
    {
        get
        {
            return this._privateTypeIconProperty;
        }
    }

    public string TypeIcon
    {
        get
        {
            return this.TypeIconProperty.GetValue();
        }
        set
        {
            this.TypeIconProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Level as text; the page converts the recorded level with ToString.
    /// </summary>
    private readonly Property<string> _privateLevelProperty = new Property<string>();

    public Property<string> LevelProperty
    {
        get
        {
            return this._privateLevelProperty;
        }
    }

    public string Level
    {
        get
        {
            return this.LevelProperty.GetValue();
        }
        set
        {
            this.LevelProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Percentage text with no decimals, for example "46%" for a progress of 0.456.
    /// </summary>
    private readonly Property<string> _privateTechProgressProperty = new Property<string>();

    public Property<string> TechProgressProperty
    {
        get
        {
            return this._privateTechProgressProperty;
        }
    }

    public string TechProgress
    {
        get
        {
            return this.TechProgressProperty.GetValue();
        }
        set
        {
            this.TechProgressProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Rows for the plane's special attributes; the page rewrites them from index 0 and removes any
    /// left over past the last row it fills.
    /// </summary>
    private readonly Collection<PlaneDetailAttrItem> _privateMainAttr = new Collection<PlaneDetailAttrItem>(false);

    public Collection<PlaneDetailAttrItem> MainAttr
    {
        get
        {
            return this._privateMainAttr;
        }
    }

    /// <summary>
    /// Fixed-layout grid of detailed attributes; the page overwrites rows in a set order and hides,
    /// rather than removes, rows beyond that order.
    /// </summary>
    private readonly Collection<PlaneDetailAttrItem> _privateDetailAttr = new Collection<PlaneDetailAttrItem>(false);

    public Collection<PlaneDetailAttrItem> DetailAttr
    {
        get
        {
            return this._privateDetailAttr;
        }
    }
}

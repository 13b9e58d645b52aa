/*
 * Data-binding context for a common map building view, holding eight values: icon, icon position,
 * building sprite, two frame flags, level, name and a new flag. Each value lives in a readonly
 * Property field. Each is exposed twice: once as the Property object for bindings, and once as a
 * plain property whose getter and setter go through GetValue and SetValue.
 */
using EZData;

public class UIMapBuildingModel_Common : Context {

    /// <summary>
    /// Readonly so the Property instance that bindings attach to is never replaced; only its value
    /// changes.
    /// </summary>
    private readonly Property<string> _privateIconProperty = new Property<string>();
    /// <summary>
    /// World or UI position for the icon, stored as a Vector3 value.
    /// </summary>
    private readonly Property<UnityEngine.Vector3> _privateIconPositionProperty = new Property<UnityEngine.Vector3>();
    private readonly Property<string> _privateBuildingSpriteProperty = new Property<string>();
    private readonly Property<bool> _privateIsShowFrameProperty = new Property<bool>();
    private readonly Property<bool> _privateIsShowLevelFrameProperty = new Property<bool>();
    private readonly Property<string> _privateLevelProperty = new Property<string>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<bool> _privateIsNewProperty = new Property<bool>();

    /// <summary>
    /// Returns the same object every time, so bindings made once keep tracking later changes.
    /// </summary>
    public Property<string> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    /// <summary>
    /// The setter writes through SetValue instead of a separate field, so the value read by
    /// bindings and by this getter is always the same.
    /// </summary>
    public string Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    public Property<UnityEngine.Vector3> IconPositionProperty
    {
        get
        {
            return _privateIconPositionProperty;
        }
    }
    public UnityEngine.Vector3 IconPosition
    {
        get
        {
            return IconPositionProperty.GetValue();
        }
        set
        {
            IconPositionProperty.SetValue(value);
        }
    }

    public Property<string> BuildingSpriteProperty
    {
        get
        {
            return _privateBuildingSpriteProperty;
        }
    }
    public string BuildingSprite
    {
        get
        {
            return BuildingSpriteProperty.GetValue();
        }
        set
        {
            BuildingSpriteProperty.SetValue(value);
        }
    }

    public Property<bool> IsShowFrameProperty
    {
        get
        {
            return _privateIsShowFrameProperty;
        }
    }
    public bool IsShowFrame
    {
        get
        {
            return IsShowFrameProperty.GetValue();
        }
        set
        {
            IsShowFrameProperty.SetValue(value);
        }
    }

    public Property<bool> IsShowLevelFrameProperty
    {
        get
        {
            return _privateIsShowLevelFrameProperty;
        }
    }
    public bool IsShowLevelFrame
    {
        get
        {
            return IsShowLevelFrameProperty.GetValue();
        }
        set
        {
            IsShowLevelFrameProperty.SetValue(value);
        }
    }

    public Property<string> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }
    public string Level
    {
        get
        {
            return LevelProperty.GetValue();
        }
        set
        {
            LevelProperty.SetValue(value);
        }
    }

    public Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }
    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    public Property<bool> IsNewProperty
    {
        get
        {
            return _privateIsNewProperty;
        }
    }
    public bool IsNew
    {
        get
        {
            return IsNewProperty.GetValue();
        }
        set
        {
            IsNewProperty.SetValue(value);
        }
    }
}

/*
 * View model for one creatable equipment cell. EquipmentPageModel_Create writes its icon, angle,
 * level name and price fields on each refresh, and sets the two bind fields and the tap delegate.
 * OnTapCreateEquipItem sends the bound type and level back through that delegate.
 */
using UnityEngine;
using MyDebug;

public class UICreateEquipmentItem : EZData.Context {
    /// <summary>
    /// Holds level 1, 2 or 3 as set by the create model, and starts at 1.
    /// </summary>
    public int bindEquipLevel = 1;
    public EquipmentType bindEquipType;

    /// <summary>
    /// The handler receives the bound type and level. The create model assigns its
    /// OnTapCreateEquipEvt here with =, so each cell has at most one handler.
    /// </summary>
    public delegate void OnTapCreateEquipDelegate(EquipmentType equipType,int equipLevel);
    public OnTapCreateEquipDelegate TapCreateEquipEvt;

    /// <summary>
    /// Each field pairs a readonly EZData Property, which the view binds to, with a plain property
    /// that only reads or writes its value. The Property object itself is never replaced.
    /// </summary>
    private readonly EZData.Property<string> _privateEquipmentLevelProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipmentLevelProperty 
    {
        get
        {
            return _privateEquipmentLevelProperty;
        }   
    }
    public string EquipmentLevel 
    {
        get
        {
            return EquipmentLevelProperty.GetValue();
        }
        set
        {
            EquipmentLevelProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateEquipmentIconProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipmentIconProperty 
    {
        get
        {
            return _privateEquipmentIconProperty;
        }   
    }
    public string EquipmentIcon 
    {
        get
        {
            return EquipmentIconProperty.GetValue();
        }
        set
        {
            EquipmentIconProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<Vector3> _privateLocalAngleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> LocalAngleProperty 
    {
        get
        {
            return _privateLocalAngleProperty;
        }   
    }
    public Vector3 LocalAngle 
    {
        get
        {
            return LocalAngleProperty.GetValue();
        }
        set
        {
            LocalAngleProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateEquipmentPriceIconProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipmentPriceIconProperty 
    {
        get
        {
            return _privateEquipmentPriceIconProperty;
        }   
    }
    public string EquipmentPriceIcon 
    {
        get
        {
            return EquipmentPriceIconProperty.GetValue();
        }
        set
        {
            EquipmentPriceIconProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// The price is kept as a preformatted string, which the create model fills from the cost's
    /// value.
    /// </summary>
    private readonly EZData.Property<string> _privateEquipmentPriceValueProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipmentPriceValueProperty 
    {
        get
        {
            return _privateEquipmentPriceValueProperty;
        }   
    }
    public string EquipmentPriceValue 
    {
        get
        {
            return EquipmentPriceValueProperty.GetValue();
        }
        set
        {
            EquipmentPriceValueProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// White or red, depending on whether the cost was affordable at the last refresh.
    /// </summary>
    private readonly EZData.Property<Color> _privateEquipmentPriceColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> EquipmentPriceColorProperty 
    {
        get
        {
            return _privateEquipmentPriceColorProperty;
        }   
    }
    public Color EquipmentPriceColor 
    {
        get
        {
            return EquipmentPriceColorProperty.GetValue();
        }
        set
        {
            EquipmentPriceColorProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Hides the general dialog with argument 1 before invoking the delegate. When no handler is
    /// assigned, hiding the dialog is all that happens.
    /// </summary>
    public void OnTapCreateEquipItem() 
    {
        GeneralMsgDialog.Hide(1);
        if (TapCreateEquipEvt != null) TapCreateEquipEvt(bindEquipType,bindEquipLevel);
    }


}

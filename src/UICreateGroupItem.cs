/*
 * Holds one equipment type's header (a localized type name, a white icon path and its angle)
 * together with three cells for levels 1, 2 and 3. All of these are EZData properties that the
 * view can bind to.
 */
using UnityEngine;

public class UICreateGroupItem : EZData.Context {

    /// <summary>
    /// Level 1 cell. EquipmentPageModel_Create creates a cell only when its slot reads null and
    /// reuses it afterwards, so the same cell objects stay in place across refreshes.
    /// </summary>
    private readonly EZData.Property<UICreateEquipmentItem> _privateItem_CommonProperty = new EZData.Property<UICreateEquipmentItem>();
    public EZData.Property<UICreateEquipmentItem> Item_CommonProperty 
    {
        get
        {
            return _privateItem_CommonProperty;
        }   
    }
    /// <summary>
    /// Setting a new cell replaces the value held by the Property. The create model does this only
    /// for a null slot.
    /// </summary>
    public UICreateEquipmentItem Item_Common 
    {
        get
        {
            return Item_CommonProperty.GetValue();
        }
        set
        {
            Item_CommonProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Level 2 cell, matching index 1 of the create model's itemModels array.
    /// </summary>
    private readonly EZData.Property<UICreateEquipmentItem> _privateItem_RareProperty = new EZData.Property<UICreateEquipmentItem>();
    public EZData.Property<UICreateEquipmentItem> Item_RareProperty 
    {
        get
        {
            return _privateItem_RareProperty;
        }   
    }
    public UICreateEquipmentItem Item_Rare 
    {
        get
        {
            return Item_RareProperty.GetValue();
        }
        set
        {
            Item_RareProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Level 3 cell, the last entry in that array.
    /// </summary>
    private readonly EZData.Property<UICreateEquipmentItem> _privateItem_EpicProperty = new EZData.Property<UICreateEquipmentItem>();
    public EZData.Property<UICreateEquipmentItem> Item_EpicProperty 
    {
        get
        {
            return _privateItem_EpicProperty;
        }   
    }
    public UICreateEquipmentItem Item_Epic 
    {
        get
        {
            return Item_EpicProperty.GetValue();
        }
        set
        {
            Item_EpicProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Filled from the equipment type's name through LanguageManager.
    /// </summary>
    private readonly EZData.Property<string> _privateEquipTypeNameProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipTypeNameProperty 
    {
        get
        {
            return _privateEquipTypeNameProperty;
        }   
    }
    public string EquipTypeName 
    {
        get
        {
            return EquipTypeNameProperty.GetValue();
        }
        set
        {
            EquipTypeNameProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateEquipWhiteIconPathProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipWhiteIconPathProperty 
    {
        get
        {
            return _privateEquipWhiteIconPathProperty;
        }   
    }
    public string EquipWhiteIconPath 
    {
        get
        {
            return EquipWhiteIconPathProperty.GetValue();
        }
        set
        {
            EquipWhiteIconPathProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Holds the same angle that the create model also gives to every cell of this group.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateEqupiWhiteIconAngleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> EqupiWhiteIconAngleProperty 
    {
        get
        {
            return _privateEqupiWhiteIconAngleProperty;
        }   
    }
    public Vector3 EqupiWhiteIconAngle 
    {
        get
        {
            return EqupiWhiteIconAngleProperty.GetValue();
        }
        set
        {
            EqupiWhiteIconAngleProperty.SetValue(value);
        }   
    }

}

/*
 * Bindable entry for one plane. It holds a name, icon, background colour and focus flag for the
 * view, plus a code that is passed back to TapEquipPlaneEvt when the entry is tapped.
 */
using UnityEngine;
using MyDebug;
using Debug = MyDebug.Debug;

public class UIEquipmentPlaneItem : EZData.Context {

    /// <summary>
    /// Identifies the plane in the tap callback. Because it is a plain field and not an EZData
    /// Property, the view has no binding to it.
    /// </summary>
    public string bindPlaneCode;
    /// <summary>
    /// Optional. With a null handler, a tap only logs.
    /// </summary>
    public System.Action<string> TapEquipPlaneEvt;

    private readonly EZData.Property<string> _privatePlaneNameProperty = new EZData.Property<string>();
    public EZData.Property<string> PlaneNameProperty 
    {
        get
        {
            return _privatePlaneNameProperty;
        }   
    }
    public string PlaneName 
    {
        get
        {
            return PlaneNameProperty.GetValue();
        }
        set
        {
            PlaneNameProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privatePlaneIconProperty = new EZData.Property<string>();
    public EZData.Property<string> PlaneIconProperty 
    {
        get
        {
            return _privatePlaneIconProperty;
        }   
    }
    public string PlaneIcon 
    {
        get
        {
            return PlaneIconProperty.GetValue();
        }
        set
        {
            PlaneIconProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<Color> _privateBgColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> BgColorProperty 
    {
        get
        {
            return _privateBgColorProperty;
        }   
    }
    public Color BgColor 
    {
        get
        {
            return BgColorProperty.GetValue();
        }
        set
        {
            BgColorProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Kept separate from BgColor; neither value is derived from the other in this class.
    /// </summary>
    private readonly EZData.Property<bool> _privateIsFocusProperty = new EZData.Property<bool>();
    public EZData.Property<bool> IsFocusProperty 
    {
        get
        {
            return _privateIsFocusProperty;
        }   
    }
    public bool IsFocus 
    {
        get
        {
            return IsFocusProperty.GetValue();
        }
        set
        {
            IsFocusProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Logs the bound code even when no handler is set.
    /// </summary>
    public void OnTapEquipPlane()
    {
        Debug.Log("OnTapEquipPlane: "+ bindPlaneCode);
        if(TapEquipPlaneEvt != null) TapEquipPlaneEvt(bindPlaneCode);
    }

}

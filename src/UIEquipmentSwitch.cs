/*
 * One equipment switch button. EquipmentPageModel fills its name, icon, colours and active flag on
 * every refresh, and sets bindIdx and SwitchEvt. A tap reports bindIdx back so the page model can
 * change its focus.
 */
using UnityEngine;
using EZData;
using MyDebug;
using Debug = MyDebug.Debug;

public class UIEquipmentSwitch: Context 
{
    public EquipmentType bindEquipType;
    /// <summary>
    /// Zero-based position in the page model's switch list. The -1 default would reach the page
    /// model as focus 0, which its Refresh raises to 1.
    /// </summary>
    public int bindIdx = -1;

    public delegate void OnTapSwitchDelegate(int focusIdx);
    /// <summary>
    /// The page model assigns this with =, so each switch has at most one handler.
    /// </summary>
    public OnTapSwitchDelegate SwitchEvt;

    private readonly Property<string> _privateNameProperty = new Property<string>();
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

    private readonly Property<string> _privateIconProperty = new Property<string>();
    public Property<string> IconProperty 
    {
        get
        {
            return _privateIconProperty;
        }   
    }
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

    private readonly Property<Color> _privateColorProperty = new Property<Color>();
    public Property<Color> ColorProperty 
    {
        get
        {
            return _privateColorProperty;
        }   
    }
    public Color Color 
    {
        get
        {
            return ColorProperty.GetValue();
        }
        set
        {
            ColorProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// True only on the switch that matches the page's focus index.
    /// </summary>
    private readonly Property<bool> _privateIsActiveProperty = new Property<bool>();
    public Property<bool> IsActiveProperty 
    {
        get
        {
            return _privateIsActiveProperty;
        }   
    }
    public bool IsActive 
    {
        get
        {
            return IsActiveProperty.GetValue();
        }
        set
        {
            IsActiveProperty.SetValue(value);
        }   
    }

    private readonly Property<Color> _privateBGColorProperty = new Property<Color>();
    public Property<Color> BGColorProperty 
    {
        get
        {
            return _privateBGColorProperty;
        }   
    }
    public Color BGColor 
    {
        get
        {
            return BGColorProperty.GetValue();
        }
        set
        {
            BGColorProperty.SetValue(value);
        }   
    }

    
    /// <summary>
    /// SwitchEvt runs first, so the page model's Refresh has finished before the dialog is hidden
    /// with argument 1.
    /// </summary>
    public void OnTapSwitch()
    {
        Debug.Log("OnTapSwitch:");
        if (SwitchEvt != null) SwitchEvt(bindIdx);
        GeneralMsgDialog.Hide(1);
    }
}

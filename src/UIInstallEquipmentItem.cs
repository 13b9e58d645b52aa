/*
 * Bindable install entry for one equipment item. It holds a name, an icon and its angle, an
 * attribute text, two background sprites with a colour for the third, and a nature icon. It also
 * holds a string key that is handed to TapInstallEvt when the entry is tapped.
 */
using UnityEngine;
using MyDebug;
using Debug = MyDebug.Debug;

public class UIInstallEquipmentItem : EZData.Context {

    /// <summary>
    /// Optional handler that receives bindEquipIdx. With none set, a tap only logs.
    /// </summary>
    public System.Action<string> TapInstallEvt;
    /// <summary>
    /// A string, not an int, passed unchanged to the handler. As a plain field it has no binding to
    /// the view.
    /// </summary>
    public string bindEquipIdx;

    /// <summary>
    /// As in the other item models, each readonly EZData Property is the binding target, and the
    /// plain property beside it only gets or sets its value.
    /// </summary>
    private readonly EZData.Property<string> _privateEquipmentNameProperty = new EZData.Property<string>();
    public EZData.Property<string> EquipmentNameProperty 
    {
        get
        {
            return _privateEquipmentNameProperty;
        }   
    }
    public string EquipmentName 
    {
        get
        {
            return EquipmentNameProperty.GetValue();
        }
        set
        {
            EquipmentNameProperty.SetValue(value);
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

    /// <summary>
    /// Set independently of EquipmentIcon, so changing the icon leaves this angle as it was.
    /// </summary>
    private readonly EZData.Property<Vector3> _privateIconLocalAngleProperty = new EZData.Property<Vector3>();
    public EZData.Property<Vector3> IconLocalAngleProperty 
    {
        get
        {
            return _privateIconLocalAngleProperty;
        }   
    }
    public Vector3 IconLocalAngle 
    {
        get
        {
            return IconLocalAngleProperty.GetValue();
        }
        set
        {
            IconLocalAngleProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateAttrProperty = new EZData.Property<string>();
    public EZData.Property<string> AttrProperty 
    {
        get
        {
            return _privateAttrProperty;
        }   
    }
    public string Attr 
    {
        get
        {
            return AttrProperty.GetValue();
        }
        set
        {
            AttrProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Only BgSprite3 has its own colour property; this sprite has none.
    /// </summary>
    private readonly EZData.Property<string> _privateBgSprite2Property = new EZData.Property<string>();
    public EZData.Property<string> BgSprite2Property 
    {
        get
        {
            return _privateBgSprite2Property;
        }   
    }
    public string BgSprite2 
    {
        get
        {
            return BgSprite2Property.GetValue();
        }
        set
        {
            BgSprite2Property.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateBgSprite3Property = new EZData.Property<string>();
    public EZData.Property<string> BgSprite3Property 
    {
        get
        {
            return _privateBgSprite3Property;
        }   
    }
    public string BgSprite3 
    {
        get
        {
            return BgSprite3Property.GetValue();
        }
        set
        {
            BgSprite3Property.SetValue(value);
        }   
    }

    /// <summary>
    /// Colour for BgSprite3, exposed through its own binding.
    /// </summary>
    private readonly EZData.Property<Color> _privateBgSprite3ColorProperty = new EZData.Property<Color>();
    public EZData.Property<Color> BgSprite3ColorProperty 
    {
        get
        {
            return _privateBgSprite3ColorProperty;
        }   
    }
    public Color BgSprite3Color 
    {
        get
        {
            return BgSprite3ColorProperty.GetValue();
        }
        set
        {
            BgSprite3ColorProperty.SetValue(value);
        }   
    }

    private readonly EZData.Property<string> _privateNatureIconProperty = new EZData.Property<string>();
    public EZData.Property<string> NatureIconProperty 
    {
        get
        {
            return _privateNatureIconProperty;
        }   
    }
    public string NatureIcon 
    {
        get
        {
            return NatureIconProperty.GetValue();
        }
        set
        {
            NatureIconProperty.SetValue(value);
        }   
    }

    /// <summary>
    /// Logs Time.time together with the key, then forwards the key to the handler if one is set.
    /// </summary>
    public void OnTapInstall()
    {
        Debug.Log(Time.time+" OnTapInstall"+ bindEquipIdx);
        if(TapInstallEvt != null) TapInstallEvt(bindEquipIdx);
    }
}

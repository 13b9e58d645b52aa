/*
 * A bindable data context for one aircraft attribute row: three progress values, a name, value
 * text, an icon, an existence flag and a position for its tooltip. Each value lives in an EZData
 * Property that is exposed twice: once as the Property object for UI binding, and once as a plain
 * get/set wrapper that reads or writes through it. Setting the wrapper therefore updates any bound
 * view. OnTapAttr is the row's tap handler and builds the tooltip from the current name, value and
 * position.
 */
using UnityEngine;
using EZData;

public class PlaneAttrProgressModel : Context
{
    /// <summary>
    /// Readonly, so the Property instances that views bind to stay the same for the model's
    /// lifetime; only their values change.
    /// </summary>
    private readonly Property<float> _privateMaxProgressProperty = new Property<float>();
    private readonly Property<float> _privateOwnedProgressProperty = new Property<float>();
    private readonly Property<float> _privateBasicProgressProperty = new Property<float>();
    private readonly Property<string> _privateAttrNameProperty = new Property<string>();
    private readonly Property<string> _privateAttrValProperty = new Property<string>();
    private readonly Property<string> _privateAttrIconProperty = new Property<string>();
    private readonly Property<bool> _privateExistProperty = new Property<bool>();
    private readonly Property<Vector3> _privatePopDialogPosProperty = new Property<Vector3>();

    /// <summary>
    /// Returns the Property object itself for binding; the MaxProgress wrapper below is the value
    /// shortcut, and every later pair follows the same pattern.
    /// </summary>
    public Property<float> MaxProgressProperty
    {
        get
        {
            return this._privateMaxProgressProperty;
        }
    }

    public float MaxProgress
    {
        get
        {
            return this.MaxProgressProperty.GetValue();
        }
        set
        {
            this.MaxProgressProperty.SetValue(value);
        }
    }

    public Property<float> OwnedProgressProperty
    {
        get
        {
            return this._privateOwnedProgressProperty;
        }
    }

    public float OwnedProgress
    {
        get
        {
            return this.OwnedProgressProperty.GetValue();
        }
        set
        {
            this.OwnedProgressProperty.SetValue(value);
        }
    }

    public Property<float> BasicProgressProperty
    {
        get
        {
            return this._privateBasicProgressProperty;
        }
    }

    public float BasicProgress
    {
        get
        {
            return this.BasicProgressProperty.GetValue();
        }
        set
        {
            this.BasicProgressProperty.SetValue(value);
        }
    }

    public Property<string> AttrNameProperty
    {
        get
        {
            return this._privateAttrNameProperty;
        }
    }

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

    public Property<string> AttrValProperty
    {
        get
        {
            return this._privateAttrValProperty;
        }
    }

    public string AttrVal
    {
        get
        {
            return this.AttrValProperty.GetValue();
        }
        set
        {
            this.AttrValProperty.SetValue(value);
        }
    }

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

    public Property<bool> ExistProperty
    {
        get
        {
            return this._privateExistProperty;
        }
    }

    /// <summary>
    /// Holds whether this attribute row exists; nothing in this class reads it.
    /// </summary>
    public bool Exist
    {
        get
        {
            return this.ExistProperty.GetValue();
        }
        set
        {
            this.ExistProperty.SetValue(value);
        }
    }

    public Property<Vector3> PopDialogPosProperty
    {
        get
        {
            return this._privatePopDialogPosProperty;
        }
    }

    /// <summary>
    /// The position where the tooltip opens; nothing in this class assigns it.
    /// </summary>
    public Vector3 PopDialogPos
    {
        get
        {
            return this.PopDialogPosProperty.GetValue();
        }
        set
        {
            this.PopDialogPosProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Shows a Top-pointing dialog at PopDialogPos with an empty title and the body "AttrName
    /// AttrVal". For example, name Speed and value 320 give "Speed 320". The dialog closes when it
    /// is tapped itself.
    /// </summary>
    public void OnTapAttr()
    {
        var title = string.Empty;
        var content = this.AttrName + " " + this.AttrVal;
        var msgDialog = GeneralMsgDialog.ShowDialogWithLayout(this.PopDialogPos, title, content, PopMsgDialogDirection.Top, GeneralMsgDialog.GeneralMsgDialogLayout.Layout2);
        msgDialog.SetHideWhenTapSelf(true);
    }
}

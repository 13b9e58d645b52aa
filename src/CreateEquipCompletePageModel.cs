/*
 * Holds the bindable state of an equipment-creation result page and the page's tap handlers. Each
 * displayed value is stored in an EZData Property, so setting it through the plain property
 * updates any bound widget. Every close handler goes through ClosePage, which hides the view only
 * once IsFinished is true; taps before that leave the page open. OnTapRecycle runs the same close
 * gate first and then, when an equipment index is set, asks EquipRecordMgr to reclaim it and
 * broadcasts "ReclaimEquipmentSuccess", even if the page stayed open.
 */
using EZData;
using UnityEngine;

public class CreateEquipCompletePageModel : CommonModel
{
    /// <summary>
    /// The page that ClosePage hides; assigned once in the constructor and never replaced.
    /// </summary>
    public BasePage View;
    public CreateEquipCompletePageModel(BasePage page)
    {
        View = page;
    }

    /// <summary>
    /// The backing Property holds the value and the wrapper below reads and writes through it, so a
    /// set reaches bound UI; the same pattern repeats for each field in this class.
    /// </summary>
    private readonly Property<string> _privateEquipNameProperty = new Property<string>();
    public Property<string> EquipNameProperty { get { return _privateEquipNameProperty; } }
    public string EquipName
    {
        get { return this.EquipNameProperty.GetValue(); }
        set { this.EquipNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAttrProperty = new Property<string>();
    public Property<string> AttrProperty { get { return _privateAttrProperty; } }
    public string Attr
    {
        get { return this.AttrProperty.GetValue(); }
        set { this.AttrProperty.SetValue(value); }
    }

    private readonly Property<string> _privateEquipIconProperty = new Property<string>();
    public Property<string> EquipIconProperty { get { return _privateEquipIconProperty; } }
    public string EquipIcon
    {
        get { return this.EquipIconProperty.GetValue(); }
        set { this.EquipIconProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateLocalAngleProperty = new Property<Vector3>();
    public Property<Vector3> LocalAngleProperty { get { return _privateLocalAngleProperty; } }
    public Vector3 LocalAngle
    {
        get { return this.LocalAngleProperty.GetValue(); }
        set { this.LocalAngleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBgSprite2Property = new Property<string>();
    public Property<string> BgSprite2Property { get { return _privateBgSprite2Property; } }
    public string BgSprite2
    {
        get { return this.BgSprite2Property.GetValue(); }
        set { this.BgSprite2Property.SetValue(value); }
    }

    private readonly Property<string> _privateBgSprite3Property = new Property<string>();
    public Property<string> BgSprite3Property { get { return _privateBgSprite3Property; } }
    public string BgSprite3
    {
        get { return this.BgSprite3Property.GetValue(); }
        set { this.BgSprite3Property.SetValue(value); }
    }

    private readonly Property<string> _privateNatureIconProperty = new Property<string>();
    public Property<string> NatureIconProperty { get { return _privateNatureIconProperty; } }
    public string NatureIcon
    {
        get { return this.NatureIconProperty.GetValue(); }
        set { this.NatureIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Gate for ClosePage: while false, OK, close and recycle taps cannot hide the view.
    /// </summary>
    private readonly Property<bool> _privateIsFinishedProperty = new Property<bool>();
    public Property<bool> IsFinishedProperty { get { return _privateIsFinishedProperty; } }
    public bool IsFinished
    {
        get { return this.IsFinishedProperty.GetValue(); }
        set { this.IsFinishedProperty.SetValue(value); }
    }

    public UICostItemModel Recycle { get; set; }
	/// <summary>
	/// Must be non-empty for OnTapRecycle to reclaim anything; null or "" skips the reclaim and the
	/// broadcast.
	/// </summary>
	public string equipFullIdx { get; set; }

    public void OnTapOK()
    {
        ClosePage();
    }

    public void OnTapClose()
    {
        ClosePage();
    }

    public void ClickClose()
    {
        ClosePage();
    }

    /// <summary>
    /// Shared by all tap handlers, so IsFinished is checked in one place.
    /// </summary>
    private void ClosePage()
    {
        if (IsFinished)
        {
            View.Hide();
        }
    }

    public void OnTapRecycle()
    {
        ClosePage();
        // The reclaim does not depend on IsFinished, only on equipFullIdx being set.
        if (!string.IsNullOrEmpty(equipFullIdx))
        {
            EquipRecordMgr.Inst.ReclaimEquipment(equipFullIdx);
            Messenger.Broadcast("ReclaimEquipmentSuccess");
        }
      
    }
}

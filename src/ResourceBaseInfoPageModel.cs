/*
 * A binding context for the resource base info popup, holding five string properties that the page
 * fills on bring-in. It keeps the page passed to its constructor so that the close button and the
 * other tap handler can both hide it.
 */
using UnityEngine;

public class ResourceBaseInfoPageModel : EZData.Context
{
    /// <summary>
    /// The page given to the constructor; ClosePage calls Hide on it, so it must not be null.
    /// </summary>
    private BasePage View;
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTipProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateIconProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSpeedValueProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateStorageValueProperty = new EZData.Property<string>();

    public ResourceBaseInfoPageModel(BasePage page)
    {
        View = page;
    }

    public EZData.Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }

    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    public EZData.Property<string> TipProperty
    {
        get { return this._privateTipProperty; }
    }

    public string Tip
    {
        get { return this.TipProperty.GetValue(); }
        set { this.TipProperty.SetValue(value); }
    }

    public EZData.Property<string> IconProperty
    {
        get { return this._privateIconProperty; }
    }

    public string Icon
    {
        get { return this.IconProperty.GetValue(); }
        set { this.IconProperty.SetValue(value); }
    }

    public EZData.Property<string> SpeedValueProperty
    {
        get { return this._privateSpeedValueProperty; }
    }

    public string SpeedValue
    {
        get { return this.SpeedValueProperty.GetValue(); }
        set { this.SpeedValueProperty.SetValue(value); }
    }

    public EZData.Property<string> StorageValueProperty
    {
        get { return this._privateStorageValueProperty; }
    }

    public string StorageValue
    {
        get { return this.StorageValueProperty.GetValue(); }
        set { this.StorageValueProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Both ClickClose and OnTapBtn go through ClosePage, so any change to how the popup hides
    /// belongs there.
    /// </summary>
    public void ClickClose()
    {
        ClosePage();
    }

    /// <summary>
    /// Acts the same as ClickClose.
    /// </summary>
    public void OnTapBtn()
    {
        ClosePage();
    }

    private void ClosePage()
    {
        View.Hide();
    }
}

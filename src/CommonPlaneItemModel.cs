/*
 * Bindable card model for one plane slot: icon name, a category-and-nature info line, short and
 * full localized names, and a visibility flag. CommonPlanePageLogic keeps four of these in its
 * Table and rewrites them on each bring-in, setting Visible false for slots that have no plane.
 */
using EZData;

public class CommonPlaneItemModel : Context
{
	readonly Property<string> _privatePlaneInfoProperty = new Property<string>();

    public Property<string> PlaneInfoProperty
    {
        get { return _privatePlaneInfoProperty; }
    }

    public string PlaneInfo
    {
        get { return PlaneInfoProperty.GetValue(); }
        set { PlaneInfoProperty.SetValue(value); }
    }
	readonly Property<string> _privatePlaneIconProperty = new Property<string>();

    public Property<string> PlaneIconProperty
    {
        get { return _privatePlaneIconProperty; }
    }

    public string PlaneIcon
    {
        get { return PlaneIconProperty.GetValue(); }
        set { PlaneIconProperty.SetValue(value); }
    }
	/// <summary>
	/// When Visible is set false, the other fields keep whatever they held from an earlier fill.
	/// </summary>
	readonly Property<bool> _privateVisibleProperty = new Property<bool>();

    public Property<bool> VisibleProperty
    {
        get { return _privateVisibleProperty; }
    }

    public bool Visible
    {
        get { return VisibleProperty.GetValue(); }
        set { VisibleProperty.SetValue(value); }
    }
	readonly Property<string> _privatePlaneShortNameProperty = new Property<string>();

    public Property<string> PlaneShortNameProperty
    {
        get { return _privatePlaneShortNameProperty; }
    }

    public string PlaneShortName
    {
        get { return PlaneShortNameProperty.GetValue(); }
        set { PlaneShortNameProperty.SetValue(value); }
    }
	readonly Property<string> _privatePlaneNameProperty = new Property<string>();

    public Property<string> PlaneNameProperty
    {
        get { return _privatePlaneNameProperty; }
    }

    public string PlaneName
    {
        get { return PlaneNameProperty.GetValue(); }
        set { PlaneNameProperty.SetValue(value); }
    }
}

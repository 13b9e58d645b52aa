/*
 * Holds the values shown on an endless-mode map building: name, level, level status, time-left
 * text and a visibility flag. Each value lives in a private Property field and is exposed twice:
 * as that Property object for a view to bind to, and as a plain get/set that reads and writes
 * through it. So setting Name calls NameProperty.SetValue, and reading Name calls
 * NameProperty.GetValue.
 */
using EZData;

public class UIMapBuildingModel_Endless : Context
{
    public Property<string> NameProperty { get { return this._privateNameProperty; } }
    public string Name
    {
        get
        {
            return this.NameProperty.GetValue();
        }
        set
        {
            this.NameProperty.SetValue(value);
        }
    }
    /// <summary>
    /// Initialised inline, so every Property accessor has an object before any setter runs.
    /// </summary>
    Property<string> _privateNameProperty = new Property<string>();

    public Property<string> LevelProperty { get { return this._privateLevelProperty; } }
    public string Level
    {
        get
        {
            return this.LevelProperty.GetValue();
        }
        set
        {
            this.LevelProperty.SetValue(value);
        }
    }
    Property<string> _privateLevelProperty = new Property<string>();

    public Property<string> LevelStatusProperty { get { return this._privateLevelStatusProperty; } }
    public string LevelStatus
    {
        get
        {
            return this.LevelStatusProperty.GetValue();
        }
        set
        {
            this.LevelStatusProperty.SetValue(value);
        }
    }
    Property<string> _privateLevelStatusProperty = new Property<string>();

    public Property<string> TimeLeftProperty { get { return this._privateTimeLeftProperty; } }
    public string TimeLeft
    {
        get
        {
            return this.TimeLeftProperty.GetValue();
        }
        set
        {
            this.TimeLeftProperty.SetValue(value);
        }
    }
    Property<string> _privateTimeLeftProperty = new Property<string>();

    /// <summary>
    /// UIMapBuilding_Dare sets this to true while its mode is visible and to false otherwise.
    /// </summary>
    public Property<bool> IsVisibleProperty { get { return this._privateIsVisibleProperty; } }
    public bool IsVisible
    {
        get
        {
            return this.IsVisibleProperty.GetValue();
        }
        set
        {
            this.IsVisibleProperty.SetValue(value);
        }
    }
    Property<bool> _privateIsVisibleProperty = new Property<bool>();
}

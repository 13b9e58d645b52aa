/// <summary>
/// A bindable context for the message dialog, in which Title and Msg each wrap an EZData string
/// property. PvpBonusMsgDialog sets them from the PageData on bring-in, and RefreshMsg replaces Msg
/// while the dialog is active.
/// </summary>
public class PvpBonusMsgDialogModel : EZData.Context
{
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }

    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateMsgProperty = new EZData.Property<string>();

    public EZData.Property<string> MsgProperty
    {
        get { return this._privateMsgProperty; }
    }

    public string Msg
    {
        get { return this.MsgProperty.GetValue(); }
        set { this.MsgProperty.SetValue(value); }
    }
}

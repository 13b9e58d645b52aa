/*
 * A bindable data context for the message dialog, holding its title, message and layout index.
 * Each value is stored in an EZData Property that is exposed for binding. A plain get/set wrapper
 * reads and writes the same Property, so setting Title updates the bound view.
 */
using EZData;
public class GeneralMsgDialogModel : Context
{
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateMsgProperty = new Property<string>();
	private readonly Property<int> _privateLayoutIdxProperty = new Property<int>();

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
    public Property<string> MsgProperty { get { return _privateMsgProperty; } }
    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }
    public Property<int> LayoutIdxProperty { get { return _privateLayoutIdxProperty; } }
    public int LayoutIdx
    {
        get { return LayoutIdxProperty.GetValue(); }
        set { LayoutIdxProperty.SetValue(value); }
    }
}

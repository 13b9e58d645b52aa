/*
 * Generic page context that CommonPage creates in Awake and sets on its NguiRootContext. It gives
 * a page a title and title color, message and tip text, and three lists of CommonItemModel rows.
 * Subclasses of CommonPage reach it through the protected root field.
 */
using EZData;
using UnityEngine;

public class CommonModel : Context
{
	readonly Property<string> _privateTitleProperty = new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }
	readonly Property<Color> _privateTitleColorProperty = new Property<Color>();

    public Property<Color> TitleColorProperty
    {
        get { return _privateTitleColorProperty; }
    }

    public Color TitleColor
    {
        get { return TitleColorProperty.GetValue(); }
        set { TitleColorProperty.SetValue(value); }
    }
	readonly Property<string> _privateMsgProperty = new Property<string>();

    public Property<string> MsgProperty
    {
        get { return _privateMsgProperty; }
    }

    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }
	readonly Property<string> _privateTipProperty = new Property<string>();

    public Property<string> TipProperty
    {
        get { return _privateTipProperty; }
    }

    public string Tip
    {
        get { return TipProperty.GetValue(); }
        set { TipProperty.SetValue(value); }
    }
	/// <summary>
	/// All three collections are created with the same false argument and are never replaced, so a
	/// binding to Table, Table2 or Table3 stays on the same object for the page's life.
	/// </summary>
	readonly Collection<CommonItemModel> _privateTable = new Collection<CommonItemModel>(false);

    public Collection<CommonItemModel> Table
    {
        get { return _privateTable; }
    }
	readonly Collection<CommonItemModel> _privateTable2 = new Collection<CommonItemModel>(false);

    public Collection<CommonItemModel> Table2
    {
        get { return _privateTable2; }
    }
	readonly Collection<CommonItemModel> _privateTable3 = new Collection<CommonItemModel>(false);

    public Collection<CommonItemModel> Table3
    {
        get { return _privateTable3; }
    }
	
	/// <summary>
	/// Only writes a log line; it does not hide or dismiss anything.
	/// </summary>
	public void Close()
	{
		MyDebug.Debug.Log("Close Page");
	}
}

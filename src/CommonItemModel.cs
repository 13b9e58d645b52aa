/*
 * Bindable row model with an item name and a sprite name, used as the element type of
 * CommonModel's three tables. Each value is exposed both as an EZData Property for binding and as
 * a plain wrapper over it.
 */
using EZData;

public class CommonItemModel : Context
{
	readonly Property<string> _privateItemNameProperty = new Property<string>();

    public Property<string> ItemNameProperty
    {
        get { return _privateItemNameProperty; }
    }

    public string ItemName
    {
        get { return ItemNameProperty.GetValue(); }
        set { ItemNameProperty.SetValue(value); }
    }
	readonly Property<string> _privateItemSpriteNameProperty = new Property<string>();

    public Property<string> ItemSpriteNameProperty
    {
        get { return _privateItemSpriteNameProperty; }
    }

    public string ItemSpriteName
    {
        get { return ItemSpriteNameProperty.GetValue(); }
        set { ItemSpriteNameProperty.SetValue(value); }
    }
}

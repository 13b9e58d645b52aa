/*
 * The binding context for the PVP supply package page, holding the title, the message and the
 * bonus row collection that PvpBonusPackgePage fills. page must be set before ClickClose is
 * called, as InitPage does, because closing calls Hide on it.
 */
using EZData;
using UnityEngine;

public class PvpBonusPackgePageModel : Context
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateMsgProperty = new Property<string>();
    private readonly Collection<UIPvpBonusPackageItem> _privateBonusList = new Collection<UIPvpBonusPackageItem>(false);

    public PvpBonusPackgePage page { get; set; }

    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }

    public string Title
    {
        get { return this.TitleProperty.GetValue(); }
        set { this.TitleProperty.SetValue(value); }
    }

    public Property<string> MsgProperty
    {
        get { return this._privateMsgProperty; }
    }

    public string Msg
    {
        get { return this.MsgProperty.GetValue(); }
        set { this.MsgProperty.SetValue(value); }
    }

    public Collection<UIPvpBonusPackageItem> BonusList
    {
        get { return this._privateBonusList; }
    }

    public void ClickClose()
    {
       ClosePage();
    }
    
    private void ClosePage()
    {
        page.Hide();
    }
}

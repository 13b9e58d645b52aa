/*
 * Fills the language selection list from LanguageManager.languageSorted, one reusable row per
 * language, marks the active language and scrolls the list to it. Tapping a row for a different
 * language asks for confirmation and switches through Utils.ChangeLanguage on Ok.
 */
using EZData;
using MyDebug;
using System;
using System.Collections.Generic;
using System.Linq;
using CYBEVIO;
using Object = UnityEngine.Object;

public class LanguageItemModel : Context
{
    readonly Property<string> _privateLanguageProperty = new Property<string>();
    public Property<string> LanguageProperty
    {
        get { return _privateLanguageProperty; }
    }
    public string Language
    {
        get { return LanguageProperty.GetValue(); }
        set { LanguageProperty.SetValue( value ); }
    }

    readonly Property<bool> _privateSelectedProperty = new Property<bool>();
    public Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }
    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue( value ); }
    }

    public SupportedLanguage SupportedLanguage;
    /// <summary>
    /// Tapping the active language does nothing; otherwise only the dialog's Ok action performs the
    /// switch, and Cancel has no action.
    /// </summary>
    public void Click()
    {
        if ( this.SupportedLanguage != LanguageManager.inst.Language )
        {
            DialogPage.Show( "ChangeLanguageTitle", "ChangeLanguageMsg", "Cancel", null, "Ok",
            () =>
            {
                Utils.ChangeLanguage( this.SupportedLanguage );
            }, null );
        }
    }
}

public class ChooseLanguagePageLogic : SubPage
{
    readonly Collection<LanguageItemModel> _privateTable = new Collection<LanguageItemModel>();
    public Collection<LanguageItemModel> Table
    {
        get { return _privateTable; }
    }

    public override void OnCreate( PageData data )
    {
        InitChooseLanguagePage();
    }

    public void InitChooseLanguagePage()
    {

        List<SupportedLanguage> keys = LanguageManager.inst.languageSorted.Keys.ToList();

        // Index of the selected row, -1 when no row matched; it is passed to Table.Center.
        int firstSelectedItemIdx = -1;

        // posIdx counts the rows actually shown, separate from i, because Simplified Chinese can
        // be skipped; the language after a skipped key takes the row that key would have used.
        int posIdx = 0;

        for ( int i = 0; i < keys.Count; i++ )
        {
            if ( !DataMgrSingleton<GameEtcCfgMgr>.Inst.ContainSimplified_Chinese && keys[i] == SupportedLanguage.Simplified_Chinese)
            { continue; }

            LanguageItemModel item;
            // Existing rows are reused by position, and a row is added only when the table is
            // shorter.
            if ( Table.Count > posIdx )
            {
                item = Table.GetItem( posIdx );
            }
            else
            {
                item = new LanguageItemModel();
                Table.Add( item );
            }
            item.SupportedLanguage = keys[i];
            item.Language = LanguageManager.inst.languageSorted[item.SupportedLanguage];

            //这里如果想适应系统语言的话也是可以的。
            if (item.SupportedLanguage == LanguageManager.inst.Language)
            {
                // The active language is selected. English is selected instead when the active
                // language has no entry in languageSorted, so some row is still marked.
                item.Selected = true;
                firstSelectedItemIdx = posIdx;
            }
            else if (item.SupportedLanguage == SupportedLanguage.English)
            { //英文。
                if (!LanguageManager.inst.languageSorted.ContainsKey(LanguageManager.inst.Language))
                {
                    item.Selected = true;
                    firstSelectedItemIdx = posIdx;
                }
                else
                {
                    item.Selected = false;
                }
            }
            else
            {
                item.Selected = false;
            }

            posIdx ++;
        }

        Table.Center( firstSelectedItemIdx, 0.4f );
    }
}

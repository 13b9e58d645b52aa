/*
 * Popup shown when equipment storage is full. It sets a fixed hint on creation and picks its title
 * on each bring-in from keys in the page data. Its repository button closes the popup and
 * broadcasts "QuickSwitchToRepository" so the equipment page jumps to its repository section.
 * Title and Hint are EZData properties that the page's views bind to.
 */
using EZData;

public class EquipRepositoryFullPage : BasePage
{
    /// <summary>
    /// The backing Property holds the value and is exposed through TitleProperty for binding; Title
    /// reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTitleProperty =
        new Property<string>();

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateHintProperty =
        new Property<string>();

    public Property<string> HintProperty
    {
        get { return _privateHintProperty; }
    }

    public string Hint
    {
        get { return HintProperty.GetValue(); }
        set { HintProperty.SetValue(value); }
    }

    public override void OnCreate(PageData data)
    {
        Hint = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipStorageLimitHint");
    }

    public override void OnBringIn(PageData data)
    {
        // Keys are checked in order and the first match wins: with both "cantPurchase" and
        // "uninstall" present the title is CantPurchase, and with neither it falls back to
        // CannotCreate.
        if (data.ContainsKey("cantPurchase"))
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CantPurchase");
        }
        else if (data.ContainsKey("uninstall"))
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CannotUninstall");
        }
        else
        {
            Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("CannotCreate");
        }
    }

    public void OnTapClose()
    {
        ClosePage();
    }

    public void OnTapRepository()
    {
        ClosePage();

        // With the store popup open, the store is hidden, the current plane name is stored in
        // TempData under "CurrentPlane", and EquipmentPage is shown; the broadcast is then delayed
        // by 0.2 s instead of being sent at once.
        if (MonoSingleton<PageController>.inst.IsPopPageActive("StorePage"))
        {
            MonoSingleton<PageController>.inst.HidePage("StorePage");
            MonoSingleton<TempData>.inst.Put("CurrentPlane", MonoSingleton<Han>.inst.currentPlaneName);
            MonoSingleton<PageController>.inst.ShowBasePage("EquipmentPage");

            Invoke("QuickSwitchToRepository", 0.2f);
        }
        else
        {
            QuickSwitchToRepository();
        }
    }

    private void QuickSwitchToRepository()
    {
        Messenger.Broadcast("QuickSwitchToRepository");
    }

    public void ClickClose()
    {
        OnTapClose();
    }

    private void ClosePage()
    {
        Hide();
    }
}

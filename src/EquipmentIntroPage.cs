/*
 * Static introduction popup for equipment. It holds six bindable text properties: a title, a
 * message and one hint each for engine, armor, radar and crane. All six are filled from
 * LanguageManager once in OnCreate, and both OnTapOk and ClickClose simply hide the page.
 */
using EZData;

public class EquipmentIntroPage : BasePage
{
    /// <summary>
    /// Every property here follows the same pattern: a readonly Property backing field that bound
    /// views observe, exposed through an ...Property getter, and a string accessor that reads and
    /// writes through it.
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

    private readonly Property<string> _privateMsgProperty =
        new Property<string>();

    public Property<string> MsgProperty
    {
        get { return _privateMsgProperty; }
    }

    public string Msg
    {
        get { return MsgProperty.GetValue(); }
        set { MsgProperty.SetValue(value); }
    }

    /// <summary>
    /// The four Hint_ properties map one-to-one onto the EquipIntro_ localisation keys for engine,
    /// armor, radar and crane.
    /// </summary>
    private readonly Property<string> _privateHint_EngineProperty =
        new Property<string>();

    public Property<string> Hint_EngineProperty
    {
        get { return _privateHint_EngineProperty; }
    }

    public string Hint_Engine
    {
        get { return Hint_EngineProperty.GetValue(); }
        set { Hint_EngineProperty.SetValue(value); }
    }

    private readonly Property<string> _privateHint_ArmorProperty =
        new Property<string>();

    public Property<string> Hint_ArmorProperty
    {
        get { return _privateHint_ArmorProperty; }
    }

    public string Hint_Armor
    {
        get { return Hint_ArmorProperty.GetValue(); }
        set { Hint_ArmorProperty.SetValue(value); }
    }

    private readonly Property<string> _privateHint_RadarProperty =
        new Property<string>();

    public Property<string> Hint_RadarProperty
    {
        get { return _privateHint_RadarProperty; }
    }

    public string Hint_Radar
    {
        get { return Hint_RadarProperty.GetValue(); }
        set { Hint_RadarProperty.SetValue(value); }
    }

    private readonly Property<string> _privateHint_CraneProperty =
        new Property<string>();

    public Property<string> Hint_CraneProperty
    {
        get { return _privateHint_CraneProperty; }
    }

    public string Hint_Crane
    {
        get { return Hint_CraneProperty.GetValue(); }
        set { Hint_CraneProperty.SetValue(value); }
    }

    // Use this for initialization
    public override void OnCreate(PageData param)
    {
        // Texts are read only here, at creation; bringing the page in again does not reload them.
        Title = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntroTitle");
        Msg = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntroMsg");
        Hint_Engine = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntro_Engine");
        Hint_Armor = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntro_Armor");
        Hint_Radar = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntro_Radar");
        Hint_Crane = MonoBehaviourSingleton<LanguageManager>.inst.GetValue("EquipIntro_Crane");
    }

    /// <summary>
    /// OnTapOk and ClickClose behave the same and only hide the page.
    /// </summary>
    public void OnTapOk()
    {
        Hide();
    }

    public void ClickClose()
    {
        Hide();
    }
}
